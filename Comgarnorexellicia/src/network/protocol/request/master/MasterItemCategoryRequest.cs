/*
 * Fetches item categories (category 2, command 30) and re-indexes them by id. Records are read in
 * stream order, then placed into a new array where the category with id n sits at index n - 1.
 * Slots for ids that were never sent stay null.
 */
using System;
using java.io;
using com.garnorex.ellicia.master.item;
using com.garnorex.ellicia.network.protocol;
namespace com.garnorex.ellicia.network.protocol.request.master {
  public class MasterItemCategoryRequest : DataRequestProtocol {
    public MasterItemCategoryRequest() : base() {
      base.category = 2;
      base.command = 30;
    }

    public override bool getParameter(DataInputStream dis) {
      
      MasterItemCategory[] mItemCategory1 = null;
      try {
        base.getResponseHeader(dis);
        mItemCategory1 = new MasterItemCategory[dis.readInt()];
        
        for (int i = 0; i < mItemCategory1.Length; i++) {
          mItemCategory1[i] = new MasterItemCategory();
          mItemCategory1[i].read(dis);
        }
      }
      catch (Exception ex) {
        ExMethod.printStackTrace(ex);
        return false;
      }
      
      // The largest id sets the table length: for ids 1, 2 and 5 the result has length 5, with
      // indices 2 and 3 null.
      int maxcount = 0;
      for (int j = 0; j < mItemCategory1.Length; j++) {
        if (mItemCategory1[j].id > maxcount) {
          maxcount = mItemCategory1[j].id;
        }
      }
      
      MasterItemCategory[] mItemCategory2 = new MasterItemCategory[maxcount];
      
      for (int k = 0; k < mItemCategory1.Length; k++) {
        mItemCategory2[mItemCategory1[k].id - 1] = mItemCategory1[k];
      }

      this.datas = mItemCategory2;
      return true;
    }

    protected override void setOriginalParameter(DataOutputStream dos) {
      
    }
  }

}

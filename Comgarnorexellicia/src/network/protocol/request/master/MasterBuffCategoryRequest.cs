/*
 * Parses the master buff category reply. getParameter consumes the response header, then an int
 * count, then fills one record per count through its read method and stores the array as the data.
 * Any exception prints the trace, clears the data and returns false.
 */
using System;
using java.io;
using com.garnorex.ellicia;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.network.protocol;
namespace com.garnorex.ellicia.network.protocol.request.master {
  /// <summary>
  /// Master buff categories (category 2, command 20), a counted list.
  /// </summary>
  public class MasterBuffCategoryRequest : DataRequestProtocol {
    public MasterBuffCategoryRequest() : base() {
      base.category = 2;
      base.command = 20;
    }

    public override bool getParameter(DataInputStream dis) {
      
      MasterBuffCategory[] mBuffCategorys = null;
      try {
        base.getResponseHeader(dis);
        // A count of zero gives an empty array, while a negative count throws and is reported as
        // failure.
        int counter = dis.readInt();
        
        mBuffCategorys = new MasterBuffCategory[counter];
        for (int i = 0; i < counter; i++) {
          mBuffCategorys[i] = new MasterBuffCategory();
          mBuffCategorys[i].read(dis);
        }
      }
      catch (Exception ex) {
        
        ExMethod.printStackTrace(ex);
        this.datas = null;
        return false;
      }

      this.datas = mBuffCategorys;
      return true;
    }

    protected override void setOriginalParameter(DataOutputStream dos) {
      
    }
  }
}

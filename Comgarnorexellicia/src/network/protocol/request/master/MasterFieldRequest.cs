/*
 * Loads the master field table (category 2, command 5) by reading a header, an int count and that
 * many MasterField entries, each populated through create. datas receives the array, or null on
 * failure, and dispose releases it after the base cleanup.
 */
using System;
using java.io;
using com.garnorex.ellicia;
using com.garnorex.ellicia.network.model;
using com.garnorex.ellicia.network.protocol;
namespace com.garnorex.ellicia.network.protocol.request.master {
  public class MasterFieldRequest : DataRequestProtocol {
    public MasterFieldRequest() : base() {
      base.category = 2;
      base.command = 5;
    }

    public override bool getParameter(DataInputStream dis) {
      
      MasterField[] mFields = null;
      try {
        base.getResponseHeader(dis);
        // A count of zero yields an empty array, which is still reported as success.
        int cnt = dis.readInt();
        mFields = new MasterField[cnt];
        for (int i = 0; i < cnt; i++) {
          mFields[i] = new MasterField();
          mFields[i].create(dis);
        }
      }
      catch (Exception ex) {
        ExMethod.printStackTrace(ex);
        this.datas = null;
        return false;
      }
      this.datas = mFields;
      return true;
    }

    protected override void setOriginalParameter(DataOutputStream dos) {
      
    }

    public override void dispose() {
      base.dispose();
      this.datas = null;
    }
  }
}

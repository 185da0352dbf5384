/*
 * Parses the master item production table from the response header, an int count and that many
 * production records, each filled by read. The data is set only after the loop ends, and any
 * exception clears it and returns false.
 */
using System;
using java.io;
using com.garnorex.ellicia;
using com.garnorex.ellicia.master.item;
using com.garnorex.ellicia.network.protocol;
namespace com.garnorex.ellicia.network.protocol.request.master {
  /// <summary>
  /// Master item production (category 2, command 35); the data array is assigned only after every
  /// record is read.
  /// </summary>
  public class MasterItemProductionRequest : DataRequestProtocol {
    public MasterItemProductionRequest() : base() {
      base.category = 2;
      base.command = 35;
    }

    public override bool getParameter(DataInputStream dis) {
      
      try {
        base.getResponseHeader(dis);
        // A negative count throws here and ends in the failure path.
        MasterItemProduction[] r = new MasterItemProduction[dis.readInt()];
        for (int i = 0; i < r.Length; i++) {
          r[i] = new MasterItemProduction();
          r[i].read(dis);
        }
        this.datas = r;
      }
      catch (Exception ex) {
        
        ExMethod.printStackTrace(ex);
        this.datas = null;
        return false;
      }

      return true;
    }

    protected override void setOriginalParameter(DataOutputStream dos) {
      
    }
  }
}

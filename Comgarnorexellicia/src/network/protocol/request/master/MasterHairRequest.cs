/*
 * Reads the master hair type table. getParameter consumes the response header, then an int count
 * and that many records filled through read, and stores the array as the data. Any exception
 * prints the trace, clears the data and returns false.
 */
using System;
using java.io;
using com.garnorex.ellicia;
using com.garnorex.ellicia.network.model;
using com.garnorex.ellicia.network.protocol;
namespace com.garnorex.ellicia.network.protocol.request.master {
  /// <summary>
  /// Master hair types (category 2, command 22), a counted list.
  /// </summary>
  public class MasterHairRequest : DataRequestProtocol {
    public MasterHairRequest() : base() {
      base.category = 2;
      base.command = 22;
    }

    public override bool getParameter(DataInputStream dis) {
      
      MasterHairType[] mHairTypes = null;
      try {
        base.getResponseHeader(dis);
        int cnt = dis.readInt();
        
        // Records are read strictly in order, one after another, from the same stream.
        mHairTypes = new MasterHairType[cnt];
        for (int i = 0; i < cnt; i++) {
          mHairTypes[i] = new MasterHairType();
          mHairTypes[i].read(dis);
        }
      }
      catch (Exception ex) {
        ExMethod.printStackTrace(ex);
        this.datas = null;
        return false;
      }
      this.datas = mHairTypes;
      return true;
    }

    protected override void setOriginalParameter(DataOutputStream dos) {
      
    }
  }
}

/*
 * Requests equipment data (category 5, command 45) through requestAll. The response is read as a
 * header, an int count and that many UTF strings into a string array in datas. A read failure logs
 * the exception, nulls datas and returns false.
 */
using System;
using java.io;
using com.garnorex.ellicia;
using com.garnorex.ellicia.network.protocol;
namespace com.garnorex.ellicia.network.protocol.request.player {
  public class EquipmentRequest : DataRequestProtocol {
    public EquipmentRequest() : base() {
      base.category = 5;
      base.command = 45;
      base.requestAll();
    }

    public override bool getParameter(DataInputStream dis) {
      
      try {
        base.getResponseHeader(dis);
        string[] tarr = new string[dis.readInt()];
        for (int i = 0; i < tarr.Length; i++) {
          tarr[i] = dis.readUTF();
        }
        this.datas = tarr;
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

/*
 * Asks for the footprints of one message (category 16, command 4), passing its id to
 * requestByUUIds as a one-element array. The response is a header, an int count and that many UTF
 * strings, stored as a string array in datas. A read failure nulls datas and returns false.
 */
using System;
using java.io;
using com.garnorex.ellicia;
using com.garnorex.ellicia.network.protocol;
namespace com.garnorex.ellicia.network.protocol.request.messageboard {
  public class FootPrintRequest : DataRequestProtocol {
    public FootPrintRequest(string messageId) : base() {
      base.category = 16;
      base.command = 4;
      base.requestByUUIds(new string[]{messageId});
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

/*
 * Requests avatar data (category 5, command 9) through requestAll. It expects a header, an int
 * count and that many UTF strings, which become the string array in datas. Any exception while
 * reading logs the stack trace, nulls datas and returns false; no request body is written.
 */
using System;
using java.io;
using com.garnorex.ellicia;
using com.garnorex.ellicia.network.protocol;
namespace com.garnorex.ellicia.network.protocol.request.player {
  public class AvatarRequest : DataRequestProtocol {
    public AvatarRequest() : base() {
      base.category = 5;
      base.command = 9;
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

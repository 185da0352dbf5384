/*
 * Loads field-work settings (category 5, command 78) into one FieldWorkConfig, returned as a
 * one-element array in datas.
 */
using System;
using java.io;
using com.garnorex.ellicia.fieldwork;
using com.garnorex.ellicia;
using com.garnorex.ellicia.network.protocol;
namespace com.garnorex.ellicia.network.protocol.request.player {
  public class FieldWorkConfigRequest : DataRequestProtocol {
    public FieldWorkConfigRequest() : base() {
      base.category = 5;
      base.command = 78;
      base.requestAll();
    }

    public override bool getParameter(DataInputStream dis) {
      
      FieldWorkConfig fwconf = null;
      try {
        base.getResponseHeader(dis);
        // Each of the length entries is read into the same FieldWorkConfig instance rather than a
        // new one. A count of zero leaves it as freshly constructed.
        int length = dis.readInt();
        fwconf = new FieldWorkConfig();
        for (int i = 0; i < length; i++) {
          fwconf.read(dis);
        }
      }
      catch (Exception ex) {
        
        ExMethod.printStackTrace(ex);
        this.datas = null;
        return false;
      }

      this.datas = (new FieldWorkConfig[] { fwconf });
      return true;
    }

    protected override void setOriginalParameter(DataOutputStream dos) {
      
    }
  }
}

/*
 * Reads base status (category 5, command 14) as one BaseStatus built with TYPE_ADD and filled by
 * its own read. Before that, an int and a UTF string that follow the header are skipped. The
 * result is wrapped in a one-element array in datas, and the request body is a single byte.
 */
using System;
using java.io;
using com.garnorex.ellicia;
using com.garnorex.ellicia.character.status;
using com.garnorex.ellicia.network.protocol;
namespace com.garnorex.ellicia.network.protocol.request.player {
  public class BaseStatusRequest : DataRequestProtocol {
    public BaseStatusRequest() : base() {
      base.category = 5;
      base.command = 14;
      base.requestAll();
    }

    public override bool getParameter(DataInputStream dis) {
      
      BaseStatus[] baStas = null;
      try {
        base.getResponseHeader(dis);
        dis.readInt();
        dis.readUTF();
        
        baStas = new BaseStatus[1];
        baStas[0] = new BaseStatus(BaseStatus.TYPE_ADD);
        
        baStas[0].read(dis);
      }
      catch (Exception ex) {
        
        ExMethod.printStackTrace(ex);
        this.datas = null;
        return false;
      }

      this.datas = baStas;
      return true;
    }

    protected override void setOriginalParameter(DataOutputStream dos) {
      dos.write(1);
    }
  }
}

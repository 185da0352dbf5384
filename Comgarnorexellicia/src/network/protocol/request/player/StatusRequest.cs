/*
 * Requests the player status (category 5, command 13) with requestAll and parses the reply into a
 * one-element Status array. That Status is created with TYPE_ADD and filled by readPlayerStatus.
 * Any exception clears the data and returns false.
 */
using System;
using java.io;
using com.garnorex.ellicia.character.status;
using com.garnorex.ellicia;
using com.garnorex.ellicia.network.protocol;
namespace com.garnorex.ellicia.network.protocol.request.player {
  public class StatusRequest : DataRequestProtocol {
    public StatusRequest() : base() {
      base.category = 5;
      base.command = 13;
      base.requestAll();
    }

    public override bool getParameter(DataInputStream dis) {
      
      Status[] stas = null;
      try {
        base.getResponseHeader(dis);
        // The leading int and UTF string are skipped so readPlayerStatus starts on its own fields.
        dis.readInt();
        dis.readUTF();
        
        stas = new Status[1];
        stas[0] = new Status(Status.TYPE_ADD);
        
        stas[0].readPlayerStatus(dis);
      }
      catch (Exception ex) {
        
        ExMethod.printStackTrace(ex);
        this.datas = null;
        return false;
      }

      this.datas = stas;
      return true;
    }

    protected override void setOriginalParameter(DataOutputStream dos) {
      // Writes one byte with value 1 as this request's own parameter.
      dos.write(1);
    }
  }
}

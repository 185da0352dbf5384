/*
 * Loads saved guide-arrow entries (category 5, command 85) and registers each one directly with
 * GuideArrow.Add instead of storing an array in datas.
 */
using System;
using java.io;
using com.garnorex.ellicia;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.network.protocol;
namespace com.garnorex.ellicia.network.protocol.request.player {
  public class GuideArrowSaveDataRequest : DataRequestProtocol {
    public GuideArrowSaveDataRequest() : base() {
      base.category = 5;
      base.command = 85;
      base.requestAll();
    }

    public override bool getParameter(DataInputStream dis) {
      
      try {
        base.getResponseHeader(dis);
        // This leading int is skipped; the second int is the entry count.
        dis.readInt();
        int num = dis.readInt();
        for (int i = 0; i < num; i++) {
          int id = dis.readInt();
          int arrowId = dis.readInt();
          byte factor = (byte) dis.readByte();
          string mainString = dis.readUTF();
          // Entries are added as they are read. Entries registered before a read failure stay
          // added even though false is returned.
          GuideArrow.Add(id, arrowId, factor, mainString);
          Tools.trace("arrowID " + arrowId);
        }
      }
      catch (Exception ex) {
        
        ExMethod.printStackTrace(ex);
        return false;
      }
      return true;
    }

    protected override void setOriginalParameter(DataOutputStream dos) {
      
    }
  }
}

/*
 * Reads one character's base level (category 5, command 11) into a single-element BaseLevel array
 * in datas. After the header the body starts with an int and a UTF string, which are read and
 * discarded. Level, experience and transmigration count then follow in that fixed order.
 */
using System;
using java.io;
using com.garnorex.ellicia;
using com.garnorex.ellicia.character.status;
using com.garnorex.ellicia.network.protocol;
namespace com.garnorex.ellicia.network.protocol.request.player {
  public class BaseLevelRequest : DataRequestProtocol {
    public BaseLevelRequest() : base() {
      base.category = 5;
      base.command = 11;
      base.requestAll();
    }

    public override bool getParameter(DataInputStream dis) {
      
      BaseLevel[] babLvs = null;
      try {
        base.getResponseHeader(dis);
        // These two values are read only to advance the stream to the level field.
        dis.readInt();
        dis.readUTF();
        
        babLvs = new BaseLevel[1];
        babLvs[0] = new BaseLevel();
        
        babLvs[0].level = dis.readUnsignedShort();
        babLvs[0].realLevel = babLvs[0].level;
        babLvs[0].experience = dis.readLong();
      
        babLvs[0].transmigrationCount = dis.readUnsignedByte();
      }
      catch (Exception ex) {
        
        ExMethod.printStackTrace(ex);
        this.datas = null;
        return false;
      }

      this.datas = babLvs;
      return true;
    }

    protected override void setOriginalParameter(DataOutputStream dos) {
      dos.write(1);
    }
  }
}

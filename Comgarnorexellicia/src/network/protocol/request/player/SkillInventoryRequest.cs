/*
 * Reads the skill inventory (category 5, command 62). After the header one int is skipped, then
 * comes a counted list of skills, each with state, id and point. The skills are wrapped in a
 * SkillInventory stored as a one-element array in datas. Any read failure nulls datas and returns
 * false.
 */
using System;
using java.io;
using com.garnorex.ellicia;
using com.garnorex.ellicia.skill;
using com.garnorex.ellicia.network.protocol;
namespace com.garnorex.ellicia.network.protocol.request.player {
  public class SkillInventoryRequest : DataRequestProtocol {
    public SkillInventoryRequest() : base() {
      base.category = 5;
      base.command = 62;
      base.requestAll();
    }

    public override bool getParameter(DataInputStream dis) {
      
      SkillInventory sInv = null;
      try {
        base.getResponseHeader(dis);
        dis.readInt();
        int i = dis.readInt();
        Skill[] s = new Skill[i];
        for (int j = 0; j < i; j++) {
          Tools.trace("i==" + j);
          s[j] = new Skill();
          s[j].state = dis.readByte();
          s[j].id = dis.readInt();
          s[j].point = dis.readInt();
          // setLevel is called only once state, id and point have been filled.
          s[j].setLevel();
        }
        sInv = new SkillInventory(s);
      }

      catch (Exception ex) {
        Tools.trace("perhaps the character has disable skill");
        ExMethod.printStackTrace(ex);
        this.datas = null;
        return false;
      }

      this.datas = (new SkillInventory[] { sInv });
      return true;
    }

    protected override void setOriginalParameter(DataOutputStream dos) {
      
    }
  }
}

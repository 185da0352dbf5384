/*
 * Reads the player's macros (category 5, command 40) into one MacroData holding a names array and
 * a commands array, returned as a one-element array in datas. After the header one int is skipped.
 * Both sections then begin with an unsigned byte count, so each holds at most 255 entries.
 */
using System;
using java.io;
using com.garnorex.ellicia;
using com.garnorex.ellicia.macro;
using com.garnorex.ellicia.network.protocol;
namespace com.garnorex.ellicia.network.protocol.request.player {
  public class MacroRequest : DataRequestProtocol {
    public MacroRequest() : base() {
      base.category = 5;
      base.command = 40;
      base.requestAll();
    }

    public override bool getParameter(DataInputStream dis) {
      
      MacroData macD = null;
      try {
        base.getResponseHeader(dis);
        dis.readInt();
        
        int macNameLen = dis.readUnsignedByte();
        MacroName[] macNames = new MacroName[macNameLen];
        for (int i = 0; i < macNameLen; i++) {
          macNames[i] = new MacroName();
          macNames[i].pageNum = dis.readByte();
          macNames[i].macroNum = dis.readByte();
          macNames[i].name = dis.readUTF();
        }
        
        // The count variable is reused for the command section. Commands carry an extra commandNum
        // byte after the page and macro bytes.
        macNameLen = dis.readUnsignedByte();
        MacroCommand[] macCmds = new MacroCommand[macNameLen];
        for (int j = 0; j < macNameLen; j++) {
          macCmds[j] = new MacroCommand();
          macCmds[j].pageNum = dis.readByte();
          macCmds[j].macroNum = dis.readByte();
          macCmds[j].commandNum = dis.readByte();
          macCmds[j].command = dis.readUTF();
        }
        
        macD = new MacroData();
        macD.names = macNames;
        macD.commands = macCmds;
      }
      catch (Exception ex) {
        
        ExMethod.printStackTrace(ex);
        this.datas = null;
        return false;
      }

      this.datas = (new MacroData[] { macD });
      return true;
    }

    protected override void setOriginalParameter(DataOutputStream dos) {
      
    }
  }
}

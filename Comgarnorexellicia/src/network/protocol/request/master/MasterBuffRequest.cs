/*
 * Reads the master buff list. After the response header come an int count and that many records,
 * each parsed by its own read method, and the finished array becomes the data. On any exception
 * the data is cleared and false is returned.
 */
using System;
using java.io;
using com.garnorex.ellicia.character.status;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia;
using com.garnorex.ellicia.network.protocol;
namespace com.garnorex.ellicia.network.protocol.request.master {
  /// <summary>
  /// Master buffs (category 2, command 27), a counted list.
  /// </summary>
  public class MasterBuffRequest : DataRequestProtocol {
    public MasterBuffRequest() : base() {
      base.category = 2;
      base.command = 27;
    }

    public override bool getParameter(DataInputStream dis) {
      
      MasterBuff[] mBuffs = null;
      try {
        base.getResponseHeader(dis);
        int counter = dis.readInt();
        
        mBuffs = new MasterBuff[counter];
        for (int i = 0; i < counter; i++) {
          mBuffs[i] = new MasterBuff();
          mBuffs[i].read(dis);
        }
      }
      catch (Exception ex) {
        
        ExMethod.printStackTrace(ex);
        this.datas = null;
        return false;
      }

      // This line is reached only when every record reads without error, so a partly filled array
      // is never stored.
      this.datas = mBuffs;
      return true;
    }

    protected override void setOriginalParameter(DataOutputStream dos) {
      
    }
  }
}

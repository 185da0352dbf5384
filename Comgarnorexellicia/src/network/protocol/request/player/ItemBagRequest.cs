/*
 * Fetches the item bag (category 5, command 27). After the header, an int and a UTF string are
 * skipped and the next two ints set slot and slotBonus. A counted list of Item records then fills
 * datas. showGetLogFlag is only stored here for callers to read.
 */
using System;
using java.io;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia;
using com.garnorex.ellicia.network.protocol;
namespace com.garnorex.ellicia.network.protocol.request.player {
  public class ItemBagRequest : DataRequestProtocol {
    /// <summary>
    /// Set by getParameter; it keeps its previous value if the read fails before reaching it.
    /// </summary>
    public int slot;
    public int slotBonus;
    public bool showGetLogFlag;

    public ItemBagRequest(bool _showGetLogFlag = false) : base() {
      base.category = 5;
      base.command = 27;
      base.requestAll();
      this.showGetLogFlag = _showGetLogFlag;
    }

    public override bool getParameter(DataInputStream dis) {
      
      Item[] items = null;
      try {
        base.getResponseHeader(dis);
        dis.readInt();
        dis.readUTF();
        this.slot = dis.readInt();
        this.slotBonus = dis.readInt();
        int cnt = dis.readInt();
        items = new Item[cnt];
        for (int i = 0; i < cnt; i++) {
          items[i] = new Item();
          items[i].read(dis);
        }
      }
      catch (Exception ex) {
        
        ExMethod.printStackTrace(ex);
        this.datas = null;
        return false;
      }

      this.datas = items;
      return true;
    }

    protected override void setOriginalParameter(DataOutputStream dos) {
      
    }
  }
}

/*
 * Requests quest info (category 5, command 73) for the quest id given to the constructor, which
 * setOriginalParameter writes as the request body. The response is a header, an int count and that
 * many QuestInfo records, each read through its own read method and stored in datas. On failure
 * datas is nulled and false is returned.
 */
using System;
using java.io;
using com.garnorex.ellicia;
using com.garnorex.ellicia.quest;
using com.garnorex.ellicia.network.protocol;

namespace com.garnorex.ellicia.network.protocol.request.player {
  public class QuestInfoRequest : DataRequestProtocol {
    private int id;

    public QuestInfoRequest(int id) : base() {
      base.category = 5;
      base.command = 73;
      base.requestAll();
      this.id = id;
    }

    public override bool getParameter(DataInputStream dis) {
      
      QuestInfo[] qinfos = null;
      try {
        base.getResponseHeader(dis);
        int cnt = dis.readInt();
        qinfos = new QuestInfo[cnt];
        for (int i = 0; i < cnt; i++) {
          qinfos[i] = new QuestInfo();
          qinfos[i].read(dis);
        }
      }
      catch (Exception ex) {
        
        ExMethod.printStackTrace(ex);
        this.datas = null;
        return false;
      }

      this.datas = qinfos;
      return true;
    }

    protected override void setOriginalParameter(DataOutputStream dos) {
      dos.writeInt(this.id);
    }
  }
}

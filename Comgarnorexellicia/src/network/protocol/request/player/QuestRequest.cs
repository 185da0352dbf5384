/*
 * Reads all quest progress (category 5, command 59). Each quest has an id, order and clear counts,
 * and a list of numbered flags. The flags are re-indexed so that flag number n sits at flags[n -
 * 1].
 */
using System;
using java.io;
using com.garnorex.ellicia;
using com.garnorex.ellicia.quest;
using com.garnorex.ellicia.network.protocol;
namespace com.garnorex.ellicia.network.protocol.request.player {
  public class QuestRequest : DataRequestProtocol {
    public QuestRequest() : base() {
      base.category = 5;
      base.command = 59;
      base.requestAll();
    }

    public override bool getParameter(DataInputStream dis) {
      
      Quest[] qs = null;
      try {
        base.getResponseHeader(dis);
        int l = dis.readInt();
        qs = new Quest[l];
        for (int i = 0; i < l; i++) {
          qs[i] = new Quest();
          qs[i].id = dis.readInt();
          qs[i].orderNum = dis.readByte();
          qs[i].clearNum = dis.readByte();
          int c = dis.readByte();
          int m = 0;
          QuestFlag[] qfs = new QuestFlag[c];
          for (int j = 0; j < c; j++) {
            qfs[j] = new QuestFlag();
            qfs[j].id = qs[i].id;
            qfs[j].number = dis.readByte();
            qfs[j].value = dis.readByte();
            // m tracks the highest flag number, so flags 1, 4 and 2 give an array of length 4 with
            // index 2 left null. The flag number is a signed byte, so a value of zero or below
            // makes the index negative and fails the parse.
            if (qfs[j].number > m) {
              m = qfs[j].number;
            }
          }
          qs[i].flags = new QuestFlag[m];
          for (int k = 0; k < c; k++) {
            qs[i].flags[qfs[k].number - 1] = qfs[k];
          }
        }
      }
      catch (Exception ex) {
        
        ExMethod.printStackTrace(ex);
        this.datas = null;
        return false;
      }

      this.datas = qs;
      return true;
    }

    protected override void setOriginalParameter(DataOutputStream dos) {
      
    }
  }
}

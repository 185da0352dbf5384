/*
 * Loads quest titles (category 5, command 90) by reading a header, an int count and that many
 * QuestTitle records, each filled by its own read. The array goes to datas. A read failure prints
 * the stack trace, nulls datas and returns false, and no request body is written.
 */
using System;
using java.io;
using com.garnorex.ellicia;
using com.garnorex.ellicia.quest;
using com.garnorex.ellicia.network.protocol;
namespace com.garnorex.ellicia.network.protocol.request.player {
  public class QuestTitleRequest : DataRequestProtocol {
    public QuestTitleRequest() : base() {
      base.category = 5;
      base.command = 90;
      base.requestAll();
    }

    public override bool getParameter(DataInputStream dis) {
      
      QuestTitle[] qts = null;
      try {
        base.getResponseHeader(dis);
        int cnt = dis.readInt();
        qts = new QuestTitle[cnt];
        for (int i = 0; i < cnt; i++) {
          qts[i] = new QuestTitle();
          qts[i].read(dis);
        }
      }
      catch (Exception ex) {
        
        ExMethod.printStackTrace(ex);
        this.datas = null;
        return false;
      }

      this.datas = qts;
      return true;
    }

    protected override void setOriginalParameter(DataOutputStream dos) {
      
    }
  }
}

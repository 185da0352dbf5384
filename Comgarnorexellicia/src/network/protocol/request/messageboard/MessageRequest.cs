/*
 * Searches the message board (category 16, command 1) using a MessageSearchCondition. The
 * condition supplies paging to requestPage and the filter fields written by setOriginalParameter.
 * The response yields an array of Message records followed by the total match count, which is
 * written back into the same condition object so the caller sees it.
 */
using System;
using java.io;
using com.garnorex.ellicia.messageboard;
using com.garnorex.ellicia;
using com.garnorex.ellicia.network.protocol;

namespace com.garnorex.ellicia.network.protocol.request.messageboard {
  public class MessageRequest : DataRequestProtocol {
    private MessageSearchCondition messageSearchCondition;

    public MessageRequest(MessageSearchCondition msc) : base() {
      base.category = 16;
      base.command = 1;
      base.requestPage(msc.page, msc.length);
      this.messageSearchCondition = msc;
    }

    public override bool getParameter(DataInputStream dis) {
      
      try {
        base.getResponseHeader(dis);
        Message[] ms = new Message[dis.readInt()];
        for (int i = 0; i < ms.Length; i++) {
          ms[i] = new Message();
          ms[i].read(dis);
        }
        // The total comes after the messages, so it can only be read once all records are
        // consumed.
        this.messageSearchCondition.total = dis.readInt();
        this.datas = ms;
      }
      catch (Exception ex) {
        
        ExMethod.printStackTrace(ex);
        this.datas = null;
        return false;
      }

      return true;
    }

    protected override void setOriginalParameter(DataOutputStream dos) {
      dos.writeByte(this.messageSearchCondition.category);
      dos.writeByte(this.messageSearchCondition.type);
      if (this.messageSearchCondition.name == null) {
        dos.writeUTF("");
      } else {
        dos.writeUTF(this.messageSearchCondition.name);
      }
    }
  }

}

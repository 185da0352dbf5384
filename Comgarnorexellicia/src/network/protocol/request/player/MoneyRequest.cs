/*
 * Reads the character's money (category 5, command 15) as a single int after skipping an int and a
 * UTF string, and stores it in a one-element Money array in datas. The request body is one byte,
 * and showGetLogFlag is only kept on the instance for callers.
 */
using System;
using java.io;
using com.garnorex.ellicia.character.status;
using com.garnorex.ellicia;
using com.garnorex.ellicia.network.protocol;
namespace com.garnorex.ellicia.network.protocol.request.player {
  public class MoneyRequest : DataRequestProtocol {
    public bool showGetLogFlag;

    public MoneyRequest(bool _showGetLogFlag = false) : base() {
      base.category = 5;
      base.command = 15;
      base.requestAll();
      this.showGetLogFlag = _showGetLogFlag;
    }

    public override bool getParameter(DataInputStream dis) {
      
      Money[] moneys = null;
      try {
        base.getResponseHeader(dis);
        dis.readInt();
        dis.readUTF();
        moneys = new Money[1];
        moneys[0] = new Money();
        moneys[0].money = dis.readInt();
      }
      catch (Exception ex) {
        
        ExMethod.printStackTrace(ex);
        this.datas = null;
        return false;
      }

      this.datas = moneys;
      return true;
    }

    protected override void setOriginalParameter(DataOutputStream dos) {
      dos.write(1);
    }
  }
}

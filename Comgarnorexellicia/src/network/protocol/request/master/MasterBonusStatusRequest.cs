/*
 * Fetches the master bonus-status list. The constructor fixes category 2 and command 9.
 * getParameter reads the response header, an int count, then that many MasterBonusStatus records,
 * each filling itself via read. The array lands in datas on success; any exception clears datas
 * and returns false.
 */
using System;
using java.io;
using com.garnorex.ellicia;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.network.protocol;
namespace com.garnorex.ellicia.network.protocol.request.master {
  public class MasterBonusStatusRequest : DataRequestProtocol {
    public MasterBonusStatusRequest() : base() {
      base.category = 2;
      base.command = 9;
    }

    public override bool getParameter(DataInputStream dis) {
      
      MasterBonusStatus[] mBonusStatus = null;
      try {
        base.getResponseHeader(dis);
        mBonusStatus = new MasterBonusStatus[dis.readInt()];
        for (int i = 0; i < mBonusStatus.Length; i++) {
          mBonusStatus[i] = new MasterBonusStatus();
          mBonusStatus[i].read(dis);
        }
      }
      catch (Exception ex) {
        ExMethod.printStackTrace(ex);
        this.datas = null;
        return false;
      }
      this.datas = mBonusStatus;
      return true;
    }

    /// <summary>
    /// No extra request body is sent for this command.
    /// </summary>
    protected override void setOriginalParameter(DataOutputStream dos) {
      
    }
  }

}

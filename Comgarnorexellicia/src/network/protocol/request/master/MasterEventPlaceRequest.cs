/*
 * Fetches master event places with category 2 and command 39. The response header is followed by
 * an int count and that many records, each built by MasterEventPlace.createInstance from the
 * stream. On success datas holds the array; on any read exception datas is nulled and false is
 * returned.
 */
using System;
using java.io;
using com.garnorex.ellicia;
using com.garnorex.ellicia.master.events;
using com.garnorex.ellicia.network.protocol;
namespace com.garnorex.ellicia.network.protocol.request.master {
  public class MasterEventPlaceRequest : DataRequestProtocol {
    /// <summary>
    /// Set to false by the constructor; getParameter never touches it.
    /// </summary>
    public bool isRequested;

    public MasterEventPlaceRequest() : base() {
      base.category = 2;
      base.command = 39;
      this.isRequested = false;
    }

    public override bool getParameter(DataInputStream dis) {
      
      MasterEventPlace[] mev;
      try {
        base.getResponseHeader(dis);
        mev = new MasterEventPlace[dis.readInt()];
        for (int i = 0; i < mev.Length; i++) {
          mev[i] = MasterEventPlace.createInstance(dis);
        }
      }
      catch (Exception ex) {
        
        ExMethod.printStackTrace(ex);
        this.datas = null;
        return false;
      }

      this.datas = mev;
      return true;
    }

    protected override void setOriginalParameter(DataOutputStream dos) {
      
    }
  }
}

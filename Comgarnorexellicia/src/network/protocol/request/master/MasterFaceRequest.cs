/*
 * Turns the master face reply into an array. getParameter consumes the response header, reads an
 * int count and builds that many faces with read before storing them as the data. An exception
 * clears the data and returns false.
 */
using System;
using java.io;
using com.garnorex.ellicia;
using com.garnorex.ellicia.network.model;
using com.garnorex.ellicia.network.protocol;
namespace com.garnorex.ellicia.network.protocol.request.master {
  /// <summary>
  /// Master faces (category 2, command 24), a counted list.
  /// </summary>
  public class MasterFaceRequest : DataRequestProtocol {
    public MasterFaceRequest() : base() {
      base.category = 2;
      base.command = 24;
    }

    public override bool getParameter(DataInputStream dis) {
      
      MasterFace[] mFaces = null;
      try {
        base.getResponseHeader(dis);
        int cnt = dis.readInt();
        mFaces = new MasterFace[cnt];
        for (int i = 0; i < cnt; i++) {
          mFaces[i] = new MasterFace();
          mFaces[i].read(dis);
        }
      }
      catch (Exception ex) {
        ExMethod.printStackTrace(ex);
        this.datas = null;
        return false;
      }
      this.datas = mFaces;
      return true;
    }

    /// <summary>
    /// Nothing beyond the base request fields is sent.
    /// </summary>
    protected override void setOriginalParameter(DataOutputStream dos) {
      
    }
  }
}

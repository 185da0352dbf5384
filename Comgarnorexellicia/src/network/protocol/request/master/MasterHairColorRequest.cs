/*
 * Parses the master hair colour reply. After the response header, an int count gives the number of
 * records, each read in order from the stream. The full array is stored as the data, or the data
 * is cleared and false returned on any exception.
 */
using System;
using java.io;
using com.garnorex.ellicia;
using com.garnorex.ellicia.network.model;
using com.garnorex.ellicia.network.protocol;
namespace com.garnorex.ellicia.network.protocol.request.master {
  /// <summary>
  /// Master hair colours (category 2, command 23), a counted list.
  /// </summary>
  public class MasterHairColorRequest : DataRequestProtocol {
    public MasterHairColorRequest() : base() {
      base.category = 2;
      base.command = 23;
    }

    public override bool getParameter(DataInputStream dis) {
      
      MasterHairColor[] mHairColors = null;
      try {
        base.getResponseHeader(dis);
        // A count of zero leaves an empty array rather than null.
        int cnt = dis.readInt();
        mHairColors = new MasterHairColor[cnt];
        for (int i = 0; i < cnt; i++) {
          mHairColors[i] = new MasterHairColor();
          mHairColors[i].read(dis);
        }
      }
      catch (Exception ex) {
        ExMethod.printStackTrace(ex);
        this.datas = null;
        return false;
      }
      this.datas = mHairColors;
      return true;
    }

    protected override void setOriginalParameter(DataOutputStream dos) {
      
    }
  }
}

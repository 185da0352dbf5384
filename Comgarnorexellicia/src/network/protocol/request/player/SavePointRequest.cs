/*
 * Fetches the player's save points. The constructor calls requestAll, and getParameter reads the
 * response header, an int count and that many save points, each built with create from the stream.
 * The array becomes the data, or on any exception the data is cleared and false is returned.
 */
using System;
using java.io;
using com.garnorex.ellicia;
using com.garnorex.ellicia.network.model.field;
using com.garnorex.ellicia.network.protocol;
namespace com.garnorex.ellicia.network.protocol.request.player {
  /// <summary>
  /// Save points (category 5, command 51); each record is built by PlayerSavePoint.create.
  /// </summary>
  public class SavePointRequest : DataRequestProtocol {
    public SavePointRequest() : base() {
      base.category = 5;
      base.command = 51;
      base.requestAll();
    }

    public override bool getParameter(DataInputStream dis) {
      
      PlayerSavePoint[] savePints = null;
      try {
        base.getResponseHeader(dis);
        int length = dis.readInt();
        savePints = new PlayerSavePoint[length];
        for (int i = 0; i < length; i++) {
          savePints[i] = new PlayerSavePoint();
          // Each record is parsed by create, which takes the stream directly, rather than by read.
          savePints[i].create(dis);
        }
      }
      catch (Exception ex) {
        
        ExMethod.printStackTrace(ex);
        this.datas = null;
        return false;
      }

      this.datas = savePints;
      return true;
    }

    /// <summary>
    /// This request sends no parameters of its own.
    /// </summary>
    protected override void setOriginalParameter(DataOutputStream dos) {
      
    }
  }
}

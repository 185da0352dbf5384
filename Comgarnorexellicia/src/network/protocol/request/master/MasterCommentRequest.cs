/*
 * Parses the master comment table from a reply holding the response header, an int count and then
 * that many comment records, each read in turn through read. A failure anywhere clears the data
 * and returns false.
 */
using System;
using java.io;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.network.protocol;
namespace com.garnorex.ellicia.network.protocol.request.master {
  /// <summary>
  /// Master comments (category 2, command 29); the data array is assigned only after every record
  /// is read.
  /// </summary>
  public class MasterCommentRequest : DataRequestProtocol {
    public MasterCommentRequest() : base() {
      base.category = 2;
      base.command = 29;
    }

    public override bool getParameter(DataInputStream dis) {
      
      try {
        base.getResponseHeader(dis);
        // The count sizes the array directly, so the loop runs once per record the server
        // announced.
        MasterComment[] mComments = new MasterComment[dis.readInt()];
        for (int i = 0; i < mComments.Length; i++) {
          mComments[i] = new MasterComment();
          mComments[i].read(dis);
        }
        this.datas = mComments;
      }
      catch (Exception ex) {
        
        ExMethod.printStackTrace(ex);
        this.datas = null;
        return false;
      }

      return true;
    }

    protected override void setOriginalParameter(DataOutputStream dos) {
      
    }
  }
}

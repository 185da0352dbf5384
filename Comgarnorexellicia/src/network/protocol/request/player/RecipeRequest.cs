/*
 * Fetches recipe lists (category 5, command 74) as a header, an int count and that many RecipeList
 * records read in turn. datas is assigned only after every record parses, so a failure part-way
 * leaves it null rather than partial.
 */
using System;
using java.io;
using com.garnorex.ellicia;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.network.protocol;
namespace com.garnorex.ellicia.network.protocol.request.player {
  public class RecipeRequest : DataRequestProtocol {
    public RecipeRequest() : base() {
      base.category = 5;
      base.command = 74;
      base.requestAll();
    }

    public override bool getParameter(DataInputStream dis) {
      
      try {
        base.getResponseHeader(dis);
        RecipeList[] r = new RecipeList[dis.readInt()];
        for (int i = 0; i < r.Length; i++) {
          r[i] = new RecipeList();
          r[i].read(dis);
        }
        this.datas = r;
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

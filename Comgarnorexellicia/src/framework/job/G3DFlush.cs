/*
 * Job that flushes the 3D graphics buffer by casting the game thread's graphics object to
 * Graphics3D, then reports success.
 */
using com.garnorex.ellicia.framework;
using com.tordetra.ui.graphics3d;

namespace com.garnorex.ellicia.framework.job
{
  public class G3DFlush
  : Job {

    // オーバーライドしたメソッド.
    /** ジョブの内容を実行する */
    public bool onExecute(GameThread gt) {
      ((Graphics3D)(object)gt.g).flushBuffer();
      return true;
    }
    
    /** ジョブの名前 */
    public string errorName() {
      return "G3DFlush";
    }
  }
}

/*
 * Fade job that moves an RGBA overlay color toward a target over a number of runs and passes the
 * current color to NewFadeInOut on each run while alpha is above zero; set starts a fade and
 * isProcessing reports whether steps remain.
 */
namespace com.garnorex.ellicia.framework.job
{
  public class DisplayFadeInOut : Job {
    // コンストラクタ.
    public DisplayFadeInOut() {
      this.r = 0;
      this.g = 0;
      this.b = 0;
      this.a = 0;
      this.frame = 0;
      this.nr = 0;
      this.ng = 0;
      this.nb = 0;
      this.na = 0;
    }

    public void set(int r, int g, int b, int a, int frame) {
      if(0 >= frame) {
        this.r = this.nr = r;
        this.g = this.ng = g;
        this.b = this.nb = b;
        this.a = this.na = a;
        this.frame = 0;
      }
      else {
        // The new fade starts from the previous target, not from a mid-fade current value.
        this.r = this.nr;
        this.g = this.ng;
        this.b = this.nb;
        this.a = this.na;
        this.nr = r;
        this.ng = g;
        this.nb = b;
        this.na = a;
        // The step count is max(frame * 100 / elapseTime, frame); frame 30 with elapseTime 50
        // gives 60 steps, and with elapseTime 200 gives 15, which is raised back to 30.
        this.frame = (int)((long)frame * 100 / Ellicia.gameThread.elapseTime);
        if (1 > this.frame) {
          this.frame = 1;
        }
        if (this.frame < frame) {
          this.frame = frame;
        }
        com.garnorex.ellicia.Tools.trace("frame = " + frame + " this.frame = " + this.frame);
      }
    }

    public bool isProcessing() {
      if(0 < frame) {
        return true;
      }
      return false;
    }

    // オーバーライドしたメソッド.
    /** ジョブの内容を実行する */
    public bool onExecute(com.garnorex.ellicia.GameThread gt) {
      if(0 < frame) {
        // Integer steps divide the remaining gap by the steps left, so the last step lands exactly
        // on the target: going from 0 to 100 over 3 steps gives 33, 66, 100.
        r += (nr - r) / frame;
        g += (ng - g) / frame;
        b += (nb - b) / frame;
        a += (na - a) / frame;
        frame--;
      }
      if (0 < a) {
        com.garnorex.ellicia.NewFadeInOut.setThisFrameFadeColor(r, g, b, a);
      }
      return true;
    }

    /** ジョブの名前 */
    public string errorName() {
      return "DisplayFadeInOut";
    }

    /** R */
    private int r;
    /** G */
    private int g;
    /** B */
    private int b;
    /** A */
    private int a;
    /** Process count */
    private int frame;
    private int nr;
    private int ng;
    private int nb;
    private int na;
  }
}

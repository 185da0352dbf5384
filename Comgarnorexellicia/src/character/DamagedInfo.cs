/*
 * Keeps a linked list of damage events behind a head node whose own timestamp is never set.
 * SetDamagedFlg appends a timestamped entry, and polling GetDamagedFlg reports when an entry has
 * reached its display window, pruning expired ones.
 */
namespace com.garnorex.ellicia.character
{
  public  class DamagedInfo
  {
    public DamagedInfo() {
      m_show = false;
      next = null;
    }
    
    ~DamagedInfo() {
      
    }

    public void SetDamagedFlg(int delay) {
      float d = ((float)delay / 500) - 1;
      if (d < 0) {
          d = 0;
      } 
      // A delay of 1000 gives d = 1, so WAIT = 625; any delay up to 500 keeps WAIT at 500. All
      // nodes are compared against this head's WAIT.
      WAIT = 500 + (int)(250 * 0.5f * d);
      DamagedInfo di = this;
      for (;di.next!=null;di = di.next)
      {            
      }
      di.next = new DamagedInfo();
      di.next.Setting();
    }
    
    public bool GetDamagedFlg() {
      long now = SystemTool.currentTimeMillis();
      DamagedInfo pdi = null;
    
      for (DamagedInfo di = this; di != null;di = di.next)
      {
        long timer = now - di.m_InfoTime;
        // Wait.
        if (timer < WAIT) {
          pdi = di;
          continue;
        }
        if (timer > (WAIT + LIFE)) {
          // 表示状態だったら消去.
          if (di.m_show) {
            di.m_show = false;
            return true;
          }
          // 時間過ぎていたら削除.
          if (pdi == null) {
            pdi = di;
            continue;
          }
          // Unlinking and then setting di back to pdi lets the loop step straight to the removed
          // node's successor.
          pdi.next = di.next;
          di.next = null;
          di = null;
          di = pdi;
          continue;
        }
        di.m_show = false;
        return true;
      }
      return false;
    }
    
    private void  Setting() {
      m_InfoTime = SystemTool.currentTimeMillis();
      m_show = true;
      m_delete = false;
    }
    
    
    private int WAIT;
    private const int LIFE = 100;
    private DamagedInfo next;
    private bool m_show;
    private bool m_delete;
    private long m_InfoTime;
  }

}

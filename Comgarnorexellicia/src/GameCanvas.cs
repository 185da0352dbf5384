/*
 * Canvas that passes IME text to a waiting job once. The text is trimmed and cut where
 * getLineBreak breaks it at 360, then the job is cleared.
 */
using com.tordetra.ui;

namespace com.garnorex.ellicia {

/** ja
 * アプリ用のCanvas
 *
 * android用に追記
 */
public class GameCanvas : Canvas {

	public IMEEventJob job;


	public void paint(Graphics g) {
		
	}

	public void processIMEEvent(int type, string text) {
		if(job != null) {
			if(text != null && text.Length > 0) {
				text = text.Trim();
				if(text != null && text != "") {
					text = text.Substring(0,Font.getDefaultFont().getLineBreak(text, 0, text.Length, 360));
				}
			}
			job.IMEEvent(type, text);
			job = null;
		}
	}
}

}

/*
 * Keeps the last few popup chat lines for one character and draws them as a translucent balloon
 * above its head. Each text passed to add is split into width-limited pieces, and each piece is
 * pushed into slot 0 while older lines shift toward the end of the array, dropping the oldest.
 * During draw, lines past their display time are cleared, and the remaining ones are measured for
 * width and fade. The balloon is drawn only when the popup chat setting is on and a visible line
 * remains.
 */
using com.garnorex.ellicia.camera;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.util;
using com.tordetra.ui;

namespace com.garnorex.ellicia
{
	public class PopupChatManager
	{
		private const int LINE_MAX = 5;
		private const int EACH_LINE_MAX_WIDTH = 200;
		private PopupChatLine[] chatLines;

		public PopupChatManager()
		{
			chatLines = new PopupChatLine[LINE_MAX];
		}

		/// <summary>
		/// Maps the configured setting to seconds and returns milliseconds: 0 gives 4000, 1 gives
		/// 7000, 3 gives 20000, 4 gives 40000, and any other value, including 2, gives 10000.
		/// </summary>
		public int getShowingTime()
		{
			int time;
			switch (Configuration.PARAMETERS[Configuration.ID_POPUP_CHAT_SHOWING_TIME - 1].value)
			{
				case 0:
					time = 4;
					break;
				case 1:
					time = 7;
					break;
				default:
					time = 10;
					break;
				case 3:
					time = 20;
					break;
				case 4:
					time = 40;
					break;
			}
			return time * 1000;
		}


		public void draw(Graphics g, CharacterBase ch, Camera camera)
		{

			int lineHeight = 12;
			int lineCount = 0;
			int maxWidth = 0;
			int maxAlpha = 0;
			long nowTime = SystemTool.currentTimeMillis();
			for (int i = 0; i < chatLines.Length; i++)
			{
				if (chatLines[i] == null)
				{
					break;
				}
				// Expiry runs before the setting check, so lines still age out while popups are
				// switched off.
				if (nowTime - chatLines[i].createdTime >= getShowingTime())
				{
					chatLines[i] = null;
				}
				else
				{
					int width = Font.getDefaultFont().getBBoxWidth(chatLines[i].text);
					if (width > maxWidth)
					{
						maxWidth = width;
					}
					int alpha = chatLines[i].getAlphaColor(this, nowTime);
					if (alpha > maxAlpha)
					{
						maxAlpha = alpha;
					}
					lineCount++;
				}
			}
			if (Configuration.PARAMETERS[Configuration.ID_POPUP_CHAT - 1].value != Configuration.ON)
			{
				return;
			}
			if (lineCount < 1)
			{
				return;
			}

			// 吹き出しの位置の算出
			int[] pos = GameThread.screenTransform.transScreenCoord(ch.position, camera.viewTransform, CharacterBase.CHAT_ON_HEAD_POSITION);
			if (pos == null)
			{
				return;
			}
			int width_ = maxWidth + 4;
			int height = lineCount * lineHeight + 4;
			// The balloon is centred on the head point and ends 2 pixels below it.
			int x = pos[0] - width_ / 2;
			int y = pos[1] - height + 2;

			int bgAlpha = 120;
			// The background stays at most 120 opaque but follows the most opaque line, so it
			// fades out together with the text.
			if (maxAlpha < bgAlpha)
			{
				bgAlpha = maxAlpha;
			}
			// 背景
			g.setColor(Graphics.getColorOfRGB(0, 0, 0, bgAlpha));
			g.fillRect(x, y, width_, height);

			// 文字列
			for (int i = 0; i < lineCount; i++)
			{
				if (chatLines[i] == null)
				{
					break;
				}
				g.setColor(Graphics.getColorOfRGB(255, 255, 160, chatLines[i].getAlphaColor(this, nowTime)));
				int width = Font.getDefaultFont().getBBoxWidth(chatLines[i].text);
				x = pos[0] - width / 2;
				// Line i is drawn i line heights above the head point, so index 0, the newest,
				// sits lowest.
				y = pos[1] - i * lineHeight;
				g.drawString(chatLines[i].text, x, y);
			}
		}

		public static bool checkChatType(int type)
		{
			if (type == ChatLog.TYPE_SAY || type == ChatLog.TYPE_SHOUT || type == ChatLog.TYPE_PARTY || type == ChatLog.TYPE_GUILD || type == ChatLog.TYPE_FORTBATTLE_TEAM)
			{
				return true;
			}
			return false;
		}

		public void add(string _text)
		{
			if (_text == null || _text.Length == 0)
			{
				return;
			}
			// Each piece is pushed in turn, so the first piece ends up above the later ones.
			string[] texts = StringUtil.split(_text, EACH_LINE_MAX_WIDTH);
			for (int i = 0; i < texts.Length; i++)
			{
				PopupChatLine chatLine = shiftLines();
				if (chatLine == null)
				{
					continue;
				}
				chatLine.text = texts[i];
				chatLine.createdTime = SystemTool.currentTimeMillis();
			}
		}

		private PopupChatLine shiftLines()
		{
			// Copies run from the end backwards, so each slot is read before it is overwritten.
			// Whatever was in the last slot is discarded.
			for (int i = chatLines.Length - 1; i >= 1; i--)
			{
				if (chatLines[i - 1] != null)
				{
					if (chatLines[i] == null)
					{
						chatLines[i] = new PopupChatLine();
					}
					chatLines[i].text = chatLines[i - 1].text;
					chatLines[i].createdTime = chatLines[i - 1].createdTime;
				}
			}
			chatLines[0] = new PopupChatLine();
			return chatLines[0];
		}

		private class PopupChatLine
		{
			public long createdTime;
			public string text;

			public int getAlphaColor(PopupChatManager manager, long nowTime)
			{
				long elapsedTime = nowTime - createdTime;
				long limitTime = manager.getShowingTime() - elapsedTime;
				int alpha = 255;
				// A line stays fully opaque until its last 510 ms, then fades as half the
				// remaining time. For example, 300 ms left gives an alpha of 150, and overdue
				// lines clamp to 0.
				if (limitTime < 510L)
				{
					alpha = (int)limitTime / 2;
				}
				if (alpha < 0)
				{
					alpha = 0;
				}
				return alpha;
			}
		}
	}
}

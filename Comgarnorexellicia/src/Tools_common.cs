using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using OpenTK.Graphics.ES11;
using ICSharpCode.SharpZipLib.Zip;
using java.io;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.ui.image;
using Item = com.garnorex.ellicia.item.Item;
using Graphics = com.tordetra.ui.Graphics;
using Image = com.tordetra.ui.Image;
using Font = com.tordetra.ui.Font;
using HttpConnection = com.tordetra.io.HttpConnection;

namespace com.garnorex.ellicia
{
	/// <summary>
	/// Helpers shared by the whole game: package and downloaded resources, zips, URLs, text input,
	/// common drawing, GC and timing. All static.
	/// </summary>
	public class Tools_common
	{
		//=========================================================================================
		// GC
		//=========================================================================================
		private static long mNoGcEndTime = 0;
		private static int mNoTouchFrameCount = 0;

		/// <summary>
		/// Collects unless a no-GC period set by setNoGcPeriod is still running.
		/// </summary>
		public static void SystemGCCollect()
		{
			if (!Global.ENABLE_SYSTEM_GC_COLLECT)
			{
				return;
			}
			if (Global.ENABLE_NOUSE_GC_IN_LOADING && SystemTool.currentTimeMillis() < mNoGcEndTime)
			{
				return;
			}
			GC.Collect();
			if (Global.ENABLE_TRACE_OUTPUT_GC)
			{
				Tools.trace("SystemGCCollect()");
			}
		}

		/// <summary>
		/// SystemGCCollect does nothing for the next time milliseconds, or until endNoGcPeroid.
		/// </summary>
		public static void setNoGcPeriod(int time)
		{
			mNoGcEndTime = SystemTool.currentTimeMillis() + time;
		}

		public static void endNoGcPeroid()
		{
			mNoGcEndTime = 0;
		}

		/// <summary>
		/// Called once a frame: after NO_TOUCH_AUTO_GC_INTERVAL seconds of frames without a touch,
		/// collects once and starts counting again.
		/// </summary>
		public static void checkNoTouchAutoGC()
		{
			if (!Global.ENABLE_AUTO_GC_WHEN_LONGTIME_NO_TOUCH)
			{
				return;
			}
			mNoTouchFrameCount++;
			if (mNoTouchFrameCount >= Global.NO_TOUCH_AUTO_GC_INTERVAL * Global.FRAME_RATE)
			{
				mNoTouchFrameCount = 0;
				SystemGCCollect();
			}
		}

		public static void resetNoTouchAutoGCCount()
		{
			mNoTouchFrameCount = 0;
		}

		public static void ThreadSleep(int time)
		{
			if (Global.ENABLE_TRACE_OUTPUT_SLEEP)
			{
				Tools.trace("ThreadSleep(" + time + ")");
			}
			System.Threading.Thread.Sleep(time);
		}

		//=========================================================================================
		// 時間計測
		//=========================================================================================
		private static object mTimeMeasureLock = new object();
		private static Stack<string> mTimeMeasureNames = new Stack<string>();
		private static Stack<long> mTimeMeasureStarts = new Stack<long>();
		private static List<string> mTimeMeasureResults = new List<string>();

		public static void timeMeasurerStart(string name)
		{
			lock (mTimeMeasureLock)
			{
				mTimeMeasureNames.Push(name);
				mTimeMeasureStarts.Push(SystemTool.currentTimeMillis());
			}
		}

		public static void timeMeasurerStart(int index, string name)
		{
			timeMeasurerStart(index + ":" + name);
		}

		/// <summary>
		/// Ends the latest measurement still running and keeps its result for timeMeasureDrawResult.
		/// </summary>
		public static void timeMeasurerStop()
		{
			lock (mTimeMeasureLock)
			{
				if (mTimeMeasureStarts.Count == 0)
				{
					return;
				}
				long spent = SystemTool.currentTimeMillis() - mTimeMeasureStarts.Pop();
				string result = mTimeMeasureNames.Pop() + "=" + spent + "ms";
				mTimeMeasureResults.Add(result);
				Tools.trace("timeMeasurer:" + result);
			}
		}

		public static void timeMeasureDrawResult()
		{
			lock (mTimeMeasureLock)
			{
				for (int i = 0; i < mTimeMeasureResults.Count; i++)
				{
					Tools.trace("timeMeasureResult:" + mTimeMeasureResults[i]);
				}
				mTimeMeasureResults.Clear();
			}
		}

		//=========================================================================================
		// リソース・zip
		//=========================================================================================

		/// <summary>
		/// Reads a file packed in the application package, e.g. "res/config/network.txt". Returns
		/// null when the package has no such entry.
		/// </summary>
		public static byte[] ReadBufferFromZipFile(string path)
		{
			Stream stream = null;
			try
			{
				stream = Global_each_platform.GetContext().Assets.Open(path);
				MemoryStream ms = new MemoryStream();
				stream.CopyTo(ms);
				return ms.ToArray();
			}
			catch (Exception e)
			{
				Tools.trace("ReadBufferFromZipFile:" + path + " can't be read");
				ExMethod.printStackTrace(e);
				return null;
			}
			finally
			{
				if (stream != null)
				{
					stream.Close();
				}
			}
		}

		/// <summary>
		/// Unzips a zip file saved on the SD card and returns its first entry.
		/// </summary>
		public static byte[] ReadBufferFromSDZip(string path)
		{
			try
			{
				return ReadZipArray(System.IO.File.ReadAllBytes(path));
			}
			catch (Exception e)
			{
				ExMethod.printStackTrace(e);
				return null;
			}
		}

		/// <summary>
		/// Returns the contents of the first entry of a zip held in memory, or null when the data
		/// holds no entry or can't be unzipped. Opened with the same password as every archive.
		/// </summary>
		public static byte[] ReadZipArray(byte[] zipArray)
		{
			ZipInputStream zip = null;
			try
			{
				zip = new ZipInputStream(new MemoryStream(zipArray));
				zip.Password = Global.KARUKINUKI;
				ZipEntry entry = zip.GetNextEntry();
				if (entry == null)
				{
					return null;
				}
				MemoryStream ms = new MemoryStream();
				zip.CopyTo(ms);
				return ms.ToArray();
			}
			catch (Exception e)
			{
				ExMethod.printStackTrace(e);
				return null;
			}
			finally
			{
				if (zip != null)
				{
					zip.Close();
				}
			}
		}

		/// <summary>
		/// Downloads a file from the resource server; null on any failure.
		/// </summary>
		public static byte[] DownloadResource(string fileName)
		{
			return _DownloadResource(NetworkConfig.RESOURCE_SERVER + fileName);
		}

		/// <summary>
		/// GETs the whole body of url; null on any failure.
		/// </summary>
		public static byte[] _DownloadResource(string url)
		{
			Tools.trace("_DownloadResource url=" + url);
			HttpConnection connection = null;
			InputStream inputStream = null;
			try
			{
				connection = javax.microedition.io.Connector.open(url, 0, true);
				connection.setRequestMethod(HttpConnection.GET);
				connection.connect();
				// connect keeps no body after a failed request, so getLength throws then.
				connection.getLength();
				inputStream = connection.openInputStream();
				return inputStream.readBytes();
			}
			catch (Exception e)
			{
				Tools.trace("failed to download the file:" + url);
				ExMethod.printStackTrace(e);
				return null;
			}
			finally
			{
				if (inputStream != null)
				{
					inputStream.close();
				}
				if (connection != null)
				{
					connection.close();
				}
			}
		}

		//=========================================================================================
		// URL
		//=========================================================================================

		/// <summary>
		/// While Global.ENABLE_SSL_URL is on (the enable_ssl_url setting), an "http://" URL becomes
		/// "https://"; anything else is returned as it is.
		/// </summary>
		public static string replaceURLtoHTTPS(string url)
		{
			if (Global.ENABLE_SSL_URL && url != null && url.StartsWith("http://", StringComparison.Ordinal))
			{
				return "https://" + url.Substring("http://".Length);
			}
			return url;
		}

		/// <summary>
		/// True when url starts with one of the entries.
		/// </summary>
		public static bool checkUrlInUrlList(string url, string[] urlList)
		{
			if (url == null || urlList == null)
			{
				return false;
			}
			for (int i = 0; i < urlList.Length; i++)
			{
				if (url.StartsWith(urlList[i], StringComparison.Ordinal))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The landing page (NetworkConfig.LANDING_PAGE_URL, which ends with "l=") that signs the
		/// player in and then opens url, with the same parameters WebViewScene sends.
		/// </summary>
		public static string LandingPageUrl(string url)
		{
			return replaceURLtoHTTPS(NetworkConfig.LANDING_PAGE_URL) + Tools.encodeToUTF8(url)
				+ "&a=" + Setting.garnorexID + "&s=" + Setting.garnorexToken
				+ "&p=" + Global_each_platform.PLATFORM_CODE + "&d=" + Global_each_platform.DISTRIBUTION_CODE;
		}

		/// <summary>
		/// The legacy sign-in appends a hidden string here. Its value is hidden in the product and
		/// is not decoded or made up, so the URL gets an empty query.
		/// </summary>
		public static string getMgicString()
		{
			return "";
		}

		//=========================================================================================
		// 文字列
		//=========================================================================================

		/// <summary>
		/// Removes the carriers' emoji, which lie in the private use area U+E000-U+F8FF.
		/// </summary>
		public static string deleteEmoji(string text)
		{
			if (text == null)
			{
				return null;
			}
			StringBuilder sb = new StringBuilder(text.Length);
			foreach (char c in text)
			{
				if (c < '\uE000' || c > '\uF8FF')
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Removes characters outside the BMP (both halves of every surrogate pair).
		/// </summary>
		public static string deleteSurrogate(string text)
		{
			if (text == null)
			{
				return null;
			}
			StringBuilder sb = new StringBuilder(text.Length);
			foreach (char c in text)
			{
				if (!char.IsSurrogate(c))
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}

		private const string ZENKAKU_KANA = "。「」、・ヲァィゥェォャュョッーアイウエオカキクケコサシスセソタチツテトナニヌネノハヒフヘホマミムメモヤユヨラリルレロワン\u3099\u309A゛゜";
		private const string HANKAKU_KANA = "｡｢｣､･ｦｧｨｩｪｫｬｭｮｯｰｱｲｳｴｵｶｷｸｹｺｻｼｽｾｿﾀﾁﾂﾃﾄﾅﾆﾇﾈﾉﾊﾋﾌﾍﾎﾏﾐﾑﾒﾓﾔﾕﾖﾗﾘﾙﾚﾛﾜﾝﾞﾟﾞﾟ";

		/// <summary>
		/// Full-width letters, digits, symbols, space and katakana become their half-width forms,
		/// the form the game's own names are written in (ｶﾞ for ガ).
		/// </summary>
		public static string convertZenkakuToHankaku(string text)
		{
			if (text == null)
			{
				return null;
			}
			StringBuilder sb = new StringBuilder(text.Length);
			foreach (char c in text)
			{
				if (c >= '！' && c <= '～')
				{
					sb.Append((char)(c - 0xFEE0));
				}
				else if (c == '\u3000')
				{
					sb.Append(' ');
				}
				else if (c >= 'ァ' && c <= 'ヺ')
				{
					// Voiced katakana split into the base kana and its combining mark (ガ to カ and ゛).
					foreach (char d in c.ToString().Normalize(NormalizationForm.FormD))
					{
						int index = ZENKAKU_KANA.IndexOf(d);
						sb.Append(index >= 0 ? HANKAKU_KANA[index] : d);
					}
				}
				else
				{
					int index = ZENKAKU_KANA.IndexOf(c);
					sb.Append(index >= 0 ? HANKAKU_KANA[index] : c);
				}
			}
			return sb.ToString();
		}

		//=========================================================================================
		// 通信データ
		//=========================================================================================

		/// <summary>
		/// An int count followed by that many items, as the pickup item packet sends them.
		/// </summary>
		public static Item[] reiceiveItemData(DataInputStream dis)
		{
			Item[] items = new Item[dis.readInt()];
			for (int i = 0; i < items.Length; i++)
			{
				items[i] = new Item();
				items[i].read(dis);
			}
			return items;
		}

		/// <summary>
		/// An int count followed by that many int amounts, as the pickup money packet sends them.
		/// </summary>
		public static int[] reiceiveAddMoneyData(DataInputStream dis)
		{
			int[] money = new int[dis.readInt()];
			for (int i = 0; i < money.Length; i++)
			{
				money[i] = dis.readInt();
			}
			return money;
		}

		//=========================================================================================
		// 座標・数値
		//=========================================================================================

		public static int convertToTextCoordsX(CoordinateSystem coords, int x)
		{
			return GLView1.coordinateSystemText.convertFromOtherCoordinateSystemX(coords, x);
		}

		public static int convertToTextCoordsY(CoordinateSystem coords, int y)
		{
			return GLView1.coordinateSystemText.convertFromOtherCoordinateSystemY(coords, y);
		}

		/// <summary>
		/// Converts a size (a font size, for example) by the ratio of the heights.
		/// </summary>
		public static int convertToTextCoords(CoordinateSystem coords, int size)
		{
			return GLView1.coordinateSystemText.convertFromOtherCoordinateSystemHeight(coords, size);
		}

		/// <summary>
		/// Turns a touch distance in screen pixels into UI-layer units, so the camera turns by the
		/// same amount on every screen size; the ratio is capped at ZOOMRATIO_LIMIT.
		/// </summary>
		public static float calculateCameraControlZoomRatio(float moved)
		{
			float ratio = GLView1.coordinateSystemUi.getZoomRatioY();
			if (Global.ENABLE_CAMERA_MOVINGSPEED_LIMIT_CHECK && ratio > Global.ZOOMRATIO_LIMIT)
			{
				ratio = Global.ZOOMRATIO_LIMIT;
			}
			if (ratio <= 0)
			{
				return moved;
			}
			return moved / ratio;
		}

		public static int checkLimit(int value, int min, int max)
		{
			if (value < min)
			{
				return min;
			}
			if (value > max)
			{
				return max;
			}
			return value;
		}

		//=========================================================================================
		// 描画
		//=========================================================================================
		public static Image imgMenuBack;
		private static Image imgCountCursor;

		private const string TEXT_CONNECTING = "通信中…";
		private const int BIG_TEXT_FONT_SIZE = 48;

		public static void readMenuBack()
		{
			if (imgMenuBack == null)
			{
				imgMenuBack = ImageManager.createImage("smartphone_other/menu_bg.png");
			}
		}

		/// <summary>
		/// Draws the menu backdrop over the whole UI layer, scaled to cover it and centred.
		/// </summary>
		public static void drawMenuBack()
		{
			Image mbsImg = imgMenuBack;
			GLRenderState.Enable2D();
			Sprite grp = new Sprite(-1);
			grp.setCoordinateSystem(GLView1.coordinateSystemUi);
			grp.setTexture(TextureManager.mTextureData[mbsImg.mTextureNum]);
			grp.setGetBitmapArea(0, 0, mbsImg.getWidth(), mbsImg.getHeight());
			float nx = GLView1.coordinateSystemUi.mWidth / ((float)mbsImg.getWidth());
			float ny = GLView1.coordinateSystemUi.mHeight / ((float)mbsImg.getHeight());
			float n = nx > ny ? nx : ny;
			int dw = (int)(mbsImg.getWidth() * n);
			int dh = (int)(mbsImg.getHeight() * n);
			grp.setBitmapDrawSize(dw, dh);
			grp.setAntialias(true);
			grp.setColor(255, 255, 255, mbsImg.mAlpha);
			grp.setDraw(GLView1.coordinateSystemUi.getCenterX() - dw / 2, GLView1.coordinateSystemUi.getCenterY() - dh / 2);
			grp.draw();
			GLRenderState.Disable2D();
		}

		/// <summary>
		/// The "通信中…" panel as an image of its own size.
		/// </summary>
		public static Image createConnectingImage()
		{
			int width = Font.getDefaultFont().getBBoxWidth(TEXT_CONNECTING) + 8;
			Image image = ImagePanel.create(width, 20, ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0));
			image.setReregisterTexture(false);
			Graphics g = image.getGraphics();
			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			g.drawString(TEXT_CONNECTING, 4, 4 + Font.getDefaultFont().getAscent());
			image.setReregisterTexture(true);
			return image;
		}

		/// <summary>
		/// Draws the "通信中…" panel centred on the 240-wide screen.
		/// </summary>
		public static void drawConnectingImage(Graphics g)
		{
			int width = Font.getDefaultFont().getBBoxWidth(TEXT_CONNECTING) + 8;
			int x = (240 - width) / 2;
			ImagePanel.drawPanel(g, x, 150, width, 20, ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0));
			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			g.drawString(TEXT_CONNECTING, x + 4, 154 + Font.getDefaultFont().getAscent());
		}

		/// <summary>
		/// Shows an image (read from location as ScriptObjManager.readImage does) in the middle of
		/// the screen for lifeTime milliseconds, then fades it out.
		/// </summary>
		public static void drawImageMessage(string location, string fileName, int index, int lifeTime)
		{
			ScriptObjManager manager = GameThread.mScriptObjManager;
			ScriptObj obj = manager.getObj(index);
			if (obj == null || !obj.searchBlankImageTemporally())
			{
				return;
			}
			manager.readImage(obj.getImageNumber(), location, fileName);
			obj.setPosFromScreenCenter(0, 0);
			ScriptObjAction action = obj.getAndCreateAction();
			action.setLifeTime(lifeTime);
			action.setDisappearanceType(ScriptObjAction.ACTION_TYPE_FADE);
		}

		/// <summary>
		/// Shows text in a large font in the middle of the screen for lifeTime milliseconds with
		/// the given ScriptObjAction appearance and disappearance. Returns the object, or null when
		/// no object or image slot is free.
		/// </summary>
		public static ScriptObj drawBigText(string text, int index, int lifeTime, int appearanceType, int disappearanceType, int color)
		{
			ScriptObjManager manager = GameThread.mScriptObjManager;
			ScriptObj obj = manager.getObj(index);
			if (obj == null || !obj.searchBlankImageTemporally())
			{
				return null;
			}
			manager.createStringImage(obj.getImageNumber(), text, BIG_TEXT_FONT_SIZE, color);
			obj.setPosFromScreenCenter(0, 0);
			ScriptObjAction action = obj.getAndCreateAction();
			action.setLifeTime(lifeTime);
			action.setAppearanceType(appearanceType);
			action.setDisappearanceType(disappearanceType);
			return obj;
		}

		/// <summary>
		/// Draws the text eight times in black one pixel around (x, y) as an outline, then in color
		/// on top; y is the baseline.
		/// </summary>
		public static void drawFramedString(Graphics g, string str, int x, int y, int color)
		{
			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			for (int dy = -1; dy <= 1; dy++)
			{
				for (int dx = -1; dx <= 1; dx++)
				{
					if (dx != 0 || dy != 0)
					{
						g.drawString(str, x + dx, y + dy);
					}
				}
			}
			g.setColor(color);
			g.drawString(str, x, y);
		}

		public static void drawSelectableNumbers(Graphics g, int value, int x, int y, int cursorPoint, int digits)
		{
			drawSelectableNumbers(g, value, x, y, cursorPoint, digits, "");
		}

		/// <summary>
		/// Draws value with digits digits (zero-padded) followed by suffix at (x, y), and the count
		/// carets above and below digit cursorPoint (0 is the leftmost), 6 pixels per digit.
		/// </summary>
		public static void drawSelectableNumbers(Graphics g, int value, int x, int y, int cursorPoint, int digits, string suffix)
		{
			if (imgCountCursor == null)
			{
				imgCountCursor = ImageManager.createCountCursor(Graphics.getColorOfRGB(255, 255, 255));
			}
			string text = "";
			for (int i = digits - 1, div = 1; i >= 0; i--, div *= 10)
			{
				text = (value / div % 10).ToString() + text;
			}
			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			g.drawString(text + suffix, x, y + Font.getDefaultFont().getAscent());
			g.setFlipMode(Graphics.FLIP_NONE);
			g.drawImage(imgCountCursor, x + 6 * cursorPoint, y - 4);
			g.setFlipMode(Graphics.FLIP_ROTATE);
			g.drawImage(imgCountCursor, x + 6 * cursorPoint, y + 13);
			g.setFlipMode(Graphics.FLIP_NONE);
		}

		/// <summary>
		/// Shows the on-screen number pad this frame.
		/// </summary>
		public static void show_number_buttons()
		{
			SmartphoneUIFlag.show(SmartphoneUIFlag.FLAG_NUM_PAD);
		}

		public static void show_number_buttons_script()
		{
			show_number_buttons();
		}

		/// <summary>
		/// Blackens the bands of the screen above and below a letterboxed game area.
		/// </summary>
		public static void drawOutOfGameArea()
		{
			int offsetY = GLView1.coordinateSystemGamearea.mOffsetY;
			if (offsetY <= 0)
			{
				return;
			}
			GL.Enable(All.ScissorTest);
			GL.ClearColor(0f, 0f, 0f, 1f);
			GL.Scissor(0, 0, Global.ACTUAL_SCREEN_WIDTH, offsetY);
			GL.Clear(ClearBufferMask.ColorBufferBit);
			GL.Scissor(0, offsetY + GLView1.coordinateSystemGamearea.mHeight, Global.ACTUAL_SCREEN_WIDTH, offsetY);
			GL.Clear(ClearBufferMask.ColorBufferBit);
			GL.Disable(All.ScissorTest);
		}

		/// <summary>
		/// With Global.SHOW_TOUCH_POINTER, marks every touch pointer with a circle on the UI layer.
		/// Called while 2D drawing is enabled.
		/// </summary>
		public static void DrawCircle()
		{
			if (!Global.SHOW_TOUCH_POINTER)
			{
				return;
			}
			CoordinateSystem coords = GLView1.coordinateSystemUi;
			GL.Disable(All.Texture2D);
			GL.DisableClientState(All.TextureCoordArray);
			for (int p = 0; p < TouchManager.TOUCHPOINTER_MAX; p++)
			{
				TouchPointer pointer = TouchManager.mTouchPointer[p];
				if (pointer == null)
				{
					continue;
				}
				circle c = new circle();
				// The same mapping as Sprite.draw: x to -1..1, y to 1.5..-1.5.
				c.centerX = ((float)TouchManager.convert_to_buffer_point_x(pointer.mX) + coords.mOffsetX) / coords.mWidth * 2f - 1f;
				c.centerY = -(((float)TouchManager.convert_to_buffer_point_y(pointer.mY) + coords.mOffsetY) / coords.mHeight * 3f - 1.5f);
				c.r = 255;
				c.g = 255;
				c.b = 0;
				float radiusX = 40f / coords.mWidth * 2f;
				float radiusY = 40f / coords.mHeight * 3f;
				c.vertexList.Add(c.centerX);
				c.vertexList.Add(c.centerY);
				for (int i = 0; i <= 32; i++)
				{
					double angle = Math.PI * 2 * i / 32;
					c.vertexList.Add(c.centerX + radiusX * (float)Math.Cos(angle));
					c.vertexList.Add(c.centerY + radiusY * (float)Math.Sin(angle));
				}
				int count = c.vertexList.Count / 2;
				float[] colors = new float[count * 4];
				for (int i = 0; i < count; i++)
				{
					colors[i * 4] = c.r / 255f;
					colors[i * 4 + 1] = c.g / 255f;
					colors[i * 4 + 2] = c.b / 255f;
					colors[i * 4 + 3] = 0.5f;
				}
				GL.LoadIdentity();
				GL.VertexPointer<float>(2, All.Float, 0, c.vertexList.ToArray());
				GL.ColorPointer<float>(4, All.Float, 0, colors);
				GL.DrawArrays(All.TriangleFan, 0, count);
			}
			GL.EnableClientState(All.TextureCoordArray);
		}
	}
}

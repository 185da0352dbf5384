/*
 * Draws a scrollable chat log box for the smartphone UI. init loads the frame image, and
 * createFrame builds an image whose height depends on the configured line count, then tiles pieces
 * of the frame into it. addLog pushes lines into fixed arrays with the newest last, and draw
 * places the tinted background, the frame, the chat-window button and the newest visible lines,
 * shifted by a vertical offset. control turns a single swipe that starts on the chat window into
 * vertical motion of an inertial object, and checkOffset clamps that offset.
 */
using System;

namespace com.garnorex.ellicia{	
	
	
public class NewChatWindow
{
	private static bool initFlag;
	private static int mFontSize;
	/// <summary>
	/// Pixels between log lines; used both for the image height and for stepping from one line to
	/// the next.
	/// </summary>
	private static int mLineSpace = 4;
	
	const int FRAME_WIDTH_UPPER = 10;
	const int FRAME_WIDTH_LOWER = 20;

	/// <summary>
	/// 表示に使用するImage
	/// newchatwindow_newで作られる
	/// </summary>
	public static com.tordetra.ui.Image smartphoneChatWindow;
	public static com.tordetra.ui.Image smartphoneChatWindowFrame;

	/// <summary>
	/// Capacity of the log arrays; mLogMax is the number of lines the image is sized for and that
	/// draw shows, taken from configuration.
	/// </summary>
	const int LOG_MAX = 18;
	private static int mLogMax = LOG_MAX;
	private static string[] logText = new string[LOG_MAX];
	private static int[] logColor = new int[LOG_MAX];
	/// <summary>
	/// A fixed width of 522, whatever the screen size.
	/// </summary>
	public static int getWidth() {
		int width;
		width=522;
		return width;
	}
	public static void create() {
		Tools.trace("newChatWindow:create()");
		if(initFlag==false) {
			init();
		}
		noOffsetFlag = false;
	}
	private static void init() {
		Tools.trace("newChatWindow:init()");
		initFlag = true;
		// Font size is read once here and then used for image height, line stepping and offset
		// limits.
		mFontSize=GLView1.coordinateSystemUi.getFontSize();
		
		smartphoneChatWindowFrame=com.garnorex.ellicia.media.ImageManager.createImage("smartphone_other/chatwindow_new.png");
		
		createFrame();
	}

	public static void createFrame() {
		// The configured chat field size sets the line count; the ID is offset by one to index
		// PARAMETERS.
		createFrame(com.garnorex.ellicia.configuration.Configuration.PARAMETERS[com.garnorex.ellicia.configuration.Configuration.ID_CHATFIELD_SIZE-1].value);
	}
	
	public static void createFrame(int fieldSize) {
		Tools.trace("newChatWindow:createLogAreaImage() start");

		// A changed line count changes the image size, so the old image and its texture are freed
		// before rebuilding; an unchanged count keeps the image and only redraws its frame.
		if (mLogMax != fieldSize) {
			mLogMax = fieldSize;
			Tools.trace("mLogMax changed to "+mLogMax);

			// smartphoneChatWindow再作成のため解放
			if (smartphoneChatWindow != null) {
				smartphoneChatWindow.releaseTexture();
				smartphoneChatWindow.dispose();
				smartphoneChatWindow = null;
				
				// GC実行
				Tools_common.SystemGCCollect();
			}
		}

		if(smartphoneChatWindow==null) {
			// smartphoneChatWindowを作成
			Tools.trace("before createImage:smartphoneChatWindow");
			int imgBaseWidth=getWidth();
			// One font line plus spacing per log line, plus the 10- and 20-pixel frame bands,
			// capped at 512: font 20 and 10 lines give 24*10+30 = 270.
			int imgBaseHeight=(mFontSize+mLineSpace)*mLogMax+FRAME_WIDTH_UPPER+FRAME_WIDTH_LOWER;
			if (imgBaseHeight > 512) {
				imgBaseHeight = 512;
			}
			smartphoneChatWindow = com.tordetra.ui.Image.createImage(imgBaseWidth,imgBaseHeight);
			Tools.trace("after createImage:smartphoneChatWindow");
		}
		
		int imgWidth=smartphoneChatWindow.getWidth();
		int imgHeight=smartphoneChatWindow.getHeight();
		int frameHeight=smartphoneChatWindowFrame.getHeight();
		com.tordetra.ui.Graphics g=smartphoneChatWindow.getGraphics();
		smartphoneChatWindow.setReregisterTexture(false);
		// Cleared to transparent so redrawing into an existing image does not stack frames;
		// texture re-registration is held off until drawing ends.
		smartphoneChatWindow.mBitmap.EraseColor(0);
		int rightFrameWidth = 32;
		// The body is tiled in 16-pixel strips taken from the middle of the frame image, from y 10
		// to 20 pixels above the bottom, with the last strip cut to fit. Each strip draws the left
		// part across the width minus 16, then the frame image's rightmost 32 columns at the right
		// edge.
		for(int i=FRAME_WIDTH_UPPER; i<imgHeight-FRAME_WIDTH_LOWER; i+=16) {
			int srcV=frameHeight/2-8;
			int drawHeight=16;
			if(i+drawHeight>=imgHeight-FRAME_WIDTH_LOWER) {
				drawHeight=imgHeight-FRAME_WIDTH_LOWER-i;
			}
			g.drawImage(smartphoneChatWindowFrame,0,i,0,srcV,imgWidth-rightFrameWidth/2,drawHeight);//drawImage(image ,x, y ,u, v , width, height)
			g.drawImage(smartphoneChatWindowFrame,imgWidth-rightFrameWidth,i,smartphoneChatWindowFrame.getWidth()-rightFrameWidth,srcV,rightFrameWidth,drawHeight);
		}
		// The top 32 rows and bottom 20 rows come from the frame image's own top and bottom and
		// overwrite the ends of the tiled strips.
		g.drawImage(smartphoneChatWindowFrame,0,0,0,0,imgWidth-rightFrameWidth/2,32);//drawImage(image ,x, y ,u, v , width, height)
		g.drawImage(smartphoneChatWindowFrame,imgWidth-rightFrameWidth,0,smartphoneChatWindowFrame.getWidth()-rightFrameWidth,0,rightFrameWidth,32);
		g.drawImage(smartphoneChatWindowFrame,0,imgHeight-FRAME_WIDTH_LOWER,0,frameHeight-FRAME_WIDTH_LOWER,imgWidth-rightFrameWidth/2,FRAME_WIDTH_LOWER);//drawImage(image ,x, y ,u, v , width, height)
		g.drawImage(smartphoneChatWindowFrame,imgWidth-rightFrameWidth,imgHeight-FRAME_WIDTH_LOWER,smartphoneChatWindowFrame.getWidth()-rightFrameWidth,frameHeight-FRAME_WIDTH_LOWER,rightFrameWidth,FRAME_WIDTH_LOWER);
		smartphoneChatWindow.setReregisterTexture(true);
		Tools.trace("newChatWindow:createLogAreaImage() end");
	}
	
	public static void clearLog() {
		// Clears all LOG_MAX entries, whatever mLogMax is.
		for(int i=0; i<LOG_MAX; i++) {
			logText[i] = null;
			logColor[i] = 0;
		}		
	}
	/// <summary>
	/// add log message
	/// 
	/// </summary>
	/// <param name="addStr">
	/// A <see cref="string"/>
	/// </param>
	/// <param name="addColor">
	/// A <see cref="System.Int32"/>
	/// 0x00RRGGBB
	/// </param>
	public static void addLog(string addStr, int addColor) {
		Tools.trace("newChatWindow:addLog()");
		// Shifts every entry one place toward index 0, dropping the oldest, then stores the new
		// line at LOG_MAX-1; after 18 calls the arrays hold exactly the last 18 lines.
		for(int i=1; i<LOG_MAX; i++) {
			logText[i-1]=logText[i];
			logColor[i-1]=logColor[i];
		}
		
		int index=LOG_MAX-1;
		logText[index]=addStr;
		logColor[index]=addColor;
	}
	
    /// <summary>
    /// swipe時、持続スワイプの操作中であるか
    /// </summary>
    private static inertialObjectPosition mIntertialObj = new inertialObjectPosition();
    /// <summary>
    /// Scaled swipe displacement seen on the previous control call, so the difference between calls
    /// gives the movement since then.
    /// </summary>
    private static int lastSwipePosY;
    private static bool holdingChatWindowFlag;
    public static bool checkSwipePointOnChatWindow() {
        bool result = false;
        // Converts the swipe start into UI coordinates and tests it against touch button 38.
        int swipeStartX = TouchManager.convert_to_buffer_point_x(GLView1.coordinateSystemUi, TouchManager.getSingleSwipeStartX());
        int swipeStartY = TouchManager.convert_to_buffer_point_y(GLView1.coordinateSystemUi, TouchManager.getSingleSwipeStartY());
        if (ButtonManager.touchButton[38].check_point(swipeStartX, swipeStartY)) {
        	result = true;
        }
        return result;
    }
    public static bool getHoldingChatWindowFlag() {
    	return holdingChatWindowFlag;
    }
	//スワイプスタートがチャットウィンドウ上であるかの判定必要
	public static void control() {
		//スワイプ操作が開始され、TOUCH_BUTTON_ID_CHAT_WINDOW上でスワイプが始まった場合、スワイプ操作
		if(holdingChatWindowFlag == false && TouchManager.getSingleSwipeFlag() && checkSwipePointOnChatWindow()) {
			Tools.trace("chatwindow slide starts");
			holdingChatWindowFlag=true;
		}
		//スワイプ検出を持続させたり、遮断したり
		if(holdingChatWindowFlag) {
			//スワイプ中
			if(TouchManager.getSingleSwipeFlag()) {
				// Adding the game-area Y offset cancels the offset the conversion subtracts, so
				// the swipe displacement is only scaled into UI units; its change since the last
				// call goes to the inertial object.
				int movedPosY = TouchManager.convert_to_buffer_point_y(GLView1.coordinateSystemUi, TouchManager.getSingleSwipeMovedY() + GLView1.coordinateSystemGamearea.mOffsetY);
				int moveUnitY=movedPosY-lastSwipePosY;
				mIntertialObj.setPlusXY(0, moveUnitY);
				lastSwipePosY=movedPosY;
			}
			//スワイプ終了
			else {
				// Ending the swipe resets the reference, so the next hold starts from zero
				// displacement.
				lastSwipePosY=0;
				holdingChatWindowFlag = false;
			}
		}
		// move is told whether a finger is holding the window, and checkOffset then clamps the
		// result.
		mIntertialObj.move(holdingChatWindowFlag);
		checkOffset();
	}

	/// <summary>
	/// While set, draw ignores the scroll offset; changeNoOffsetFlag saves the offset on entering
	/// this mode and restores it on leaving.
	/// </summary>
	public static bool noOffsetFlag=false;
	private static float mOffsetYBackup;
	public static void changeNoOffsetFlag() {
		if(noOffsetFlag) {
			noOffsetFlag=false;
			mIntertialObj.setY(mOffsetYBackup);
		} else {
			noOffsetFlag=true;
			mOffsetYBackup=mIntertialObj.getY();
		}
	}
	public static void resetOffsetFlag() {
		if(noOffsetFlag) {
			changeNoOffsetFlag();
		}
	}
	public static void checkOffset() {
		float setY=mIntertialObj.getY();
		bool cut=false;
		
		if(setY>0) {
			setY=0;
			cut=true;
		}
		// Keeps the offset between 0 and minus the image height less one line and the bottom band:
		// with height 270 and font 20 the band is 20+4+20 = 44, so the limit is -226. Needs
		// smartphoneChatWindow, so init must already have run.
		int bottomLineHeight=mFontSize+mLineSpace+FRAME_WIDTH_LOWER;
		if(setY<-(smartphoneChatWindow.getHeight()-bottomLineHeight)) {
			setY=-(smartphoneChatWindow.getHeight()-bottomLineHeight);
			cut=true;
		}
		
		// Only a clamped offset is written back, and the object's plus values are then set to
		// zero.
		if(cut) {
			mIntertialObj.setY(setY);
			mIntertialObj.setPlusXY(0, 0);
		}
		
	}

	public static void draw() {
		if(initFlag==false) {
			init();
		}
		
		int chatwindowBase_width=FRAME_WIDTH_UPPER;
		int chatwindowBase_height=FRAME_WIDTH_UPPER;
		if(smartphoneChatWindow!=null) {
			chatwindowBase_width=smartphoneChatWindow.getWidth();
			chatwindowBase_height=smartphoneChatWindow.getHeight();
		}
		// Centres the box horizontally in UI space; before the image exists, a 10-pixel width is
		// used.
		int posX=GLView1.coordinateSystemUi.getCenterX()-chatwindowBase_width/2;
		
		int dispY=0;
		if(noOffsetFlag == false) {
			dispY+=mIntertialObj.getY();
		}
		
		Sprite spr;
		spr=SpriteManager.createSprite();
		spr.setCoordinateSystem(GLView1.coordinateSystemUi);
		// Configuration values are scaled by 255/10, so a setting of 10 gives 255 and 5 gives 127.
		int wnd_alpha = 255 * com.garnorex.ellicia.configuration.Configuration.PARAMETERS[com.garnorex.ellicia.configuration.Configuration.ID_CHATFIELD_ALPHA-1].value / FRAME_WIDTH_UPPER;
		spr.setColor(255 * com.garnorex.ellicia.configuration.Configuration.PARAMETERS[com.garnorex.ellicia.configuration.Configuration.ID_CHATFIELD_COLOR_RED-1].value / FRAME_WIDTH_UPPER
		           , 255 * com.garnorex.ellicia.configuration.Configuration.PARAMETERS[com.garnorex.ellicia.configuration.Configuration.ID_CHATFIELD_COLOR_GREEN-1].value / FRAME_WIDTH_UPPER
		           , 255 * com.garnorex.ellicia.configuration.Configuration.PARAMETERS[com.garnorex.ellicia.configuration.Configuration.ID_CHATFIELD_COLOR_BLUE-1].value / FRAME_WIDTH_UPPER
		           , wnd_alpha);
		// The tinted background sits 16 pixels in from the left edge and 10 down from the top,
		// under the frame image drawn next.
		spr.setRect(getWidth()-22,chatwindowBase_height+94-smartphoneChatWindowFrame.getHeight());
		spr.setDraw(posX+16,dispY+FRAME_WIDTH_UPPER);
		if(smartphoneChatWindow!=null) {
			spr = SpriteManager.createSprite();
			spr.setCoordinateSystem(GLView1.coordinateSystemUi);
			
			spr.setTexture(TextureManager.mTextureData[smartphoneChatWindow.mTextureNum]);
			spr.setColor(255,255,255,255);
			spr.setDraw(posX,dispY);
		}

		// The chat window button is moved to match the drawn box, centred on it.
		ButtonManager.setChatWindowButton(posX+chatwindowBase_width/2,dispY+chatwindowBase_height/2, chatwindowBase_width, chatwindowBase_height);

		// Text starts 22 pixels in and one line spacing below the upper band.
		posX+=16+6;
		int posY=FRAME_WIDTH_UPPER+mLineSpace+dispY;
		//表示するログの位置を調整
		int logBasePos=0;
		for(int i=LOG_MAX-1; i>=0; i--) {
			if(logText[i]!=null) {
				logBasePos=i-(mLogMax-1);
				break;
			}
		}
		if(logBasePos<0)logBasePos=0;
		
		for(int i=logBasePos; i<logBasePos+mLogMax; i++) {
			// Null and empty entries are skipped but still move posY on, so each line keeps a
			// fixed row.
			if(logText[i]!=null && logText[i].Length>=1) {
				spr = SpriteManager.createSprite();
				spr.setCoordinateSystem(GLView1.coordinateSystemText);
				spr.setText(logText[i]);
				// Colours are 0x00RRGGBB, split into channels and drawn fully opaque.
				int edgeColorR = (logColor[i]&0x00FF0000) >> 16;
				int edgeColorG = (logColor[i]&0x0000FF00) >> 8;
				int edgeColorB = (logColor[i]&0x000000FF) >> 0;
				int edgeColorA = 255;
				spr.setColor(edgeColorR, edgeColorG, edgeColorB, edgeColorA);
				spr.setDraw(Tools_common.convertToTextCoordsX(GLView1.coordinateSystemUi, posX), Tools_common.convertToTextCoordsY(GLView1.coordinateSystemUi, posY - GLView1.coordinateSystemUi.getFontAscent()));
			}
			posY = posY + mFontSize+mLineSpace;
		}
	}
}
}//end of namespace com.garnorex.ellicia

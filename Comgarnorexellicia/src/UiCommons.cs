/*
 * Draws fixed-layout UI pieces on a 240-pixel-wide screen. UiDrawer has static helpers that paint
 * a title bar and a money box at hard-coded positions with the default font. UiCursor keeps a text
 * position as a base point plus an offset, and each draw call moves that offset down one line, so
 * consecutive calls stack text downward. PopupDialog is driven each frame: control reads keys and
 * moves its wrapping cursor, then draw renders the message, the answers and the animated pen icon
 * beside the selected answer.
 */
using System;
using OpenTK.Graphics.ES11;
using com.tordetra.ui;
using com.garnorex.ellicia.ui;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.ui.image;
using com.garnorex.ellicia.util;


namespace com.garnorex.ellicia{
	public class UiDrawer{
		/// <summary>
		/// Pixel spacing that UiCursor adds to its y offset for each line it advances.
		/// </summary>
		public const int ONELINE_HEIGHT=13;
		//ゲーム内UI描画セット

		public static void drawSceneTitle(Graphics g,string titleStr){
			ImagePanel.drawPanel(g,0,0,240,24,ImageUI.panelCornerL,Graphics.getColorOfRGB(0,0,0));
			g.setColor(Graphics.getColorOfRGB(255,255,255));
			// Centres the title on the 240-pixel width, so a 60-pixel-wide title starts at
			// 120-30=90, with the baseline 6 pixels below the top plus the font ascent.
			g.drawString(titleStr, 240/2-Font.getDefaultFont().getBBoxWidth(titleStr)/2, 6+Font.getDefaultFont().getAscent());
		}
		
		public static void drawSettingMoneyAmount(Graphics g,string titleStr,int currentMoney, int maxMoney){
		
			// Box 104 by 52 centred horizontally: (240-104)/2 gives x 68.
			ImagePanel.drawPanel(g,(240-104)/2,134,104,52,ImageUI.panelCornerS,Graphics.getColorOfRGB(0,0,0));
			
			g.setColor(Graphics.getColorOfRGB(255,255,255));
			
			g.drawString(titleStr, 96, 138+Font.getDefaultFont().getAscent());
			g.drawString("最大", 4*18, 170+Font.getDefaultFont().getAscent());
			
			string currentStr=StringUtil.numFormat(currentMoney) +"i";
			// Subtracting the rendered width right-aligns the amount to end at x 168, so a
			// 40-pixel string starts at 128; the maximum below uses the same edge.
			g.drawStringNumber( currentStr, 168-g.getWidthDrawStringNumber(currentStr) , 155+Font.getDefaultFont().getAscent() );
			
			// Rule drawn at y 168, between the current amount row and the maximum row at 170.
			g.drawLine(4*18, 168, 167,168);
			
			string maxStr=StringUtil.numFormat(maxMoney) +"i";
			g.drawStringNumber( maxStr, 168-g.getWidthDrawStringNumber(maxStr) , 170+Font.getDefaultFont().getAscent() );
		}

		
		
		private int BOXEDSTRING_HEIGHT=14;
	}
	
	public class UiCursor{
		public const int ANCHOR_LEFT=0;
		public const int ANCHOR_CENTER=1;
		public const int ANCHOR_RIGHT=2;
		
		/// <summary>
		/// Span of the x offset: moveToLineEnd puts posX here and moveToLineCenter at half of it.
		/// </summary>
		private int movableWidth;
		private int movableHeight;
		
		/// <summary>
		/// Offsets from baseX and baseY that getX and getY add on; posY grows by 13 for each line
		/// advanced.
		/// </summary>
		private int posX;
		private int posY;
		private int baseX;
		private int baseY;
		
		private Font font;
		private int color;
		
		private int oneLineHeight=UiDrawer.ONELINE_HEIGHT;
		
		public UiCursor(int x,int y, int movableWidth, int movableHeight){
		
			baseX=x;
			baseY=y;
			this.movableWidth=movableWidth;
			this.movableHeight=movableHeight;
			
			font=Font.getDefaultFont();
			color=Graphics.getColorOfRGB(255,255,255);
		}
		
		public void setColor(int color){
		
			this.color=color;
		}
		
		public void previousLine(){
			moveToOtherLine(-1);
		}
		
		public void nextLine(){
			moveToOtherLine(1);
		}
		
		/// <summary>
		/// Moving lines always returns the cursor to the line start.
		/// </summary>
		public void moveToOtherLine(int plusY){
			posY=posY+plusY*oneLineHeight;
			posX=0;
		}
		
		public void moveToLineHead(){
			posX=0;
		}
		
		public void moveToLineEnd(){
			posX=movableWidth;
		}
		
		public void moveToLineCenter(){
			posX=movableWidth/2;
		}
		
		public void moveToLinePos(int x){
			posX=x;
		}
		
		/// <summary>
		/// The anchor both moves the cursor within the line and sets how the text aligns to that
		/// point.
		/// </summary>
		public void moveCursorAndDrawString(Graphics g, String str, int anchor=ANCHOR_LEFT, bool fixedWidthFlag=false){
			// An anchor other than the three constants leaves posX where it is.
			switch(anchor){
			case ANCHOR_LEFT:
				moveToLineHead();
				break;
			case ANCHOR_CENTER:
				moveToLineCenter();
				break;
			case ANCHOR_RIGHT:
				moveToLineEnd();
				break;
			default:
				break;
			}
			
			drawStringTopWithAnchor(g,str,fixedWidthFlag,anchor,false );
		}
		
		
		public void drawStringTop(Graphics g, String str, bool fixedWidthTextFlag=false){
			drawStringTopWithAnchor(g,str,fixedWidthTextFlag,ANCHOR_LEFT,false);			
		}
		public void drawStringTopCenter(Graphics g, String str, bool fixedWidthTextFlag=false){
			drawStringTopWithAnchor(g,str,fixedWidthTextFlag,ANCHOR_CENTER,false);
		}
		
		public void drawStringTopRight(Graphics g, String str, bool fixedWidthTextFlag=false){
			drawStringTopWithAnchor(g,str,fixedWidthTextFlag,ANCHOR_RIGHT,false);			
		}
		
		public void drawStringTopAutoReturn(Graphics g, String str, bool fixedWidthTextFlag=false){
			drawStringTopWithAnchor(g,str,fixedWidthTextFlag,ANCHOR_LEFT,true);		
		}
		
		private void drawStringTopWithAnchor(Graphics g, String str, bool fixedWidthTextFlag,int anchor,bool autoReturnFlag){

			g.setColor(color);
			int x=getX();
			int y=getY();
			
			if(autoReturnFlag){
				int step;
				// Wraps within the width left from the cursor and advances one line per drawn
				// line.
				int counter=autoReturnMessage(g,str,x,y,movableWidth-posX);
				for(step=0;step<counter;step++){
					nextLine();
				}
				return;
			}
	
			// The left anchor, or an unknown one, draws from the cursor; centre subtracts half the
			// text width and right the full width, so right-anchored 50-pixel text at x 200 starts
			// at 150.
			int drawX=x;

				switch(anchor){
				case ANCHOR_CENTER:
					if(fixedWidthTextFlag){
						// Fixed-width measuring matches drawFixedWidthStringTop below, so the
						// offset fits what is actually drawn.
						drawX=x-font.getBBoxWidthFixed(str)/2;
					}else{
						drawX=x-font.getBBoxWidth(str)/2;
					}
					break;
				case ANCHOR_RIGHT:
					if(fixedWidthTextFlag){
						drawX=x-font.getBBoxWidthFixed(str);
					}else{
						drawX=x-font.getBBoxWidth(str);
					}
					break;
				case ANCHOR_LEFT:
					break;
				default:
					break;
				}

			
			
			if(fixedWidthTextFlag){
				g.drawFixedWidthStringTop(str,drawX,y);
			}
			else{
				g.drawStringTop(str,drawX,y);
			}
			
			// Moves down one line after drawing, which through moveToOtherLine also returns posX
			// to the line start.
			if( ! autoReturnFlag ){
				nextLine();
			}
		}
		
		/// <summary>
		/// Draws str as consecutive pieces each fitting width pixels as measured by
		/// font.getLineBreak, starting at (x,y) and 13 pixels apart, and returns how many were
		/// drawn; the loop runs at most str.Length times.
		/// </summary>
		private int autoReturnMessage(Graphics g,String str,int x,int y ,int width){
			int yp=y;
			int counter=0;
			
			int preStep=0;
			int i;
			int endPoint=0;
			
			for(i=0;i<str.Length;i++){
				// Stops when no further break is found, so text that cannot fit even one piece
				// draws nothing.
				endPoint=font.getLineBreak(str,preStep,str.Length-preStep, width);
				if(preStep == endPoint){
					break;
				}
				
				string str2=ExMethod.substring(str, preStep, endPoint);
				g.drawStringTop( str2 , x, yp  );
				yp+=oneLineHeight;
				counter++;
				preStep=endPoint;
			}
			
			return counter;
		}
		
		public int getX(){
			return baseX+posX;
		
		}
		
		public int getY(){
			return baseY+posY;
		}
	}
        
	/// <summary>
	/// Yes/no popup when AnswerMax is 2 or more, otherwise a single OK button. Lines of the message
	/// are split on '\n'.
	/// </summary>
	public class PopupDialog
	{
		public int AnswerMax{
			get{return answerMax;}
		}
		/// <summary>
		/// Out-of-range values are wrapped rather than rejected, so 5 with two answers becomes 0
		/// and any negative value becomes the last answer.
		/// </summary>
		public void SetCursorPos( int value ){
			cursorPos = value;
			CheckCursorPos();
		}
		
		private String[] mesInfo;
		private int answerMax;
		private int cursorPos;
		
		private QuillPen cursorIcon;
		
		public PopupDialog( String messageStr, int answerNum)
		{
			// Each piece becomes one message line, drawn 14 pixels below the previous one.
			mesInfo = messageStr.Split('\n');
			answerMax = answerNum;
			
			cursorIcon = new QuillPen();
			cursorIcon.create ();
		}
	
		/// <summary>
		/// Returns the chosen index when the centre key is pressed, otherwise -1.
		/// </summary>
		public int control(FieldScene fs){
			int result=-1;
			
			// The pen icon animates on every call, whether or not a key is pressed.
			cursorIcon.nextImage ();
			
			SmartphoneUIFlag.show(1);
			////決定
			if(Key.isKeyPush(Key.CENTER)){
				//SE
				if(fs!=null){
					// With a null scene no sound plays, but selection works the same.
					fs.sePlayer.play(SEConfig.MENU_SELECT );
				}
				
				result=cursorPos;
			}else{
			
				//左右
				int stickX = Key.stickX();
				if(stickX!=0){
					if(fs!=null){
						fs.sePlayer.play(SEConfig.MENU_MOVE );
					}
					
					cursorIcon.change ();
				}
					// The stick value is added even when zero and then wrapped, so with two
					// answers moving right from 1 gives 0; with one answer the cursor always ends
					// at 0.
					cursorPos+=stickX;
					
					CheckCursorPos();
			}
			return result;
		}
		
		public void draw(Graphics g,int red=0,int green=0, int bule=0,int ParchmentWPuls=0,int ParchmentHPlus=0,int slideX=0, int slideY=0){
			// Each unit of ParchmentWPuls or ParchmentHPlus moves the parchment origin 12 pixels
			// left or up and adds one to its size arguments; the answer row below moves down 12
			// per ParchmentHPlus unit.
			ImageParchment.drawParchment(g,36-ParchmentWPuls*12+slideX,124-ParchmentHPlus*12+slideY,7+ParchmentWPuls,3+ParchmentHPlus);
			g.setColor(Graphics.getColorOfRGB(red, green, bule));
			// The widest line sets one shared left edge, so all lines align as a block centred on
			// the 240 width.
			int maxWidth=0;
			for(int step=0;step<mesInfo.Length;step++){
				if(step==0){
					maxWidth=Font.getDefaultFont().getBBoxWidth(mesInfo[step]);
				}
				else if(maxWidth<Font.getDefaultFont().getBBoxWidth(mesInfo[step])){
					maxWidth=Font.getDefaultFont().getBBoxWidth(mesInfo[step]);
				}
			}
			for(int step=0;step<mesInfo.Length;step++){
				// Lines start at y 136 and step 14 pixels, so the third line sits at 164 plus the
				// ascent.
				g.drawString(mesInfo[step], 240/2-maxWidth/2+slideX, 136+14 * (step) + Font.getDefaultFont().getAscent()+slideY);
			}
			
			
			g.setColor(Graphics.getColorOfRGB(0,0,0));
			if(answerMax>=2){
				g.drawString("はい", 72+slideX, 175+Font.getDefaultFont().getAscent()+slideY+ParchmentHPlus*12);
				g.drawString("いいえ", 4*33+slideX, 175+Font.getDefaultFont().getAscent()+slideY+ParchmentHPlus*12);
				
				// Position 0 marks the first answer; any other value marks the second.
				if(cursorPos==0){
					cursorIcon.drawMoveImage(g, 48+slideX, 165+slideY+ParchmentHPlus*12);
				}
				else{
					cursorIcon.drawMoveImage(g, 108+slideX, 165+slideY+ParchmentHPlus*12);
				}
			}else{
				// With fewer than two answers only OK is shown, and the icon stays beside it
				// regardless of cursorPos.
				g.drawString("OK", 114+slideX, 175+Font.getDefaultFont().getAscent()+slideY+ParchmentHPlus*12);
				cursorIcon.drawMoveImage(g, 90+slideX, 165+slideY+ParchmentHPlus*12);
			}
		}
      
		
		/// <summary>
		/// Wraps around in both directions: past the last answer goes to 0, below 0 goes to the
		/// last.
		/// </summary>
		private void CheckCursorPos(){
			if(cursorPos >= answerMax )
				cursorPos = 0;
			
			if( cursorPos < 0)
				cursorPos = answerMax-1;
		}
	}
}

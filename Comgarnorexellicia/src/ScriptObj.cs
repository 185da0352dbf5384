/*
 * Holds the state of one scripted on-screen element (a text string, an image slot or a solid
 * rectangle) and turns it into a sprite each frame. Setters record position, color, size, cut-out
 * area, zoom and angle, while setText, setImageNumber and setFillRect also choose which of the
 * three kinds draw renders. execute hands off to an optional ScriptObjAction, which can rewrite
 * color and zoom over time, and its result tells the owning ScriptObjManager whether to keep the
 * element. The manager looks up the Image for the element's slot and passes it into draw.
 */
using OpenTK.Graphics.ES11;
using com.tordetra.ui;

namespace com.garnorex.ellicia{
	public class ScriptObj
	{

		private int posX;
		private int posY;
		private int anchorType;

		private int drawType;
		private int drawOrigin;
		private int imgNumber;
		private bool imgAutoDeleteFlag;
		private string text;



		private ScriptObjManager objManager;
		private CoordinateSystem coords;
		/// <summary>
		/// A value of -1 means the image draw size falls back to the cut-out size, while a fill
		/// rectangle uses width and height as they are.
		/// </summary>
		private int width=-1;
		private int height=-1;
		private int colorR=255;
		private int colorG=255;
		private int colorB=255;
		private int colorA=255;

		private bool drawFlag=true;
		private bool deleteFlag;
		private int cutOutX = 0;
		private int cutOutY = 0;
		/// <summary>
		/// A value of -1 means the cut-out spans the image's full width or height.
		/// </summary>
		private int cutOutWidth = -1;
		private int cutOutHeight = -1;
		private int angle;
		private float zoomX=1.0f;
		private float zoomY=1.0f;

		private ScriptObjAction action;


		private const int TYPE_TEXT=0;
		private const int TYPE_IMAGE=1;
		private const int TYPE_FILLRECT=2;
		
		public const int ANCHORTYPE_CENTER=0;
		public const int ANCHORTYPE_LEFT_TOP=1;
		


		public ScriptObj (ScriptObjManager manager)
		{
			objManager = manager;
			// Starts in the UI coordinate system; setCoordinateSystem should run before
			// setPosFromScreenCenter, because that method reads the current system's size and
			// offsets.
			coords = GLView1.coordinateSystemUi;
			colorR = 255;
			colorG = 255;
			colorB = 255;
			colorA = 255;
			anchorType = ANCHORTYPE_CENTER;
			drawFlag = true;
			width = -1;
			height = -1;
			cutOutX = 0;
			cutOutY = 0;
			cutOutWidth = -1;
			cutOutHeight = -1;
		}

		public void setCoordinateSystem( CoordinateSystem coords ){
			this.coords = coords;
		}
		
		public int getImageNumber(){
			return imgNumber;
		}
		
		/// <summary>
		/// Creates the action lazily and returns the same instance on later calls, so settings from
		/// several callers accumulate on one action.
		/// </summary>
		public ScriptObjAction getAndCreateAction(){
			if(action==null){
				action = new ScriptObjAction ( this );
			}
			return action;
		}

		public ScriptObjAction getAction(){
			return action;
		}

		public void deleteAction(){
			action=null;
		}

		
		public void setAnchor(int argAnchorType){
			anchorType=argAnchorType;
		}
		
		public void setAngle(int argAngle){
			angle=argAngle;
		}

		/// <summary>
		/// Centers within the area left after removing the offset on both sides. For example, with
		/// mWidth 800 and mOffsetX 40, posX becomes (800-40-40)/2 + x = 360 + x.
		/// </summary>
		public void setPosFromScreenCenter( int x, int y  ){
			posX = ( coords.mWidth - coords.mOffsetX - coords.mOffsetX ) / 2 + x;
			posY = ( coords.mHeight - coords.mOffsetY - coords.mOffsetY ) / 2 + y;
		}

		private void setDrawType(int argDrawType){
			drawType=argDrawType;
		}
		
		public void setDrawFlag(bool argDrawFlag){
			drawFlag=argDrawFlag;
		}
		
		public void setColor(int r,int g,int b,int a){
			colorR=r;
			colorG=g;
			colorB=b;
			colorA=a;
		}
		
		public void setText(string argText){
			drawType=TYPE_TEXT;
			text=argText;
		}
		
		public void setFillRect(int argWidth,int argHeight){
			drawType=TYPE_FILLRECT;
			width=argWidth;
			height=argHeight;
		}

		
		public void setImageNumber(int argImgNumber){
			drawType=TYPE_IMAGE;
			imgNumber=argImgNumber;
		}
		
		public void setImageAutoDelete(bool flag){
			imgAutoDeleteFlag=flag;
		}
		
		public bool getImageAutoDeleteFlag(){
			return imgAutoDeleteFlag;
		}
		
		
		public void setDelete(){
			deleteFlag=true;
		}

		public bool checkDeleteFlag(){
			return deleteFlag;
		}
		
		
		/// <summary>
		/// On success the slot is reserved and marked auto-delete, so deleting this object frees it
		/// again. On failure the object flags itself for deletion, and the manager drops it on its
		/// next execute pass.
		/// </summary>
		public bool searchBlankImageTemporally(){
			int targetIndex;
			
			targetIndex=objManager.searchBlankImage();
			if(targetIndex !=-1){
				objManager.setImageReservation(targetIndex);
				setImageNumber(targetIndex);
				setImageAutoDelete(true);
				return true;
			}else{
				setDelete();
				return false;
			}
		}
		
		public void setSize(int argWidth,int argHeight){
			width=argWidth;
			height=argHeight;
		}

		public void setZoom(float x, float y){
			zoomX = x;
			zoomY = y;
		}
		public void setCutOutArea(int argX, int argY, int argWidth, int argHeight){
			cutOutX = argX;
			cutOutY = argY;
			cutOutWidth = argWidth;
			cutOutHeight = argHeight;
		}
		
		/// <summary>
		/// Without an action the object lives on indefinitely; with one, a false result makes the
		/// manager delete the object.
		/// </summary>
		public bool execute(){
			bool lifeTimeFlag=true;
			if(action!=null){
				lifeTimeFlag=action.execute();
			}
			return lifeTimeFlag;
		}

		public void draw(Graphics g,Image image, int offsetX,int offsetY){

			// A hidden object returns before any sprite is created.
			if(drawFlag==false){
				return;
			}

			Sprite spriteP=SpriteManager.createSprite();
			spriteP.setCoordinateSystem(coords);
			spriteP.setAntialias(true);
			
			int x=posX+offsetX;
			int y=posY+offsetY;
			int x2;
			int y2;
			int width2;
			int height2;
			int fs;

			switch(drawType){

			case TYPE_TEXT:
			
				// Text is laid out in the text coordinate system, so the position is converted out
				// of this object's system first.
				x2 = GLView1.coordinateSystemText.convertFromOtherCoordinateSystemX(coords, x );
				y2 = GLView1.coordinateSystemText.convertFromOtherCoordinateSystemY(coords, y);
				spriteP.setCoordinateSystem( GLView1.coordinateSystemText );
				width2 = Tools.getTextWidth ( text, GLView1.coordinateSystemText.getFontSize() );
				height2 = GLView1.coordinateSystemText.getFontAscent();
				fs = GLView1.coordinateSystemText.getFontSize();
				
				spriteP.setText(text);
				spriteP.setColor(colorR,colorG,colorB, colorA);
				if(angle!=0){
					spriteP.setRotation(angle);
				}
				
				if(anchorType==ANCHORTYPE_CENTER){
					// Centered text shifts left by half its width and up by half the font size
					// plus the ascent. For example, with width 100, font size 20 and ascent 16,
					// the draw call gets (x2-50, y2-26).
					spriteP.setDraw(x2-width2/2,y2-fs/2-height2 );
				}else{
					spriteP.setDraw(x2 , y2-height2 );
				}
				break;

			case TYPE_IMAGE:
				// Each of these three guards traces a message and skips drawing: no image in the
				// slot, no texture number assigned yet, or texture data whose count is zero.
				if(image==null){
					Tools.trace("the image of scriptObj is null");
					return;
				}
				if(image.mTextureNum==-1){
					Tools.trace("the texture num is -1 yet");
					return;
				}
				if(TextureManager.mTextureData[image.mTextureNum].mNum==0){
					Tools.trace("mTextureData[image.mTextureNum].mNum==0");
					return;
				}
				
				spriteP.setColor(colorR,colorG,colorB, colorA);
				
				TextureData texture= TextureManager.mTextureData[image.mTextureNum];
				spriteP.setTexture(texture);
				
				
				
				int cutOutUsedWidth;
				if( cutOutWidth==-1 ){
					cutOutUsedWidth = image.getWidth();
				}else{
					cutOutUsedWidth = cutOutWidth;
				}
					
				int cutOutUsedHeight;
				if( cutOutHeight==-1 ){
					cutOutUsedHeight = image.getHeight();
				}else{
					cutOutUsedHeight = cutOutHeight;
				}
				
				// The draw size defaults to the cut-out size, then zoom scales it. For example, a
				// 200x100 image with no cut-out, width -1 and zoomX 0.5 samples 200 source pixels
				// across and draws them 100 wide.
				int width3=width;
				int height3=height;
				
				if( width3==-1 ){
					width3=cutOutUsedWidth;
				}
				if( height3==-1 ){
					height3=cutOutUsedHeight;
				}
				

				width3 = (int)( width3 * zoomX );
				height3 = (int)( height3 * zoomY );

				
				
				spriteP.setGetBitmapArea(cutOutX, cutOutY, cutOutUsedWidth, cutOutUsedHeight  );
				spriteP.setBitmapDrawSize( width3, height3 );


				
				if(angle!=0){
					spriteP.setRotation(angle);
				}
				// Centering uses the zoomed size, so a zoom effect grows or shrinks around the
				// object's position.
				if(anchorType==ANCHORTYPE_CENTER){
					spriteP.setDraw( x-width3/2, y-height3/2 );
					
				}else{
					spriteP.setDraw( x, y );
				}
				break;

			case TYPE_FILLRECT:
				spriteP.setColor(colorR,colorG,colorB, colorA);
				// The rectangle uses width and height unzoomed, so zoom effects from an action do
				// not change its size.
				spriteP.setRect(width,height);
				
				if(angle!=0){
					spriteP.setRotation(angle);
				}
				if(anchorType==ANCHORTYPE_CENTER){
					spriteP.setDraw( x-width/2, y-height/2 );
					
				}else{
					spriteP.setDraw( x, y );
				}
				break;

			}
		}
	}
}

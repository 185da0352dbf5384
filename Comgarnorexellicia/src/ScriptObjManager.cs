/*
 * Owns fixed tables of 64 ScriptObj elements and 64 Image slots, runs and draws the elements each
 * frame, and loads images on background threads. execute walks the elements, removes those flagged
 * for deletion or whose action has ended, and draws the rest with the image from their slot.
 * readImage queues slot/file pairs in three parallel arrays and starts a thread, and run drains
 * that queue front first under a shared lock, filling each slot. Reservation flags stop a slot
 * returned by searchBlankImage from being handed out again before it is filled or freed.
 */
using System;
using java.io;
using OpenTK.Graphics.ES11;
using com.tordetra.ui;
using com.garnorex.ellicia.media;

namespace com.garnorex.ellicia{	
	public class ScriptObjManager : Runnable
	{
		private ScriptObj[] mScriptObj;

		private const int SCRIPTOBJ_MAX=64;
		
		private Image[] mImg;
		private bool[] mImgReservationFlag;
		private const int IMAGE_MAX=64;
		
		private int drawOffsetX;
		private int drawOffsetY;
		private bool drawingFlag;
		private bool drawLockFlag;
		
		/// <summary>
		/// These are parallel arrays at matching indexes. The entries before the first -1 are the
		/// pending tasks in order, and each value is the image slot to fill.
		/// </summary>
		private int[] readTaskList;
		private String[] readTaskListFile;
		private String[] readTaskListFileLocation;

		public ScriptObjManager ()
		{
			mScriptObj=new ScriptObj[SCRIPTOBJ_MAX];
			mImg=new Image[IMAGE_MAX];
			mImgReservationFlag=new bool[IMAGE_MAX];
			readTaskList=new int[IMAGE_MAX];
			readTaskListFileLocation=new String[IMAGE_MAX];
			readTaskListFile=new String[IMAGE_MAX];
			for(int i=0;i<readTaskList.Length;i++){
				readTaskList[i]=-1;
				readTaskListFileLocation[i]=null;
				readTaskListFile[i]=null;
			}
			drawOffsetX=0;
			drawOffsetY=0;
		}
		
		
		
		
		/// <summary>
		/// Reports true as soon as one element has an action with a life time other than -1.
		/// </summary>
		public bool checkAnyAnimatingObj(){
			bool animatingFlag=false;
			for(int i=0;i<mScriptObj.Length;i++){
				if(mScriptObj[i]==null){
					continue;
				}
				if(mScriptObj[i].getAction()==null){
					continue;
				}
				if(mScriptObj[i].getAction().getLifeTime()!=-1){
					animatingFlag=true;
					break;
				}
			}
			return animatingFlag;
		}

		public void execute(Graphics g){
		
			// While locked, the whole frame is skipped; drawingFlag lets lockDraw wait for a pass
			// that is already running.
			if(drawLockFlag){
				return;
			}
			
			drawingFlag=true;

			for(int i=0;i<SCRIPTOBJ_MAX;i++){

				if(mScriptObj[i]!=null){
				
					if(mScriptObj[i].checkDeleteFlag()){
						deleteObj(i);
						continue;
					}

					if(mScriptObj[i].execute()){
						if(mScriptObj[i].getImageNumber()==-1){
							mScriptObj[i].draw(g,null,drawOffsetX,drawOffsetY);
						}else{
							mScriptObj[i].draw(g,mImg[mScriptObj[i].getImageNumber()],drawOffsetX,drawOffsetY);
						}
					}
					else{
						deleteObj(i);
					}
				}
			}
			
			drawingFlag=false;
		}
		
		public void lockDraw(){
			drawLockFlag=true;
			// Polls up to 100 times at 10 ms, about one second, then returns with the lock set
			// even if drawing has not finished.
			for (int i=0; i<100; i++) {
					if(drawingFlag==false){
						break;
					}
					Thread.sleep(10);	
			}

		}
		
		public void unlockDraw(){
			drawLockFlag=false;
		}
		
		public void setObjOffset(int argX,int argY){
			drawOffsetX=argX;
			drawOffsetY=argY;
		}
	
		
		/// <summary>
		/// A non-negative index creates the element at that position on demand. A negative index
		/// takes the first empty position and returns null when all 64 are in use.
		/// </summary>
		public ScriptObj getObj(int index){
			if(index>=0){
				if(mScriptObj[index]==null){
					mScriptObj[index]=new ScriptObj(this);
				}
				return mScriptObj[index];
			}else{
			
				for(int i=0;i<mScriptObj.Length;i++){
					if(mScriptObj[i]==null){
						mScriptObj[i]=new ScriptObj(this);
						return mScriptObj[i];
					}
				}
			}
			return null;

		}

		public void deleteAllObj(){
         	for(int i=0;i<mScriptObj.Length;i++){
				deleteObj(i);
			}
     	}
		
		public void deleteObj(int index){
			
			
			if(mScriptObj[index]!=null){

				// Only auto-delete images are freed with their element; other images stay in their
				// slot.
				if(mScriptObj[index].getImageAutoDeleteFlag()){
					if(mScriptObj[index].getImageNumber()!=-1){
						deleteImage(mScriptObj[index].getImageNumber());
					}
				}
				
				mScriptObj[index]=null;
			}
		}
		
		
		public void deleteAllImage(){
			for(int i=0;i<mImg.Length;i++){
					deleteImage(i);
			}
		}
		
		public void deleteImage(int index){
			
			Tools.trace("ScriptObjManager:deleteImage("+index+")");
			
			if(index==-1){
				return;
			}
			
			if(mImg[index]!=null){
				
				mImg[index].dispose();
				mImg[index]=null;
				// Clearing the reservation, together with the null entry, makes the slot available
				// to searchBlankImage again.
				mImgReservationFlag[index]=false;
			}
		}
		
		public int searchBlankImage(){
			for(int i=0;i<mImg.Length;i++){
				if((mImg[i]==null)&&(mImgReservationFlag[i]==false)){
					Tools.trace ("ScriptObjManager:searchBlankIMage:found blank img area "+i);
					return i;
				}
			}
			
			Tools.trace ("ScriptObjManager:searchBlankImage:can't find blank image area");
			
			return -1;
		}
		
		public void setImageReservation(int index){
			mImgReservationFlag[index]=true;
		}
		
		public void createStringImage(int index,string str,int fontSize,int color){
			
			Font font=new Font(); //サイズを変えたフォントを使う場合はnewすること
			font.mSize = fontSize;
			
			// The measured box is enlarged by 4% in width and 40% in height, so 100x20 becomes
			// 104x28. It is then filled magenta, and that color is made transparent so only the
			// glyphs show.
			int imgWidth=font.getBBoxWidth(str) ;
			int imgHeight=font.getBBoxHeight(str) ;
			
			//android端末Fontだとはみでるわ
			imgWidth=(int)(imgWidth * 1.04f);
			imgHeight=(int)(imgHeight * 14.0f/10);
			
			Image tempImage =Image.createImage(imgWidth,imgHeight);

			Graphics tempImgGraphics = tempImage.getGraphics();
			tempImgGraphics.setColor(Graphics.getColorOfRGB(255,0,255));
			tempImgGraphics.fillRect(0,0,imgWidth,imgHeight);

			tempImage.setTransparentColor(Graphics.getColorOfRGB(255,0,255));
			tempImage.setTransparentEnabled(true);

			tempImgGraphics.setColor( color );
			tempImgGraphics.setFont( font );
			
			tempImgGraphics.drawString(str, 0,font.getAscent());
			
			mImg[index]=tempImage;
			mImgReservationFlag[index]=false;
		}
		
		public void readImage(int index,string fileLocation, string fileName){
			
			if (fileName==null) {
				return;
			}
			if (fileName.Length==0) {
				return;
			}
			
			bool readTaskAlreadyExistFlag=false;
			// Scans only pending entries, up to the first -1; the same slot with the same file
			// name is not queued twice.
			for(int i=0;i<readTaskList.Length;i++){
				if(readTaskList[i]==-1){
					break;
				}
				
				if((readTaskList[i]==index) && (readTaskListFile[i].Equals(fileName))  ){
					readTaskAlreadyExistFlag=true;
				}
			}
			if(readTaskAlreadyExistFlag==true){
				return;
			}
			
			bool taskSet=false;

			lock( lockObjReadTaskList ){
				for(int i=0;i<readTaskList.Length;i++){
					if(readTaskList[i]==-1){
						readTaskList[i]=index;
						readTaskListFileLocation[i]=fileLocation;
						readTaskListFile[i]=fileName;
						taskSet=true;
						break;
					}
				}
			}
			
			if(taskSet){
				// One thread starts per queued task, but the static lockObj runs them one at a
				// time. A thread can drain entries queued by others, and a later thread then finds
				// the head at -1 and returns.
				Thread t=new Thread(this);
				t.start();
				
			}

		}
		private static System.Object lockObjReadTaskList=new System.Object();
		private static System.Object lockObj=new System.Object();
		
		public override void run(){
			lock( lockObj ){
				// step never advances, so each pass handles the head entry, and the shift below
				// moves the next task into position 0. The loop ends when the head is -1.
				for(int step=0; step<readTaskList.Length; step--,step++){
					
					if(readTaskList[step]==-1){
						return;
					}
					
					Image tempImg = null;
					// The "network" location skips file loading, "local" maps to the
					// scriptObjImage folder, and any other value is used as the folder path.
					if(readTaskListFileLocation[step].Equals("network")==false){
						string targetPath;
						if(readTaskListFileLocation[step].Equals("local")){
							targetPath = "scriptObjImage";
						}else{
							targetPath = readTaskListFileLocation[step];
						}
						tempImg= ImageManager.createImage( targetPath+"/"+readTaskListFile[step] );
					}
					
					
					// Downloading is the fallback whenever file loading is skipped or returns
					// null.
					if(tempImg==null){//ネットワークからの可能性への対応
						byte[] imageData=Tools_common.DownloadResource( readTaskListFile[step]);
						if(imageData!=null){
							InputStream inputStreamForImage=new InputStream( imageData);
							tempImg=ImageManager.createImage( inputStreamForImage );
							inputStreamForImage.close();
						}
					}
				
					
					
					if (tempImg!= null) {
						Tools.trace("the image of script obj [" + readTaskListFile[step] + "] is loaded successfully");

					} else {
						Tools.trace("failed to read image. the file=" + readTaskListFile[step]);
					}
	
					
					// The slot is written even when loading failed, which leaves it null and
					// unreserved.
					mImg[readTaskList[step]]=tempImg;
					mImgReservationFlag[readTaskList[step]]=false;

					lock( lockObjReadTaskList ){
						// Removes the finished head by shifting every entry left by one and
						// clearing the last position.
						for(int j=1;j<readTaskList.Length;j++){
							readTaskList[j-1]=readTaskList[j];
							readTaskListFileLocation[j-1]=readTaskListFileLocation[j];
							readTaskListFile[j-1]=readTaskListFile[j];
						}
						readTaskList[readTaskList.Length-1]=-1;
						readTaskListFileLocation[readTaskList.Length-1]=null;
						readTaskListFile[readTaskList.Length-1]=null;
					}
				}
			}


		}
		
		public Image getImage(int index){
			return mImg[index];
		}
		
		/// <summary>
		/// Reports true only when no task remains queued.
		/// </summary>
		public bool checkAllReadImageFinished(){

			bool readFinishedFlag=true;
			for(int i=0;i<readTaskList.Length;i++){
				if(readTaskList[i]!=-1){
					readFinishedFlag=false;
				}
			}
			if(readFinishedFlag==false){
				Tools.trace("reading iamge files is not completed yet.");
			}
			return readFinishedFlag;
		}
	}
}

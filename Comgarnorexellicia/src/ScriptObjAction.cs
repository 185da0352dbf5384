/*
 * Drives a timed three-stage life cycle for one ScriptObj: an appearance effect, a normal stage
 * that can end after a life time, and a disappearance effect. Each execute call reads the clock,
 * advances the stage and writes alpha and zoom into the object. The return value turns false once
 * the disappearance effect has run for ACTION_TIME milliseconds.
 */
namespace com.garnorex.ellicia{
	public class ScriptObjAction
	{
		private ScriptObj mObj;
		
		private int mStep=STEP_APPEARANCE;
		private const int STEP_APPEARANCE=0;
		private const int STEP_NORMAL=1;
		private const int STEP_DISAPPEARANCE=2;
		
		/// <summary>
		/// A value of -1 keeps the normal stage going without end; the manager's
		/// checkAnyAnimatingObj treats any other value as animating.
		/// </summary>
		private int mLifeTime=-1;
		private int mAppearanceType;
		private int mDisappearanceType;
		
		public const int ACTION_TYPE_NONE=0;
		public const int ACTION_TYPE_FADE=1;
		public const int ACTION_TYPE_ZOOM_SMALL=2;
		public const int ACTION_TYPE_ZOOM_BIG=3;
		public const int ACTION_TYPE_EXPAND_HORIZON=4;
		public const int ACTION_TYPE_EXPAND_VERTICAL=5;
		
		
		private const int ACTION_TIME=500;
		private long mActionStartTime=-1;
		
		private bool mStepInit=true;
		
		
		
		public ScriptObjAction (ScriptObj obj)
		{
			mObj=obj;
		}
		
		public void setLifeTime(int lifeTime){
			mLifeTime=lifeTime;
		}
		
		public int getLifeTime(){
			return mLifeTime;
		}
		
		public void setAppearanceType(int type){
			mAppearanceType=type;
		}
		
		public void setDisappearanceType(int type){
			mDisappearanceType=type;
		}
		
		public bool execute(){
			bool existFlag=true;
			
			// With no appearance effect, the object reaches the normal stage within this same
			// call.
			if( mStep==STEP_APPEARANCE && mAppearanceType==ACTION_TYPE_NONE ){
				mStep=STEP_NORMAL;
			}
			
			switch(mStep){
			case STEP_APPEARANCE:
				if(mStepInit){
					mStepInit=false;
					mActionStartTime=SystemTool.currentTimeMillis();
				}
				int passedTime1=(int)(SystemTool.currentTimeMillis()-mActionStartTime);
				// Appearance passes the remaining time, so the effect plays in reverse. After 100
				// ms the remaining time is 400, which gives alpha 255-400*255/500 = 51 and rises
				// toward 255.
				objSetting(mAppearanceType,ACTION_TIME-passedTime1);
				
				if(passedTime1>=ACTION_TIME){
					mStep=STEP_NORMAL;
					mStepInit=true;
				}
				
				break;
			case STEP_NORMAL:
				if(mStepInit){
					mStepInit=false;
					mActionStartTime=SystemTool.currentTimeMillis();
				}
				if(mLifeTime >= 0 ){
					long passedTime2=SystemTool.currentTimeMillis()-mActionStartTime;
					if(mLifeTime <= passedTime2 ){
						mStep=STEP_DISAPPEARANCE;
						mStepInit=true;
					}
				}
				break;
			case STEP_DISAPPEARANCE:
				if(mStepInit){
					mStepInit=false;
					mActionStartTime=SystemTool.currentTimeMillis();
				}
				int passedTime3=(int)(SystemTool.currentTimeMillis()-mActionStartTime);
				// Disappearance passes the elapsed time, so alpha falls from 255 toward 0 over
				// ACTION_TIME.
				objSetting(mDisappearanceType,passedTime3);
				if(passedTime3>=ACTION_TIME){
					existFlag=false;
				}
				break;
			}
			return existFlag;
		
		}
		private void objSetting(int actionType,int passedTime){
			// Past the end of the appearance stage the remaining time goes negative, so it is held
			// at 0, which gives full alpha and zoom 1.
			if(passedTime<0){
				passedTime=0;
			}
			switch(actionType){
			case ACTION_TYPE_NONE:
				break;
			case ACTION_TYPE_FADE:
				// Every effect resets RGB to white, which replaces any color set on the object
				// earlier.
				mObj.setColor(255,255,255,255-passedTime*255/ACTION_TIME);
				break;
			case ACTION_TYPE_ZOOM_SMALL:
				mObj.setZoom(1.0f - ((float)passedTime/500), 1.0f - ((float)passedTime/500));
				mObj.setColor(255,255,255,255-passedTime*255/ACTION_TIME);
				break;
			case ACTION_TYPE_ZOOM_BIG:
				// Zoom grows linearly: at 250 ms it reaches 1+16*250/500 = 9, and at 500 ms it
				// reaches 17. ZOOM_SMALL instead falls to 0.5 at 250 ms.
				mObj.setZoom(((((float)passedTime*16)/500) + 1.0f), ((((float)passedTime*16)/500) + 1.0f));
				mObj.setColor(255,255,255,255-passedTime*255/ACTION_TIME);
				break;
			case ACTION_TYPE_EXPAND_HORIZON:
				mObj.setZoom(((((float)passedTime*16)/500) + 1.0f), 1.0f);
				mObj.setColor(255,255,255,255-passedTime*255/ACTION_TIME);
				break;
			case ACTION_TYPE_EXPAND_VERTICAL:
				mObj.setZoom(1.0f, ((((float)passedTime*16)/500) + 1.0f));
				mObj.setColor(255,255,255,255-passedTime*255/ACTION_TIME);
				break;
			}
		}
	}
}

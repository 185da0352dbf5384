/*
 * Per-entry animation state for floating numbers: a velocity with a per-frame increment, an alpha
 * value, and a seconds counter that is compared with a delete time and a fade start time.
 * DamageView.Execute feeds the counter every frame and removes the owning entry once DeleteFlga is
 * set.
 */
namespace com.garnorex.ellicia
{
	public class Anim {
			bool hopVertical = false;
			bool hopSide = false;
			float velX = 0.0f;
			float velY = 0.0f;
			float alpha = 255.0f;
			float deleteTime = 0.0f;
			float hopCounter = 0.0f;
			float frameCounter = 0.0f;
			float StartAddAlphaFrame = 0.0f;
			public bool DeleteFlga = false;
			float AddVelX = 0.0f;
			float AddVelY = 0.0f;
			
			public void SetDeleteTime (float time) {
				this.deleteTime = time;
			}
			
			public float GetDeleteTime () {
				return this.deleteTime;
			}
			
			public void SetHopVertical (bool flag)
			{
				this.hopVertical = flag;
			}
			
			public bool GetHopVertical ()
			{
				return this.hopVertical;
			}
			
			public void SetHopSide (bool flag)
			{
				this.hopSide = flag;
			}
			
			public bool GetHopSide ()
			{
				return this.hopSide;
			}
			
			public void SetVel (float x, float y)
			{
				this.velX = x;
				this.velY = y;
			}
			
			public float GetVelX ()
			{
				return this.velX;
			}
			
			public float GetVelY ()
			{
				return this.velY;
			}
			
			public void SetAddVel (float x, float y) {
				this.AddVelX = x;
				this.AddVelY = y;
			}
			
			public float GetAddVelX () {
				return this.AddVelX;
			}			
			
			public float GetAddVelY () {
				return this.AddVelY;
			}
			
			/// <summary>
			/// Scales the increment by the game thread's frameCount, so skipped frames still add
			/// their share; e.g. AddVelY 1.7 with frameCount 2 adds 3.4 to velY.
			/// </summary>
			public void AddVel () {
				this.velX += this.AddVelX * Ellicia.gameThread.frameCount;
				this.velY += this.AddVelY * Ellicia.gameThread.frameCount;
			}
			
			public float GetAlpha ()
			{
				return this.alpha;
			}
			
			/// <summary>
			/// Takes a signed step, and callers pass a negative value to fade; the result is not
			/// clamped to 0..255.
			/// </summary>
			public void AddAlpha (float alpha)
			{
				this.alpha += alpha;
			}
			
			/// <summary>
			/// Stores a time in seconds, compared with the same counter that AddFrameCounter builds
			/// up.
			/// </summary>
			public void SetAddAlphaTime (float time) {
				this.StartAddAlphaFrame = time;
			}
			
			public float GetAddAlphaTime () {
				return this.StartAddAlphaFrame;
			}
			
			
			public float GetHopCounter ()
			{
				return this.hopCounter;
			}
			
			public void AddFrameCounter (float time)
			{
				this.frameCounter += time;
			}
			
			public float GetFrameCounter ()
			{
				return this.frameCounter;
			}
		}
}

namespace com.garnorex.ellicia.delay
{
	/// <summary>
	/// ディレイクラス。
	/// </summary>
	public class  Delay
	{
		/// <summary>
		/// 攻撃モーション中のディレイ残り時間。
		/// </summary>
		private float attackDelay;
		
		/// <summary>
		/// 詠唱中の詠唱度。
		/// </summary>
		private float casting;
		
		/// <summary>
		/// 詠唱完了までの時間。
		/// </summary>
		private float castingTime;
		
		/// <summary>
		/// ディレイ中の残り時間。
		/// </summary>
		private float delay;
		
		/// <summary>
		/// ディレイ終了までの時間。
		/// </summary>
		private float delayTime;
		
		/// <summary>
		/// 騎乗動作中のディレイ残り時間。
		/// </summary>
		private float mountDelay;
		
		
		/// <summary>
		/// デフォルトコンストラクタ。
		/// </summary>
		public Delay() 
		{
			reset();
		}
		
		
		/// <summary>
		/// ディレイを初期化する。
		/// </summary>
		public void reset()
		{
			attackDelay = 0.0f;
			
			casting = 0.0f;
			castingTime = 0.0f;
			
			this.delay = 0.0f;
			delayTime = 0.0f;
			
			mountDelay = 0.0f;
		}
		
		
		/// <summary>
		/// 攻撃モーション中かどうか。
		/// </summary>
		/// <returns>true 攻撃モーション中
		/// 		false 攻撃モーション中ではない</returns>
		public bool isAttackDelay()
		{
			// Only a strictly positive remainder counts as active, so zero or a negative time set
			// by a caller means inactive.
			if (0.0f < attackDelay)
			{
				return true;
			}
			return false;
		}
		
		
		/// <summary>
		/// 攻撃モーション中ディレイを設定する。
		/// </summary>
		/// <param name="time"> 攻撃モーション時間。</param>
		public void setAttack(float time) 
		{
			attackDelay = time;
		}
		
		
		/// <summary>
		/// 詠唱中かどうか。
		/// </summary>
		/// <returns>true 詠唱中
		/// 		false 詠唱中ではない</returns>
		public bool isCasting()
		{
			if (0.0f < casting)
			{
				return true;
			}
			return false;
		}
		
		
		/// <summary>
		/// 詠唱中ディレイを設定する。
		/// </summary>
		/// <param name="casting"> 詠唱度。</param>
		/// <param name="castingTime"> 詠唱完了までの時間。</param>
		public void setCasting(float casting, float castingTime) 
		{
			this.casting = casting;
			this.castingTime = castingTime;
		}
		
		/// <summary>
		/// 詠唱中ディレイをリセットする。
		/// </summary>
		public void resetCasting() 
		{
			castingTime = casting = 0.0f;
		}
		
		
		/// <summary>
		/// ディレイ中かどうか。
		/// </summary>
		/// <returns>true ディレイ中
		/// 		false ディレイ中ではない</returns>
		public bool isDelay()
		{
			if (0.0f < this.delay)
			{
				return true;
			}
			return false;
		}
		
		
		/// <summary>
		/// ディレイを設定する。
		/// </summary>
		/// <param name="time"> ディレイ時間。</param>
		public void setDelay(float time) 
		{
			// Casting is cleared so that getBar shows this delay and not a stale casting value.
			castingTime = casting = 0.0f;
			
			delayTime = this.delay = time;
		}
		
		
		/// <summary>
		/// バー表示用のディレイ時間を取得する。
		/// </summary>
		/// <param name="max"> 最大値。</param>
		/// <returns>バー表示用のディレイ時間</returns>
		public int getBar(int max) 
		{
			// Casting is checked first, so it takes priority over a running delay. For example,
			// with max 100, casting 0.25 and castingTime 1 gives 25.
			if (isCasting())
			{
				return (int)(max * casting / castingTime);
			}
			else if (isDelay())
			{
				// The bar shrinks as the delay runs down. For example, max 100 with 1.5 left of 3
				// gives 50.
				return (int)(max * this.delay / delayTime);
			}
			return 0;
		}
		
		
		/// <summary>
		/// 騎乗動作中かどうか。
		/// </summary>
		/// <returns>true 騎乗動作中
		/// 		false 騎乗動作中ではない</returns>
		public bool isMountDelay()
		{
			if (0.0f < mountDelay)
			{
				return true;
			}
			return false;
		}
		
		
		/// <summary>
		/// 騎乗動作中ディレイを設定する。
		/// </summary>
		/// <param name="time"> 騎乗動作時間。</param>
		public void setMount(float time) 
		{
			mountDelay = time;
		}
		
		
		/// <summary>
		/// ディレイ更新処理。
		/// </summary>
		/// <param name="time"> 前回フレームからの経過時間。</param>
		public void update(float time)
		{
			
			attackDelay -= time;
			if (attackDelay < 0.0f)
			{
				attackDelay = 0.0f;
			}
			
			// Each countdown is clamped at zero so that the is* checks and getBar never see a
			// negative remainder. Casting is not counted down here; it changes only through
			// setCasting, resetCasting, setDelay or reset.
			this.delay -= time;
			if (this.delay < 0.0f)
			{
				this.delay = 0.0f;
			}
			
			mountDelay -= time;
			if (mountDelay < 0.0f)
			{
				mountDelay = 0.0f;
			}
			
		}
		
	}
}

/*
 * Base class for a character's timed actions: a subclass's create() picks a motion and an action
 * index, and update() is called each tick to advance motionFrame and return true once the action
 * is over. Subclasses call the owner's motion set with this action before choosing
 * activeActionIndex. The frame helpers then read from activeActionTable and activeMotionTrace.
 * getPositionVector and getDirectionVector read bone vectors at the current frame, and setMotion
 * pushes the index and time onto a Figure.
 */
using com.garnorex.ellicia.util;

namespace com.garnorex.ellicia.character.action
{
	/// <summary>行動処理クラスの基底クラス
	/// ※必要メソッド
	/// 　update();
	/// </summary>
	public abstract class Action
	{
		/// <summary>
		/// Shared message strings for subclasses. Several begin with a particle such as "は", so
		/// they are meant to follow a name.
		/// </summary>
		protected static string TOO_FAR = "対象が遠すぎます";
		protected static string NOT_ENOUGH_SP = "SPが不足しています";
		protected static string NOT_ENOUGH_ITEM = "アイテムが不足しています";
		/** 対象タイプ誤り*/
		protected static string NOT_TARGET_TYPE = "はその対象には使えません";
		/** 武器タイプが条件に合っていない*/
		protected static string NOT_MUCH_WEAPON = "現在の武器では実行できない";
		/** ターゲットが生存しています*/
		protected static string NOT_DEAD = "対象が生きているため実行できない";
		/** ターゲットが死んでいます*/
		protected static string ALREADY_DEAD = "対象が死んでいるため実行できない";
		/** 発動*/
		protected static string ACT = "発動";
		protected static string NOT_ACQUIREMENT = "は習得していません";
		protected static string NOT_ENTRY = "は登録していません";

		/// <summary>
		/// The constructor sets this to TYPE_NORMAL; TYPE_PURSUIT is the only other value defined
		/// here.
		/// </summary>
		public sbyte type;
		public static sbyte TYPE_NORMAL = 1;
		public static sbyte TYPE_PURSUIT = 2;

		/// <summary>オーナー</summary>
		protected CharacterBase owner;

		/// <summary>利用中のアクションテーブル</summary>
		public com.garnorex.ellicia.media.reference.RefAT activeActionTable;
		/// <summary>利用中のモーショントレース</summary>
		public com.garnorex.ellicia.media.reference.RefMT activeMotionTrace;
		/// <summary>利用中のアクション番号</summary>
		public int activeActionIndex;
		/// <summary>ライブラリ参照用のモーションフレーム番号(cocosグラフィックエンジンでは秒に置換)</summary>
		public float motionFrame;

		/// <summary>
		/// create() sets up the motion and index and reports success. update() runs once per tick,
		/// and subclasses return true from it when the action has finished.
		/// </summary>
		public abstract bool create();
		public abstract bool update();

		/// <summary>コンストラクタ</summary>
		/// <param name="ow">オーナー</param>
		public Action(CharacterBase ow){
			this.type = TYPE_NORMAL;
			this.owner = ow;
			// Starting at frame 0 makes every action play its motion from the beginning.
			this.motionFrame = 0f;
		}

		/// <summary>アクションの開始が可能か
		/// </summary>
		/// <returns>可能ならtrue、不可能ならfalse</returns>
		public virtual bool isExecute() {
			// By default an action can always start; subclasses override this to add conditions.
			return true;
		}

		/// <summary>ボーンの位置ベクトルの取得</summary>
		/// <param name="id">ボーンID</param>
		/// <returns>取得した位置ベクトルのインスタンスのポインタ、なければNULL</returns>
		public com.tordetra.ui.util3d.Vector3D getPositionVector(int id) {
			// Only the inner motionTrace is null-checked, so activeMotionTrace itself must already
			// be assigned before calling.
			if (null != this.activeMotionTrace.motionTrace) {
				return this.activeMotionTrace.motionTrace.getPositionVector(id, this.activeActionIndex, this.motionFrame);
			}
			return null;
		}

		/// <summary>ボーンの方向ベクトルの取得</summary>
		/// <param name="id">ボーンID</param>
		/// <returns>取得した方向ベクトルのインスタンスのポインタ、なければNULL</returns>
		public com.tordetra.ui.util3d.Vector3D getDirectionVector(int id) {
			if (null != this.activeMotionTrace.motionTrace) {
				// Unlike the position lookup, the direction lookup passes only the frame and not
				// activeActionIndex.
				return this.activeMotionTrace.motionTrace.getDirectionVector(id, this.motionFrame);
			}
			return null;
		}

		/// <summary>アクションの再生と再生位置の設定</summary>
		/// <param name="figure">Figureオブジェクト</param>
		public void setMotion(com.tordetra.ui.graphics3d.Figure figure) {
			// Time sent to the figure is motionFrame times MTRA_ANIMATION_RATE, the inverse of
			// getMaxFrame. For example, a table length of 3000 with a rate of 1000 gives a
			// motionFrame range of 0 to 3.
			figure.setAction(this.activeActionTable.actionTable, this.activeActionIndex);
			// cocosグラフィックエンジンはミリ秒単位がテーブルに依存
			figure.setTime(this.motionFrame * com.garnorex.ellicia.character.motion.Motion.MTRA_ANIMATION_RATE);
		}

		/// <summary>
		/// Returns the active action's length in motionFrame units. Subclasses clamp or wrap
		/// motionFrame against this value.
		/// </summary>
		protected float getMaxFrame() {
			return this.activeActionTable.actionTable.getMaxFrame(this.activeActionIndex) / com.garnorex.ellicia.character.motion.Motion.MTRA_ANIMATION_RATE;
		}
	}
}

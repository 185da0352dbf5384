/*
 * Sitdown for the main player: after the base setup it sets autoRunFlag to 1 and clears the
 * pursuit and action targets and the pursuit flag.
 */
namespace com.garnorex.ellicia.character.action
{
	public class PCSitdownAction : SitdownAction
	{
		/// <summary>コンストラクタ</summary>
		/// <param name="pc">プレイヤキャラクタのポインタ</param>
		public PCSitdownAction(MainPlayerCharacter pc)
			: base(pc) {
		}

		public override bool create() {
			// The base result is ignored; SitdownAction.create always returns true.
			base.create();
			//自動追尾フラグが立っていたらオフにする
			MainPlayerCharacter owner2 = (MainPlayerCharacter)owner;
			owner2.autoRunFlag = 1;
			owner2.pursuitTarget = null;
			owner2.actionTarget = null;
			owner2.isPursuitActionTarget = false;
			return true;
		}
	}
}

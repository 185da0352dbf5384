/*
 * Per-character script data read by CharacterBase: a render height offset, a billboard transform
 * that replaces yaw, a timed footstep chain, and an emotion action that takes priority over the
 * action and the base motion.
 */
using com.garnorex.ellicia.character.log;
using com.garnorex.ellicia.character.action;
using com.tordetra.ui.util3d;
namespace com.garnorex.ellicia.character
{
	public class CharacterScript
	{
		public bool isScriptCharacter;

		public bool isView;

		public bool isShadowView;

		public float addY;

		public Transform billbordTransform;

		public Footstep footstep;

		public EmotionAction emotion;

		public CharacterScript()
		{
			isScriptCharacter = false;
			isView = true;
			isShadowView = true;
			addY = 0f;
			billbordTransform = null;
			footstep = null;
			emotion = null;
		}
	}
}

/*
 * Attack action for summoned monsters whose constructors only pass their arguments on to
 * MonsterAttackAction, so every behaviour comes from that base class.
 */
using com.garnorex.ellicia.character.log;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.util;
namespace com.garnorex.ellicia.character.action.field
{
	public class SummonedMonsterAttackAction : MonsterAttackAction
	{
		public SummonedMonsterAttackAction(FieldScene fs, Monster mons)
			: base(fs, mons)
		{
		}
		public SummonedMonsterAttackAction(FieldScene fs, Monster mons, CharacterBase target, ActionLog actLog)
			: base(fs, mons, target, actLog)
		{
		}
	}
}

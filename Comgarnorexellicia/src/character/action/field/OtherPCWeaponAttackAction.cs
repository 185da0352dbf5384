/*
 * Writes another player's weapon attack to chat, using the party channel for party members, then
 * starts its motion. The outcome comes from the given ActionLog: damage is negative and negated
 * for display, and a miss writes the miss line instead.
 */
using com.garnorex.ellicia.character.log;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.framework.scene;

namespace com.garnorex.ellicia.character.action.field
{
	public class OtherPCWeaponAttackAction : WeaponAttackAction
	{
		public OtherPCWeaponAttackAction(FieldScene fs, OtherPlayerCharacter opc, Monster mons, ActionLog actLog) : base(fs, opc, mons)
		{
			this.actionLog = actLog;
		}

		public override bool create()
		{
			int num = ChatLog.TYPE_BATTLE_OPC;
			if (((OtherPlayerCharacter)this.owner).isParty)
			{
				num = ChatLog.TYPE_BATTLE_PARTY;
			}
			if (Chat.isFilter(num))
			{
				string text;
				if (this.actionLog.damageLog.isHit)
				{
					text = string.Concat(new string[]
					{
						this.owner.name,
						"は",
						this.target.name,
						"に",
						(-1 * this.actionLog.damageLog.damage).ToString(),
						"の攻撃"
					});
				}
				else
				{
					text = this.owner.name + "は" + this.target.name + "への攻撃ﾐｽ";
				}
				com.garnorex.ellicia.data.field.FieldData.CHAT.addLog(this.fieldScene, ChatLog.createMessageLog(null, text, num));
			}
			// The motion starts whether or not the message was shown.
			this.createMotion();
			return true;
		}
	}
}

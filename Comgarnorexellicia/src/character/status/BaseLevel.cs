/*
 * Applies a batch of base-experience changes to a level counter, rising at most one level per
 * chunk, and when a field scene is given reports each change in system chat, plays the level-up
 * sound and shows a popup of the total gained.
 */
namespace com.garnorex.ellicia.character.status
{
	public class BaseLevel
	{
		public int																level;
		public int																realLevel;
		public long																experience;
		public int																transmigrationCount;
		public void																merge(com.garnorex.ellicia.framework.scene.FieldScene fs, long[] exps)
		{
			long																gotExpSum	= 0;
			for (int i = 0; i < exps.Length; i ++ )
			{
				bool															lvUp
															= false;
				// Experience needed at the current level: the level table indexed from 1, scaled
				// by the transmigration tier's multiplier.
				long															needExp
															= com.garnorex.ellicia.util.StatusUtil.multiExperience(com.garnorex.ellicia.master.MasterData.MASTER_BASELEVELS[level - 1].experience, com.garnorex.ellicia.master.MasterData.MASTER_BASE_TRANSMIGRATIONS[transmigrationCount].multiExperience);
				if (exps[i ] >= (needExp - experience))
				{
					// At the tier's max level no level is gained and experience is held at needExp
					// - 1 instead.
					if (level < com.garnorex.ellicia.master.MasterData.MASTER_BASE_TRANSMIGRATIONS[transmigrationCount].maxLevel)
					{
						// Leftover experience is dropped: with needExp 100, experience 70 and a
						// chunk of 50, level rises once and experience becomes 0.
						level								+= 1;
						// A party's synchronised level stays the working level while it applies.
						if (null == com.garnorex.ellicia.data.field.FieldData.PARTY.data || com.garnorex.ellicia.party.PartyMember.LEVEL_TYPE_SYNCHRONIZE != com.garnorex.ellicia.data.field.FieldData.PARTY.data.myData.levelType)
						{
							realLevel						= level;
						}
						experience							= 0;
						lvUp								= true;
						// A level-up inside a scene raises the player's full HP and SP recovery
						// flag.
						if (null != fs)
						{
							if (fs.fieldFortBattle.isActive)
							{
								fs.pc.absolutelyRecoverHpSpFlag	= true;
							}
							fs.pc.absolutelyRecoverHpSpFlag		= true;
						}

					} else { experience			 			= needExp - 1; }
				}
				else if ((experience + exps[i ]) >= 0) { experience						+= exps[i ]; }
				else
				{
					// A loss larger than the current experience is trimmed in the caller's array
					// to the amount actually lost, so experience 70 and a chunk of -80 report a
					// loss of 70.
					exps[i ]								= -experience;
					experience								= 0;
				}
				if (null != fs)
				{
					if (0 < exps[i ])
					{
						gotExpSum							+= exps[i ];
						// Chat lines are logged only when Chat.isFilter returns true for the
						// system type.
						if (com.garnorex.ellicia.chat.Chat.isFilter(com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM))
						{
							com.garnorex.ellicia.chat.MessageLog ml
															= com.garnorex.ellicia.chat.ChatLog.createMessageLog(null,
																								exps[i].ToString() + "のBaseExpを得た",
																								com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM);
							com.garnorex.ellicia.data.field.FieldData.CHAT.addLog(fs, ml);
						}
					}
					else if ((0 > exps[i])
						  && com.garnorex.ellicia.chat.Chat.isFilter(com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM))
					{
						com.garnorex.ellicia.chat.MessageLog ml
															= com.garnorex.ellicia.chat.ChatLog.createMessageLog(null,
																								(-exps[i]).ToString() + "のBaseExpを失った",
																								com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM);
						com.garnorex.ellicia.data.field.FieldData.CHAT.addLog(fs, ml);
					}

					if (lvUp)
					{
						if (com.garnorex.ellicia.chat.Chat.isFilter(com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM))
						{
							com.garnorex.ellicia.chat.MessageLog ml
															= com.garnorex.ellicia.chat.ChatLog.createMessageLog(null,
																								"BaseLvが" + level + "になった！",
																								com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM);

							com.garnorex.ellicia.data.field.FieldData.CHAT.addLog(fs, ml);
						}
						fs.sePlayer.play(com.garnorex.ellicia.config.SEConfig.LEVEL_UP);
					}
				}
			}
			// gotExpSum grows only inside the fs != null branch, so this popup runs only when a
			// scene was passed.
			if (0 < gotExpSum) { DamageView.addExpList(fs.pc.position, 0xffffffff, 0xff00ccff, fs.fieldCamera.viewTransform, gotExpSum, true); }
		}
	}
}

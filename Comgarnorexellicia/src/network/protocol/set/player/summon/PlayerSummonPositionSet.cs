/*
 * Collects the positions of the player's summoned minions and sends them periodically. Each minion
 * owns a slot with a pending Footstep chain. set appends steps and setFieldChange resets chains to
 * a single step. setSendData moves pending chains to send chains, setParameter writes one record
 * per slot in use, and dispose frees the sent chains and releases the slots.
 */
using java.io;

namespace com.garnorex.ellicia.network.protocol.@set.player.summon
{
	public class PlayerSummonPositionSet : PeriodicDataSetProtocol
	{
		/// <summary>
		/// footstep is the chain still being collected, sendFootstep the chain moved out for
		/// sending, and usingFlag binds the slot to summonId.
		/// </summary>
		private class EachMonsFootStep
		{
			public int summonId;

			public int condition;

			public bool usingFlag = false;

			public com.garnorex.ellicia.character.log.Footstep footstep = null;

			public com.garnorex.ellicia.character.log.Footstep sendFootstep = null;
		}

		private com.garnorex.ellicia.framework.scene.FieldScene fieldScene;

		private bool isUpdate = false;

		private PlayerSummonPositionSet.EachMonsFootStep[] eachMonsFootStep;

		public PlayerSummonPositionSet(com.garnorex.ellicia.framework.scene.FieldScene fs)
		{
			fieldScene = fs;
			category = GameServerProtocol.CATEGORY_PLAYER_SUMMON;
			command = GameServerProtocol.COM_PLAYER_SUMMON_SAVE_POSITION;
			// Every slot is created up front, so lookups never meet a null entry.
			eachMonsFootStep = new PlayerSummonPositionSet.EachMonsFootStep[com.garnorex.ellicia.ImmediateEffectConfig.valMinionMaxMonthlyCourse];
			for (int i = 0; i < eachMonsFootStep.Length; i++)
			{
				eachMonsFootStep[i] = new PlayerSummonPositionSet.EachMonsFootStep();
			}
		}

		/// <summary>
		/// Returns the slot already bound to summonId, else the first free slot, else null. A free
		/// slot is claimed only when the caller sets usingFlag.
		/// </summary>
		private PlayerSummonPositionSet.EachMonsFootStep getEachMonsFootStep(int summonId)
		{
			for (int i = 0; i < eachMonsFootStep.Length; i++)
			{
				if (eachMonsFootStep[i].usingFlag && eachMonsFootStep[i].summonId == summonId)
				{
					return eachMonsFootStep[i];
				}
			}
			for (int i = 0; i < eachMonsFootStep.Length; i++)
			{
				if (!eachMonsFootStep[i].usingFlag)
				{
					return eachMonsFootStep[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Makes isSet true even with no slot in use; setParameter then sends a count of 0.
		/// </summary>
		public void set()
		{
			isUpdate = true;
		}

		public void set(com.garnorex.ellicia.character.log.Footstep step, int summonId = -1, int condition = -1)
		{
			// Omitted values stay -1, and a -1 condition becomes 1, so steps without a summonId
			// share the slot bound to -1.
			if (condition == -1)
			{
				condition = 1;
			}
			PlayerSummonPositionSet.EachMonsFootStep eachMonsFootStep = getEachMonsFootStep(summonId);
			if (eachMonsFootStep == null)
			{
				// The step is dropped when every slot belongs to another minion.
				return;
			}
			com.garnorex.ellicia.character.log.Footstep footstep = eachMonsFootStep.footstep;
			if (footstep == null)
			{
				footstep = step;
			}
			else
			{
				// The step is linked after the tail, so steps keep their arrival order.
				for (com.garnorex.ellicia.character.log.Footstep current = footstep; current != null; current = current.next)
				{
					if (current.next == null)
					{
						current.next = step;
						break;
					}
				}
			}
			eachMonsFootStep.summonId = summonId;
			eachMonsFootStep.condition = condition;
			eachMonsFootStep.footstep = footstep;
			eachMonsFootStep.usingFlag = true;
		}

		/// <summary>
		/// Slot i is bound to minion i, so the minion array must not be longer than the slot array.
		/// Any chain already in the slot is replaced, not appended to. Each slot gets its own copy of
		/// the step, since the caller gives the same step to PlayerSavePosition and later steps are
		/// appended to each chain.
		/// </summary>
		public void setFieldChange(com.garnorex.ellicia.character.log.Footstep footstep)
		{
			// A null minion array leaves every slot unchanged, and slots after the last minion
			// keep what they held.
			com.garnorex.ellicia.character.SummonedMonster[] myMinionArray = fieldScene.allCharacterList.getMyMinionArray();
			if (myMinionArray != null)
			{
				for (int i = 0; i < myMinionArray.Length; i++)
				{
					int summonIndex = myMinionArray[i].summonIndex;
					int condition = myMinionArray[i].condition;
					eachMonsFootStep[i].usingFlag = true;
					eachMonsFootStep[i].summonId = summonIndex;
					eachMonsFootStep[i].condition = condition;
					eachMonsFootStep[i].footstep = new com.garnorex.ellicia.character.log.Footstep { x = footstep.x, y = footstep.y, z = footstep.z, degree = footstep.degree, isWarp = footstep.isWarp };
				}
			}
		}

		public override bool isSet()
		{
			// usingFlag stays set until dispose, so a slot whose chain has already moved still
			// counts.
			if (isUpdate)
			{
				return true;
			}
			for (int i = 0; i < eachMonsFootStep.Length; i++)
			{
				if (eachMonsFootStep[i].usingFlag)
				{
					return true;
				}
			}
			return false;
		}

		public override void setSendData()
		{
			for (int i = 0; i < eachMonsFootStep.Length; i++)
			{
				if (!eachMonsFootStep[i].usingFlag)
				{
					continue;
				}
				// A send chain that was never disposed gets the pending chain added at its tail:
				// A→B plus C→D gives A→B→C→D.
				if (eachMonsFootStep[i].sendFootstep == null)
				{
					eachMonsFootStep[i].sendFootstep = eachMonsFootStep[i].footstep;
				}
				else
				{
					for (com.garnorex.ellicia.character.log.Footstep footstep = eachMonsFootStep[i].sendFootstep; footstep != null; footstep = footstep.next)
					{
						if (footstep.next == null)
						{
							footstep.next = eachMonsFootStep[i].footstep;
							break;
						}
					}
				}
				eachMonsFootStep[i].footstep = null;
			}
		}

		protected override void getOriginalParameter(DataInputStream dis)
		{
		}

		public override bool setParameter(DataOutputStream dos)
		{
			setRequestHeader(dos);
			int usedCount = 0;
			for (int i = 0; i < eachMonsFootStep.Length; i++)
			{
				if (eachMonsFootStep[i].usingFlag)
				{
					usedCount++;
				}
			}
			dos.writeByte(usedCount);
			for (int i = 0; i < eachMonsFootStep.Length; i++)
			{
				if (eachMonsFootStep[i].usingFlag)
				{
					dos.writeByte(eachMonsFootStep[i].summonId);
					dos.writeByte(eachMonsFootStep[i].condition);
					// sendFootstep must be non-null, so setSendData must run first. Only the last
					// step is sent, but its warp flag is 1 if any step warped: A(warp)→B→C sends
					// C's position with a warp flag of 1.
					com.garnorex.ellicia.character.log.Footstep footstep = eachMonsFootStep[i].sendFootstep;
					bool isWarp = false;
					do
					{
						if (footstep.isWarp)
						{
							isWarp = true;
						}
						if (footstep.next == null)
						{
							break;
						}
						footstep = footstep.next;
					}
					while (true);
					if (footstep.isWarp)
					{
						isWarp = true;
					}
					dos.writeFloat(footstep.x);
					dos.writeFloat(footstep.y);
					dos.writeFloat(footstep.z);
					dos.writeFloat(footstep.degree);
					dos.writeByte(isWarp ? 1 : 0);
					if (isWarp)
					{
						Tools.trace("footstep.iswarp is true. when sending footstep data");
					}
				}
			}
			return true;
		}

		public override void dispose()
		{
			for (int i = 0; i < eachMonsFootStep.Length; i++)
			{
				if (eachMonsFootStep[i].usingFlag)
				{
					com.garnorex.ellicia.character.log.Footstep.clear(eachMonsFootStep[i].sendFootstep);
					eachMonsFootStep[i].sendFootstep = null;
				}
				// Every slot is released for reuse, and isUpdate is cleared, so isSet stays false
				// until new data arrives.
				eachMonsFootStep[i].usingFlag = false;
			}
			isUpdate = false;
		}
	}
}

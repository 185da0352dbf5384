/*
 * Base for weapon attacks, which picks a weapon motion and then plays it over the server-given
 * delay. The constructor looks up the master weapon by the owner's 1-based weapon id.
 * createMotion, which needs actionLog and its damageLog set first, chooses a motion index from
 * mount state, critical flag and weapon id. It also resets the per-effect start flags. update then
 * advances time each frame, fits the motion into the delay, fires each hit effect and sound once
 * when the motion passes its start frame, and finishes by refreshing the field target's HP.
 */
namespace com.garnorex.ellicia.character.action.@field
{
	using DamageLog = com.garnorex.ellicia.character.log.DamageLog;
	using Footstep = com.garnorex.ellicia.character.log.Footstep;
	using ActionLog = com.garnorex.ellicia.character.log.ActionLog;
	using MasterWeapon = com.garnorex.ellicia.master.MasterWeapon;
	using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
	using PCMotion = com.garnorex.ellicia.character.motion.PCMotion;
	using PCModel = com.garnorex.ellicia.character.model.PCModel;
	using MasterData = com.garnorex.ellicia.master.MasterData;
	using Particle = com.garnorex.ellicia.effect.animation.Particle;
	public abstract class WeaponAttackAction : FieldAction
	{
		protected internal MasterWeapon masterWeapon;
		protected internal ActionLog actionLog;

		public WeaponAttackAction(FieldScene fs, CharacterBase ow, CharacterBase tar) : base(fs, ow, tar)
		{
			// Weapon ids are 1-based, so the master table is indexed at id − 1.
			masterWeapon = MasterData.MASTER_WEAPONS[owner.model.getWeaponId() - 1];
		}

		/// <summary>
		/// motionの生成
		/// </summary>
		public void createMotion()
		{
			// One start flag per hit effect; each inner array holds a single flag so update can
			// fire that effect once.
			this.isEffectStarts = new bool[masterWeapon.hitEffects.Length][];
			for (int i = 0; i < isEffectStarts.Length; i++)
			{
				isEffectStarts[i] = new bool[1];
			}

			bool isMount;
			try
			{
				// A non-player owner makes this cast throw; the catch below then falls back to the
				// normal weapon motion.
				PlayerCharacter pc = (PlayerCharacter) owner;
				if (pc.isMountingAndCreated())
				{
					((PCMotion) owner.motion).set(this, PCMotion.TYPE_MOUNT);
					isMount = true;
				}
				else
				{
					((PCMotion) owner.motion).set(this, PCMotion.TYPE_WEAPON);
					isMount = false;
				}
			}
			catch (System.Exception)
			{
				((PCMotion) owner.motion).set(this, PCMotion.TYPE_WEAPON);
				isMount = false;
			}

			if (!isMount)
			{
				// On foot, a critical hit plays attack3 and any other hit plays attack1.
				if (actionLog.damageLog.isCritical)
				{
					activeActionIndex = masterWeapon.motionTable.attack3;
				}
				else
				{
					activeActionIndex = masterWeapon.motionTable.attack1;
				}
			}
			else
			{
				if (actionLog.damageLog.isCritical)
				{
					int weaponId = ((PCModel) owner.model).getWeaponId();
					// Ids 1 to 16 map to mounted skill motions; ids 3 and 11 share the wand
					// motion. Any other id leaves activeActionIndex unchanged.
					switch (weaponId)
					{
						case 1:
							activeActionIndex = MasterData.MOUNT_MOTION_TABLE.skill_sow;
							break;
						case 2:
							activeActionIndex = MasterData.MOUNT_MOTION_TABLE.skill_dsow;
							break;
						case 3:
							activeActionIndex = MasterData.MOUNT_MOTION_TABLE.skill_wand;
							break;
						case 4:
							activeActionIndex = MasterData.MOUNT_MOTION_TABLE.skill_kn;
							break;
						case 5:
							activeActionIndex = MasterData.MOUNT_MOTION_TABLE.skill_bow;
							break;
						case 6:
							activeActionIndex = MasterData.MOUNT_MOTION_TABLE.skill_aks;
							break;
						case 7:
							activeActionIndex = MasterData.MOUNT_MOTION_TABLE.skill_daks;
							break;
						case 8:
							activeActionIndex = MasterData.MOUNT_MOTION_TABLE.skill_han;
							break;
						case 9:
							activeActionIndex = MasterData.MOUNT_MOTION_TABLE.skill_xbow;
							break;
						case 10:
							activeActionIndex = MasterData.MOUNT_MOTION_TABLE.fishing;
							break;
						case 11:
							activeActionIndex = MasterData.MOUNT_MOTION_TABLE.skill_wand;
							break;
						case 12:
							activeActionIndex = MasterData.MOUNT_MOTION_TABLE.skill_gun;
							break;
						case 13:
							activeActionIndex = MasterData.MOUNT_MOTION_TABLE.skill_twsow;
							break;
						case 14:
							activeActionIndex = MasterData.MOUNT_MOTION_TABLE.skill_lans;
							break;
						case 15:
							activeActionIndex = MasterData.MOUNT_MOTION_TABLE.skill_dlans;
							break;
						case 16:
							activeActionIndex = MasterData.MOUNT_MOTION_TABLE.skill_rap;
							break;
					}
				}
				else
				{
					// Same id mapping as above but with the normal mounted attack motions; id 10
					// uses the fishing motion in both tables.
					switch (((PCModel) owner.model).getWeaponId())
					{
						case 1:
							activeActionIndex = MasterData.MOUNT_MOTION_TABLE.attack_sow;
							break;
						case 2:
							activeActionIndex = MasterData.MOUNT_MOTION_TABLE.attack_dsow;
							break;
						case 3:
							activeActionIndex = MasterData.MOUNT_MOTION_TABLE.attack_wand;
							break;
						case 4:
							activeActionIndex = MasterData.MOUNT_MOTION_TABLE.attack_kn;
							break;
						case 5:
							activeActionIndex = MasterData.MOUNT_MOTION_TABLE.attack_bow;
							break;
						case 6:
							activeActionIndex = MasterData.MOUNT_MOTION_TABLE.attack_aks;
							break;
						case 7:
							activeActionIndex = MasterData.MOUNT_MOTION_TABLE.attack_daks;
							break;
						case 8:
							activeActionIndex = MasterData.MOUNT_MOTION_TABLE.attack_han;
							break;
						case 9:
							activeActionIndex = MasterData.MOUNT_MOTION_TABLE.attack_xbow;
							break;
						case 10:
							activeActionIndex = MasterData.MOUNT_MOTION_TABLE.fishing;
							break;
						case 11:
							activeActionIndex = MasterData.MOUNT_MOTION_TABLE.attack_wand;
							break;
						case 12:
							activeActionIndex = MasterData.MOUNT_MOTION_TABLE.attack_gun;
							break;
						case 13:
							activeActionIndex = MasterData.MOUNT_MOTION_TABLE.attack_twsow;
							break;
						case 14:
							activeActionIndex = MasterData.MOUNT_MOTION_TABLE.attack_lans;
							break;
						case 15:
							activeActionIndex = MasterData.MOUNT_MOTION_TABLE.attack_dlans;
							break;
						case 16:
							activeActionIndex = MasterData.MOUNT_MOTION_TABLE.attack_rap;
							break;
					}
				}
			}

			if (actionLog.damageLog.isHit)
			{
				// Only a hit delays the target's death motion, by the weapon's configured wait.
				target.deadMotionWaitFrame = masterWeapon.deadMotionWait;
			}
		}

		public override bool update()
		{
			// frame counts elapsed seconds since the action began.
			frame += Ellicia.gameThread.elapseTimeBySec;

			// delay is in milliseconds, e.g. 1500 becomes 1.5 seconds.
			float actionLogDelaySec = (float) actionLog.delay / 1000;

			// Once the delay has passed, the action ends regardless of how far the motion got.
			if (frame >= actionLogDelaySec)
			{
				fieldScene.target.UpdateHP();

				return true;
			}

			float motionMaxFrame = getMaxFrame();

			if (motionMaxFrame > actionLogDelaySec)
			{
				// モーションフレームをdelayに間に収めて再生
				motionFrame = ((float) motionMaxFrame * frame) / actionLogDelaySec;
			}
			else
			{
				// モーションフレーム加算
				motionFrame += Ellicia.gameThread.elapseTimeBySec;

				// A motion shorter than the delay plays at real speed and ends the action when
				// elapsed time passes its length.
				if (frame > motionMaxFrame)
				{
					fieldScene.target.UpdateHP();

					return true;
				}
			}

			// エフェクトの再生
			if (actionLog.damageLog.isHit && target.position != null)
			{
				for (int i = 0; i < isEffectStarts.Length; i++)
				{
					if (!isEffectStarts[i][0])
					{
						// Start frames are compared against motionFrame × 10, e.g. motionFrame
						// 0.35 reaches start frame 3.
						if (masterWeapon.hitEffects[i].effectStartFrame <= motionFrame * 10)
						{
							// Setting the flag before spawning keeps each effect and its sound
							// from firing again on later frames.
							isEffectStarts[i][0] = true;

							Particle particle = new Particle(1, fieldScene.fieldCamera);
							particle.create(owner, target, 0);

							fieldScene.effectPlayer.add(owner, masterWeapon.hitEffects[i].effectType, masterWeapon.hitEffects[i].effectId, masterWeapon.hitEffects[i].effectPlayFrame, particle);

							fieldScene.sePlayer.play(masterWeapon.hitEffects[i].seId);
						}
					}
				}
			}

			// false keeps the action running for another frame.
			return false;
		}
	}
}

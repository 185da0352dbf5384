/*
 * Loads an active skill's master record from a binary stream on top of the shared skill fields. It
 * then answers which characters the skill may target and which multi-hit record it uses. read must
 * run before isTarget or getMasterMultiHit, because both rely on the arrays and ids it fills.
 * Target kinds form a list of codes, and a character matches if any one code fits it.
 */
using java.io;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.effect;

namespace com.garnorex.ellicia.master.skill
{
	public class MasterActiveSkill : MasterSkill
	{
		public MasterActiveSkill()
		{
			isPassive = false;
		}

		public override void read(DataInputStream dis)
		{
			base.read(dis);
			buffId = dis.readInt();
			buffAddOdds = dis.readByte();
			// Only a byte of 1 gives true; any other value gives false.
			isMagical = 1 == dis.readByte();
			costSp = dis.readInt();
			range = dis.readFloat();
			delay = dis.readInt();
			castingId = dis.readInt();
			castingTime = dis.readInt();
			motionType = dis.readByte();
			motionIndex = dis.readInt();
			motionTime = dis.readInt();
			deadMotionWait = dis.readByte();
			multiHitId = dis.readInt();
			// Summon skills carry two extra shorts and other types omit them, so the type read by
			// the base class decides the stream layout from here on.
			if (type == MasterSkill.TYPE_SUMMON)
			{
				summonedMonsterId = dis.readShort();
				summonedMonsterTime = dis.readShort();
			}
			// Each list is length-prefixed: the effect count is a single byte, while the target
			// and cost counts are ints.
			effects = new SkillEffect[dis.readByte()];
			for (int i = 0; i < effects.Length; i++)
			{
				effects[i] = new SkillEffect();
				effects[i].create(dis);
			}
			targetTypes = new sbyte[dis.readInt()];
			for (int j = 0; j < targetTypes.Length; j++)
			{
				targetTypes[j] = dis.readByte();
			}
			costItems = new CostItem[dis.readInt()];
			for (int k = 0; k < costItems.Length; k++)
			{
				costItems[k] = new CostItem();
				costItems[k].read(dis);
			}
		}

		public MasterMultiHit getMasterMultiHit()
		{
			// Ids are 1-based: 0 means no multi-hit, and id n maps to index n-1, so id 3 reads
			// index 2.
			if (multiHitId != 0)
			{
				return MasterData.MASTER_MULTI_HITS[multiHitId - 1];
			}
			return null;
		}

		/// <summary>
		/// Checks each target code in turn and returns true on the first match, so an empty list
		/// matches nothing.
		/// </summary>
		public bool isTarget(CharacterBase target)
		{
			for (int i = 0; i < targetTypes.Length; i++)
			{
				// Each code tests a different property: a player is type 1, an NPC is type 3, a
				// main player is subType 1, a monster is any enemy and another player is any
				// non-enemy.
				if (TARGET_TYPE_PLAYER == targetTypes[i])
				{
					if (1 == target.type)
					{
						return true;
					}
					continue;
				}
				if (TARGET_TYPE_MONSTER == targetTypes[i])
				{
					if (target.isEnemy())
					{
						return true;
					}
					continue;
				}
				if (TARGET_TYPE_NPC == targetTypes[i])
				{
					if (3 == target.type)
					{
						return true;
					}
					continue;
				}
				if (TARGET_TYPE_MAIN_PLAYER == targetTypes[i])
				{
					if (1 == target.subType)
					{
						return true;
					}
					continue;
				}
				if (TARGET_TYPE_OTHER_PLAYER == targetTypes[i])
				{
					if (!target.isEnemy())
					{
						return true;
					}
					continue;
				}
				// A minion code that does not match falls through to the next code, the same as
				// the continue branches above.
				if (TARGET_TYPE_MINION == targetTypes[i] && target.isMySummonedMonster())
				{
					return true;
				}
			}
			return false;
		}

		public static sbyte NORMAL_MOTION = 1;
		public static sbyte WEAPON_MOTION = 2;
		public static sbyte MAGIC_MOTION = 3;
		public static sbyte TARGET_TYPE_PLAYER = 1;
		public static sbyte TARGET_TYPE_MONSTER = 2;
		public static sbyte TARGET_TYPE_NPC = 3;
		public static sbyte TARGET_TYPE_MAIN_PLAYER = 4;
		public static sbyte TARGET_TYPE_OTHER_PLAYER = 5;
		public static sbyte TARGET_TYPE_MINION = 6;

		public sbyte[] targetTypes;

		public bool isMagical;

		public float range;

		public int costSp;

		public CostItem[] costItems;

		public int delay;

		public int castingId;

		public int castingTime;

		public sbyte motionType;

		public int motionIndex;

		public int motionTime;

		public sbyte deadMotionWait;

		public SkillEffect[] effects;

		public int buffId;

		public sbyte buffAddOdds;

		public int multiHitId;

		public int summonedMonsterId;

		public int summonedMonsterTime;
	}
}

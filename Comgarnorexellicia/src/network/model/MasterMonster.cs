/*
 * Reads one monster or NPC master record from a data stream into public fields. monsterFlag
 * selects the variant. With it, level is a short, and a minion block plus two attack scores follow
 * attackRange. Without it, level is a single byte and both of those are absent. Status blocks, hit
 * effects and the motion table are read by their own classes in a fixed order, so any change here
 * must match the stream layout byte for byte.
 */
using System;
using java.io;
using com.garnorex.ellicia;
using com.garnorex.ellicia.character.motion;
using com.garnorex.ellicia.character.status;
using com.garnorex.ellicia.effect;
namespace com.garnorex.ellicia.network.model
{
	public class MasterMonster
	{
		/// <summary>
		/// Exists only for monster records whose flag byte is nonzero. skillId, skillProbability
		/// and skillHPRate are parallel arrays of length skillNum.
		/// </summary>
		public class MinionAdditionalData
		{
			public int damageReceiveRate;

			public int skillNum;

			public int[] skillId;

			public int[] skillProbability;

			public int[] skillHPRate;
		}

		public static sbyte ACTIVE_TYPE_NON = 0;

		public static sbyte ACTIVE_TYPE_NORMAL = 1;

		public static sbyte ACTIVE_TYPE_BOSS = 2;

		public static sbyte ACTIVE_TYPE_UPPER_TEN = 3;

		public int id;

		public string name;

		public int raceId;

		public sbyte sex;

		public int level;

		public int hp;

		public int sp;

		public BaseStatus baseStatus;

		public BattleStatus battleStatus;

		public int attributeId;

		public int jobId;

		public float scale;

		public float radius;

		public float fieldMoveSpeed;

		public float battleMoveSpeed;

		public int equipmentId;

		public int sizeType;

		public sbyte activeType;

		public float activeRange;

		public float attackRange;

		public int firstAttackScore;

		public int lastAttackScore;

		public string scriptFile;

		public MasterHitEffect[] hitEffects;

		public Integer[] mbacIds;

		public Integer[] textureIds;

		public Integer mtraId;

		public Integer traceId;

		public int deadMotionWait;

		public MasterMonster.MinionAdditionalData minionAdditionalData;

		public MonsterNPCMotionTable motionTable;

		public void read(DataInputStream dis, bool monsterFlag)
		{
			this.id = dis.readInt();
			this.name = dis.readUTF();
			this.raceId = dis.readInt();
			this.sex = dis.readByte();
			if (monsterFlag)
			{
				this.level = dis.readShort();
			}
			else
			{
				this.level = dis.readByte();
			}
			this.hp = dis.readInt();
			this.sp = dis.readInt();
			this.baseStatus = new BaseStatus(BaseStatus.TYPE_ADD);
			this.baseStatus.read(dis);
			this.attributeId = dis.readInt();
			this.jobId = dis.readInt();
			this.scale = dis.readFloat();
			this.radius = dis.readFloat();
			this.fieldMoveSpeed = dis.readFloat();
			this.battleMoveSpeed = dis.readFloat();
			this.equipmentId = dis.readInt();
			this.battleStatus = new BattleStatus(BattleStatus.TYPE_ADD);
			this.battleStatus.read(dis);
			this.sizeType = dis.readByte();
			this.activeType = dis.readByte();
			this.activeRange = dis.readFloat();
			this.attackRange = dis.readFloat();
			if (monsterFlag)
			{
				if (dis.readByte() != 0)
				{
					this.minionAdditionalData = new MasterMonster.MinionAdditionalData();
					// damageReceiveRate takes the sp value already read above, not a separate
					// value from the stream.
					this.minionAdditionalData.damageReceiveRate = this.sp;
					// Counts read with readByte are signed, so a count above 127 comes out
					// negative and the array allocation throws; the hit effect count below is read
					// the same way.
					int num = dis.readByte();
					this.minionAdditionalData.skillNum = num;
					this.minionAdditionalData.skillId = new int[num];
					this.minionAdditionalData.skillProbability = new int[num];
					this.minionAdditionalData.skillHPRate = new int[num];
					for (int i = 0; i < num; i++)
					{
						this.minionAdditionalData.skillId[i] = dis.readInt();
						this.minionAdditionalData.skillProbability[i] = dis.readInt();
						this.minionAdditionalData.skillHPRate[i] = dis.readByte();
					}
				}
				this.firstAttackScore = dis.readInt();
				this.lastAttackScore = dis.readInt();
				// Nonzero attack scores only trigger trace output; the values are kept either way.
				if (this.firstAttackScore != 0 || this.lastAttackScore != 0)
				{
					Tools.trace("the monstr has firstattack score or lastattackscore");
					Tools.trace(string.Concat(new string[]
					{
						"the monster id:",
						this.id.ToString(),
						" lv=",
						this.level.ToString(),
						" name:",
						this.name
					}));
					Tools.trace("firstAttackScore=" + this.firstAttackScore.ToString());
					Tools.trace("lastAttackScore=" + this.lastAttackScore.ToString());
				}
			}
			this.scriptFile = dis.readUTF();
			// An empty script name is stored as null, so callers test for null rather than for an
			// empty string.
			if ("".Equals(this.scriptFile))
			{
				this.scriptFile = null;
			}
			this.deadMotionWait = dis.readByte();
			this.hitEffects = new MasterHitEffect[(dis.readByte())];
			for (int j = 0; j < this.hitEffects.Length; j++)
			{
				this.hitEffects[j] = new MasterHitEffect();
				this.hitEffects[j].read(dis);
			}
			// Model and texture id counts are full ints, unlike the byte-sized hit effect count.
			this.mbacIds = new Integer[dis.readInt()];
			for (int k = 0; k < this.mbacIds.Length; k++)
			{
				this.mbacIds[k] = new Integer(dis.readInt());
			}
			this.textureIds = new Integer[dis.readInt()];
			for (int l = 0; l < this.textureIds.Length; l++)
			{
				this.textureIds[l] = new Integer(dis.readInt());
			}
			this.mtraId = new Integer(dis.readInt());
			this.traceId = new Integer(dis.readInt());
			this.motionTable = new MonsterNPCMotionTable();
			this.motionTable.create(dis);
		}
	}
}

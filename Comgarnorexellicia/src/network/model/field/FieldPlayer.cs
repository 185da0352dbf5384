/*
 * Reads another player's visible state from a stream: identity, stats, appearance, optional guild
 * data and equipment and avatar models. These are followed by the queued footstep, action and
 * emotion logs and any summoned minions. Players chain through next. While reading, it adds the
 * byte counts of the status part and of the log-and-minion part to two counters on Global.
 */
using com.garnorex.ellicia;
using com.garnorex.ellicia.character.log;
using com.garnorex.ellicia.fieldwork;
using com.garnorex.ellicia.master.item;
using java.io;
namespace com.garnorex.ellicia.network.model.field
{
	public class FieldPlayer
	{
		public string playerId;

		public string name;

		public int level;

		public int hp;

		public int maxHp;

		public float moveSpeedScale;

		public int buffGroup;

		public sbyte condition;

		public sbyte sex;

		public int hairId;

		public int hairColorId;

		public int faceId;

		public int mountId;

		public bool isParty;

		public bool isGuild;

		public MasterEquipment[] equipMasters;

		public MasterEquipment[] avatarMasters;

		public Footstep footstep;

		public ActionLog actionLog;

		public EmotionLog emotionLog;

		public int addHp;

		public string guildName;

		public int positionInGuild;

		public int guildIcon;

		public FieldPlayer next;

		public FieldPlayerMinion[] minion;

		public FieldPlayer()
		{
			this.next = null;
			this.footstep = null;
			this.actionLog = null;
		}

		public void read(DataInputStream dis, bool guildExtentionFlag)
		{
			// getIndex marks the stream position so the bytes consumed by the status section can
			// be measured below.
			int index = dis.getIndex();
			this.playerId = dis.readUTF();
			this.name = dis.readUTF();
			this.level = dis.readUnsignedShort();
			this.hp = dis.readInt();
			this.maxHp = dis.readInt();
			this.moveSpeedScale = dis.readFloat();
			this.buffGroup = dis.readUnsignedShort();
			this.condition = dis.readByte();
			this.sex = dis.readByte();
			this.hairId = dis.readInt();
			this.hairColorId = dis.readInt();
			this.faceId = dis.readInt();
			this.mountId = dis.readInt();
			this.isParty = (1 == dis.readByte());
			this.isGuild = (1 == dis.readByte());
			// guildExtentionFlag must match the stream: when it is false, no guild bytes are read
			// and the guild fields are reset.
			if (guildExtentionFlag)
			{
				this.guildName = dis.readUTF();
				this.positionInGuild = dis.readByte();
				this.guildIcon = dis.readByte();
			}
			else
			{
				this.guildName = null;
				this.positionInGuild = 0;
				this.guildIcon = 0;
			}
			// Counts are unsigned bytes, 0 to 255. Each entry is built from the stream by
			// MasterEquipment.createInstanceModel using this player's sex.
			this.equipMasters = new MasterEquipment[dis.readUnsignedByte()];
			for (int i = 0; i < this.equipMasters.Length; i++)
			{
				this.equipMasters[i] = MasterEquipment.createInstanceModel(this.sex, dis);
			}
			this.avatarMasters = new MasterEquipment[dis.readUnsignedByte()];
			for (int j = 0; j < this.avatarMasters.Length; j++)
			{
				this.avatarMasters[j] = MasterEquipment.createInstanceModel(this.sex, dis);
			}
			Global.mPlayerProtocolStatusBytes += dis.getIndex() - index;
			index = dis.getIndex();
			// Player logs land in this object's fields through ref, so a head is replaced only for
			// record kinds the stream contains.
			FieldPlayer.readActionLog(dis, ref this.footstep, ref this.actionLog, ref this.emotionLog, ref this.addHp);
			int num = dis.readByte();
			// The minion count is a signed byte; zero or a negative value leaves minion null.
			if (num >= 1)
			{
				this.minion = new FieldPlayerMinion[num];
				for (int k = 0; k < num; k++)
				{
					this.minion[k] = new FieldPlayerMinion();
					this.minion[k].index = dis.readByte();
					this.minion[k].monsterId = dis.readInt();
					this.minion[k].condition = dis.readByte();
					// A fresh Footstep and EmotionLog are passed in. The footstep is replaced by
					// the first footstep record if there is one, and the minion's emotion log and
					// HP change are dropped after the call.
					Footstep footstep = new Footstep();
					EmotionLog emotionLog = new EmotionLog();
					int num2 = 0;
					FieldPlayer.readActionLog(dis, ref footstep, ref this.minion[k].actionLog, ref emotionLog, ref num2);
					if (footstep.x == 0f && footstep.y == 0f && footstep.z == 0f)
					{
						Tools.trace("otherMinion footstep x,y,z all zero");
					}
					// Position and heading come from the head of the footstep list, which is the
					// first footstep record. When the stream has none, they come from the fresh
					// Footstep passed in.
					this.minion[k].x = footstep.x;
					this.minion[k].y = footstep.y;
					this.minion[k].z = footstep.z;
					this.minion[k].degree = footstep.degree;
					bool isWarp = footstep.isWarp;
					if (isWarp)
					{
						Tools.trace("opcminion warpFlag is true");
					}
					Tools.trace("information of summoned monster is received");
					Tools.trace(string.Concat(new string[]
					{
						"id=",
						this.minion[k].monsterId.ToString(),
						" x=",
						((int)this.minion[k].x).ToString(),
						" y=",
						((int)this.minion[k].y).ToString(),
						" z=",
						((int)this.minion[k].z).ToString()
					}));
				}
			}
			else
			{
				this.minion = null;
			}
			Global.mPlayerProtocolActionLogBytes += dis.getIndex() - index;
		}

		/// <summary>
		/// Uses the same tagged format as the FieldCharacter log reader: a count, then records
		/// tagged 1 footstep, 2 action, 3 emotion, or 4 an HP change summed into argAddHp, which
		/// starts at 0.
		/// </summary>
		private static void readActionLog(DataInputStream dis, ref Footstep argFootstep, ref ActionLog argActionLog, ref EmotionLog argEmotionLog, ref int argAddHp)
		{
			int num = dis.readInt();
			Footstep footstep = null;
			ActionLog actionLog = null;
			EmotionLog emotionLog = null;
			argAddHp = 0;
			if (num == 0)
			{
				Tools.trace("actionCount=0");
			}
			for (int i = 0; i < num; i++)
			{
				sbyte b = dis.readByte();
				if (1 == b)
				{
					Footstep footstep2 = new Footstep();
					footstep2.create(dis);
					if (footstep == null)
					{
						argFootstep = footstep2;
					}
					else
					{
						footstep.next = footstep2;
					}
					footstep = footstep2;
				}
				else if (2 == b)
				{
					ActionLog actionLog2 = new ActionLog();
					actionLog2.create(dis);
					if (actionLog == null)
					{
						argActionLog = actionLog2;
					}
					else
					{
						actionLog.next = actionLog2;
					}
					actionLog = actionLog2;
				}
				else if (3 == b)
				{
					EmotionLog emotionLog2 = new EmotionLog();
					emotionLog2.read(dis);
					if (emotionLog == null)
					{
						argEmotionLog = emotionLog2;
					}
					else
					{
						emotionLog.next = emotionLog2;
					}
					emotionLog = emotionLog2;
				}
				else if (4 == b)
				{
					argAddHp += dis.readInt();
				}
			}
		}
	}
}

/*
 * Reads an NPC, a monster or an already-known character from a data stream. It collects the
 * character's queued footsteps, actions and emotions as three singly linked lists, plus a summed
 * HP change, and instances chain to one another through next. createMonster and createNPC share
 * one reader that differs only in the optional crystal gauge block. createExist reads just the
 * master id and the log.
 */
using System;
using java.io;
using com.garnorex.ellicia;
using com.garnorex.ellicia.character.log;
using com.garnorex.ellicia.fieldwork;
namespace com.garnorex.ellicia.network.model.field
{
	public class FieldCharacter
	{
		public const int TYPE_NPC = 0;

		public const int TYPE_MONSTER = 1;

		public const int TYPE_OTHER_MINION = 2;

		public string id;

		public int masterId;

		public Footstep footstep;

		public ActionLog actionLog;

		public EmotionLog emotionLog;

		public int hp;

		public int maxHp;

		public int atk;

		public int def;

		public int mdef;

		public int hit;

		public int avoid;

		public float moveSpeedScale;

		public int buffGroup;

		public int addHp;

		public string targetId;

		public CrystalBalanceGauge crystalBalanceGauge;

		public string summonerId;

		public int type;

		public FieldCharacter next = null;

		public FieldCharacter()
		{
		}

		public void createMonster(DataInputStream dis)
		{
			this.create(dis, 1);
		}

		public void createNPC(DataInputStream dis)
		{
			this.create(dis, 0);
		}

		private void create(DataInputStream dis, int type)
		{
			bool flag = false;
			// Only type 1 reads the gauge block; type 0 and any other value leave flag false.
			switch (type)
			{
			case 0:
				flag = false;
				break;
			case 1:
				flag = true;
				break;
			}
			this.type = type;
			this.id = dis.readUTF();
			this.masterId = dis.readInt();
			this.hp = dis.readInt();
			this.maxHp = dis.readInt();
			this.atk = dis.readInt();
			this.def = dis.readInt();
			this.mdef = dis.readInt();
			this.hit = dis.readInt();
			this.avoid = dis.readInt();
			this.moveSpeedScale = dis.readFloat();
			this.buffGroup = dis.readUnsignedShort();
			this.targetId = dis.readUTF();
			// An empty target id is stored as null.
			if ("".Equals(this.targetId))
			{
				this.targetId = null;
			}
			if (flag)
			{
				// For monsters a presence byte comes first; zero means no gauge and no further
				// bytes.
				if (dis.readByte() != 0)
				{
					this.crystalBalanceGauge = new CrystalBalanceGauge();
					this.crystalBalanceGauge.eachTeamPercentage[0] = dis.readInt();
					this.crystalBalanceGauge.eachTeamPercentage[1] = dis.readInt();
					Tools.trace("crystal gauge");
					Tools.trace("this.crystalGauge[0]=" + this.crystalBalanceGauge.eachTeamPercentage[0].ToString());
					Tools.trace("this.crystalGauge[1]=" + this.crystalBalanceGauge.eachTeamPercentage[1].ToString());
					Tools.trace("------------------");
				}
				else
				{
					this.crystalBalanceGauge = null;
				}
			}
			else
			{
				this.crystalBalanceGauge = null;
			}
			this.summonerId = null;
			this.createActionLog(dis);
		}

		public void createExist(DataInputStream dis)
		{
			// Other stats keep their previous values; only masterId, addHp and the log lists are
			// refreshed.
			this.masterId = dis.readInt();
			this.createActionLog(dis);
		}

		private void createActionLog(DataInputStream dis)
		{
			// The stream gives a record count, then each record starts with a tag: 1 footstep, 2
			// action, 3 emotion, or 4 an int added to addHp. For example, two tag-4 records of 10
			// and -3 give addHp 7. Any other tag consumes only the tag byte.
			int num = dis.readInt();
			Footstep footstep = null;
			ActionLog actionLog = null;
			EmotionLog emotionLog = null;
			this.addHp = 0;
			for (int i = 0; i < num; i++)
			{
				sbyte b = dis.readByte();
				if (1 == b)
				{
					Footstep footstep2 = new Footstep();
					footstep2.create(dis);
					// Records are appended at a tail pointer, so each list keeps stream order. A
					// list head is replaced only when the stream has a record of that kind;
					// otherwise the previous head stays.
					if (footstep == null)
					{
						this.footstep = footstep2;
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
						this.actionLog = actionLog2;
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
						this.emotionLog = emotionLog2;
					}
					else
					{
						emotionLog.next = emotionLog2;
					}
					emotionLog = emotionLog2;
				}
				else if (4 == b)
				{
					this.addHp += dis.readInt();
				}
			}
		}
	}
}

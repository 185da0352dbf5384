/*
 * Holds one party member's state as received from the server. read parses it from a stream, set
 * copies it from another instance during Party.merge, and getMstJob looks up the job master entry.
 * HP, SP and the buff group are present only when isSamePlace is true; otherwise they keep their
 * earlier values.
 */
using java.io;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.character.status;
using com.garnorex.ellicia.job;
using com.garnorex.ellicia.master;
namespace com
{
	namespace garnorex
	{
		namespace ellicia
		{
			namespace party
			{
				using OtherPlayerCharacter = com.garnorex.ellicia.character.OtherPlayerCharacter;
				using ChangeStatus = com.garnorex.ellicia.character.status.ChangeStatus;
				using MasterJob = com.garnorex.ellicia.job.MasterJob;
				using MasterData = com.garnorex.ellicia.master.MasterData;
				public class PartyMember
				{
					/// <summary>
					/// Level type codes compared with levelType; Party checks
					/// LEVEL_TYPE_SYNCHRONIZE.
					/// </summary>
					public static readonly sbyte LEVEL_TYPE_NOMARL = 1;

					public static readonly sbyte LEVEL_TYPE_JOB = 2;

					public static readonly sbyte LEVEL_TYPE_SYNCHRONIZE = 3;

					/// <summary>
					/// Role codes for type, where TYPE_LEADER marks the party leader.
					/// </summary>
					public static readonly sbyte TYPE_NORMAL = 1;

					public static readonly sbyte TYPE_LEADER = 2;

					public string id;

					public string name;

					public short level;

					public sbyte levelType;

					public int mstJobId;

					public short jobLevel;

					public sbyte type;

					public bool isSynchronize;

					public bool isSamePlace;

					public int maxHp;

					public int hp;

					public int maxSp;

					public int sp;

					public int buffGroup;

					public com.garnorex.ellicia.character.status.ChangeStatus changeStatus;

					public com.garnorex.ellicia.character.OtherPlayerCharacter character;

					public PartyMember()
					{
						this.character = null;
					}

					public virtual void read(java.io.DataInputStream dis)
					{
						id = dis.readUTF();
						name = dis.readUTF();
						level = dis.readShort();
						levelType = dis.readByte();
						mstJobId = dis.readInt();
						jobLevel = dis.readShort();
						type = dis.readByte();
						// Both flags arrive as single bytes, and only 1 counts as true.
						isSynchronize = 1 == dis.readByte();
						isSamePlace = 1 == dis.readByte();
						if (isSamePlace)
						{
							maxHp = dis.readInt();
							hp = dis.readInt();
							// hp is clamped into 0..maxHp: 120 with a maxHp of 100 becomes 100,
							// and -5 becomes 0. sp below gets the same treatment.
							if (0 > hp)
							{
								hp = 0;
							}
							else if (maxHp < hp)
							{
								hp = maxHp;
							}
							maxSp = dis.readInt();
							sp = dis.readInt();
							if (0 > sp)
							{
								sp = 0;
							}
							else if (maxSp < sp)
							{
								sp = maxSp;
							}
							// Read as an unsigned 16-bit value, from 0 to 65535.
							buffGroup = dis.readUnsignedShort();
						}
					}

					public virtual void set(com.garnorex.ellicia.party.PartyMember data)
					{
						id = data.id;
						name = data.name;
						level = data.level;
						levelType = data.levelType;
						mstJobId = data.mstJobId;
						jobLevel = data.jobLevel;
						type = data.type;
						isSynchronize = data.isSynchronize;
						isSamePlace = data.isSamePlace;
						// When the source is not in the same place, the previous HP, SP and buff
						// values stay as they were and changeStatus is not touched.
						if (isSamePlace)
						{
							maxHp = data.maxHp;
							hp = data.hp;
							maxSp = data.maxSp;
							sp = data.sp;
							buffGroup = data.buffGroup;
							if (null != changeStatus)
							{
								changeStatus.setGroup(buffGroup);
							}
						}
					}

					public virtual com.garnorex.ellicia.job.MasterJob getMstJob()
					{
						// Job ids are 1-based, so id 1 maps to MASTER_JOBS[0].
						return com.garnorex.ellicia.master.MasterData.MASTER_JOBS[mstJobId - 1];
					}

					public virtual void dispose()
					{
					}
				}
			}
		}
	}
}

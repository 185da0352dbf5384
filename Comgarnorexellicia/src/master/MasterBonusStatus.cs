/*
 * Decodes one bonus-status record from a binary stream, can produce a scaled copy of it, and
 * renders it as display lines. read takes an id and a count, then calls readInfo once per entry;
 * each entry's type code picks the field it fills. Flat bonuses go into three "add" status blocks
 * and multipliers into three "multi" blocks. Attribute, race and buff-resist bonuses go into five
 * int arrays that are created only when one of their codes first appears. create and getStrings
 * only read that state, so they give full results only after read has run.
 */
using System;

namespace com.garnorex.ellicia.master
{
	/// <summary>
	/// One record holds an id, six status blocks (add and multi for each of BaseStatus, Status and
	/// BattleStatus) and five optional per-id arrays. A null array means no entry of that group was
	/// read.
	/// </summary>
	public class MasterBonusStatus
	{
		/// <summary>
		/// Type codes for flat additions, matched against the unsigned code byte in readInfo. Codes
		/// 1 to 19 pick a field in addStatus, addBattleStatus or addBaseStatus.
		/// </summary>
		public static sbyte TYPE_ADD_HP = 1;

		public static sbyte TYPE_ADD_HPR = 2;

		public static sbyte TYPE_ADD_SP = 3;

		public static sbyte TYPE_ADD_SPR = 4;

		public static sbyte TYPE_ADD_STR = 5;

		public static sbyte TYPE_ADD_VIT = 6;

		public static sbyte TYPE_ADD_INT = 7;

		public static sbyte TYPE_ADD_AGI = 8;

		public static sbyte TYPE_ADD_DEX = 9;

		public static sbyte TYPE_ADD_LUK = 10;

		public static sbyte TYPE_ADD_ATK = 11;

		public static sbyte TYPE_ADD_MATK = 12;

		public static sbyte TYPE_ADD_DEF = 13;

		public static sbyte TYPE_ADD_MDEF = 14;

		public static sbyte TYPE_ADD_ASPD = 15;

		public static sbyte TYPE_ADD_SSPD = 16;

		public static sbyte TYPE_ADD_HIT = 17;

		public static sbyte TYPE_ADD_AVOID = 18;

		public static sbyte TYPE_ADD_CRI = 19;

		/// <summary>
		/// Type codes for multipliers, filling the matching field of multiStatus, multiBaseStatus
		/// or multiBattleStatus. getStrings reads these values against MULTI_BASE, not against
		/// zero.
		/// </summary>
		public static sbyte TYPE_MULTI_HP = 23;

		public static sbyte TYPE_MULTI_HPR = 24;

		public static sbyte TYPE_MULTI_SP = 25;

		public static sbyte TYPE_MULTI_SPR = 26;

		public static sbyte TYPE_MULTI_STR = 27;

		public static sbyte TYPE_MULTI_VIT = 28;

		public static sbyte TYPE_MULTI_INT = 29;

		public static sbyte TYPE_MULTI_AGI = 30;

		public static sbyte TYPE_MULTI_DEX = 31;

		public static sbyte TYPE_MULTI_LUK = 32;

		public static sbyte TYPE_MULTI_ATK = 33;

		public static sbyte TYPE_MULTI_MATK = 34;

		public static sbyte TYPE_MULTI_DEF = 35;

		public static sbyte TYPE_MULTI_MDEF = 36;

		public static sbyte TYPE_MULTI_ASPD = 37;

		public static sbyte TYPE_MULTI_SSPD = 38;

		public static sbyte TYPE_MULTI_HIT = 39;

		public static sbyte TYPE_MULTI_AVOID = 40;

		public static sbyte TYPE_MULTI_CRI = 41;

		public static sbyte TYPE_MULTI_MOVE_SPEED = 42;

		/// <summary>
		/// Flat fishing bonus. readInfo checks it inside the add chain, even though its number
		/// comes after the multiplier codes.
		/// </summary>
		public static sbyte TYPE_ADD_FISHING = 47;

		/// <summary>
		/// Attribute codes. readInfo maps each one to a MasterAttribute id and stores the value at
		/// index id - 1 of attrAtks (codes 48 to 55) or attrDefs (codes 56 to 63).
		/// </summary>
		public static sbyte TYPE_ATTR_LIGHT_ATK = 48;

		public static sbyte TYPE_ATTR_DARK_ATK = 49;

		public static sbyte TYPE_ATTR_FIRE_ATK = 50;

		public static sbyte TYPE_ATTR_WATER_ATK = 51;

		public static sbyte TYPE_ATTR_WIND_ATK = 52;

		public static sbyte TYPE_ATTR_SOIL_ATK = 53;

		public static sbyte TYPE_ATTR_NON_ATK = 54;

		public static sbyte TYPE_ATTR_GHOST_ATK = 55;

		public static sbyte TYPE_ATTR_LIGHT_DEF = 56;

		public static sbyte TYPE_ATTR_DARK_DEF = 57;

		public static sbyte TYPE_ATTR_FIRE_DEF = 58;

		public static sbyte TYPE_ATTR_WATER_DEF = 59;

		public static sbyte TYPE_ATTR_WIND_DEF = 60;

		public static sbyte TYPE_ATTR_SOIL_DEF = 61;

		public static sbyte TYPE_ATTR_NON_DEF = 62;

		public static sbyte TYPE_ATTR_GHOST_DEF = 63;

		/// <summary>
		/// Race codes. Codes 64 to 74 map to MasterRace ids for raceAtks and codes 75 to 85 for
		/// raceDefs, each stored at index id - 1.
		/// </summary>
		public static sbyte TYPE_RACE_HUMAN_ATK = 64;

		public static sbyte TYPE_RACE_DEVIL_ATK = 65;

		public static sbyte TYPE_RACE_MAGIC_CREATURE_ATK = 66;

		public static sbyte TYPE_RACE_ZOMBIE_ATK = 67;

		public static sbyte TYPE_RACE_DRAGON_ATK = 68;

		public static sbyte TYPE_RACE_FISH_ATK = 69;

		public static sbyte TYPE_RACE_INSECT_ATK = 70;

		public static sbyte TYPE_RACE_PLANT_ATK = 71;

		public static sbyte TYPE_RACE_ANIMAL_ATK = 72;

		public static sbyte TYPE_RACE_SLIME_ATK = 73;

		public static sbyte TYPE_RACE_BIRD_ATK = 74;

		public static sbyte TYPE_RACE_HUMAN_DEF = 75;

		public static sbyte TYPE_RACE_DEVIL_DEF = 76;

		public static sbyte TYPE_RACE_MAGIC_CREATURE_DEF = 77;

		public static sbyte TYPE_RACE_ZOMBIE_DEF = 78;

		public static sbyte TYPE_RACE_DRAGON_DEF = 79;

		public static sbyte TYPE_RACE_FISH_DEF = 80;

		public static sbyte TYPE_RACE_INSECT_DEF = 81;

		public static sbyte TYPE_RACE_PLANT_DEF = 82;

		public static sbyte TYPE_RACE_ANIMAL_DEF = 83;

		public static sbyte TYPE_RACE_SLIME_DEF = 84;

		public static sbyte TYPE_RACE_BIRD_DEF = 85;

		/// <summary>
		/// Resist codes 86 to 94. Each maps to a MasterBuff group id and is stored at index id - 1
		/// of buffResists.
		/// </summary>
		public static sbyte TYPE_BUFF_ICON_RED_RESIST = 86;

		public static sbyte TYPE_BUFF_ICON_BLUE_RESIST = 87;

		public static sbyte TYPE_BUFF_ICON_GRAY_RESIST = 88;

		public static sbyte TYPE_BUFF_ICON_WHITE_RESIST = 89;

		public static sbyte TYPE_BUFF_ICON_YELLOW_RESIST = 90;

		public static sbyte TYPE_BUFF_FOG_YELLOW_RESIST = 91;

		public static sbyte TYPE_BUFF_FOG_GRAY_RESIST = 92;

		public static sbyte TYPE_BUFF_FOG_GREEN_RESIST = 93;

		public static sbyte TYPE_BUFF_FOG_AQUA_RESIST = 94;

		/// <summary>
		/// Flat bonus stored in addBattleStatus.specialBuff. getStrings shows it last, as a
		/// percentage.
		/// </summary>
		public static sbyte TYPE_ADD_SPECIAL_BUFF = 95;

		/// <summary>
		/// Neutral value for add fields. getStrings writes no line for a field equal to 0.
		/// </summary>
		public static int ADD_BASE = 0;

		/// <summary>
		/// Neutral value for multi fields. getStrings writes a line only when a field differs from
		/// 1000, showing the signed difference from 1000 as a percentage.
		/// </summary>
		public static int MULTI_BASE = 1000;

		/// <summary>
		/// Builds all six status blocks, each with its add or multi type tag passed to the block
		/// constructor. The five arrays stay null until readInfo or create fills them.
		/// </summary>
		public MasterBonusStatus()
		{
			this.addBaseStatus = new com.garnorex.ellicia.character.status.BaseStatus(com.garnorex.ellicia.character.status.BaseStatus.TYPE_ADD);
			this.multiBaseStatus = new com.garnorex.ellicia.character.status.BaseStatus(com.garnorex.ellicia.character.status.BaseStatus.TYPE_MULTI);
			this.addStatus = new com.garnorex.ellicia.character.status.Status(com.garnorex.ellicia.character.status.Status.TYPE_ADD);
			this.multiStatus = new com.garnorex.ellicia.character.status.Status(com.garnorex.ellicia.character.status.Status.TYPE_MULTI);
			this.addBattleStatus = new com.garnorex.ellicia.character.status.BattleStatus(com.garnorex.ellicia.character.status.BattleStatus.TYPE_ADD);
			this.multiBattleStatus = new com.garnorex.ellicia.character.status.BattleStatus(com.garnorex.ellicia.character.status.BaseStatus.TYPE_MULTI);
		}

		/// <summary>
		/// Reads one record: a 4-byte id, then a one-byte entry count, then that many entries, each
		/// parsed by readInfo. The entries must follow directly in the stream, because readInfo
		/// takes its bytes from the same position.
		/// </summary>
		public void read(java.io.DataInputStream dis)
		{
			this.id = dis.readInt();
			// readByte is signed, so a count byte of 128 or more gives a negative num and the loop
			// below runs zero times. A count of 0 also reads no entries.
			int num = dis.readByte();
			// Entries apply in stream order. If a code appears twice, the later value overwrites
			// the earlier one, because each branch assigns and does not add.
			for (int i = 0; i < num; i++)
			{
				this.readInfo(dis);
			}
		}

		/// <summary>
		/// Parses one entry: an unsigned code byte, then a value whose width depends on the code.
		/// The flat branches are checked first, then the multiplier branches and special buff; any
		/// other code falls through to the table lookups below. A code matched by none of the
		/// tables reads no value bytes, so the stream must carry only the listed codes.
		/// </summary>
		public void readInfo(java.io.DataInputStream dis)
		{
			// readUnsignedByte gives 0 to 255. The sbyte constants are all positive, so each
			// comparison with an int works directly; for example a byte 0x05 gives 5 and matches
			// TYPE_ADD_STR.
			int num = dis.readUnsignedByte();
			if (TYPE_ADD_HP == num)
			{
				// Flat HP and SP go into the Status block. HPR, SPR and the combat stats go into
				// the BattleStatus block.
				this.addStatus.hp = dis.readShort();
			}
			else if (TYPE_ADD_HPR == num)
			{
				this.addBattleStatus.hpr = dis.readShort();
			}
			else if (TYPE_ADD_SP == num)
			{
				this.addStatus.sp = dis.readShort();
			}
			else if (TYPE_ADD_SPR == num)
			{
				this.addBattleStatus.spr = dis.readShort();
			}
			else if (TYPE_ADD_STR == num)
			{
				// Flat base stats (STR, VIT, INT, AGI, DEX, LUK) take one signed byte, so their
				// range is -128 to 127. Every other value in this method takes a two-byte short.
				this.addBaseStatus.str = dis.readByte();
			}
			else if (TYPE_ADD_VIT == num)
			{
				this.addBaseStatus.vit = dis.readByte();
			}
			else if (TYPE_ADD_INT == num)
			{
				this.addBaseStatus.inte = dis.readByte();
			}
			else if (TYPE_ADD_AGI == num)
			{
				this.addBaseStatus.agi = dis.readByte();
			}
			else if (TYPE_ADD_DEX == num)
			{
				this.addBaseStatus.dex = dis.readByte();
			}
			else if (TYPE_ADD_LUK == num)
			{
				this.addBaseStatus.luk = dis.readByte();
			}
			else if (TYPE_ADD_ATK == num)
			{
				this.addBattleStatus.atk = dis.readShort();
			}
			else if (TYPE_ADD_MATK == num)
			{
				this.addBattleStatus.matk = dis.readShort();
			}
			else if (TYPE_ADD_DEF == num)
			{
				this.addBattleStatus.def = dis.readShort();
			}
			else if (TYPE_ADD_MDEF == num)
			{
				this.addBattleStatus.mdef = dis.readShort();
			}
			else if (TYPE_ADD_ASPD == num)
			{
				this.addBattleStatus.aspd = dis.readShort();
			}
			else if (TYPE_ADD_SSPD == num)
			{
				this.addBattleStatus.sspd = dis.readShort();
			}
			else if (TYPE_ADD_HIT == num)
			{
				this.addBattleStatus.hit = dis.readShort();
			}
			else if (TYPE_ADD_AVOID == num)
			{
				this.addBattleStatus.avoid = dis.readShort();
			}
			else if (TYPE_ADD_CRI == num)
			{
				this.addBattleStatus.cri = dis.readShort();
			}
			else if (TYPE_ADD_FISHING == num)
			{
				// Fishing is grouped with the flat battle fields, although its code number sits
				// after the multiplier range.
				this.addBattleStatus.fishing = dis.readShort();
			}
			else if (TYPE_MULTI_HP == num)
			{
				// From here the multiplier codes write to the multi blocks. Each value is a short,
				// compared with MULTI_BASE at display time.
				this.multiStatus.hp = dis.readShort();
			}
			else if (TYPE_MULTI_HPR == num)
			{
				this.multiBattleStatus.hpr = dis.readShort();
			}
			else if (TYPE_MULTI_SP == num)
			{
				this.multiStatus.sp = dis.readShort();
			}
			else if (TYPE_MULTI_SPR == num)
			{
				this.multiBattleStatus.spr = dis.readShort();
			}
			else if (TYPE_MULTI_STR == num)
			{
				// Multiplier base stats are read as shorts, unlike their flat counterparts, so a
				// value such as 1100 fits.
				this.multiBaseStatus.str = dis.readShort();
			}
			else if (TYPE_MULTI_VIT == num)
			{
				this.multiBaseStatus.vit = dis.readShort();
			}
			else if (TYPE_MULTI_INT == num)
			{
				this.multiBaseStatus.inte = dis.readShort();
			}
			else if (TYPE_MULTI_AGI == num)
			{
				this.multiBaseStatus.agi = dis.readShort();
			}
			else if (TYPE_MULTI_DEX == num)
			{
				this.multiBaseStatus.dex = dis.readShort();
			}
			else if (TYPE_MULTI_LUK == num)
			{
				this.multiBaseStatus.luk = dis.readShort();
			}
			else if (TYPE_MULTI_ATK == num)
			{
				this.multiBattleStatus.atk = dis.readShort();
			}
			else if (TYPE_MULTI_MATK == num)
			{
				this.multiBattleStatus.matk = dis.readShort();
			}
			else if (TYPE_MULTI_DEF == num)
			{
				this.multiBattleStatus.def = dis.readShort();
			}
			else if (TYPE_MULTI_MDEF == num)
			{
				this.multiBattleStatus.mdef = dis.readShort();
			}
			else if (TYPE_MULTI_ASPD == num)
			{
				this.multiBattleStatus.aspd = dis.readShort();
			}
			else if (TYPE_MULTI_SSPD == num)
			{
				this.multiBattleStatus.sspd = dis.readShort();
			}
			else if (TYPE_MULTI_HIT == num)
			{
				this.multiBattleStatus.hit = dis.readShort();
			}
			else if (TYPE_MULTI_AVOID == num)
			{
				this.multiBattleStatus.avoid = dis.readShort();
			}
			else if (TYPE_MULTI_CRI == num)
			{
				this.multiBattleStatus.cri = dis.readShort();
			}
			else if (TYPE_MULTI_MOVE_SPEED == num)
			{
				// Move speed exists only as a multiplier. getStrings does not list it, and it does
				// not list fishing either.
				this.multiBattleStatus.moveSpeed = dis.readShort();
			}
			else if (TYPE_ADD_SPECIAL_BUFF == num)
			{
				// Special buff is checked after every multiplier code but before the table
				// lookups, so code 95 never reaches them.
				this.addBattleStatus.specialBuff = dis.readShort();
			}
			else
			{
				// num2 holds the target id for the table lookups and stays 0 while nothing
				// matches. Each group below runs only if the previous group left num2 at 0, so the
				// order of the groups decides nothing as long as their code ranges do not overlap.
				int num2 = 0;
				if (TYPE_ATTR_LIGHT_ATK == num)
				{
					num2 = MasterAttribute.ID_LIGHT;
				}
				else if (TYPE_ATTR_DARK_ATK == num)
				{
					num2 = MasterAttribute.ID_DARK;
				}
				else if (TYPE_ATTR_FIRE_ATK == num)
				{
					num2 = MasterAttribute.ID_FIRE;
				}
				else if (TYPE_ATTR_WATER_ATK == num)
				{
					num2 = MasterAttribute.ID_WATER;
				}
				else if (TYPE_ATTR_WIND_ATK == num)
				{
					num2 = MasterAttribute.ID_WIND;
				}
				else if (TYPE_ATTR_SOIL_ATK == num)
				{
					num2 = MasterAttribute.ID_SOIL;
				}
				else if (TYPE_ATTR_NON_ATK == num)
				{
					num2 = MasterAttribute.ID_NON;
				}
				else if (TYPE_ATTR_GHOST_ATK == num)
				{
					num2 = MasterAttribute.ID_GHOST;
				}
				// A nonzero num2 means the code was an attribute-attack code. The id is used
				// 1-based, hence the -1 on the index.
				if (num2 != 0)
				{
					// The array is created on first use with one slot per attribute id, and unset
					// slots stay 0. For example, code 50 maps to MasterAttribute.ID_FIRE, and the
					// short is stored at attrAtks[ID_FIRE - 1].
					if (this.attrAtks == null)
					{
						this.attrAtks = new global::System.Int32[MasterAttribute.ID_NUM];
					}
					this.attrAtks[num2 - 1] = dis.readShort();
				}
				else
				{
					if (TYPE_ATTR_LIGHT_DEF == num)
					{
						num2 = MasterAttribute.ID_LIGHT;
					}
					else if (TYPE_ATTR_DARK_DEF == num)
					{
						num2 = MasterAttribute.ID_DARK;
					}
					else if (TYPE_ATTR_FIRE_DEF == num)
					{
						num2 = MasterAttribute.ID_FIRE;
					}
					else if (TYPE_ATTR_WATER_DEF == num)
					{
						num2 = MasterAttribute.ID_WATER;
					}
					else if (TYPE_ATTR_WIND_DEF == num)
					{
						num2 = MasterAttribute.ID_WIND;
					}
					else if (TYPE_ATTR_SOIL_DEF == num)
					{
						num2 = MasterAttribute.ID_SOIL;
					}
					else if (TYPE_ATTR_NON_DEF == num)
					{
						num2 = MasterAttribute.ID_NON;
					}
					else if (TYPE_ATTR_GHOST_DEF == num)
					{
						num2 = MasterAttribute.ID_GHOST;
					}
					// Attribute-defense codes follow the same pattern into attrDefs: created
					// lazily with ID_NUM slots and indexed by id - 1.
					if (num2 != 0)
					{
						if (this.attrDefs == null)
						{
							this.attrDefs = new global::System.Int32[MasterAttribute.ID_NUM];
						}
						this.attrDefs[num2 - 1] = dis.readShort();
					}
					else
					{
						// Race-attack lookup. It runs only when the code matched neither attribute
						// group.
						if (TYPE_RACE_HUMAN_ATK == num)
						{
							num2 = MasterRace.ID_HUMAN;
						}
						else if (TYPE_RACE_DEVIL_ATK == num)
						{
							num2 = MasterRace.ID_DEVIL;
						}
						else if (TYPE_RACE_MAGIC_CREATURE_ATK == num)
						{
							num2 = MasterRace.ID_MAGIC_CREATURE;
						}
						else if (TYPE_RACE_ZOMBIE_ATK == num)
						{
							num2 = MasterRace.ID_ZOMBIE;
						}
						else if (TYPE_RACE_DRAGON_ATK == num)
						{
							num2 = MasterRace.ID_DRAGON;
						}
						else if (TYPE_RACE_FISH_ATK == num)
						{
							num2 = MasterRace.ID_FISH;
						}
						else if (TYPE_RACE_INSECT_ATK == num)
						{
							num2 = MasterRace.ID_INSECT;
						}
						else if (TYPE_RACE_PLANT_ATK == num)
						{
							num2 = MasterRace.ID_PLANT;
						}
						else if (TYPE_RACE_ANIMAL_ATK == num)
						{
							num2 = MasterRace.ID_ANIMAL;
						}
						else if (TYPE_RACE_SLIME_ATK == num)
						{
							num2 = MasterRace.ID_SLIME;
						}
						else if (TYPE_RACE_BIRD_ATK == num)
						{
							num2 = MasterRace.ID_BIRD;
						}
						// raceAtks is sized MasterRace.ID_NUM, so every race id from 1 up to
						// ID_NUM must fit at index id - 1.
						if (num2 != 0)
						{
							if (this.raceAtks == null)
							{
								this.raceAtks = new global::System.Int32[MasterRace.ID_NUM];
							}
							this.raceAtks[num2 - 1] = dis.readShort();
						}
						else
						{
							if (TYPE_RACE_HUMAN_DEF == num)
							{
								num2 = MasterRace.ID_HUMAN;
							}
							else if (TYPE_RACE_DEVIL_DEF == num)
							{
								num2 = MasterRace.ID_DEVIL;
							}
							else if (TYPE_RACE_MAGIC_CREATURE_DEF == num)
							{
								num2 = MasterRace.ID_MAGIC_CREATURE;
							}
							else if (TYPE_RACE_ZOMBIE_DEF == num)
							{
								num2 = MasterRace.ID_ZOMBIE;
							}
							else if (TYPE_RACE_DRAGON_DEF == num)
							{
								num2 = MasterRace.ID_DRAGON;
							}
							else if (TYPE_RACE_FISH_DEF == num)
							{
								num2 = MasterRace.ID_FISH;
							}
							else if (TYPE_RACE_INSECT_DEF == num)
							{
								num2 = MasterRace.ID_INSECT;
							}
							else if (TYPE_RACE_PLANT_DEF == num)
							{
								num2 = MasterRace.ID_PLANT;
							}
							else if (TYPE_RACE_ANIMAL_DEF == num)
							{
								num2 = MasterRace.ID_ANIMAL;
							}
							else if (TYPE_RACE_SLIME_DEF == num)
							{
								num2 = MasterRace.ID_SLIME;
							}
							else if (TYPE_RACE_BIRD_DEF == num)
							{
								num2 = MasterRace.ID_BIRD;
							}
							// Race-defense values go into raceDefs with the same lazy creation and
							// indexing.
							if (num2 != 0)
							{
								if (this.raceDefs == null)
								{
									this.raceDefs = new global::System.Int32[MasterRace.ID_NUM];
								}
								this.raceDefs[num2 - 1] = dis.readShort();
							}
							else
							{
								// The last group maps resist codes to MasterBuff group ids. If
								// this also leaves num2 at 0, the entry is ignored and no value is
								// consumed.
								if (TYPE_BUFF_ICON_RED_RESIST == num)
								{
									num2 = MasterBuff.GROUP_ICON_RED;
								}
								else if (TYPE_BUFF_ICON_BLUE_RESIST == num)
								{
									num2 = MasterBuff.GROUP_ICON_BLUE;
								}
								else if (TYPE_BUFF_ICON_GRAY_RESIST == num)
								{
									num2 = MasterBuff.GROUP_ICON_GRAY;
								}
								else if (TYPE_BUFF_ICON_WHITE_RESIST == num)
								{
									num2 = MasterBuff.GROUP_ICON_WHITE;
								}
								else if (TYPE_BUFF_ICON_YELLOW_RESIST == num)
								{
									num2 = MasterBuff.GROUP_ICON_YELLOW;
								}
								else if (TYPE_BUFF_FOG_YELLOW_RESIST == num)
								{
									num2 = MasterBuff.GROUP_FOG_YELLOW;
								}
								else if (TYPE_BUFF_FOG_GRAY_RESIST == num)
								{
									num2 = MasterBuff.GROUP_FOG_GRAY;
								}
								else if (TYPE_BUFF_FOG_GREEN_RESIST == num)
								{
									num2 = MasterBuff.GROUP_FOG_GREEN;
								}
								else if (TYPE_BUFF_FOG_AQUA_RESIST == num)
								{
									num2 = MasterBuff.GROUP_FOG_AQUA;
								}
								if (num2 != 0)
								{
									if (this.buffResists == null)
									{
										this.buffResists = new global::System.Int32[MasterBuff.GROUP_NUM];
									}
									// buffResists is sized MasterBuff.GROUP_NUM. getStrings later
									// reads fixed slots of it by group id - 1.
									this.buffResists[num2 - 1] = dis.readShort();
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns a new record whose values are this record's values scaled by scale. This record
		/// is left unchanged. The id is not copied, so the result keeps the default id of 0.
		/// </summary>
		public MasterBonusStatus create(float scale)
		{
			MasterBonusStatus masterBonusStatus = new MasterBonusStatus();
			// Each block of the fresh instance first takes this record's values through set. The
			// multi calls below then scale only the copy.
			masterBonusStatus.addBaseStatus.set(this.addBaseStatus);
			masterBonusStatus.multiBaseStatus.set(this.multiBaseStatus);
			masterBonusStatus.addStatus.set(this.addStatus);
			masterBonusStatus.multiStatus.set(this.multiStatus);
			masterBonusStatus.addBattleStatus.set(this.addBattleStatus);
			masterBonusStatus.multiBattleStatus.set(this.multiBattleStatus);
			// All six blocks are scaled, the multiplier blocks included. How each field is rounded
			// is decided by the status classes' multi method.
			masterBonusStatus.addBaseStatus.multi(scale);
			masterBonusStatus.multiBaseStatus.multi(scale);
			masterBonusStatus.addStatus.multi(scale);
			masterBonusStatus.multiStatus.multi(scale);
			masterBonusStatus.addBattleStatus.multi(scale);
			masterBonusStatus.multiBattleStatus.multi(scale);
			// Null arrays stay null in the copy, so an absent group stays absent. Only arrays that
			// were read get a new array of the same length.
			if (this.attrAtks != null)
			{
				masterBonusStatus.attrAtks = new global::System.Int32[this.attrAtks.Length];
				for (int i = 0; i < masterBonusStatus.attrAtks.Length; i++)
				{
					// The cast truncates toward zero. For example, 15 * 0.5 = 7.5 becomes 7, and
					// -15 * 0.5 = -7.5 becomes -7.
					masterBonusStatus.attrAtks[i] = (int)(this.attrAtks[i] * scale);
				}
			}
			if (this.attrDefs != null)
			{
				masterBonusStatus.attrDefs = new global::System.Int32[this.attrDefs.Length];
				for (int j = 0; j < masterBonusStatus.attrDefs.Length; j++)
				{
					masterBonusStatus.attrDefs[j] = (int)(this.attrDefs[j] * scale);
				}
			}
			if (this.raceAtks != null)
			{
				masterBonusStatus.raceAtks = new global::System.Int32[this.raceAtks.Length];
				for (int k = 0; k < masterBonusStatus.raceAtks.Length; k++)
				{
					masterBonusStatus.raceAtks[k] = (int)(this.raceAtks[k] * scale);
				}
			}
			if (this.raceDefs != null)
			{
				masterBonusStatus.raceDefs = new global::System.Int32[this.raceDefs.Length];
				for (int l = 0; l < masterBonusStatus.raceDefs.Length; l++)
				{
					masterBonusStatus.raceDefs[l] = (int)(this.raceDefs[l] * scale);
				}
			}
			if (this.buffResists != null)
			{
				masterBonusStatus.buffResists = new global::System.Int32[this.buffResists.Length];
				for (int m = 0; m < masterBonusStatus.buffResists.Length; m++)
				{
					masterBonusStatus.buffResists[m] = (int)(this.buffResists[m] * scale);
				}
			}
			return masterBonusStatus;
		}

		/// <summary>
		/// Builds the display lines for this record in a fixed order: flat stats, then multipliers,
		/// then attribute attack and defense, race attack and defense, buff resists, and special
		/// buff. Values at their neutral value are skipped. Each line starts with U+30FB, the
		/// katakana middle dot, used as a bullet. Continuation lines start with two spaces.
		/// </summary>
		public string[] getStrings()
		{
			// The list collects the lines and is disposed before the method returns, so this
			// method both creates and releases it.
			BonusStringList bonusStringList = new BonusStringList();
			// A positive flat value is shown with an explicit "+". A negative one is shown as is,
			// because its own minus sign is printed. For example, hp 20 gives "HP +20" and hp -5
			// gives "HP -5".
			if (MasterBonusStatus.ADD_BASE != this.addStatus.hp)
			{
				if (0 < this.addStatus.hp)
				{
					bonusStringList.addData("\u30fbHP +" + this.addStatus.hp);
				}
				else if (0 > this.addStatus.hp)
				{
					bonusStringList.addData("\u30fbHP " + this.addStatus.hp);
				}
			}
			if (MasterBonusStatus.ADD_BASE != this.addStatus.sp)
			{
				if (0 < this.addStatus.sp)
				{
					bonusStringList.addData("\u30fbSP +" + this.addStatus.sp);
				}
				else if (0 > this.addStatus.sp)
				{
					bonusStringList.addData("\u30fbSP " + this.addStatus.sp);
				}
			}
			// The base stats are listed as STR, DEX, INT, VIT, AGI, LUK, which is not the order of
			// their type codes. Reordering these blocks changes the display order.
			if (MasterBonusStatus.ADD_BASE != this.addBaseStatus.str)
			{
				if (0 < this.addBaseStatus.str)
				{
					bonusStringList.addData("\u30fbSTR +" + this.addBaseStatus.str);
				}
				else if (0 > this.addBaseStatus.str)
				{
					bonusStringList.addData("\u30fbSTR " + this.addBaseStatus.str);
				}
			}
			if (MasterBonusStatus.ADD_BASE != this.addBaseStatus.dex)
			{
				if (0 < this.addBaseStatus.dex)
				{
					bonusStringList.addData("\u30fbDEX +" + this.addBaseStatus.dex);
				}
				else if (0 > this.addBaseStatus.dex)
				{
					bonusStringList.addData("\u30fbDEX " + this.addBaseStatus.dex);
				}
			}
			if (MasterBonusStatus.ADD_BASE != this.addBaseStatus.inte)
			{
				if (0 < this.addBaseStatus.inte)
				{
					bonusStringList.addData("\u30fbINT +" + this.addBaseStatus.inte);
				}
				else if (0 > this.addBaseStatus.inte)
				{
					bonusStringList.addData("\u30fbINT " + this.addBaseStatus.inte);
				}
			}
			if (MasterBonusStatus.ADD_BASE != this.addBaseStatus.vit)
			{
				if (0 < this.addBaseStatus.vit)
				{
					bonusStringList.addData("\u30fbVIT +" + this.addBaseStatus.vit);
				}
				else if (0 > this.addBaseStatus.vit)
				{
					bonusStringList.addData("\u30fbVIT " + this.addBaseStatus.vit);
				}
			}
			if (MasterBonusStatus.ADD_BASE != this.addBaseStatus.agi)
			{
				if (0 < this.addBaseStatus.agi)
				{
					bonusStringList.addData("\u30fbAGI +" + this.addBaseStatus.agi);
				}
				else if (0 > this.addBaseStatus.agi)
				{
					bonusStringList.addData("\u30fbAGI " + this.addBaseStatus.agi);
				}
			}
			if (MasterBonusStatus.ADD_BASE != this.addBaseStatus.luk)
			{
				if (0 < this.addBaseStatus.luk)
				{
					bonusStringList.addData("\u30fbLUK +" + this.addBaseStatus.luk);
				}
				else if (0 > this.addBaseStatus.luk)
				{
					bonusStringList.addData("\u30fbLUK " + this.addBaseStatus.luk);
				}
			}
			// The flat battle stats follow the base stats, from HPR through CRI.
			if (MasterBonusStatus.ADD_BASE != this.addBattleStatus.hpr)
			{
				if (0 < this.addBattleStatus.hpr)
				{
					bonusStringList.addData("\u30fbHPR +" + this.addBattleStatus.hpr);
				}
				else if (0 > this.addBattleStatus.hpr)
				{
					bonusStringList.addData("\u30fbHPR " + this.addBattleStatus.hpr);
				}
			}
			if (MasterBonusStatus.ADD_BASE != this.addBattleStatus.spr)
			{
				if (0 < this.addBattleStatus.spr)
				{
					bonusStringList.addData("\u30fbSPR +" + this.addBattleStatus.spr);
				}
				else if (0 > this.addBattleStatus.spr)
				{
					bonusStringList.addData("\u30fbSPR " + this.addBattleStatus.spr);
				}
			}
			if (MasterBonusStatus.ADD_BASE != this.addBattleStatus.atk)
			{
				if (0 < this.addBattleStatus.atk)
				{
					bonusStringList.addData("\u30fbATK +" + this.addBattleStatus.atk);
				}
				else if (0 > this.addBattleStatus.atk)
				{
					bonusStringList.addData("\u30fbATK " + this.addBattleStatus.atk);
				}
			}
			if (MasterBonusStatus.ADD_BASE != this.addBattleStatus.matk)
			{
				if (0 < this.addBattleStatus.matk)
				{
					bonusStringList.addData("\u30fbMATK +" + this.addBattleStatus.matk);
				}
				else if (0 > this.addBattleStatus.matk)
				{
					bonusStringList.addData("\u30fbMATK " + this.addBattleStatus.matk);
				}
			}
			if (MasterBonusStatus.ADD_BASE != this.addBattleStatus.def)
			{
				if (0 < this.addBattleStatus.def)
				{
					bonusStringList.addData("\u30fbDEF +" + this.addBattleStatus.def);
				}
				else if (0 > this.addBattleStatus.def)
				{
					bonusStringList.addData("\u30fbDEF " + this.addBattleStatus.def);
				}
			}
			if (MasterBonusStatus.ADD_BASE != this.addBattleStatus.mdef)
			{
				if (0 < this.addBattleStatus.mdef)
				{
					bonusStringList.addData("\u30fbMDEF +" + this.addBattleStatus.mdef);
				}
				else if (0 > this.addBattleStatus.mdef)
				{
					bonusStringList.addData("\u30fbMDEF " + this.addBattleStatus.mdef);
				}
			}
			if (MasterBonusStatus.ADD_BASE != this.addBattleStatus.aspd)
			{
				if (0 < this.addBattleStatus.aspd)
				{
					bonusStringList.addData("\u30fbASPD +" + this.addBattleStatus.aspd);
				}
				else if (0 > this.addBattleStatus.aspd)
				{
					bonusStringList.addData("\u30fbASPD " + this.addBattleStatus.aspd);
				}
			}
			if (MasterBonusStatus.ADD_BASE != this.addBattleStatus.sspd)
			{
				if (0 < this.addBattleStatus.sspd)
				{
					bonusStringList.addData("\u30fbSSPD +" + this.addBattleStatus.sspd);
				}
				else if (0 > this.addBattleStatus.sspd)
				{
					bonusStringList.addData("\u30fbSSPD " + this.addBattleStatus.sspd);
				}
			}
			if (MasterBonusStatus.ADD_BASE != this.addBattleStatus.hit)
			{
				if (0 < this.addBattleStatus.hit)
				{
					bonusStringList.addData("\u30fbHIT +" + this.addBattleStatus.hit);
				}
				else if (0 > this.addBattleStatus.hit)
				{
					bonusStringList.addData("\u30fbHIT " + this.addBattleStatus.hit);
				}
			}
			if (MasterBonusStatus.ADD_BASE != this.addBattleStatus.avoid)
			{
				if (0 < this.addBattleStatus.avoid)
				{
					bonusStringList.addData("\u30fbAVOID +" + this.addBattleStatus.avoid);
				}
				else if (0 > this.addBattleStatus.avoid)
				{
					bonusStringList.addData("\u30fbAVOID " + this.addBattleStatus.avoid);
				}
			}
			if (MasterBonusStatus.ADD_BASE != this.addBattleStatus.cri)
			{
				if (0 < this.addBattleStatus.cri)
				{
					bonusStringList.addData("\u30fbCRI +" + this.addBattleStatus.cri);
				}
				else if (0 > this.addBattleStatus.cri)
				{
					bonusStringList.addData("\u30fbCRI " + this.addBattleStatus.cri);
				}
			}
			// Multipliers are shown as an offset from 1000, always as a positive magnitude with an
			// explicit sign. For example, hp 1050 passes 50 to numFormatPeriod with a "+", and 950
			// passes 50 with a "-".
			if (MasterBonusStatus.MULTI_BASE != this.multiStatus.hp)
			{
				if (MasterBonusStatus.MULTI_BASE < this.multiStatus.hp)
				{
					// numFormatPeriod receives the difference and 1. The text it produces comes
					// from StringUtil, and "%" is appended after it.
					bonusStringList.addData("\u30fbHP +" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(this.multiStatus.hp - MasterBonusStatus.MULTI_BASE, 1) + "%");
				}
				else if (MasterBonusStatus.MULTI_BASE > this.multiStatus.hp)
				{
					bonusStringList.addData("\u30fbHP -" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(MasterBonusStatus.MULTI_BASE - this.multiStatus.hp, 1) + "%");
				}
			}
			if (MasterBonusStatus.MULTI_BASE != this.multiStatus.sp)
			{
				if (MasterBonusStatus.MULTI_BASE < this.multiStatus.sp)
				{
					bonusStringList.addData("\u30fbSP +" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(this.multiStatus.sp - MasterBonusStatus.MULTI_BASE, 1) + "%");
				}
				else if (MasterBonusStatus.MULTI_BASE > this.multiStatus.sp)
				{
					bonusStringList.addData("\u30fbSP -" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(MasterBonusStatus.MULTI_BASE - this.multiStatus.sp, 1) + "%");
				}
			}
			if (MasterBonusStatus.MULTI_BASE != this.multiBaseStatus.str)
			{
				if (MasterBonusStatus.MULTI_BASE < this.multiBaseStatus.str)
				{
					bonusStringList.addData("\u30fbSTR +" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(this.multiBaseStatus.str - MasterBonusStatus.MULTI_BASE, 1) + "%");
				}
				else if (MasterBonusStatus.MULTI_BASE > this.multiBaseStatus.str)
				{
					bonusStringList.addData("\u30fbSTR -" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(MasterBonusStatus.MULTI_BASE - this.multiBaseStatus.str, 1) + "%");
				}
			}
			if (MasterBonusStatus.MULTI_BASE != this.multiBaseStatus.dex)
			{
				if (MasterBonusStatus.MULTI_BASE < this.multiBaseStatus.dex)
				{
					bonusStringList.addData("\u30fbDEX +" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(this.multiBaseStatus.dex - MasterBonusStatus.MULTI_BASE, 1) + "%");
				}
				else if (MasterBonusStatus.MULTI_BASE > this.multiBaseStatus.dex)
				{
					bonusStringList.addData("\u30fbDEX -" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(MasterBonusStatus.MULTI_BASE - this.multiBaseStatus.dex, 1) + "%");
				}
			}
			if (MasterBonusStatus.MULTI_BASE != this.multiBaseStatus.inte)
			{
				if (MasterBonusStatus.MULTI_BASE < this.multiBaseStatus.inte)
				{
					bonusStringList.addData("\u30fbINT +" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(this.multiBaseStatus.inte - MasterBonusStatus.MULTI_BASE, 1) + "%");
				}
				else if (MasterBonusStatus.MULTI_BASE > this.multiBaseStatus.inte)
				{
					bonusStringList.addData("\u30fbINT -" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(MasterBonusStatus.MULTI_BASE - this.multiBaseStatus.inte, 1) + "%");
				}
			}
			if (MasterBonusStatus.MULTI_BASE != this.multiBaseStatus.vit)
			{
				if (MasterBonusStatus.MULTI_BASE < this.multiBaseStatus.vit)
				{
					bonusStringList.addData("\u30fbVIT +" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(this.multiBaseStatus.vit - MasterBonusStatus.MULTI_BASE, 1) + "%");
				}
				else if (MasterBonusStatus.MULTI_BASE > this.multiBaseStatus.vit)
				{
					bonusStringList.addData("\u30fbVIT -" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(MasterBonusStatus.MULTI_BASE - this.multiBaseStatus.vit, 1) + "%");
				}
			}
			if (MasterBonusStatus.MULTI_BASE != this.multiBaseStatus.agi)
			{
				if (MasterBonusStatus.MULTI_BASE < this.multiBaseStatus.agi)
				{
					bonusStringList.addData("\u30fbAGI +" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(this.multiBaseStatus.agi - MasterBonusStatus.MULTI_BASE, 1) + "%");
				}
				else if (MasterBonusStatus.MULTI_BASE > this.multiBaseStatus.agi)
				{
					bonusStringList.addData("\u30fbAGI -" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(MasterBonusStatus.MULTI_BASE - this.multiBaseStatus.agi, 1) + "%");
				}
			}
			if (MasterBonusStatus.MULTI_BASE != this.multiBaseStatus.luk)
			{
				if (MasterBonusStatus.MULTI_BASE < this.multiBaseStatus.luk)
				{
					bonusStringList.addData("\u30fbLUK +" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(this.multiBaseStatus.luk - MasterBonusStatus.MULTI_BASE, 1) + "%");
				}
				else if (MasterBonusStatus.MULTI_BASE > this.multiBaseStatus.luk)
				{
					bonusStringList.addData("\u30fbLUK -" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(MasterBonusStatus.MULTI_BASE - this.multiBaseStatus.luk, 1) + "%");
				}
			}
			if (MasterBonusStatus.MULTI_BASE != this.multiBattleStatus.hpr)
			{
				if (MasterBonusStatus.MULTI_BASE < this.multiBattleStatus.hpr)
				{
					bonusStringList.addData("\u30fbHPR +" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(this.multiBattleStatus.hpr - MasterBonusStatus.MULTI_BASE, 1) + "%");
				}
				else if (MasterBonusStatus.MULTI_BASE > this.multiBattleStatus.hpr)
				{
					bonusStringList.addData("\u30fbHPR -" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(MasterBonusStatus.MULTI_BASE - this.multiBattleStatus.hpr, 1) + "%");
				}
			}
			if (MasterBonusStatus.MULTI_BASE != this.multiBattleStatus.spr)
			{
				if (MasterBonusStatus.MULTI_BASE < this.multiBattleStatus.spr)
				{
					bonusStringList.addData("\u30fbSPR +" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(this.multiBattleStatus.spr - MasterBonusStatus.MULTI_BASE, 1) + "%");
				}
				else if (MasterBonusStatus.MULTI_BASE > this.multiBattleStatus.spr)
				{
					bonusStringList.addData("\u30fbSPR -" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(MasterBonusStatus.MULTI_BASE - this.multiBattleStatus.spr, 1) + "%");
				}
			}
			if (MasterBonusStatus.MULTI_BASE != this.multiBattleStatus.atk)
			{
				if (MasterBonusStatus.MULTI_BASE < this.multiBattleStatus.atk)
				{
					bonusStringList.addData("\u30fbATK +" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(this.multiBattleStatus.atk - MasterBonusStatus.MULTI_BASE, 1) + "%");
				}
				else if (MasterBonusStatus.MULTI_BASE > this.multiBattleStatus.atk)
				{
					bonusStringList.addData("\u30fbATK -" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(MasterBonusStatus.MULTI_BASE - this.multiBattleStatus.atk, 1) + "%");
				}
			}
			if (MasterBonusStatus.MULTI_BASE != this.multiBattleStatus.matk)
			{
				if (MasterBonusStatus.MULTI_BASE < this.multiBattleStatus.matk)
				{
					bonusStringList.addData("\u30fbMATK +" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(this.multiBattleStatus.matk - MasterBonusStatus.MULTI_BASE, 1) + "%");
				}
				else if (MasterBonusStatus.MULTI_BASE > this.multiBattleStatus.matk)
				{
					bonusStringList.addData("\u30fbMATK -" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(MasterBonusStatus.MULTI_BASE - this.multiBattleStatus.matk, 1) + "%");
				}
			}
			if (MasterBonusStatus.MULTI_BASE != this.multiBattleStatus.def)
			{
				if (MasterBonusStatus.MULTI_BASE < this.multiBattleStatus.def)
				{
					bonusStringList.addData("\u30fbDEF +" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(this.multiBattleStatus.def - MasterBonusStatus.MULTI_BASE, 1) + "%");
				}
				else if (MasterBonusStatus.MULTI_BASE > this.multiBattleStatus.def)
				{
					bonusStringList.addData("\u30fbDEF -" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(MasterBonusStatus.MULTI_BASE - this.multiBattleStatus.def, 1) + "%");
				}
			}
			if (MasterBonusStatus.MULTI_BASE != this.multiBattleStatus.mdef)
			{
				if (MasterBonusStatus.MULTI_BASE < this.multiBattleStatus.mdef)
				{
					bonusStringList.addData("\u30fbMDEF +" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(this.multiBattleStatus.mdef - MasterBonusStatus.MULTI_BASE, 1) + "%");
				}
				else if (MasterBonusStatus.MULTI_BASE > this.multiBattleStatus.mdef)
				{
					bonusStringList.addData("\u30fbMDEF -" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(MasterBonusStatus.MULTI_BASE - this.multiBattleStatus.mdef, 1) + "%");
				}
			}
			if (MasterBonusStatus.MULTI_BASE != this.multiBattleStatus.aspd)
			{
				if (MasterBonusStatus.MULTI_BASE < this.multiBattleStatus.aspd)
				{
					bonusStringList.addData("\u30fbASPD +" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(this.multiBattleStatus.aspd - MasterBonusStatus.MULTI_BASE, 1) + "%");
				}
				else if (MasterBonusStatus.MULTI_BASE > this.multiBattleStatus.aspd)
				{
					bonusStringList.addData("\u30fbASPD -" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(MasterBonusStatus.MULTI_BASE - this.multiBattleStatus.aspd, 1) + "%");
				}
			}
			if (MasterBonusStatus.MULTI_BASE != this.multiBattleStatus.sspd)
			{
				if (MasterBonusStatus.MULTI_BASE < this.multiBattleStatus.sspd)
				{
					bonusStringList.addData("\u30fbSSPD +" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(this.multiBattleStatus.sspd - MasterBonusStatus.MULTI_BASE, 1) + "%");
				}
				else if (MasterBonusStatus.MULTI_BASE > this.multiBattleStatus.sspd)
				{
					bonusStringList.addData("\u30fbSSPD -" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(MasterBonusStatus.MULTI_BASE - this.multiBattleStatus.sspd, 1) + "%");
				}
			}
			if (MasterBonusStatus.MULTI_BASE != this.multiBattleStatus.hit)
			{
				if (MasterBonusStatus.MULTI_BASE < this.multiBattleStatus.hit)
				{
					bonusStringList.addData("\u30fbHIT +" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(this.multiBattleStatus.hit - MasterBonusStatus.MULTI_BASE, 1) + "%");
				}
				else if (MasterBonusStatus.MULTI_BASE > this.multiBattleStatus.hit)
				{
					bonusStringList.addData("\u30fbHIT -" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(MasterBonusStatus.MULTI_BASE - this.multiBattleStatus.hit, 1) + "%");
				}
			}
			if (MasterBonusStatus.MULTI_BASE != this.multiBattleStatus.avoid)
			{
				if (MasterBonusStatus.MULTI_BASE < this.multiBattleStatus.avoid)
				{
					bonusStringList.addData("\u30fbAVOID +" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(this.multiBattleStatus.avoid - MasterBonusStatus.MULTI_BASE, 1) + "%");
				}
				else if (MasterBonusStatus.MULTI_BASE > this.multiBattleStatus.avoid)
				{
					bonusStringList.addData("\u30fbAVOID -" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(MasterBonusStatus.MULTI_BASE - this.multiBattleStatus.avoid, 1) + "%");
				}
			}
			if (MasterBonusStatus.MULTI_BASE != this.multiBattleStatus.cri)
			{
				if (MasterBonusStatus.MULTI_BASE < this.multiBattleStatus.cri)
				{
					bonusStringList.addData("\u30fbCRI +" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(this.multiBattleStatus.cri - MasterBonusStatus.MULTI_BASE, 1) + "%");
				}
				else if (MasterBonusStatus.MULTI_BASE > this.multiBattleStatus.cri)
				{
					bonusStringList.addData("\u30fbCRI -" + com.garnorex.ellicia.util.StringUtil.numFormatPeriod(MasterBonusStatus.MULTI_BASE - this.multiBattleStatus.cri, 1) + "%");
				}
			}
			// Each nonzero attribute-attack slot produces two lines: a header holding the
			// attribute name and a fixed suffix, then an indented value line. Index i reads
			// MASTER_ATTRIBUTES[i], so that list must be ordered so that entry i has id i + 1,
			// matching how readInfo stores by id - 1.
			if (this.attrAtks != null)
			{
				for (int i = 0; i < this.attrAtks.Length; i++)
				{
					if (0 != this.attrAtks[i])
					{
						bonusStringList.addData(string.Concat(new global::System.Object[]
						{
							"\u30fb",
							MasterData.MASTER_ATTRIBUTES[i].name,
							"属性ﾓﾝｽﾀｰへ"
						}));
						// A positive value gets an explicit "+". A negative value prints its own
						// minus sign.
						if (0 < this.attrAtks[i])
						{
							bonusStringList.addData("  与えるﾀﾞﾒｰｼﾞ +" + this.attrAtks[i] + "%");
						}
						else
						{
							bonusStringList.addData("  与えるﾀﾞﾒｰｼﾞ " + this.attrAtks[i] + "%");
						}
					}
				}
			}
			// Defense slots show the sign reversed. For example, attrDefs 10 is printed with
			// "-10%" and -10 is negated to give "+10%".
			if (this.attrDefs != null)
			{
				for (int i = 0; i < this.attrDefs.Length; i++)
				{
					if (0 != this.attrDefs[i])
					{
						bonusStringList.addData(string.Concat(new global::System.Object[]
						{
							"\u30fb",
							MasterData.MASTER_ATTRIBUTES[i].name,
							"属性ｽｷﾙ攻撃で"
						}));
						if (0 < this.attrDefs[i])
						{
							bonusStringList.addData("  受けるﾀﾞﾒｰｼﾞ -" + this.attrDefs[i] + "%");
						}
						else
						{
							bonusStringList.addData("  受けるﾀﾞﾒｰｼﾞ +" + -1 * this.attrDefs[i] + "%");
						}
					}
				}
			}
			// Race-attack lines use the same two-line layout. The name comes from MASTER_RACES[i],
			// which must also line up with race id i + 1.
			if (this.raceAtks != null)
			{
				for (int i = 0; i < this.raceAtks.Length; i++)
				{
					if (0 != this.raceAtks[i])
					{
						bonusStringList.addData("\u30fb" + MasterData.MASTER_RACES[i].name + "種族へ");
						if (0 < this.raceAtks[i])
						{
							bonusStringList.addData("  与えるﾀﾞﾒｰｼﾞ +" + this.raceAtks[i] + "%");
						}
						else
						{
							bonusStringList.addData("  与えるﾀﾞﾒｰｼﾞ " + this.raceAtks[i] + "%");
						}
					}
				}
			}
			// Race defense reverses the sign the same way as attribute defense. A stored 5 is
			// printed as "-5%".
			if (this.raceDefs != null)
			{
				for (int i = 0; i < this.raceDefs.Length; i++)
				{
					if (0 != this.raceDefs[i])
					{
						bonusStringList.addData("\u30fb" + MasterData.MASTER_RACES[i].name + "種族から");
						if (0 < this.raceDefs[i])
						{
							bonusStringList.addData("  受けるﾀﾞﾒｰｼﾞ -" + this.raceDefs[i] + "%");
						}
						else
						{
							bonusStringList.addData("  受けるﾀﾞﾒｰｼﾞ +" + -1 * this.raceDefs[i] + "%");
						}
					}
				}
			}
			// Resists are read from fixed slots, one per MasterBuff group constant, at group id -
			// 1. A group without a branch below would never be displayed.
			if (this.buffResists != null)
			{
				int num = this.buffResists[MasterBuff.GROUP_ICON_RED - 1];
				if (0 != num)
				{
					if (0 < num)
					{
						bonusStringList.addData("\u30fb毒,火傷耐性 +" + num + "%");
					}
					else
					{
						bonusStringList.addData("\u30fb毒,火傷耐性 " + num + "%");
					}
				}
				num = this.buffResists[MasterBuff.GROUP_ICON_BLUE - 1];
				if (0 != num)
				{
					if (0 < num)
					{
						bonusStringList.addData("\u30fbﾏｲﾝﾄﾞｱﾀｯｸ耐性 +" + num + "%");
					}
					else
					{
						bonusStringList.addData("\u30fbﾏｲﾝﾄﾞｱﾀｯｸ耐性 " + num + "%");
					}
				}
				// This group puts its label on its own line and the signed value on an indented
				// line after it, unlike the other resist groups, which print label and value on
				// one line.
				num = this.buffResists[MasterBuff.GROUP_ICON_GRAY - 1];
				if (0 != num)
				{
					bonusStringList.addData("\u30fb呪い,ｽﾃｰﾀｽ減少耐性");
					if (0 < num)
					{
						bonusStringList.addData("  +" + num + "%");
					}
					else
					{
						bonusStringList.addData("  " + num + "%");
					}
				}
				num = this.buffResists[MasterBuff.GROUP_ICON_WHITE - 1];
				if (0 != num)
				{
					if (0 < num)
					{
						bonusStringList.addData("\u30fb沈黙耐性 +" + num + "%");
					}
					else
					{
						bonusStringList.addData("\u30fb沈黙耐性 " + num + "%");
					}
				}
				num = this.buffResists[MasterBuff.GROUP_ICON_YELLOW - 1];
				if (0 != num)
				{
					if (0 < num)
					{
						bonusStringList.addData("\u30fb鈍足耐性 +" + num + "%");
					}
					else
					{
						bonusStringList.addData("\u30fb鈍足耐性 " + num + "%");
					}
				}
				num = this.buffResists[MasterBuff.GROUP_FOG_YELLOW - 1];
				if (0 != num)
				{
					if (0 < num)
					{
						bonusStringList.addData("\u30fbｽﾀﾝ耐性 +" + num + "%");
					}
					else
					{
						bonusStringList.addData("\u30fbｽﾀﾝ耐性 " + num + "%");
					}
				}
				num = this.buffResists[MasterBuff.GROUP_FOG_GRAY - 1];
				if (0 != num)
				{
					if (0 < num)
					{
						bonusStringList.addData("\u30fbﾎｰﾙﾄﾞ耐性 +" + num + "%");
					}
					else
					{
						bonusStringList.addData("\u30fbﾎｰﾙﾄﾞ耐性 " + num + "%");
					}
				}
				num = this.buffResists[MasterBuff.GROUP_FOG_GREEN - 1];
				if (0 != num)
				{
					if (0 < num)
					{
						bonusStringList.addData("\u30fb麻痺耐性 +" + num + "%");
					}
					else
					{
						bonusStringList.addData("\u30fb麻痺耐性 " + num + "%");
					}
				}
				num = this.buffResists[MasterBuff.GROUP_FOG_AQUA - 1];
				if (0 != num)
				{
					if (0 < num)
					{
						bonusStringList.addData("\u30fb睡眠耐性 +" + num + "%");
					}
					else
					{
						bonusStringList.addData("\u30fb睡眠耐性 " + num + "%");
					}
				}
			}
			// Special buff is listed last, as a percentage compared with ADD_BASE, with an
			// explicit "+" when positive.
			if (MasterBonusStatus.ADD_BASE != this.addBattleStatus.specialBuff)
			{
				if (0 < this.addBattleStatus.specialBuff)
				{
					bonusStringList.addData("\u30fb効果発動率 +" + this.addBattleStatus.specialBuff + "%");
				}
				else if (0 > this.addBattleStatus.specialBuff)
				{
					bonusStringList.addData("\u30fb効果発動率 " + this.addBattleStatus.specialBuff + "%");
				}
			}
			// The strings are taken before dispose is called, so the returned array does not
			// depend on the list after it is released.
			string[] strings = bonusStringList.getStrings();
			bonusStringList.dispose();
			return strings;
		}

		/// <summary>
		/// Record id, set by read from the first four bytes. create leaves it at 0 in the copy.
		/// </summary>
		public int id;

		/// <summary>
		/// Flat base-stat bonuses. Each field is filled from a single signed byte.
		/// </summary>
		public com.garnorex.ellicia.character.status.BaseStatus addBaseStatus;

		/// <summary>
		/// Base-stat multipliers, read as shorts and compared with MULTI_BASE.
		/// </summary>
		public com.garnorex.ellicia.character.status.BaseStatus multiBaseStatus;

		/// <summary>
		/// Flat HP and SP bonuses.
		/// </summary>
		public com.garnorex.ellicia.character.status.Status addStatus;

		/// <summary>
		/// HP and SP multipliers.
		/// </summary>
		public com.garnorex.ellicia.character.status.Status multiStatus;

		/// <summary>
		/// Flat battle bonuses, including fishing and special buff.
		/// </summary>
		public com.garnorex.ellicia.character.status.BattleStatus addBattleStatus;

		/// <summary>
		/// Battle multipliers, including move speed.
		/// </summary>
		public com.garnorex.ellicia.character.status.BattleStatus multiBattleStatus;

		/// <summary>
		/// Per-attribute attack bonuses indexed by attribute id - 1. Null until the first
		/// attribute-attack entry is read.
		/// </summary>
		public int[] attrAtks;

		/// <summary>
		/// Per-attribute defense values. A positive value is displayed as reduced damage taken.
		/// </summary>
		public int[] attrDefs;

		/// <summary>
		/// Per-race attack bonuses indexed by race id - 1, with MasterRace.ID_NUM slots.
		/// </summary>
		public int[] raceAtks;

		/// <summary>
		/// Per-race defense values, with the same indexing and the same reversed sign on display.
		/// </summary>
		public int[] raceDefs;

		/// <summary>
		/// Resist values indexed by MasterBuff group id - 1, with GROUP_NUM slots. Null when the
		/// record carries no resist entries.
		/// </summary>
		public int[] buffResists;
	}
}

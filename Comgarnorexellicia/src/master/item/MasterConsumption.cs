/*
 * Holds a consumable item's master record, read from a binary stream after the base item fields.
 * Summon items reuse the two recovery fields to carry the monster id and its lifetime.
 */
using System;
using java.io;

namespace com.garnorex.ellicia.master.item
{
	public class MasterConsumption : MasterItem
	{
		public MasterConsumption(int mstId) : base(mstId, 2)
		{
		}

		public override void read(DataInputStream dis)
		{
			base.read(dis);
			// The fields must be read in exactly this order to match the stream layout; each short
			// is widened to int.
			recoveryHP = dis.readShort();
			recoverySP = dis.readShort();
			recoveryMultiHP = dis.readShort();
			recoveryMultiSP = dis.readShort();
			buffId = dis.readInt();
			delay = dis.readInt();
			mstRecipeId = dis.readInt();
			scriptFile = dis.readUTF();
			// An empty UTF string is stored as null, so callers test scriptFile against null to
			// see whether a script is set.
			if ("".Equals(scriptFile))
			{
				scriptFile = null;
			}
		}

		public bool isSummonItem()
		{
			return subCategoryNumber == MasterItemCategorySub.TYPE_SUMMON;
		}

		/// <summary>
		/// This is meaningful only when isSummonItem() is true, since the HP field then holds the
		/// monster id.
		/// </summary>
		public int getSummonMonsterId()
		{
			return recoveryHP;
		}

		public int getSummonMonsterLifeTime()
		{
			return recoverySP;
		}

		public int recoveryHP;

		public int recoverySP;

		public int recoveryMultiHP;

		public int recoveryMultiSP;

		public int buffId;

		public int delay;

		public int mstRecipeId;

		public string scriptFile;
	}
}

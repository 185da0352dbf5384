/*
 * Maps field ids to warp script names, loaded into the static Data array from a server response or
 * from the fixed entries in TestInit. SearchScriptName hands out each matching entry once: it
 * returns the first enabled entry for the field and disables it, and ResetEnable re-enables them
 * all. Data must be filled before either static lookup runs.
 */
using System;

namespace com.garnorex.ellicia.master
{

	using DataRequestProtocol = com.garnorex.ellicia.network.DataRequestProtocol;

	public class MasterFieldScriptWarp : DataRequestProtocol
	{
		private static MasterFieldScriptWarpData[] Data;

		public MasterFieldScriptWarp() : base()
		{
			category = 2;
			command = 45;
			requestAll();
		}

		public override bool getParameter(java.io.DataInputStream dis)
		{
			try
			{
				getResponseHeader(dis);
				dis.readInt();
				// count is the number of records; each record is a UTF script name followed by an
				// int field id.
				int count = dis.readInt();
				Data = new MasterFieldScriptWarpData[count];
				for (int j = 0; j < count; j++)
				{
					string scriptName = dis.readUTF();
					int data = dis.readInt();
					Data[j] = new MasterFieldScriptWarpData(scriptName, data);
				}
			}
			catch (Exception ec)
			{
				ExMethod.printStackTrace(ec);
				return false;
			}
			return true;
		}

		protected override void setOriginalParameter(java.io.DataOutputStream dos)
		{
		}

		public static void TestInit()
		{
			// Fixed set of 21 entries: field 222 and field 404 each appear twice with different
			// scripts, and sc_npc_277.bin serves five fields.
			Data = new MasterFieldScriptWarpData[21];
			Data[0] = new MasterFieldScriptWarpData("sc_event_023.bin", 222);
			Data[1] = new MasterFieldScriptWarpData("sc_event_021.bin", 9);
			Data[2] = new MasterFieldScriptWarpData("sc_event_022.bin", 16);
			Data[3] = new MasterFieldScriptWarpData("sc_event_020.bin", 11);
			Data[4] = new MasterFieldScriptWarpData("sc_event_017.bin", 63);
			Data[5] = new MasterFieldScriptWarpData("sc_event_051.bin", 248);
			Data[6] = new MasterFieldScriptWarpData("sc_event_049.bin", 211);
			Data[7] = new MasterFieldScriptWarpData("sc_event_050.bin", 164);
			Data[8] = new MasterFieldScriptWarpData("sc_event_064.bin", 525);
			Data[9] = new MasterFieldScriptWarpData("sc_npc_076.bin", 82);
			Data[10] = new MasterFieldScriptWarpData("sc_npc_076.bin", 404);
			Data[11] = new MasterFieldScriptWarpData("sc_npc_330.bin", 404);
			Data[12] = new MasterFieldScriptWarpData("sc_npc_080.bin", 4);
			Data[13] = new MasterFieldScriptWarpData("sc_npc_238.bin", 332);
			Data[14] = new MasterFieldScriptWarpData("sc_npc_277.bin", 273);
			Data[15] = new MasterFieldScriptWarpData("sc_npc_277.bin", 333);
			Data[16] = new MasterFieldScriptWarpData("sc_npc_277.bin", 381);
			Data[17] = new MasterFieldScriptWarpData("sc_npc_277.bin", 388);
			Data[18] = new MasterFieldScriptWarpData("sc_npc_277.bin", 389);
			Data[19] = new MasterFieldScriptWarpData("sc_npc_170.bin", 199);
			Data[20] = new MasterFieldScriptWarpData("sc_event_018.bin", 222);
		}

		public static void ResetEnable()
		{
			foreach (MasterFieldScriptWarpData target in Data)
			{
				target.enable = true;
			}
		}

		public static string SearchScriptName(int nextFieldId)
		{
			foreach (MasterFieldScriptWarpData target in Data)
			{
				// After TestInit, the first call with 222 returns sc_event_023.bin and disables
				// it, the second returns sc_event_018.bin, and a third returns null until
				// ResetEnable.
				if (target.fieldId == nextFieldId && target.enable && target.enable)
				{
					target.enable = false;
					return target.scriptName;
				}
			}
			return null;
		}
	}

	public class MasterFieldScriptWarpData
	{
		public bool enable;
		public string scriptName;
		public int fieldId;

		public MasterFieldScriptWarpData(string scriptName, int fieldId)
		{

			this.scriptName = scriptName;
			this.fieldId = fieldId;
			// Every entry starts enabled, so each one can be returned once.
			enable = true;
		}
	}
}

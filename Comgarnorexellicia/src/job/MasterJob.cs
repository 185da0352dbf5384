/*
 * Describes one job read from a DataInputStream, with helpers that look up its bonus status and
 * help text in MasterData tables indexed by 1-based ids.
 */
namespace com.garnorex.ellicia.job
{
	
	using MasterBonusStatus = com.garnorex.ellicia.master.MasterBonusStatus;
	using MasterData = com.garnorex.ellicia.master.MasterData;
	
	public class MasterJob
	{
		
		public static int ID_INTERN_VENTURER = 18;
		
		public static sbyte CATEGORY_INTERN = 1;
		
		public static sbyte CATEGORY_BASE = 2;
		
		public static sbyte CATEGORY_HIGH = 3;
		
		/// <summary>
		/// Returned when a job has no help entry, unlike the null that is returned while the help
		/// table is unloaded.
		/// </summary>
		private static string[] NON_HELP = new string[0];
		
		public int id;
		
		public string name;
		
		public sbyte category;
		
		public int multiHp;
		
		public int multiSp;
		
		public int bonusStatusId;
		
		public int[] skillIds;
		
		public void read(java.io.DataInputStream dis)
		{
			
			this.id = dis.readInt();
			this.name = dis.readUTF();
			this.category = dis.readByte();
			this.multiHp = dis.readShort();
			this.multiSp = dis.readShort();
			this.bonusStatusId = dis.readInt();
			// The skill list is prefixed by an int count.
			int length = dis.readInt();
			this.skillIds = new int[length];
			for (int i = 0; i < length; i++)
			{
				this.skillIds[i] = dis.readInt();
			}
			return ;
		}
		
		public MasterBonusStatus getMstBonusStatus()
		{
			return MasterData.MASTER_BONUS_STATUSES[this.bonusStatusId - 1];
		}
		
		public string[] getHelp()
		{
			if (MasterData.MASTER_JOB_HELPS == null)
			{
				Tools.trace("error! MasterData.MASTER_JOB_HELPS is still null");
				return null;
			}
			// An id past the end of the table, or one with a null entry, gives NON_HELP; otherwise
			// id 5 reads MASTER_JOB_HELPS[4].
			if (this.id > MasterData.MASTER_JOB_HELPS.Length || MasterData.MASTER_JOB_HELPS[this.id - 1] == null)
			{
				return MasterJob.NON_HELP;
			}
			return MasterData.MASTER_JOB_HELPS[this.id - 1];
		}
	}
}

/*
 * Holds one named macro of COMMAND_NUM command slots, and runs a slot's text through
 * FieldCommandExecute.execute when it is chosen by index.
 */
namespace com.garnorex.ellicia.macro
{
	
	using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
	
	public class FieldMacro
	{
		
		public string name;
		
		public FieldCommandExecute[] comList;
		
		public static int COMMAND_NUM = 5;
		
		public FieldMacro()
		{
			
			this.name = null;
			this.comList = new FieldCommandExecute[FieldMacro.COMMAND_NUM];
			for (int i = 0; i < this.comList.Length; i++)
			{
				this.comList[i] = new FieldCommandExecute();
			}
			return ;
		}
		
		/// <summary>
		/// After this, comList is null, so execute must not be called.
		/// </summary>
		public void dispose()
		{
			for (int i = 0; i < this.comList.Length; i++)
			{
				if (this.comList[i] != null)
				{
					
					this.comList[i] = null;
				}
			}
			this.comList = null;
			Tools_common.SystemGCCollect();
			return ;
		}
		
		public void execute(FieldScene fs, int commandIndex)
		{
			// A slot runs only when its command text has at least two characters; shorter entries
			// are skipped.
			if (this.comList[commandIndex] != null && 2 <= this.comList[commandIndex].command.Length)
			{
				FieldCommandExecute.execute(fs, this.comList[commandIndex].command);
			}
			return ;
		}
	}
}

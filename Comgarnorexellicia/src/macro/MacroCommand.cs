/*
 * One macro command line, keyed by page, macro and command number, and chained through next.
 */
namespace com.garnorex.ellicia.macro
{
	
	public class MacroCommand
	{
		
		//マクロの一行分のデータ
		public int pageNum;
		public int macroNum;
		public int commandNum;
		public string command;
		public MacroCommand next;
		
		public MacroCommand()
		{
			this.next = null;
			return ;
		}
	}
}

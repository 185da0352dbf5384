/*
 * Names one macro by page and macro number; next chains the entries.
 */
namespace com.garnorex.ellicia.macro
{
	
	public class MacroName
	{
		
		public int pageNum;
		
		public int macroNum;
		
		public string name;
		
		public MacroName next;
		
		public MacroName()
		{
			
			this.next = null;
			return ;
		}
	}
}

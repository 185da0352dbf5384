/*
 * Holds the macro names and the command lines as two arrays.
 */
namespace com.garnorex.ellicia.macro
{
	public class MacroData
	{
		
		public MacroName[] names;
		public MacroCommand[] commands;
		
		public MacroData()
		{
			
		}
	}
}

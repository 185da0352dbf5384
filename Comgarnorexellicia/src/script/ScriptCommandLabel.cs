/*
 * Reads no operands and does nothing when executed, so it leaves the script state unchanged.
 */
using java.io;

namespace com.garnorex.ellicia.script
{
	public class ScriptCommandLabel : ScriptCommand
	{
		public ScriptCommandLabel(Script s, int com)
			: base(s, com)
		{
		}

	    public override void read(DataInputStream dis)
		{
		}

		public override void execute()
		{
		}
	}
}

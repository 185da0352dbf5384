/*
 * Ends a script by setting its isEnd flag. It reads no operands from the stream.
 */
using java.io;

namespace com.garnorex.ellicia.script
{
	public class ScriptCommandEndScript : ScriptCommand
	{
		public ScriptCommandEndScript(Script s, int com)
			: base(s, com)
		{
		}

	    public override void read(DataInputStream dis)
		{
		}

		public override void execute()
		{
			this.script.isEnd = true;
		}
	}
}

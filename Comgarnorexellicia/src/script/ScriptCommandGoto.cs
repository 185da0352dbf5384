/*
 * Jumps by writing a command index, read as an int, straight into the script's command counter.
 */
using java.io;

namespace com.garnorex.ellicia.script
{
	public class ScriptCommandGoto : ScriptCommand
	{
		public int line;

		public ScriptCommandGoto(Script s, int com)
			: base(s, com)
		{
		}

	    public override void read(DataInputStream dis)
		{
			this.line = dis.readInt();
		}

		public override void execute()
		{
			this.script.scriptData.count = this.line;
		}
	}
}

/*
 * Marks the end of an if block by its one-byte block number, which If and Else compare against
 * when skipping forward.
 */
using java.io;

namespace com.garnorex.ellicia.script
{
	public class ScriptCommandEndIf : ScriptCommand
	{
		public int num;

		public ScriptCommandEndIf(Script s, int com)
			: base(s, com)
		{
		}

	    public override void read(DataInputStream dis)
		{
			this.num = dis.readByte();
		}

		public override void execute()
		{
		}
	}
}

/*
 * Skips an else branch when it is reached by execution. It reads a one-byte block number, then
 * moves the script's command counter forward until it lands on an EndIf command (system command 7)
 * with the same number.
 */
using java.io;

namespace com.garnorex.ellicia.script
{
	public class ScriptCommandElse : ScriptCommand
	{
		public int num;

		public ScriptCommandElse(Script s, int com)
			: base(s, com)
		{
		}

	    public override void read(DataInputStream dis)
		{
			this.num = dis.readByte();
		}

		public override void execute()
		{
			// Commands in between are passed over even if they are EndIfs of other blocks, so
			// nested blocks with different numbers do not end the skip early.
			while (true)
			{
				this.script.scriptData.count++;
				ScriptCommand scriptCommand = this.script.scriptData.scriptCommand[this.script.scriptData.count];
				int systemCommand = scriptCommand.systemCommand;
				if (7 == systemCommand)
				{
					ScriptCommandEndIf scriptCommandEndIf = (ScriptCommandEndIf)scriptCommand;
					if (this.num == scriptCommandEndIf.num)
					{
						break;
					}
				}
			}
		}
	}
}

/*
 * Opens a conditional block tagged with a one-byte number and tests the int value of one parameter
 * slot. A nonzero value lets execution continue into the following commands.
 */
using java.io;

namespace com.garnorex.ellicia.script
{
	public class ScriptCommandIf : ScriptCommand
	{
		private int num;

		private int index;

		public ScriptCommandIf(Script s, int com)
			: base(s, com)
		{
		}

	    public override void read(DataInputStream dis)
		{
			this.num = dis.readByte();
			this.index = dis.readInt();
		}

		public override void execute()
		{
			// On zero, the counter is advanced until an Else (6) or EndIf (7) with this block
			// number is found. The counter is left on that command. Commands with other numbers
			// are passed over, so an If with number 2 ignores an EndIf with number 3.
			if (this.script.parameterDatas[this.index]._int == 0)
			{
				while (true)
				{
					this.script.scriptData.count++;
					ScriptCommand scriptCommand = this.script.scriptData.scriptCommand[this.script.scriptData.count];
					int systemCommand = scriptCommand.systemCommand;
					switch (systemCommand)
					{
						case 6:
							{
								ScriptCommandElse scriptCommandElse = (ScriptCommandElse)scriptCommand;
								if (this.num == scriptCommandElse.num)
								{
									return;
								}
								break;
							}
						case 7:
							{
								ScriptCommandEndIf scriptCommandEndIf = (ScriptCommandEndIf)scriptCommand;
								if (this.num == scriptCommandEndIf.num)
								{
									return;
								}
								break;
							}
					}
				}
			}
		}
	}
}

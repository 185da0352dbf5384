/*
 * Moves the script's return value into a parameter slot whose index is read as an int. It then
 * calls the no-argument set on the return data.
 */
using java.io;

namespace com.garnorex.ellicia.script
{
	public class ScriptCommandGetReturn : ScriptCommand
	{
		private int index;

		public ScriptCommandGetReturn(Script s, int com)
			: base(s, com)
		{
		}

	    public override void read(DataInputStream dis)
		{
			this.index = dis.readInt();
		}

		public override void execute()
		{
			this.script.parameterDatas[this.index].set(this.script.returnData);
			this.script.returnData.set();
		}
	}
}

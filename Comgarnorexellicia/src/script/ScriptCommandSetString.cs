/*
 * Builds text by appending the values of listed parameter slots in order and stores it in the
 * answer slot. The stream holds the answer index, a one-byte count, and that many slot indexes.
 * Only int, float and string slots (types 1 to 3) add text. Slots of other types are skipped.
 */
using java.io;

using java.lang;

namespace com.garnorex.ellicia.script
{
	public class ScriptCommandSetString : ScriptCommand
	{
		private int answer;

		private int[] members;

		public ScriptCommandSetString(Script s, int com)
			: base(s, com)
		{
		}

	    public override void read(DataInputStream dis)
		{
			this.answer = dis.readInt();
			this.members = new int[(dis.readByte())];
			for (int i = 0; i < this.members.Length; i++)
			{
				this.members[i] = dis.readInt();
			}
		}

		public override void execute()
		{
			StringBuffer stringBuffer = new StringBuffer();
			for (int i = 0; i < this.members.Length; i++)
			{
				ParameterData parameterData = this.script.parameterDatas[this.members[i]];
				switch (parameterData.type)
				{
					case 1:
						stringBuffer.append(parameterData._int);
						break;
					case 2:
						stringBuffer.append(parameterData._float);
						break;
					case 3:
						stringBuffer.append(parameterData._String);
						break;
				}
			}
			this.script.parameterDatas[this.answer].set(stringBuffer.ToString());
		}
	}
}

/*
 * Evaluates an expression given in postfix order and stores its result in a parameter slot. The
 * stream holds the answer slot index, a one-byte count, and then that many parameter slot indexes.
 * Execution builds a stack linked through prev. The value of systemCommand chooses whether the
 * result is cast to int, cast to float, or left as it is.
 */
using java.io;

namespace com.garnorex.ellicia.script
{
	public class ScriptCommandSet : ScriptCommand
	{
		/// <summary>
		/// Parameter slot indexes listed in postfix order. Each one is either an operand or an
		/// operator.
		/// </summary>
		private int[] members;

		protected int answer;

		public ScriptCommandSet(Script s, int com)
			: base(s, com)
		{
		}

	    public override void read(DataInputStream dis)
		{
			this.answer = dis.readInt();
			try
			{
				sbyte b = dis.readByte();
				this.members = new int[b];
			}
			catch (System.Exception)
			{
				Tools.trace("exception");
			}
			for (int i = 0; i < this.members.Length; i++)
			{
				this.members[i] = dis.readInt();
			}
		}

		public override void execute()
		{
			// Top of the operand stack. Each entry's prev points to the entry beneath it.
			ParameterData parameterData = null;
			for (int i = 0; i < this.members.Length; i++)
			{
				ParameterData parameterData2 = this.script.parameterDatas[this.members[i]];
				int type = parameterData2.type;
				switch (type)
				{
					// Operands of type 1, 2 and 3 are pushed as new ParameterData copies, so
					// operators change the copies and not the script's own slots.
					case 1:
						{
							ParameterData parameterData3 = new ParameterData();
							parameterData3.set(parameterData2._int);
							parameterData3.prev = parameterData;
							parameterData = parameterData3;
							continue;
						}
					case 2:
						{
							ParameterData parameterData4 = new ParameterData();
							parameterData4.set(parameterData2._float);
							parameterData4.prev = parameterData;
							parameterData = parameterData4;
							continue;
						}
					case 3:
						{
							ParameterData parameterData5 = new ParameterData();
							parameterData5.set(parameterData2._String);
							parameterData5.prev = parameterData;
							parameterData = parameterData5;
							continue;
						}
					// Type 5 marks an operator, whose code is held in the slot's _int. Any other
					// type is ignored.
					case 5:
						break;
					default:
						continue;
				}
				int _int = parameterData2._int;
				switch (_int)
				{
					// Binary operators call prev.op(top), which leaves the result in the lower
					// entry, and then pop to it. For members [a, b, plus], copies of a and b are
					// pushed, copyA.plus(copyB) is called, and copyA becomes the top. Operator
					// codes above 13 leave the stack unchanged.
					case 0:
						parameterData.prev.plus(parameterData);
						parameterData = parameterData.prev;
						break;
					case 1:
						parameterData.prev.minus(parameterData);
						parameterData = parameterData.prev;
						break;
					case 2:
						parameterData.prev.multi(parameterData);
						parameterData = parameterData.prev;
						break;
					case 3:
						parameterData.prev.div(parameterData);
						parameterData = parameterData.prev;
						break;
					case 4:
						parameterData.prev.rem(parameterData);
						parameterData = parameterData.prev;
						break;
					case 5:
						parameterData.prev.grater(parameterData);
						parameterData = parameterData.prev;
						break;
					case 6:
						parameterData.prev.graterEqual(parameterData);
						parameterData = parameterData.prev;
						break;
					case 7:
						parameterData.prev.less(parameterData);
						parameterData = parameterData.prev;
						break;
					case 8:
						parameterData.prev.lessEqual(parameterData);
						parameterData = parameterData.prev;
						break;
					case 9:
						parameterData.prev.equal(parameterData);
						parameterData = parameterData.prev;
						break;
					case 10:
						parameterData.prev.notEqual(parameterData);
						parameterData = parameterData.prev;
						break;
					case 11:
						{
							// Not is unary and changes the top entry in place without popping.
							parameterData.not();
							break;
						}
					case 12:
						parameterData.prev.and(parameterData);
						parameterData = parameterData.prev;
						break;
					case 13:
						parameterData.prev.or(parameterData);
						parameterData = parameterData.prev;
						break;
				}
			}
			switch (this.systemCommand)
			{
				case 1:
					parameterData.castInt();
					break;
				case 2:
					parameterData.castFloat();
					break;
			}
			// The remaining top entry is the result and is copied into the answer slot.
			this.script.parameterDatas[this.answer].set(parameterData);
		}
	}
}

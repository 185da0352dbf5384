/*
 * Loads a count-prefixed list of script commands and runs them one per call, with count holding
 * the index of the next command.
 */
using java.io;
using com.garnorex.ellicia.script;
namespace com
{
	namespace garnorex
	{
		namespace ellicia
		{
			namespace script
			{
				public class ScriptData
				{
					public int count;

					public ScriptCommand[] scriptCommand;

					public ScriptData()
					{
						count = 0;
					}

					public virtual void read(java.io.DataInputStream dis, com.garnorex.ellicia.script.Script script)
					{
						int commandCount = dis.readInt();
						// A negative command count is rejected as invalid data.
						if (commandCount < 0)
						{
							throw new System.IO.InvalidDataException();
						}
						System.Collections.Generic.List<com.garnorex.ellicia.script.ScriptCommand> commands = new System.Collections.Generic.List<com.garnorex.ellicia.script.ScriptCommand>();
						for (int i = 0; i < commandCount; i++)
						{
							commands.Add(com.garnorex.ellicia.script.ScriptCommand.read(dis, script));
						}
						scriptCommand = commands.ToArray();
					}

					/// <summary>
					/// Runs the current command, advances, and returns true while commands remain;
					/// with three commands, the calls return true, true, then false. Callers stop
					/// after false, since count then equals the array length.
					/// </summary>
					public virtual bool execute()
					{
						scriptCommand[count].execute();
						count++;
						if (scriptCommand.Length > count)
						{
							return true;
						}
						return false;
					}
				}
			}
		}
	}
}

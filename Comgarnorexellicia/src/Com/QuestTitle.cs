/*
 * Reads a quest list entry in fixed order: id, main id, name, comment, then a clear flag byte
 * where only 1 means cleared.
 */
using java.io;
namespace com
{
	namespace garnorex
	{
		namespace ellicia
		{
			namespace quest
			{
				public class QuestTitle
				{
					public int id;

					public int mainID;

					public string name;

					public string comment;

					public bool isClear;

					public virtual void read(java.io.DataInputStream dis)
					{
						id = dis.readInt();
						mainID = dis.readInt();
						name = dis.readUTF();
						comment = dis.readUTF();
						isClear = 1 == dis.readByte();
					}
				}
			}
		}
	}
}

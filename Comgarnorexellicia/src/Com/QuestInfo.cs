/*
 * Parses a quest's detail text followed by two counted lists. Each item takes three ints, and each
 * monster takes a name and two single bytes.
 */
using java.io;
using com.garnorex.ellicia.quest;
namespace com
{
	namespace garnorex
	{
		namespace ellicia
		{
			namespace quest
			{
				public class QuestInfo
				{
					public string comment;

					public int[] itemNameIds;

					public int[] itemTargetNums;

					public int[] itemNums;

					public string[] mobNames;

					public int[] mobTargetNums;

					public int[] mobNums;

					public virtual void read(java.io.DataInputStream dis)
					{
						comment = dis.readUTF();
						// readByte is signed, so a count byte above 127 arrives negative and is
						// rejected as invalid data before any array is made.
						int count = dis.readByte();
						if (count < 0)
						{
							throw new System.IO.InvalidDataException();
						}
						itemNameIds = new int[count];
						itemTargetNums = new int[count];
						itemNums = new int[count];
						for (int i = 0; i < count; i++)
						{
							itemNameIds[i] = dis.readInt();
							itemTargetNums[i] = dis.readInt();
							itemNums[i] = dis.readInt();
						}
						count = dis.readByte();
						if (count < 0)
						{
							throw new System.IO.InvalidDataException();
						}
						mobNames = new string[count];
						mobTargetNums = new int[count];
						mobNums = new int[count];
						for (int j = 0; j < count; j++)
						{
							mobNames[j] = dis.readUTF();
							// Target and current monster counts are single signed bytes, so each
							// lies in -128..127.
							mobTargetNums[j] = dis.readByte();
							mobNums[j] = dis.readByte();
						}
					}
				}
			}
		}
	}
}

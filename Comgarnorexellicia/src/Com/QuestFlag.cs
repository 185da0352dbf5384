/*
 * One quest flag value, which can be chained to others through next as QuestClear.setFlag does.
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
				public class QuestFlag
				{
					public int id;

					public int number;

					public int value;

					public com.garnorex.ellicia.quest.QuestFlag next;

					public QuestFlag()
					{
						next = null;
					}

					/// <summary>
					/// The copy carries id, number and value but not next, so it starts a chain of
					/// its own.
					/// </summary>
					public virtual com.garnorex.ellicia.quest.QuestFlag copy()
					{
						com.garnorex.ellicia.quest.QuestFlag questFlag = new com.garnorex.ellicia.quest.QuestFlag();
						questFlag.id = id;
						questFlag.number = number;
						questFlag.value = value;
						return questFlag;
					}
				}
			}
		}
	}
}

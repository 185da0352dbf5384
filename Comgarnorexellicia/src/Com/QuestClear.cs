/*
 * Collects the result of clearing a quest: the quest id, a count, and a chain of QuestFlag objects
 * linked through next.
 */
using com.garnorex.ellicia.quest;
namespace com
{
	namespace garnorex
	{
		namespace ellicia
		{
			namespace quest
			{
				public class QuestClear
				{
					public int questId;

					public int getNum;

					public com.garnorex.ellicia.quest.QuestFlag questFlag;

					public QuestClear()
					{
						questId = 0;
						getNum = 0;
						questFlag = null;
					}

					/// <summary>
					/// The first call just stores the flag. Later calls walk next to the last node
					/// and append there, so flags keep their arrival order.
					/// </summary>
					public virtual void setFlag(com.garnorex.ellicia.quest.QuestFlag questFlag)
					{
						if (null == this.questFlag)
						{
							this.questFlag = questFlag;
							return;
						}
						for (com.garnorex.ellicia.quest.QuestFlag current = this.questFlag; null != current; current = current.next)
						{
							if (null == current.next)
							{
								current.next = questFlag;
								return;
							}
						}
					}
				}
			}
		}
	}
}

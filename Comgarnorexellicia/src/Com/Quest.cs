/*
 * Plain record of a quest id, its order and clear counts, and its QuestFlag array.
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
				public class Quest
				{
					public int id;

					public sbyte orderNum;

					public sbyte clearNum;

					public com.garnorex.ellicia.quest.QuestFlag[] flags;

					public Quest()
					{
					}
				}
			}
		}
	}
}

/*
 * Holds a money amount capped at two billion and posts a system chat message when money is gained.
 */
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;

namespace com.garnorex.ellicia.character.status
{
	public class Money
	{
		private static int MAX = 2000000000;

		public int money;

		public void merge(FieldScene fs, int[] pickupMoney)
		{
			for (int i = 0; i < pickupMoney.Length; i++)
			{
				// The test is written as MAX - money so the sum never overflows an int. With money
				// at 1,999,999,990 and a pickup of 20, the remaining room is 10, which is less
				// than 20, so money is set to MAX.
				if (MAX - money < pickupMoney[i])
				{
					money = MAX;
				}
				else
				{
					money += pickupMoney[i];
				}
				addLog(fs, pickupMoney[i]);
			}
		}

		public void compareAndShowAddLog(FieldScene fs, Money oldMoney)
		{
			int addMoney = money - oldMoney.money;
			addLog(fs, addMoney);
		}

		/// <summary>
		/// Logs only positive amounts, and only when a scene is given and the system chat filter
		/// allows it.
		/// </summary>
		private void addLog(FieldScene fs, int addMoney)
		{
			if (fs != null && addMoney > 0 && Chat.isFilter(ChatLog.TYPE_SYSTEM))
			{
				FieldData.CHAT.addLog(fs, ChatLog.createMessageLog(null, addMoney + "ｲﾃﾞｱを得た", ChatLog.TYPE_SYSTEM));
			}
		}

		/// <summary>
		/// Checks the global player money, not this instance, and adds in long so the sum cannot
		/// overflow.
		/// </summary>
		public bool checkOverMax(long addMoney)
		{
			long myMoney = FieldData.PLAYER_MONEY.money;
			long totalMoney = myMoney + addMoney;
			if (totalMoney > MAX)
			{
				return true;
			}
			return false;
		}
	}
}

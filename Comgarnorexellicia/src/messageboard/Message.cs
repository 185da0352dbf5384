/*
 * Holds one message-board post read from a data stream, and builds a cached date-time label for it
 * on first request.
 */
using com.garnorex.ellicia.util;
using java.util;
using java.io;
namespace com.garnorex.ellicia.messageboard
{
	public class Message
	{
		public string id;

		public string text;

		public string name;

		public bool isLogin;

		public bool isWhisper;

		public long time;

		private string timeText;

		public bool isSameChannel;

		public string guildName;

		private string[] dayOfWeek = new string[]
		{
			"日",
			"月",
			"火",
			"水",
			"木",
			"金",
			"土"
		};

		/// <summary>
		/// Fields are read in wire order. Each flag is true only when its byte is exactly 1, and
		/// timeText is cleared so the label is rebuilt for the new time.
		/// </summary>
		public void read(DataInputStream dis)
		{
			this.id = dis.readUTF();
			this.text = dis.readUTF();
			this.name = dis.readUTF();
			this.isLogin = (1 == dis.readByte());
			this.isWhisper = (1 == dis.readByte());
			this.time = dis.readLong();
			this.timeText = null;
			this.isSameChannel = (1 == dis.readByte());
			this.guildName = dis.readUTF();
		}

		public string getTimeText(bool includesYearFlag = true)
		{
			// The label is built once and cached, so includesYearFlag only affects the first call
			// after read; later calls return the cached text whatever flag they pass.
			if (this.timeText == null)
			{
				Date date = new Date(this.time);
				Calendar instance = Calendar.getInstance();
				instance.setTime(date);
				if (includesYearFlag)
				{
					this.timeText = instance.get(8).ToString() + "/";
				}
				else
				{
					this.timeText = "";
				}
				// Field 5 minus 1 indexes the seven weekday labels, so a value of 1 selects the
				// first label.
				this.timeText = this.timeText + StringUtil.numFormat(instance.get(7) + 1, 2) + "/" + StringUtil.numFormat(instance.get(6), 2) + "(" + this.dayOfWeek[instance.get(5) - 1] + ")" + StringUtil.numFormat(instance.get(4), 2) + ":" + StringUtil.numFormat(instance.get(1), 2);
			}
			return this.timeText;
		}
	}
}

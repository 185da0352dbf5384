/*
 * Keeps a capped, singly linked chat history and turns it into lines of a given width for display.
 * Chat links entries from log (oldest) to newLog (newest), drops the oldest once count passes max,
 * and sets isUpdate on each append. getMessages reads the list back, keeping one type or all
 * types, and splits each entry into width-limited lines. FieldChat sorts incoming field messages:
 * it holds back or drops some types, shows popups over the speaking characters, stores the rest
 * and passes split lines to the field's chat window. ChatLog holds the type codes, colours and
 * labels, and its factories build the formatted MessageLog entries.
 */
using System;

namespace com.garnorex.ellicia.chat
{

	using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
	using CharacterBase = com.garnorex.ellicia.character.CharacterBase;
	using CharacterType = com.garnorex.ellicia.character.CharacterType;
	using FieldData = com.garnorex.ellicia.data.field.FieldData;
	using MasterData = com.garnorex.ellicia.master.MasterData;
	using PopupChatManager = com.garnorex.ellicia.PopupChatManager;
	using Configuration = com.garnorex.ellicia.configuration.Configuration;
	using ExMethod = com.garnorex.ellicia.ExMethod;
	using ChatWindow = com.garnorex.ellicia.ui.@field.ChatWindow;

	using Graphics = com.tordetra.ui.Graphics;

	public class Chat
	{
		/// <summary>
		/// max is the capacity; count is how many entries are reachable from log right now.
		/// </summary>
		public int max;
		public int count;

		/// <summary>
		/// log is the head (oldest kept entry) and newLog the tail; entries are chained through
		/// MessageLog.next.
		/// </summary>
		public MessageLog log = null;
		public MessageLog newLog = null;

		/// <summary>
		/// Set by every append and cleared by getMessages, so a reader can tell whether entries
		/// arrived since its last read.
		/// </summary>
		public bool isUpdate = false;

		public Chat(int num)
		{
			max = num;
			count = 0;
		}

		/// <summary>
		/// Appends at the tail, and the entry also becomes the head when the list is empty. Once
		/// count passes max the head moves forward by one. For example, with max 70 the 71st entry
		/// makes count 71, the head skips to the second entry and count drops back to 70.
		/// </summary>
		protected void addLog(MessageLog log)
		{
			if (newLog == null)
			{
				this.log = log;
			}
			else
			{
				newLog.next = log;
			}
			newLog = log;

			count++;
			if (max < count)
			{
				this.log = this.log.next;
				count--;
			}

			isUpdate = true;
		}

		/// <summary>
		/// Chains the array in order, overwriting each element's next, then attaches the chain at
		/// the tail. An empty array returns without setting isUpdate. Example: max 5, count 3, four
		/// logs gives count 7, and the loop runs twice, moving the head two entries forward and
		/// leaving count at 5.
		/// </summary>
		protected void addLogs(MessageLog[] logs)
		{
			if (logs.Length == 0)
			{
				return;
			}

			for (int i = 0; i < logs.Length - 1; i++)
			{
				logs[i].next = logs[i + 1];
			}
			if (newLog == null)
			{
				log = logs[0];
			}
			else
			{
				newLog.next = logs[0];
			}
			newLog = logs[logs.Length - 1];

			count += logs.Length;
			for (int i = count - max; i > 0; i--)
			{
				log = log.next;
				count--;
			}

			isUpdate = true;
		}

		/// <summary>
		/// Type 0 selects entries of every type.
		/// </summary>
		public MessageLog[] getMessages(int width)
		{
			return getMessages(0, width);
		} // getMessages

		/// <summary>
		/// Works in two passes. The first builds a new chain from the fragments that split creates,
		/// so the stored history's next links stay untouched. The second copies that chain into an
		/// array, oldest first. Example: two matching entries that split into 3 lines and 1 line
		/// give an array of 4. An empty history gives an empty array. isUpdate is cleared even when
		/// a type filter hides entries.
		/// </summary>
		public MessageLog[] getMessages(int type, int width)
		{
			int num = 0;
			MessageLog top = null;
			MessageLog now = null;

			for (MessageLog m = log; m != null; m = m.next)
			{
				if (type == 0 || type == m.type)
				{
					MessageLog[] ms = m.split(width);
					for (int i = 0; i < ms.Length; i++)
					{
						if (now == null)
						{
							top = ms[i];
						}
						else
						{
							now.next = ms[i];
						}
						now = ms[i];
					}
					num += ms.Length;
				}
			}

			MessageLog[] messages = new MessageLog[num];
			num = 0;
			for (MessageLog m = top; m != null; m = m.next)
			{
				messages[num] = m;
				num++;
			}

			isUpdate = false;

			return messages;
		} // getMessages

		/// <summary>
		/// Returns true when a type should be drawn. Types that have a Configuration switch pass
		/// only when PARAMETERS at that switch's ID minus one equals ON. Team battle chat follows
		/// the SAY switch. Announcements, GM messages and room chat always pass. TYPE_NON,
		/// TYPE_SCRIPT and unlisted codes return false.
		/// </summary>
		public static bool isFilter(int type)
		{
			if (ChatLog.TYPE_NON == type)
			{
				return false;
			}
			else if (ChatLog.TYPE_SAY == type)
			{
				if (Configuration.ON == Configuration.PARAMETERS[Configuration.ID_CHAT_DRAW_SAY - 1].value)
				{
					return true;
				}
			}
			else if (ChatLog.TYPE_SHOUT == type)
			{
				if (Configuration.ON == Configuration.PARAMETERS[Configuration.ID_CHAT_DRAW_SHOUT - 1].value)
				{
					return true;
				}
			}
			else if (ChatLog.TYPE_WISPER == type)
			{
				if (Configuration.ON == Configuration.PARAMETERS[Configuration.ID_CHAT_DRAW_WISPER - 1].value)
				{
					return true;
				}
			}
			else if (ChatLog.TYPE_PARTY == type)
			{
				if (Configuration.ON == Configuration.PARAMETERS[Configuration.ID_CHAT_DRAW_PARTY - 1].value)
				{
					return true;
				}
			}
			else if (ChatLog.TYPE_GUILD == type)
			{
				if (Configuration.ON == Configuration.PARAMETERS[Configuration.ID_CHAT_DRAW_GUILD - 1].value)
				{
					return true;
				}
			}
			else if (ChatLog.TYPE_TRADE == type)
			{
				if (Configuration.ON == Configuration.PARAMETERS[Configuration.ID_CHAT_DRAW_TRADE - 1].value)
				{
					return true;
				}
			}
			else if (ChatLog.TYPE_SYSTEM == type)
			{
				if (Configuration.ON == Configuration.PARAMETERS[Configuration.ID_CHAT_DRAW_SYSTEM - 1].value)
				{
					return true;
				}
			}
			else if (ChatLog.TYPE_FIELD_ANNOUNCE == type)
			{
				return true;
			}
			else if (ChatLog.TYPE_WORLD_ANNOUNCE == type)
			{
				return true;
			}
			else if (ChatLog.TYPE_GM_MESSAGE == type)
			{
				return true;
			}
			else if (ChatLog.TYPE_FORTBATTLE_ROOM == type)
			{
				return true;
			}
			else if (ChatLog.TYPE_FORTBATTLE_TEAM == type)
			{
				if (Configuration.ON == Configuration.PARAMETERS[Configuration.ID_CHAT_DRAW_SAY - 1].value)
				{
					return true;
				}
			}
			else if (ChatLog.TYPE_BATTLE_PC == type)
			{
				if (Configuration.ON == Configuration.PARAMETERS[Configuration.ID_CHAT_DRAW_PC_BATTLE - 1].value)
				{
					return true;
				}
			}
			else if (ChatLog.TYPE_BATTLE_PARTY == type)
			{
				if (Configuration.ON == Configuration.PARAMETERS[Configuration.ID_CHAT_DRAW_PARTY_BATTLE - 1].value)
				{
					return true;
				}
			}
			else if (ChatLog.TYPE_BATTLE_OPC == type)
			{
				if (Configuration.ON == Configuration.PARAMETERS[Configuration.ID_CHAT_DRAW_BATTLE - 1].value)
				{
					return true;
				}
			}
			return false;
		}
	}

	public class FieldChat : Chat
	{
		public static int LOG_NUM_FIELDSCENE = 70;

		public FieldChat(int num) : base(num)
		{
		}

		/// <summary>
		/// A null message is ignored. The GM-to-whisper change happens before storage, so the
		/// stored entry, the window copy and the whisper branch below all see WISPER. The entry is
		/// stored even when fs or its fieldUI is null; only the window and the whisper menu need
		/// them.
		/// </summary>
		public void addLog(FieldScene fs, MessageLog mesLog)
		{
			if (mesLog == null)
			{
				return;
			}

			// GM発言をWISPER発言に変更する
			if (ChatLog.TYPE_GM_MESSAGE == mesLog.type)
			{
				mesLog.type = ChatLog.TYPE_WISPER;
			}

			addLog(mesLog);
			if (fs != null)
			{
				if (fs.fieldUI != null)
				{
					fs.fieldUI.chatWindow.addLog(mesLog.split(ChatWindow.DRAW_WIDTH));

					if (ChatLog.TYPE_WISPER == mesLog.type)
					{
						// Whispers from anyone other than the account player add the sender to the
						// whisper menu's name list.
						if (!FieldData.ACCOUNT_PLAYER.name.Equals(mesLog.name))
						{
							fs.fieldMenu.fieldMenuChatWisper.addName(mesLog.name);
						}
					}
				}
			}
		}

		/// <summary>
		/// Handles each non-null entry in order. When MasterData.GM_LEVEL is 0, a GM message goes
		/// to FieldData.GM_MESSAGE instead of the log. While fortBattleRoomFlag is set, say, shout,
		/// trade and party lines are dropped. Any exception from the popup step is swallowed, so
		/// the entry is still logged.
		/// </summary>
		public void addLog(FieldScene fs, MessageLog[] mesLogs)
		{
			for (int i = 0; i < mesLogs.Length; ++i)
			{
				if (mesLogs[i] != null)
				{
					if (ChatLog.TYPE_GM_MESSAGE == mesLogs[i].type && 0 == MasterData.GM_LEVEL)
					{
						FieldData.GM_MESSAGE = mesLogs[i];
						continue;
					}

					if (fortBattleRoomFlag && (mesLogs[i].type == ChatLog.TYPE_SAY || mesLogs[i].type == ChatLog.TYPE_SHOUT || mesLogs[i].type == ChatLog.TYPE_TRADE || mesLogs[i].type == ChatLog.TYPE_PARTY))
					{
						continue;
					}

					if (PopupChatManager.checkChatType(mesLogs[i].type))
					{
						try
						{
							string name = mesLogs[i].name;
							if (name != null)
							{
								CharacterBase character = fs.allCharacterList.findName(CharacterType.PC, name);
								if (character != null)
								{
									// The offset name.Length + 1 steps past the sender name and
									// the one-character separator that createOpcMessageLog puts
									// after it, so the popup shows only the spoken text.
									string message = ExMethod.substring(mesLogs[i].message, name.Length + 1);
									character.popupChatManager.add(message);
								}
							}
						}
						catch (Exception)
						{
						}
					}

					addLog(fs, mesLogs[i]);
				}
			}
		}

		/// <summary>
		/// Toggled by setFortBattleRoom and read only by the batch addLog.
		/// </summary>
		private bool fortBattleRoomFlag = false;
		public void setFortBattleRoom(bool flag)
		{
			fortBattleRoomFlag = flag;
		}

	}

	public class ChatLog
	{
	
		/// <summary>
		/// These codes index LOG_COLORS and LOG_NAME.
		/// </summary>
		public static int TYPE_NON = 0;
		public static int TYPE_SAY = 1;
		public static int TYPE_SHOUT = 2;
		public static int TYPE_WISPER = 3;
		public static int TYPE_PARTY = 4;
		public static int TYPE_GUILD = 5;
		public static int TYPE_TRADE = 6;
		public static int TYPE_SYSTEM = 7;
		public static int TYPE_FIELD_ANNOUNCE = 8;
		public static int TYPE_WORLD_ANNOUNCE = 9;
		public static int TYPE_GM_MESSAGE = 10;
		public static int TYPE_FORTBATTLE_ROOM = 11;
		public static int TYPE_FORTBATTLE_TEAM = 12;
		public static int TYPE_BATTLE_PC = 13;
		public static int TYPE_BATTLE_PARTY = 14;
		public static int TYPE_BATTLE_OPC = 15;
		public static int TYPE_SCRIPT = 16;

		/// <summary>
		/// LOG_COLORS has one entry per type code from 0 to 16. In LOG_NAME, null marks types that
		/// have no label.
		/// </summary>
		public static int[] LOG_COLORS = new int[] {0, Graphics.getColorOfRGB(255, 255, 255), Graphics.getColorOfRGB(255, 128, 0), Graphics.getColorOfRGB(255, 255, 0), Graphics.getColorOfRGB(255, 128, 255), Graphics.getColorOfRGB(0, 255, 0), Graphics.getColorOfRGB(0, 0, 255), Graphics.getColorOfRGB(128, 0, 255), Graphics.getColorOfRGB(128, 255, 128), Graphics.getColorOfRGB(128, 255, 128), Graphics.getColorOfRGB(196, 0, 0), Graphics.getColorOfRGB(160, 255, 255), Graphics.getColorOfRGB(160, 255, 255), Graphics.getColorOfRGB(255, 128, 128), Graphics.getColorOfRGB(255, 128, 128), Graphics.getColorOfRGB(255, 128, 128), 0};
		public static string[] LOG_NAME = new string[] {null, "SAY", "SHOUT", "WHISPER", "PARTY", "GUILD", "TRADE", "SYSTEM", null, null, null, "ROOM", "TEAM", null, null, null};

		/// <summary>
		/// A sender name beginning with LOG_GM_INITIA gets this colour whatever the type.
		/// </summary>
		public static int LOG_GM_COLOR = Graphics.getColorOfRGB(125, 255, 128);
		public static string LOG_GM_INITIA = "GM";

		public int type;
		public string name;
		public string message;
		public ChatLog next;

		public ChatLog(int type, string message, string name)
		{
			this.type = type;
			this.message = message;
			this.name = name;
			next = null;
		}

		/// <summary>
		/// Formats this record as the local player's own line, using FieldData.ACCOUNT_PLAYER.name
		/// as the speaker. It can return null for a GM-type record.
		/// </summary>
		public MessageLog toMessageLog()
		{
			return createMyMessageLog(this, FieldData.ACCOUNT_PLAYER.name);
		}

		/// <summary>
		/// A null name produces an unprefixed system line; any other name produces a line with the
		/// sender prefixed.
		/// </summary>
		public static MessageLog createMessageLog(string name, string mes, int type)
		{
			if (name == null)
			{
				return createSystemMessageLog(mes, type);
			}
			return createOpcMessageLog(name, mes, type);
		}

		/// <summary>
		/// システムメッセージを作成する. </summary>
		private static MessageLog createSystemMessageLog(string mes, int type)
		{
			return new MessageLog(type, null, mes, LOG_COLORS[type]);
		}

		/// <summary>
		/// 他人の名前付きチャットを作成する. </summary>
		private static MessageLog createOpcMessageLog(string name, string mes, int type)
		{
			// Example: name "Bo", text "yo", type SAY gives the message "Bo：yo" in LOG_COLORS[1].
			// Whispers use a "<<" prefix instead, and so do GM messages when MasterData.GM_LEVEL
			// is above 0; otherwise a GM message shows the bare text.
			int color;
			if (ExMethod.indexOf(name, LOG_GM_INITIA) == 0)
			{
				color = LOG_GM_COLOR;
			}
			else
			{
				color = LOG_COLORS[type];
			}

			if (TYPE_WISPER == type)
			{
				return new MessageLog(type, name, "<<" + name + "：" + mes, color);
			}
			else if (TYPE_GM_MESSAGE == type)
			{
				if (MasterData.GM_LEVEL > 0)
				{
					return new MessageLog(type, name, "<<" + name + "：" + mes, color);
				}
				else
				{
					return new MessageLog(type, name, mes, color);
				}
			}
			return new MessageLog(type, name, name + "：" + mes, color);
		}

		/// <summary>
		/// 自分のチャットを作成する. </summary>
		private static MessageLog createMyMessageLog(ChatLog chatLog, string myName)
		{
			// For your own whispers chatLog.name is the recipient, shown after ">>". A GM-type
			// line becomes WISPER but keeps the GM colour when MasterData.GM_LEVEL is above 0;
			// otherwise null is returned, which FieldChat.addLog ignores.
			if (TYPE_WISPER == chatLog.type)
			{
				return new MessageLog(chatLog.type, myName, ">>" + chatLog.name + "：" + chatLog.message, LOG_COLORS[chatLog.type]);
			}
			else if (TYPE_GM_MESSAGE == chatLog.type)
			{
				if (MasterData.GM_LEVEL > 0)
				{
					return new MessageLog(TYPE_WISPER, myName, ">>" + chatLog.name + "：" + chatLog.message, LOG_COLORS[chatLog.type]);
				}
				else
				{
					return null;
				}
			}
			return new MessageLog(chatLog.type, myName, myName + "：" + chatLog.message, LOG_COLORS[chatLog.type]);
		}
	}

	/// <summary>
	/// One stored entry or one display line. next chains it inside a Chat list or inside a
	/// getMessages result.
	/// </summary>
	public class MessageLog
	{
		public int type;
		public string name;
		public string message;
		public int color;
		public MessageLog next;

		public MessageLog(int type, string name, string mes, int color)
		{
			this.type = type;
			this.name = name;
			message = mes;
			this.color = color;
			next = null;
		}

		public MessageLog[] split(int width)
		{
			// Each piece becomes a new MessageLog with the same type, name and colour, and with
			// next set to null; the original entry is left unchanged.
			string[] str = com.garnorex.ellicia.util.StringUtil.split(message, width);
			MessageLog[] ms = new MessageLog[str.Length];
			for (int j = 0; j < str.Length; j++)
			{
				ms[j] = new MessageLog(type, name, str[j], color);
			}
			return ms;
		}
	}
}

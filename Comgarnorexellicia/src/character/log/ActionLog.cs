/*
 * Record of one executed skill in a singly linked list of entries. It is read from a binary stream
 * as skill id, level and delay, then a byte count of DamageLog records, which are chained in read
 * order. clear walks a list from a given entry and unlinks each node.
 */
using java.io;

namespace com.garnorex.ellicia.character.log
{
	/// <summary>アクションの実行履歴</summary>
	public class ActionLog
	{
		/// <summary>スキルID</summary>
		public int skillId;
		/// <summary>スキルレベル</summary>
		public sbyte skillLevel;
		/// <summary>ダメージログ</summary>
		public DamageLog damageLog;
		/// <summary>次のログ</summary>
		public ActionLog next;
		/// <summary>
		/// create does not read this field, so it stays -1 unless set elsewhere.
		/// </summary>
		public int summonIndex = -1;

		/// <summary>処理開始までの遅延値</summary>
		public int delay;

		/// <summary>コンストラクタ
		/// </summary>
		public ActionLog() {
			damageLog = null;
			next = null;
		}

		/// <summary>データの生成
		/// </summary>
		/// <param name="dis">入力ストリーム</param>
		public void create(DataInputStream dis) {
			skillId = dis.readInt();
			skillLevel = dis.readByte();
			delay = dis.readInt();

			// With a count of zero, damageLog stays null.
			int damageLogCount = dis.readByte();
			DamageLog dmgLog = null;
			// dmgLog tracks the tail so each record is appended directly. Three records A, B, C
			// give damageLog=A, A.next=B, B.next=C.
			for (int i = 0; i < damageLogCount; i++) {
				DamageLog newLog = new DamageLog();
				newLog.read(dis);
				if (damageLog == null) {
					damageLog = newLog;
				} else {
					dmgLog.next = newLog;
				}
				dmgLog = newLog;
			}

		}

		/// <summary>全ログの破棄</summary>
		public static void clear(ActionLog actionLog) {
			if (null == actionLog) {
				return;
			}

			ActionLog next;
			// Only the next links are cut. The caller's reference is unaffected because the
			// parameter is passed by value.
			for (ActionLog log = actionLog; null != log; ) {
				next = log.next;
				log.next = null;
				log = null;
				if (null == next) {
					break;
				}
				log = next;
			}

			actionLog = null;
		}
	}
}

/*
 * One effect of a skill on one target, read from a stream. The fields are target type, UTF target
 * id, damage, and a flag byte whose bits set the hit and buff flags and say whether a list of
 * special buff ids follows. next chains records within an ActionLog. target starts null, and read
 * always leaves isCritical false.
 */
using java.io;

namespace com.garnorex.ellicia.character.log
{
	/// <summary>スキルの実行に対する影響履歴</summary>
	public class DamageLog
	{
		/// <summary>HITフラグシフト値</summary>
		public static sbyte FLAG_HIT = 0;
		/// <summary>BUFF状態フラグシフト値</summary>
		public static sbyte FLAG_BUFF = 1;
		/// <summary>特殊な(引っ付かない)BUFF状態フラグシフト値</summary>
		public static sbyte FLAG_SPECIAL_BUFF = 2;

		/// <summary>対象キャラクタのタイプ</summary>
		public sbyte targetType;

		/// <summary>対象キャラクタのID</summary>
		public string targetId;

		/// <summary>ダメージ値</summary>
		public int damage;

		/// <summary>命中フラグ</summary>
		public bool isHit;

		/// <summary>バフ状態フラグ</summary>
		public bool isBuff;

		/// <summary>特殊バフID</summary>
		public int[] specialBuffIds;

		/// <summary>クリティカル判定</summary>
		public bool isCritical;

		public DamageLog next;

		public CharacterBase target;

		/// <summary>コンストラクタ
		/// </summary>
		public DamageLog() {
			next = null;
			target = null;
		}

		/** 読み込み
		 */
		public void read(DataInputStream dis) {
			targetType = dis.readByte();
			targetId = dis.readUTF();
			damage = dis.readInt();
			sbyte flag = dis.readByte();
			// Example: a flag byte of 5 (binary 101) sets isHit, leaves isBuff false, and means a
			// length byte and that many ints follow.
			isHit = (flag & (1 << FLAG_HIT)) != 0;
			isBuff = (flag & (1 << FLAG_BUFF)) != 0;
			if((flag & (1 << FLAG_SPECIAL_BUFF)) != 0){
				// Read unsigned, so the list holds 0 to 255 ids.
				int len = dis.readUnsignedByte();
				specialBuffIds = new int[len];
				for(int i=0; i<specialBuffIds.Length; i++){
					specialBuffIds[i] = dis.readInt();
				}
			}else{
				// An empty array rather than null means specialBuffIds is always set after read.
				specialBuffIds = new int[0];
			}
			isCritical = false;
		}
	}
}

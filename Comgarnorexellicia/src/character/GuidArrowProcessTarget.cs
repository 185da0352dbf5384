/*
 * Keeps (id, count) requirements in a singly linked list whose head instance only anchors the
 * chain. Add pushes each new node at the front, so walks see entries newest first. Hunting
 * progress lowers the count on the first node matching a defeated monster id.
 * Check_AllClear_Hunting passes once no count is above zero, and Convert_string writes out the
 * entries still pending. Check_AllClear_Delivery instead compares each count with item stacks in
 * the player's bag.
 */
using System;
using com.garnorex.ellicia.data.@field;
using com.garnorex.ellicia.ui;
using com.garnorex.ellicia.ui.image;

namespace com.garnorex.ellicia.character
{
	
	/// <summary>
	/// Guid arrow process target
	/// </summary>
	public class GuidArrowProcessTarget
	{
		private int id;
		private int num;
		/// <summary>
		/// Every method starts at the head's next, so the head's own id and num are never read.
		/// </summary>
		private GuidArrowProcessTarget next;
		
		public GuidArrowProcessTarget ()
		{
		}
		
		private GuidArrowProcessTarget (int id, int num)
		{
			this.id = id;
			this.num = num;			
		}
		
		public void CountDown_HuntNum(int ID)//ハンティング倒したモンスターＩｄと一致した時、要求数を減らす処理。
		{
			for(GuidArrowProcessTarget data = next; data != null; data = data.next)
			{
				if(data.id == ID)
				{
					// Only the first node with this id is lowered, and it can drop below zero. An
					// id with no node changes nothing.
					data.num--;
					break;
				}
			}
		}
		
		public string Convert_string()//スクリプト変換用string化
		{
			string convert_str = "";
			// Entries with a count of zero or less are skipped. For example, nodes (5,2), (7,0)
			// and (9,1) give "5$2$9$1", and an empty list gives "".
			for(GuidArrowProcessTarget data = next; data != null; data = data.next)
			{
				if(data.num > 0)
				{
					if(convert_str != "")
					{
						convert_str += "$";
					}
					convert_str += data.id.ToString();
					convert_str += "$";
					convert_str += data.num.ToString();
				}
			}
			return convert_str;
		}
		
		/// <summary>
		/// ハンティング要求がすべてクリアしたかどうか( trueで条件クリア)
		/// </summary>
		/// <returns>
		/// The clear hunting.
		/// </returns>
		public bool Check_AllClear_Hunting()//ハンティング要求がすべてクリアしたかどうかのチェック（trueで条件クリア）
		{
			for(GuidArrowProcessTarget data = next; data != null; data = data.next)
			{
				if(data.num > 0)
				{
					return false;
				}
			}
			return true;
		}
		
		public bool Search_MateNode(GuidArrowProcessTarget data)
		{
			for(GuidArrowProcessTarget my_Node = next; my_Node != null; my_Node = my_Node.next)
			{
				for(GuidArrowProcessTarget nd = data.next; nd != null; nd = nd.next)
				{
					// Returns true as soon as any one (id, count) pair appears in both lists. If
					// either list is empty, it returns false.
					if(my_Node.id == nd.id && my_Node.num == nd.num)
					{
						return true;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// 求要求　アイテム所持数チェック trueで条件クリア
		/// </summary>
		/// <returns>
		/// The clear delivery.
		/// </returns>
		public bool Check_AllClear_Delivery()//求要求　アイテム所持数チェック trueで条件クリア
		{
			for(GuidArrowProcessTarget data = next; data != null; data = data.next)
			{
				bool isItemExist = false;
				
				for(com.garnorex.ellicia.item.Item item = FieldData.PLAYER_ITEMBAG.playerItem;item != null; item = item.next)
				{
					if(data.id == item.getMaster().id)
					{
						isItemExist = true;
						// The first bag item with a matching master id decides the result. Stacks
						// of later items with the same id are not added to it.
						if(data.num <= item.stack)
						{
							break;
						}
						else
						{
							return false;
						}
					}
				}
				if(!isItemExist)
				{
					return false;
				}
			}
			
			return true;
		}
		public void Add(int id, int num)
		{
			GuidArrowProcessTarget new_node = new GuidArrowProcessTarget(id, num);
			new_node.next = next;
			next = new_node;
		}
	}
}

/*
 * Buys several items in one request. For each entry it sends a catalog id and a stack count, and
 * on success it reads back the received items and money changes.
 */
namespace com.garnorex.ellicia.network.protocol.set.player;
using System;
using ellicia.item;

public class PlayerItemBuy : DataSetProtocol
{
	public const int ERROR_FAILED = 1;

	public const int ERROR_MONEY_NOT_ENOUGH = 2;

	public const int ERROR_BAG_FULL_FAILED = 3;

	public const int ERROR_RESET_ALL_ITEM_DATA = 4;

	/// <summary>
	/// true from construction until dispose, so callers can tell whether the purchase is still in
	/// progress.
	/// </summary>
	public bool isSet;

	private int[] ids;

	private int[] stacks;

	public Item[] receivedItems;

	public int[] addMoney;

	/// <summary>
	/// The id and stack arrays are parallel; stacks must be at least as long as ids.
	/// </summary>
	public PlayerItemBuy(int[] id, int[] stack) {
		category = 5;
		command = 53;
		ids = id;
		stacks = stack;
		isSet = true;
	}

	public override bool setParameter(java.io.DataOutputStream dos) {
		try {
			setRequestHeader(dos);
			// The entry count is one byte, then each entry writes its id and stack as two 4-byte
			// ints.
			dos.writeByte(ids.Length);
			for( int i = 0; i < ids.Length; i++ ) {
				dos.writeInt(ids[i]);
				dos.writeInt(stacks[i]);
			}
		} catch( Exception e ) {
			ExMethod.printStackTrace(e);
			return false;
		}
		return true;
	}

	protected override void getOriginalParameter(java.io.DataInputStream dis) {
		Tools.trace("-----------------");
		Tools.trace("this.result=" + result.ToString());
		Tools.trace("this.error=" + error.ToString());
		Tools.trace("-----------------");
		// The body is read only on success; on failure receivedItems and addMoney stay null.
		if( result ) {
			receivedItems = Tools_common.reiceiveItemData(dis);
			addMoney = Tools_common.reiceiveAddMoneyData(dis);
		}
	}

	public override void dispose() {
		isSet = false;
	}
}

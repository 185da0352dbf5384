/*
 * Asks the server to combine items. It sends the base equipment, the material items, an optional
 * item to be used in the combination and an optional item for the failure case, then reads back
 * the outcome. On success it also reads the resulting item. isEnd becomes true at dispose.
 */
namespace com.garnorex.ellicia.network.protocol.set.player;
using System;
using ellicia.item;

public class PlayerItemCompose : DataSetProtocol
{
	public static int TYPE_FAILRE = 0;

	public static int TYPE_SUCCESS = 1;

	public static int TYPE_FAILRE_SAFE = 2;

	private string equipId;

	private string[] itemIds;

	private string composeItemId;

	private string failureItemId;

	public bool isEnd;

	public int failureType;

	public Item getItem;

	public bool isReflect;

	/// <summary>
	/// items[0] is the base equipment and the rest are materials. With three items, equipId is
	/// items[0] and itemIds holds the ids of items[1] and items[2].
	/// </summary>
	public PlayerItemCompose(Item[] items, Item failureItem) {
		category = 5;
		command = 48;
		equipId = items[0].id;
		itemIds = new string[items.Length - 1];
		for( int i = 0; i < itemIds.Length; i++ ) {
			itemIds[i] = items[i + 1].id;
		}
		// An empty string stands for "none"; this constructor never sends an item for the
		// combination.
		composeItemId = "";
		if( failureItem != null ) {
			failureItemId = failureItem.id;
		} else {
			failureItemId = "";
		}
		isEnd = false;
		isReflect = false;
		getItem = null;
	}

	/// <summary>
	/// Here the equipment is passed on its own, every entry in items is a material, and no failure
	/// item is sent.
	/// </summary>
	public PlayerItemCompose(Item equip, Item[] items, Item composeItem) {
		category = 5;
		command = 48;
		equipId = equip.id;
		itemIds = new string[items.Length];
		for( int i = 0; i < itemIds.Length; i++ ) {
			itemIds[i] = items[i].id;
		}
		composeItemId = composeItem.id;
		failureItemId = "";
		isEnd = false;
		isReflect = false;
		getItem = null;
	}

	public override bool setParameter(java.io.DataOutputStream dos) {
		try {
			setRequestHeader(dos);
			// The order is fixed: equipment id, material count as a byte, each material id, then
			// the combination item id and the failure item id.
			dos.writeUTF(equipId);
			dos.writeByte(itemIds.Length);
			for( int i = 0; i < itemIds.Length; i++ ) {
				dos.writeUTF(itemIds[i]);
			}
			dos.writeUTF(composeItemId);
			dos.writeUTF(failureItemId);
		} catch( Exception e ) {
			ExMethod.printStackTrace(e);
			return false;
		}
		return true;
	}

	protected override void getOriginalParameter(java.io.DataInputStream dis) {
		if( result ) {
			// The outcome byte is compared with the TYPE_ constants. Only TYPE_SUCCESS (1) is
			// followed by an item record, which is read into getItem.
			failureType = dis.readUnsignedByte();
			if( TYPE_SUCCESS == failureType ) {
				getItem = new Item();
				getItem.read(dis);
			}
		}
	}

	public override void dispose() {
		isEnd = true;
	}
}

/*
 * Sends the result of one field work action: its id, the item used, and whether it ran
 * automatically and succeeded. isEnd becomes true at dispose so callers can see the request has
 * finished.
 */
namespace com.garnorex.ellicia.network.protocol.set.player;
using System;

public class PlayerFieldWorkSet : DataSetProtocol
{
	private int fieldWorkId;

	private string itemId;

	private bool isAuto;

	public bool isSuccess;

	public bool isEnd;

	public PlayerFieldWorkSet(int fieldWorkId, string itemId, bool isAuto, bool isSuccess) {
		category = 5;
		command = 76;
		this.fieldWorkId = fieldWorkId;
		this.itemId = itemId;
		this.isAuto = isAuto;
		this.isSuccess = isSuccess;
		isEnd = false;
	}

	public override bool setParameter(java.io.DataOutputStream dos) {
		try {
			setRequestHeader(dos);
			// A fixed leading byte of 1 comes before the entry's fields.
			dos.writeByte(1);
			dos.writeInt(fieldWorkId);
			dos.writeUTF(itemId);
			// Both flags are written as bytes, 1 for true and 0 for false.
			dos.writeByte(isAuto ? 1 : 0);
			dos.writeByte(isSuccess ? 1 : 0);
		} catch( Exception e ) {
			ExMethod.printStackTrace(e);
			return false;
		}
		return true;
	}

	protected override void getOriginalParameter(java.io.DataInputStream dis) {
	}

	public override void dispose() {
		isEnd = true;
	}
}

/*
 * Sends the equipped item ids, with each item listed once. set stores the caller's array.
 * setSendData copies it, removes repeated references and collects ids. setParameter writes them
 * and dispose clears them.
 */
namespace com.garnorex.ellicia.network.protocol.set.player;
using System;
using ellicia.item;

public class PlayerEquipSet : PeriodicDataSetProtocol
{
	private Item[] equipments;

	private string[] sendEquipmentIds;

	public PlayerEquipSet() {
		equipments = null;
		sendEquipmentIds = null;
		category = 5;
		command = 46;
	}

	/// <summary>
	/// Stores the reference only; the array is read when setSendData runs.
	/// </summary>
	public void set(Item[] equipments) {
		this.equipments = equipments;
	}

	public override bool isSet() {
		if( sendEquipmentIds != null ) {
			return true;
		}
		if( equipments != null ) {
			return true;
		}
		return false;
	}

	public override void setSendData() {
		if( equipments != null ) {
			// Works on a copy so nulling duplicates leaves the caller's array intact.
			Item[] array = new Item[equipments.Length];
			for( int i = 0; i < equipments.Length; i++ ) {
				array[i] = equipments[i];
			}
			equipments = null;
			// Repeats are found by reference. For each item seen again later, the earlier slot is
			// cleared, so [X, Y, X] sends Y then X.
			for( int j = 0; j < array.Length; j++ ) {
				if( array[j] != null ) {
					for( int k = j + 1; k < array.Length; k++ ) {
						if( array[j] == array[k] ) {
							array[j] = null;
							break;
						}
					}
				}
			}
			// Counts the remaining items so the id array is sized exactly.
			int num = 0;
			for( int l = 0; l < array.Length; l++ ) {
				if( array[l] != null ) {
					num++;
				}
			}
			sendEquipmentIds = new string[num];
			num = 0;
			for( int m = 0; m < array.Length; m++ ) {
				if( array[m] != null ) {
					sendEquipmentIds[num] = array[m].id;
					num++;
				}
			}
		}
	}

	public override bool setParameter(java.io.DataOutputStream dos) {
		try {
			setRequestHeader(dos);
			// The id count goes out as one byte, followed by each id as a UTF string.
			dos.writeByte(sendEquipmentIds.Length);
			for( int i = 0; i < sendEquipmentIds.Length; i++ ) {
				dos.writeUTF(sendEquipmentIds[i]);
			}
		} catch( Exception e ) {
			ExMethod.printStackTrace(e);
			return false;
		}
		return true;
	}

	protected override void getOriginalParameter(java.io.DataInputStream dis) {
	}

	public override void dispose() {
		sendEquipmentIds = null;
	}
}

/*
 * Sends the player's avatar item ids as a deduplicated list. set stores the caller's array.
 * setSendData copies it, drops repeated references and turns the rest into ids. setParameter
 * writes those ids and dispose clears them.
 */
namespace com.garnorex.ellicia.network.protocol.set.player;
using System;
using ellicia.item;

public class PlayerAvatarSet : PeriodicDataSetProtocol
{
	private Item[] avatars;

	private string[] sendAvatarIds;

	public PlayerAvatarSet() {
		avatars = null;
		sendAvatarIds = null;
		category = 5;
		command = 10;
	}

	/// <summary>
	/// Only the reference is stored, so changes the caller makes to the array before setSendData
	/// are what get sent.
	/// </summary>
	public void set(Item[] equipments) {
		avatars = equipments;
	}

	public override bool isSet() {
		if( sendAvatarIds != null ) {
			return true;
		}
		if( avatars != null ) {
			return true;
		}
		return false;
	}

	public override void setSendData() {
		if( avatars != null ) {
			// Deduplication works on a copy, so the caller's array is never nulled out.
			Item[] array = new Item[avatars.Length];
			for( int i = 0; i < avatars.Length; i++ ) {
				array[i] = avatars[i];
			}
			avatars = null;
			// Compares references, not ids. When an item appears twice, the earlier slot is
			// cleared and the last one is kept: [A, B, A] becomes [null, B, A] and sends B then A.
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
			// The first pass counts the survivors so the id array can be sized exactly.
			int num = 0;
			for( int l = 0; l < array.Length; l++ ) {
				if( array[l] != null ) {
					num++;
				}
			}
			sendAvatarIds = new string[num];
			num = 0;
			for( int m = 0; m < array.Length; m++ ) {
				if( array[m] != null ) {
					sendAvatarIds[num] = array[m].id;
					num++;
				}
			}
		}
	}

	public override bool setParameter(java.io.DataOutputStream dos) {
		try {
			setRequestHeader(dos);
			dos.writeByte(sendAvatarIds.Length);
			for( int i = 0; i < sendAvatarIds.Length; i++ ) {
				dos.writeUTF(sendAvatarIds[i]);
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
		sendAvatarIds = null;
	}
}

/*
 * Asks the server to delete a player by id. The id is written as a single UTF string after the
 * header.
 */
namespace com.garnorex.ellicia.network.protocol.set.player;
using System;

public class PlayerDelete : DataSetProtocol
{
	private string playerId;

	public PlayerDelete(string id) {
		playerId = id;
		category = 5;
		command = 2;
	}

	/// <summary>
	/// Drops the id reference once the request is done.
	/// </summary>
	public override void dispose() {
		playerId = null;
	}

	public override bool setParameter(java.io.DataOutputStream dos) {
		try {
			setRequestHeader(dos);
			dos.writeUTF(playerId);
		} catch( Exception e ) {
			ExMethod.printStackTrace(e);
			return false;
		}
		return true;
	}

	protected override void getOriginalParameter(java.io.DataInputStream dis) {
	}
}

/*
 * Collects buff changes and sends them in one batch. set adds buffs to a pending chain.
 * setSendData appends that chain to the outgoing one, setParameter writes every outgoing buff and
 * dispose drops the outgoing chain.
 */
namespace com.garnorex.ellicia.network.protocol.set.player;
using System;
using ellicia.buff;

public class PlayerBuffSet : PeriodicDataSetProtocol
{
	/// <summary>
	/// Pending chain head, linked through each buff's next field.
	/// </summary>
	private Buff buffSetLog;

	private Buff sendBuffSetLog;

	public PlayerBuffSet() {
		buffSetLog = null;
		sendBuffSetLog = null;
		category = 5;
		command = 68;
	}

	/// <summary>
	/// Adds at the tail so buffs go out in the order they were reported.
	/// </summary>
	public void set(Buff buff) {
		if( buffSetLog == null ) {
			buffSetLog = buff;
		} else {
			for( Buff buff2 = buffSetLog; buff2 != null; buff2 = buff2.next ) {
				if( buff2.next == null ) {
					buff2.next = buff;
					return;
				}
			}
		}
	}

	public override bool isSet() {
		if( sendBuffSetLog != null ) {
			return true;
		}
		if( buffSetLog != null ) {
			return true;
		}
		return false;
	}

	public override void setSendData() {
		if( sendBuffSetLog == null ) {
			sendBuffSetLog = buffSetLog;
		} else {
			// Unsent buffs stay at the front and newly pending ones follow them.
			for( Buff buff = sendBuffSetLog; buff != null; buff = buff.next ) {
				if( buff.next == null ) {
					buff.next = buffSetLog;
					break;
				}
			}
		}
		buffSetLog = null;
	}

	public override bool setParameter(java.io.DataOutputStream dos) {
		try {
			setRequestHeader(dos);
			// The count comes before the entries, so the chain is walked twice.
			int num = 0;
			for( Buff buff = sendBuffSetLog; buff != null; buff = buff.next ) {
				num++;
			}
			dos.writeByte(num);
			for( Buff buff2 = sendBuffSetLog; buff2 != null; buff2 = buff2.next ) {
				dos.writeInt(buff2.id);
				dos.writeFloat(buff2.scale);
				// The delete flag is sent as a byte, 1 for a removed buff and 0 otherwise.
				dos.writeByte(buff2.isDelete ? 1 : 0);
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
		sendBuffSetLog = null;
	}
}

/*
 * Queues combat action records for periodic upload and writes them, each with its nested damage
 * entries, into one request. set adds records to a pending chain. setSendData moves that chain
 * onto the end of the outgoing chain, so outgoing records that were not disposed go out again with
 * the newer ones. setParameter writes the outgoing chain and dispose releases it, leaving only
 * records added since the last setSendData.
 */
namespace com.garnorex.ellicia.network.protocol.set.player;
using System;
using ellicia.character.log;

public class PlayerActionLogSet : PeriodicDataSetProtocol
{
	/// <summary>
	/// Head of the pending chain, linked through each record's next field; null when nothing is
	/// queued.
	/// </summary>
	private ActionLog actionLog;

	/// <summary>
	/// Head of the outgoing chain, kept until dispose.
	/// </summary>
	private ActionLog sendActionLog;

	public PlayerActionLogSet() {
		actionLog = null;
		sendActionLog = null;
		category = 5;
		command = 43;
	}

	/// <summary>
	/// Records stay in arrival order because each one is added at the tail, so each call walks the
	/// whole pending chain.
	/// </summary>
	public void set(ActionLog actionLog) {
		if( this.actionLog == null ) {
			this.actionLog = actionLog;
			return;
		}
		for( ActionLog actionLog2 = this.actionLog; actionLog2 != null; actionLog2 = actionLog2.next ) {
			if( actionLog2.next == null ) {
				actionLog2.next = actionLog;
				return;
			}
		}
	}

	public override bool isSet() {
		if( sendActionLog != null ) {
			return true;
		}
		if( actionLog != null ) {
			return true;
		}
		return false;
	}

	public override void setSendData() {
		if( sendActionLog == null ) {
			sendActionLog = actionLog;
		} else {
			// Joins the pending chain onto the tail; if nothing is pending, the outgoing chain is
			// unchanged.
			for( ActionLog actionLog = sendActionLog; actionLog != null; actionLog = actionLog.next ) {
				if( actionLog.next == null ) {
					actionLog.next = this.actionLog;
					break;
				}
			}
		}
		// Clearing the pending head keeps later set calls from touching nodes that now belong to
		// the outgoing chain.
		this.actionLog = null;
	}

	public override bool setParameter(java.io.DataOutputStream dos) {
		try {
			setRequestHeader(dos);
			int num = 0;
			// Counts the nodes first because the format puts the record count before the records.
			for( ActionLog actionLog = sendActionLog; actionLog != null; actionLog = actionLog.next ) {
				num++;
			}
			dos.writeByte(num);
			for( ActionLog actionLog2 = sendActionLog; actionLog2 != null; actionLog2 = actionLog2.next ) {
				dos.writeByte(actionLog2.summonIndex);
				dos.writeInt(actionLog2.skillId);
				dos.writeByte(actionLog2.skillLevel);
				dos.writeInt(actionLog2.delay);
				// Each record carries its own count of damage entries, counted the same way before
				// they are written.
				int num2 = 0;
				for( DamageLog damageLog = actionLog2.damageLog; damageLog != null; damageLog = damageLog.next ) {
					num2++;
				}
				dos.writeByte(num2);
				for( DamageLog damageLog2 = actionLog2.damageLog; damageLog2 != null; damageLog2 = damageLog2.next ) {
					dos.writeByte(damageLog2.targetType);
					dos.writeUTF(damageLog2.targetId);
					dos.writeInt(damageLog2.damage);
					// Each true flag ORs in one bit at the position its DamageLog constant gives;
					// an entry with neither flag sends 0.
					sbyte b = 0;
					if( damageLog2.isHit ) {
						b = (sbyte)(b | 1 << DamageLog.FLAG_HIT);
					}
					if( damageLog2.isBuff ) {
						b = (sbyte)(b | 1 << DamageLog.FLAG_BUFF);
					}
					dos.writeByte(b);
				}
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
		ActionLog.clear(sendActionLog);
		sendActionLog = null;
	}
}

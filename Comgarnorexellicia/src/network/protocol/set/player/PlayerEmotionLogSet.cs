/*
 * Queues emote events and uploads their type codes in one request. set builds a pending chain.
 * setSendData moves it behind any outgoing chain, setParameter writes one type byte per event and
 * dispose releases the outgoing chain.
 */
namespace com.garnorex.ellicia.network.protocol.set.player;
using System;
using ellicia.character.log;

public class PlayerEmotionLogSet : PeriodicDataSetProtocol
{
	/// <summary>
	/// Pending chain head, linked through each entry's next field; null when empty.
	/// </summary>
	private EmotionLog emotionLog;

	private EmotionLog sendEmotionLog;

	public PlayerEmotionLogSet() {
		emotionLog = null;
		sendEmotionLog = null;
		category = 5;
		command = 26;
	}

	/// <summary>
	/// Keeps arrival order by walking to the tail before linking.
	/// </summary>
	public void set(EmotionLog emotionLog) {
		if( this.emotionLog == null ) {
			this.emotionLog = emotionLog;
			return;
		}
		for( EmotionLog emotionLog2 = this.emotionLog; emotionLog2 != null; emotionLog2 = emotionLog2.next ) {
			if( emotionLog2.next == null ) {
				emotionLog2.next = emotionLog;
				return;
			}
		}
	}

	public override bool isSet() {
		if( sendEmotionLog != null ) {
			return true;
		}
		if( emotionLog != null ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// If an outgoing chain exists, pending events follow it, so unsent events go out again with
	/// the new ones.
	/// </summary>
	public override void setSendData() {
		if( sendEmotionLog == null ) {
			sendEmotionLog = emotionLog;
		} else {
			for( EmotionLog emotionLog = sendEmotionLog; emotionLog != null; emotionLog = emotionLog.next ) {
				if( emotionLog.next == null ) {
					emotionLog.next = this.emotionLog;
					break;
				}
			}
		}
		// Clearing the pending head stops later set calls from changing the chain being sent.
		this.emotionLog = null;
	}

	public override bool setParameter(java.io.DataOutputStream dos) {
		try {
			setRequestHeader(dos);
			// The count must come before the entries, so the chain is counted first.
			int num = 0;
			for( EmotionLog emotionLog = sendEmotionLog; emotionLog != null; emotionLog = emotionLog.next ) {
				num++;
			}
			dos.writeByte(num);
			for( EmotionLog emotionLog2 = sendEmotionLog; emotionLog2 != null; emotionLog2 = emotionLog2.next ) {
				dos.writeByte(emotionLog2.type);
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
		sendEmotionLog = null;
	}
}

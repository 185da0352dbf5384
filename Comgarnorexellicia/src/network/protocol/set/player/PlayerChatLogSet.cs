/*
 * Buffers chat messages and uploads them in batches. set adds each message to a pending chain.
 * setSendData joins that chain onto the outgoing chain, setParameter writes every outgoing message
 * and dispose clears the outgoing chain.
 */
namespace com.garnorex.ellicia.network.protocol.set.player;
using System;
using ellicia.chat;

public class PlayerChatLogSet : PeriodicDataSetProtocol
{
	private ChatLog chatLog;

	private ChatLog sendChatLog;

	public PlayerChatLogSet() {
		chatLog = null;
		sendChatLog = null;
		category = 5;
		command = 18;
	}

	/// <summary>
	/// Adds at the tail, so messages keep their order.
	/// </summary>
	public void set(ChatLog chatLog) {
		if( this.chatLog == null ) {
			this.chatLog = chatLog;
		} else {
			for( ChatLog chatLog2 = this.chatLog; chatLog2 != null; chatLog2 = chatLog2.next ) {
				if( chatLog2.next == null ) {
					chatLog2.next = chatLog;
					return;
				}
			}
		}
	}

	public override bool isSet() {
		if( sendChatLog != null ) {
			return true;
		}
		if( chatLog != null ) {
			return true;
		}
		return false;
	}

	public override void setSendData() {
		if( sendChatLog == null ) {
			sendChatLog = chatLog;
		} else {
			// When the outgoing chain already has messages, the pending chain is attached after
			// its last node. Messages that were never disposed are sent again, ahead of the new
			// ones.
			for( ChatLog chatLog = sendChatLog; chatLog != null; chatLog = chatLog.next ) {
				if( chatLog.next == null ) {
					chatLog.next = this.chatLog;
					break;
				}
			}
		}
		// Clears the pending head so set starts a new chain instead of growing the outgoing one.
		this.chatLog = null;
	}

	public override bool setParameter(java.io.DataOutputStream dos) {
		try {
			setRequestHeader(dos);
			int num = 0;
			for( ChatLog chatLog = sendChatLog; chatLog != null; chatLog = chatLog.next ) {
				num++;
			}
			dos.writeByte(num);
			// Each message writes its type as a 4-byte int, then the text and the name as UTF
			// strings.
			for( ChatLog chatLog2 = sendChatLog; chatLog2 != null; chatLog2 = chatLog2.next ) {
				dos.writeInt(chatLog2.type);
				dos.writeUTF(chatLog2.message);
				dos.writeUTF(chatLog2.name);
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
		sendChatLog = null;
	}
}

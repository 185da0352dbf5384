/*
 * Batches party invite ids and sends them as one category 8, command 4 list. set appends to the
 * pending chain. setSendData moves it onto the end of the send chain and clears it. setParameter
 * writes a count byte and the ids. dispose drops only the send chain, so ids queued after the last
 * setSendData survive it.
 */
using System;
using System.Runtime.CompilerServices;
using com.garnorex.ellicia.network.model;
using java.io;


namespace com.garnorex.ellicia.network.protocol.set
{
    public class PartyInviteSet : PeriodicDataSetProtocol
    {
        private LinkId invitePlayerId;

        private LinkId sendPlayerId;

        public PartyInviteSet()
        {
            this.invitePlayerId = null;
            this.sendPlayerId = null;
            base.category = 8;
            base.command = 4;
        }

        /// <summary>
        /// An empty chain takes the new node as head. Otherwise the tail is found and extended,
        /// keeping call order and duplicates.
        /// </summary>
        public void @set(string id)
        {
            if (this.invitePlayerId == null)
            {
                this.invitePlayerId = new LinkId(id);
                return;
            }
            for (LinkId linkId = this.invitePlayerId; linkId != null; linkId = linkId.next)
            {
                if (linkId.next == null)
                {
                    linkId.next = new LinkId(id);
                    return;
                }
            }
        }

        /// <summary>
        /// True while either chain holds ids; the send chain counts until dispose clears it.
        /// </summary>
        public override bool isSet()
        {
            return this.sendPlayerId != null || this.invitePlayerId != null;
        }

        public override void setSendData()
        {
            if (this.sendPlayerId == null)
            {
                this.sendPlayerId = this.invitePlayerId;
            }
            else
            {
                // Example: send chain x plus pending y, z gives x, y, z.
                for (LinkId linkId = this.sendPlayerId; linkId != null; linkId = linkId.next)
                {
                    if (linkId.next == null)
                    {
                        linkId.next = this.invitePlayerId;
                        break;
                    }
                }
            }
            // Clearing the pending head keeps later set calls from extending nodes already linked
            // into the send chain.
            this.invitePlayerId = null;
        }

        public override bool setParameter(DataOutputStream dos)
        {
            try
            {
                base.setRequestHeader(dos);
                int num = 0;
                for (LinkId linkId = this.sendPlayerId; linkId != null; linkId = linkId.next)
                {
                    num++;
                }
                // The count is one byte, taken in a first pass over the chain the second loop
                // writes.
                dos.writeByte(num);
                for (LinkId linkId2 = this.sendPlayerId; linkId2 != null; linkId2 = linkId2.next)
                {
                    dos.writeUTF(linkId2.id);
                }
            }
            catch (Exception exception)
            {
                ExMethod.printStackTrace(exception);
                return false;
            }
            return true;
        }

        protected override void getOriginalParameter(DataInputStream dis)
        {
        }

        public override void dispose()
        {
            this.sendPlayerId = null;
        }
    }
}

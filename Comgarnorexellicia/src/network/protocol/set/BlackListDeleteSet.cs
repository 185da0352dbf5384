/*
 * Collects ids in two singly linked LinkId chains and sends them as one category 14, command 3
 * list. set appends to the pending chain. setSendData moves that chain onto the end of the send
 * chain and empties it. setParameter writes the send chain, and dispose drops it. Ids added after
 * the last setSendData stay pending across dispose.
 */
using System;
using System.Runtime.CompilerServices;
using com.garnorex.ellicia.network.model;
using java.io;


namespace com.garnorex.ellicia.network.protocol.set
{
    public class BlackListDeleteSet : PeriodicDataSetProtocol
    {
        private LinkId expelPlayerId;

        private LinkId sendPlayerId;

        public BlackListDeleteSet()
        {
            this.expelPlayerId = null;
            this.sendPlayerId = null;
            base.category = 14;
            base.command = 3;
        }

        /// <summary>
        /// Walks to the tail and appends there, so ids keep their call order and duplicates are
        /// kept.
        /// </summary>
        public void @set(string id)
        {
            if (this.expelPlayerId == null)
            {
                this.expelPlayerId = new LinkId(id);
                return;
            }
            for (LinkId linkId = this.expelPlayerId; linkId != null; linkId = linkId.next)
            {
                if (linkId.next == null)
                {
                    linkId.next = new LinkId(id);
                    return;
                }
            }
        }

        /// <summary>
        /// Stays true while the send chain is still held, that is until dispose, even if no new ids
        /// were added.
        /// </summary>
        public override bool isSet()
        {
            return this.sendPlayerId != null || this.expelPlayerId != null;
        }

        /// <summary>
        /// Example: set("a"), set("b"), setSendData gives the send chain a then b. Then set("c")
        /// and setSendData give a, b, c and leave the pending chain null.
        /// </summary>
        public override void setSendData()
        {
            if (this.sendPlayerId == null)
            {
                this.sendPlayerId = this.expelPlayerId;
            }
            else
            {
                for (LinkId linkId = this.sendPlayerId; linkId != null; linkId = linkId.next)
                {
                    if (linkId.next == null)
                    {
                        linkId.next = this.expelPlayerId;
                        break;
                    }
                }
            }
            // Clearing the pending head makes later set calls start a new chain instead of
            // extending nodes that now belong to the send chain.
            this.expelPlayerId = null;
        }

        public override bool setParameter(DataOutputStream dos)
        {
            try
            {
                base.setRequestHeader(dos);
                // The count goes out as one byte ahead of the ids, so it is taken in a first pass
                // over the same chain.
                int num = 0;
                for (LinkId linkId = this.sendPlayerId; linkId != null; linkId = linkId.next)
                {
                    num++;
                }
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

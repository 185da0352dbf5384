/*
 * Sends one item as a fixed byte of 1, the item's id string and its stack int, in a category 11,
 * command 7 request.
 */
using System;
using System.Runtime.CompilerServices;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.network.protocol;
using java.io;


namespace com.garnorex.ellicia.network.protocol.set.trade
{
    public class TradeBoxItemSet : DataSetProtocol
    {
        /// <summary>
        /// Must stay non-null until setParameter has run.
        /// </summary>
        private Item data;

        public TradeBoxItemSet(Item item)
        {
            base.category = 11;
            base.command = 7;
            this.data = item;
        }

        public override bool setParameter(DataOutputStream dos)
        {
            try
            {
                base.setRequestHeader(dos);
                dos.writeByte(1);
                dos.writeUTF(this.data.id);
                dos.writeInt(this.data.stack);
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
            // With the item cleared, setParameter run after dispose would throw on data.id and
            // return false.
            this.data = null;
        }
    }
}

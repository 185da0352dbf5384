/*
 * Sends one item in a category 4, command 11 request: a fixed byte of 1, the item's id string and
 * its stack int. isEnd becomes true when the object is disposed.
 */
using System;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.network.protocol;
using java.io;


namespace com.garnorex.ellicia.network.protocol.set.warehouse
{
    public class PlayerItemToWarehouse : DataSetProtocol
    {
        /// <summary>
        /// Public and kept after sending, since dispose only sets isEnd and leaves the item in
        /// place.
        /// </summary>
        public Item item;

        public bool isEnd;

        public PlayerItemToWarehouse(Item item)
        {
            base.category = 4;
            base.command = 11;
            this.item = item;
            this.isEnd = false;
        }

        public override bool setParameter(DataOutputStream dos)
        {
            try
            {
                base.setRequestHeader(dos);
                dos.writeByte(1);
                dos.writeUTF(this.item.id);
                dos.writeInt(this.item.stack);
            }
            catch (Exception exception)
            {
                ExMethod.printStackTrace(exception);
            }
            return true;
        }

        protected override void getOriginalParameter(DataInputStream dis)
        {
        }

        public override void dispose()
        {
            this.isEnd = true;
        }
    }
}

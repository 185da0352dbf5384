/*
 * Sends one item in a category 4, command 10 request: a fixed byte of 1, the item's id string and
 * its stack int. When the reply succeeds, it reads the items that come back.
 */
using System;
using System.Runtime.CompilerServices;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.network.model;
using com.garnorex.ellicia.network.protocol;
using java.io;


namespace com.garnorex.ellicia.network.protocol.set.warehouse
{
    public class WarehouseItemToPlayerBag : DataSetProtocol
    {
        /// <summary>
        /// Values the reply's error byte can be compared against. The parsing in this class does
        /// not branch on them.
        /// </summary>
        public const int ERROR_SERVER_ERROR = 1;

        public const int ERROR_CRITICAL = 2;

        public const int ERROR_RESET_ALL_ITEM = 3;

        public const int ERROR_BAG_FULL = 4;

        public Item item;

        public int key;

        public bool isEnd;

        public Item[] receivedItems;

        public WarehouseItemToPlayerBag(Item item, int key)
        {
            base.category = 4;
            base.command = 10;
            this.item = item;
            this.key = key;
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
            // receivedItems stays null when result is false, so readers should check result or
            // null first. On success the rest of the stream goes to Tools_common.reiceiveItemData.
            if (this.result)
            {
                this.receivedItems = Tools_common.reiceiveItemData(dis);
            }
        }

        public override void dispose()
        {
            this.isEnd = true;
        }
    }
}

/*
 * Decodes one combined reply that holds the item master list plus eight related tables.
 * getParameter reads the header and an int count of items, then eight sections, each a one-byte
 * count followed by that many records. These sections come in a fixed order that must match the
 * server's layout exactly. The item list goes to datas and the other tables to the public array
 * fields, which callers read after a true result. Nothing is written as request parameters.
 */
using System;
using java.io;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.master.item;

namespace com.garnorex.ellicia.network.protocol.request.master
{
    public class MasterItemRequest : DataRequestProtocol
    {
        /// <summary>
        /// Filled by getParameter from the first byte-counted section; the fields below follow in
        /// wire order.
        /// </summary>
        public MasterItemSlotRelease[] mstItemSlotReleases;

        public MasterItemSphereRemove[] mstItemSphereRemoves;

        public MasterItemUpgradeFailure[] mstItemUpgradeFailures;

        public MasterItemCompose[] mstItemComposes;

        public MasterItemComposeFailure[] mstItemComposeFailures;

        public MasterItemProductionFailure[] mstItemProductionFailures;

        public MasterItemProductionSupport[] mstItemProductionSupports;

        public MasterFishingCostItem[] mstFishingCostItems;        
        public MasterItemRequest()
        {
            category = 2;
            command = 4;
            requestAll();
        }
        
        public override bool getParameter(DataInputStream dis)
        {
            try
            {
                getResponseHeader(dis);
                // Each entry is read as a full Item record, and only the object returned by its
                // getMaster() is kept in the array.
                MasterItem[] array = new MasterItem[dis.readInt()];
                for (int i = 0; i < array.Length; i++)
                {
                    Item item = new Item();
                    item.read(dis);
                    array[i] = item.getMaster();
                }
                // Counts from here on are single bytes: readByte gives -128..127 and
                // readUnsignedByte 0..255. A negative count makes the array allocation throw,
                // which the catch reports as a false result.
                mstItemSlotReleases = new MasterItemSlotRelease[dis.readByte()];
                for (int j = 0; j < mstItemSlotReleases.Length; j++)
                {
                    mstItemSlotReleases[j] = new MasterItemSlotRelease();
                    mstItemSlotReleases[j].read(dis);
                }
                mstItemSphereRemoves = new MasterItemSphereRemove[dis.readUnsignedByte()];
                for (int k = 0; k < mstItemSphereRemoves.Length; k++)
                {
                    mstItemSphereRemoves[k] = new MasterItemSphereRemove();
                    mstItemSphereRemoves[k].read(dis);
                }
                mstItemUpgradeFailures = new MasterItemUpgradeFailure[dis.readByte()];
                for (int l = 0; l < mstItemUpgradeFailures.Length; l++)
                {
                    mstItemUpgradeFailures[l] = new MasterItemUpgradeFailure();
                    mstItemUpgradeFailures[l].read(dis);
                }
                mstItemComposes = new MasterItemCompose[dis.readUnsignedByte()];
                for (int m = 0; m < mstItemComposes.Length; m++)
                {
                    mstItemComposes[m] = new MasterItemCompose();
                    mstItemComposes[m].read(dis);
                }
                mstItemComposeFailures = new MasterItemComposeFailure[dis.readUnsignedByte()];
                for (int n = 0; n < mstItemComposeFailures.Length; n++)
                {
                    mstItemComposeFailures[n] = new MasterItemComposeFailure();
                    mstItemComposeFailures[n].read(dis);
                }
                mstItemProductionFailures = new MasterItemProductionFailure[dis.readByte()];
                for (int num = 0; num < mstItemProductionFailures.Length; num++)
                {
                    mstItemProductionFailures[num] = new MasterItemProductionFailure();
                    mstItemProductionFailures[num].read(dis);
                }
                mstItemProductionSupports = new MasterItemProductionSupport[dis.readByte()];
                for (int num2 = 0; num2 < mstItemProductionSupports.Length; num2++)
                {
                    mstItemProductionSupports[num2] = new MasterItemProductionSupport();
                    mstItemProductionSupports[num2].read(dis);
                }
                mstFishingCostItems = new MasterFishingCostItem[dis.readByte()];
                for (int num3 = 0; num3 < mstFishingCostItems.Length; num3++)
                {
                    mstFishingCostItems[num3] = new MasterFishingCostItem();
                    // Fishing cost entries are decoded with readMasterItem instead of read, so
                    // their record layout is whatever that method consumes.
                    mstFishingCostItems[num3].readMasterItem(dis);
                }
                // datas is assigned only after all nine sections have been read, so a failure
                // partway never publishes the item list.
                datas = array;
            }
            catch (Exception ex)
            {
                ExMethod.printStackTrace(ex);
                // Only datas and three of the side arrays are reset here. The slot release, sphere
                // remove, compose, compose failure and fishing cost arrays keep whatever was
                // assigned before the error.
                datas = null;
                mstItemUpgradeFailures = null;
                mstItemProductionFailures = null;
                mstItemProductionSupports = null;
                return false;
            }
            return true;
        }
        
        protected override void setOriginalParameter(DataOutputStream dos)
        {
        }
    }
}

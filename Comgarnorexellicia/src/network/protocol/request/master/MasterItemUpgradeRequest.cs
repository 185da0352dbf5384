/*
 * Loads the item upgrade master list into datas: after the header it reads an int count and that
 * many MasterItemUpgrade records. The class also carries failureItemIds and failureTypes. They are
 * set to null in the constructor, after a failed read and in dispose, and getParameter itself does
 * not fill them.
 */
using com.garnorex.ellicia.master.item;
using java.io;
using System;

namespace com.garnorex.ellicia.network.protocol.request.master
{
    public class MasterItemUpgradeRequest : DataRequestProtocol
    {
        public int[] failureItemIds;

        public byte[] failureTypes;

        /**
         * 
         * コンストラクタ
         */
        public MasterItemUpgradeRequest()
        {
            category = 2;
            command = 32;
            failureItemIds = null;
            failureTypes = null;

            requestAll();
        }

        /**
         * 返信処理
         */
        public override bool getParameter(DataInputStream dis)
        {
            try
            {
                getResponseHeader(dis);

                // The array length comes straight from the int count on the wire, so exactly that
                // many records are read, in order.
                MasterItemUpgrade[] masterItemUpgrades = new MasterItemUpgrade[dis.readInt()];

                for (int i = 0; i < masterItemUpgrades.Length; ++i)
                {
                    masterItemUpgrades[i] = new MasterItemUpgrade();
                    masterItemUpgrades[i].read(dis);
                }

                // マスターデータをset
                this.datas = masterItemUpgrades;
            }
            catch (Exception e)
            {
                ExMethod.printStackTrace(e);
                this.datas = null;
                this.failureItemIds = null;
                this.failureTypes = null;
                return false;
            }
            return true;
        }

        /**
         * パラメータ設定処理
         */
        protected override void setOriginalParameter(DataOutputStream dos)
        {
        }

        public override void dispose()
        {
            // Base cleanup runs first, then both failure arrays are dropped.
            base.dispose();
            this.failureItemIds = null;
            this.failureTypes = null;
        }
    }
}

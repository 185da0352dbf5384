/*
 * Loads the item upgrade odds master list. The constructor sets command 33 and calls requestAll().
 * getParameter reads the header, an int count and that many MasterItemUpgradeOdds records, storing
 * the array in datas. On any read error it logs, clears datas and returns false. No parameters are
 * sent.
 */
using com.garnorex.ellicia.master.item;
using java.io;
using System;

namespace com.garnorex.ellicia.network.protocol.request.master
{
    public class MasterItemUpgradeOddsRequest : DataRequestProtocol
    {
        /**
         * 
         * コンストラクタ
         */
        public MasterItemUpgradeOddsRequest()
        {
            category = 2;
            command = 33;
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

                int num = dis.readInt();
                // A count of 0 gives an empty array and a true result.
                MasterItemUpgradeOdds[] masterItemUpgradeOdds = new MasterItemUpgradeOdds[num];

                for (int i = 0; i < masterItemUpgradeOdds.Length; i++)
                {
                    masterItemUpgradeOdds[i] = new MasterItemUpgradeOdds();
                    masterItemUpgradeOdds[i].read(dis);
                }

                // マスターデータをset
                this.datas = masterItemUpgradeOdds;
            }
            catch (Exception e)
            {
                ExMethod.printStackTrace(e);
                this.datas = null;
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
    }
}

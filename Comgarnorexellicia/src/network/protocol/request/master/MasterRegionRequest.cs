/*
 * Reads region records and reorders them into an array indexed by region ID, so region n ends up
 * at index n-1. Rows go into a temporary array first. The largest ID is then found, and each row
 * is placed at its ID's slot before the result goes to datas.
 */
using com.garnorex.ellicia.master;
using java.io;
using System;

namespace com.garnorex.ellicia.network.protocol.request.master
{
    public class MasterRegionRequest : DataRequestProtocol
    {
        /**
         * 
         * コンストラクタ
         */
        public MasterRegionRequest()
        {
            category = 2;
            command = 31;
        }

        /**
         * 返信処理
         */
        public override bool getParameter(DataInputStream dis)
        {
            MasterRegion[] tmpData = null;
            MasterRegion[] newData = null;
            try
            {
                getResponseHeader(dis);
                tmpData = new MasterRegion[dis.readInt()];
                for (int i = 0; i < tmpData.Length; ++i)
                {
                    tmpData[i] = new MasterRegion();
                    tmpData[i].read(dis);
                }

                // リージョンデータをリージョンID順に再抽出
                int maxid = 0;
                // Every ID must be 1 or more; a smaller ID returns false at once without touching
                // datas.
                for (int i = 0; i != tmpData.Length; ++i)
                {	// 最大ID探索
                    if (tmpData[i].id < 1)
                    {
                        return false;
                    }
                    if (tmpData[i].id > maxid)
                    {
                        maxid = tmpData[i].id;
                    }
                }

                // For IDs 3 and 1 the array has length 3: index 0 holds ID 1, index 2 holds ID 3
                // and index 1 stays null. When an ID repeats, the later row wins.
                newData = new MasterRegion[maxid];
                for (int i = 0; i != tmpData.Length; ++i)
                {
                    newData[tmpData[i].id - 1] = tmpData[i];
                }
            }
            catch (Exception e)
            {
                ExMethod.printStackTrace(e);
                return false;
            }

            // マスターデータをset
            datas = newData;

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

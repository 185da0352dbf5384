/*
 * Reads the job level table. After the response header come an int count and, for each entry, a
 * short level followed by a long experience value, read inline into MasterJobLevel objects. The
 * array is published to datas only after the loop finishes.
 */
using com.garnorex.ellicia.network.model;
using java.io;
using System;

namespace com.garnorex.ellicia.network.protocol.request.master
{
    public class MasterJobLevelRequest : DataRequestProtocol
    {

        /**
         * 
         * コンストラクタ
         */
        public MasterJobLevelRequest()
        {
            category = 2;
            command = 21;
        }

        /**
         * 返信処理
         */
        public override bool getParameter(DataInputStream dis)
        {
            MasterJobLevel[] masterJobLevels = null;
            try
            {
                getResponseHeader(dis);
                int num = dis.readInt();
                SystemTool.println("MasterJobLevel count= : " + num);
                // With a count of 0 or less no array is made and the loop does not run, so datas
                // ends up null rather than an empty array.
                if (num > 0)
                {
                    masterJobLevels = new MasterJobLevel[num];
                }
                for (int i = 0; i < num; i++)
                {
                    masterJobLevels[i] = new MasterJobLevel();
                    masterJobLevels[i].level = dis.readShort();
                    masterJobLevels[i].experience = dis.readLong();
                }
            }
            catch (Exception e)
            {
                ExMethod.printStackTrace(e);
                this.datas = null;
                return false;
            }
            this.datas = masterJobLevels;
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

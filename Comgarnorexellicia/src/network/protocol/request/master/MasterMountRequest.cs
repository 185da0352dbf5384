/*
 * Reads the mount master list. The constructor sets command 6 and calls requestAll(). getParameter
 * reads the header, an int count and that many MasterMount records, and stores the array in datas.
 * A read error logs the exception, nulls datas and returns false.
 */
using com.garnorex.ellicia.mount;
using java.io;
using System;

namespace com.garnorex.ellicia.network.protocol.request.master
{
    public class MasterMountRequest : DataRequestProtocol
    {
        /**
         * 
         * コンストラクタ
         */
        public MasterMountRequest()
        {
            category = 2;
            command = 6;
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
                // A zero count stores an empty array and still returns true.
                MasterMount[] masterMounts = new MasterMount[num];

                for (int i = 0; i < num; ++i)
                {
                    masterMounts[i] = new MasterMount();
                    masterMounts[i].read(dis);
                }

                // マスターデータをset
                this.datas = masterMounts;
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

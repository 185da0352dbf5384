/*
 * Loads the MasterMultiHit list from the reply. The constructor sets command 13 and calls
 * requestAll(). getParameter reads the header, an int count and that many records, assigning datas
 * inside the try once the loop completes. Failures are logged, clear datas and return false. No
 * parameters are sent.
 */
using com.garnorex.ellicia.master.skill;
using java.io;
using System;

namespace com.garnorex.ellicia.network.protocol.request.master
{
    public class MasterMultiHitRequest : DataRequestProtocol
    {
        /**
         * 
         * コンストラクタ
         */
        public MasterMultiHitRequest()
        {
            category = 2;
            command = 13;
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
                // Sized from the wire count; zero gives an empty array.
                MasterMultiHit[] masterMultiHits = new MasterMultiHit[num];

                for (int i = 0; i < num; ++i)
                {
                    masterMultiHits[i] = new MasterMultiHit();
                    masterMultiHits[i].read(dis);
                }

                // マスターデータをset
                this.datas = masterMultiHits;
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

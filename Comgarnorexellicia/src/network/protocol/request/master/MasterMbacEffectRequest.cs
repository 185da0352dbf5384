/*
 * Fetches the MasterMbacEffect list. getParameter skips the response header, reads an int count,
 * then reads that many records with each record's own read method. datas is assigned only after
 * the whole loop. Errors are logged, datas is cleared and false is returned. The constructor sets
 * category 2 and command 18, and no parameters are written.
 */
using com.garnorex.ellicia.effect;
using com.garnorex.ellicia.network.model;
using java.io;
using System;

namespace com.garnorex.ellicia.network.protocol.request.master
{
    public class MasterMbacEffectRequest : DataRequestProtocol
    {

        /**
         * 
         * コンストラクタ
         */
        public MasterMbacEffectRequest()
        {
            category = 2;
            command = 18;
        }

        /**
         * 返信処理
         */
        public override bool getParameter(DataInputStream dis)
        {
            MasterMbacEffect[] list = null;
            try
            {
                getResponseHeader(dis);
                int num = dis.readInt();
                list = new MasterMbacEffect[num];
                for (int i = 0; i < num; i++)
                {
                    list[i] = new MasterMbacEffect();
                    list[i].read(dis);
                }
            }
            catch (Exception e)
            {
                ExMethod.printStackTrace(e);
                this.datas = null;
                return false;
            }
            this.datas = list;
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

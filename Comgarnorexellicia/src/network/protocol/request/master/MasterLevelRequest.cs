/*
 * Reads the base level table into datas. Each entry is a short level, a long experience value and
 * an int status point count, all read inline.
 */
using com.garnorex.ellicia.network.model;
using java.io;
using System;

namespace com.garnorex.ellicia.network.protocol.request.master
{
    public class MasterLevelRequest : DataRequestProtocol
    {
        /**
         * 
         * コンストラクタ
         */
        public MasterLevelRequest()
        {
            category = 2;
            command = 12;
        }

        /**
         * 返信処理
         */
        public override bool getParameter(DataInputStream dis)
        {
            MasterBaseLevel[] list = null;
            try
            {
                getResponseHeader(dis);

                int num = dis.readInt();
                list = new MasterBaseLevel[num];

                for (int i = 0; i < num; ++i)
                {
                    list[i] = new MasterBaseLevel();
                    list[i].level = dis.readShort();
                    list[i].experience = dis.readLong();
                    list[i].statusPoint = dis.readInt();
                }
            }
            catch (Exception e)
            {
                ExMethod.printStackTrace(e);
                this.datas = null;
                return false;
            }
            // After a successful read, the level of the last entry becomes
            // ImmediateEffectConfig.levelCap. For example, entries for levels 1 through 99 sent in
            // order give a cap of 99. This line sits outside the try, so it runs only on the
            // success path.
            ImmediateEffectConfig.levelCap = list[list.Length-1].level;
            this.datas = list;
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
            base.dispose();
        }
    }
}

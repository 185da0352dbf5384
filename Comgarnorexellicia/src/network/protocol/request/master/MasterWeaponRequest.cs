/*
 * Reads the weapon master list. After the response header, an int count gives how many
 * MasterWeapon records follow, and each is read in turn. The finished array is stored in datas.
 * Any read error logs the exception, nulls datas and returns false. The constructor sets command 7
 * and does not call requestAll().
 */
using com.garnorex.ellicia.master;
using java.io;
using System;

namespace com.garnorex.ellicia.network.protocol.request.master
{
    public class MasterWeaponRequest : DataRequestProtocol
    {
        /**
         * 
         * コンストラクタ
         */
        public MasterWeaponRequest()
        {
            category = 2;
            command = 7;
        }

        /**
         * 返信処理
         */
        public override bool getParameter(DataInputStream dis)
        {
            MasterWeapon[] list = null;
            try
            {
                getResponseHeader(dis);
                int num = dis.readInt();
                list = new MasterWeapon[num];
                for (int i = 0; i < num; ++i)
                {
                    list[i] = new MasterWeapon();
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

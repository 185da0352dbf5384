/*
 * Reads the MasterSpecialBuff list: the header, an int count, then that many records, each parsed
 * by its own read method. datas is set only after all records are read. On an error the exception
 * is logged, datas is nulled and false is returned. The constructor sets category 2 and command
 * 37.
 */
using com.garnorex.ellicia.master;
using java.io;
using System;

namespace com.garnorex.ellicia.network.protocol.request.master
{
    public class MasterSpecialBuffRequest : DataRequestProtocol
    {
        public MasterSpecialBuffRequest()
        {
            category = 2;
            command = 37;
        }

        public override bool getParameter(DataInputStream dis)
        {
            MasterSpecialBuff[] list = null;
            try
            {
                getResponseHeader(dis);
                int num = dis.readInt();
                list = new MasterSpecialBuff[num];
                for (int i = 0; i < num; i++)
                {
                    list[i] = new MasterSpecialBuff();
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

        protected override void setOriginalParameter(DataOutputStream dos)
        {
        }
    }
}

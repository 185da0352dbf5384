/*
 * Reads the world master list into datas from an int count and that many MasterWorld records after
 * the header. Errors log, null datas and return false. Before that, setOriginalParameter supplies
 * two bytes of request parameters.
 */
using System;
using java.io;
using com.garnorex.ellicia.master.world;

namespace com.garnorex.ellicia.network.protocol.request.master
{
    public class MasterWorldRequest : DataRequestProtocol
    {

        public MasterWorldRequest()
        {
            category = 2;
            command = 17;
        }

        public override bool getParameter(DataInputStream dis)
        {
            MasterWorld[] list = null;
            try
            {
                getResponseHeader(dis);
                int num = dis.readInt();
                list = new MasterWorld[num];
                for (int i = 0; i < num; i++)
                {
                    list[i] = new MasterWorld();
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
            // Writes two bytes in fixed order: a constant 1, then 1 when Ellicia.isDebug is true
            // and 0 otherwise.
            dos.writeByte(1);
            dos.writeByte(Ellicia.isDebug ? 1 : 0);
        }
    }
}

/*
 * Reads MasterBaseTransmigration records from a server reply. getParameter consumes the response
 * header, then an int count, then that many records, each parsed by its own read method. The array
 * is published through datas only after every record has been read. A read error logs the
 * exception, nulls datas and returns false. No request parameters are written.
 */
using com.garnorex.ellicia.master;
using java.io;
using System;

namespace com.garnorex.ellicia.network.protocol.request.master
{
    public class MasterBaseTransmigrationRequest : DataRequestProtocol
    {

        public MasterBaseTransmigrationRequest()
        {
            category = 2;
            command = 40;
        }

        public override bool getParameter(DataInputStream dis)
        {
            MasterBaseTransmigration[] list = null;
            try
            {
                getResponseHeader(dis);
                int num = dis.readInt();
                // A count of 0 yields an empty array rather than null, and the method still
                // returns true.
                list = new MasterBaseTransmigration[num];
                for (int i = 0; i < num; i++)
                {
                    list[i] = new MasterBaseTransmigration();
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

        public override void dispose()
        {
            base.dispose();
        }
    }
}

/*
 * Reads an int count and that many MasterJob records after the response header. The array goes to
 * datas only when every record was read without error. A failure logs, nulls datas and returns
 * false. Nothing is sent as parameters.
 */
using com.garnorex.ellicia.job;
using java.io;
using System;

namespace com.garnorex.ellicia.network.protocol.request.master
{
    public class MasterJobRequest : DataRequestProtocol
    {
        public MasterJobRequest()
        {
            category = 2;
            command = 10;
        }
        public override bool getParameter(DataInputStream dis)
        {
            MasterJob[] list = null;
            try
            {
                getResponseHeader(dis);

                int num = dis.readInt();
                // A zero count gives an empty array and a true result.
                list = new MasterJob[num];

                for (int i = 0; i < num; ++i)
                {
                    list[i] = new MasterJob();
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

/*
 * Reads an int count and that many MasterSociety records after the response header, and stores the
 * array in datas. If a read fails, datas is cleared and false is returned. No parameters are
 * written.
 */
using com.garnorex.ellicia.master;
using java.io;
using System;

namespace com.garnorex.ellicia.network.protocol.request.master
{
    public class MasterSocietyRequest : DataRequestProtocol
    {
        /// <summary>
        /// Starts false from both the field initializer and the constructor; nothing in this class
        /// changes it afterwards.
        /// </summary>
        public bool isRequested = false;

        public MasterSocietyRequest()
        {
            category = 2;
            command = 43;
            isRequested = false;
        }

        public override bool getParameter(DataInputStream dis)
        {
            MasterSociety[] list = null;
            try
            {
                getResponseHeader(dis);
                int num = dis.readInt();
                list = new MasterSociety[num];
                for (int i = 0; i < num; i++)
                {
                    list[i] = new MasterSociety();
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

/*
 * Reads the society level table. After the header and an int count, each MasterSocietyLv record is
 * read and its lvId, lv and neededExp are traced between two separator lines. The array goes to
 * datas only after the loop. An error logs, clears datas and returns false.
 */
using System;
using java.io;
using com.garnorex.ellicia.master;

namespace com.garnorex.ellicia.network.protocol.request.master
{
    public class MasterSocietyLvRequest : DataRequestProtocol
    {
        /// <summary>
        /// Public flag set to false in the constructor; the methods here neither read nor change
        /// it.
        /// </summary>
        public bool isRequested;

        public MasterSocietyLvRequest()
        {
            category = 2;
            command = 42;
            isRequested = false;
        }

        public override bool getParameter(DataInputStream dis)
        {
            MasterSocietyLv[] list = null;
            try
            {
                getResponseHeader(dis);

                int num = dis.readInt();
                list = new MasterSocietyLv[num];

                Tools.trace("--------------");
                for (int i = 0; i < num; i++)
                {
                    list[i] = new MasterSocietyLv();
                    list[i].read(dis);
                    Tools.trace("tmpData[" + i + "].lvId      =" + list[i].lvId);
                    Tools.trace("tmpData[" + i + "].lv        =" + list[i].lv);
                    Tools.trace("tmpData[" + i + "].neededExp =" + list[i].neededExp);
                }
                Tools.trace("--------------");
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
            // Only base cleanup runs; isRequested is not reset here.
            base.dispose();
        }
    }
}

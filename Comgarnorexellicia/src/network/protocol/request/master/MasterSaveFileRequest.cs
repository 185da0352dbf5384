/*
 * Reads an int count and that many MasterSaveFile records after the response header, and stores
 * the array in datas in wire order. On an error the exception is logged and false is returned,
 * while datas is left as it was before the call.
 */
using System;
using java.io;
using com.garnorex.ellicia.network.model;

namespace com.garnorex.ellicia.network.protocol.request.master
{
    public class MasterSaveFileRequest : DataRequestProtocol
    {

        public MasterSaveFileRequest()
        {
            category = 2;
            command = 28;
        }

        public override bool getParameter(DataInputStream dis)
        {
            MasterSaveFile[] tmpData = null;
            try
            {				// データの取得
                getResponseHeader(dis);
                int count = dis.readInt();
                // A zero count stores an empty array and returns true.
                tmpData = new MasterSaveFile[count];
                for (int i = 0; i < count; ++i)
                {
                    tmpData[i] = new MasterSaveFile();
                    tmpData[i].read(dis);
                }

                // マスターデータをset
                datas = tmpData;
            }
            catch (Exception e)
            {
                ExMethod.printStackTrace(e);
                tmpData = null;
                return false;
            }
            return true;
        }

        protected override void setOriginalParameter(DataOutputStream dos)
        {
        }
    }
}

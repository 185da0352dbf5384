/*
 * Asks for the save point with a given ID and reads the reply into PlayerSavePoint objects in
 * datas. The constructor wraps the ID in a one-element array for requestByIds. getParameter reads
 * the header, an int count and that many entries, each built through create(dis). Errors log, null
 * datas and return false.
 */
using System;
using java.io;
using com.garnorex.ellicia.network.model.field;

namespace com.garnorex.ellicia.network.protocol.request.master
{
    public class MasterSavePointRequest : DataRequestProtocol
    {
        public MasterSavePointRequest(int id)
        {
            category = 2;
            command = 36;
            int[] ids = { id };
            requestByIds(ids);
        }

        public override bool getParameter(DataInputStream dis)
        {
            try
            {
                getResponseHeader(dis);

                PlayerSavePoint[] masterSavePoints = new PlayerSavePoint[dis.readInt()];

                for (int i = 0; i < masterSavePoints.Length; ++i)
                {
                    masterSavePoints[i] = new PlayerSavePoint();
                    masterSavePoints[i].create(dis);
                }

                // マスターデータをset
                datas = masterSavePoints;
            }
            catch (Exception e)
            {
                ExMethod.printStackTrace(e);
                datas = null;
                return false;
            }

            return true;
        }

        protected override void setOriginalParameter(DataOutputStream dos)
        {
        }
    }
}

/*
 * Reads the skill proficiency table. After the header come an int count and, for each entry, an
 * int id, a UTF string name, an int max and an int min, in that order. These are read inline into
 * MasterSkillPoint objects. The filled array becomes datas only after the loop.
 */
using com.garnorex.ellicia.master.skill;
using java.io;
using System;

namespace com.garnorex.ellicia.network.protocol.request.master
{
    public class MasterSkillProficiencyRequest : DataRequestProtocol
    {

        public MasterSkillProficiencyRequest()
        {
            category = 2;
            command = 26;
        }

        public override bool getParameter(DataInputStream dis)
        {
            MasterSkillPoint[] list = null;
            try
            {
                getResponseHeader(dis);

                int num = dis.readInt();
                list = new MasterSkillPoint[num];

                for (int i = 0; i < num; i++)
                {
                    list[i] = new MasterSkillPoint();
                    // The field order here is the wire order; max precedes min, so swapping these
                    // reads would exchange the two values.
                    list[i].id = dis.readInt();
                    list[i].name = dis.readUTF();
                    list[i].max = dis.readInt();
                    list[i].min = dis.readInt();
                }
            }
            catch (Exception e)
            {
                // On a read failure datas is cleared and the method reports false, so no partly
                // filled list is kept.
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

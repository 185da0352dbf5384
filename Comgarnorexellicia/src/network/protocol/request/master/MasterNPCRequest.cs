/*
 * Reads the NPC master list, which uses the same MasterMonster type as the monster list. After the
 * header and an int count, each entry is read and its id and name are traced. datas is set only
 * once all entries are read. An error logs, nulls datas and returns false.
 */
using System;
using java.io;
using com.garnorex.ellicia.network.model;

namespace com.garnorex.ellicia.network.protocol.request.master
{
    public class MasterNPCRequest : DataRequestProtocol
    {
        public MasterNPCRequest()
        {
            category = 2;
            command = 8;
        }

        public override bool getParameter(DataInputStream dis)
        {
            MasterMonster[] masterMonsters = null;
            try
            {
                getResponseHeader(dis);

                int num = dis.readInt();
                masterMonsters = new MasterMonster[num];
                for (int i = 0; i < num; i++)
                {
                    masterMonsters[i] = new MasterMonster();
                    // false is the flag passed for NPC entries; the monster request passes true
                    // for the same type.
                    masterMonsters[i].read(dis, false);
                    Tools.trace("***** Monster" + (i + 1).ToString() + " *****");
                    Tools.trace("ID : " + masterMonsters[i].id);
                    Tools.trace("name : " + masterMonsters[i].name);
                }
            }
            catch (Exception e)
            {
                ExMethod.printStackTrace(e);
                this.datas = null;
                return false;
            }
            this.datas = masterMonsters;

            return true;
        }

        protected override void setOriginalParameter(DataOutputStream dos)
        {
        }
    }
}

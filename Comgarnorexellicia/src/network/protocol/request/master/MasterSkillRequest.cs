/*
 * Reads the skill master list, where each entry is either a passive or an active skill. After the
 * header and an int count, every entry starts with a one-byte type marker. The marker picks the
 * subclass whose read method parses the rest of the entry. Both kinds end up in one MasterSkill
 * array stored in datas.
 */
using com.garnorex.ellicia.master.skill;
using java.io;
using System;

namespace com.garnorex.ellicia.network.protocol.request.master
{
    public class MasterSkillRequest : DataRequestProtocol
    {
        public MasterSkillRequest()
        {
            category = 2;
            command = 14;
        }
  
        public override bool getParameter(DataInputStream dis)
        {

            MasterSkill[] masterSkills = null;
            try
            {
                getResponseHeader(dis);
                int num = dis.readInt();
                masterSkills = new MasterSkill[num];
                for (int i = 0; i < num; i++)
                {
                    // Only a marker of exactly 1 means passive; any other value, such as 0 or 2,
                    // is read as an active skill.
                    bool isPassive = dis.readByte() == 1;
                    if (isPassive)
                    {
                        MasterPassiveSkill masterPassiveSkill = new MasterPassiveSkill();
                        masterPassiveSkill.read(dis);
                        masterSkills[i] = masterPassiveSkill;
                    }
                    else
                    {
                        MasterActiveSkill masterActiveSkill = new MasterActiveSkill();
                        masterActiveSkill.read(dis);
                        masterSkills[i] = masterActiveSkill;
                    }
                }
            }
            catch (Exception e)
            {
                ExMethod.printStackTrace(e);
                this.datas = null;
                return false;
            }
            this.datas = masterSkills;
            return true;
        }

        protected override void setOriginalParameter(DataOutputStream dos)
        {
        }
    }
}

/*
 * Reads the monster master list and traces each monster's fields as it goes. After the header and
 * an int count, each MasterMonster is read with read(dis, true). Its id, name, race, level, HP,
 * SP, base and battle stats, move speeds, attribute, scale, equipment, model and texture IDs and
 * motion table are then written out with Tools.trace. The tracing only reads the objects. On error
 * datas is nulled and false is returned.
 */
using com.garnorex.ellicia.network.model;
using java.io;
using System;
using System.Linq;

namespace com.garnorex.ellicia.network.protocol.request.master
{
    public class MasterMonsterRequest : DataRequestProtocol
    {
        public MasterMonsterRequest()
        {
            category = 2;
            // The command value comes from the GameServerProtocol.COM_MST_MONSTER constant rather
            // than a literal.
            command = GameServerProtocol.COM_MST_MONSTER;
        }

        public override bool getParameter(DataInputStream dis)
        {
            MasterMonster[] list = null;
            try
            {
                getResponseHeader(dis);
                int num = dis.readInt();
                // Traces the count read from the wire before the array is allocated.
                Tools.trace("所得データ件数 : " + num);
                list = new MasterMonster[num];
                for (int i = 0; i < num; i++)
                {
                    // Traces a marker when the eighth entry, index 7, is reached; it has no effect
                    // on parsing.
                    if (i == 7)
                    {
                        Tools.trace("i==7");
                    }
                    list[i] = new MasterMonster();
                    // This request passes true here; MasterNPCRequest reads the same type with
                    // false.
                    list[i].read(dis, true);
                    Tools.trace("***** Monster" + (i + 1) + " *****");
                    Tools.trace("ID : " + list[i].id);
                    Tools.trace("名前 : " + list[i].name);
                    Tools.trace("種族ID : " + list[i].raceId);
                    Tools.trace("Lv " + list[i].level);
                    Tools.trace("HP " + list[i].hp);
                    Tools.trace("SP " + list[i].sp);
                    // The base status values (STR, VIT, INT, AGI, DEX, LUK) are logged as one line
                    // built with string.Concat; the battle status lines that follow use the same
                    // pattern.
                    Tools.trace(string.Concat(new object[]
                    {
                        "STR=",
                        list[i].baseStatus.str,
                        ",VIT=",
                        list[i].baseStatus.vit,
                        ",INT=",
                        list[i].baseStatus.inte,
                        ",AGI=",
                        list[i].baseStatus.agi,
                        ",DEX=",
                        list[i].baseStatus.dex,
                        ",LUK=",
                        list[i].baseStatus.luk
                    }));
                    Tools.trace(string.Concat(new object[]
                    {
                        "ATK=",
                        list[i].battleStatus.atk,
                        ",MATK=",
                        list[i].battleStatus.matk,
                        ",ASPD=",
                        list[i].battleStatus.aspd,
                        ",CRITICAL=",
                        list[i].battleStatus.cri
                    }));
                    Tools.trace(string.Concat(new object[]
                    {
                        "Hit=",
                        list[i].battleStatus.hit,
                        ",Avoid=",
                        list[i].battleStatus.avoid
                    }));
                    Tools.trace(string.Concat(new object[]
                    {
                        "移動速度 : Field=",
                        list[i].fieldMoveSpeed,
                        ",Battle=",
                        list[i].battleMoveSpeed
                    }));
                    Tools.trace("属性ID : " + list[i].attributeId);
                    Tools.trace("scale : " + list[i].scale);
                    Tools.trace("装備ID : " + list[i].equipmentId);
                    // These loops walk whatever length read() gave the mbacIds and textureIds
                    // arrays, numbering from 1 in the output; for example, two mbac IDs log as
                    // mbac1 and mbac2.
                    for (int j = 0; j < list[i].mbacIds.Length; j++)
                    {
                        Tools.trace("mbac" + (j + 1) + " : ID=" + list[i].mbacIds[j]);
                    }
                    for (int k = 0; k < list[i].textureIds.Length; k++)
                    {
                        Tools.trace("texture" + (k + 1) + " : ID=" + list[i].textureIds[k]);
                    }
                    // Logs the motion table on one line: wait, walk, dead, battle wait, battle
                    // run, five attack motions and ten general motions.
                    Tools.trace(string.Concat(new object[]
                    {
                        "motion : WAIT=",
                        list[i].motionTable.wait,
                        ",WALK=",
                        list[i].motionTable.walk,
                        ",DEAD=",
                        list[i].motionTable.dead,
                        ",BATTLE_WAIT=",
                        list[i].motionTable.battleWait,
                        ",BATTLE_RUN=",
                        list[i].motionTable.battleRun,
                        ",ATTACK=",
                        list[i].motionTable.attack1,
                        ",",
                        list[i].motionTable.attack2,
                        ",",
                        list[i].motionTable.attack3,
                        ",",
                        list[i].motionTable.attack4,
                        ",",
                        list[i].motionTable.attack5,
                        ", MOTION=",
                        list[i].motionTable.motion1,
                        ",",
                        list[i].motionTable.motion2,
                        ",",
                        list[i].motionTable.motion3,
                        ",",
                        list[i].motionTable.motion4,
                        ",",
                        list[i].motionTable.motion5,
                        ",",
                        list[i].motionTable.motion6,
                        ",",
                        list[i].motionTable.motion7,
                        ",",
                        list[i].motionTable.motion8,
                        ",",
                        list[i].motionTable.motion9,
                        ",",
                        list[i].motionTable.motion10
                    }));
                    // An empty trace line separates one monster's block from the next.
                    Tools.trace("");
                }
            }
            catch (Exception e)
            {
                ExMethod.printStackTrace(e);
                this.datas = null;
                return false;
            }
            // Assigned only after every monster was read and traced; if a trace call throws, the
            // catch clears datas as well.
            this.datas = list;

            return true;
        }

        protected override void setOriginalParameter(DataOutputStream dos)
        {
        }
    }
}

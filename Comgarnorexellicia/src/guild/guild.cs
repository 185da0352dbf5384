/*
 * Tracks the player's guild. Guild.merge stores the GuildData received from the server, treats an
 * empty member list as having no guild, and finds the player's own entry by account id.
 * mergeSociety attaches the main and sub society records and compares their level and dedication
 * rate with the values from the previous call, posting a system chat line when either changes,
 * then rechecks guild skills. While no guild data is held, the query methods answer false, null or
 * zero. GuildMember and GuildSociety are plain records decoded from the stream or copied into
 * these arrays.
 */
using System;
using java.io;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.character.model;
using com.garnorex.ellicia.job;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.framework.scene;

namespace com.garnorex.ellicia.guild
{
    public class Guild
    {
        public static int MAX_MEMBER = 50;

        public static int CREATE_ITEM_MASTER_ID = 122;
        public static string CREATE_ITEM_MASTER_NAME = "ｷﾞﾙﾄﾞ章";
        public GuildData data;

        /// <summary>
        /// A value of -1 means nothing has been recorded yet, so the first mergeSociety call stores
        /// the values without posting any message.
        /// </summary>
        private int dedicationBackup = -1;
        private int societyLvBackup = -1;
        private int societyIdBackup = -1;

        public Guild()
        {
            data = null;
        }

        public void merge(GuildData guildData)
        {
            // With an empty member list the guild is dropped entirely, and later queries act as if
            // the player has none.
            if (0 == guildData.members.Length)
            {
                data = null;
                return;
            }
            data = guildData;
            for (int i = 0; i < data.members.Length; i++)
            {
                // Matching is by account id. If no member matches, myData keeps whatever the
                // received GuildData held.
                if (data.members[i].id.Equals(FieldData.ACCOUNT_PLAYER.id))
                {
                    data.myData = data.members[i];
                    break;
                }
            }
        }
        public void mergeSociety(FieldScene fs, GuildSociety[] society, GuildSociety[] SubSociety)
        {
            // An empty society array changes nothing, so the stored societies and backups stay as
            // they were.
            if (0 == society.Length)
            {
                return;
            }

            if (data == null)
            {
                Tools.trace("can't set society data , the guild data is null");
                if (fs != null)
                    FieldData.PLAYER_SKILL_INVENTORY.checkUnusableGuildSkill(fs);
                return;
            }

            // Only element 0 of each array is used, so SubSociety must have at least one entry
            // whenever society does.
            GuildSociety[] societies = new GuildSociety[2];
            societies[0] = society[0];
            societies[1] = SubSociety[0];

            data.society = societies;
            //レベル変化を通知
            int newLv = -1;
            // newLv stays -1 when the main society id is below 1. Storing -1 then suppresses the
            // message on the next call. Example: backup 3 with new level 4 plays the sound and
            // logs level 4, while backup -1 with new level 4 only stores 4.
            if (data.society != null && data.society.Length >= 1 && data.society[0].id >= 1)
            {
                newLv = society[0].lv;
            }
            if (societyLvBackup != -1 && newLv != -1 && societyLvBackup != newLv)
            {
                // fs is used here without a null check, so a real level change expects a non-null
                // scene.
                fs.sePlayer.play(SEConfig.LEVEL_UP);
                FieldData.CHAT.addLog(fs, ChatLog.createMessageLog(null, "ｷﾞﾙﾄﾞﾚﾍﾞﾙが" + newLv + "になりました。", ChatLog.TYPE_SYSTEM));
            }
            societyLvBackup = newLv;

            // The same rule applies to the dedication rate; for example, a backup of 10 and a new
            // value of 20 log a change from 10% to 20%.
            int backup = dedicationBackup;

            int newDedication = -1;
            if (data.society != null && data.society.Length >= 1 && data.society[0].id >= 1)
            {
                newDedication = society[0].dedicationExp;
            }

            if (backup != -1 && newDedication != -1 && backup != newDedication)
            {
                FieldData.CHAT.addLog(fs, ChatLog.createMessageLog(null, "ｷﾞﾙﾄﾞ上納経験率が" + backup + "%から" + newDedication + "%に変更されました。", ChatLog.TYPE_SYSTEM));
            }
            dedicationBackup = newDedication;

            // Runs after data.society is replaced, so the skill check sees the new societies.
            if (fs != null)
                FieldData.PLAYER_SKILL_INVENTORY.checkUnusableGuildSkill(fs);
        }

        public bool isInvite(FieldScene fs, String name)
        {
            // Invites are refused during an active fort battle, before any guild data is looked
            // at.
            if (fs.fieldFortBattle.isActive)
            {
                return false;
            }

            if (data == null)
            {
                return false;
            }

            // Only type 1 (TYPE_NORMAL) is refused here; master 2, sub-master 3 and any other
            // value continue to the capacity check.
            if (1 == data.myData.type)
            {
                return false;
            }

            //人数で決める
            if (data.members.Length >= MAX_MEMBER)
            {
                return false;
            }

            for (int i = 0; i < data.members.Length; i++)
            {
                if (data.members[i].name.Equals(name))
                {
                    return false;
                }
            }

            return true;
        }

        public bool isGuildMember(CharacterBase chara)
        {
            if (data == null || data.members == null)
            {
                return false;
            }
            for (int i = 0; i < data.members.Length; i++)
            {
                // Matching uses the id, not the name, and null slots in the array are skipped.
                if ((data.members[i] != null) && (chara.id.Equals(data.members[i].id)))
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Links a visible character to its member entry by id, stopping at the first match; a
        /// character with no matching member is ignored.
        /// </summary>
        public void setCharacterData(OtherPlayerCharacter opc)
        {
            if (data == null || data.members == null)
            {
                return;
            }
            for (int i = 0; i < data.members.Length; i++)
            {
                if ((data.members[i] != null) && (opc.id.Equals(data.members[i].id)))
                {
                    data.members[i].character = opc;
                    return;
                }
            }
        }


        /// <summary>
        /// True as soon as any society slot is non-null with an id other than 0.
        /// </summary>
        public bool isInAnySociety()
        {
            bool r = false;
            if (data != null)
            {
                if (data.society != null)
                {
                    for (int i = 0; i < data.society.Length; i++)
                    {
                        if (data.society[i] != null)
                        {
                            if (data.society[i].id != 0)
                            {
                                r = true;
                                break;
                            }
                        }
                    }
                }
            }

            return r;
        }

        public MasterSociety getMasterSociety(int societyIndex /*0はｷﾞﾙﾄﾞ, 1はｻﾌﾞｷﾞﾙﾄﾞ*/)
        {
            // Being in any society does not mean the requested slot is filled; if that slot's id
            // matches no MASTER_SOCIETIES entry, the result is null.
            if (!isInAnySociety())
            {
                return null;
            }

            MasterSociety ms = null;
            int masterIndex = -1;

            for (int i = 0; i < MasterData.MASTER_SOCIETIES.Length; i++)
            {
                if (MasterData.MASTER_SOCIETIES[i].id == data.society[societyIndex].id)
                {
                    masterIndex = i;
                    break;
                }
            }

            if (masterIndex != -1)
            {
                ms = MasterData.MASTER_SOCIETIES[masterIndex];
            }

            return ms;
        }

        /// <summary>
        /// Returns the main society's rate, or 0 when there is no guild, no society array, or the
        /// main society id is 0.
        /// </summary>
        public int getDedicationExp()
        {
            int r = 0;

            if (data != null && data.society != null)
            {
                if (data.society[0].id != 0)
                {
                    r = data.society[0].dedicationExp;
                }
            }
            return r;
        }
    }

    public class GuildData
    {
        public String name;
        public GuildMember[] members;
        /// <summary>
        /// Points at the same object stored in members; it is not a copy.
        /// </summary>
        public GuildMember myData;
        public GuildSociety[] society;
    }

    public class GuildMember
    {
        public const sbyte TYPE_NORMAL = 1;
        /// <summary>
        /// An alias, so TYPE_MEMBER and TYPE_NORMAL are both 1.
        /// </summary>
        public const sbyte TYPE_MEMBER = TYPE_NORMAL;
        public const sbyte TYPE_MASTER = 2;
        public const sbyte TYPE_SUB_MASTER = 3;

        public String id;
        public String name;
        public int level;
        public int jobId;
        public int jobLevel;
        public bool isLogin;
        public sbyte type;
        /// <summary>
        /// Stays null until Guild.setCharacterData links a character by id.
        /// </summary>
        public OtherPlayerCharacter character;
        public GuildMember()
        {
            character = null;
        }

        /// <summary>
        /// Copies every field except character, so an existing link to a character survives the
        /// update.
        /// </summary>
        public void set(GuildMember gm)
        {
            id = gm.id;
            name = gm.name;
            level = gm.level;
            jobId = gm.jobId;
            jobLevel = gm.jobLevel;
            isLogin = gm.isLogin;
            type = gm.type;
        }

        /// <summary>
        /// Uses the same order as Friend.read, followed by one extra byte read as the member type.
        /// </summary>
        public void read(DataInputStream dis)
        {
            id = dis.readUTF();
            name = dis.readUTF();
            level = dis.readShort();
            jobId = dis.readInt();
            jobLevel = dis.readShort();
            isLogin = (1 == dis.readByte());
            type = dis.readByte();
        }

        public MasterJob getMstJob()
        {
            // jobId is one-based: jobId 1 reads MASTER_JOBS[0].
            return MasterData.MASTER_JOBS[jobId - 1];
        }
    }

    public class GuildSociety
    {
        public int id;
        public int lv;
        public long exp;
        /// <summary>
        /// Shown in the chat message as a percentage.
        /// </summary>
        public int dedicationExp;
    }
}

/*
 * Keeps the player's owned skills in an array indexed by skill id minus one and sorts them into
 * slot groups through each Skill's state: current, preserve and guild, with no-use meaning
 * unregistered. Server updates arrive through merge, which adds, updates or drops skills and
 * announces gains in chat. setSkill, resetSkill and checkUnusableGuildSkill change states, and
 * after a change the affected group is pushed with send. Which skills may go where depends on the
 * current job's skill list, the job level's slot counts and the guild's societies.
 */
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.skill;

namespace com.garnorex.ellicia.skill
{
    public class SkillInventory
    {
        /// <summary>
        /// Copies the given skills into a sparse array the size of the master skill table, placing
        /// each at id - 1; an id outside the table throws, and a repeated id keeps the last one
        /// given.
        /// </summary>
        public SkillInventory(Skill[] skills)
        {
            this.skills = new Skill[MasterData.MASTER_SKILLS.Length];
            for (int i = 0; i < skills.Length; i++)
            {
                this.skills[skills[i].id - 1] = skills[i];
            }
        }

        /// <summary>
        /// Demotes guild-state skills the player can no longer use: a skill stays only if its id is
        /// in the guild list and the society level check passes. When the player is in no society
        /// the list is null, so every guild-state skill is set to no-use. The guild group is resent
        /// once at the end, and only if something changed.
        /// </summary>
        public void checkUnusableGuildSkill(FieldScene fs)
        {
            bool flag = false;
            int[] guildListIdArray = this.getGuildListIdArray();
            for (int i = 0; i < this.skills.Length; i++)
            {
                if (this.skills[i] != null)
                {
                    if (this.skills[i].state == Skill.STATE_GUILD)
                    {
                        bool flag2 = false;
                        if (guildListIdArray != null)
                        {
                            for (int j = 0; j < guildListIdArray.Length; j++)
                            {
                                if (this.skills[i].id == guildListIdArray[j])
                                {
                                    if (!this.checkPlayerSocietyLvToUseTheGuildSkill(this.skills[i].id, 0))
                                    {
                                        break;
                                    }
                                    flag2 = true;
                                    break;
                                }
                            }
                        }
                        if (!flag2)
                        {
                            Tools.trace("this skill is a unusableGuild skill. delete the skill from prepared guild skill list");
                            this.removeSkill(fs, this.skills[i]);
                            flag = true;
                        }
                    }
                }
            }
            if (flag)
            {
                this.send(fs, Skill.STATE_GUILD);
            }
        }

        /// <summary>
        /// Applies a batch of skills from the server. Zero points means the skill is gone: its slot
        /// is cleared and all three groups are resent so none keeps a stale entry. Otherwise the
        /// level is recomputed from points first, since the comparisons below depend on it.
        /// </summary>
        public void merge(FieldScene fs, Skill[] skills)
        {
            for (int i = 0; i < skills.Length; i++)
            {
                if (skills[i].point == 0)
                {
                    this.skills[skills[i].id - 1] = null;
                    this.send(fs, Skill.STATE_CURRENT);
                    this.send(fs, Skill.STATE_PRESERVE);
                    this.send(fs, Skill.STATE_GUILD);
                }
                else
                {
                    skills[i].setLevel();
                    if (this.skills[skills[i].id - 1] != null)
                    {
                        // Only a rise in level is announced; the message names the proficiency of
                        // the new level, looked up through that level's skillPointId.
                        if (this.skills[skills[i].id - 1].level < skills[i].level)
                        {
                            if (Chat.isFilter(ChatLog.TYPE_SYSTEM))
                            {
                                FieldData.CHAT.addLog(fs, ChatLog.createMessageLog(null, MasterData.MASTER_SKILLS[skills[i].id - 1].name + "が" + MasterData.MASTER_SKILL_PROFICIENCIES[MasterData.MASTER_SKILLS[skills[i].id - 1].levels[skills[i].level - 1].skillPointId - 1].name + "になった！", ChatLog.TYPE_SYSTEM));
                            }
                            fs.sePlayer.play(SEConfig.LEVEL_UP);
                        }
                        // The existing object is updated in place, so its state, and thus its slot
                        // group, is kept.
                        this.skills[skills[i].id - 1].level = skills[i].level;
                        this.skills[skills[i].id - 1].point = skills[i].point;
                    }
                    else
                    {
                        // A newly learned skill is stored as given and, unless it is a society
                        // skill, offered to the current group; setSkill may still decline if the
                        // skill is not in the current job's list or no slot is free.
                        this.skills[skills[i].id - 1] = skills[i];
                        if (Chat.isFilter(ChatLog.TYPE_SYSTEM))
                        {
                            FieldData.CHAT.addLog(fs, ChatLog.createMessageLog(null, MasterData.MASTER_SKILLS[skills[i].id - 1].name + "を習得！", ChatLog.TYPE_SYSTEM));
                        }
                        fs.sePlayer.play(SEConfig.LEVEL_UP);
                        if (!this.isAnySocietySkill(skills[i]))
                        {
                            this.setSkill(fs, skills[i], Skill.STATE_CURRENT);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counts owned skills whose state equals the given value; it works for any state, no-use
        /// included.
        /// </summary>
        public int getRegisteredSkillCount(int skillType)
        {
            int num = 0;
            for (int i = 0; i < this.skills.Length; i++)
            {
                if (this.skills[i] != null)
                {
                    if (skillType == this.skills[i].state)
                    {
                        num++;
                    }
                }
            }
            return num;
        }

        /// <summary>
        /// True while a slot is free in the group, by the current job level's slot count: 3
        /// registered of 4 slots gives true, 4 of 4 gives false.
        /// </summary>
        public bool checkPossibleRegisterSkill(int skillType)
        {
            int registeredSkillCount = this.getRegisteredSkillCount(skillType);
            int skillSlot = FieldData.PLAYER_JOBLEVEL.getCurrent().getSkillSlot(skillType);
            return registeredSkillCount < skillSlot;
        }

        /// <summary>
        /// Pushes one group to the periodic connection as an array exactly as long as the slot
        /// count, filled in id order with the unused tail left null. It assumes no more skills hold
        /// that state than there are slots. CURRENT and PRESERVE go to their own sets; any other
        /// value is sent as the guild set.
        /// </summary>
        public void send(FieldScene fs, int skillType)
        {
            int num = 0;
            Skill[] array = new Skill[FieldData.PLAYER_JOBLEVEL.getCurrent().getSkillSlot(skillType)];
            for (int i = 0; i < this.skills.Length; i++)
            {
                if (this.skills[i] != null)
                {
                    if (skillType == this.skills[i].state)
                    {
                        array[num] = this.skills[i];
                        num++;
                    }
                }
            }
            if (skillType == Skill.STATE_CURRENT)
            {
                fs.periodicConnect.playerSkillCurrentSet.set(array);
            }
            else if (skillType == Skill.STATE_PRESERVE)
            {
                fs.periodicConnect.playerSkillPreserveSet.set(array);
            }
            else
            {
                fs.periodicConnect.playerSkillGuildSet.set(array);
            }
        }

        /// <summary>
        /// Tells whether the skill belongs to the current job's skill list, not whether it sits in
        /// the current group.
        /// </summary>
        public bool isCurrent(Skill skill)
        {
            foreach (int num in FieldData.PLAYER_JOBLEVEL.getCurrent().getMasterJob().skillIds)
            {
                if (num == skill.id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only marks the skill as no-use; callers call send afterwards to publish the change.
        /// </summary>
        public void removeSkill(FieldScene fs, Skill skill)
        {
            skill.state = Skill.STATE_NO_USE;
        }
        
        /// <summary>
        /// Registers a skill into a group: the current group accepts only skills of the current
        /// job, the other groups only skills outside it, and a free slot is needed. If either check
        /// fails, nothing changes and nothing is sent.
        /// </summary>
        public void setSkill(FieldScene fs, Skill skill, int skillType)
        {
            bool flag;
            if (skillType == Skill.STATE_CURRENT)
            {
                flag = this.isCurrent(skill);
            }
            else
            {
                flag = !this.isCurrent(skill);
            }
            if ((this.checkPossibleRegisterSkill(skillType)) & flag)
            {
                skill.state = skillType;
                this.send(fs, skillType);
            }
        }

        /// <summary>
        /// Clears a whole group to no-use and resends it, which sends an all-null array of slot
        /// size.
        /// </summary>
        public void resetSkill(FieldScene fs, int skillType)
        {
            for (int i = 0; i < this.skills.Length; i++)
            {
                if (this.skills[i] != null)
                {
                    if (skillType == this.skills[i].state)
                    {
                        this.skills[i].state = Skill.STATE_NO_USE;
                    }
                }
            }
            this.send(fs, skillType);
        }

        /// <summary>
        /// Lists owned skills from the current job's list in that list's order, dropping ones not
        /// owned; for skillIds [5, 9, 12] with 5 and 12 owned, the result is [skill 5, skill 12].
        /// </summary>
        public Skill[] getCurrentList()
        {
            int[] skillIds = FieldData.PLAYER_JOBLEVEL.getCurrent().getMasterJob().skillIds;
            Skill[] array = new Skill[skillIds.Length];
            int num = 0;
            for (int i = 0; i < skillIds.Length; i++)
            {
                if (this.skills[skillIds[i] - 1] != null)
                {
                    array[i] = this.skills[skillIds[i] - 1];
                    num++;
                }
            }
            Skill[] array2 = new Skill[num];
            num = 0;
            for (int j = 0; j < array.Length; j++)
            {
                if (array[j] != null)
                {
                    array2[num] = array[j];
                    num++;
                }
            }
            return array2;
        }

        /// <summary>
        /// Lists every owned skill outside the current job that is not a society skill, in id
        /// order.
        /// </summary>
        public Skill[] getPreserveList()
        {
            Skill[] array = new Skill[this.skills.Length];
            int num = 0;
            for (int i = 0; i < this.skills.Length; i++)
            {
                if (this.skills[i] != null)
                {
                    if (!this.isCurrent(this.skills[i]))
                    {
                        if (!this.isAnySocietySkill(this.skills[i]))
                        {
                            array[i] = this.skills[i];
                            num++;
                        }
                        else
                        {
                            Tools.trace("the skill is society skill. can't register in preserve skill");
                        }
                    }
                }
            }
            Skill[] array2 = new Skill[num];
            num = 0;
            for (int j = 0; j < array.Length; j++)
            {
                if (array[j] != null)
                {
                    array2[num] = array[j];
                    num++;
                }
            }
            return array2;
        }

        /// <summary>
        /// Lists owned skills from the given job's list, jobId being 1-based, leaving out those of
        /// the current job; unlike the overload above it does not filter out society skills.
        /// </summary>
        public Skill[] getPreserveList(int jobId)
        {
            int[] skillIds = MasterData.MASTER_JOBS[jobId - 1].skillIds;
            Skill[] array = new Skill[skillIds.Length];
            int num = 0;
            for (int i = 0; i < skillIds.Length; i++)
            {
                if (this.skills[skillIds[i] - 1] != null)
                {
                    if (!this.isCurrent(this.skills[skillIds[i] - 1]))
                    {
                        array[i] = this.skills[skillIds[i] - 1];
                        num++;
                    }
                }
            }
            Skill[] array2 = new Skill[num];
            num = 0;
            for (int j = 0; j < array.Length; j++)
            {
                if (array[j] != null)
                {
                    array2[num] = array[j];
                    num++;
                }
            }
            return array2;
        }
        
        /// <summary>
        /// Checks the skill against each society in the guild data: where that society's master
        /// lists the skill, the society's level must reach the listed level, else false. Societies
        /// not listing it are only traced, so a skill listed nowhere passes. For example, society
        /// level 2 against a required 3 gives false.
        /// </summary>
        public bool checkPlayerSocietyLvToUseTheGuildSkill(int skillId, int societyIndex)
        {
            for (int i = 0; i < FieldData.GUILD.data.society.Length; i++)
            {
                int num = 0;
                if (FieldData.GUILD.data != null)
                {
                    num = FieldData.GUILD.data.society[i].lv;
                }
                int num2 = -1;
                MasterSociety masterSociety = FieldData.GUILD.getMasterSociety(i);
                if (masterSociety != null)
                {
                    for (int j = 0; j < masterSociety.skillId.Length; j++)
                    {
                        if (skillId == masterSociety.skillId[j])
                        {
                            num2 = masterSociety.skillLv[j];
                            break;
                        }
                    }
                }
                if (num2 != -1)
                {
                    if (num < num2)
                    {
                        return false;
                    }
                }
                else
                {
                    Tools.trace("neededSocietyLv == -1");
                    Tools.trace("the skill id is not found in player's socitey skills");
                }
            }
            return true;
        }
        
        /// <summary>
        /// Tells whether any master society lists the skill id, regardless of the player's own
        /// societies, by flattening all society skill lists and scanning them.
        /// </summary>
        public bool isAnySocietySkill(Skill skill)
        {
            int num = 0;
            for (int i = 0; i < MasterData.MASTER_SOCIETIES.Length; i++)
            {
                num += MasterData.MASTER_SOCIETIES[i].skillId.Length;
            }
            int[] array = new int[num];
            num = 0;
            for (int j = 0; j < MasterData.MASTER_SOCIETIES.Length; j++)
            {
                MasterSociety masterSociety = MasterData.MASTER_SOCIETIES[j];
                for (int k = 0; k < masterSociety.skillId.Length; k++)
                {
                    array[num] = masterSociety.skillId[k];
                    num++;
                }
            }
            bool result = false;
            if (array != null)
            {
                for (int l = 0; l < array.Length; l++)
                {
                    if (array[l] == skill.id)
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }
        
        /// <summary>
        /// Maps guild-list ids to owned skills, reading the shared inventory in FieldData rather
        /// than this instance; unowned ids give null entries, and no society gives an empty array.
        /// </summary>
        public Skill[] getGuildListSkillArray()
        {
            int[] guildListIdArray = this.getGuildListIdArray();
            if (guildListIdArray == null)
            {
                return new Skill[0];
            }
            Skill[] array = new Skill[guildListIdArray.Length];
            for (int i = 0; i < guildListIdArray.Length; i++)
            {
                Skill skill = FieldData.PLAYER_SKILL_INVENTORY.skills[guildListIdArray[i] - 1];
                array[i] = skill;
            }
            return array;
        }

        /// <summary>
        /// Returns null when the player is in no society; otherwise concatenates the skill ids of
        /// up to two societies, first then second, skipping any society without master data. For
        /// example [3, 4] and [7] give [3, 4, 7]; duplicates are kept.
        /// </summary>
        public int[] getGuildListIdArray()
        {
            if (!FieldData.GUILD.isInAnySociety())
            {
                return null;
            }
            // Holds one id list per society, so only two society entries fit.
            int[][] array = new int[2][];
            for (int i = 0; i < FieldData.GUILD.data.society.Length; i++)
            {
                MasterSociety masterSociety = FieldData.GUILD.getMasterSociety(i);
                if (masterSociety != null)
                {
                    array[i] = new int[masterSociety.skillId.Length];
                    for (int j = 0; j < masterSociety.skillId.Length; j++)
                    {
                        Tools.trace("guild skill [" + j.ToString() + "].id=" + masterSociety.skillId[j].ToString());
                        array[i][j] = masterSociety.skillId[j];
                    }
                }
            }
            int num = 0;
            foreach (int[] array3 in array)
            {
                if (array3 != null)
                {
                    num += array3.Length;
                }
            }
            int[] array4 = new int[num];
            if (array[0] != null)
            {
                for (int k = 0; k < array[0].Length; k++)
                {
                    array4[k] = array[0][k];
                }
            }
            int num2 = (array[0] != null) ? array[0].Length : 0;
            if (array[1] != null)
            {
                for (int l = num2; l < array4.Length; l++)
                {
                    array4[l] = array[1][l - num2];
                }
            }
            return array4;
        }
        
        /// <summary>
        /// Owned skills indexed by id - 1; a null entry means the skill is not owned.
        /// </summary>
        public Skill[] skills;
    }
}

/*
 * Keeps the field's characters in one doubly linked list headed by character and reconciles it
 * with incoming lists of player, monster and NPC records. Each merge method first moves a listed
 * character to deleteList when it has no scriptData and its id no longer appears in the incoming
 * records. It then updates the characters it finds by id and queues unknown records on one of
 * three pending lists. The createNew methods turn one pending record per call into a character,
 * and delete disposes one removed character per call, so creation and disposal can be spread over
 * repeated calls. SetCameraDistance must run before ZSort, which reorders the list by those
 * distances. clear tears everything down, but it only unlinks subType 1 characters and those for
 * which isMySummonedMonster is true.
 */
using System;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.character.log;

namespace com.garnorex.ellicia.character
{
    /// <summary>
    /// The head field character and the add method used throughout come from CharacterList. Live
    /// nodes are linked through prev and next, and the head's prev is null, which addDeleteList
    /// relies on to recognise the head.
    /// </summary>
    public class AllCharacterList : CharacterList
    {
        /// <summary>
        /// Selector values for setView: VIEW_ALL changes both visibility flags, VIEW_OPC changes
        /// only isViewOPC and VIEW_MOB changes only isViewMob.
        /// </summary>
        public static sbyte VIEW_ALL = 0;

        public static sbyte VIEW_OPC = 1;

        public static sbyte VIEW_MOB = 2;

        public bool isLock;

        /// <summary>
        /// Queue of characters already unlinked from the main list and waiting to be disposed. It
        /// is linked only through next, filled at the tail by addDeleteList and emptied from the
        /// head by delete.
        /// </summary>
        private CharacterBase deleteList;

        /// <summary>
        /// Pending player records whose playerId matched no listed character. addOPC keeps them
        /// unique by playerId, and createNewOPC consumes them one at a time from the head.
        /// </summary>
        private com.garnorex.ellicia.network.model.field.FieldPlayer newOtherPCList;

        /// <summary>
        /// Pending monster records, unique by id, filled by addMonster and consumed one per call by
        /// createNewMonster.
        /// </summary>
        private com.garnorex.ellicia.network.model.field.FieldCharacter newMonsterList;

        /// <summary>
        /// Pending NPC records, unique by id, filled by addNPC and consumed one per call by
        /// createNewNPC.
        /// </summary>
        private com.garnorex.ellicia.network.model.field.FieldCharacter newNPCList;

        /// <summary>
        /// Visibility flags written only by setView. Both start true because the constructor calls
        /// setView with VIEW_ALL.
        /// </summary>
        public bool isViewOPC;

        public bool isViewMob;

        public AllCharacterList()
        {
            this.isLock = false;
            this.deleteList = null;
            this.newOtherPCList = null;
            this.newMonsterList = null;
            this.newNPCList = null;
            this.setView(AllCharacterList.VIEW_ALL, true);
        }

        /// <summary>
        /// Moves a character from the main list to the tail of deleteList. A null prev is taken to
        /// mean del is the head, so del must be linked in this list when called. Its prev, next and
        /// position are cleared so the queued node holds no links into the live list.
        /// </summary>
        public void addDeleteList(CharacterBase del)
        {
            if (del.prev == null)
            {
                this.character = del.next;
            }
            else
            {
                del.prev.next = del.next;
            }
            if (del.next != null)
            {
                del.next.prev = del.prev;
            }
            del.prev = null;
            del.next = null;
            del.position = null;
            // An empty queue simply takes del. Otherwise the loop walks to the last node and
            // appends, so removal order is preserved and delete disposes the oldest removal first.
            if (this.deleteList == null)
            {
                this.deleteList = del;
                return;
            }
            for (CharacterBase characterBase = this.deleteList; characterBase != null; characterBase = characterBase.next)
            {
                if (characterBase.next == null)
                {
                    characterBase.next = del;
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the first listed type 3 character that the active GuideArrow node accepts
        /// through CompScriptName. It returns null when no node is active or nothing matches, and
        /// the type 3 check is what the cast to NonPlayerCharacter relies on.
        /// </summary>
        public NonPlayerCharacter SearchNPC()
        {
            GuideArrow activeNode = GuideArrow.GetActiveNode();
            if (activeNode == null)
            {
                return null;
            }
            for (CharacterBase characterBase = this.character; characterBase != null; characterBase = characterBase.next)
            {
                if (characterBase.type == 3)
                {
                    NonPlayerCharacter nonPlayerCharacter = (NonPlayerCharacter)characterBase;
                    if (activeNode.CompScriptName(nonPlayerCharacter))
                    {
                        return nonPlayerCharacter;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Disposes at most one queued character per call. The head of deleteList is unhooked
        /// before dispose runs, a call on an empty queue does nothing, and clear drains the queue
        /// by calling this in a loop.
        /// </summary>
        public void delete()
        {
            if (this.deleteList == null)
            {
                return;
            }
            CharacterBase characterBase = this.deleteList;
            this.deleteList = characterBase.next;
            characterBase.dispose();
        }

        /// <summary>
        /// Applies one update of player records. Both checkClear passes run first against the full
        /// incoming list, so characters missing from it are on deleteList before any record is
        /// matched or queued. Each record then either refreshes the character with the same
        /// playerId or is passed to addOPC.
        /// </summary>
        public void mergeOPC(com.garnorex.ellicia.framework.scene.FieldScene fs, com.garnorex.ellicia.network.model.field.FieldPlayer fieldPlayerList)
        {
            this.checkClearOPC(fieldPlayerList);
            this.checkClearOPCMinion(fieldPlayerList);
            while (fieldPlayerList != null)
            {
                com.garnorex.ellicia.network.model.field.FieldPlayer fieldPlayer = fieldPlayerList;
                // The cursor is advanced before the record is used because addOPC sets the
                // record's next to null, which would otherwise end this walk early.
                fieldPlayerList = fieldPlayerList.next;
                // findId matches on id alone, so this cast assumes no other listed character
                // shares the playerId.
                OtherPlayerCharacter otherPlayerCharacter = (OtherPlayerCharacter)this.findId(1, fieldPlayer.playerId);
                if (otherPlayerCharacter != null)
                {
                    com.garnorex.ellicia.character.model.PCModel pCModel = (com.garnorex.ellicia.character.model.PCModel)otherPlayerCharacter.model;
                    pCModel.setModel(fieldPlayer.sex, fieldPlayer.hairId, fieldPlayer.hairColorId, fieldPlayer.faceId);
                    pCModel.setItems(fieldPlayer.equipMasters, fieldPlayer.avatarMasters);
                    // Party takes precedence over guild: a record with both flags set gets
                    // PC_TYPE_PARTY.
                    if (fieldPlayer.isParty)
                    {
                        pCModel.setPCType(com.garnorex.ellicia.character.model.PCModel.PC_TYPE_PARTY);
                    }
                    else
                    {
                        if (fieldPlayer.isGuild)
                        {
                            pCModel.setPCType(com.garnorex.ellicia.character.model.PCModel.PC_TYPE_GUILD);
                        }
                        else
                        {
                            pCModel.setPCType(com.garnorex.ellicia.character.model.PCModel.PC_TYPE_NON);
                        }
                    }
                    otherPlayerCharacter.level = fieldPlayer.level;
                    otherPlayerCharacter.statusNow.hp = fieldPlayer.hp;
                    otherPlayerCharacter.statusMax.hp = fieldPlayer.maxHp;
                    otherPlayerCharacter.changeStatus.moveSpeedScale = fieldPlayer.moveSpeedScale;
                    otherPlayerCharacter.changeStatus.setGroup(fieldPlayer.buffGroup);
                    // The footstep object is replaced by the record's own, while the action and
                    // emotion logs are appended to whatever the character still holds, so actions
                    // queued by earlier updates are kept.
                    otherPlayerCharacter.footstep = fieldPlayer.footstep;
                    this.mergeActionLog(otherPlayerCharacter, fieldPlayer.actionLog);
                    this.mergeEmotionLog(otherPlayerCharacter, fieldPlayer.emotionLog);
                    otherPlayerCharacter.condition = fieldPlayer.condition;
                    // A nonzero mountId creates a Mount when there is none, and replaces the
                    // current one (disposing it first) only when its master id differs. A zero
                    // mountId unmounts a character that is mounting, and an unchanged mountId
                    // leaves the mount object untouched.
                    if (fieldPlayer.mountId != 0)
                    {
                        if (otherPlayerCharacter.mount == null)
                        {
                            otherPlayerCharacter.mount = new com.garnorex.ellicia.mount.Mount(fieldPlayer.mountId);
                        }
                        else
                        {
                            if (otherPlayerCharacter.mount.master.id != fieldPlayer.mountId)
                            {
                                otherPlayerCharacter.mount.dispose();
                                otherPlayerCharacter.mount = new com.garnorex.ellicia.mount.Mount(fieldPlayer.mountId);
                            }
                        }
                    }
                    else
                    {
                        if (otherPlayerCharacter.isMounting())
                        {
                            Tools.trace("opc unmount");
                            otherPlayerCharacter.unmount();
                        }
                    }
                    // flag records whether any party, guild or guild display field changed, so
                    // changeNameLabelColor runs at most once per record rather than once per
                    // field. Party and guild data are pushed to FieldData only when the
                    // corresponding flag turns on.
                    bool flag = false;
                    if (otherPlayerCharacter.isParty != fieldPlayer.isParty)
                    {
                        otherPlayerCharacter.isParty = fieldPlayer.isParty;
                        flag = true;
                        if (otherPlayerCharacter.isParty)
                        {
                            com.garnorex.ellicia.data.field.FieldData.PARTY.setCharacterData(otherPlayerCharacter);
                        }
                    }
                    if (otherPlayerCharacter.isGuild != fieldPlayer.isGuild)
                    {
                        otherPlayerCharacter.isGuild = fieldPlayer.isGuild;
                        flag = true;
                        if (otherPlayerCharacter.isGuild)
                        {
                            com.garnorex.ellicia.data.field.FieldData.GUILD.setCharacterData(otherPlayerCharacter);
                        }
                    }
                    // The character's guildName must be non-null here, since Equals is called on
                    // it.
                    if (!otherPlayerCharacter.guildName.Equals(fieldPlayer.guildName))
                    {
                        otherPlayerCharacter.guildName = fieldPlayer.guildName;
                        flag = true;
                    }
                    if (otherPlayerCharacter.positionInGuild != fieldPlayer.positionInGuild)
                    {
                        otherPlayerCharacter.positionInGuild = fieldPlayer.positionInGuild;
                        flag = true;
                    }
                    if (otherPlayerCharacter.guildIcon != fieldPlayer.guildIcon)
                    {
                        otherPlayerCharacter.guildIcon = fieldPlayer.guildIcon;
                        flag = true;
                    }
                    if (flag)
                    {
                        otherPlayerCharacter.changeNameLabelColor();
                    }
                    // Each minion entry is matched to a listed character by the id that
                    // getMinionId builds from the owner and the entry's index.
                    if (fieldPlayer.minion != null && fieldPlayer.minion.Length >= 1)
                    {
                        for (int i = 0; i < fieldPlayer.minion.Length; i++)
                        {
                            com.garnorex.ellicia.network.model.field.FieldPlayerMinion fieldPlayerMinion = fieldPlayer.minion[i];
                            float x;
                            float y;
                            float z;
                            float degree;
                            bool flag2 = false;
                            // A minion reported at exactly (0, 0, 0) takes its owner's position
                            // and facing instead, and flag2 marks that this fallback was used. For
                            // example, an entry at (0, 0, 0) under an owner at (10, 0, 4) yields
                            // the target (10, 0, 4).
                            if (fieldPlayerMinion == null || (fieldPlayerMinion.x == 0f && fieldPlayerMinion.y == 0f && fieldPlayerMinion.z == 0f))
                            {
                                x = otherPlayerCharacter.position.getX();
                                y = otherPlayerCharacter.position.getY();
                                z = otherPlayerCharacter.position.getZ();
                                degree = otherPlayerCharacter.degree;
                                flag2 = true;
                            }
                            else
                            {
                                x = fieldPlayerMinion.x;
                                y = fieldPlayerMinion.y;
                                z = fieldPlayerMinion.z;
                                degree = fieldPlayerMinion.degree;
                            }
                            string minionId = otherPlayerCharacter.getMinionId(fieldPlayer.minion[i].index);
                            // The cast assumes any character found under this id is an
                            // OtherMinion.
                            OtherMinion otherMinion = (OtherMinion)this.findId(2, minionId);
                            if (otherMinion != null)
                            {
                                Tools.trace("the minion is found in characterList");
                                // An existing minion gets a new Footstep if it has none. The
                                // chosen coordinates are written into that footstep, not into its
                                // position.
                                otherMinion.condition = (sbyte)fieldPlayerMinion.condition;
                                otherMinion.footstep = ((otherMinion.footstep == null) ? new com.garnorex.ellicia.character.log.Footstep() : otherMinion.footstep);
                                // When the fallback was used but the minion already stands
                                // somewhere other than the origin, the minion's own position and
                                // degree win. A minion that the record places at (0, 0, 0)
                                // therefore keeps its place instead of jumping onto its owner.
                                if (flag2)
                                {
                                    if (otherMinion.position.getX() != 0f || otherMinion.position.getY() != 0f || otherMinion.position.getZ() != 0f)
                                    {
                                        x = otherMinion.position.getX();
                                        y = otherMinion.position.getY();
                                        z = otherMinion.position.getZ();
                                        degree = otherMinion.degree;
                                    }
                                }
                                otherMinion.footstep.x = x;
                                otherMinion.footstep.y = y;
                                otherMinion.footstep.z = z;
                                otherMinion.footstep.degree = degree;
                                // The minion's actions come from its own entry in the record, not
                                // from the owner's action log.
                                this.mergeActionLog(otherMinion, fieldPlayer.minion[i].actionLog);
                            }
                            else
                            {
                                // An unknown minion is built immediately rather than queued, using
                                // the coordinates chosen above and facing degree 0.
                                com.garnorex.ellicia.network.model.MasterMonster masterMonster = com.garnorex.ellicia.master.MasterData.masterMonster(fieldPlayerMinion.monsterId);
                                if (masterMonster != null)
                                {
                                    com.tordetra.ui.util3d.Vector3D position = new com.tordetra.ui.util3d.Vector3D(x, y, z);
                                    float degree2 = 0f;
                                    otherMinion = new OtherMinion(otherPlayerCharacter, masterMonster, otherPlayerCharacter.getMinionId(fieldPlayer.minion[i].index), position, degree2);
                                    this.add(otherMinion);
                                }
                                else
                                {
                                    // Without master data nothing is created and the data is
                                    // requested. Because the minion stays absent from the list, a
                                    // later mergeOPC for the same owner reaches this branch again
                                    // and retries.
                                    Tools.trace("can't create otherMinion in allCharacterList");
                                    Tools.trace("masterMonster data is not found in the app yet");
                                    fs.periodicConnect.requestMonsterMasterData(fieldPlayerMinion.monsterId);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Records with no matching character are queued for createNewOPC rather than
                    // built during the merge.
                    this.addOPC(fieldPlayer);
                }
            }
        }

        /// <summary>
        /// Debug helper that traces each listed character's name and cameraDistance in list order.
        /// </summary>
        private void print()
        {
            for (CharacterBase characterBase = this.character; characterBase != null; characterBase = characterBase.next)
            {
                Tools.trace("name " + characterBase.name + "   cameraDistance " + characterBase.cameraDistance.ToString());
            }
        }

        /// <summary>
        /// Stores each character's distance to cameraPos. ZSort reads only these stored values, so
        /// this must run first whenever the camera or the characters have moved.
        /// </summary>
        public void SetCameraDistance(com.tordetra.ui.util3d.Vector3D cameraPos)
        {
            for (CharacterBase characterBase = this.character; characterBase != null; characterBase = characterBase.next)
            {
                // The vector runs from the camera to the character; a character at (3, 0, 4) with
                // the camera at the origin gets 5.
                characterBase.cameraDistance = (characterBase.position - cameraPos).GetLength();
            }
        }

        /// <summary>
        /// Insertion sort of the linked list by cameraDistance in descending order (farthest
        /// first), relinking nodes in place. characterBase2 is the tail of the sorted prefix and
        /// characterBase is the node being placed. A node farther away than that tail is unlinked
        /// and moved back toward the head.
        /// </summary>
        public void ZSort()
        {
            if (this.character == null)
            {
                return;
            }
            CharacterBase characterBase;
            CharacterBase characterBase2 = this.character;
            CharacterBase characterBase3 = characterBase2.next;
            // Example with distances 5, 3, 8. The 3 follows 5 and stays put. The 8 is farther than
            // 3, and no earlier node is farther than 8, so 8 becomes the head and the order is 8,
            // 5, 3.
            while (characterBase3 != null)
            {
                characterBase = characterBase3;
                characterBase3 = characterBase3.next;
                // Equal distances count as in order, so a tie with the prefix tail never moves a
                // node.
                if (characterBase2.cameraDistance < characterBase.cameraDistance)
                {
                    // Unlinking closes the gap behind characterBase2, which remains the prefix
                    // tail because its next is now the following unsorted node.
                    characterBase2.next = characterBase3;
                    if (characterBase3 != null)
                    {
                        characterBase3.prev = characterBase2;
                    }
                    bool flag3 = true;
                    // The backward scan starts before characterBase2, which is already known to be
                    // nearer. The node is inserted right after the first earlier node that is
                    // strictly farther; for distances 9, 3, 5 the 5 lands after 9, giving 9, 5, 3.
                    for (CharacterBase characterBase4 = characterBase2.prev; characterBase4 != null; characterBase4 = characterBase4.prev)
                    {
                        if (characterBase4.cameraDistance > characterBase.cameraDistance)
                        {
                            CharacterBase next = characterBase4.next;
                            characterBase4.next = characterBase;
                            next.prev = characterBase;
                            characterBase.next = next;
                            characterBase.prev = characterBase4;
                            flag3 = false;
                            break;
                        }
                    }
                    // No earlier node is farther, so the node becomes the new head. This is the
                    // only case in the sort that changes the character field.
                    if (flag3)
                    {
                        this.character.prev = characterBase;
                        characterBase.next = this.character;
                        characterBase.prev = null;
                        this.character = characterBase;
                    }
                }
                else
                {
                    // An in-order node just extends the sorted prefix.
                    characterBase2 = characterBase;
                }
            }
        }

        /// <summary>
        /// Moves each subType 2 character that has no scriptData and whose id equals no playerId in
        /// the incoming list to deleteList. A null incoming list removes all such characters. The
        /// cursor moves to next before addDeleteList because that call clears the node's links.
        /// </summary>
        private void checkClearOPC(com.garnorex.ellicia.network.model.field.FieldPlayer fieldPlayerList)
        {
            CharacterBase characterBase = this.character;
            while (characterBase != null)
            {
                // Characters with scriptData are kept whatever the records say.
                if (2 == characterBase.subType)
                {
                    if (characterBase.scriptData != null)
                    {
                        characterBase = characterBase.next;
                    }
                    else
                    {
                        if (fieldPlayerList == null)
                        {
                            CharacterBase characterBase2 = characterBase;
                            characterBase = characterBase.next;
                            this.addDeleteList(characterBase2);
                        }
                        else
                        {
                            // The character is kept at the first matching playerId. It is deleted
                            // only once the last record has been checked without a match, so each
                            // character costs up to one pass over the records.
                            for (com.garnorex.ellicia.network.model.field.FieldPlayer fieldPlayer = fieldPlayerList; fieldPlayer != null; fieldPlayer = fieldPlayer.next)
                            {
                                if (fieldPlayer.playerId.Equals(characterBase.id))
                                {
                                    characterBase = characterBase.next;
                                    break;
                                }
                                if (fieldPlayer.next == null)
                                {
                                    CharacterBase characterBase3 = characterBase;
                                    characterBase = characterBase.next;
                                    this.addDeleteList(characterBase3);
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    characterBase = characterBase.next;
                }
            }
        }

        /// <summary>
        /// Prunes subType 5 characters the same way. One survives when it has scriptData, or when
        /// any incoming player's minion entry produces an id equal to its own. next is saved at the
        /// top of each turn so removal cannot break the walk, and a null incoming list removes
        /// every subType 5 character without scriptData.
        /// </summary>
        private void checkClearOPCMinion(com.garnorex.ellicia.network.model.field.FieldPlayer fieldPlayerList)
        {
            CharacterBase characterBase = this.character;
            while (characterBase != null)
            {
                CharacterBase next = characterBase.next;
                if (5 == characterBase.subType)
                {
                    bool flag2 = false;
                    if (characterBase.scriptData != null)
                    {
                        flag2 = true;
                    }
                    else
                    {
                        if (fieldPlayerList != null)
                        {
                            for (com.garnorex.ellicia.network.model.field.FieldPlayer fieldPlayer = fieldPlayerList; fieldPlayer != null; fieldPlayer = fieldPlayer.next)
                            {
                                if (fieldPlayer.minion != null && fieldPlayer.minion.Length >= 1)
                                {
                                    for (int i = 0; i < fieldPlayer.minion.Length; i++)
                                    {
                                        com.garnorex.ellicia.network.model.field.FieldPlayerMinion fieldPlayerMinion = fieldPlayer.minion[i];
                                        // The id is rebuilt from the record's playerId and the
                                        // entry's index, so a minion survives only while its
                                        // owner's record still lists it.
                                        string minionId = PlayerCharacter.getMinionId(fieldPlayer.playerId, fieldPlayer.minion[i].index);
                                        if (minionId.Equals(characterBase.id))
                                        {
                                            flag2 = true;
                                            break;
                                        }
                                    }
                                }
                                // This break ends the walk over players as soon as the inner loop
                                // has found a match.
                                if (flag2)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    if (!flag2)
                    {
                        this.addDeleteList(characterBase);
                    }
                }
                characterBase = next;
            }
        }

        /// <summary>
        /// Appends a record to the pending player list, keeping at most one entry per playerId. The
        /// record's next is reset first, which detaches it from the incoming list it came from and
        /// makes it a valid tail.
        /// </summary>
        private void addOPC(com.garnorex.ellicia.network.model.field.FieldPlayer newCh)
        {
            newCh.next = null;
            if (this.newOtherPCList == null)
            {
                this.newOtherPCList = newCh;
            }
            else
            {
                // A duplicate at the head is replaced outright, and the new record takes over the
                // old head's successor.
                if (this.newOtherPCList.playerId.Equals(newCh.playerId))
                {
                    newCh.next = this.newOtherPCList.next;
                    this.newOtherPCList = newCh;
                }
                else
                {
                    // Each step inspects fieldPlayer.next, so the node before a match is at hand
                    // for relinking. Reaching the tail without a match appends the record there.
                    for (com.garnorex.ellicia.network.model.field.FieldPlayer fieldPlayer = this.newOtherPCList; fieldPlayer != null; fieldPlayer = fieldPlayer.next)
                    {
                        if (fieldPlayer.next == null)
                        {
                            fieldPlayer.next = newCh;
                            break;
                        }
                        if (fieldPlayer.next.playerId.Equals(newCh.playerId))
                        {
                            // Replacing a queued duplicate keeps its pending actions ahead of the
                            // new ones. A record without actions takes over the old chain;
                            // otherwise the new chain is attached after the old chain's last node,
                            // and the combined chain starts with the old actions.
                            if (newCh.actionLog == null)
                            {
                                newCh.actionLog = fieldPlayer.next.actionLog;
                            }
                            else
                            {
                                if (fieldPlayer.next.actionLog != null)
                                {
                                    com.garnorex.ellicia.character.log.ActionLog actionLog;
                                    for (actionLog = fieldPlayer.next.actionLog; actionLog != null; actionLog = actionLog.next)
                                    {
                                        if (actionLog.next == null)
                                        {
                                            break;
                                        }
                                    }
                                    // After the loop, actionLog is the last node of the old chain,
                                    // because the loop breaks on the node whose next is null
                                    // before it can run past the end.
                                    actionLog.next = newCh.actionLog;
                                    newCh.actionLog = fieldPlayer.next.actionLog;
                                }
                            }
                            // The new record takes the old entry's place in the queue, so queue
                            // order is unchanged by a replacement.
                            newCh.next = fieldPlayer.next.next;
                            fieldPlayer.next = newCh;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns the oldest pending player record into an OtherPlayerCharacter and adds it to the
        /// list. It returns false only when nothing was pending, so a caller can keep calling it
        /// until false.
        /// </summary>
        public bool createNewOPC(com.garnorex.ellicia.framework.scene.FieldScene fs)
        {
            bool flag = this.newOtherPCList == null;
            bool result;
            if (flag)
            {
                result = false;
            }
            else
            {
                com.garnorex.ellicia.network.model.field.FieldPlayer fieldPlayer = this.newOtherPCList;
                this.newOtherPCList = this.newOtherPCList.next;
                // The scale comes from CharacterConfig.SCALES indexed by sex - 1, so sex must
                // start at 1: sex 1 reads SCALES[0], while sex 0 would throw
                // IndexOutOfRangeException.
                OtherPlayerCharacter otherPlayerCharacter = new OtherPlayerCharacter(fieldPlayer.playerId, fieldPlayer.name, fieldPlayer.sex, new com.tordetra.ui.util3d.Vector3D(fieldPlayer.footstep.x, fieldPlayer.footstep.y, fieldPlayer.footstep.z), fieldPlayer.footstep.degree, com.garnorex.ellicia.config.CharacterConfig.SCALES[fieldPlayer.sex - 1]);
                com.garnorex.ellicia.character.model.PCModel pCModel = new com.garnorex.ellicia.character.model.PCModel(fieldPlayer.sex, fieldPlayer.hairId, fieldPlayer.hairColorId, fieldPlayer.faceId);
                pCModel.setItems(fieldPlayer.equipMasters, fieldPlayer.avatarMasters);
                // Same precedence as in mergeOPC: party over guild.
                bool isParty = fieldPlayer.isParty;
                if (isParty)
                {
                    pCModel.setPCType(com.garnorex.ellicia.character.model.PCModel.PC_TYPE_PARTY);
                }
                else
                {
                    bool isGuild = fieldPlayer.isGuild;
                    if (isGuild)
                    {
                        pCModel.setPCType(com.garnorex.ellicia.character.model.PCModel.PC_TYPE_GUILD);
                    }
                    else
                    {
                        pCModel.setPCType(com.garnorex.ellicia.character.model.PCModel.PC_TYPE_NON);
                    }
                }
                otherPlayerCharacter.setModel(pCModel);
                otherPlayerCharacter.level = fieldPlayer.level;
                otherPlayerCharacter.statusMax.hp = fieldPlayer.maxHp;
                otherPlayerCharacter.statusNow.hp = fieldPlayer.hp;
                otherPlayerCharacter.changeStatus.moveSpeedScale = fieldPlayer.moveSpeedScale;
                otherPlayerCharacter.changeStatus.setGroup(fieldPlayer.buffGroup);
                otherPlayerCharacter.footstep = fieldPlayer.footstep;
                this.mergeActionLog(otherPlayerCharacter, fieldPlayer.actionLog);
                otherPlayerCharacter.emotionLog = fieldPlayer.emotionLog;
                otherPlayerCharacter.condition = fieldPlayer.condition;
                // Only a nonzero mountId creates a Mount; otherwise mount is left as the
                // constructor set it.
                if (fieldPlayer.mountId != 0)
                {
                    otherPlayerCharacter.mount = new com.garnorex.ellicia.mount.Mount(fieldPlayer.mountId);
                }
                // Party and guild data are pushed to FieldData, and the matching flag set, only
                // for flags the record has on.
                bool isParty2 = fieldPlayer.isParty;
                if (isParty2)
                {
                    com.garnorex.ellicia.data.field.FieldData.PARTY.setCharacterData(otherPlayerCharacter);
                    otherPlayerCharacter.isParty = true;
                }
                bool isGuild2 = fieldPlayer.isGuild;
                if (isGuild2)
                {
                    com.garnorex.ellicia.data.field.FieldData.GUILD.setCharacterData(otherPlayerCharacter);
                    otherPlayerCharacter.isGuild = true;
                }
                otherPlayerCharacter.guildName = fieldPlayer.guildName;
                otherPlayerCharacter.positionInGuild = fieldPlayer.positionInGuild;
                otherPlayerCharacter.guildIcon = fieldPlayer.guildIcon;
                this.add(otherPlayerCharacter);
                // Minions are created at once with facing 0, and their footstep target is set to
                // the reported coordinates. Their ids are built from the array position i. A
                // minion whose master data is missing is requested, and it is left for a later
                // mergeOPC, which creates any minion still absent.
                if (fieldPlayer.minion != null && fieldPlayer.minion.Length >= 1)
                {
                    for (int i = 0; i < fieldPlayer.minion.Length; i++)
                    {
                        com.garnorex.ellicia.network.model.field.FieldPlayerMinion fieldPlayerMinion = fieldPlayer.minion[i];
                        com.tordetra.ui.util3d.Vector3D position = new com.tordetra.ui.util3d.Vector3D(fieldPlayerMinion.x, fieldPlayerMinion.y, fieldPlayerMinion.z);
                        float degree = 0f;
                        com.garnorex.ellicia.network.model.MasterMonster masterMonster = com.garnorex.ellicia.master.MasterData.masterMonster(fieldPlayerMinion.monsterId);
                        if (masterMonster != null)
                        {
                            OtherMinion otherMinion = new OtherMinion(otherPlayerCharacter, masterMonster, otherPlayerCharacter.getMinionId(i), position, degree);
                            otherMinion.footstep = ((otherMinion.footstep == null) ? new com.garnorex.ellicia.character.log.Footstep() : otherMinion.footstep);
                            otherMinion.footstep.x = fieldPlayerMinion.x;
                            otherMinion.footstep.y = fieldPlayerMinion.y;
                            otherMinion.footstep.z = fieldPlayerMinion.z;
                            this.add(otherMinion);
                        }
                        else
                        {
                            fs.periodicConnect.requestMonsterMasterData(fieldPlayerMinion.monsterId);
                        }
                    }
                }
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Reconciles one update of monster records. checkClearMonster first queues listed monsters
        /// that are missing from the update for deletion. Each record then refreshes the character
        /// with its id, or is queued through addMonster.
        /// </summary>
        public void mergeMonster(com.garnorex.ellicia.network.model.field.FieldCharacter fieldMonsterList)
        {
            this.checkClearMonster(fieldMonsterList);
            while (fieldMonsterList != null)
            {
                com.garnorex.ellicia.network.model.field.FieldCharacter fieldCharacter = fieldMonsterList;
                // Advance before use, since addMonster clears the record's next.
                fieldMonsterList = fieldMonsterList.next;
                // findId compares ids only, so the cast assumes the match is a Monster.
                Monster monster = (Monster)this.findId(2, fieldCharacter.id);
                if (monster != null)
                {
                    monster.targetId = fieldCharacter.targetId;
                    monster.footstep = fieldCharacter.footstep;
                    this.mergeActionLog(monster, fieldCharacter.actionLog);
                    this.mergeEmotionLog(monster, fieldCharacter.emotionLog);
                    // hp moves by the addHp delta rather than being overwritten; addHp -30 on a
                    // monster at hp 200 leaves 170. The combat stats below are overwritten.
                    monster.statusNow.hp += fieldCharacter.addHp;
                    monster.changeStatus.atk = fieldCharacter.atk;
                    monster.changeStatus.def = fieldCharacter.def;
                    monster.changeStatus.mdef = fieldCharacter.mdef;
                    monster.changeStatus.hit = fieldCharacter.hit;
                    monster.changeStatus.avoid = fieldCharacter.avoid;
                    monster.changeStatus.moveSpeedScale = fieldCharacter.moveSpeedScale;
                    monster.changeStatus.setGroup(fieldCharacter.buffGroup);
                    monster.crystalBalanceGauge = fieldCharacter.crystalBalanceGauge;
                }
                else
                {
                    this.addMonster(fieldCharacter);
                }
            }
        }

        /// <summary>
        /// Moves characters that have both type 2 and subType 3, no scriptData and an id absent
        /// from the incoming records to deleteList. A null list removes all of them. The walk
        /// matches checkClearOPC, with the cursor advanced before the node is unlinked.
        /// </summary>
        private void checkClearMonster(com.garnorex.ellicia.network.model.field.FieldCharacter fieldMonsterList)
        {
            CharacterBase characterBase = this.character;
            while (characterBase != null)
            {
                if (2 == characterBase.type && 3 == characterBase.subType)
                {
                    if (characterBase.scriptData != null)
                    {
                        characterBase = characterBase.next;
                    }
                    else
                    {
                        if (fieldMonsterList == null)
                        {
                            CharacterBase characterBase2 = characterBase;
                            characterBase = characterBase.next;
                            this.addDeleteList(characterBase2);
                        }
                        else
                        {
                            for (com.garnorex.ellicia.network.model.field.FieldCharacter fieldCharacter = fieldMonsterList; fieldCharacter != null; fieldCharacter = fieldCharacter.next)
                            {
                                if (fieldCharacter.id.Equals(characterBase.id))
                                {
                                    characterBase = characterBase.next;
                                    break;
                                }
                                if (fieldCharacter.next == null)
                                {
                                    CharacterBase characterBase3 = characterBase;
                                    characterBase = characterBase.next;
                                    this.addDeleteList(characterBase3);
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    characterBase = characterBase.next;
                }
            }
        }

        /// <summary>
        /// Pending monster queue with one entry per id. Duplicates are handled as in addOPC: a
        /// duplicate at the head is replaced outright, and a later duplicate is replaced in place
        /// with the two action chains joined, old first.
        /// </summary>
        private void addMonster(com.garnorex.ellicia.network.model.field.FieldCharacter newCh)
        {
            newCh.next = null;
            if (this.newMonsterList == null)
            {
                this.newMonsterList = newCh;
            }
            else
            {
                if (this.newMonsterList.id.Equals(newCh.id))
                {
                    newCh.next = this.newMonsterList.next;
                    this.newMonsterList = newCh;
                }
                else
                {
                    for (com.garnorex.ellicia.network.model.field.FieldCharacter fieldCharacter = this.newMonsterList; fieldCharacter != null; fieldCharacter = fieldCharacter.next)
                    {
                        if (fieldCharacter.next == null)
                        {
                            fieldCharacter.next = newCh;
                            break;
                        }
                        if (fieldCharacter.next.id.Equals(newCh.id))
                        {
                            if (newCh.actionLog == null)
                            {
                                newCh.actionLog = fieldCharacter.next.actionLog;
                            }
                            else
                            {
                                if (fieldCharacter.next.actionLog != null)
                                {
                                    com.garnorex.ellicia.character.log.ActionLog actionLog;
                                    for (actionLog = fieldCharacter.next.actionLog; actionLog != null; actionLog = actionLog.next)
                                    {
                                        if (actionLog.next == null)
                                        {
                                            break;
                                        }
                                    }
                                    actionLog.next = newCh.actionLog;
                                    newCh.actionLog = fieldCharacter.next.actionLog;
                                }
                            }
                            newCh.next = fieldCharacter.next.next;
                            fieldCharacter.next = newCh;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Consumes one pending monster record per call and returns false only when the queue was
        /// empty. A record whose master data is missing, or whose type is 2, is discarded while
        /// still returning true. The monster is queued again only if a later mergeMonster finds it
        /// still absent from the list.
        /// </summary>
        public bool createNewMonster()
        {
            bool flag = this.newMonsterList == null;
            bool result;
            if (flag)
            {
                result = false;
            }
            else
            {
                com.garnorex.ellicia.network.model.field.FieldCharacter fieldCharacter = this.newMonsterList;
                this.newMonsterList = this.newMonsterList.next;
                // The master is looked up by masterId, while list matching elsewhere uses id.
                com.garnorex.ellicia.network.model.MasterMonster masterMonster = com.garnorex.ellicia.master.MasterData.masterMonster(fieldCharacter.masterId);
                if (masterMonster == null)
                {
                    result = true;
                }
                else
                {
                    if (fieldCharacter.type == 2)
                    {
                        Tools.trace("create new other minion , but this code is already deleted");
                        result = true;
                    }
                    else
                    {
                        Monster monster = new Monster(masterMonster, fieldCharacter.id, new com.tordetra.ui.util3d.Vector3D(fieldCharacter.footstep.x, fieldCharacter.footstep.y, fieldCharacter.footstep.z), fieldCharacter.footstep.degree);
                        // create runs before the record's values are copied in. hp and maxHp are
                        // set absolutely here, unlike the addHp delta used by mergeMonster.
                        monster.create();
                        monster.targetId = fieldCharacter.targetId;
                        monster.footstep = fieldCharacter.footstep;
                        this.mergeActionLog(monster, fieldCharacter.actionLog);
                        monster.emotionLog = fieldCharacter.emotionLog;
                        monster.statusMax.hp = fieldCharacter.maxHp;
                        monster.statusNow.hp = fieldCharacter.hp;
                        monster.changeStatus.atk = fieldCharacter.atk;
                        monster.changeStatus.def = fieldCharacter.def;
                        monster.changeStatus.mdef = fieldCharacter.mdef;
                        monster.changeStatus.hit = fieldCharacter.hit;
                        monster.changeStatus.avoid = fieldCharacter.avoid;
                        monster.changeStatus.moveSpeedScale = fieldCharacter.moveSpeedScale;
                        monster.changeStatus.setGroup(fieldCharacter.buffGroup);
                        monster.crystalBalanceGauge = fieldCharacter.crystalBalanceGauge;
                        this.add(monster);
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Reconciles one update of NPC records. checkClearNPC queues absent characters for
        /// deletion. Matching characters get the new footstep, appended logs and the addHp delta,
        /// and unknown ids are queued by addNPC.
        /// </summary>
        public void mergeNPC(com.garnorex.ellicia.network.model.field.FieldCharacter fieldNPCList)
        {
            this.checkClearNPC(fieldNPCList);
            while (fieldNPCList != null)
            {
                com.garnorex.ellicia.network.model.field.FieldCharacter fieldCharacter = fieldNPCList;
                // Advance before use, since addNPC clears the record's next.
                fieldNPCList = fieldNPCList.next;
                NonPlayerCharacter nonPlayerCharacter = (NonPlayerCharacter)this.findId(3, fieldCharacter.id);
                if (nonPlayerCharacter != null)
                {
                    nonPlayerCharacter.footstep = fieldCharacter.footstep;
                    this.mergeActionLog(nonPlayerCharacter, fieldCharacter.actionLog);
                    this.mergeEmotionLog(nonPlayerCharacter, fieldCharacter.emotionLog);
                    nonPlayerCharacter.statusNow.hp += fieldCharacter.addHp;
                }
                else
                {
                    this.addNPC(fieldCharacter);
                }
            }
        }

        /// <summary>
        /// Same pruning as checkClearMonster, but it applies to every type 3 character regardless
        /// of subType.
        /// </summary>
        private void checkClearNPC(com.garnorex.ellicia.network.model.field.FieldCharacter fieldNPCList)
        {
            CharacterBase characterBase = this.character;
            while (characterBase != null)
            {
                if (3 == characterBase.type)
                {
                    if (characterBase.scriptData != null)
                    {
                        characterBase = characterBase.next;
                    }
                    else
                    {
                        if (fieldNPCList == null)
                        {
                            CharacterBase characterBase2 = characterBase;
                            characterBase = characterBase.next;
                            this.addDeleteList(characterBase2);
                        }
                        else
                        {
                            for (com.garnorex.ellicia.network.model.field.FieldCharacter fieldCharacter = fieldNPCList; fieldCharacter != null; fieldCharacter = fieldCharacter.next)
                            {
                                if (fieldCharacter.id.Equals(characterBase.id))
                                {
                                    characterBase = characterBase.next;
                                    break;
                                }
                                if (fieldCharacter.next == null)
                                {
                                    CharacterBase characterBase3 = characterBase;
                                    characterBase = characterBase.next;
                                    this.addDeleteList(characterBase3);
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    characterBase = characterBase.next;
                }
            }
        }

        /// <summary>
        /// Pending NPC queue, deduplicated by id in the same way as addMonster, with the old action
        /// chain kept ahead of the new one.
        /// </summary>
        private void addNPC(com.garnorex.ellicia.network.model.field.FieldCharacter newCh)
        {
            newCh.next = null;
            if (this.newNPCList == null)
            {
                this.newNPCList = newCh;
            }
            else
            {
                if (this.newNPCList.id.Equals(newCh.id))
                {
                    newCh.next = this.newNPCList.next;
                    this.newNPCList = newCh;
                }
                else
                {
                    for (com.garnorex.ellicia.network.model.field.FieldCharacter fieldCharacter = this.newNPCList; fieldCharacter != null; fieldCharacter = fieldCharacter.next)
                    {
                        if (fieldCharacter.next == null)
                        {
                            fieldCharacter.next = newCh;
                            break;
                        }
                        if (fieldCharacter.next.id.Equals(newCh.id))
                        {
                            if (newCh.actionLog == null)
                            {
                                newCh.actionLog = fieldCharacter.next.actionLog;
                            }
                            else
                            {
                                if (fieldCharacter.next.actionLog != null)
                                {
                                    com.garnorex.ellicia.character.log.ActionLog actionLog;
                                    for (actionLog = fieldCharacter.next.actionLog; actionLog != null; actionLog = actionLog.next)
                                    {
                                        if (actionLog.next == null)
                                        {
                                            break;
                                        }
                                    }
                                    actionLog.next = newCh.actionLog;
                                    newCh.actionLog = fieldCharacter.next.actionLog;
                                }
                            }
                            // The replacement inherits the old entry's position in the queue.
                            newCh.next = fieldCharacter.next.next;
                            fieldCharacter.next = newCh;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Consumes one pending NPC record per call, looking its master up with masterNPC. When the
        /// master is missing the record is dropped and true is still returned. Unlike
        /// createNewMonster, this method passes the emotion log through mergeEmotionLog.
        /// </summary>
        public bool createNewNPC()
        {
            bool flag = this.newNPCList == null;
            bool result;
            if (flag)
            {
                result = false;
            }
            else
            {
                com.garnorex.ellicia.network.model.field.FieldCharacter fieldCharacter = this.newNPCList;
                this.newNPCList = this.newNPCList.next;
                com.garnorex.ellicia.network.model.MasterMonster masterMonster = com.garnorex.ellicia.master.MasterData.masterNPC(fieldCharacter.masterId);
                if (masterMonster == null)
                {
                    result = true;
                }
                else
                {
                    NonPlayerCharacter nonPlayerCharacter = new NonPlayerCharacter(masterMonster, fieldCharacter.id, new com.tordetra.ui.util3d.Vector3D(fieldCharacter.footstep.x, fieldCharacter.footstep.y, fieldCharacter.footstep.z), fieldCharacter.footstep.degree);
                    nonPlayerCharacter.create();
                    nonPlayerCharacter.footstep = fieldCharacter.footstep;
                    this.mergeActionLog(nonPlayerCharacter, fieldCharacter.actionLog);
                    this.mergeEmotionLog(nonPlayerCharacter, fieldCharacter.emotionLog);
                    nonPlayerCharacter.statusMax.hp = fieldCharacter.maxHp;
                    nonPlayerCharacter.statusNow.hp = fieldCharacter.hp;
                    this.add(nonPlayerCharacter);
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Empties the list. Characters of subType 1, and those for which isMySummonedMonster is
        /// true, are only unlinked, not disposed; every other character is disposed. deleteList is
        /// then drained through delete, and the three pending queues are dropped without creating
        /// anything.
        /// </summary>
        public override void clear()
        {
            CharacterBase characterBase = this.character;
            while (characterBase != null)
            {
                CharacterBase characterBase2 = characterBase;
                // next is read before the node's links are cleared or the node is disposed.
                characterBase = characterBase.next;
                if (1 == characterBase2.subType || characterBase2.isMySummonedMonster())
                {
                    characterBase2.next = null;
                    characterBase2.prev = null;
                }
                else
                {
                    characterBase2.dispose();
                    characterBase2 = null;
                }
            }
            this.character = null;
            // delete disposes one node per call, so the loop runs until deleteList is null.
            while (this.deleteList != null)
            {
                this.delete();
            }
            this.newOtherPCList = null;
            this.newMonsterList = null;
            this.newNPCList = null;
        }

        /// <summary>
        /// Appends an incoming action chain to owner's actionLog. When owner.condition is 3 the
        /// chain is dropped entirely. The incoming nodes themselves are linked in, so the chain
        /// becomes part of the owner's log.
        /// </summary>
        private void mergeActionLog(CharacterBase owner, com.garnorex.ellicia.character.log.ActionLog actLog)
        {
            if (3 != owner.condition)
            {
                // For a subType 2 owner, each damage entry in the chain is applied right away. A
                // target found by targetType and targetId that has subType 1 and a condition other
                // than 3 has damageLog.damage added to its current hp, as given.
                if (2 == owner.subType)
                {
                    for (com.garnorex.ellicia.character.log.ActionLog actionLog = actLog; actionLog != null; actionLog = actionLog.next)
                    {
                        for (com.garnorex.ellicia.character.log.DamageLog damageLog = actionLog.damageLog; damageLog != null; damageLog = damageLog.next)
                        {
                            CharacterBase characterBase = this.findId(damageLog.targetType, damageLog.targetId);
                            if (characterBase != null && 1 == characterBase.subType && 3 != characterBase.condition)
                            {
                                characterBase.statusNow.hp += damageLog.damage;
                            }
                        }
                    }
                }
                // A null actLog changes nothing: it either leaves actionLog null or becomes a null
                // next on the tail.
                if (owner.actionLog == null)
                {
                    owner.actionLog = actLog;
                }
                else
                {
                    com.garnorex.ellicia.character.log.ActionLog actionLog2;
                    // The loop stops on the tail node, so actionLog2 is not null when its next is
                    // written.
                    for (actionLog2 = owner.actionLog; actionLog2 != null; actionLog2 = actionLog2.next)
                    {
                        if (actionLog2.next == null)
                        {
                            break;
                        }
                    }
                    actionLog2.next = actLog;
                }
            }
        }

        /// <summary>
        /// Appends an emotion chain to owner's emotionLog in the same way, but without the
        /// condition check, so the chain is appended whatever the owner's condition.
        /// </summary>
        public void mergeEmotionLog(CharacterBase owner, com.garnorex.ellicia.character.log.EmotionLog emotionLog)
        {
            if (owner.emotionLog == null)
            {
                owner.emotionLog = emotionLog;
            }
            else
            {
                EmotionLog emotionLog2;
                for (emotionLog2 = owner.emotionLog; emotionLog2 != null; emotionLog2 = emotionLog2.next)
                {
                    if (emotionLog2.next == null)
                    {
                        break;
                    }
                }
                emotionLog2.next = emotionLog;
            }
        }

        /// <summary>
        /// Returns the first listed character whose type is 1, 2 or 3 and whose id equals id. The
        /// type argument is not compared, so the search matches on id alone and the first match in
        /// list order wins. id must be non-null, since Equals is called on it.
        /// </summary>
        public CharacterBase findId(sbyte type, string id)
        {
            for (CharacterBase characterBase = this.character; characterBase != null; characterBase = characterBase.next)
            {
                if (1 == characterBase.type)
                {
                    if (id.Equals(characterBase.id))
                    {
                        return characterBase;
                    }
                }
                else
                {
                    if (2 == characterBase.type)
                    {
                        if (id.Equals(characterBase.id))
                        {
                            return characterBase;
                        }
                    }
                    else
                    {
                        if (3 == characterBase.type && id.Equals(characterBase.id))
                        {
                            return characterBase;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same search by name: it returns the first character of type 1, 2 or 3 whose name equals
        /// name, the type argument is not compared, and name must be non-null.
        /// </summary>
        public CharacterBase findName(sbyte type, string name)
        {
            for (CharacterBase characterBase = this.character; characterBase != null; characterBase = characterBase.next)
            {
                if (1 == characterBase.type)
                {
                    if (name.Equals(characterBase.name))
                    {
                        return characterBase;
                    }
                }
                else
                {
                    if (2 == characterBase.type)
                    {
                        if (name.Equals(characterBase.name))
                        {
                            return characterBase;
                        }
                    }
                    else
                    {
                        if (3 == characterBase.type && name.Equals(characterBase.name))
                        {
                            return characterBase;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Makes two passes over the list. The first counts the characters for which
        /// isMySummonedMonster is true to size the array, and the second fills it in list order. It
        /// returns null rather than an empty array when there are none, and the cast assumes each
        /// such character is a SummonedMonster.
        /// </summary>
        public SummonedMonster[] getMyMinionArray()
        {
            int num = 0;
            for (CharacterBase characterBase = this.character; characterBase != null; characterBase = characterBase.next)
            {
                if (characterBase.isMySummonedMonster())
                {
                    num++;
                }
            }
            bool flag2 = num == 0;
            SummonedMonster[] result;
            if (flag2)
            {
                result = null;
            }
            else
            {
                SummonedMonster[] array = new SummonedMonster[num];
                num = 0;
                for (CharacterBase characterBase2 = this.character; characterBase2 != null; characterBase2 = characterBase2.next)
                {
                    if (characterBase2.isMySummonedMonster())
                    {
                        array[num] = (SummonedMonster)characterBase2;
                        num++;
                    }
                }
                result = array;
            }
            return result;
        }

        /// <summary>
        /// VIEW_ALL sets both flags, VIEW_OPC and VIEW_MOB each set one flag, and any other type
        /// value changes nothing.
        /// </summary>
        public void setView(sbyte type, bool flg)
        {
            if (AllCharacterList.VIEW_ALL == type)
            {
                this.isViewOPC = flg;
                this.isViewMob = flg;
            }
            else
            {
                if (AllCharacterList.VIEW_OPC == type)
                {
                    this.isViewOPC = flg;
                }
                else
                {
                    if (AllCharacterList.VIEW_MOB == type)
                    {
                        this.isViewMob = flg;
                    }
                }
            }
        }
    }
}

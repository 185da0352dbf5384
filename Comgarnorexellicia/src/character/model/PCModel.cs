/*
 * Builds and maintains a player character's 3D appearance from four body parts (hair, face, body,
 * legs) plus one model per worn item, where an item may cover several equipment slots and an
 * avatar item in a slot takes precedence over equipment there. The setters (setModel,
 * setEquipment, setAvatar, the takeOff methods and setViewType) only change state and raise dirty
 * flags. create is then called repeatedly: it rebuilds the item model list and drives the
 * asynchronous loading of parts, and fusion merges the loaded, visible parts into one Figure with
 * its texture array. Replaced parts are not disposed at once but queued on a linked release list
 * that fusion or dispose frees after the figure using them is gone. While no merged figure exists,
 * getFigure falls back to one of three shared figures loaded by the static load method and chosen
 * by the player type.
 */
namespace com.garnorex.ellicia.character.model
{
    /// <summary>
    /// プレイヤー
    /// </summary>
    public class PCModel : Model
    {
        /// <summary>
        /// Shared fallback figures returned by getFigure while this model has no merged figure;
        /// load fills them once for all instances and nothing here disposes them.
        /// </summary>
        private static com.tordetra.ui.graphics3d.Figure DEFAULT_FIGURE_NON;
        private static com.tordetra.ui.graphics3d.Figure DEFAULT_FIGURE_PARTY;
        private static com.tordetra.ui.graphics3d.Figure DEFAULT_FIGURE_GUILD;
        /// <summary>
        /// Model slot numbers are 1-based and index models at value minus one. MODEL_SLOT_NON (5)
        /// lies outside the four-entry array; in an equipment master's slot list it means the item
        /// hides no body part.
        /// </summary>
        private static sbyte MODEL_SLOT_HAIR = 1;
        private static sbyte MODEL_SLOT_FACE = 2;
        private static sbyte MODEL_SLOT_BODY = 3;
        private static sbyte MODEL_SLOT_LEGS = 4;
        private static sbyte MODEL_SLOT_NON = 5;
        private static sbyte MODEL_SLOT_NUM = 4;
        /// <summary>
        /// Equipment slot numbers are 1-based and index equipmentItems, avatarItems and itemModels
        /// at value minus one.
        /// </summary>
        public static sbyte EQUIPMENT_SLOT_HEAD = 1;
        public static sbyte EQUIPMENT_SLOT_BODY = 2;
        public static sbyte EQUIPMENT_SLOT_LEGS = 3;
        public static sbyte EQUIPMENT_SLOT_RIGHT_HAND = 4;
        public static sbyte EQUIPMENT_SLOT_LEFT_HAND = 5;
        public static sbyte EQUIPMENT_SLOT_MAGIC_ITEM = 6;
        public static sbyte EQUIPMENT_SLOT_DECORATION = 7;
        public static sbyte EQUIPMENT_SLOT_TREASURE = 8;
        public static sbyte EQUIPMENT_SLOT_NUM = 8;
        public static sbyte PC_TYPE_NON = 1;
        public static sbyte PC_TYPE_PARTY = 2;
        public static sbyte PC_TYPE_GUILD = 3;
        /// <summary>
        /// With VIEW_TYPE_DEFAULT, fusion builds no figure. Item models are only built with
        /// VIEW_TYPE_FULL, so VIEW_TYPE_MODEL shows the body parts with an empty item list.
        /// </summary>
        public static sbyte VIEW_TYPE_DEFAULT = 1;
        public static sbyte VIEW_TYPE_MODEL = 2;
        public static sbyte VIEW_TYPE_FULL = 3;
        private sbyte pcType;
        private sbyte viewType;
        /// <summary>
        /// models holds the four body parts; itemModels has one entry per equipment slot, and a
        /// multi-slot item's single MultiParts object is stored in every slot it covers.
        /// </summary>
        private MultiParts[] models;
        private MultiParts[] itemModels;
        /// <summary>
        /// Head of a singly linked list, chained through MultiParts.next, of parts waiting to be
        /// disposed.
        /// </summary>
        private MultiParts deleteParts;
        private com.garnorex.ellicia.item.Item[] equipmentItems;
        private com.garnorex.ellicia.item.Item[] avatarItems;
        /// <summary>
        /// Snapshots made by createBackupEquipmentsAndAvatars; restoreBackupEquipmentsAndAvatars
        /// sets them back to null.
        /// </summary>
        private com.garnorex.ellicia.item.Item[] equipmentItemsBackup;
        private com.garnorex.ellicia.item.Item[] avatarItemsBackup;
        /// <summary>
        /// isModelUpdate asks create to load the body parts, isItemModelListUpdate asks it to
        /// rebuild itemModels from the item arrays, isItemModelUpdate asks it to load the item
        /// parts, and isFusion tells fusion that parts are ready to merge.
        /// </summary>
        private bool isModelUpdate;
        private bool isItemModelListUpdate;
        private bool isItemModelUpdate;
        private bool isFusion;
        /// <summary>
        /// These ids are 1-based indexes into master and config tables, read at value minus one.
        /// </summary>
        public int sex;
        public int hairTypeId;
        public int hairColorId;
        public int faceTypeId;

        /// <summary>
        /// Builds the four body parts from the master tables, so every id must be at least 1 and
        /// within its table; hairTypeId 3, for example, reads MASTER_HAIRS[2]. isModelUpdate starts
        /// true so the first create loads the body, and both item arrays start empty.
        /// </summary>
        public PCModel(int sex, int hairTypeId, int hairColorId, int faceTypeId) : base()
        {
            this.sex = sex;
            this.hairTypeId = hairTypeId;
            this.hairColorId = hairColorId;
            this.faceTypeId = faceTypeId;
            pcType = PC_TYPE_NON;
            viewType = VIEW_TYPE_DEFAULT;
            // 4個のパーツを持つ
            this.models = new MultiParts[MODEL_SLOT_NUM];
            // The hair model comes from the hair type but its texture from the hair color table,
            // whereas the face takes model and texture from the same face entry.
            this.models[MODEL_SLOT_HAIR - 1] = new MultiParts(new Integer[] { com.garnorex.ellicia.master.MasterData.MASTER_HAIRS[this.hairTypeId - 1].modelFileId }, new Integer[] { com.garnorex.ellicia.master.MasterData.MASTER_HAIR_COLORS[this.hairColorId - 1].textureFileId });
            this.models[MODEL_SLOT_FACE - 1] = new MultiParts(new Integer[] { com.garnorex.ellicia.master.MasterData.MASTER_FACES[this.faceTypeId - 1].modelFileId }, new Integer[] { com.garnorex.ellicia.master.MasterData.MASTER_FACES[this.faceTypeId - 1].textureFileId });
            // Body and legs use the per-sex id arrays from CharacterConfig, selected by sex minus
            // one.
            this.models[MODEL_SLOT_BODY - 1] = new MultiParts(com.garnorex.ellicia.config.CharacterConfig.BODY_MODEL_IDS[this.sex - 1], com.garnorex.ellicia.config.CharacterConfig.BODY_TEXTURE_IDS[this.sex - 1]);
            this.models[MODEL_SLOT_LEGS - 1] = new MultiParts(com.garnorex.ellicia.config.CharacterConfig.LEGS_MODEL_IDS[this.sex - 1], com.garnorex.ellicia.config.CharacterConfig.LEGS_TEXTURE_IDS[this.sex - 1]);
            // アイテムは8個
            this.itemModels = new MultiParts[EQUIPMENT_SLOT_NUM];
            this.equipmentItems = new com.garnorex.ellicia.item.Item[EQUIPMENT_SLOT_NUM];
            this.avatarItems = new com.garnorex.ellicia.item.Item[EQUIPMENT_SLOT_NUM];
            isModelUpdate = true;
            isItemModelListUpdate = false;
            isItemModelUpdate = false;
            isFusion = false;
        }

        /// <summary>
        /// ロードする
        /// </summary>
        public static void load()
        {
            // Each figure is loaded only while still null, so repeated calls do no extra work;
            // until this has run, the fallbacks in getFigure are null.
            if (null == DEFAULT_FIGURE_NON)
            {
                DEFAULT_FIGURE_NON = (com.tordetra.ui.graphics3d.Figure)com.garnorex.ellicia.media.LocalResourceManager.getInstance().loadObject3D(com.garnorex.ellicia.config.CharacterConfig.LOD_NON_FILE);
            }
            if (null == DEFAULT_FIGURE_PARTY)
            {
                DEFAULT_FIGURE_PARTY = (com.tordetra.ui.graphics3d.Figure)com.garnorex.ellicia.media.LocalResourceManager.getInstance().loadObject3D(com.garnorex.ellicia.config.CharacterConfig.LOD_PARTY_FILE);
            }
            if (null == DEFAULT_FIGURE_GUILD)
            {
                DEFAULT_FIGURE_GUILD = (com.tordetra.ui.graphics3d.Figure)com.garnorex.ellicia.media.LocalResourceManager.getInstance().loadObject3D(com.garnorex.ellicia.config.CharacterConfig.LOD_GUILD_FILE);
            }
        }
        /// <summary>
        /// 生成する
        /// </summary>
        /// <param name="priority">優先度</param>
        public override void create(sbyte priority)
        {
            // First step: rebuild itemModels from the avatar and equipment arrays.
            if (isItemModelListUpdate)
            {
                isItemModelListUpdate = false;
                // itemModelsの解放
                for (int i = 0; i < this.itemModels.Length; i++)
                {
                    if (null != this.itemModels[i])
                    {
                        DeleteParts(this.itemModels[i]);
                        this.itemModels[i] = null;
                    }
                }
                // Outside the full view the list is left empty, so fusion draws no items.
                if (VIEW_TYPE_FULL == viewType)
                {
                    // アバター→装備の順番で作る
                    for (int i = 0; i < this.avatarItems.Length; i++)
                    {
                        // The null check skips slots already filled by a multi-slot avatar placed
                        // in an earlier pass, so that avatar gets one model object, not several.
                        if ((null == this.itemModels[i]) && (null != this.avatarItems[i]))
                        {
                            com.garnorex.ellicia.master.item.MasterEquipment equipMaster = (com.garnorex.ellicia.master.item.MasterEquipment)this.avatarItems[i].getMaster();
                            MultiParts itemModel;
                            // Every sex value other than SEX_MALE uses the female model and
                            // texture ids.
                            if (CharacterBase.SEX_MALE == this.sex)
                            {
                                itemModel = new MultiParts(equipMaster.maleMbacIds, equipMaster.maleTexIds);
                            }
                            else
                            {
                                itemModel = new MultiParts(equipMaster.femaleMbacIds, equipMaster.femaleTexIds);
                            }
                            // The same MultiParts instance is stored in each slot the item covers.
                            for (int j = 0; j < equipMaster.equipmentSlot.Length; j++)
                            {
                                this.itemModels[equipMaster.equipmentSlot[j] - 1] = itemModel;
                            }
                        }
                    }
                    for (int i = 0; i < this.equipmentItems.Length; i++)
                    {
                        if ((null == this.itemModels[i]) && (null != this.equipmentItems[i]))
                        {
                            com.garnorex.ellicia.master.item.MasterEquipment equipMaster = (com.garnorex.ellicia.master.item.MasterEquipment)this.equipmentItems[i].getMaster();
                            // If any slot of this equipment already holds an avatar model, the
                            // whole item is skipped. For example, equipment covering slots 2 and 3
                            // with an avatar in slot 3 gets no model in slot 2 either.
                            bool preEquip = false;
                            for (int j = 0; j < equipMaster.equipmentSlot.Length; j++)
                            {
                                if (null != this.itemModels[equipMaster.equipmentSlot[j] - 1])
                                {
                                    preEquip = true;
                                    break;
                                }
                            }
                            if (!preEquip)
                            {
                                MultiParts itemModel;
                                if (CharacterBase.SEX_MALE == this.sex)
                                {
                                    itemModel = new MultiParts(equipMaster.maleMbacIds, equipMaster.maleTexIds);
                                }
                                else
                                {
                                    itemModel = new MultiParts(equipMaster.femaleMbacIds, equipMaster.femaleTexIds);
                                }
                                for (int j = 0; j < equipMaster.equipmentSlot.Length; j++)
                                {
                                    this.itemModels[equipMaster.equipmentSlot[j] - 1] = itemModel;
                                }
                            }
                        }
                    }
                }
                // Raised even when the new list is empty, so the item step below still sets
                // isFusion and fusion rebuilds the figure without the removed items.
                isItemModelUpdate = true;
            }
            // model・item・平常時の確認
            if ((!isModelUpdate) && (!isItemModelUpdate))
            {
                return;
            }
            // model
            if (isModelUpdate)
            {
                // The flag is cleared first and raised again on failure. The parts are created in
                // a fixed order, and if one is not ready, create returns so the next call retries.
                // isFusion is cleared so fusion cannot merge a half-loaded body.
                isModelUpdate = false;
                // Body parts always use PRIORITY_MODEL; the priority argument only applies to item
                // parts.
                this.models[MODEL_SLOT_HAIR - 1].create(com.garnorex.ellicia.media.reference.RefBase.PRIORITY_MODEL);
                if (!this.models[MODEL_SLOT_HAIR - 1].isCreated)
                {
                    isModelUpdate = true;
                    isFusion = false;
                    return;
                }
                this.models[MODEL_SLOT_FACE - 1].create(com.garnorex.ellicia.media.reference.RefBase.PRIORITY_MODEL);
                if (!this.models[MODEL_SLOT_FACE - 1].isCreated)
                {
                    isModelUpdate = true;
                    isFusion = false;
                    return;
                }
                this.models[MODEL_SLOT_BODY - 1].create(com.garnorex.ellicia.media.reference.RefBase.PRIORITY_MODEL);
                if (!this.models[MODEL_SLOT_BODY - 1].isCreated)
                {
                    isModelUpdate = true;
                    isFusion = false;
                    return;
                }
                this.models[MODEL_SLOT_LEGS - 1].create(com.garnorex.ellicia.media.reference.RefBase.PRIORITY_MODEL);
                if (!this.models[MODEL_SLOT_LEGS - 1].isCreated)
                {
                    isModelUpdate = true;
                    isFusion = false;
                    return;
                }

                // The body is complete and can be merged. While any body part is still pending,
                // the returns above prevent the item step from running, so item loading starts
                // only after the body is loaded.
                isFusion = true; // model
            }
            if (isItemModelUpdate)
            {
                isItemModelUpdate = false;
                // Item parts load at the caller's priority. A part that is still not ready raises
                // isItemModelUpdate again for the next call. A shared multi-slot part is reached
                // through each of its slots but skipped once isCreated.
                for (int i = 0; i < this.itemModels.Length; i++)
                {
                    if ((null != this.itemModels[i]) && (!this.itemModels[i].isCreated))
                    {
                        this.itemModels[i].create(priority);
                        if (this.itemModels[i].isCreated)
                        {
                            // Set as soon as any part finishes, so fusion may merge a partial set.
                            // Slots that are not ready are left out there, because fusion checks
                            // isCreated, and they join on a later pass.
                            isFusion = true; // part
                        }
                        else
                        {
                            isItemModelUpdate = true; // part
                        }
                    }
                }
                // Also covers the case where every part was already created or the list is empty.
                if (!isItemModelUpdate)
                {
                    isFusion = true; // part
                }
            }
        }

        /// <summary>
        /// 解放する
        /// </summary>
        public override void dispose()
        {
            // Disposes the merged figure and the body parts directly. It then empties equipment
            // and queues the item models, so disposeDeleteParts frees each queued part once,
            // including parts queued earlier. models ends up null.
            if (null != figure)
            {
                figure.dispose();
                figure = null;
            }
            textures = null;
            for (int i = 0; i < this.models.Length; i++)
            {
                if (null != this.models[i])
                {
                    this.models[i].dispose();
                    this.models[i] = null;
                }
            }
            this.models = null;
            // アイテム
            takeOffEquipment();
            for (int i = 0; i < this.itemModels.Length; i++)
            {
                if (null != this.itemModels[i])
                {
                    DeleteParts(this.itemModels[i]);
                    this.itemModels[i] = null;
                }
            }
            // 解放リスト
            disposeDeleteParts();
        }

        /// <summary>
        /// 解放リストをクリアする
        /// </summary>
        private void disposeDeleteParts()
        {
            // Walks the chain through next and disposes each part, then drops the head; the next
            // links themselves are left as they are.
            for (MultiParts parts = this.deleteParts; null != parts; parts = parts.next)
            {
                parts.dispose();
            }
            this.deleteParts = null;
        }

        /// <summary>
        /// 融合する
        /// </summary>
        /// <returns>融合したか</returns>
        public bool fusion()
        {
            // Returns true only when isFusion was set, and consumes that flag. The old figure is
            // disposed before the release list is freed, so replaced parts outlive the figure
            // built from them.
            if (isFusion)
            {
                isFusion = false;
                // 既存Figure破棄
                if (null != figure)
                {
                    figure.dispose();
                    figure = null;
                }
                // 破棄リストの解放
                disposeDeleteParts();
                // Figure生成
                if (VIEW_TYPE_DEFAULT == viewType)
                {
                    return true;
                }
                // Every body part and item slot starts visible, and each drawn item then hides
                // what it covers.
                bool[] visibleModel = new bool[MODEL_SLOT_NUM];
                for (int i = 0; i < visibleModel.Length; i++)
                {
                    visibleModel[i] = true;
                }
                bool[] visibleItem = new bool[EQUIPMENT_SLOT_NUM];
                for (int i = 0; i < visibleItem.Length; i++)
                {
                    visibleItem[i] = true;
                }
                // Empty or still-loading item slots are hidden. For a ready slot, the master is
                // taken from the avatar when one is present, which matches create's avatar-first
                // order, and otherwise from the equipment.
                for (int i = 0; i < this.itemModels.Length; i++)
                {
                    if (visibleItem[i])
                    {
                        if (null == this.itemModels[i])
                        {
                            visibleItem[i] = false;
                        }
                        else if (!this.itemModels[i].isCreated)
                        {
                            visibleItem[i] = false;
                        }
                        else
                        {
                            com.garnorex.ellicia.master.item.MasterEquipment equipMaster = null;
                            if (null != this.avatarItems[i])
                            {
                                equipMaster = (com.garnorex.ellicia.master.item.MasterEquipment)this.avatarItems[i].getMaster();
                            }
                            else
                            {
                                equipMaster = (com.garnorex.ellicia.master.item.MasterEquipment)this.equipmentItems[i].getMaster();
                            }
                            // The master's slot list names the body parts the item hides: a value
                            // of 1 hides the hair part, and MODEL_SLOT_NON hides nothing.
                            for (int j = 0; j < equipMaster.slot.Length; j++)
                            {
                                if (MODEL_SLOT_NON != equipMaster.slot[j])
                                {
                                    visibleModel[equipMaster.slot[j] - 1] = false;
                                }
                            }
                            // For a multi-slot item, only the first slot reached keeps visibility
                            // and its other slots are hidden, so the shared meshes are added once.
                            // For example, an item on slots 2 and 3 at i=1 hides index 2, which
                            // the loop then skips.
                            for (int j = 0; j < equipMaster.equipmentSlot.Length; j++)
                            {
                                if (i != (equipMaster.equipmentSlot[j] - 1))
                                {
                                    visibleItem[equipMaster.equipmentSlot[j] - 1] = false;
                                }
                            }
                        }
                    }
                }
                // First pass: count the meshes and textures to size the arrays. The second pass
                // fills them in the same order, visible body parts by slot and then visible items
                // by slot, so the counts match.
                int mbacCount = 0;
                int textureCount = 0;
                for (int i = 0; i < visibleModel.Length; i++)
                {
                    if (visibleModel[i])
                    {
                        mbacCount += this.models[i].refMbacs.Length;
                        textureCount += this.models[i].refTextures.Length;
                    }
                }
                for (int i = 0; i < visibleItem.Length; i++)
                {
                    if (visibleItem[i])
                    {
                        mbacCount += this.itemModels[i].refMbacs.Length;
                        textureCount += this.itemModels[i].refTextures.Length;
                    }
                }
                com.garnorex.ellicia.mascot.Mbac[] mbacs = new com.garnorex.ellicia.mascot.Mbac[mbacCount];
                com.tordetra.ui.graphics3d.Texture[] textures = new com.tordetra.ui.graphics3d.Texture[textureCount];
                // The counters are reset and reused as write positions.
                mbacCount = textureCount = 0;
                for (int i = 0; i < visibleModel.Length; i++)
                {
                    if (visibleModel[i])
                    {
                        for (int j = 0; j < this.models[i].refMbacs.Length; j++)
                        {
                            mbacs[mbacCount] = this.models[i].refMbacs[j].mbac;
                            mbacCount++;
                        }
                        for (int j = 0; j < this.models[i].refTextures.Length; j++)
                        {
                            textures[textureCount] = this.models[i].refTextures[j].texture;
                            textureCount++;
                        }
                    }
                }
                for (int i = 0; i < visibleItem.Length; i++)
                {
                    if (visibleItem[i])
                    {
                        for (int j = 0; j < this.itemModels[i].refMbacs.Length; j++)
                        {
                            mbacs[mbacCount] = this.itemModels[i].refMbacs[j].mbac;
                            mbacCount++;
                        }
                        for (int j = 0; j < this.itemModels[i].refTextures.Length; j++)
                        {
                            // An item texture tagged ID_HAIR_COLOR is replaced by the hair part's
                            // first texture, so that item takes the player's hair color. It still
                            // fills one position, so the count from the first pass holds.
                            if (com.garnorex.ellicia.media.reference.RefTexture.ID_HAIR_COLOR == this.itemModels[i].refTextures[j].id)
                            {
                                textures[textureCount] = this.models[MODEL_SLOT_HAIR - 1].refTextures[0].texture;
                            }
                            else
                            {
                                textures[textureCount] = this.itemModels[i].refTextures[j].texture;
                            }
                            textureCount++;
                        }
                    }
                }
                // The merged figure and the texture array are stored in the inherited figure and
                // textures fields.
                figure = com.garnorex.ellicia.mascot.Mbac.createFigure(mbacs);
                this.textures = textures;

                return true;
            }

            return false;
        }

        /// <summary>
        /// パーツを破棄リストに入れる
        /// </summary>
        /// <param name="parts">対象のパーツ</param>
        private void DeleteParts(MultiParts parts)
        {
            // Appends to the end of the chain, or does nothing if the part is already on it. The
            // check matters because a multi-slot item's one object sits in several itemModels
            // entries and must be disposed only once. Linking uses the part's own next field.
            if (null == this.deleteParts)
            {
                this.deleteParts = parts;
                return;
            }
            for (MultiParts ps = this.deleteParts; null != ps; ps = ps.next)
            {
                if (ps == parts)
                {
                    // 存在したら何もしない
                    break;
                }
                // 最後尾だったら追加する
                if (null == ps.next)
                {
                    ps.next = parts;
                    break;
                }
            }
        }

        /// <summary>
        /// モデルを設定する
        /// </summary>
        /// <param name="sex">性別</param>
        /// <param name="hairTypeId">髪の毛タイプ</param>
        /// <param name="hairColorId">髪の毛カラー</param>
        /// <param name="faceTypeId">顔のタイプ</param>
        public void setModel(int sex, int hairTypeId, int hairColorId, int faceTypeId)
        {
            // Only changed attributes replace their parts. Each old part is queued for release,
            // the new one is created unloaded, and isModelUpdate makes create load it. A change of
            // sex replaces both body and legs.
            if (this.sex != sex)
            {
                this.sex = sex;
                DeleteParts(this.models[MODEL_SLOT_BODY - 1]);
                DeleteParts(this.models[MODEL_SLOT_LEGS - 1]);
                this.models[MODEL_SLOT_BODY - 1] = new MultiParts(com.garnorex.ellicia.config.CharacterConfig.BODY_MODEL_IDS[this.sex - 1], com.garnorex.ellicia.config.CharacterConfig.BODY_TEXTURE_IDS[this.sex - 1]);
                this.models[MODEL_SLOT_LEGS - 1] = new MultiParts(com.garnorex.ellicia.config.CharacterConfig.LEGS_MODEL_IDS[this.sex - 1], com.garnorex.ellicia.config.CharacterConfig.LEGS_TEXTURE_IDS[this.sex - 1]);
                isModelUpdate = true;
            }
            // Type and color live in one hair part, so a change to either rebuilds it.
            if ((this.hairTypeId != hairTypeId) || (this.hairColorId != hairColorId))
            {
                this.hairTypeId = hairTypeId;
                this.hairColorId = hairColorId;
                DeleteParts(this.models[MODEL_SLOT_HAIR - 1]);
                this.models[MODEL_SLOT_HAIR - 1] = new MultiParts(new Integer[] { com.garnorex.ellicia.master.MasterData.MASTER_HAIRS[this.hairTypeId - 1].modelFileId }, new Integer[] { com.garnorex.ellicia.master.MasterData.MASTER_HAIR_COLORS[this.hairColorId - 1].textureFileId });
                isModelUpdate = true;
            }
            if (this.faceTypeId != faceTypeId)
            {
                this.faceTypeId = faceTypeId;
                DeleteParts(this.models[MODEL_SLOT_FACE - 1]);
                this.models[MODEL_SLOT_FACE - 1] = new MultiParts(new Integer[] { com.garnorex.ellicia.master.MasterData.MASTER_FACES[this.faceTypeId - 1].modelFileId }, new Integer[] { com.garnorex.ellicia.master.MasterData.MASTER_FACES[this.faceTypeId - 1].textureFileId });
                isModelUpdate = true;
            }
        }

        /// <summary>
        /// 装備アイテムを設定する
        /// </summary>
        /// <param name="item">アイテム</param>
        public void setEquipment(com.garnorex.ellicia.item.Item item)
        {
            // First removes whatever equipment sits in any slot the new item needs.
            // takeOffEquipment clears every slot of a removed multi-slot item, so a two-slot item
            // can free a slot outside the new item's range.
            com.garnorex.ellicia.master.item.MasterEquipment equipMaster = (com.garnorex.ellicia.master.item.MasterEquipment)item.getMaster();
            for (int i = 0; i < equipMaster.equipmentSlot.Length; i++)
            {
                takeOffEquipment(equipMaster.equipmentSlot[i]);
            }
            bool avatarMask = false;
            // Stores the item in each of its slots and notes whether an avatar covers any of them.
            for (int i = 0; i < equipMaster.equipmentSlot.Length; i++)
            {
                this.equipmentItems[equipMaster.equipmentSlot[i] - 1] = item;
                if (null != this.avatarItems[equipMaster.equipmentSlot[i] - 1])
                {
                    avatarMask = true;
                }
            }
            // The list is rebuilt only in the full view. With an avatar on any of these slots,
            // create's preEquip check would skip the new item, but the takeOffEquipment calls
            // above may already have raised the flag.
            if (VIEW_TYPE_FULL == viewType)
            {
                if (!avatarMask)
                {
                    isItemModelListUpdate = true;
                }
            }
        }

        /// <summary>
        /// アイテムを外す
        /// </summary>
        /// <param name="item">外すアイテム</param>
        public void takeOff(com.garnorex.ellicia.item.Item item)
        {
            // Matches by id in both arrays. A null item, or a null id on either side, never
            // matches. After the first match of a multi-slot item, its other slots are already
            // null and are passed over.
            Tools.trace("PCModel.takeOff(" + (item != null ? item.getName() : "null") + ")");
            for (int i = 0; i < this.equipmentItems.Length; i++)
            {
                if ((item != null && this.equipmentItems[i] != null)
                    && (item.id != null && this.equipmentItems[i].id != null)
                    && (item.id.Equals(this.equipmentItems[i].id)))
                {
                    Tools.trace("the item found in equipmentslot[" + i + "]");
                    takeOffEquipment(i + 1);
                }
            }
            for (int i = 0; i < this.avatarItems.Length; i++)
            {
                if ((item != null && this.avatarItems[i] != null)
                    && (item.id != null && this.avatarItems[i].id != null)
                    && (item.id.Equals(this.avatarItems[i].id)))
                {
                    Tools.trace("the item found in avatarslot[" + i + "]");
                    takeOffAvatar(i + 1);
                }
            }
        }

        /// <summary>
        /// 装備アイテムを外す
        /// </summary>
        /// <param name="equipSlot">装備スロット番号（1～8）</param>
        public void takeOffEquipment(int equipSlot)
        {
            Tools.trace("takeOffEquipment()");
            // equipSlot is 1-based. The whole item is removed from every slot its master lists.
            // For example, an item covering slots 2 and 3 is cleared from both by
            // takeOffEquipment(3).
            if (null == this.equipmentItems[equipSlot - 1])
            {
                Tools.trace("the slot is blank(null)");
                return;
            }

            com.garnorex.ellicia.master.item.MasterEquipment equipMaster = (com.garnorex.ellicia.master.item.MasterEquipment)this.equipmentItems[equipSlot - 1].getMaster();
            bool avatarMask = false;
            for (int i = 0; i < equipMaster.equipmentSlot.Length; i++)
            {
                this.equipmentItems[equipMaster.equipmentSlot[i] - 1] = null;
                if (null != this.avatarItems[equipMaster.equipmentSlot[i] - 1])
                {
                    avatarMask = true;
                }
            }
            // Same flag rule as setEquipment: no rebuild is requested when an avatar covers any of
            // the item's slots.
            if (VIEW_TYPE_FULL == viewType)
            {
                if (!avatarMask)
                {
                    isItemModelListUpdate = true;
                }
            }
        }
        /// <summary>
        /// 装備アイテムを外す
        /// </summary>
        public void takeOffEquipment()
        {
            // Calls the slot version for slots 1 to 8; slots emptied by an earlier multi-slot
            // removal return at the null check.
            for (int i = 0; i < PCModel.EQUIPMENT_SLOT_NUM; i++)
            {
                takeOffEquipment(i + 1);
            }
        }
        /// <summary>
        /// 該当のアイテムを装備中か
        /// </summary>
        /// <param name="item">装備アイテム</param>
        /// <returns>装備中か</returns>
        public bool isEquipment(com.garnorex.ellicia.item.Item item)
        {
            // With a null item this returns true when any slot is empty. Otherwise it compares ids
            // with item.id.Equals, so a non-null item needs a non-null id here.
            for (int i = 0; i < this.equipmentItems.Length; i++)
            {
                if (null == item && null == this.equipmentItems[i])
                {
                    return true;
                }
                if (null != item && null != this.equipmentItems[i] && item.id.Equals(this.equipmentItems[i].id))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 装備アイテム取得する
        /// </summary>
        /// <returns>装備アイテム</returns>
        public com.garnorex.ellicia.item.Item[] getEquipments()
        {
            // Returns the live array, not a copy; writing into it changes this model without
            // raising any update flag.
            return this.equipmentItems;
        }
        /// <summary>
        /// 装備アイテムとアバターをバックアップを作る
        /// </summary>
        public void createBackupEquipmentsAndAvatars()
        {
            // 装備アイテム
            equipmentItemsBackup = new com.garnorex.ellicia.item.Item[equipmentItems.Length];
            // A shallow copy: the backup shares the same Item objects.
            for (int i = 0; i < equipmentItemsBackup.Length; i++)
            {
                equipmentItemsBackup[i] = equipmentItems[i];
            }
            // アバター
            avatarItemsBackup = new com.garnorex.ellicia.item.Item[avatarItems.Length];
            for (int i = 0; i < avatarItemsBackup.Length; i++)
            {
                avatarItemsBackup[i] = avatarItems[i];
            }
        }
        /// <summary>
        /// 装備アイテムとアバターをバックアップから復元します
        /// </summary>
        public void restoreBackupEquipmentsAndAvatars()
        {
            // Empties both arrays, then re-applies each backed-up item still found by id in
            // PLAYER_ITEMBAG. A multi-slot item appears in several backup entries and is set again
            // for each, clearing and rewriting the same slots. Because both backups are nulled at
            // the end, a second call without a new backup only strips everything.
            Tools.trace("restoreBackupEquipmentsAndAvatars() start");
            // 装備を外す
            takeOffEquipment();
            takeOffAvatar();

            // 装備
            if (equipmentItemsBackup != null)
            {
                for (int i = 0; i < equipmentItemsBackup.Length; i++)
                {
                    com.garnorex.ellicia.item.Item item = equipmentItemsBackup[i];
                    if (item == null)
                    {
                        Tools.trace("this.equipmentItemsBackup[" + i + "]==null");
                    }
                    else
                    {
                        Tools.trace("this.equipmentItemsBackup[" + i + "].id=" + item.id);
                        Tools.trace("this.equipmentItemsBackup[" + i + "].masterId=" + item.masterId);
                        if (com.garnorex.ellicia.data.field.FieldData.PLAYER_ITEMBAG.findId(item.id) == null)
                        {
                            Tools.trace("can't equip the item(equipments)");
                            Tools.trace("the player does not have the item now.");
                            Tools.trace("the item seems be deleted by the end of the rental time");
                        }
                        else
                        {
                            setEquipment(item);
                        }
                    }
                }
            }

            // アバター
            if (avatarItemsBackup != null)
            {
                for (int i = 0; i < avatarItemsBackup.Length; i++)
                {
                    com.garnorex.ellicia.item.Item item = avatarItemsBackup[i];
                    if (item == null)
                    {
                        Tools.trace("this.avatarItemsBackup[" + i + "]==null");
                    }
                    else
                    {
                        Tools.trace("this.avatarItemsBackup[" + i + "].id=" + item.id);
                        Tools.trace("this.avatarItemsBackup[" + i + "].masterId=" + item.masterId);
                        if (com.garnorex.ellicia.data.field.FieldData.PLAYER_ITEMBAG.findId(item.id) == null)
                        {
                            Tools.trace("can't equip the item(avatars)");
                            Tools.trace("the player does not have the item now.");
                            Tools.trace("the item seems be deleted by the end of the rental time");
                        }
                        else
                        {
                            setAvatar(item);
                        }
                    }
                }
            }

            this.equipmentItemsBackup = null;
            this.avatarItemsBackup = null;

            Tools.trace("restoreBackupEquipmentsAndAvatars() end");
        }

        /// <summary>
        /// アバターを設定する
        /// </summary>
        /// <param name="item">アイテム</param>
        public void setAvatar(com.garnorex.ellicia.item.Item item)
        {
            // Works like setEquipment but always requests a list rebuild in the full view, since
            // an avatar in a slot replaces any equipment model there.
            com.garnorex.ellicia.master.item.MasterEquipment equipMaster = (com.garnorex.ellicia.master.item.MasterEquipment)item.getMaster();
            for (int i = 0; i < equipMaster.equipmentSlot.Length; i++)
            {
                takeOffAvatar(equipMaster.equipmentSlot[i]);
            }
            for (int i = 0; i < equipMaster.equipmentSlot.Length; i++)
            {
                this.avatarItems[equipMaster.equipmentSlot[i] - 1] = item;
            }
            if (VIEW_TYPE_FULL == viewType)
            {
                isItemModelListUpdate = true;
            }
        }
        /// <summary>
        /// アバターを外す
        /// </summary>
        /// <param name="equipSlot">装備スロット番号（1～8）</param>
        public void takeOffAvatar(int equipSlot)
        {
            Tools.trace("takeOffAvatar()");
            // equipSlot is 1-based; the avatar is cleared from every slot its master lists.
            if (null == this.avatarItems[equipSlot - 1])
            {
                Tools.trace("the slot is blank(null)");
                return;
            }

            com.garnorex.ellicia.master.item.MasterEquipment equipMaster = (com.garnorex.ellicia.master.item.MasterEquipment)this.avatarItems[equipSlot - 1].getMaster();
            for (int i = 0; i < equipMaster.equipmentSlot.Length; i++)
            {
                this.avatarItems[equipMaster.equipmentSlot[i] - 1] = null;
            }
            if (VIEW_TYPE_FULL == viewType)
            {
                isItemModelListUpdate = true;
            }
        }
        /// <summary>
        /// アバターを外す
        /// </summary>
        public void takeOffAvatar()
        {
            // Calls the slot version for slots 1 to 8; slots emptied by an earlier multi-slot
            // removal return at once.
            for (int i = 0; i < PCModel.EQUIPMENT_SLOT_NUM; i++)
            {
                takeOffAvatar(i + 1);
            }
        }
        /// <summary>
        /// 該当のアイテムをアバターしているか
        /// </summary>
        /// <param name="item">アバター</param>
        /// <returns>装備中か</returns>
        public bool isAvatar(com.garnorex.ellicia.item.Item item)
        {
            // Same rules as isEquipment: a null item matches any empty slot, and a non-null item
            // needs a non-null id.
            for (int i = 0; i < this.avatarItems.Length; i++)
            {
                if (null == item && null == this.avatarItems[i])
                {
                    return true;
                }
                if (null != item && null != this.avatarItems[i] && item.id.Equals(this.avatarItems[i].id))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// アバター取得する
        /// </summary>
        /// <returns>アバター</returns>
        public com.garnorex.ellicia.item.Item[] getAvatars()
        {
            return this.avatarItems;
        }

        /// <summary>
        /// アイテムを設定する
        /// </summary>
        /// <param name="equipMasters">装備アイテム</param>
        /// <param name="avatarMasters">アバターアイテム</param>
        public void setItems(com.garnorex.ellicia.master.item.MasterEquipment[] equipMasters, com.garnorex.ellicia.master.item.MasterEquipment[] avatarMasters)
        {
            // 装備
            bool isNone;
            // Brings both arrays in line with the given master lists by master id. Each missing
            // master is added as a new Item carrying only masterId and master, then each item
            // whose master id is absent from the list is removed. Items made here have no id, so
            // takeOff never matches them.
            for (int i = 0; i < equipMasters.Length; i++)
            {
                isNone = true;
                for (int j = 0; j < this.equipmentItems.Length; j++)
                {
                    if (null != this.equipmentItems[j] && equipMasters[i].id == this.equipmentItems[j].masterId)
                    {
                        isNone = false;
                        break;
                    }
                }
                // Equipping may evict an item added earlier in this loop if their slots overlap.
                if (isNone)
                {
                    com.garnorex.ellicia.item.Item item = new com.garnorex.ellicia.item.Item();
                    item.masterId = equipMasters[i].id;
                    item.master = equipMasters[i];
                    setEquipment(item);
                }
            }
            // A multi-slot item removed at its first slot is already null at its later slots, so
            // it is removed only once.
            for (int i = 0; i < this.equipmentItems.Length; i++)
            {
                if (null != this.equipmentItems[i])
                {
                    isNone = true;
                    for (int j = 0; j < equipMasters.Length; j++)
                    {
                        if (this.equipmentItems[i].masterId == equipMasters[j].id)
                        {
                            isNone = false;
                            break;
                        }
                    }
                    if (isNone)
                    {
                        takeOffEquipment(i + 1);
                    }
                }
            }
            // アバター
            for (int i = 0; i < avatarMasters.Length; i++)
            {
                isNone = true;
                for (int j = 0; j < this.avatarItems.Length; j++)
                {
                    if (null != this.avatarItems[j] && avatarMasters[i].id == this.avatarItems[j].masterId)
                    {
                        isNone = false;
                        break;
                    }
                }
                if (isNone)
                {
                    com.garnorex.ellicia.item.Item item = new com.garnorex.ellicia.item.Item();
                    item.masterId = avatarMasters[i].id;
                    item.master = avatarMasters[i];
                    setAvatar(item);
                }
            }
            for (int i = 0; i < this.avatarItems.Length; i++)
            {
                if (null != this.avatarItems[i])
                {
                    isNone = true;
                    for (int j = 0; j < avatarMasters.Length; j++)
                    {
                        if (this.avatarItems[i].masterId == avatarMasters[j].id)
                        {
                            isNone = false;
                            break;
                        }
                    }
                    if (isNone)
                    {
                        takeOffAvatar(i + 1);
                    }
                }
            }
        }

        /// <summary>
        /// 該当のアイテムを装備中か
        /// </summary>
        /// <param name="item">アイテム</param>
        /// <returns>装備中か</returns>
        public override bool isItem(com.garnorex.ellicia.item.Item item)
        {
            // Because of isEquipment and isAvatar, a null item returns true when any slot in
            // either array is empty.
            if (isEquipment(item))
            {
                return true;
            }
            if (isAvatar(item))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// プレイヤータイプを設定する
        /// </summary>
        /// <param name="pcType">プレイヤータイプ</param>
        public void setPCType(sbyte pcType)
        {
            // Only affects which fallback figure getFigure returns.
            this.pcType = pcType;
        }
        /// <summary>
        /// 表示タイプを設定する
        /// </summary>
        /// <param name="viewType">表示タイプ</param>
        public void setViewType(sbyte viewType)
        {
            // A real change raises both the model and the item-list flags, so create reloads and
            // rebuilds everything and fusion builds a figure for the new view. Setting the same
            // value leaves all flags untouched.
            if (this.viewType == viewType)
            {
                return;
            }
            this.viewType = viewType;
            isModelUpdate = true;
            isItemModelListUpdate = true;
        }
        /// <summary>
        /// 武器スロットのタイプを取得する
        /// </summary>
        /// <returns>武器スロットのタイプ</returns>
        public override int getWeaponId()
        {
            // An empty right hand counts as KNUCKLE; otherwise the right-hand item's master
            // weaponId is returned.
            if (null == this.equipmentItems[EQUIPMENT_SLOT_RIGHT_HAND - 1])
            {
                return com.garnorex.ellicia.master.MasterWeapon.KNUCKLE;
            }

            return ((com.garnorex.ellicia.master.item.MasterEquipment)this.equipmentItems[EQUIPMENT_SLOT_RIGHT_HAND - 1].getMaster()).weaponId;
        }

        /// <summary>
        /// 装備マスターを取得する
        /// </summary>
        /// <param name="equipSlot">装備スロット</param>
        /// <returns>装備マスター</returns>
        public com.garnorex.ellicia.master.item.MasterEquipment getEquipmentMaster(sbyte equipSlot)
        {
            // equipSlot is 1-based; an empty slot gives null.
            if (null == this.equipmentItems[equipSlot - 1])
            {
                return null;
            }
            return (com.garnorex.ellicia.master.item.MasterEquipment)this.equipmentItems[equipSlot - 1].getMaster();
        }

        /// <summary>
        /// The merged figure wins. Without one, the fallback is picked by pcType, and an unknown
        /// type gives null.
        /// </summary>
        public override com.tordetra.ui.graphics3d.Figure getFigure()
        {
            if (null != this.figure)
            {
                return this.figure;
            }
            if (PC_TYPE_NON == this.pcType)
            {
                return DEFAULT_FIGURE_NON;
            }
            if (PC_TYPE_PARTY == this.pcType)
            {
                return DEFAULT_FIGURE_PARTY;
            }
            if (PC_TYPE_GUILD == this.pcType)
            {
                return DEFAULT_FIGURE_GUILD;
            }
            return null;
        }

        /// <summary>
        /// 生成済みか
        /// </summary>
        /// <returns>生成済みか</returns>
        public override bool isCreated()
        {
            // プレイヤーの生成はnew・自動生成でできるので生成しておく
            return true;
        }

        /// <summary>
        /// LODか
        /// </summary>
        /// <returns>LODか</returns>
        public bool isLOD()
        {
            // True whenever there is no merged figure, including in the default view and before
            // the first fusion.
            return null == this.figure;
        }

        /// <summary>
        /// ローディング中か
        /// </summary>
        /// <returns>ローディング中か</returns>
        public bool isLoading()
        {
            // True while any body part or item part exists but is not yet created; empty slots do
            // not count.
            for (int i = 0; i < this.models.Length; i++)
            {
                if ((null != this.models[i]) && (!this.models[i].isCreated))
                {
                    return true;
                }
            }
            for (int i = 0; i < this.itemModels.Length; i++)
            {
                if ((null != this.itemModels[i]) && (!this.itemModels[i].isCreated))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 使用できない装備アイテムを装備からはずす
        /// </summary>
        /// <param name="fs">今のフィールドシーン</param>
        /// <returns>装備を変更したか</returns>
        public bool checkUsableEquipments(com.garnorex.ellicia.framework.scene.FieldScene fs)
        {
            // Removes each equipped item that PLAYER_ITEMBAG.isEquip rejects; avatars are not
            // checked. The updated equipment array is sent to fs.periodicConnect.playerEquipSet
            // only when something was removed, and the method returns whether that happened.
            bool changed = false;
            com.garnorex.ellicia.item.Item[] equipItems = getEquipments();
            for (int i = 0; i < equipItems.Length; i++)
            {
                if (equipItems[i] != null)
                {
                    // Removing a multi-slot item clears all its slots at once, so its later slots
                    // are null when this loop reaches them.
                    if (!com.garnorex.ellicia.data.field.FieldData.PLAYER_ITEMBAG.isEquip(equipItems[i]))
                    {
                        changed = true;
                        takeOffEquipment(i + 1);
                    }
                }
            }
            if (changed)
            {
                fs.periodicConnect.playerEquipSet.set(getEquipments());
            }
            return changed;

        }

        public override void EffectDispose()
        {

        }


    }
}

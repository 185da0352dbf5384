/*
 * Holds the player's items as a doubly linked list headed by playerItem, with count tracking its
 * length. merge adds or stacks items and logs pickups, and compareAndShowAddLog logs stack gains
 * against an older bag. useConsumption checks the player state, then routes an item to a dialog,
 * script, recipe, summon or recovery effect and hands the use to periodicConnect. UseCheck,
 * discard and delete unlink items whose stack runs out. The constructor registers each new bag as
 * PlayerItemUse.sm_bag.
 */
namespace com.garnorex.ellicia.item
{
	
	using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
	using FieldData = com.garnorex.ellicia.data.field.FieldData;
	using FieldItemComposeAvatarDialog = com.garnorex.ellicia.ui.dialog.field.FieldItemComposeAvatarDialog;
	using FieldItemSphereRemoveDialog = com.garnorex.ellicia.ui.dialog.field.FieldItemSphereRemoveDialog;
	using FieldAvatarBonusMigration = com.garnorex.ellicia.ui.dialog.field.FieldAvatarBonusMigration;
	using MasterBuff = com.garnorex.ellicia.master.MasterBuff;
	using MasterConsumption = com.garnorex.ellicia.master.item.MasterConsumption;
	using MasterData = com.garnorex.ellicia.master.MasterData;
	using MasterEquipment = com.garnorex.ellicia.master.item.MasterEquipment;
	using MasterItemCompose = com.garnorex.ellicia.master.item.MasterItemCompose;
	using MasterItemRecipe = com.garnorex.ellicia.master.item.MasterItemRecipe;
	using PlayerItemUse = com.garnorex.ellicia.network.protocol.set.player.PlayerItemUse;
	using ScriptDialog = com.garnorex.ellicia.ui.dialog.ScriptDialog;
	using MessageLog = com.garnorex.ellicia.chat.MessageLog;
	
	// プレイヤーのアイテムバック
	public class ItemBag
	{
		private const int AVATAR_SYNTHESIS = 1;
		private const int AVATAR_BOUNUS_SYNTHESIS = 2;
		
		public int slot;
		
		public int slotBonus;
		
		public Item playerItem;
		
		public int count;

		/// <summary>
		/// Assigned only by merge and used by UseCheck to post a pending message.
		/// </summary>
		private FieldScene fScene;
		/// <summary>
		/// A message held for a failed item use; UseCheck posts it once and then clears it.
		/// </summary>
		public static MessageLog sm_MsgLog = null;
		/// <summary>
		/// useConsumption sets this when it opens a compose or bonus-migration dialog, and while it
		/// is true those dialogs are not opened again; nothing in this class resets it.
		/// </summary>
		public static bool DialogItem = false;
		
		public ItemBag(int slot, int slotBonus)
		{
			this.slot = slot;
			this.slotBonus = slotBonus;
			this.playerItem = null;
			this.count = 0;
			
			this.fScene = null;
			PlayerItemUse.sm_bag = this;
			return ;
		}
		
		public int getSlotTotal()
		{
			return this.slot + this.slotBonus;
		}
		
		/// <summary>
		/// The message is posted only when a scene is given and system-type chat passes the filter.
		/// </summary>
		private void  addPickupLog(FieldScene fs, string name, int num)
		{
			if (fs != null && com.garnorex.ellicia.chat.Chat.isFilter(com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM))
			{
				FieldData.CHAT.addLog(fs, com.garnorex.ellicia.chat.ChatLog.createMessageLog(null, name + "を" + num + "個得た", com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM));
			}
		}

		// アイテム使用で遅延発生
		public void  UseCheck(Item UsedItem, bool result = true)
		{
			if (UsedItem == null)
			{
				return;
			}
			
			// 処理が成功した
			if (result)
			{
				// On success one unit is consumed, and the item is unlinked once its stack reaches
				// 0 or below. On failure only the pending sm_MsgLog is shown.
				UsedItem.stack--;
				com.garnorex.ellicia.master.item.MasterConsumption mstItem = (com.garnorex.ellicia.master.item.MasterConsumption) UsedItem.getMaster();
				if (0 >= UsedItem.stack)
				{
					this.delete(UsedItem);
				}
				UsedItem = null;
			}
			else
			{
				if (sm_MsgLog != null)
				{
					FieldData.CHAT.addLog(fScene, sm_MsgLog);
					sm_MsgLog = null;
				}
			}
		}
		
		public void merge(FieldScene fs, Item[] items)
		{

			// The scene is stored before the empty check, so even an empty merge updates fScene.
			this.fScene = fs;

			if (items.Length == 0)
			{
				return ;
			}

			for (int i = 0; i < items.Length; i++)
			{
				// Only the first item into an empty bag takes this branch; later items in the same
				// call walk the list built so far.
				if (this.playerItem == null)
				{
					this.playerItem = items[i];
					this.count++;
					addPickupLog(fs, this.playerItem.getMaster().getName(), this.playerItem.stack);
				}
				else
				{

					//追加するアイテムは既に持っていないかチェックする
					for (Item item = this.playerItem; item != null; item = item.next)
					{
						// Items match by id string. A match adds the incoming stack to the held
						// one instead of adding a node, so 5 held plus 3 picked up gives 8 and
						// logs 3.
						if (items[i].id.Equals(item.id))
						{
							item.stack = item.stack + items[i].stack;
							this.addPickupLog(fs, item.getMaster().getName(), items[i].stack);
							// A merge can turn the lock on but never off: a locked incoming item
							// locks the held one.
							if (!items[i].isLock)
							{
								break;
							}
							item.isLock = true;
							break;
						}

						//１つも被らないときの追加
						if (item.next == null)
						{
							// If the walk reaches the tail without a match, the incoming object
							// itself is appended, and prev is set so that delete can unlink it.
							item.next = items[i];
							item.next.prev = item;
							this.count++;
							this.addPickupLog(fs, item.next.getMaster().getName(), item.next.stack);
							break;
						}
					}
				}
			}
			return ;
		}
		
		public void  compareAndShowAddLog(FieldScene fs, ItemBag oldItemBag)
		{
			if (fs == null || oldItemBag == null)
			{
				return;
			}
			// The gain is the current stack minus the old bag's stack for the same id, or the
			// whole stack if the old bag lacks that id. Only gains of 1 or more are logged, so 10
			// now against 7 before logs 3.
			for (Item item = playerItem; item != null; item = item.next)
			{
				string id = item.id;
				Item oldItem = oldItemBag.findId(id);
				int stackSa;
				
				if (oldItem == null)
				{
					stackSa = item.stack;
				}
				else
				{
					stackSa = item.stack - oldItem.stack;
				}
				
				// 前のバックと比べ、サーバからのバックの方が多い
				if (stackSa >= 1)
				{
					Tools.trace("item " + item.getMaster().getName() + " stack is increased " + stackSa);
					addPickupLog(fs, item.getMaster().getName(), stackSa);
				}
			}
		}
		
		/// <summary>
		/// A master sex of 3 accepts either sex, and this check runs even when
		/// DebugConfig.isCheckOff skips the level and job checks.
		/// </summary>
		public bool isEquip(MasterEquipment mstEquip)
		{
			// 性別使用制限
			if (FieldData.ACCOUNT_PLAYER.sex != mstEquip.sex && 3 != mstEquip.sex)
			{
				return false;
			}
			
			// チェック回避デバッグ
			if (com.garnorex.ellicia.config.DebugConfig.isCheckOff)
			{
				return true;
			}
			
			// Lv使用制限
			if (FieldData.PLAYER_BASELEVEL.realLevel < mstEquip.useLevelMin)
			{
				return false;
			}
			// A useLevelMax of 0 means no upper bound, so min 10 with max 0 accepts any level from
			// 10 upward.
			if (0 != mstEquip.useLevelMax && FieldData.PLAYER_BASELEVEL.realLevel > mstEquip.useLevelMax)
			{
				return false;
			}
			// The check passes as soon as the current job id is found and fails only when the last
			// entry misses; an empty userJobs never enters the loop and so passes.
			for (int i = 0; i < mstEquip.userJobs.Length; i++)
			{
				if (mstEquip.userJobs[i] == FieldData.PLAYER_JOBLEVEL.getCurrent().id)
				{
					break;
				}
				if (i == mstEquip.userJobs.Length - 1)
				{
					return false;
				}
			}
			return true;
		}
		
		public bool isEquip(Item item)
		{
			if (1 != item.getMaster().categoryId)
			{
				return false;
			}
			if (Item.RENTAL_CLOSE == item.rentalCondition)
			{
				return false;
			}
			return this.isEquip((MasterEquipment) item.getMaster());
		}
		
		/// <summary>
		/// Uses the same category and rental gate as isEquip, but applies only the sex rule, with
		/// no level or job check.
		/// </summary>
		public bool isAvatar(Item item)
		{
			if (1 != item.getMaster().categoryId)
			{
				return false;
			}
			if (Item.RENTAL_CLOSE == item.rentalCondition)
			{
				return false;
			}
			MasterEquipment mstEquip = (MasterEquipment) item.getMaster();
			
			// 性別使用制限
			if (FieldData.ACCOUNT_PLAYER.sex != mstEquip.sex && 3 != mstEquip.sex)
			{
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Searches the global FieldData.PLAYER_ITEMBAG rather than this instance, and compares by
		/// reference.
		/// </summary>
		public bool isFindItem(Item item)
		{
			for (Item playerItem = FieldData.PLAYER_ITEMBAG.playerItem; playerItem != null; playerItem = playerItem.next)
			{
				if (playerItem == item)
				{
					return true;
				}
			}
			return false;
		}
		
		public Item findId(string id)
		{
			for (Item item = this.playerItem; item != null; item = item.next)
			{
				if (id.Equals(item.id))
				{
					return item;
				}
			}
			return null;
		}
		
		public Item findName(string name)
		{
			for (Item item = this.playerItem; item != null; item = item.next)
			{
				if (name.Equals(item.getMaster().getName()))
				{
					return item;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Walks the list twice: first it counts matches to size the array, then it fills the array
		/// in list order. No match gives an empty array.
		/// </summary>
		public Item[] findsName(string name)
		{
			//検索
			int count = 0;
			for (Item item = this.playerItem; item != null; item = item.next)
			{
				if (name.Equals(item.getMaster().getName()))
				{
					count++;
				}
			}
			Item[] items = new Item[count];
			count = 0;
			//格納
			for (Item item = this.playerItem; item != null; item = item.next)
			{
				if (name.Equals(item.getMaster().getName()))
				{
					items[count] = item;
					count++;
				}
			}
			return items;
		}
		
		public Item findName(string name, bool isHQ)
		{
			for (Item item = this.playerItem; item != null; item = item.next)
			{
				if (name.Equals(item.getMaster().getName()) && isHQ == item.isHighQuality)
				{
					return item;
				}
			}
			return null;
		}
		
		public Item findMasterId(int masterId)
		{
			for (Item item = this.playerItem; item != null; item = item.next)
			{
				if (masterId == item.masterId)
				{
					return item;
				}
			}
			return null;
		}
		
		public Item findMasterId(int masterId, bool isHQ)
		{
			for (Item item = this.playerItem; item != null; item = item.next)
			{
				if (masterId == item.masterId && isHQ == item.isHighQuality)
				{
					return item;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Use is refused while pc.condition is 3, during the global delay, when changeStatus
		/// forbids attacking, or during a cast action.
		/// </summary>
		public bool isUseConsumption(FieldScene fs)
		{
			if (3 == fs.pc.condition)
			{
				return false;
			}
			if (FieldData.DELAY.isDelay())
			{
				return false;
			}
			if (!fs.pc.changeStatus.isAttack())
			{
				return false;
			}
			if (fs.pc.action is com.garnorex.ellicia.character.action.field.PCCastAction)
			{
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Returns true only when the effect is applied here and passed to playerItemUse; the
		/// dialog and script routes return false even though they start the delay.
		/// </summary>
		public bool useConsumption(FieldScene fs, Item item)
		{
			if (!this.isUseConsumption(fs))
			{
				return false;
			}
			
			// Only category 2 items are consumables here.
			if (2 != item.getMaster().categoryId)
			{
				if (com.garnorex.ellicia.chat.Chat.isFilter(com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM))
				{
					MessageLog log = com.garnorex.ellicia.chat.ChatLog.createMessageLog(null, item.getName() + "は使用できません", com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM);
					FieldData.CHAT.addLog(fs, log);
				}
				return false;
			}
			MasterConsumption mstItem = (MasterConsumption) item.getMaster();
			// スフィアはずしアイテムか？
			for (int i = 0; i < MasterData.MASTER_ITEM_SPHERE_REMOVES.Length; i++)
			{
				// A sphere-remove item opens the removal dialog of the matching type instead of
				// being used, and use is cancelled while a script dialog is showing.
				if (mstItem.id == MasterData.MASTER_ITEM_SPHERE_REMOVES[i].mstItemId)
				{
					if (fs.dialog.isScript())
					{
						MessageLog log = com.garnorex.ellicia.chat.ChatLog.createMessageLog(null, "ｱｲﾃﾑの使用がｷｬﾝｾﾙされました。", com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM);
						FieldData.CHAT.addLog(fs, log);
						return false;
					}
					FieldItemSphereRemoveDialog dialog = new FieldItemSphereRemoveDialog(fs);
					dialog.create(MasterData.MASTER_ITEM_SPHERE_REMOVES[i].type, item);
					fs.dialog.add(dialog);
					FieldData.DELAY.setDelay(mstItem.delay / 1000.0f);
					
					return false;
				}
			}
			 
			foreach (MasterItemCompose mstI in MasterData.MASTER_ITEM_COMPOSES)
			{
				if (mstItem.id == mstI.mstItemId)
				{
					// Type 1 opens the avatar compose dialog. Type 2 opens the bonus migration
					// dialog, which gets the used item through a static field. Other types fall
					// through to the checks below.
					switch (mstI.type)
					{
					case 1: 
						if (fs.dialog.isScript())
						{
							FieldData.CHAT.addLog(fs, com.garnorex.ellicia.chat.ChatLog.createMessageLog(null, "ｱｲﾃﾑの使用がｷｬﾝｾﾙされました。", com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM));
							return false;
						}
						if (!DialogItem)
						{
							DialogItem = true;
							FieldItemComposeAvatarDialog dialog = new FieldItemComposeAvatarDialog(fs);
							dialog.create(item);
							fs.dialog.add(dialog);
							FieldData.DELAY.setDelay(mstItem.delay / 1000.0f);
						}
						return false;
					
					case 2: 
						if(!DialogItem)
						{
							DialogItem = true;
							FieldAvatarBonusMigration.sm_byUsedItem = item;
							FieldAvatarBonusMigration dialog = new FieldAvatarBonusMigration(fs, this);
							fs.dialog.add(dialog);
							FieldData.DELAY.setDelay(mstItem.delay / 1000.0f);
						}
						return false;
					}
				}
			}
			// A script item runs its script in a dialog and stops here, so it never reaches the
			// recipe, summon or recovery steps.
			if (mstItem.scriptFile != null)
			{
				if (fs.dialog.isScript())
				{
					MessageLog log = com.garnorex.ellicia.chat.ChatLog.createMessageLog(null, "ｱｲﾃﾑの使用がｷｬﾝｾﾙされました。", com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM);
					FieldData.CHAT.addLog(fs, log);
					return false;
				}
				
				ScriptDialog dialog = new ScriptDialog(fs, mstItem.scriptFile, null);
				dialog.create();
				fs.dialog.add(dialog);
				FieldData.DELAY.setDelay(mstItem.delay / 1000.0f);
				return false;
			}
			
			/* レシピ取得アイテム使用 */
			if (0 != mstItem.mstRecipeId)
			{
				// mstRecipeId is 1-based, so id 4 reads index 3.
				MasterItemRecipe recipe = MasterData.MASTER_ITEM_RECIPES[mstItem.mstRecipeId - 1];
				if (FieldData.RECIPE.isRecipe(recipe.id))
				{
					if (com.garnorex.ellicia.chat.Chat.isFilter(com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM))
					{
						MessageLog log = com.garnorex.ellicia.chat.ChatLog.createMessageLog(null, recipe.name + "は習得済みです", com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM);
						FieldData.CHAT.addLog(fs, log);
					}
					return false;
				}
				if (!FieldData.RECIPE.isAdd())
				{
					if (com.garnorex.ellicia.chat.Chat.isFilter(com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM))
					{
						MessageLog log = com.garnorex.ellicia.chat.ChatLog.createMessageLog(null, "ﾚｼﾋﾟﾘｽﾄがいっぱいです", com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM);
						FieldData.CHAT.addLog(fs, log);
					}
					return false;
				}
				// ﾚｼﾋﾟ追加
				FieldData.RECIPE.add(recipe.id);
				// After a recipe is learned the method does not return, so the item still goes on
				// to summon or recovery handling and is reported as used.
				if (com.garnorex.ellicia.chat.Chat.isFilter(com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM))
				{
					MessageLog log = com.garnorex.ellicia.chat.ChatLog.createMessageLog(null, recipe.name + "を習得！", com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM);
					FieldData.CHAT.addLog(fs, log);
				}
			}
			 
			// A summon item only summons, and a failed summon returns before anything is reported
			// or delayed. Other items, except sub-category 7, get recovery and buff effects.
			if (mstItem.isSummonItem())
			{
				if (!fs.pc.summonMinion(fs, mstItem.getSummonMonsterId(), 1.0f, mstItem.getSummonMonsterLifeTime(),false))
				{
					return false;
				}
			}
			else
			{
				/* 道具消費 */
				if (item.getMaster().subCategoryNumber != 7)
				{
					// HP recovery is the larger of the percentage of max HP and the flat amount,
					// raised 10% for high quality, in integer math. With max 500, 20% and flat 80,
					// the result is 100, or 110 for high quality; SP below follows the same rule.
					int recovery = 0;
					if (0 < mstItem.recoveryMultiHP)
					{
						recovery = fs.pc.statusMax.hp * mstItem.recoveryMultiHP / 100;
					}
					if (recovery < mstItem.recoveryHP)
					{
						recovery = mstItem.recoveryHP;
					}
					if (item.isHighQuality)
					{
						recovery = recovery * 110 / 100;
					}
					if (0 < recovery)
					{
						fs.pc.statusNow.hp = fs.pc.statusNow.hp + recovery;
						if (com.garnorex.ellicia.chat.Chat.isFilter(com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM))
						{
							MessageLog log = com.garnorex.ellicia.chat.ChatLog.createMessageLog(null, recovery + "のHP回復", com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM);
							FieldData.CHAT.addLog(fs, log);
						}
					}
					
					int recov = 0;
					if (0 < mstItem.recoveryMultiSP)
					{
						recov = fs.pc.statusMax.sp * mstItem.recoveryMultiSP / 100;
					}
					if (recov < mstItem.recoverySP)
					{
						recov = mstItem.recoverySP;
					}
					if (item.isHighQuality)
					{
						recov = recov * 110 / 100;
					}
					if (0 < recov)
					{
						fs.pc.statusNow.sp = fs.pc.statusNow.sp + recov;
						if (com.garnorex.ellicia.chat.Chat.isFilter(com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM))
						{
							MessageLog log = com.garnorex.ellicia.chat.ChatLog.createMessageLog(null, recov + "のSP回復", com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM);
							FieldData.CHAT.addLog(fs, log);
						}
					}
					if (0 != mstItem.buffId)
					{
						// buffId is 1-based. The buff applies when a roll of 0 to 99 falls below
						// odds, so odds 30 succeeds on rolls 0 to 29. The used message is logged
						// even when the roll fails.
						MasterBuff mstB = MasterData.MASTER_BUFFS[mstItem.buffId - 1];
						int random = GameThread.random.nextInt(100);
						if (random < mstB.odds)
						{
							com.garnorex.ellicia.buff.Buff buf = new com.garnorex.ellicia.buff.Buff();
							buf.id = mstItem.buffId;
							if (item.isHighQuality)
							{
								buf.scale = 1.1f;
							}
							else
							{
								buf.scale = 1;
							}
							buf.isDelete = false;
							fs.periodicConnect.playerBuffSet.set(buf);
						}
						if (com.garnorex.ellicia.chat.Chat.isFilter(com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM))
						{
							MessageLog log = com.garnorex.ellicia.chat.ChatLog.createMessageLog(null, mstItem.getName() + "を使った", com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM);
							FieldData.CHAT.addLog(fs, log);
						}
					}
				}
			}
			// The stack is not decremented here; UseCheck does that.
			fs.periodicConnect.playerItemUse.set(fs, item, this);
			
			// 使用エフェクト
			com.garnorex.ellicia.effect.animation.Particle particle = new com.garnorex.ellicia.effect.animation.Particle(1, fs.fieldCamera);
			particle.create(fs.pc, fs.pc, 0);
			fs.effectPlayer.add(fs.pc, com.garnorex.ellicia.effect.MasterEffect.MBAC, 10, 5, particle);
			
			// delay is divided by 1000 before setDelay, so 1500 becomes 1.5f.
			FieldData.DELAY.setDelay(mstItem.delay / 1000.0f);
			return true;
		}
		
		/// <param name="num">  捨てる個数</param>
		public bool discard(FieldScene fs, Item item, int num)
		{
			// Refuses to discard more than the stack holds. Otherwise the count is queued as a new
			// Item carrying only id and stack, and the held item is unlinked when nothing remains.
			if (item.stack < num)
			{
				return false;
			}
			item.stack -= num;
			Item discardItem = new Item();
			discardItem.id = item.id;
			discardItem.stack = num;
			fs.periodicConnect.playerItemDiscard.set(discardItem);
			if (0 >= item.stack)
			{
				this.delete(item);
			}

			return true;
		}

		/// <summary>
		/// Makes the same stack reduction as discard, but queues nothing.
		/// </summary>
		public bool discard2(Item item, int num)
		{
			if (item.stack < num)
			{
				return false;
			}

			item.stack -= num;
			
			if (0 >= item.stack)
			{
				this.delete(item);
			}
			
			return true;
		}
		
		/// <summary>
		/// Unlinks through prev and next, moving the head when there is no prev, and decrements
		/// count. The item must currently be in this list.
		/// </summary>
		public void delete(Item item)
		{
			if (item.prev != null)
			{
				item.prev.next = item.next;
			}
			else
			{
				this.playerItem = item.next;
			}
			if (item.next != null)
			{
				item.next.prev = item.prev;
			}
			this.count--;
		}
	}
}

/*
 * Field-screen menu that lets the player choose, from the item bag, what goes into one equipment
 * or avatar slot, paging through eleven slot pages. open sets the page and builds the list through
 * setMenu; control reads keys each frame to show item info, equip or take off, change page or move
 * the cursor; update refreshes the current and candidate stats; drawOriginal renders it all.
 * equipPage.point indexes titles, equipFlags and equipSlotNums together, and cursor row 0 is
 * always "take off", so list entry n sits on row n + 1.
 */
namespace com.garnorex.ellicia.ui.menu.@field
{
	using FieldData = com.garnorex.ellicia.data.field.FieldData;
	using PCModel = com.garnorex.ellicia.character.model.PCModel;
	using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
	using Item = com.garnorex.ellicia.item.Item;
	using MasterEquipment = com.garnorex.ellicia.master.item.MasterEquipment;
	using MasterItem = com.garnorex.ellicia.master.item.MasterItem;
	using BattleUtil = com.garnorex.ellicia.util.BattleUtil;
	using SEConfig = com.garnorex.ellicia.config.SEConfig;
	using ImageParchment = com.garnorex.ellicia.ui.image.ImageParchment;
	using Font = com.tordetra.ui.Font;
	using Graphics = com.tordetra.ui.Graphics;

	/// <summary>
	/// 装備変更メニュー（フィールド）
	/// </summary>
	public class FieldMenuEquipChange : MenuEquip
	{

		/// <summary>
		/// Page indices 0 to 10, matching the positions in the three parallel arrays below;
		/// MENU_NUM (11) equals their length and is the page count.
		/// </summary>
		public static sbyte MENU_EQUIP_HEAD = 0;
		public static sbyte MENU_EQUIP_BODY = 1;
		public static sbyte MENU_EQUIP_LEGS = 2;
		public static sbyte MENU_EQUIP_RIGHT = 3;
		public static sbyte MENU_EQUIP_LEFT = 4;
		public static sbyte MENU_EQUIP_MAGIC_ITEM = 5;
		public static sbyte MENU_EQUIP_DECORATION = 6;
		public static sbyte MENU_EQUIP_TREASURE = 7;
		public static sbyte MENU_AVATAR_HEAD = 8;
		public static sbyte MENU_AVATAR_BODY = 9;
		public static sbyte MENU_AVATAR_LEGS = 10;
		public static sbyte MENU_NUM = 11;

		/// <summary>
		/// Items that pass the current page's filter, rebuilt by setMenu; cursor row r shows
		/// equipMenu[r - 1].
		/// </summary>
		private com.garnorex.ellicia.item.Item[] equipMenu;
		/// <summary>
		/// Used only as a page index; upLoop and downLoop wrap it across MENU_NUM pages.
		/// </summary>
		private MenuCursor equipPage;
		private Info info;

		private string[] titles = new string[] {"装備（頭）", "装備（胴）", "装備（脚）", "装備（右手）", "装備（左手）", "装備（魔法具）", "装備（装身具）", "装備（宝具）", "ｱﾊﾞﾀｰ（頭）", "ｱﾊﾞﾀｰ（胴）", "ｱﾊﾞﾀｰ（脚）"};
		/// <summary>
		/// True marks an equipment page and false an avatar page; this choice drives the list
		/// filter, the bag check on confirm, the stats routine and which set is sent to
		/// periodicConnect.
		/// </summary>
		private bool[] equipFlags = new bool[] {true, true, true, true, true, true, true, true, false, false, false};
		/// <summary>
		/// Avatar pages reuse the head, body and legs slot numbers, so pages 0 and 8 filter the
		/// same slot but keep different kinds of item; the value minus one indexes the model's
		/// equipment or avatar array.
		/// </summary>
		private sbyte[] equipSlotNums = new sbyte[] {PCModel.EQUIPMENT_SLOT_HEAD, PCModel.EQUIPMENT_SLOT_BODY, PCModel.EQUIPMENT_SLOT_LEGS, PCModel.EQUIPMENT_SLOT_RIGHT_HAND, PCModel.EQUIPMENT_SLOT_LEFT_HAND, PCModel.EQUIPMENT_SLOT_MAGIC_ITEM, PCModel.EQUIPMENT_SLOT_DECORATION, PCModel.EQUIPMENT_SLOT_TREASURE, PCModel.EQUIPMENT_SLOT_HEAD, PCModel.EQUIPMENT_SLOT_BODY, PCModel.EQUIPMENT_SLOT_LEGS};

		/// <summary>
		/// Runs as a full-screen menu.
		/// </summary>
		public FieldMenuEquipChange(FieldScene fs) : base(fs)
		{
			//フルスクリーンメニュー
			isFullScreen = true;
		}

		/// <summary>
		/// The item list shows at most eight rows at once, and the page cursor spans all MENU_NUM
		/// pages.
		/// </summary>
		public override void create()
		{
			base.create();

			//１．カーソルクラスの設定
			cursor.viewNum = 8;

			//２．装備ページクラスの生成
			equipPage = new MenuCursor();
			equipPage.menuListNum = MENU_NUM;

			//３．情報クラスの生成
			info = new Info();
			info.create();
		}

		/// <summary>
		/// Does nothing, so the three-argument overload must be used to set the page, the degree
		/// and the list.
		/// </summary>
		public override void open(MenuJob prev)
		{
		}

		/// <summary>
		/// Clears the push state left from an earlier confirm before the list is built, so control
		/// starts in normal input mode.
		/// </summary>
		public void open(MenuJob prev, int equipPage, float degree)
		{

			//１．オープンメニュー
			base.open(prev);
			isCursorPush = false;
			this.equipPage.point = equipPage;
			this.degree = degree;

			//２．メニューの更新
			setMenu();
		}

		/// <summary>
		/// メニューの更新
		/// </summary>
		private void setMenu()
		{

			//１．メニュー数の取得
			int num = 0;
			// Two passes share the same filter: the first counts matches so equipMenu can be sized
			// exactly, the second fills it. Only category 1 items are kept; equipment pages skip
			// items the model treats as avatars and avatar pages skip items it treats as
			// equipment; an item is kept when any of its equipmentSlot entries matches the page
			// slot. The break counts an item once even if that slot is listed twice. The filters
			// must stay identical, or the second pass overruns the array or leaves null entries.
			for (com.garnorex.ellicia.item.Item item = FieldData.PLAYER_ITEMBAG.playerItem; item != null; item = item.next)
			{
				//装備品の場合
				if (1 == item.getMaster().categoryId)
				{
					//装備品の場合、アバターは除外
					if (equipFlags[equipPage.point])
					{
						if (((PCModel) fieldScene.pc.model).isAvatar(item))
						{
							continue;
						}
					}
					//アバターの場合、装備品は除外
					else if (((PCModel) fieldScene.pc.model).isEquipment(item))
					{
						continue;
					}

					//装備品情報の取得
					MasterEquipment master = (MasterEquipment) item.getMaster();

					//装備部位が一致している場合
					for (int i = 0;i < master.equipmentSlot.Length;i++)
					{
						if (equipSlotNums[equipPage.point] == master.equipmentSlot[i])
						{
							//一致するアイテムの場合のみカウント
							num++;
							break;
						}
					}
				}
			}

			//カーソルクラスの更新
			cursor.menuListNum = num + 1;
			// With three matches, menuListNum becomes 4: row 0 for take off plus three items. Each
			// rebuild, including a page change, returns the cursor to row 0.
			cursor.point = 0;

			//装備品メニューの生成
			equipMenu = new com.garnorex.ellicia.item.Item[num];
			// Reused as the fill index for the second pass.
			num = 0;
            for (com.garnorex.ellicia.item.Item item = FieldData.PLAYER_ITEMBAG.playerItem; item != null; item = item.next)
			{
				//装備品の場合
				if (1 == item.getMaster().categoryId)
				{
					//装備品の場合、アバターは除外
					if (equipFlags[equipPage.point])
					{
						if (((PCModel) fieldScene.pc.model).isAvatar(item))
						{
							continue;
						}
					}
					//アバターの場合、装備品は除外
					else if (((PCModel) fieldScene.pc.model).isEquipment(item))
					{
						continue;
					}

					//装備品情報の取得
					MasterEquipment master = (MasterEquipment) item.getMaster();

					//装備部位が一致している場合
					for (int i = 0;i < master.equipmentSlot.Length;i++)
					{
						if (equipSlotNums[equipPage.point] == master.equipmentSlot[i])
						{
							//メニューの設定
							equipMenu[num] = item;
							num++;
							break;
						}
					}
				}
			}
		}

		public override void control(FieldScene fs)
		{

			//１．カーソル押下状態の場合
			if (isCursorPush)
			{
				// After a confirm, input is ignored until key 20 is released, and then the menu
				// closes.
				if (!Key.isKeyDown(20))
				{
					isCursorPush = false;

					close(fs);
				}
			}
			else
			{
				//２．情報の表示中
				if (info.isDraw)
				{
					//レフトボタン
					SmartphoneUIFlag.show(32);

					//アイテム情報の場合
					if (Key.isKeyPush(32) || Key.isKeyPush(10))
					{
						//情報の終了
						info.isDraw = false;
					}
					//情報操作
					else
					{
						// While the info overlay is up, keys 32 and 10 dismiss it and any other
						// frame hands input to info.control.
						info.control();
					}
				}
				else
				{
					PCModel model = (PCModel) fieldScene.pc.model;
					Item item = null;
					// Row 0 has no item, so item stays null there and key 10 opens no info.
					if (1 <= cursor.point)
					{
						item = equipMenu[cursor.point - 1];
						//情報ボタン
						if (item != null)
						{
							SmartphoneUIFlag.show(32);
						}
					}
					//情報の表示
					if (Key.isKeyPush(10) && item != null)
					{
						info.setItem(item);
						info.isDraw = true;
					}
					//装備
					else if (Key.isKeyPush(20))
					{
						if (equipFlags[equipPage.point])
						{
							// On equipment pages row 0 takes off the slot and other rows equip
							// only if the bag's isEquip accepts the item; a refused item returns
							// early with no sound, no push state and no sync.
							if (cursor.point == 0)
							{
								model.takeOffEquipment(equipSlotNums[equipPage.point]);
							}
							//アイテムが見つかった場合のみ、表示しているアイテムを選出に
							else if (FieldData.PLAYER_ITEMBAG.isEquip(equipMenu[cursor.point - 1]))
							{
								model.setEquipment(equipMenu[cursor.point - 1]);
							}
							else
							{
								return;
							}

							// The whole equipment set is copied to periodicConnect after every
							// change.
							fs.periodicConnect.playerEquipSet.set(model.getEquipments());
						}
						else
						{
							if (cursor.point == 0)
							{
								// Avatar pages follow the same flow through the avatar calls and
								// the bag's isAvatar check.
								model.takeOffAvatar(equipSlotNums[equipPage.point]);
							}
							//アイテムが見つかった場合のみ、表示しているアイテムを選出に
							else if (FieldData.PLAYER_ITEMBAG.isAvatar(equipMenu[cursor.point - 1]))
							{
								model.setAvatar(equipMenu[cursor.point - 1]);
							}
							else
							{
								return;
							}

							fs.periodicConnect.playerAvatarSet.set(model.getAvatars());
						}

						//カーソル操作の設定
						cursorIcon.push();
						// Starts the release wait handled at the top of control, so a confirmed
						// choice closes the menu.
						isCursorPush = true;

						//ＳＥの再生
						fs.sePlayer.play(SEConfig.MENU_SELECT);
					}
					//終了
					else if (Key.isKeyPush(32))
					{
						close(fs);
					}
					//装備ページ変更
					else if (Key.isKeyPush(16))
					{
						equipPage.upLoop();
						// Page changes wrap around and rebuild the list, which resets the cursor
						// to row 0.
						setMenu();

						//ＳＥの再生
						fs.sePlayer.play(SEConfig.MENU_MOVE);
					}
					else if (Key.isKeyPush(18))
					{
						equipPage.downLoop();
						setMenu();

						//ＳＥの再生
						fs.sePlayer.play(SEConfig.MENU_MOVE);
					}

					//カーソルの移動（長押し）
					if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
					{
						// Checked outside the else-if chain above, so the cursor can move in the
						// same frame as a page change; it responds to a push and to a held key
						// through isKeyLongDown with argument 5.
						cursor.upLoop();
						cursorIcon.change();

						//ＳＥの再生
						fs.sePlayer.play(SEConfig.MENU_MOVE);
					}
					else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
					{
						cursor.downLoop();
						cursorIcon.change();

						//ＳＥの再生
						fs.sePlayer.play(SEConfig.MENU_MOVE);
					}
				}
			}
		}

		public override void update(FieldScene fs)
		{

			//１．カーソルクラスの更新
			cursor.checkView();

			//カーソル押下状態でない場合のみ
			if (!isCursorPush)
			{
				// The cursor icon animation pauses while a confirm is pending.
				cursorIcon.nextImage();
			}

			//２．パラメータの更新
			if (equipFlags[equipPage.point])
			{
				updateEquip();
			}
			else
			{
				updateAvatar();
			}
		}

		/// <summary>
		/// Fills parameter with the stats of what is now in the slot and parameterNew with those of
		/// the highlighted row, for drawParameter to compare. An empty slot or row 0 gives all
		/// zeros.
		/// </summary>
		private void updateEquip()
		{

			//１．装備時のパラメータ取得
			Item item = ((PCModel) fieldScene.pc.model).getEquipments()[equipSlotNums[equipPage.point] - 1];
			MasterEquipment master;
			if (item == null)
			{
				parameter[EQUIP_PARAM_ATK] = 0;
				parameter[EQUIP_PARAM_MATK] = 0;
				parameter[EQUIP_PARAM_DEF] = 0;
				parameter[EQUIP_PARAM_MDEF] = 0;
			}
			else
			{
				master = (MasterEquipment) item.getMaster();
				parameter[EQUIP_PARAM_ATK] = master.atk;
				parameter[EQUIP_PARAM_MATK] = master.matk;
				parameter[EQUIP_PARAM_DEF] = master.def;
				parameter[EQUIP_PARAM_MDEF] = master.mdef;

				//防具の場合、強化値分を計算
				if (master.weaponId == 0)
				{
					if (0 < parameter[EQUIP_PARAM_DEF])
					{
						parameter[EQUIP_PARAM_DEF] = BattleUtil.equipBonus(parameter[EQUIP_PARAM_DEF], item.upgrade, master.level, item.isHighQuality);
					}
					if (0 < parameter[EQUIP_PARAM_MDEF])
					{
						parameter[EQUIP_PARAM_MDEF] = BattleUtil.equipBonus(parameter[EQUIP_PARAM_MDEF], item.upgrade, master.level, item.isHighQuality);
					}
				}
				//武器の場合、強化値分を計算
				else
				{
					if (0 < parameter[EQUIP_PARAM_ATK])
					{
						parameter[EQUIP_PARAM_ATK] = BattleUtil.equipBonus(parameter[EQUIP_PARAM_ATK], item.upgrade, master.level, item.isHighQuality);
					}
					if (0 < parameter[EQUIP_PARAM_MATK])
					{
						parameter[EQUIP_PARAM_MATK] = BattleUtil.equipBonus(parameter[EQUIP_PARAM_MATK], item.upgrade, master.level, item.isHighQuality);
					}
				}
			}

			//２．装備変更時のパラメータ取得
			if (cursor.point == 0)
			{
				parameterNew[EQUIP_PARAM_ATK] = 0;
				parameterNew[EQUIP_PARAM_MATK] = 0;
				parameterNew[EQUIP_PARAM_DEF] = 0;
				parameterNew[EQUIP_PARAM_MDEF] = 0;
			}
			else
			{
				// Every row from 1 up maps to a filled equipMenu entry, because setMenu sizes the
				// array to the exact match count.
				item = equipMenu[cursor.point - 1];
				master = (MasterEquipment) item.getMaster();
				parameterNew[EQUIP_PARAM_ATK] = master.atk;
				parameterNew[EQUIP_PARAM_MATK] = master.matk;
				parameterNew[EQUIP_PARAM_DEF] = master.def;
				parameterNew[EQUIP_PARAM_MDEF] = master.mdef;

				//防具の場合、強化値分を計算
				if (master.weaponId == 0)
				{
					if (0 < parameterNew[EQUIP_PARAM_DEF])
					{
						parameterNew[EQUIP_PARAM_DEF] = BattleUtil.equipBonus(parameterNew[EQUIP_PARAM_DEF], item.upgrade, master.level, item.isHighQuality);
					}
					if (0 < parameterNew[EQUIP_PARAM_MDEF])
					{
						parameterNew[EQUIP_PARAM_MDEF] = BattleUtil.equipBonus(parameterNew[EQUIP_PARAM_MDEF], item.upgrade, master.level, item.isHighQuality);
					}
				}
				//武器の場合、強化値分を計算
				else
				{
					if (0 < parameterNew[EQUIP_PARAM_ATK])
					{
						parameterNew[EQUIP_PARAM_ATK] = BattleUtil.equipBonus(parameterNew[EQUIP_PARAM_ATK], item.upgrade, master.level, item.isHighQuality);
					}
					if (0 < parameterNew[EQUIP_PARAM_MATK])
					{
						parameterNew[EQUIP_PARAM_MATK] = BattleUtil.equipBonus(parameterNew[EQUIP_PARAM_MATK], item.upgrade, master.level, item.isHighQuality);
					}
				}
			}
		}

		/// <summary>
		/// Shows the six base-status bonuses of the avatar now worn and of the highlighted one. An
		/// item without the USE_AVATAR flag shows zeros, and master is left null when item is null;
		/// the short-circuit in the test keeps it from being dereferenced.
		/// </summary>
		private void updateAvatar()
		{

			//１．装備時のパラメータ取得
			Item item = ((PCModel) fieldScene.pc.model).getAvatars()[equipSlotNums[equipPage.point] - 1];
			MasterEquipment master = (item == null) ? null : (MasterEquipment) item.getMaster();
			if (item == null || (!master.isUseFlag(MasterItem.USE_AVATAR)))
			{
				parameter[AVATAR_PARAM_STR] = 0;
				parameter[AVATAR_PARAM_DEX] = 0;
				parameter[AVATAR_PARAM_INT] = 0;
				parameter[AVATAR_PARAM_VIT] = 0;
				parameter[AVATAR_PARAM_AGI] = 0;
				parameter[AVATAR_PARAM_LUK] = 0;
			}
			else
			{
				parameter[AVATAR_PARAM_STR] = master.getMstBonusStatus().addBaseStatus.str;
				parameter[AVATAR_PARAM_DEX] = master.getMstBonusStatus().addBaseStatus.dex;
				parameter[AVATAR_PARAM_INT] = master.getMstBonusStatus().addBaseStatus.inte;
				parameter[AVATAR_PARAM_VIT] = master.getMstBonusStatus().addBaseStatus.vit;
				parameter[AVATAR_PARAM_AGI] = master.getMstBonusStatus().addBaseStatus.agi;
				parameter[AVATAR_PARAM_LUK] = master.getMstBonusStatus().addBaseStatus.luk;
			}

			//２．装備変更時のパラメータ取得
			item = (cursor.point == 0) ? null : equipMenu[cursor.point - 1];
			master = (item == null) ? null : (MasterEquipment) item.getMaster();
			if (item == null || (!master.isUseFlag(MasterItem.USE_AVATAR)))
			{
				parameterNew[AVATAR_PARAM_STR] = 0;
				parameterNew[AVATAR_PARAM_DEX] = 0;
				parameterNew[AVATAR_PARAM_INT] = 0;
				parameterNew[AVATAR_PARAM_VIT] = 0;
				parameterNew[AVATAR_PARAM_AGI] = 0;
				parameterNew[AVATAR_PARAM_LUK] = 0;
			}
			else
			{
				parameterNew[AVATAR_PARAM_STR] = master.getMstBonusStatus().addBaseStatus.str;
				parameterNew[AVATAR_PARAM_DEX] = master.getMstBonusStatus().addBaseStatus.dex;
				parameterNew[AVATAR_PARAM_INT] = master.getMstBonusStatus().addBaseStatus.inte;
				parameterNew[AVATAR_PARAM_VIT] = master.getMstBonusStatus().addBaseStatus.vit;
				parameterNew[AVATAR_PARAM_AGI] = master.getMstBonusStatus().addBaseStatus.agi;
				parameterNew[AVATAR_PARAM_LUK] = master.getMstBonusStatus().addBaseStatus.luk;
			}
		}

		public override void drawOriginal(Graphics g)
		{

			//１．タイトルの表示
			g.setColor(colorTitle);
			// The title is centred on x = 120: a title 80 wide starts at x = 80.
			g.drawString(titles[equipPage.point], 120 - Font.getDefaultFont().getBBoxWidth(titles[equipPage.point]) / 2, 6 + Font.getDefaultFont().getAscent());

			//２．パネルの表示
			drawPanelContent(g, true, false);
			// Avatar pages draw a second panel with the first flag set to false.
			if (!equipFlags[equipPage.point])
			{
				drawPanelContent(g, false, false);
			}

			int x = equipPanelX + 30;
			int y = equipPanelY + 12;

			//３．羊皮紙の表示
			ImageParchment.drawParchment(g, x, y, 6, 7);

			//４．装備一覧の表示
			for (int i = cursor.viewPoint;i < cursor.menuListNum;i++)
			{
				// Only the rows from viewPoint to viewPoint + viewNum - 1 are drawn, at 19 px
				// spacing.
				if (i >= cursor.viewPoint + cursor.viewNum)
				{
					break;
				}

				//選択肢部分の背景
				if (i == cursor.point && isCursorPush)
				{
					g.setColor(colorEquipNameBackClick);
				}
				else
				{
					g.setColor(colorEquipNameBack);
				}
				// With viewPoint 3, row 5 has its background at y + 10 + 38.
				g.fillRect(x + 13, y + 10 + 19 * (i - cursor.viewPoint), 118, 16);

				//装備一覧文字色の設定
				g.setColor(colorEquipName);

				//装備を外す
				if (i == 0)
				{
					g.drawString("装備を外す", x + 13 + 1, y + 10 + 2 + Font.getDefaultFont().getAscent());
				}
				else
				{
					//文字色の設定
					if (equipFlags[equipPage.point])
					{
						// Items the bag refuses are drawn in the not-equippable colour; of the
						// rest, items the model already wears get the equipped colour.
						if (!FieldData.PLAYER_ITEMBAG.isEquip(equipMenu[i - 1]))
						{
							//装備不可
							g.setColor(colorNotEquipName);
						}
						else if (((PCModel) fieldScene.pc.model).isEquipment(equipMenu[i - 1]))
						{
							//装備中
							g.setColor(colorNowEquipName);
						}
					}
					else
					{
						if (!FieldData.PLAYER_ITEMBAG.isAvatar(equipMenu[i - 1]))
						{
							//装備不可
							g.setColor(colorNotEquipName);
						}
						else if (((PCModel) fieldScene.pc.model).isAvatar(equipMenu[i - 1]))
						{
							//装備中
							g.setColor(colorNowEquipName);
						}
					}

					g.drawString(equipMenu[i - 1].getName(), x + 13 + 1, y + 10 + 2 + 19 * (i - cursor.viewPoint) + Font.getDefaultFont().getAscent());
				}
			}

			//５．選択肢カーソルの表示
			if (isCursorPush)
			{
				// A pushed cursor is drawn still and slightly offset, while a moving one uses the
				// animated image.
				cursorIcon.drawImage(g, x - 5, y + 1 + 19 * (cursor.point - cursor.viewPoint));
			}
			else
			{
				cursorIcon.drawMoveImage(g, x - 10, y + 19 * (cursor.point - cursor.viewPoint));
			}

			//６．パラメータの表示
			drawParameter(g, "ｱｲﾃﾑｽﾍﾟｯｸ", equipFlags[equipPage.point], true);

			//７．コメントの表示
			if (cursor.point != 0)
			{
				// Row 0 has no item, so a comment is shown only for item rows.
				draw(g, equipMenu[cursor.point - 1].getMaster().getComment());
			}

			//８．情報の表示
			if (info.isDraw)
			{
				// The info overlay is drawn last so it covers the rest of the menu.
				info.draw(g);
			}
		}
	}

}

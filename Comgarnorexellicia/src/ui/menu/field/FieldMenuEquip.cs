/*
 * Full-screen menu that shows the player's equipment slots or avatar slots, toggled by key 22, and
 * opens the change screen for the chosen slot. control() routes keys: an open item info popup
 * takes all input; otherwise keys move the cursor, toggle the mode, turn the character, open info,
 * or push the cursor. A push sets isCursorPush, and the change screen opens on a later call once
 * key 20 is up. update() copies the player's current stats into the inherited parameter array for
 * the visible mode, and drawOriginal() draws the title, slot panels, parameters and the info
 * overlay.
 */
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.character.model;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.ui.image;

using com.tordetra.ui;

namespace com.garnorex.ellicia.ui.menu.field
{
	public class FieldMenuEquip : MenuEquip
	{
		/// <summary>
		/// True shows equipment slots and battle stats, false shows avatar slots and base
		/// attributes; it also chooses the title and the key 2 soft label.
		/// </summary>
		private bool isEquip;
		private Info info;

		public FieldMenuEquip(FieldScene fs) : base(fs)
		{
			isFullScreen = true;
			isCursorPush = false;
		}

		public override void create()
		{
			base.create();
			info = new Info();
			info.create();
			isEquip = true;
			// Matches the starting equipment mode; each later mode toggle resets this range and
			// the cursor point together.
			cursor.menuListNum = equipSlotNums.Length;
		}

		public override void open(MenuJob prev)
		{
			base.open(prev);
			// Cleared on every open, so a push left over from an earlier visit cannot open the
			// change screen as soon as the menu reappears.
			isCursorPush = false;
		}

		public override void setSoftLabel(Canvas canvas)
		{
			canvas.setSoftLabel(1, "閉じる");
			canvas.setSoftLabel(2, (isEquip ? "ｱﾊﾞﾀｰ" : "装備"));
		}

		public override void control(FieldScene fs)
		{
			// While the popup is shown, key 32 or 10 only closes it and nothing else below runs,
			// so the slot cursor cannot move behind it.
			if (info.isDraw)
			{
				SmartphoneUIFlag.show(32);
				if (Key.isKeyPush(32) || Key.isKeyPush(10))
				{
					info.isDraw = false;
				}
				else
				{
					info.control();
				}
			} else
			{
				Item[] items;
				if (isEquip)
				{
					// Slot arrays are indexed by cursor.point, whose range is reset to the
					// matching slot count whenever the mode toggles.
					items = ((PCModel)fieldScene.pc.model).getEquipments();
				}
				else
				{
					items = ((PCModel)fieldScene.pc.model).getAvatars();
				}
				// An empty slot gives null, which only hides one flag and makes key 10 do nothing;
				// selection with key 20 still works.
				Item item = items[cursor.point];
				if (null != item)
				{
					SmartphoneUIFlag.show(32);
				}
				if (isEquip)
				{
					SmartphoneUIFlag.show(46);
				}
				else
				{
					SmartphoneUIFlag.show(47);
				}
				// Selection fires on release of key 20, not on press, so the change screen opens
				// only after the pushed cursor animation.
				if (isCursorPush)
				{
					if (!Key.isKeyDown(20))
					{
						int page;
						if (isEquip)
						{
							page = equipChangePage[cursor.point];
						} else
						{
							page = avatarChangePage[cursor.point];
						}
						// The current turn angle is passed on so the change screen shows the
						// character facing the same way.
						fs.fieldMenu.fieldMenuEquipChange.open(this, page, degree);
						fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuEquipChange);
						isCursorPush = false;
					}
				} else if (Key.isKeyPush(10))
				{
					if (null != item)
					{
						info.setItem(item);
						info.isDraw = true;
					}
				} else if (Key.isKeyPush(20))
				{
					cursorIcon.push();
					this.isCursorPush = true;
					fs.sePlayer.play(SEConfig.MENU_SELECT);
				} else if (Key.isKeyPush(22))
				{
					isEquip = !isEquip;
					cursor.point = 0;
					cursor.menuListNum = isEquip ? equipSlotNums.Length : avatarSlotNums.Length;
				} else if (Key.isKeyPush(32))
				{
					// In avatar mode the close key first returns to equipment mode with the same
					// reset as key 22, so two presses are needed to close from there.
					if (isEquip)
					{
						close(fs);
					} else
					{
						isEquip = !isEquip;
						cursor.point = 0;
						cursor.menuListNum = isEquip ? equipSlotNums.Length : avatarSlotNums.Length;
					}
				} else if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
				{
					cursor.upLoop();
					cursorIcon.change();
					fs.sePlayer.play(SEConfig.MENU_MOVE);
				}
				else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
				{
					cursor.downLoop();
					cursorIcon.change();
					fs.sePlayer.play(SEConfig.MENU_MOVE);
				} else if (Key.isKeyDown(18))
				{
					// Held keys turn by 7.2 degrees per call, so a full turn takes 50 calls.
					degree += 7.2f;
					if (360.0f <= degree)
					{
						degree -= 360.0f;
					}
				} else if (Key.isKeyDown(16))
				{
					degree -= 7.2f;
					// The wrap uses <= here, so an angle of exactly 0 becomes 360. The range going
					// down is (0, 360], against [0, 360) going up.
					if (0.0f >= degree)
					{
						degree += 360.0f;
					}
				}
			}
		}

		public override void update(FieldScene fs)
		{
			if (!isCursorPush)
			{
				cursorIcon.nextImage();
			}
			// Only the stats for the visible mode are refreshed: attack and defence for equipment,
			// base attributes for avatar.
			if (isEquip)
			{
				parameter[EQUIP_PARAM_ATK] = fs.pc.actionStatus.battleStatus.atk;
				parameter[EQUIP_PARAM_MATK] = fs.pc.actionStatus.battleStatus.matk;
				parameter[EQUIP_PARAM_DEF] = fs.pc.actionStatus.battleStatus.def;
				parameter[EQUIP_PARAM_MDEF] = fs.pc.actionStatus.battleStatus.mdef;
			} else
			{
				parameter[AVATAR_PARAM_STR] = fs.pc.actionStatus.baseStatus.str;
				parameter[AVATAR_PARAM_DEX] = fs.pc.actionStatus.baseStatus.dex;
				parameter[AVATAR_PARAM_INT] = fs.pc.actionStatus.baseStatus.inte;
				parameter[AVATAR_PARAM_VIT] = fs.pc.actionStatus.baseStatus.vit;
				parameter[AVATAR_PARAM_AGI] = fs.pc.actionStatus.baseStatus.agi;
				parameter[AVATAR_PARAM_LUK] = fs.pc.actionStatus.baseStatus.luk;
			}
		}

		public override void drawOriginal(Graphics g)
		{
			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			if (isEquip)
			{
				g.drawString("装備", 108, 6 + Font.getDefaultFont().getAscent());
			}
			else
			{
				g.drawString("ｱﾊﾞﾀｰ", 105, 6 + Font.getDefaultFont().getAscent());
			}
			if (isEquip)
			{
				drawPanelContent(g, true, true);
			}
			else
			{
				// Avatar mode draws the panel contents twice with the two flags split, where
				// equipment mode draws them once with both set.
				drawPanelContent(g, true, false);
				drawPanelContent(g, false, true);
			}

			drawParameter(g, "ﾊﾟﾗﾒｰﾀ", isEquip, false);
			// Drawn last so the popup sits over the slot panels and parameters.
			if (info.isDraw)
			{
				info.draw(g);
			}

		}
	}
}

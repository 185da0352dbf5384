/*
 * Builds and shows a paged, scrollable text panel that describes an item, a skill or a recipe. A
 * public setter stores the title in name and appends text lines with addData, which chains
 * InfoComment nodes tagged with the current page and color fields. set() then groups the chain
 * into per-page arrays in datas, resets scrolling and sizes the panel around the point (120,160).
 * control() changes page and scroll from keys, and draw() renders the visible rows. create() must
 * run before any setter, and a setter before control() or draw().
 */
using com.garnorex.ellicia.ui.image;
using com.garnorex.ellicia.util;
using java.util;
namespace com.garnorex.ellicia.ui
{
	using System;
	public class Info
	{
		/// <summary>
		/// Shared by every Info instance: the first constructor creates it with an orange-red
		/// color, and draw() animates it once per frame while more than one page exists.
		/// </summary>
		private static ImagePageCursor pageIcon;
		private int posX;
		private int posY;
		private int width;
		private int height;
		/// <summary>
		/// Rows visible at once; it also fixes the panel height at 13*8+22 = 126 pixels.
		/// </summary>
		private int viewNumVertical = 8;
		/// <summary>
		/// Panel width in 12-pixel columns, derived from the title width in set().
		/// </summary>
		private int viewNumHorizontal;
		private int viewNumHorizontalMin = 11;
		private MenuCursor cursorVertical;
		private string name;
		/// <summary>
		/// One array of lines per non-empty page, in insertion order; indexed by the 0-based page
		/// after set().
		/// </summary>
		private InfoComment[][] datas;
		public bool isDraw;
		public Info()
		{
			this.isDraw = false;
			if (Info.pageIcon == null)
			{
				Info.pageIcon = new ImagePageCursor();
				Info.pageIcon.create(com.tordetra.ui.Graphics.getColorOfRGB(197, 71, 23));
			}
		}
		public void create()
		{
			// set() writes cursorVertical.point, so this call has to come before any setter.
			cursorVertical = new MenuCursor();
			comment = null;
		}
		public void dispose()
		{
			cursorVertical = null;
			name = null;
			datas = null;
			comment = null;
		}
		/// <summary>
		/// Walks to the tail on every call so lines keep insertion order, which getDatas relies on
		/// when it fills each page; each node takes the page and color fields as they are at call
		/// time.
		/// </summary>
		private void addData(string data)
		{
			if (comment == null)
			{
				comment = new InfoComment(page, color, data);
			}
			else
			{
				InfoComment infoComment = comment;
				for (;;)
				{
					if (infoComment.next != null)
					{
						infoComment = infoComment.next;
					}
					else
					{
						break;
					}
				}
				infoComment.next = new InfoComment(page, color, data);
			}
		}
		/// <summary>
		/// Groups the chain by page in three passes (find the highest page, count per page, fill)
		/// and then drops empty pages. Page tags must be at least 1 because they index page-1.
		/// </summary>
		private InfoComment[][] getDatas()
		{
			int num = 0;
			for (InfoComment infoComment = comment; infoComment != null; infoComment = infoComment.next)
			{
				if (num < infoComment.page)
				{
					num = infoComment.page;
				}
			}
			// Example: tags 1,2,1 give num 2 and counts [2,1], so page 0 gets the first and third
			// nodes and page 1 the second.
			int[] array = new int[num];
			for (InfoComment infoComment = comment; infoComment != null; infoComment = infoComment.next)
			{
				array[infoComment.page - 1]++;
			}
			InfoComment[][] array2 = new InfoComment[array.Length][];
			for (int i = 0; i < array.Length; i++)
			{
				array2[i] = new InfoComment[array[i]];
				// Counts are reset so they can serve as fill positions in the next loop.
				array[i] = 0;
			}
			for (InfoComment infoComment = comment; infoComment != null; infoComment = infoComment.next)
			{
				array2[infoComment.page - 1][array[infoComment.page - 1]] = infoComment;
				array[infoComment.page - 1]++;
			}
			// Compaction: if only page 2 was used, array2 is [[],[x]] and the result is [[x]], so
			// page numbers in datas are contiguous.
			num = 0;
			for (int i = 0; i < array2.Length; i++)
			{
				if (array2[i].Length != 0)
				{
					num++;
				}
			}
			InfoComment[][] array3 = new InfoComment[num][];
			num = 0;
			for (int i = 0; i < array2.Length; i++)
			{
				if (array2[i].Length != 0)
				{
					array3[num] = array2[i];
					num++;
				}
			}
			// Clearing the head means the next setter starts a new chain.
			comment = null;
			return array3;
		}
		/// <summary>
		/// Runs at the end of every public setter: it converts the chain into datas, starts on the
		/// first page at scroll 0 and computes the panel geometry.
		/// </summary>
		private void set()
		{
			cursorVertical.point = 0;
			// Example: a title 130 pixels wide gives 129/12+3 = 13 columns, and a width of 100
			// gives 11. Narrower titles are raised to the minimum.
			viewNumHorizontal = (com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(name) - 1) / 12 + 3;
			if (viewNumHorizontal < viewNumHorizontalMin)
			{
				viewNumHorizontal = viewNumHorizontalMin;
			}
			datas = getDatas();
			page = 0;
			// datas[0] must exist, so at least one line has to have been added before set().
			if (datas[page].Length <= viewNumVertical)
			{
				cursorVertical.menuListNum = 1;
			}
			else
			{
				// Scroll positions: 12 lines with 8 rows visible give 5 positions (0 to 4); 8
				// lines or fewer give a single position.
				cursorVertical.menuListNum = datas[page].Length - viewNumVertical + 1;
			}
			width = 12 * viewNumHorizontal + 10;
			height = 13 * viewNumVertical + 22;
			// Centers the panel on (120,160). For example, width 13*12+10 = 166 gives posX 37, and
			// height 126 gives posY 97.
			posX = 120 - width / 2;
			posY = 160 - height / 2;
		}
		public void setItem(com.garnorex.ellicia.item.Item item)
		{
			setItem(item.getMaster(), item, false);
		}
		public void setItem(com.garnorex.ellicia.master.item.MasterItem mstItem)
		{
			setItem(mstItem, null, false);
		}
		public void setItemProduction(com.garnorex.ellicia.master.item.MasterItem mstItem)
		{
			setItem(mstItem, null, true);
		}
		/// <summary>
		/// Lines are added in this order: category, type-specific details, usage flags, then
		/// creator. item may be null when only master data is shown, and the helpers check for
		/// that.
		/// </summary>
		private void setItem(com.garnorex.ellicia.master.item.MasterItem mstItem, com.garnorex.ellicia.item.Item item, bool isProduction)
		{
			name = mstItem.getName();
			// Building starts on page 1 in white; setItemEquip may switch pages temporarily.
			page = 1;
			color = com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255);
			setItemCategory(mstItem, isProduction);
			// Category ids 2, 1 and 4 select consumable, equipment and sphere details; the 1 and 4
			// branches cast the master to its subtype.
			if (2 == mstItem.categoryId)
			{
				setItemConsumption(item);
			}
			else if (1 == mstItem.categoryId)
			{
				setItemEquip((com.garnorex.ellicia.master.item.MasterEquipment)mstItem, item);
			}
			else if (4 == mstItem.categoryId)
			{
				setItemSphere((com.garnorex.ellicia.master.item.MasterSphere)mstItem);
			}
			setItemFlg(mstItem);
			setItemCreate(item);
			set();
		}
		private void setItemCategory(com.garnorex.ellicia.master.item.MasterItem mstItem, bool isProduction)
		{
			// categoryId and subCategoryNumber are 1-based indices into the master tables.
			com.garnorex.ellicia.master.item.MasterItemCategory masterItemCategory = com.garnorex.ellicia.master.MasterData.MASTER_ITEM_CATEGORIES[mstItem.categoryId - 1];
			addData(masterItemCategory.name + "(" + masterItemCategory.subCategories[mstItem.subCategoryNumber - 1].name + ")");
			// Only production views add a line naming the stats that count for this subcategory
			// type; a type not listed adds nothing.
			if (isProduction)
			{
				if (com.garnorex.ellicia.master.item.MasterItemCategorySub.TYPE_STR == masterItemCategory.subCategories[mstItem.subCategoryNumber - 1].type)
				{
					addData("有効ｽﾃｰﾀｽ STR,LUK");
				}
				else if (com.garnorex.ellicia.master.item.MasterItemCategorySub.TYPE_VIT == masterItemCategory.subCategories[mstItem.subCategoryNumber - 1].type)
				{
					addData("有効ｽﾃｰﾀｽ VIT,LUK");
				}
				else if (com.garnorex.ellicia.master.item.MasterItemCategorySub.TYPE_INT == masterItemCategory.subCategories[mstItem.subCategoryNumber - 1].type)
				{
					addData("有効ｽﾃｰﾀｽ INT,LUK");
				}
				else if (com.garnorex.ellicia.master.item.MasterItemCategorySub.TYPE_AGI == masterItemCategory.subCategories[mstItem.subCategoryNumber - 1].type)
				{
					addData("有効ｽﾃｰﾀｽ AGI,LUK");
				}
				else if (com.garnorex.ellicia.master.item.MasterItemCategorySub.TYPE_DEX == masterItemCategory.subCategories[mstItem.subCategoryNumber - 1].type)
				{
					addData("有効ｽﾃｰﾀｽ DEX,LUK");
				}
				else if (com.garnorex.ellicia.master.item.MasterItemCategorySub.TYPE_LUK == masterItemCategory.subCategories[mstItem.subCategoryNumber - 1].type)
				{
					addData("有効ｽﾃｰﾀｽ LUK");
				}
			}
		}
		private void setItemConsumption(com.garnorex.ellicia.item.Item item)
		{
			// This line is added only for an actual item that is flagged high quality.
			if (item != null && item.isHighQuality)
			{
				addData("ﾊｲｸｫﾘﾃｨ");
			}
		}
		/// <summary>
		/// Fills page 1 with rental, upgrade, stats, attribute, slots, sex, level and job lines,
		/// then page 2 with avatar, sphere, bonus-status and triggered-effect lines.
		/// </summary>
		private void setItemEquip(com.garnorex.ellicia.master.item.MasterEquipment mstItem, com.garnorex.ellicia.item.Item item)
		{
			com.garnorex.ellicia.master.MasterBonusStatus mstBonusStatus = mstItem.getMstBonusStatus();
			com.garnorex.ellicia.master.MasterAttribute mstAttribute = mstItem.getMstAttribute();
			// The rental section appears only for items whose rental condition is not RENTAL_NONE.
			// A closed rental prints one line, and an open one prints the rental time.
			if (item != null && com.garnorex.ellicia.item.Item.RENTAL_NONE != item.rentalCondition)
			{
				addData("使用期限");
				if (com.garnorex.ellicia.item.Item.RENTAL_CLOSE == item.rentalCondition)
				{
					addData("・密封状態");
				}
				else if (com.garnorex.ellicia.item.Item.RENTAL_OPEN == item.rentalCondition)
				{
					Date date = new Date();
					date.setTime(item.rentalTime);
					java.util.Calendar instance = java.util.Calendar.getInstance();
					instance.setTime(date);
					// Six calendar fields are zero-padded to two digits and split over two lines;
					// the second line is indented with four ideographic spaces.
					int num = instance.get(8);
					int num2 = instance.get(7) + 1;
					int num3 = instance.get(6);
					int num4 = instance.get(4);
					int num5 = instance.get(1);
					int num6 = instance.get(0);
					addData(string.Concat(new string[]
					{
						"・",
						num.ToString(),
						"/",
						(num2 >= 10) ? (num2.ToString() + "/") : ("0" + num2.ToString() + "/"),
						(num3 >= 10) ? num3.ToString() : ("0" + num3.ToString() + " ")
					}));
					string text = "\u3000\u3000\u3000\u3000";
					string text2 = (num4 < 10) ? ("0" + num4.ToString() + ":") : (num4.ToString() + ":");
					string text3 = (num5 < 10) ? ("0" + num5.ToString() + ":") : (num5.ToString() + ":");
					string text4;
					if (num6 >= 10)
					{
						text4 = num6.ToString();
					}
					else
					{
						text4 = "0" + num6.ToString();
					}
					addData(text + text2 + text3 + text4);
				}
			}
			if (item != null && 0 < item.upgrade)
			{
				addData("強化値 +" + item.upgrade.ToString());
			}
			if (item != null && item.isHighQuality)
			{
				addData("ﾊｲｸｫﾘﾃｨ");
			}
			string text5 = " + ";
			// Weapons (weaponId non-zero) show ATK and MATK bonuses; armour shows DEF and MDEF
			// bonuses instead. The bonus is equipBonus(...) minus the base value and is printed as
			// "ATK base + bonus" only when it is non-zero, for example base 40 with equipBonus 46
			// prints "ATK 40 + 6".
			if (mstItem.atk != 0)
			{
				int num7 = mstItem.atk;
				int num8 = 0;
				if (mstItem.weaponId != 0 && item != null)
				{
					num8 = BattleUtil.equipBonus(num7, item.upgrade, mstItem.level, item.isHighQuality) - num7;
				}
				if (num8 == 0)
				{
					addData("ATK " + num7.ToString());
				}
				else
				{
					addData(string.Concat(new string[]
					{
						"ATK ",
						num7.ToString(),
						text5,
						num8.ToString()
					}));
				}
			}
			if (mstItem.matk != 0)
			{
				int num9 = mstItem.matk;
				int num10 = 0;
				if (mstItem.weaponId != 0 && item != null)
				{
					num10 = BattleUtil.equipBonus(num9, item.upgrade, mstItem.level, item.isHighQuality) - num9;
				}
				if (num10 == 0)
				{
					addData("MATK " + num9.ToString());
				}
				else
				{
					addData(string.Concat(new string[]
					{
						"MATK ",
						num9.ToString(),
						text5,
						num10.ToString()
					}));
				}
			}
			if (mstItem.def != 0)
			{
				int num11 = mstItem.def;
				int num12 = 0;
				// Unlike ATK and MATK, the defense bonus is computed only when weaponId is 0.
				if (mstItem.weaponId == 0 && item != null)
				{
					num12 = BattleUtil.equipBonus(num11, item.upgrade, mstItem.level, item.isHighQuality) - num11;
				}
				if (num12 == 0)
				{
					addData("DEF " + num11.ToString());
				}
				else
				{
					addData(string.Concat(new string[]
					{
						"DEF ",
						num11.ToString(),
						text5,
						num12.ToString()
					}));
				}
			}
			if (mstItem.mdef != 0)
			{
				int num13 = mstItem.mdef;
				int num14 = 0;
				if (mstItem.weaponId == 0 && item != null)
				{
					num14 = BattleUtil.equipBonus(num13, item.upgrade, mstItem.level, item.isHighQuality) - num13;
				}
				if (num14 == 0)
				{
					addData("MDEF " + num13.ToString());
				}
				else
				{
					addData(string.Concat(new string[]
					{
						"MDEF ",
						num13.ToString(),
						text5,
						num14.ToString()
					}));
				}
			}
			if (mstBonusStatus.addBattleStatus.fishing != 0)
			{
				addData("釣り性能 " + mstBonusStatus.addBattleStatus.fishing.ToString());
			}
			// The attribute line is skipped when the name equals the literal checked here.
			if (!"無".Equals(mstAttribute.name))
			{
				addData(mstAttribute.name + "属性");
			}
			// Slot codes 1 to 8 each map to a label; any other code adds no line.
			if (mstItem.equipmentSlot.Length != 0)
			{
				addData("装備部位");
				for (int i = 0; i < mstItem.equipmentSlot.Length; i++)
				{
					if (1 == mstItem.equipmentSlot[i])
					{
						addData("・頭");
					}
					else if (2 == mstItem.equipmentSlot[i])
					{
						addData("・胴");
					}
					else if (3 == mstItem.equipmentSlot[i])
					{
						addData("・脚");
					}
					else if (4 == mstItem.equipmentSlot[i])
					{
						addData("・右手");
					}
					else if (5 == mstItem.equipmentSlot[i])
					{
						addData("・左手");
					}
					else if (6 == mstItem.equipmentSlot[i])
					{
						addData("・魔法具");
					}
					else if (7 == mstItem.equipmentSlot[i])
					{
						addData("・装身具");
					}
					else if (8 == mstItem.equipmentSlot[i])
					{
						addData("・宝具");
					}
				}
			}
			if (1 == mstItem.sex)
			{
				addData("男性専用");
			}
			else if (2 == mstItem.sex)
			{
				addData("女性専用");
			}
			// A minimum of 0 prints as 1, and a maximum of 0 omits the upper bound. For example,
			// min 0 and max 30 print "1以上 30以下".
			if (mstItem.useLevelMin != 0 || mstItem.useLevelMax != 0)
			{
				string text6;
				if (mstItem.useLevelMin == 0)
				{
					text6 = "1以上";
				}
				else
				{
					text6 = mstItem.useLevelMin.ToString() + "以上";
				}
				string text7;
				if (mstItem.useLevelMax == 0)
				{
					text7 = "";
				}
				else
				{
					text7 = " " + mstItem.useLevelMax.ToString() + "以下";
				}
				addData("Lv制限");
				addData("・" + text6 + text7);
			}
			addData("装備可能職業");
			if (mstItem.userJobs.Length != 0)
			{
				// userJobs holds 1-based job ids. Jobs in the intern category are hidden except
				// the one matching ID_INTERN_VENTURER, and an empty list prints a single all-jobs
				// line.
				for (int i = 0; i < mstItem.userJobs.Length; i++)
				{
					com.garnorex.ellicia.job.MasterJob masterJob = com.garnorex.ellicia.master.MasterData.MASTER_JOBS[mstItem.userJobs[i] - 1];
					if (com.garnorex.ellicia.job.MasterJob.CATEGORY_INTERN != masterJob.category || com.garnorex.ellicia.job.MasterJob.ID_INTERN_VENTURER == masterJob.id)
					{
						addData("・" + masterJob.name);
					}
				}
			}
			else
			{
				addData("・全ての職業");
			}
			// Everything added from here until page is restored lands on the second page.
			page = 2;
			if (mstItem.isUseFlag(com.garnorex.ellicia.master.item.MasterItem.USE_AVATAR))
			{
				if (item != null && item.bonusStatus != null)
				{
					addData("合成効果");
					setBonusStatus(item.bonusStatus.getStrings());
				}
				addData("ｱﾊﾞﾀｰﾗﾝｸ");
				addData("・" + mstItem.avatarRank.ToString());
			}
			if (0 < mstItem.sphereSlotDefault + mstItem.sphereSlotRelease)
			{
				addData("ｽﾌｨｱ");
				// Total slots = default + release. With no item, the first sphereSlotDefault slots
				// show as empty in white and the rest as sealed in grey. With an item, slots past
				// item.spheres.Length show as sealed, null entries as empty, and filled slots take
				// the sphere's group color, which also colors that sphere's detail lines.
				for (int i = 0; i < mstItem.sphereSlotDefault + mstItem.sphereSlotRelease; i++)
				{
					if (item == null)
					{
						if (i < mstItem.sphereSlotDefault)
						{
							color = com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255);
							addData("●空");
						}
						else
						{
							color = com.tordetra.ui.Graphics.getColorOfRGB(127, 127, 127);
							addData("●封印");
						}
					}
					else if (i < item.spheres.Length)
					{
						if (item.spheres[i] == null)
						{
							color = com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255);
							addData("●空");
						}
						else
						{
							color = item.spheres[i].getGroupColor();
							addData("●" + item.spheres[i].getName());
							if (item.spheres[i].attributeId != 0)
							{
								addData("・" + item.spheres[i].getMstAttribute().name + "属性を装備に付与");
							}
							setBonusStatus(item.spheres[i].getMstBonusStatus().getStrings());
							if (item.spheres[i].specialBuffId != 0)
							{
								setSpecialBuff(item.spheres[i].specialBuffId);
							}
						}
					}
					else
					{
						color = com.tordetra.ui.Graphics.getColorOfRGB(127, 127, 127);
						addData("●封印");
					}
				}
			}
			// The sphere loop leaves color set to the last slot's color, so it is reset before the
			// bonus lines.
			color = com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255);
			string[] strings = mstBonusStatus.getStrings();
			if (strings.Length != 0)
			{
				addData("ｽﾃｰﾀｽ補正");
				setBonusStatus(strings);
			}
			if (mstItem.specialBuffId != 0)
			{
				addData("発動効果");
				setSpecialBuff(mstItem.specialBuffId);
			}
			// Back to page 1, so the flag and creator lines added later go to page 1 even though
			// they follow page-2 nodes in the chain; getDatas sorts them by page.
			page = 1;
		}
		/// <summary>
		/// The mount-target lines are listed first, one per set sphere flag, followed by the
		/// attribute, bonus-status and triggered-effect lines.
		/// </summary>
		private void setItemSphere(com.garnorex.ellicia.master.item.MasterSphere mstSphere)
		{
			addData("取り付け可能品");
			if (mstSphere.isSphereFlag(com.garnorex.ellicia.master.item.MasterSphere.SPHERE_WEAPON))
			{
				addData("・武器");
			}
			if (mstSphere.isSphereFlag(com.garnorex.ellicia.master.item.MasterSphere.SPHERE_HEAD))
			{
				addData("・頭");
			}
			if (mstSphere.isSphereFlag(com.garnorex.ellicia.master.item.MasterSphere.SPHERE_BODY))
			{
				addData("・体");
			}
			if (mstSphere.isSphereFlag(com.garnorex.ellicia.master.item.MasterSphere.SPHERE_LEGS))
			{
				addData("・脚");
			}
			if (mstSphere.isSphereFlag(com.garnorex.ellicia.master.item.MasterSphere.SPHERE_SHIELD))
			{
				addData("・盾");
			}
			addData("効果");
			if (mstSphere.attributeId != 0)
			{
				addData("・" + mstSphere.getMstAttribute().name + "属性を装備に付与");
			}
			setBonusStatus(mstSphere.getMstBonusStatus().getStrings());
			if (mstSphere.specialBuffId != 0)
			{
				setSpecialBuff(mstSphere.specialBuffId);
			}
		}
		private void setBonusStatus(string[] bonusStatus)
		{
			for (int i = 0; i < bonusStatus.Length; i++)
			{
				addData(bonusStatus[i]);
			}
		}
		/// <summary>
		/// mstId is 1-based. The effect is printed as three lines: the trigger side and the target,
		/// then the buff category, then the trigger chance and the apply chance in percent.
		/// </summary>
		private void setSpecialBuff(int mstId)
		{
			com.garnorex.ellicia.master.MasterSpecialBuff masterSpecialBuff = com.garnorex.ellicia.master.MasterData.MASTER_SPECIAL_BUFFS[mstId - 1];
			string text = null;
			string text2 = null;
			// For execute or target values other than 1 and 2 the text stays null, and C#
			// concatenation renders null as empty.
			if (1 == masterSpecialBuff.execute)
			{
				text = "攻撃";
			}
			else if (2 == masterSpecialBuff.execute)
			{
				text = "防御";
			}
			if (1 == masterSpecialBuff.target)
			{
				text2 = "相手";
			}
			else if (2 == masterSpecialBuff.target)
			{
				text2 = "自分";
			}
			addData("・" + text + "時," + text2 + "に対して");
			addData("　" + masterSpecialBuff.getMstBuff().getMstCategory().name + "をかける");
			addData("　発動率" + masterSpecialBuff.odds.ToString() + "% 付与率" + masterSpecialBuff.getMstBuff().odds.ToString() + "%");
		}
		/// <summary>
		/// Adds one line for each usage flag that is not set.
		/// </summary>
		private void setItemFlg(com.garnorex.ellicia.master.item.MasterItem mstItem)
		{
			if (!mstItem.isUseFlag(com.garnorex.ellicia.master.item.MasterItem.USE_DISCARD))
			{
				addData("破棄不可");
			}
			if (!mstItem.isUseFlag(com.garnorex.ellicia.master.item.MasterItem.USE_SELL))
			{
				addData("売却不可");
			}
			if (!mstItem.isUseFlag(com.garnorex.ellicia.master.item.MasterItem.USE_WAREHOUSE))
			{
				addData("倉庫不可");
			}
			if (!mstItem.isUseFlag(com.garnorex.ellicia.master.item.MasterItem.USE_TRADE))
			{
				addData("ﾄﾚｰﾄﾞ不可");
			}
			if (!mstItem.isUseFlag(com.garnorex.ellicia.master.item.MasterItem.USE_AUCTION))
			{
				addData("ｵｰｸｼｮﾝ不可");
			}
		}
		private void setItemCreate(com.garnorex.ellicia.item.Item item)
		{
			// The creator line appears only for an item with a non-empty creator name.
			if (item != null && item.createPlayerName != null && !"".Equals(item.createPlayerName))
			{
				addData("生産者：" + item.createPlayerName);
			}
		}
		/// <summary>
		/// mstSkillId is 1-based. skillCategory 0 and 2 each add a restriction line, and isPassive
		/// decides which subtype the master is cast to.
		/// </summary>
		public void setSkill(int mstSkillId)
		{
			com.garnorex.ellicia.master.skill.MasterSkill masterSkill = com.garnorex.ellicia.master.MasterData.MASTER_SKILLS[mstSkillId - 1];
			name = masterSkill.name;
			page = 1;
			color = com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255);
			if (masterSkill.skillCategory == 0)
			{
				addData("ｶﾚﾝﾄｽｷﾙ専用");
			}
			if (masterSkill.skillCategory == 2)
			{
				addData("ｷﾞﾙﾄﾞｽｷﾙ専用");
			}
			if (masterSkill.isPassive)
			{
				setSkillPassive((com.garnorex.ellicia.master.skill.MasterPassiveSkill)masterSkill);
			}
			else
			{
				setSkillActive((com.garnorex.ellicia.master.skill.MasterActiveSkill)masterSkill);
			}
			set();
		}
		private void setSkillActive(com.garnorex.ellicia.master.skill.MasterActiveSkill mstSkill)
		{
			addData("ｱｸﾃｨﾌﾞｽｷﾙ");
			if (mstSkill.isMagical)
			{
				addData("魔法ｽｷﾙ");
			}
			else
			{
				addData("物理ｽｷﾙ");
			}
			// The attribute line appears only for attack skills, and an attributeId of 0 means the
			// attribute comes from the weapon.
			if (com.garnorex.ellicia.master.skill.MasterSkill.TYPE_ATTACK == mstSkill.type)
			{
				if (mstSkill.attributeId == 0)
				{
					addData("属性：武器依存");
				}
				else
				{
					addData("属性：" + com.garnorex.ellicia.master.MasterData.MASTER_ATTRIBUTES[mstSkill.attributeId - 1].name);
				}
			}
			addData("使用可能武器");
			for (int i = 0; i < mstSkill.activeMasterWeaponIds.Length; i++)
			{
				addData("・" + com.garnorex.ellicia.master.MasterData.MASTER_WEAPONS[mstSkill.activeMasterWeaponIds[i] - 1].name);
			}
			addData("消費SP " + mstSkill.costSp.ToString());
			// Two passes split the cost items: consumed ones (isDiscard) go under the first header
			// and kept ones under the second. Each header is added only once, and only if at least
			// one item matches.
			if (mstSkill.costItems.Length != 0)
			{
				bool flag = true;
				for (int i = 0; i < mstSkill.costItems.Length; i++)
				{
					if (mstSkill.costItems[i].isDiscard)
					{
						if (flag)
						{
							addData("消費ｱｲﾃﾑ");
							flag = false;
						}
						addData(string.Concat(new string[]
						{
							"・",
							mstSkill.costItems[i].getMaster().getName(),
							" ",
							mstSkill.costItems[i].count.ToString(),
							"個"
						}));
					}
				}
			}
			if (mstSkill.costItems.Length != 0)
			{
				bool flag2 = true;
				for (int i = 0; i < mstSkill.costItems.Length; i++)
				{
					if (!mstSkill.costItems[i].isDiscard)
					{
						if (flag2)
						{
							addData("必要ｱｲﾃﾑ");
							flag2 = false;
						}
						addData(string.Concat(new string[]
						{
							"・",
							mstSkill.costItems[i].getMaster().getName(),
							" ",
							mstSkill.costItems[i].count.ToString(),
							"個"
						}));
					}
				}
			}
			if (mstSkill.targetTypes.Length != 0)
			{
				addData("ﾀｰｹﾞｯﾄ対象");
				// Target codes outside the five constants add no line.
				for (int i = 0; i < mstSkill.targetTypes.Length; i++)
				{
					if (com.garnorex.ellicia.master.skill.MasterActiveSkill.TARGET_TYPE_PLAYER == mstSkill.targetTypes[i])
					{
						addData("・ﾌﾟﾚｲﾔｰ");
					}
					else if (com.garnorex.ellicia.master.skill.MasterActiveSkill.TARGET_TYPE_MONSTER == mstSkill.targetTypes[i])
					{
						addData("・ﾓﾝｽﾀｰ");
					}
					else if (com.garnorex.ellicia.master.skill.MasterActiveSkill.TARGET_TYPE_NPC == mstSkill.targetTypes[i])
					{
						addData("・NPC");
					}
					else if (com.garnorex.ellicia.master.skill.MasterActiveSkill.TARGET_TYPE_MAIN_PLAYER == mstSkill.targetTypes[i])
					{
						addData("・自分");
					}
					else if (com.garnorex.ellicia.master.skill.MasterActiveSkill.TARGET_TYPE_OTHER_PLAYER == mstSkill.targetTypes[i])
					{
						addData("・他人");
					}
				}
			}
		}
		private void setSkillPassive(com.garnorex.ellicia.master.skill.MasterPassiveSkill mstSkill)
		{
			addData("ﾊﾟｯｼﾌﾞｽｷﾙ");
			if (mstSkill.activeMasterWeaponIds.Length != 0)
			{
				addData("発動武器");
				for (int i = 0; i < mstSkill.activeMasterWeaponIds.Length; i++)
				{
					addData("・" + com.garnorex.ellicia.master.MasterData.MASTER_WEAPONS[mstSkill.activeMasterWeaponIds[i] - 1].name);
				}
			}
		}
		/// <summary>
		/// The recipe's skill is looked up by needSkillId; both ids are 1-based. An empty weapon
		/// list on that skill prints a single all-weapons line.
		/// </summary>
		public void setRecipe(int mstRecipeId)
		{
			com.garnorex.ellicia.master.item.MasterItemRecipe masterItemRecipe = com.garnorex.ellicia.master.MasterData.MASTER_ITEM_RECIPES[mstRecipeId - 1];
			com.garnorex.ellicia.master.skill.MasterSkill masterSkill = com.garnorex.ellicia.master.MasterData.MASTER_SKILLS[masterItemRecipe.needSkillId - 1];
			name = masterItemRecipe.name;
			page = 1;
			color = com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255);
			addData("ﾚｼﾋﾟLv" + masterItemRecipe.level.ToString());
			addData("必要ｽｷﾙ");
			addData("・" + masterSkill.name + " Lv" + masterItemRecipe.needSkillLevel.ToString());
			addData("使用可能武器");
			if (masterSkill.activeMasterWeaponIds.Length != 0)
			{
				for (int i = 0; i < masterSkill.activeMasterWeaponIds.Length; i++)
				{
					addData("・" + com.garnorex.ellicia.master.MasterData.MASTER_WEAPONS[masterSkill.activeMasterWeaponIds[i] - 1].name);
				}
			}
			else
			{
				addData("・全ての武器");
			}
			addData("生産可能ｱｲﾃﾑ");
			for (int i = 0; i < masterItemRecipe.mstItemNameIds.Length; i++)
			{
				addData("・" + masterItemRecipe.getItemName(i));
			}
			set();
		}
		/// <summary>
		/// Keys 17 and 19 scroll when pushed or held (isKeyLongDown with 5); keys 16 and 18 change
		/// page. Page changes happen only with more than one page, wrap around at both ends and
		/// reset the scroll.
		/// </summary>
		public void control()
		{
			if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
			{
				cursorVertical.up();
			}
			else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
			{
				cursorVertical.down();
			}
			else if (Key.isKeyPush(16))
			{
				if (1 < datas.Length)
				{
					page--;
					if (0 > page)
					{
						page = datas.Length - 1;
					}
					cursorVertical.point = 0;
				}
			}
			else if (Key.isKeyPush(18) && 1 < datas.Length)
			{
				page++;
				if (datas.Length <= page)
				{
					page = 0;
				}
				cursorVertical.point = 0;
			}
			// This is recomputed every call because the page may just have changed, and the new
			// page can have a different line count.
			if (datas[page].Length <= viewNumVertical)
			{
				cursorVertical.menuListNum = 1;
			}
			else
			{
				cursorVertical.menuListNum = datas[page].Length - viewNumVertical + 1;
			}
		}
		/// <summary>
		/// Draws the panel and the title, centered with its tag-aware width, then the page icon if
		/// there are several pages, a divider, up to 8 clipped rows starting at the scroll point,
		/// and a scrollbar.
		/// </summary>
		public void draw(com.tordetra.ui.Graphics g)
		{
			ImagePanel.drawPanel(g, posX, posY, width, height, ImageUI.panelCornerS, com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
			g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
			g.drawStringWithTag(this.name, posX + (width - com.tordetra.ui.Font.getDefaultFont().getBBoxWidthWithTag(this.name)) / 2, posY + 4 + com.tordetra.ui.Font.getDefaultFont().getAscent());
			if (1 < datas.Length)
			{
				Info.pageIcon.next();
				Info.pageIcon.draw(g, 120, posY + 6, viewNumHorizontal * 6 - 12);
			}
			g.drawLine(posX + 4, posY + 17, posX + width - 5, posY + 17);
			// The clip keeps long lines inside the text area, which is 12 pixels per column wide
			// and 13*8-1 = 103 pixels high.
			g.setClip(posX + 4, posY + 19, 12 * viewNumHorizontal, 13 * viewNumVertical - 1);
			for (int i = 0; i < viewNumVertical; i++)
			{
				// Stops early on pages with fewer lines than the visible rows.
				if (cursorVertical.point + i >= datas[page].Length)
				{
					break;
				}
				g.setColor(datas[page][cursorVertical.point + i].color);
				g.drawString(datas[page][cursorVertical.point + i].comment, posX + 4, posY + 19 + 13 * i + com.tordetra.ui.Font.getDefaultFont().getAscent());
			}
			g.clearClip();
			g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(180, 180, 180));
			// The menuListNum > 1 guard also prevents division by zero in the thumb offset.
			if (1 < cursorVertical.menuListNum)
			{
				// Thumb length = 103*8/lines and offset = (103-length)*point/(positions-1). For
				// example, 16 lines give a length of 51 and 9 positions, so point 4 gives an
				// offset of 52*4/8 = 26.
				int num = (13 * viewNumVertical - 1) * viewNumVertical / datas[page].Length;
				int num2 = (13 * viewNumVertical - 1 - num) * cursorVertical.point / (cursorVertical.menuListNum - 1);
				g.fillRect(posX + width - 5, posY + 19 + num2, 1, num);
			}
		}
		/// <summary>
		/// While lines are being built this is the 1-based page tag given to new lines; after set()
		/// it is the 0-based index into datas.
		/// </summary>
		private int page;
		/// <summary>
		/// The color given to lines added next; setters start it at white.
		/// </summary>
		private int color;
		/// <summary>
		/// Head of the pending line chain; null when no lines are pending.
		/// </summary>
		private Info.InfoComment comment;
		/// <summary>
		/// One text line in the pending chain, holding its page tag, its draw color and a link to
		/// the next line.
		/// </summary>
		private class InfoComment
		{
			public InfoComment(int page, int color, string comment)
			{
				this.page = page;
				this.color = color;
				this.comment = comment;
				next = null;
			}
			public int page;
			public int line;
			public int color;
			public string comment;
			public Info.InfoComment next;
		}
	}
}

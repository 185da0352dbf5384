/*
 * Edits a warehouse search condition through an eight-row full-screen form, then reopens the
 * warehouse list with that condition. create stores the caller's condition for in-place editing
 * and keeps a copy for cancelling. createImage must have run before control or draw, because both
 * use the cursor images. Each frame, control either waits for an info message to be dismissed or
 * dispatches on mode: the normal handler moves the row cursor and opens a sub-editor by setting
 * mode, and each sub-editor sets mode back to normal when it closes. draw follows the same mode,
 * painting the form and then the active editor's overlay, while typed item names come back later
 * through IMEEvent.
 */
using System;

namespace com.garnorex.ellicia.ui.dialog.field
{
	public class FieldWarehouseSearchDialog : DialogBoxJob, IMEEventJob
	{
		private void  InitBlock()
		{
			// Each row is {x, y, width} of a 14-pixel-high value box, indexed by the SEARCH_* row
			// constants. Rows 3 and 4 share y 124, so the minimum and maximum level sit side by
			// side, and the dash drawn from x 147 to 152 falls between 85+60 and 155.
			drawPosition = new int[][]{new int[]{105, 61, 110}, new int[]{105, 82, 110}, new int[]{105, 103, 110}, new int[]{85, 124, 60}, new int[]{155, 124, 60}, new int[]{105, 145, 110}, new int[]{105, 166, 110}, new int[]{105, 240, 30}};
		}
		
		private com.garnorex.ellicia.framework.scene.FieldScene fieldScene;
		
		/// <summary>
		/// Holds one of the MODE_* values, which picks both the handler control runs and the
		/// overlay draw paints.
		/// </summary>
		private int mode;
		
		private MenuCursor searchCursor;
		/// <summary>
		/// Level being typed in the number editor; it starts from the stored level when the editor
		/// opens and is written back only on CENTER.
		/// </summary>
		private int count;
		
		private static int MODE_NORMAL = 0;
		private static int MODE_SEARCH_CATEGORY = 1;
		
		private static int MODE_SEARCH_CATEGORY_SUB = 2;
		
		private static int MODE_SEARCH_LV_MIN = 3;
		
		private static int MODE_SEARCH_LV_MAX = 4;
		
		private static int MODE_SEARCH_JOB = 5;
		
		private static int MODE_SEARCH_SORT_TYPE = 6;
		
		private static int SEARCH_NAME_ITEM = 0;
		
		private static int SEARCH_CATEGORY = 1;
		
		private static int SEARCH_CATEGORY_SUB = 2;
		
		private static int SEARCH_LV_MIN = 3;
		
		private static int SEARCH_LV_MAX = 4;
		
		private static int SEARCH_JOB = 5;
		
		private static int SEARCH_SORT_TYPE = 6;
		
		private static int SEARCH_ENTER = 7;
		
		/// <summary>
		/// Row count given to the cursor; rows 0 to 7 match the eight drawPosition entries.
		/// </summary>
		private static int SEARCH_NUM = 8;
		
		/// <summary>
		/// While this is non-null, a message box is drawn and all other input is blocked until
		/// CENTER.
		/// </summary>
		private string[] mesInfo;
		
		/// <summary>
		/// Two lines shown by drawMesInfo when a typed item name is longer than 8 characters.
		/// </summary>
		private static string[] INFO_OVER_NAME_ITEM = new string[]{"8文字以内で設定して", "ください。"};
		
		private QuillPen cursorIcon;
		
		private ImagePageCursor arrowCursor;
		
		/// <summary>
		/// Edited in place; it is the object passed to create until the reset key replaces it with
		/// a new one.
		/// </summary>
		private com.garnorex.ellicia.item.WarehouseSearchCondition warehouseSearchCondition;
		/// <summary>
		/// Result of copy() taken in create; the cancel key reopens the list with it, so edits made
		/// in this form are not used.
		/// </summary>
		private com.garnorex.ellicia.item.WarehouseSearchCondition warehouseSearchConditionOld;
		
		private int[][] drawPosition;
		
		public FieldWarehouseSearchDialog(com.garnorex.ellicia.framework.scene.FieldScene fs)
		{
			// drawPosition has no initializer, so InitBlock must run before anything reads it.
			InitBlock();
			isFullScreen = true;
			
			fieldScene = fs;
			mode = MODE_NORMAL;
			mesInfo = null;
		}
		
		/// <summary>
		/// Must be called before control or draw, because it sets the condition fields and the row
		/// cursor that both use without null checks.
		/// </summary>
		public void  create(com.garnorex.ellicia.item.WarehouseSearchCondition wsc)
		{
			warehouseSearchCondition = wsc;
			warehouseSearchConditionOld = wsc.copy();
			
			searchCursor = new MenuCursor();
			searchCursor.menuListNum = SEARCH_NUM;
		}
		
		/// <summary>
		/// Builds the quill and arrow cursors only when they are missing, so a call after
		/// disposeImage rebuilds them; isCreateImage is cleared here and set again by disposeImage.
		/// </summary>
		override public void createImage()
		{
			
			// カーソルアイコン、カーソルの画像作成
			if (cursorIcon == null)
			{
				cursorIcon = new QuillPen();
				cursorIcon.create();
			}
			if (arrowCursor == null)
			{
				arrowCursor = new ImagePageCursor();
				arrowCursor.create(com.tordetra.ui.Graphics.getColorOfRGB(197, 71, 23));
			}
			
			isCreateImage = false;
		}
		
		override public void  dispose()
		{
		}
		
		/// <summary>
		/// Releases both cursor images and nulls them so the next createImage rebuilds them, then
		/// requests a collection.
		/// </summary>
		override public void  disposeImage()
		{
			if (cursorIcon != null)
			{
				cursorIcon.dispose();
				cursorIcon = null;
			}
			if (arrowCursor != null)
			{
				arrowCursor.dispose();
				arrowCursor = null;
			}
			
			// GC開放
			Tools_common.SystemGCCollect();
			
			isCreateImage = true;
		}
		
		//-------------------------------------------------------------------------------------------------
		// Control
		//-------------------------------------------------------------------------------------------------
		override public void  control()
		{
			// While a message is shown, only CENTER is read, to dismiss it, and no mode handler
			// runs that frame.
			if (mesInfo != null)
			{
				SmartphoneUIFlag.show(1);
				if (Key.isKeyPush(Key.CENTER))
					mesInfo = null;
				return ;
			}
			
			if (MODE_NORMAL == mode)
			{
				controlNormal();
			}
			else if (MODE_SEARCH_CATEGORY == mode)
			{
				controlSearchCategory();
			}
			else if (MODE_SEARCH_CATEGORY_SUB == mode)
			{
				controlSearchCategorySub();
			}
			else if (MODE_SEARCH_LV_MAX == mode)
			{
				controlSearchCount();
			}
			else if (MODE_SEARCH_LV_MIN == mode)
			{
				controlSearchCount();
			}
			else if (MODE_SEARCH_JOB == mode)
			{
				controlSearchJob();
			}
			else if (MODE_SEARCH_SORT_TYPE == mode)
			{
				controlSearchSortType();
			}
		}
		
		/// <summary>
		/// Handles the form rows. CENTER acts on the row under the cursor, and rows whose field
		/// does not apply to the chosen category ignore it, matching the grey text drawNormal uses
		/// for them. Left and right move the cursor the same way as up and down.
		/// </summary>
		private void  controlNormal()
		{
			SmartphoneUIFlag.show(SmartphoneUIFlag.SOFT_KEY_LABEL);
			SmartphoneUIFlag.show(SmartphoneUIFlag.KEY_DIGIT_0_UP);
			if (Key.isKeyPush(Key.CENTER))
			{
				if (SEARCH_NAME_ITEM == searchCursor.point)
				{
					try
					{
						// Opens the IME with the current name and makes this dialog the canvas
						// job, so the typed text comes back through IMEEvent; any exception is
						// swallowed and the form stays in normal mode.
						Ellicia.gameThread.canvas.imeOn(warehouseSearchCondition.itemName, 0x00, 1);
						Ellicia.gameThread.canvas.job = this;
					}
					catch (System.Exception)
					{
						
					}
				}
				else if (SEARCH_CATEGORY == searchCursor.point)
				{
					mode = MODE_SEARCH_CATEGORY;
				}
				else if (SEARCH_CATEGORY_SUB == searchCursor.point)
				{
					// Subcategories belong to a category, so this row needs a category set; 0 is
					// read as unset here and in drawNormal.
					if (warehouseSearchCondition.categoryId != 0)
						mode = MODE_SEARCH_CATEGORY_SUB;
				}
				else if (SEARCH_LV_MAX == searchCursor.point)
				{
					// Level filters apply only to categories 1 and 2. The editor starts from the
					// stored level, so CLEAR can trim it digit by digit.
					if (1 == warehouseSearchCondition.categoryId || 2 == warehouseSearchCondition.categoryId)
					{
						count = warehouseSearchCondition.maxLv;
						mode = MODE_SEARCH_LV_MAX;
					}
				}
				else if (SEARCH_LV_MIN == searchCursor.point)
				{
					if (1 == warehouseSearchCondition.categoryId || 2 == warehouseSearchCondition.categoryId)
					{
						count = warehouseSearchCondition.minLv;
						mode = MODE_SEARCH_LV_MIN;
					}
				}
				else if (SEARCH_JOB == searchCursor.point)
				{
					// The job filter applies only to category 1.
					if (1 == warehouseSearchCondition.categoryId)
						mode = MODE_SEARCH_JOB;
				}
				else if (SEARCH_SORT_TYPE == searchCursor.point)
				{
					mode = MODE_SEARCH_SORT_TYPE;
				}
				else if (SEARCH_ENTER == searchCursor.point)
				{
					// A search always starts from the first page; the new list dialog goes in
					// front and this one deactivates.
					warehouseSearchCondition.page = 1;
					FieldWarehouseDialog fd = new FieldWarehouseDialog(fieldScene, warehouseSearchCondition);
					fd.create();
					fieldScene.dialog.addFront(fd);
					isActive = false;
				}
			}
			else if (Key.isKeyPush(Key.LEFT_SOFT))
			{
				// Cancel reopens the list with the snapshot taken in create, so edits made here
				// are not used for the search.
				warehouseSearchConditionOld.page = 1;
				FieldWarehouseDialog fd = new FieldWarehouseDialog(fieldScene, warehouseSearchConditionOld);
				fd.create();
				fieldScene.dialog.addFront(fd);
				isActive = false;
			}
			else if (Key.isKeyPush(Key.RIGHT_SOFT))
			{
				// Reset swaps in a fresh condition object. The object passed to create is not
				// touched by this, and a later search uses only the new one.
				warehouseSearchCondition = new com.garnorex.ellicia.item.WarehouseSearchCondition();
			}
			else if (Key.isKeyLongDown(Key.UP, Key.OPERATION_CYCLE) || Key.isKeyPush(Key.UP))
			{
				searchCursor.upLoop();
				cursorIcon.change();
			}
			else if (Key.isKeyLongDown(Key.DOWN, Key.OPERATION_CYCLE) || Key.isKeyPush(Key.DOWN))
			{
				searchCursor.downLoop();
				cursorIcon.change();
			}
			else if (Key.isKeyLongDown(Key.LEFT, Key.OPERATION_CYCLE) || Key.isKeyPush(Key.LEFT))
			{
				searchCursor.upLoop();
				cursorIcon.change();
			}
			else if (Key.isKeyLongDown(Key.RIGHT, Key.OPERATION_CYCLE) || Key.isKeyPush(Key.RIGHT))
			{
				searchCursor.downLoop();
				cursorIcon.change();
			}
		}
		
		/// <summary>
		/// Finds the next non-null category after the current one, stores its id, and returns false
		/// past the last entry. The code reads entry k as having id k+1 (drawNormal indexes by
		/// categoryId - 1), so starting at index categoryId skips the current entry, and from unset
		/// (0) it lands on the first entry.
		/// </summary>
		private bool categoryNext()
		{
			for (int i = warehouseSearchCondition.categoryId; i < com.garnorex.ellicia.master.MasterData.MASTER_ITEM_CATEGORIES.Length; i++)
			{
				if (com.garnorex.ellicia.master.MasterData.MASTER_ITEM_CATEGORIES[i] != null)
				{
					warehouseSearchCondition.categoryId = com.garnorex.ellicia.master.MasterData.MASTER_ITEM_CATEGORIES[i].id;
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Searches backward from the entry before the current one. With categoryId 3, i is 2 and
		/// the scan starts at index 1, giving id 2. From id 1 the loop never runs and false is
		/// returned. From 0, i becomes Length, so the scan starts at the last entry; with
		/// categoryNext this cycles unset, first through last, then unset again.
		/// </summary>
		private bool categoryPrev()
		{
			int i = warehouseSearchCondition.categoryId - 1;
			if (0 > i)
				i = com.garnorex.ellicia.master.MasterData.MASTER_ITEM_CATEGORIES.Length;
			for (int j = i - 1; j >= 0; j--)
			{
				if (com.garnorex.ellicia.master.MasterData.MASTER_ITEM_CATEGORIES[j] != null)
				{
					warehouseSearchCondition.categoryId = com.garnorex.ellicia.master.MasterData.MASTER_ITEM_CATEGORIES[j].id;
					return true;
				}
			}
			return false;
		}
		
		private void controlSearchCategory()
		{
			SmartphoneUIFlag.show(1);
			if (Key.isKeyPush(Key.CENTER))
			{
				mode = MODE_NORMAL;
			}
			else if (Key.isKeyPush(Key.CLEAR))
			{
				mode = MODE_NORMAL;
			}
			else if (Key.isKeyLongDown(Key.LEFT, Key.OPERATION_CYCLE) || Key.isKeyPush(Key.LEFT))
			{
				// Running off either end leaves the category unset. The subcategory is cleared on
				// every change because its ids belong to the previous category.
				if (!categoryPrev())
					warehouseSearchCondition.categoryId = com.garnorex.ellicia.item.WarehouseSearchCondition.UNSETTING_ID;
				warehouseSearchCondition.subCategoryId = com.garnorex.ellicia.item.WarehouseSearchCondition.UNSETTING_ID;
			}
			else if (Key.isKeyLongDown(Key.RIGHT, Key.OPERATION_CYCLE) || Key.isKeyPush(Key.RIGHT))
			{
				if (!categoryNext())
					warehouseSearchCondition.categoryId = com.garnorex.ellicia.item.WarehouseSearchCondition.UNSETTING_ID;
				warehouseSearchCondition.subCategoryId = com.garnorex.ellicia.item.WarehouseSearchCondition.UNSETTING_ID;
			}
		}
		
		/// <summary>
		/// Runs the same forward scan as categoryNext over the current category's subcategories and
		/// stores the entry's number. It needs a non-zero categoryId, which controlNormal checks
		/// before entering this mode.
		/// </summary>
		private bool subCategoryNext()
		{
			for (int i = warehouseSearchCondition.subCategoryId; i < com.garnorex.ellicia.master.MasterData.MASTER_ITEM_CATEGORIES[warehouseSearchCondition.categoryId - 1].subCategories.Length; i++)
			{
				if (com.garnorex.ellicia.master.MasterData.MASTER_ITEM_CATEGORIES[warehouseSearchCondition.categoryId - 1].subCategories[i] != null)
				{
					warehouseSearchCondition.subCategoryId = com.garnorex.ellicia.master.MasterData.MASTER_ITEM_CATEGORIES[warehouseSearchCondition.categoryId - 1].subCategories[i].number;
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Runs the same backward scan as categoryPrev; from unset it starts at the last
		/// subcategory, and from the first it returns false.
		/// </summary>
		private bool subCategoryPrev()
		{
			int i = warehouseSearchCondition.subCategoryId - 1;
			if (0 > i)
				i = com.garnorex.ellicia.master.MasterData.MASTER_ITEM_CATEGORIES[warehouseSearchCondition.categoryId - 1].subCategories.Length;
			for (int j = i - 1; j >= 0; j--)
			{
				if (com.garnorex.ellicia.master.MasterData.MASTER_ITEM_CATEGORIES[warehouseSearchCondition.categoryId - 1].subCategories[j] != null)
				{
					warehouseSearchCondition.subCategoryId = com.garnorex.ellicia.master.MasterData.MASTER_ITEM_CATEGORIES[warehouseSearchCondition.categoryId - 1].subCategories[j].number;
					return true;
				}
			}
			return false;
		}
		
		private void controlSearchCategorySub()
		{
			SmartphoneUIFlag.show(1);
			if (Key.isKeyPush(Key.CENTER))
			{
				mode = MODE_NORMAL;
			}
			else if (Key.isKeyPush(Key.CLEAR))
			{
				mode = MODE_NORMAL;
			}
			else if (Key.isKeyLongDown(Key.LEFT, Key.OPERATION_CYCLE) || Key.isKeyPush(Key.LEFT))
			{
				if (!subCategoryPrev())
				{
					warehouseSearchCondition.subCategoryId = com.garnorex.ellicia.item.WarehouseSearchCondition.UNSETTING_ID;
				}
			}
			else if (Key.isKeyLongDown(Key.RIGHT, Key.OPERATION_CYCLE) || Key.isKeyPush(Key.RIGHT))
			{
				if (!subCategoryNext())
				{
					warehouseSearchCondition.subCategoryId = com.garnorex.ellicia.item.WarehouseSearchCondition.UNSETTING_ID;
				}
			}
		}
		
		/// <summary>
		/// Number editor for both level bounds. Digits append to count, CLEAR deletes the last
		/// digit or, when count is 0, closes without storing, and a long CLEAR zeroes it. After
		/// each key the value is capped, so typing 1, 2, 3 gives 1, 12, 123, or the level cap if
		/// that is lower.
		/// </summary>
		private void controlSearchCount()
		{
			SmartphoneUIFlag.show(1);
			Tools_common.show_number_buttons();
			
			if (Key.isKeyPush(Key.CENTER))
			{
				// 確定  
				if (MODE_SEARCH_LV_MAX == mode)
				{
					// This is the only place the typed value is stored; the cast to short applies
					// to a value already capped on earlier frames.
					warehouseSearchCondition.maxLv = (short) count;
				}
				else if (MODE_SEARCH_LV_MIN == mode)
				{
					warehouseSearchCondition.minLv = (short) count;
				}
				mode = MODE_NORMAL;
			}
			else if (Key.isKeyLongDown(Key.CLEAR, Key.OPERATION_CYCLE))
			{
				count = 0;
			}
			else if (Key.isKeyPush(Key.CLEAR))
			{
				if (count == 0)
				{
					// 取消
					mode = MODE_NORMAL;
				}
				else
				{
					count /= 10;
				}
			}
			else if (Key.isKeyPush(Key.NUM0))
			{
				count *= 10;
			}
			else if (Key.isKeyPush(Key.NUM1))
			{
				count = count * 10 + 1;
			}
			else if (Key.isKeyPush(Key.NUM2))
			{
				count = count * 10 + 2;
			}
			else if (Key.isKeyPush(Key.NUM3))
			{
				count = count * 10 + 3;
			}
			else if (Key.isKeyPush(Key.NUM4))
			{
				count = count * 10 + 4;
			}
			else if (Key.isKeyPush(Key.NUM5))
			{
				count = count * 10 + 5;
			}
			else if (Key.isKeyPush(Key.NUM6))
			{
				count = count * 10 + 6;
			}
			else if (Key.isKeyPush(Key.NUM7))
			{
				count = count * 10 + 7;
			}
			else if (Key.isKeyPush(Key.NUM8))
			{
				count = count * 10 + 8;
			}
			else if (Key.isKeyPush(Key.NUM9))
			{
				count = count * 10 + 9;
			}
			
			// Skipped once CENTER or CLEAR has switched mode back to normal this frame.
			if (MODE_SEARCH_LV_MAX == mode || MODE_SEARCH_LV_MIN == mode)
			{
				if (count > ImmediateEffectConfig.levelCap)
				{
					count = ImmediateEffectConfig.levelCap;
				}
			}
		}
		
		/// <summary>
		/// Runs the same forward scan as categoryNext over MASTER_JOBS, where job k sits at index
		/// k-1 as drawNormal reads it.
		/// </summary>
		private bool jobNext()
		{
			for (int i = warehouseSearchCondition.jobId; i < com.garnorex.ellicia.master.MasterData.MASTER_JOBS.Length; i++)
			{
				if (com.garnorex.ellicia.master.MasterData.MASTER_JOBS[i] != null)
				{
					warehouseSearchCondition.jobId = com.garnorex.ellicia.master.MasterData.MASTER_JOBS[i].id;
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Runs the same backward scan as categoryPrev; from unset it starts at the last job, and
		/// from the first job it returns false.
		/// </summary>
		private bool jobPrev()
		{
			int i = warehouseSearchCondition.jobId - 1;
			if (0 > i)
				i = com.garnorex.ellicia.master.MasterData.MASTER_JOBS.Length;
			for (int j = i - 1; j >= 0; j--)
			{
				if (com.garnorex.ellicia.master.MasterData.MASTER_JOBS[j] != null)
				{
					warehouseSearchCondition.jobId = com.garnorex.ellicia.master.MasterData.MASTER_JOBS[j].id;
					return true;
				}
			}
			return false;
		}
		
		private void controlSearchJob()
		{
			SmartphoneUIFlag.show(1);
			if (Key.isKeyPush(Key.CENTER))
			{
				mode = MODE_NORMAL;
			}
			else if (Key.isKeyPush(Key.CLEAR))
			{
				mode = MODE_NORMAL;
			}
			else if (Key.isKeyLongDown(Key.LEFT, Key.OPERATION_CYCLE) || Key.isKeyPush(Key.LEFT))
			{
				// Past either end, the job filter becomes unset.
				if (!jobPrev())
					warehouseSearchCondition.jobId = com.garnorex.ellicia.item.WarehouseSearchCondition.UNSETTING_ID;
			}
			else if (Key.isKeyLongDown(Key.RIGHT, Key.OPERATION_CYCLE) || Key.isKeyPush(Key.RIGHT))
			{
				if (!jobNext())
					warehouseSearchCondition.jobId = com.garnorex.ellicia.item.WarehouseSearchCondition.UNSETTING_ID;
			}
		}
		
		/// <summary>
		/// Steps forward through SORT_TYPE with wrap-around to the next non-null name, and has no
		/// unset state. With 4 entries and sortType 3, the first try is (3+0+1)%4 = 0. If every
		/// other entry is null, the last try is the current index itself.
		/// </summary>
		private void sortTypeNext()
		{
			for (int i = 0; i < com.garnorex.ellicia.item.WarehouseSearchCondition.SORT_TYPE.Length; i++)
			{
				int j = (warehouseSearchCondition.sortType + i + 1) % com.garnorex.ellicia.item.WarehouseSearchCondition.SORT_TYPE.Length;
				if (com.garnorex.ellicia.item.WarehouseSearchCondition.SORT_TYPE[j] != null)
				{
					warehouseSearchCondition.sortType = j;
					break;
				}
			}
		}
		
		/// <summary>
		/// Backward counterpart of sortTypeNext. Adding Length before the modulo keeps the index
		/// non-negative, so with 4 entries and sortType 0 the first try is (4+0-0-1)%4 = 3.
		/// </summary>
		private void sortTypePrev()
		{
			for (int i = 0; i < com.garnorex.ellicia.item.WarehouseSearchCondition.SORT_TYPE.Length; i++)
			{
				int j = (com.garnorex.ellicia.item.WarehouseSearchCondition.SORT_TYPE.Length + warehouseSearchCondition.sortType - i - 1) % com.garnorex.ellicia.item.WarehouseSearchCondition.SORT_TYPE.Length;
				if (com.garnorex.ellicia.item.WarehouseSearchCondition.SORT_TYPE[j] != null)
				{
					warehouseSearchCondition.sortType = j;
					break;
				}
			}
		}
		
		private void controlSearchSortType()
		{
			SmartphoneUIFlag.show(1);
			if (Key.isKeyPush(Key.CENTER))
			{
				mode = MODE_NORMAL;
			}
			else if (Key.isKeyPush(Key.CLEAR))
			{
				mode = MODE_NORMAL;
			}
			else if (Key.isKeyLongDown(Key.LEFT, Key.OPERATION_CYCLE) || Key.isKeyPush(Key.LEFT))
			{
				sortTypePrev();
			}
			else if (Key.isKeyLongDown(Key.RIGHT, Key.OPERATION_CYCLE) || Key.isKeyPush(Key.RIGHT))
			{
				sortTypeNext();
			}
		}

		
		/// <summary>
		/// Both cursors are hidden while the message box is up.
		/// </summary>
		private bool isDrawCursor()
		{
			if (mesInfo != null)
				return false;
			return true;
		}
		
		//-------------------------------------------------------------------------------------------------
		// 描画
		//-------------------------------------------------------------------------------------------------
		override public void  draw(com.tordetra.ui.Graphics g)
		{
			// The form is painted first, then the active editor's overlay, then any message box,
			// so the message covers everything else.
			drawNormal(g);
			
			if (MODE_SEARCH_CATEGORY == mode)
			{
				drawSearchCursor(g, SEARCH_CATEGORY);
			}
			else if (MODE_SEARCH_CATEGORY_SUB == mode)
			{
				drawSearchCursor(g, SEARCH_CATEGORY_SUB);
			}
			else if (MODE_SEARCH_LV_MAX == mode)
			{
				drawSearchLv(g);
			}
			else if (MODE_SEARCH_LV_MIN == mode)
			{
				drawSearchLv(g);
			}
			else if (MODE_SEARCH_JOB == mode)
			{
				drawSearchCursor(g, SEARCH_JOB);
			}
			else if (MODE_SEARCH_SORT_TYPE == mode)
			{
				drawSearchCursor(g, SEARCH_SORT_TYPE);
			}
			
			if (mesInfo != null)
			{
				drawMesInfo(g);
			}
		}
		
		private void  drawMesInfo(com.tordetra.ui.Graphics g)
		{
			com.garnorex.ellicia.ui.image.ImageParchment.drawParchment(g, 36, 124, 7, 3);
			g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
			for (int i = 0; i < mesInfo.Length; i++)
			{
				g.drawString(mesInfo[i], 48, 136 + 14 * i + com.tordetra.ui.Font.getDefaultFont().getAscent());
			}
			g.drawString("OK", 114, 175 + com.tordetra.ui.Font.getDefaultFont().getAscent());
			cursorIcon.nextImage();
			cursorIcon.drawMoveImage(g, 90, 155 + com.tordetra.ui.Font.getDefaultFont().getAscent());
		}
		
		/// <summary>
		/// Paints the header, the labels and one value box per drawPosition row. A row is drawn in
		/// grey (180) when its field does not apply, using the same category tests controlNormal
		/// uses to refuse CENTER.
		/// </summary>
		private void  drawNormal(com.tordetra.ui.Graphics g)
		{
			com.tordetra.ui.Font font = com.tordetra.ui.Font.getDefaultFont();
			Tools_common.drawMenuBack();
			com.garnorex.ellicia.ui.image.ImagePanel.drawPanel(
				g,
				0, 
				0, 
				240, 
				24, 
				com.garnorex.ellicia.ui.image.ImageUI.panelCornerL, 
				com.tordetra.ui.Graphics.getColorOfRGB(0x00, 0x00, 0x00));
			
			g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
			g.drawString("倉庫 検索条件設定", 69, 6 + font.getAscent());
			com.garnorex.ellicia.ui.image.ImageParchment.drawParchment(g, 12, 40, 9, 11);
			
			g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
			g.drawString("ｱｲﾃﾑ名", 60, 62 + font.getAscent());
			g.drawString("ｶﾃｺﾞﾘｰ", 60, 83 + font.getAscent());
			g.drawString("ｻﾌﾞｶﾃｺﾞﾘｰ", 42, 104 + font.getAscent());
			// The level label wording depends on whether the category is 1.
			if (1 == warehouseSearchCondition.categoryId)
			{
				g.drawString("装備ﾚﾍﾞﾙ", 28, 125 + font.getAscent());
			}
			else
			{
				g.drawString("使用ﾚﾍﾞﾙ", 28, 125 + font.getAscent());
			}
			g.drawString("装備可能職業", 24, 146 + font.getAscent());
			g.drawString("ｿｰﾄﾀｲﾌﾟ", 54, 167 + font.getAscent());
			g.drawLine(147, 131, 152, 131);
			
			String str;
			for (int i = 0; i < drawPosition.Length; i++)
			{
				g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(48, 28, 7));
				g.fillRect(drawPosition[i][0], drawPosition[i][1], drawPosition[i][2], 14);
				
				if (SEARCH_NAME_ITEM == i)
				{
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
					str = (warehouseSearchCondition.itemName == null) ?
						com.garnorex.ellicia.item.WarehouseSearchCondition.UNSETTING :
						warehouseSearchCondition.itemName;
				}
				else if (SEARCH_CATEGORY == i)
				{
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
					// A category id maps to the master entry at id - 1; 0 shows the unset text.
					str = (warehouseSearchCondition.categoryId == 0) ?
						com.garnorex.ellicia.item.WarehouseSearchCondition.UNSETTING :
						com.garnorex.ellicia.master.MasterData.MASTER_ITEM_CATEGORIES[warehouseSearchCondition.categoryId - 1].name;
				}
				else if (SEARCH_CATEGORY_SUB == i)
				{
					g.setColor((warehouseSearchCondition.categoryId == 0) ?
						com.tordetra.ui.Graphics.getColorOfRGB(180, 180, 180) :
						com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
					// The subcategory uses number - 1 inside the chosen category. The category
					// handlers clear the subcategory on every category change, so this index stays
					// within the current category's list.
					str = (warehouseSearchCondition.subCategoryId == 0) ?
						com.garnorex.ellicia.item.WarehouseSearchCondition.UNSETTING :
						com.garnorex.ellicia.master.MasterData.MASTER_ITEM_CATEGORIES[warehouseSearchCondition.categoryId - 1].subCategories[warehouseSearchCondition.subCategoryId - 1].name;
				}
				else if (SEARCH_LV_MIN == i)
				{
					g.setColor((1 == warehouseSearchCondition.categoryId || 2 == warehouseSearchCondition.categoryId) ?
						com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255) :
						com.tordetra.ui.Graphics.getColorOfRGB(180, 180, 180));
					str = (warehouseSearchCondition.minLv == 0) ?
						com.garnorex.ellicia.item.WarehouseSearchCondition.UNSETTING :
						"Lv" + warehouseSearchCondition.minLv;
				}
				else if (SEARCH_LV_MAX == i)
				{
					g.setColor((1 == warehouseSearchCondition.categoryId || 2 == warehouseSearchCondition.categoryId) ?
						com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255) :
						com.tordetra.ui.Graphics.getColorOfRGB(180, 180, 180));
					str = (warehouseSearchCondition.maxLv == 0) ?
						com.garnorex.ellicia.item.WarehouseSearchCondition.UNSETTING :
						"Lv" + warehouseSearchCondition.maxLv;
				}
				else if (SEARCH_JOB == i)
				{
					g.setColor((1 == warehouseSearchCondition.categoryId) ?
						com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255) :
						com.tordetra.ui.Graphics.getColorOfRGB(180, 180, 180));
					str = (warehouseSearchCondition.jobId == 0) ?
						com.garnorex.ellicia.item.WarehouseSearchCondition.UNSETTING :
						com.garnorex.ellicia.master.MasterData.MASTER_JOBS[warehouseSearchCondition.jobId - 1].name;
				}
				else if (SEARCH_SORT_TYPE == i)
				{
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
					// Sort type has no unset value and indexes SORT_TYPE directly.
					str = com.garnorex.ellicia.item.WarehouseSearchCondition.SORT_TYPE[warehouseSearchCondition.sortType];
				}
				else if (SEARCH_ENTER == i)
				{
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
					str = "確定";
				}
				else
				{
					str = null;
				}
				
				if (str != null)
				{
					g.setClip(drawPosition[i][0], drawPosition[i][1], drawPosition[i][2], 14);
					// Text narrower than the box width minus 2 pixels is centred; wider text
					// starts 1 pixel in and is cut by the clip. For the 110-wide name box and
					// 50-pixel text, x is 105 + (110 - 50) / 2 = 135.
					if (drawPosition[i][2] - 2 > font.getBBoxWidth(str))
					{
						g.drawString(str, drawPosition[i][0] + (drawPosition[i][2] - font.getBBoxWidth(str)) / 2, drawPosition[i][1] + 1 + font.getAscent());
					}
					else
					{
						g.drawString(str, drawPosition[i][0] + 1, drawPosition[i][1] + 1 + font.getAscent());
					}
					g.clearClip();
				}
			}
			
			// The quill marks the current row only in normal mode, 21 pixels left of and 12 above
			// its box; the list editors use the arrow cursor instead.
			if (isDrawCursor() && MODE_NORMAL == mode)
			{
				cursorIcon.nextImage();
				cursorIcon.drawMoveImage(
					g, 
					drawPosition[searchCursor.point][0] - 21, 
					drawPosition[searchCursor.point][1] - 12);
			}
		}
		
		/// <summary>
		/// Draws the arrow cursor on a row, centred at x + width/2 and 3 pixels below the box top.
		/// The last argument is half the width minus 13, so a 110-wide row gives centre 160 and 42.
		/// </summary>
		private void  drawSearchCursor(com.tordetra.ui.Graphics g, int search)
		{
			if (isDrawCursor())
			{
				arrowCursor.next();
				arrowCursor.draw(
					g, 
					(int) (drawPosition[search][0] + (double) drawPosition[search][2] / 2), 
					drawPosition[search][1] + 3, 
					(int) ((double) drawPosition[search][2] / 2 - 13));
			}
		}
		
		/// <summary>
		/// Popup for the level editor: a title that depends on which bound is edited and on
		/// category 1, the typed count right-aligned to x 156, a rule, and the level cap beneath as
		/// the upper limit.
		/// </summary>
		private void  drawSearchLv(com.tordetra.ui.Graphics g)
		{
			com.garnorex.ellicia.ui.image.ImagePanel.drawPanel(
				g, 
				80, 
				134, 
				80, 
				52, 
				com.garnorex.ellicia.ui.image.ImageUI.panelCornerS, 
				com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
			g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
			if (MODE_SEARCH_LV_MAX == mode)
			{
				if (1 == warehouseSearchCondition.categoryId)
				{
					g.drawString("最高装備ﾚﾍﾞﾙ", 84, 138 + com.tordetra.ui.Font.getDefaultFont().getAscent());
				}
				else
				{
					g.drawString("最高使用ﾚﾍﾞﾙ", 84, 138 + com.tordetra.ui.Font.getDefaultFont().getAscent());
				}
			}
			else if (MODE_SEARCH_LV_MIN == mode)
			{
				if (1 == warehouseSearchCondition.categoryId)
				{
					g.drawString("最低装備ﾚﾍﾞﾙ", 84, 138 + com.tordetra.ui.Font.getDefaultFont().getAscent());
				}
				else
				{
					g.drawString("最低使用ﾚﾍﾞﾙ", 84, 138 + com.tordetra.ui.Font.getDefaultFont().getAscent());
				}
			}
			g.drawString("最大", 84, 170 + com.tordetra.ui.Font.getDefaultFont().getAscent());
			String str = "Lv" + com.garnorex.ellicia.util.StringUtil.numFormat(count);
			g.drawString(str, 156 - com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(str), 155 + com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.drawLine(84, 168, 155, 168);
			str = "Lv" + com.garnorex.ellicia.util.StringUtil.numFormat(ImmediateEffectConfig.levelCap);
			g.drawString(str, 156 - com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(str), 170 + com.tordetra.ui.Font.getDefaultFont().getAscent());
		}
		
		// ソフトキーなど
		override public void  setSoftLabel(com.tordetra.ui.Canvas canvas)
		{
			// Soft key labels appear only in normal mode, the only mode whose handler reads the
			// soft keys: key 1 cancels and key 2 resets.
			if (MODE_NORMAL == mode)
			{
				canvas.setSoftLabel(1, "ｷｬﾝｾﾙ");
				canvas.setSoftLabel(2, "ﾘｾｯﾄ");
			}
			else
			{
				canvas.setSoftLabel(1, null);
				canvas.setSoftLabel(2, null);
			}
		}

		
		//-------------------------------------------------------------------------------------------------
		// Imeパネルイベント
		//-------------------------------------------------------------------------------------------------
		public void  IMEEvent(int type, String text)
		{
			// Only the IME-on event type is handled. The text has emoji removed and is converted
			// to half-width before the length test, so the 8-character limit counts the converted
			// characters.
			if (com.tordetra.ui.Canvas.JAVA_IME_ON == type)
			{
				text = Tools_common.deleteEmoji(text);
				text = Tools_common.convertZenkakuToHankaku(text);
				if (SEARCH_NAME_ITEM == searchCursor.point)
				{
					// Empty input clears the name filter; more than 8 characters shows the limit
					// message and keeps the old name.
					if (text.Length > 0)
					{
						if (text.Length <= 8)
						{
							warehouseSearchCondition.itemName = text;
						}
						else
						{
							mesInfo = INFO_OVER_NAME_ITEM;
						}
					}
					else
					{
						warehouseSearchCondition.itemName = null;
					}
				}
			}
		}
	}
}

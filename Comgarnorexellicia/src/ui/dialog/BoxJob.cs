/*
 * Builds and draws a titled, optionally subtitled table screen whose text comes from subclass
 * overrides. Create sizes a UiTableList from the column and line string arrays, lets SetTable
 * adjust it, then fills each row from SetContentStr. Draw renders the title, the subtitle panel
 * and the table, centring the subtitle and table on x 120.
 */
using System;
using com.garnorex.ellicia.framework;
using com.garnorex.ellicia.ui.image;
using com.tordetra.ui;

namespace com.garnorex.ellicia.ui.dialog
{
	public abstract class BoxJob
	{
		protected const int ALL = -1;

		/// <summary>
		/// Stays null until Create runs, and Draw skips the table while it is null.
		/// </summary>
		protected UiTableList uiTable;

		private const int CENTER_X = 120;

		private const int SUB_TITLE_WIDTH = 240;

		/// <summary>
		/// テーブルセット
		/// </summary>
		protected abstract void SetTable();

		/// <summary>
		/// テーブル項目セット
		/// </summary>
		protected abstract string[] SetContentStr(int Index);

		/// <summary>
		/// タイトル文字列
		/// </summary>
		protected abstract string TITLE_STR { get; }

		/// <summary>
		/// サブタイトル文字列
		/// </summary>
		protected abstract string SUB_TITLE_STR { get; }

		/// <summary>
		/// コラム文字列
		/// </summary>
		protected abstract string[] COLUMU_STR { get; }

		/// <summary>
		/// 列文字列
		/// </summary>
		protected abstract string[] LINE_STR { get; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public BoxJob()
		{
		}

		/// <summary>
		/// 初期化処理
		/// </summary>
		protected void Create()
		{
			int line = 0;
			int colum = 0;

			if (COLUMU_STR != null)
			{
				colum = COLUMU_STR.Length;
			}

			if (LINE_STR != null)
			{
				line = LINE_STR.Length;
			}

			// A null array counts as zero, so the table may end up with no rows or no columns.
			uiTable = new UiTableList(line, colum);
			uiTable.setBackgroundType(1);
			uiTable.setSelectableFlag(true);
			uiTable.setTextBox(true);
			// SetTable runs on the already configured table before any row is filled.
			SetTable();

			for (int i = 0; i < line; i++)
			{
				uiTable.setLineStrings(i, SetContentStr(i));
			}
		}

		/// <summary>
		/// サブタイトル描画
		/// </summary>
		protected void SubTitleDraw(int drawY, GameThread gt)
		{
			// Shifting right by one halves the width to centre the text, so a 100-pixel-wide
			// subtitle starts at x 70.
			gt.g.drawStringTop(SUB_TITLE_STR, CENTER_X - (Font.getDefaultFont().getBBoxWidth(SUB_TITLE_STR) >> 1), drawY);
		}

		/// <summary>
		/// 描画
		/// </summary>
		protected bool Draw(GameThread gt)
		{
			if (TITLE_STR != "" && TITLE_STR != null)
			{
				UiDrawer.drawSceneTitle(gt.g, TITLE_STR);
			}

			// With a subtitle, the panel spans y 32 to 52, its text starts at 36 and the table at
			// 60. Without one, the table starts at 32.
			int drawY = 32;

			if (SUB_TITLE_STR != "" && SUB_TITLE_STR != null)
			{
				ImagePanel.drawPanel(gt.g, 0, drawY, SUB_TITLE_WIDTH, 20, ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0));
				gt.g.setColor(Graphics.getColorOfRGB(255, 255, 255));
				drawY += 4;
				SubTitleDraw(drawY, gt);
				drawY += 24;
			}

			if (uiTable != null)
			{
				uiTable.draw(gt.g, CENTER_X - (uiTable.getTableWidth() >> 1), drawY);
			}

			return true;
		}
	}
}

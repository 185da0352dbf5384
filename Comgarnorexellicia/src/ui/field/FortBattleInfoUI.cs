/*
 * Draws a small translucent panel near the right edge of the field that shows, for each of two
 * fort battle teams, an icon and that team's destroyed crystal count. The count flashes in random
 * colours while the team's check says so. create must run first: it stores the FieldScene that
 * draw reads team data from and builds the panel and icon images, which dispose releases. PANEL_X
 * and PANEL_Y are static, so every instance shares the position set by the latest create.
 */
using com.tordetra.ui;
using com.garnorex.ellicia.framework.scene;

namespace com.garnorex.ellicia.ui.field
{
	/// <summary>
	/// 砦戦団結度表示クラス
	/// </summary>
	public class FortBattleInfoUI
	{
		/// <summary>
		/// 枠の横幅
		/// </summary>
		const int FRAME_WIDTH = 4;
		
		/// <summary>
		/// パネルの横幅
		/// </summary>
		private const int PANEL_WIDTH = 56;

		/// <summary>
		/// パネルの縦幅
		/// </summary>
		private const int PANEL_HEIGHT = 20;
		
		/// <summary>
		/// パネルのﾎﾟｼﾞｼｮﾝｸﾗｽ変数
		/// </summary>
		private static int PANEL_X, PANEL_Y;
		
		/// <summary>
		/// パネルのα値
		/// </summary>
		public const int PANEL_ALPHA = 80;

		/// <summary>
		/// パネルのイメージ
		/// </summary>
		private com.tordetra.ui.Image mImagePanel;

		/// <summary>
		/// 砦戦のアイコンのイメージ
		/// </summary>
		private com.tordetra.ui.Image mImageFortBattleIcon;
		
		/// <summary>
		/// フィールドシーンクラス
		/// </summary>
		private FieldScene fieldScene;
		
		/// <summary>
		/// 作成を行います。
		/// </summary>
		/// <param name="fs">フィールドシーン</param>
		public void create(FieldScene fs)
		{
			// クラス代入
			fieldScene = fs;
			
			// パネル作成
			mImagePanel = ui.image.ImagePanel.create(PANEL_WIDTH, PANEL_HEIGHT, ui.image.ImageUI.panelCornerS,
			                                         tordetra.ui.Graphics.getColorOfRGB(0, 0, 0, PANEL_ALPHA));
			
			// パネルﾎﾟｼﾞｼｮﾝの設定
			PANEL_X = GLView1.coordinateSystemDocomo.mWidth - GLView1.coordinateSystemDocomo.mOffsetX - 62 - PANEL_WIDTH + GLView1.mOffsetRightDocomo;
			// X is the screen width minus its offset, minus a 62-pixel margin and the panel width,
			// plus the right offset; with width 240 and zero offsets, 240 - 62 - 56 = 122.
			PANEL_Y = 42;
			
			// 砦戦のアイコン作成
			mImageFortBattleIcon = media.ImageManager.createImage("smartphone_fortbattle/fortbattle_icon.png");
		}

		/// <summary>
		/// 描画を行います。
		/// </summary>
		/// <param name="g">Graphicsｸﾗｽ</param>
		public void draw(Graphics g)
		{
			// 画像が読み込まれていなければﾘﾀｰﾝ
			if (mImageFortBattleIcon == null)
			{
				// Nothing is drawn, not even the panel, while the icon is null, as happens before
				// create or after dispose.
				return;
			}
			
			// ﾊﾟﾈﾙ描画
			g.drawImage(mImagePanel, PANEL_X, PANEL_Y);
			
			// ｶｰｿﾙ
			UiCursor cursor = new UiCursor(PANEL_X + 4, PANEL_Y + 4, 48, 12);
			
			// ﾁｰﾑ数分行う
			for (int team = 0; team < 2; team++)
			{
				// 先頭座標の取得
				int posHead;
				// Team 0 starts at the cursor's left edge and team 1 starts 26 pixels to its
				// right, inside the 48-pixel area. The icon is drawn at 8 by 12 from the sheet's
				// 16 by 24 cell at x = team * 24.
				if (team == 0)
				{
					posHead = 0;
				}
				else
				{
					posHead = 26;
				}
				
				// 砦戦ｱｲｺﾝの描画
				g.drawScaledImage(mImageFortBattleIcon, cursor.getX() + posHead, cursor.getY(), 8, 12, team * 24, 0, 16, 24);
				
				// ｶｰｿﾙを右に移動
				cursor.moveToLinePos(posHead + 8);
				
				// 破壊ｸﾘｽﾀﾙ数の設定
				if (fieldScene.fieldFortBattle.teamInfo[team].checkFlashingCrystalNumber())
				{
					// 点滅色の描画
					cursor.setColor(Graphics.getColorOfRGB(
					 	GameThread.random.nextInt(256), GameThread.random.nextInt(256), GameThread.random.nextInt(256)));
				}
				else
				{
					// 通常色の描画
					cursor.setColor(Graphics.getColorOfRGB(255, 255, 255));
				}
				
				// 破壊されたｸﾘｽﾀﾙ数の描画
				cursor.drawStringTop(g, "" + fieldScene.fieldFortBattle.teamInfo[team].getDestroyedCrystal(), true);
				
				// ｶｰｿﾙを上に移動
				cursor.moveToOtherLine(-1);
			}
			
			// ｶｰｿﾙを左下に移動
			cursor.moveToOtherLine(1);
		}
		
		/// <summary>
		/// 破棄を行います。
		/// </summary>
		public void dispose()
		{
			// パネル
			if (mImagePanel != null)
			{
				// Nulling each field after release keeps a second dispose from releasing it again,
				// and the null icon makes draw return early.
				mImagePanel.dispose();
				mImagePanel = null;
			}
			
			// 砦戦アイコン
			if (mImageFortBattleIcon != null)
			{
				mImageFortBattleIcon.dispose();
				mImageFortBattleIcon = null;
			}
		}
	}
}

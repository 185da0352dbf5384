/*
 * Lays out and draws a menu table of BaseMenuTableLineField rows. Calls must go Init, then Update,
 * then Draw. Init runs each row's Init. Update sums the rows into the static table size that Draw
 * and TableWidth read. Draw paints the background, then lets each row draw itself at the shared
 * static cursor, which each row advances.
 */
using System;
using com.tordetra.ui;
namespace com.garnorex.ellicia {
	namespace ui {
		
		public class MenuManager
		{
			public enum BACKGROUND_TYPE
			{
				NORMAL,
				PARCHMENT,
				FRAME
			}
			
			public const int FRAME_SIZE = 16;
			/// <summary>
			/// Static, so it is shared by every MenuManager and holds the last Update's result.
			/// </summary>
			private static FieldSize sm_TableSize;
			
			
			private BACKGROUND_TYPE BackgroundType;
			private BaseMenuTableLineField[] exeLines;
			
			/// <summary>背景の描画方法をenumで指定させる</summary>
			public MenuManager(BACKGROUND_TYPE val)
			{
				BackgroundType = val;
			}
			
			/// <summary>各行を定義する</summary>
			public void  Init(BaseMenuTableLineField[] Lines)
			{
				exeLines = Lines;
				// Reset before the rows' Init so that a label width left from an earlier menu is
				// not reused.
				BaseMenuTableLineField.sm_MaxLabelWidth = 0;
				foreach (BaseMenuTableLineField line in exeLines)
				{
					line.Init();
				}
			}
			
			/// <summary>全行の更新と、
			/// 必要なデータを保存しておく
			/// </summary>
			public void  Update()
			{
				sm_TableSize = new FieldSize();
				FieldSize LineSize;
				// Width is the widest row and height is the sum of all rows.
				foreach (BaseMenuTableLineField line in exeLines)
				{
					LineSize = line.Update();
					if (sm_TableSize.m_Width < LineSize.m_Width)
						sm_TableSize.m_Width = LineSize.m_Width;
					sm_TableSize.m_Height += LineSize.m_Height;
				}
				// Example: rows of 100x24 and 80x24 with a label column of 40 give a width of
				// 100+40+32=172 and a height of 48+32=80.
				if (BaseMenuTableLineField.sm_MaxLabelWidth > 0)
					sm_TableSize.m_Width += BaseMenuTableLineField.sm_MaxLabelWidth;
				sm_TableSize.m_Width += FRAME_SIZE * 2;
				sm_TableSize.m_Height += FRAME_SIZE * 2;
			}
			
			/// <summary>全行の描画を行う
			/// 各行は(x + width(pixel指定)、ｙ + 改行＋子要素)を返す
			/// </summary>
			/// <param name="g">Graphics g</param>
			/// <param name="x">描画X位置</param>
			/// <param name="y">描画Y位置</param>
			public void  Draw(Graphics g, int x, int y = 32)
			{
				// 枠表示 - 親が描画 この高さを先に取って描画 サイズを固定するのはだめです!
				DrawBackGround(g, x, y);
				
				// 要素
				BaseMenuTableLineField.sm_Xpos = x + FRAME_SIZE;
				BaseMenuTableLineField.sm_Ypos = y + FRAME_SIZE;
				// Rows start to the right of the label column.
				if (BaseMenuTableLineField.sm_MaxLabelWidth > 0)
					BaseMenuTableLineField.sm_Xpos += BaseMenuTableLineField.sm_MaxLabelWidth;
				
				foreach (BaseMenuTableLineField line in exeLines)
				{
					line.Draw(g);
				}
			}
			
			public BaseMenuTableLineField GetField(int Index)
			{
				if (Index >= exeLines.Length || Index < 0)
					return null;
				return exeLines[Index];
			}
			
			public static int TableWidth
			{
				get
				{
					return sm_TableSize.m_Width;
				}
				
			}
			private void  DrawBackGround(Graphics g, int PosX, int PosY)
			{
				switch (BackgroundType)
				{
					
					case MenuManager.BACKGROUND_TYPE.NORMAL: 
						g.setColor(Graphics.getColorOfRGB(0, 0, 255));
						g.fillRect(PosX, PosY, sm_TableSize.m_Width, sm_TableSize.m_Height);
						break;
					
					case MenuManager.BACKGROUND_TYPE.PARCHMENT: 
						// Rounds the height to the nearest 24-pixel unit, with ties going down: 80
						// gives 3, 84 (3.5) gives 3 and 86 gives 4. The width is truncated
						// instead.
						int Height = sm_TableSize.m_Height / 24;
						if ((sm_TableSize.m_Height / 24f) - Height > 0.5f)
							Height++;
						
						image.ImageParchment.drawParchment(g, PosX, PosY, sm_TableSize.m_Width / 24, Height);
						break;
					
					case MenuManager.BACKGROUND_TYPE.FRAME: 
						image.ImagePanel.drawPanel(g, PosX, PosY, sm_TableSize.m_Width, sm_TableSize.m_Height, image.ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0));
						break;
					}
            }

        }

    }
}

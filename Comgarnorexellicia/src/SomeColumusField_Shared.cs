/*
 * Same multi-column row as SomeColumusField, but the column widths and column count are static and
 * shared by every instance, so columns line up across all rows of this type. Each constructor
 * clears the shared widths, so every row must be built before any row's Init. The first Init then
 * allocates the array and each later Init widens it. Set_MaxWidth is static and works on the
 * shared widths.
 */
using System;
using com.tordetra.ui;

namespace com.garnorex.ellicia {
	namespace ui {
		
		public class SomeColumusField_Shared:BaseMenuTableLineField
		{
			public int m_GetNumber;
			public System.String[] text;
			public DRAW_TYPE_MASK[] m_DrawType;
			/// <summary>
			/// Only grows and is never reset, so the shared array is sized for the widest row
			/// constructed so far.
			/// </summary>
			private static int sm_ColumuNum;
			
			private static int[] sm_MaxWidth;
			private int[] m_FieldLinePosX;
			
			public SomeColumusField_Shared(System.String[] str)
			{
				text = str;
				// Discards widths gathered by earlier Init calls from any row.
				sm_MaxWidth = null;
				if (sm_ColumuNum < str.Length)
				{
					sm_ColumuNum = str.Length;
				}
				
				m_DrawType = new DRAW_TYPE_MASK[str.Length];
				m_FieldLinePosX = new int[str.Length];
				for (int i = 0; i < m_DrawType.Length; i++)
				{
					m_DrawType[i] = DRAW_TYPE_MASK.NORMAL;
				}
			}
			
			public override void  Draw(Graphics g)
			{
				DrawLabel(g);
				if (text != null)
				{
					//特注処理用にクラス変数に入れる
					base.SaveFieldLinePos(BaseMenuTableLineField.sm_Xpos, BaseMenuTableLineField.sm_Ypos);
					
					int offset = 0;
					for (int index = 0; index < text.Length; index++)
					{
						if ((m_DrawType[index] & DRAW_TYPE_MASK.FILL) == DRAW_TYPE_MASK.FILL)
						{
							Fill(g, BaseMenuTableLineField.sm_Xpos + offset, BaseMenuTableLineField.sm_Ypos, sm_MaxWidth[index], getPixcelHeight());
							g.setColor(this.textColor);
						}
						else
						{
							g.setColor(m_NonFill_TextColor);
						}
						DrawString(g, m_DrawType[index], text[index], sm_MaxWidth[index], BaseMenuTableLineField.sm_Xpos + offset, BaseMenuTableLineField.sm_Ypos);
						
						SaveFieldLinePos(BaseMenuTableLineField.sm_Xpos + offset, index);
						
						offset += sm_MaxWidth[index] + 8;
					}
					BaseMenuTableLineField.sm_Ypos += getPixcelHeight() + 8;
				}
			}
			
			public override FieldSize Update()
			{
				FieldSize FieldSize = new FieldSize();
				if (text != null)
				{
					for (int i = 0; i < text.Length; i++)
					{
						// Sums the shared widths, so every row of this type reports the same
						// column total plus its own label.
						FieldSize.m_Width += sm_MaxWidth[i] + 8;
					}
				}
				FieldSize.m_Height += getPixcelHeight() + 8;
				if (m_Label != null)
					FieldSize.m_Width += BaseMenuTableLineField.getPixcelLength(m_Label);
				return FieldSize;
			}
			public override void  Init()
			{
				isMax_LabelWidth();
				
				if (sm_MaxWidth == null)
				{
					// Allocated once per construction batch with the largest column count; a row
					// with fewer columns uses the leading entries.
					sm_MaxWidth = new int[sm_ColumuNum];
				}
				for (int i = 0; i < text.Length; i++)
				{
					int Width = BaseMenuTableLineField.getPixcelLength(text[i]);
					if (sm_MaxWidth[i] < Width)
						sm_MaxWidth[i] = Width;
				}
				
				m_BackEnable = true;
			}
			
			public static void  Set_MaxWidth(System.String str, int ColumuIndex)
			{
				// Ignored before the first Init or for an out-of-range column.
				if (sm_MaxWidth == null || ColumuIndex >= sm_MaxWidth.Length)
					return ;
				int Width = BaseMenuTableLineField.getPixcelLength(str);
				if (sm_MaxWidth[ColumuIndex] < Width)
					sm_MaxWidth[ColumuIndex] = Width;
			}
			
			/// <summary>スライド式のメニューかどうか判定するために、フィールド座標を判定する</summary>
			public override int[] GetFieldPos()
			{
				int[] pos = base.GetFieldPos();
				//とってきている番号のｘ座標を返す
				pos[0] = m_FieldLinePosX[m_GetNumber];
				return pos;
			}
			public override int GetColumuNum()
			{
				//１行のカラム数を返す
				return text.Length;
			}
			private void  SaveFieldLinePos(int x, int index)
			{
				m_FieldLinePosX[index] = x;
			}
		}
	}
}

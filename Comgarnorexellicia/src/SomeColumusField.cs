/*
 * A menu row of several text columns, each as wide as its widest text. Init must run before Update
 * or Draw, since it creates the width array; Set_MaxWidth can then widen a column. Draw lays the
 * columns out left to right from the shared cursor with 8-pixel gaps, records each column's x for
 * GetFieldPos and moves the cursor down one row.
 */
using System;
using com.tordetra.ui;

namespace com.garnorex.ellicia {
	namespace ui {
		
		public class SomeColumusField:BaseMenuTableLineField
		{
			/// <summary>
			/// Column whose saved x GetFieldPos reports; it must be below the column count.
			/// </summary>
			public int m_GetNumber;
			public System.String[] text;
			public DRAW_TYPE_MASK[] m_DrawType;
			private int m_ColumuNum;
			
			private int[] m_MaxWidth;
			private int[] m_FieldLinePosX;
			
			public SomeColumusField(System.String[] str)
			{
				text = str;
				m_MaxWidth = null;
				m_ColumuNum = 0;
				if (m_ColumuNum < str.Length)
				{
					m_ColumuNum = str.Length;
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
						// Columns with the FILL bit get a background and textColor; others use
						// m_NonFill_TextColor.
						if ((m_DrawType[index] & DRAW_TYPE_MASK.FILL) == DRAW_TYPE_MASK.FILL)
						{
							Fill(g, BaseMenuTableLineField.sm_Xpos + offset, BaseMenuTableLineField.sm_Ypos, m_MaxWidth[index], getPixcelHeight());
							g.setColor(textColor);
						}
						else
						{
							g.setColor(m_NonFill_TextColor);
						}
						DrawString(g, m_DrawType[index], text[index], m_MaxWidth[index], BaseMenuTableLineField.sm_Xpos + offset, BaseMenuTableLineField.sm_Ypos);
						
						SaveFieldLinePos(BaseMenuTableLineField.sm_Xpos + offset, index);
						
						offset += m_MaxWidth[index] + 8;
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
						// Example: widths of 40 and 60 give 48 + 68 = 116 before the label is
						// added.
						FieldSize.m_Width += m_MaxWidth[i] + 8;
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
				
				// The array is kept across repeated Init calls, so widths only grow, including any
				// set by Set_MaxWidth.
				if (m_MaxWidth == null)
				{
					m_MaxWidth = new int[m_ColumuNum];
				}
				for (int i = 0; i < text.Length; i++)
				{
					int Width = BaseMenuTableLineField.getPixcelLength(text[i]);
					if (m_MaxWidth[i] < Width)
						m_MaxWidth[i] = Width;
				}
				
				m_BackEnable = true;
			}
			
			public void  Set_MaxWidth(System.String str, int ColumuIndex)
			{
				// Ignored before Init or for an out-of-range column. It only ever widens: a
				// 50-pixel string turns 40 into 50, but never 60 into 50.
				if (m_MaxWidth == null || ColumuIndex >= m_MaxWidth.Length)
					return ;
				int Width = BaseMenuTableLineField.getPixcelLength(str);
				if (m_MaxWidth[ColumuIndex] < Width)
					m_MaxWidth[ColumuIndex] = Width;
			}
			
			public override int GetColumuNum()
			{
				return text.Length;
			}
			/// <summary>スライド式のメニューかどうか判定するために、フィールド座標を判定する</summary>
			public override int[] GetFieldPos()
			{
				int[] pos = base.GetFieldPos();
				//とってきている番号のｘ座標を返す
				pos[0] = m_FieldLinePosX[m_GetNumber];
				return pos;
			}
			private void  SaveFieldLinePos(int x, int index)
			{
				m_FieldLinePosX[index] = x;
			}
		}
	}
}

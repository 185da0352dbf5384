/*
 * A mutable pixel width and height pair that menu rows return from Update and that MenuManager
 * sums into the table size.
 */
namespace com.garnorex.ellicia {
	namespace ui {
		
		public class FieldSize
		{
			public int m_Width;
			public int m_Height;
			
			/// <summary>このクラス自体の宣言</summary>
			public FieldSize() : this(0, 0)
			{
			}
			/// <summary>このクラス自体の宣言 (幅、高さ)をセットで宣言する</summary>
			/// <param name="width">表示する幅</param>
			/// <param name="height">表示する高さ</param>
			public FieldSize(int width, int height)
			{
				m_Width = width;
				m_Height = height;
			}
		}
	}
}

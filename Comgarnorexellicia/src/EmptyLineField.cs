/*
 * A blank menu row: drawing it only moves the shared row cursor down by the row height plus the
 * 8-pixel gap.
 */
using com.tordetra.ui;
namespace com.garnorex.ellicia {
	namespace ui {
		
		public class EmptyLineField:BaseMenuTableLineField
		{
			public override void  Draw(Graphics g)
			{
				BaseMenuTableLineField.sm_Ypos += getPixcelHeight() + 8;
			}
			public override void  Init()
			{
			}
			public override FieldSize Update()
			{
				return base.Update();
			}
			public EmptyLineField() : base()
			{

            }
        }
	}
}

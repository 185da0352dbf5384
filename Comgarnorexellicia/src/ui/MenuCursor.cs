/*
 * Keeps a selected index point among menuListNum entries. up and down clamp at the ends, while
 * upLoop and downLoop wrap around. checkView moves the window start viewPoint so that viewNum rows
 * contain point. For example, with viewNum 5, 10 entries and point 6, viewPoint becomes 2.
 */
namespace com.garnorex.ellicia.ui
{
	public class MenuCursor
	{
		public MenuCursor()
		{
			point = 0;
			menuListNum = 0;
		}
		public void upLoop()
		{
			point--;
			if (0 > point)
			{
				point = menuListNum - 1;
			}
		}
		public void up()
		{
			point--;
			if (0 > point)
			{
				point = 0;
			}
		}
		public void downLoop()
		{
			point++;
			if (menuListNum <= point)
			{
				point = 0;
			}
		}
		public void down()
		{
			point++;
			if (menuListNum <= point)
			{
				point = menuListNum - 1;
			}
		}
		public void checkView()
		{
			if (viewNum >= menuListNum)
			{
				viewPoint = 0;
				return;
			}
			if (viewPoint > point)
			{
				viewPoint = point;
			}
			else if (viewPoint <= point - viewNum)
			{
				viewPoint = point - viewNum + 1;
			}
			if (viewPoint < 0)
			{
				viewPoint = 0;
				return;
			}
			if (viewPoint + viewNum > menuListNum)
			{
				viewPoint = menuListNum - viewNum;
			}
		}
		public bool isViewOver()
		{
			return viewNum < menuListNum;
		}
		public int point;
		public int menuListNum;
		public int viewPoint;
		public int viewNum;
	}
}

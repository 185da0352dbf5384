/*
 * Debug overlay job that, while the static isDraw flag is set, forces a garbage collection and
 * draws the free, largest contiguous and total memory of each MemoryManager partition as stacked
 * text blocks.
 */
using com.tordetra.ui;
using com.tordetra.ui.graphics3d;
using com.tordetra.lang;

namespace com.garnorex.ellicia.framework.job
{
	public class MemoryCheck : Job
	{
		/** ジョブの名前 */
		public string errorName()
		{
			return "MemoryCheck";
		}

		/// <summary>
		/// Draws the name over a half-transparent white box, then one 12-pixel row per array entry
		/// in whole kilobytes, truncated, so 1500 bytes shows as 1KB.
		/// </summary>
		private static void draw(Graphics g, int y, string name, long[] memory)
		{
			g.setColor(colorRect);
			g.fillRect(4, y, Font.getDefaultFont().getBBoxWidth(name), 12);
			g.setColor(colorString);
			g.drawString(name, 4, y + Font.getDefaultFont().getAscent());
			y += 12;
			string str = null;
			for (int i = 0; i < memory.Length; i++)
			{
				str = "[" + i.ToString() + "]:" + (memory[i] / 1024).ToString() + "KB";
				g.setColor(colorRect);
				g.fillRect(4, y + 12 * i, Font.getDefaultFont().getBBoxWidth(str), 12);
				g.setColor(colorString);
				g.drawString(str, 4, y + 12 * i + Font.getDefaultFont().getAscent());
			}
		}

		public static void draw(Graphics g)
		{
			Tools_common.SystemGCCollect();
			int num = MemoryManager.getMemoryManager().getNumPartitions();
			int y = 4;
			draw(g, y, "空きメモリ容量", MemoryManager.getMemoryManager().freeMemory());
			// The spacing allows a header row plus one row per partition, plus a 2-pixel gap: with
			// 2 partitions, y advances by 38.
			y += (1 + num) * 12 + 2;
			draw(g, y, "最大連続空きメモリ容量", MemoryManager.getMemoryManager().maxContiguousMemory());
			y += (1 + num) * 12 + 2;
			draw(g, y, "全メモリ容量", MemoryManager.getMemoryManager().totalMemory());
		}

		public bool onExecute(GameThread gt)
		{
			if (isDraw)
			{
				draw(gt.g);
			}
			return true;
		}

		public MemoryCheck(){
		}

		public static bool isDraw = false;

		private static int colorRect = Graphics.getColorOfRGB(255, 255, 255, 128);
		private static int colorString = Graphics.getColorOfRGB(0, 64, 255);
	}
}

/*
 * Job that frees cached resources one per turn, asking the reference containers in a fixed order
 * and pausing for a few runs after each success.
 */
using com.garnorex.ellicia.media.reference;

namespace com.garnorex.ellicia.framework.job
{
	public class ClearResource : Job
	{
		private int frame;

		public string errorName()
		{
			return "ClearResource";
		}

		public ClearResource()
		{
			frame = 0;
		}

		public bool onExecute(GameThread gt)
		{
			// Only the first container that frees something counts per turn; a texture release
			// sets frame to 5, so the next five runs only count down before checking again.
			if (0 >= frame)
			{//スクリプト用テクスチャが優先

				//解放対象のリソースがなくなったら処理を終了
				if (RefBaseContainer.texture.clearOne())
				{
					frame = 5;
				}
				else if (RefBaseContainer.figure.clearOne())
				{
					frame = 2;
				}
				else if (RefBaseContainer.mbac.clearOne())
				{
					frame = 2;
				}
				else if (RefBaseContainer.at.clearOne())
				{
					frame = 5;
				}
				else if (RefBaseContainer.mt.clearOne())
				{
					frame = 2;
				}
				else if (RefBaseContainer.bgm.clearOne())
				{
					frame = 3;
				}
				else if (RefBaseContainer.se.clearOne())
				{
					frame = 3;
				}
				else if (RefBaseContainer.script.clearOne())
				{//スクリプト用テクスチャが後
					frame = 2;
				}
			}
			else
			{
				frame--;
			}
			return true;
		}
	}
}

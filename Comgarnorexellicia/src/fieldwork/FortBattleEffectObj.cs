/*
 * Describes one queued fort-battle banner: an image file name plus an optional sound number.
 * Passing -1, the default, leaves soundFlag false, so no sound plays.
 */
namespace com.garnorex.ellicia.fieldwork
{
	public class FortBattleEffectObj
	{
		public FortBattleEffectObj(string _fileName, int _se = -1)
		{
			this.fileName = _fileName;
			if (_se != -1)
			{
				this.setSound(_se);
			}
		}

		public void setSound(int _se)
		{
			this.se = _se;
			this.soundFlag = true;
		}

		public bool getSoundFlag()
		{
			return this.soundFlag;
		}

		public int getSoundNum()
		{
			return this.se;
		}

		public string getFileName()
		{
			return this.fileName;
		}

		private string fileName;

		private bool soundFlag;

		private int se;
	}
}

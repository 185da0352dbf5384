namespace com.tordetra.ui {
	/// <summary>
	/// Palette entries are accepted and ignored.
	/// </summary>
	public class Palette {
		public void setEntry (int i, int color) {}
	}
}

/*-- End of File --*/

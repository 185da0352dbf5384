namespace com.garnorex.ellicia
{
	/// <summary>
	/// Values shared between the Android input side and the game canvas.
	/// </summary>
	public class Consts
	{
		/// <summary>
		/// IME event type sent to GameCanvas.processIMEEvent when the keyboard returns its text.
		/// </summary>
		public const int CANVAS_IME_RETURN = com.tordetra.ui.Canvas.IME_COMMITTED;
	}
}

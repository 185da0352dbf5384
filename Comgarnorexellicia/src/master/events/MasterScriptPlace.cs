using java.io;

namespace com.garnorex.ellicia.master.events
{
	/// <summary>
	/// A place that starts a script. Read order after the MasterEventPlace fields: fileName (UTF).
	/// </summary>
	public class MasterScriptPlace : MasterEventPlace
	{
		protected override void read(DataInputStream dis)
		{
			base.read(dis);
			fileName = dis.readUTF();
		}

		public string fileName;
	}
}

namespace com.garnorex.ellicia.data
{
	/// <summary>
	/// File endings: JAR_EXTENSION is appended to a field's systemPath when its package is fetched
	/// from the resource server; SD_FIELD_FILE and SD_DESIGN_FILE are appended to a field's
	/// systemPath and to a design resource id when they are saved on the SD card, and are searched
	/// for in the folder's file paths, so neither may contain the other.
	/// </summary>
	public class Extension
	{
		public const string JAR_EXTENSION = ".jar";
		public const string SD_FIELD_FILE = ".fld";
		public const string SD_DESIGN_FILE = ".dsn";
	}
}

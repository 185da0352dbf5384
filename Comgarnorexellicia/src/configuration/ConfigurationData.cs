/*
 * Defines plain data nodes for a settings menu tree. A node is a menu, a single parameter or a
 * parameter set, and each constructor tags dataType so code can branch on the kind. A menu links
 * back to its parent through prev.
 */
namespace com.garnorex.ellicia.configuration {	
	using System;

	public class ConfigurationData {
		/// <summary>
		/// The base constructor leaves dataType at 0, so a plain ConfigurationData reads as
		/// DATA_PARAMETER.
		/// </summary>
		public Int32 dataType;
		public String name;
	
		public ConfigurationData() {
		}
	
		public static Int32 DATA_PARAMETER = 0;		//パラメータ
		public static Int32 DATA_MENU = 1;			//メニュー
		public static Int32 DATA_SET = 2;			//パラメータセット
	}
	
	public class ConfigurationMenu : ConfigurationData {
		public ConfigurationData[] menus;
		public ConfigurationMenu prev;
		public Int32 cursorPoint;
	
		public ConfigurationMenu(String name, ConfigurationMenu prevMenu) {
			dataType = ConfigurationData.DATA_MENU;
			this.name = name;
			// The child list is null until a caller assigns it, and the cursor starts on the first
			// entry.
			menus = null;
			prev = prevMenu;
			
			cursorPoint = 0;
		}
	}
	
	public class ConfigurationParameter : ConfigurationData {
		public Int32 id;
		public Int32 value;
	
	  	public ConfigurationParameter(String name, Int32 id, Int32 defaultValue) {
	   		dataType = ConfigurationData.DATA_PARAMETER;
			this.name = name;
			this.id = id;
			value = defaultValue;
		}
	}
	
	public class ConfigurationSet : ConfigurationData {
		public ConfigurationParameter[] setParameters;
		
		public ConfigurationSet(string name, ConfigurationParameter[] parameters)
		{
			dataType = ConfigurationData.DATA_SET;
			this.name = name;
			// The array is stored by reference, so later changes the caller makes to it show
			// through here.
			setParameters = parameters;
		}
	}
}

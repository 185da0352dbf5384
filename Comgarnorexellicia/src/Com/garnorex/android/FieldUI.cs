/*
 * Declares FieldUI, an empty class with only a parameterless constructor and no fields or
 * behavior.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;		// ApplicationInfo
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using com.garnorex.ellicia;
using com.garnorex.ellicia.config;

namespace com.garnorex.android
{
	public class FieldUI
	{
		//--------
		public FieldUI ()
		{
		}
	}
}

/*
 * Exposes static authentication hooks that do nothing here; checkAuthenticateFinish always returns
 * true, so callers waiting on it continue straight away.
 */
using Android.Content;

namespace com.garnorex.ellicia
{
    public abstract class MyGarnorexAuthDelegate
    {
        public static void init()
        {
        }

        public static void openLoginMenu()
        {
        }

        public static void startAuthenticate()
        {
        }

        public static bool checkAuthenticateFinish()
        {
            return true;
        }
   }
}

/*
 * When the shared login flag kept by FieldPlayerLoginStatus is false, shows a time-out error and
 * reserves the logout scene on the game thread.
 */
namespace com.garnorex.ellicia.framework.job.field
{

    using com.garnorex.ellicia.network.protocol.push.field;
    using com.garnorex.ellicia.util;

    public class PlayerLoginStatus : Job
    {
        public virtual string errorName()
        {
            return "PlayerLoginStatus";
        }


        public virtual bool onExecute(GameThread gt)
        {
            if (!FieldPlayerLoginStatus.isLogin)
            {
                DialogUtil.showError("TIME OUT", "ﾀｲﾑｱｳﾄしました。");
                Ellicia.gameThread.reserveScene = new com.garnorex.ellicia.framework.scene.LogOutScene();
            }
            // Returns true in both cases, so the check repeats on every run, even after a
            // time-out.
            return true;
        }
    }
}

/*
 * A job executed with the game thread that reports an error name.
 */
namespace com.garnorex.ellicia.framework.job
{
    public interface Job
    {
        bool onExecute(GameThread gt);
        string errorName();
    }
}

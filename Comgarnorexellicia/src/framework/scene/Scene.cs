/*
 * Scene lifecycle: create, execute with the game thread, pause, field disposal, dispose.
 */
namespace com.garnorex.ellicia.framework.scene
{
    public interface Scene
    {
        void onCreate();
        void onDispose();
        void onExecute(GameThread gt);
        void disposeField();
        void onPause();
    }
}

namespace com.garnorex.ellicia.ui.menu.@field
{
    /// <summary>
    /// PC-keyboard key names that two field menus read through Key; each is the phone key it stands
    /// for. VK_CLEAR and VK_COMMAND are the left and right keys there ("<" and ">" on a row, page up
    /// and page down in a list).
    /// </summary>
    public abstract class KeyEvent
    {
        public const int VK_ENTER = com.tordetra.ui.Display.KEY_SELECT;
        public const int VK_ESC = com.tordetra.ui.Display.KEY_CLEAR;
        public const int VK_UP = com.tordetra.ui.Display.KEY_UP;
        public const int VK_DOWN = com.tordetra.ui.Display.KEY_DOWN;
        public const int VK_CLEAR = com.tordetra.ui.Display.KEY_LEFT;
        public const int VK_COMMAND = com.tordetra.ui.Display.KEY_RIGHT;
    }
}

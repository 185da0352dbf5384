/*
 * Reads a count and that many room id strings from the stream. If a room list dialog has been
 * registered, it starts the game for the last id read. Read errors are not caught here and reach
 * the caller.
 */
using com.garnorex.ellicia.ui.dialog.field;
using java.io;


namespace com.garnorex.ellicia.network.protocol.set
{
    public abstract class FortBattleWaitingReady
    {
        private static FieldFortBattleRoomListDialog roomListDialog;

        public static bool parse(DataInputStream dis)
        {
            int num = dis.readInt();
            string text = null;
            for (int i = 0; i < num; i++)
            {
                text = dis.readUTF();
                Tools.trace("ready to start FortBattle");
                Tools.trace("roomIdStr=" + text);
            }
            // Example: a count of 3 with ids A, B, C calls gameStart("C"). A count of 0 or below
            // reads nothing and calls nothing, and parse still returns true.
            if (num >= 1 && FortBattleWaitingReady.roomListDialog != null && text != null)
            {
                FortBattleWaitingReady.roomListDialog.gameStart(text);
            }
            return true;
        }

        public static void setFortBattleRoomListDialog(FieldFortBattleRoomListDialog _dialog)
        {
            FortBattleWaitingReady.roomListDialog = _dialog;
        }
    }
}

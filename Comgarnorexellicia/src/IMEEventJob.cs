/*
 * Receives input-method events; the constant aliases the canvas's committed-input event type.
 */
namespace com.garnorex.ellicia
{
    public interface IMEEventJob
    {
        // 種類毎にメソッドの引数は変更になります.  IMEは入力文字列を返します
        void IMEEvent(int type, string text);

        const int IMEEND_INPUT = com.tordetra.ui.Canvas.IME_COMMITTED;
    }

}

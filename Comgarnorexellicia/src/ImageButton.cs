/*
 * A touch button drawn as an image icon. Either detection method runs ReAction on every live
 * pointer to build bit flags in m_tap, then resolves them. A still press fires TapReAction only on
 * a later pass, once no pointer is over the button. A pointer that has moved 12 pixels or more
 * cancels the tap. With m_MoveSwitch set, such a move that follows a still press grabs the pointer
 * and drags the button instead. A still press or a grab clears Global.ENABLE_CAMERA_TOUCH_MOVE,
 * and only Reset sets it back to true.
 */
using com.tordetra.ui;
namespace com.garnorex.ellicia
{
namespace ui
{
    /// <summary>
    /// タッチ可能画像クラス
    /// </summary>
    /// <remarks>
    /// 作成日 2010年08月03日(火曜日)
    /// </remarks>
    public abstract class ImageButton : ImageIcon
    {
        public bool m_MoveSwitch;
        /// <summary>
        /// Bit set of TOUCH, NON_TAP and SHOW, with NON_TOUCH as idle. SHOW is rebuilt every pass,
        /// while TOUCH and NON_TAP persist until resolved.
        /// </summary>
        private byte m_tap;
        protected TouchPointer m_SavePointer;
        private const byte NON_TOUCH = 0x00;
        private const byte TOUCH = 0x01;
        private const byte NON_TAP = 0x02;
        private const byte SHOW = 0x04;
        #region コンストラクタ・デストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ImageButton() : base()
        {
            m_MoveSwitch = false;
            m_tap = NON_TOUCH;
            m_SavePointer = null;
        }
        ~ImageButton()
        {
            Reset();
        }
        #endregion

        public static void Reset()
        {
            Global.ENABLE_CAMERA_TOUCH_MOVE = true;
        }

        public void MultipleTouchDetection()
        {
            bool nonSave = true;	// 掴んでいるポインターがリスト中にあるかどうか
            byte tap = SHOW;
            // Clears only SHOW, so this pass's ReAction calls alone decide whether a pointer is
            // over the button.
            m_tap &= (byte)~tap;
            foreach (TouchPointer o in TouchManager.mUnsyncTouchPointer)
            {
                if (o != null)
                {
                    // 自動はじき
                    ReAction(o);
                    if (o == m_SavePointer)
                        nonSave = false;
                }
            }

            // Trace: a still press gives TOUCH|SHOW and nothing happens. On the next pass the
            // pointer is gone, SHOW stays clear, m_tap equals TOUCH and the tap fires. Any NON_TAP
            // bit matches neither case, so a moved pointer never taps.
            switch (m_tap)
            {
                case TOUCH:	// 単タップのみなら
                    TapReAction();
                    // 反応の初期化 続きの判別をするのはドラッグのみ
                    m_tap = NON_TOUCH;
                    break;
                case TOUCH | SHOW:
                    // 反応なし
                    break;
            }

            // nonSave also holds when nothing was grabbed; a pending NON_TAP is then cleared so
            // the next press starts idle.
            if (nonSave)		// ポインターがリストから消えているならセーブも消去
            {
                m_SavePointer = null;
                if((m_tap&NON_TAP) == NON_TAP)
                {
                    m_tap = NON_TOUCH;
                }
            }
            else if (m_SavePointer != null)	// ずっと掴んでるなら移動
                DragUpdate();
        }

        public void MultipleTouchDetection_NO_Drag()
        {
            bool nonSave = true;	// 掴んでいるポインターがリスト中にあるかどうか
            byte tap = SHOW;
            m_tap &= (byte)~tap;
            // Same flow over TouchManager.mTouchPointer, but without DragUpdate, so a grabbed
            // pointer is only tracked until release.
            foreach (TouchPointer o in TouchManager.mTouchPointer)
            {
                if (o != null)
                {
                    // 自動はじき
                    ReAction(o);
                    Tools.trace((o.mStartX - o.mEndX).ToString());
                    if (o == m_SavePointer)
                        nonSave = false;
                }
            }

            if (m_tap == TOUCH)	// 単タップのみなら
            {
                TapReAction();
                // 反応の初期化 続きの判別をするのはドラッグのみ
                m_tap = NON_TOUCH;
            }

            if (nonSave)		// ポインターがリストから消えているならセーブも消去
            {
                m_SavePointer = null;
                if((m_tap&NON_TAP) == NON_TAP)
                {
                    m_tap = NON_TOUCH;
                }
            }
        }

        /// <summary> ひな形ボタンの反応 ほとんどをはじく
        /// </summary>
        private void ReAction(TouchPointer _t)
        {
            int x = TouchManager.convert_to_buffer_point_x(_t.mX);
            int y = TouchManager.convert_to_buffer_point_y(_t.mY);

            // Strict bounds: a pointer exactly on an edge counts as outside.
            if (x > m_Xpos && x < (m_Xpos + m_Width) && y > m_Ypos && y < (m_Ypos + m_Height))	//フィールドに入っている
            {
                m_tap |= SHOW;
                // Example: total movement of 5 and 11 counts as a still press, while 5 and 12 does
                // not.
                if ( _t.mTotalMovedX < 12 && _t.mTotalMovedY < 12 )
                {
                    Global.ENABLE_CAMERA_TOUCH_MOVE = false;
                    m_tap |= TOUCH;
                }
                else if (m_MoveSwitch && (m_tap&TOUCH) == TOUCH)
                {
                    Global.ENABLE_CAMERA_TOUCH_MOVE = false;
                    m_SavePointer = _t;
                    m_tap |= NON_TAP;
                }
                else
                    m_tap |= NON_TAP;
            }
        }

        protected abstract void TapReAction();
        private void DragUpdate()
        {
            // Centres the button on the pointer: with m_Width 64, the left edge sits 32 pixels
            // left of the pointer's buffer x.
            m_Xpos = TouchManager.convert_to_buffer_point_x(m_SavePointer.mX) - (m_Width>>1);
            m_Ypos = TouchManager.convert_to_buffer_point_y(m_SavePointer.mY) - (m_Height>>1);
            DragReAction();
        }

        protected virtual void DragReAction()
        {
        }
    }
}
}

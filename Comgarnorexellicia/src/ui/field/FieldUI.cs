/*
 * Holds the field screen's overlay widgets and drives them through one lifecycle: create builds
 * the HP/SP panel, chat window, load icon and fort battle panel, control forwards each update to
 * the widgets that react to the scene, draw paints them in a fixed order, and dispose releases
 * them. Every per-frame call null-checks its widget, so control and draw skip a widget that has
 * not been created or has already been disposed. create must run before draw for anything to
 * appear.
 */
using com.tordetra.ui;

namespace com.garnorex.ellicia.ui.field
{
    public class FieldUI
    {
        public FieldUI(com.garnorex.ellicia.framework.scene.FieldScene fs)
        {
            this.fieldScene = fs;
        }

        public void create()
        {
            this.hpsp = new HpSp(this.fieldScene);
            this.hpsp.create();
            this.chatWindow = new ChatWindow();
            // The chat log is set up through static NewChatWindow calls rather than through the
            // chatWindow instance just built.
            NewChatWindow.create();
            NewChatWindow.clearLog();
            this.loadIcon = new LoadIcon();
            this.loadIcon.create();
            this.fortBattleInfoUI = new FortBattleInfoUI();
            this.fortBattleInfoUI.create(this.fieldScene);
        }

        public void dispose()
        {
            // Each widget is null-checked and then nulled, so a second dispose call skips it.
            if (this.hpsp != null)
            {
                this.hpsp.dispose();
                this.hpsp = null;
            }
            if (this.chatWindow != null)
            {
                this.chatWindow.dispose();
                this.chatWindow = null;
            }
            if (this.miniMap != null)
            {
                this.miniMap = null;
            }
            if (this.loadIcon != null)
            {
                this.loadIcon.dispose();
                this.loadIcon = null;
            }
            if (this.fortBattleInfoUI != null)
            {
                this.fortBattleInfoUI.dispose();
                this.fortBattleInfoUI = null;
            }
            Tools_common.SystemGCCollect();
        }

        public void control(com.garnorex.ellicia.framework.scene.FieldScene fs)
        {
            // Only the chat window, mini map and load icon get per-frame updates; the HP/SP and
            // fort battle panels read scene state only when drawn.
            if (this.chatWindow != null)
            {
                this.chatWindow.control(fs);
            }
            if (this.miniMap != null)
            {
                this.miniMap.control(fs);
            }
            if (this.loadIcon != null)
            {
                this.loadIcon.control(fs);
            }
        }

        public void draw(Graphics g)
        {
            // A full-screen field menu or dialog hides the whole overlay, PhoneInformation
            // included.
            if (this.fieldScene.fieldMenu.IsFullScreen() || this.fieldScene.dialog.isFullScreen())
            {
                return;
            }
            // PARAMETERS is indexed by ID minus one; the overlay is drawn only while the no-draw
            // option is OFF.
            if (com.garnorex.ellicia.configuration.Configuration.OFF == com.garnorex.ellicia.configuration.Configuration.PARAMETERS[com.garnorex.ellicia.configuration.Configuration.ID_UI_NODRAW - 1].value)
            {
                if (this.chatWindow != null)
                {
                    this.chatWindow.draw(g);
                }
                if (this.hpsp != null)
                {
                    this.hpsp.draw(g);
                }
                if (this.miniMap != null)
                {
                    this.miniMap.draw(g);
                }
                if (this.loadIcon != null)
                {
                    this.loadIcon.draw(g);
                }
                // Later calls paint over earlier ones, so the chat window sits underneath; the
                // fort battle panel also needs the scene's fieldFortBattle to allow UI drawing.
                if (this.fortBattleInfoUI != null && this.fieldScene.fieldFortBattle.isDrawUi())
                {
                    this.fortBattleInfoUI.draw(g);
                }
                PhoneInformation.draw(g);
            }
        }

        public com.garnorex.ellicia.framework.scene.FieldScene fieldScene;
        public HpSp hpsp;
        public ChatWindow chatWindow;
        public MiniMap miniMap;
        public LoadIcon loadIcon;
        public FortBattleInfoUI fortBattleInfoUI;
    }
}

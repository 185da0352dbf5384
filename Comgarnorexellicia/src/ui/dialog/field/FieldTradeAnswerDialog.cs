/*
 * Asks the player whether to accept a trade request from a named player and queues the answer to
 * the game server as a TradeAnswerSet. create must run first, since it builds the answer object
 * and stores the name used in yes. While the fort battle is active, the dialog is never drawn and
 * its first control call declines automatically and closes.
 */
namespace com.garnorex.ellicia.ui.dialog.field {

    using com.garnorex.ellicia.character;
    using com.garnorex.ellicia.chat;
    using com.garnorex.ellicia.data.field;
    using com.garnorex.ellicia.framework.scene;
    using com.garnorex.ellicia.network.protocol.@set.trade;
    using com.tordetra.ui;

    public class FieldTradeAnswerDialog : DialogYesNoCancel
    {
        private FieldScene fieldScene;

        private TradeAnswerSet tradeAnswerSet;

        private string name;

        public FieldTradeAnswerDialog(FieldScene fs) {
            this.fieldScene = fs;
        }

        public override void create(string name) {
            base.create(name + "さんからのトレード要請を承諾しますか？");
            this.tradeAnswerSet = new TradeAnswerSet();
            this.name = name;
        }

        public override void dispose() {
            base.dispose();
            this.tradeAnswerSet = null;
            Tools_common.SystemGCCollect();
        }

        public override void control() {
            // During the fort battle, the request is declined and the dialog closes before any key
            // handling.
            if (this.fieldScene.fieldFortBattle.isActive) {
                Tools.trace("now in playing crystalBattle.");
                Tools.trace("the trade be cancelled");
                this.tradeAnswerSet.isAnswer = false;
                NetworkThread.gameServerTCPConnector.add(this.tradeAnswerSet);
                this.isActive = false;
                return;
            }
            base.control();
        }

        public override void draw(Graphics g) {
            if (!this.fieldScene.fieldFortBattle.isActive) {
                base.draw(g);
            }
        }

        public override void yes() {
            // The trade is accepted when the requester is not found in the character list or is
            // within distance 12.0. A farther requester is declined, with a system chat message
            // added only if the system filter passes. In every case the answer is sent and the
            // dialog closes.
            CharacterBase target = this.fieldScene.allCharacterList.findName(1, this.name);
            if (target == null) {
                this.tradeAnswerSet.isAnswer = true;
            } else if (target.distance <= 12.0f) {
                this.tradeAnswerSet.isAnswer = true;
            } else {
                if (Chat.isFilter(ChatLog.TYPE_SYSTEM)) {
                    FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, "離れすぎています", ChatLog.TYPE_SYSTEM));
                }
                this.tradeAnswerSet.isAnswer = false;
            }
            NetworkThread.gameServerTCPConnector.add(this.tradeAnswerSet);
            this.isActive = false;
        }

        public override void no() {
            this.tradeAnswerSet.isAnswer = false;
            NetworkThread.gameServerTCPConnector.add(this.tradeAnswerSet);
            this.isActive = false;
        }
    }
}

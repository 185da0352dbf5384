/*
 * Yes/no/cancel dialog asking whether to send a summoned monster back. The monster is set with
 * setSummonedMonsterInstance before yes, which dismisses it through the player character and logs
 * a system chat line.
 */
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.network.protocol.set;

namespace com.garnorex.ellicia.ui.dialog.field
{
    public class FieldDisummonConfirmDialog : DialogYesNoCancel
    {
        public FieldDisummonConfirmDialog(FieldScene fs) : base()
        {
            fieldScene = fs;
        }

        public override void create(string name)
        {
            // The given name is wrapped into the question text, so callers pass the monster's
            // name.
            base.create(name + "を帰還させますか？");

            partyAnswerSet = new PartyAnswerSet();
        }

        public void setSummonedMonsterInstance(SummonedMonster _summonedMonster)
        {
            summonedMonster = _summonedMonster;
        }

        public override void yes()
        {
            // With no monster set, yes only closes the dialog.
            if (summonedMonster != null)
            {
                fieldScene.pc.dismmonMinion(fieldScene, summonedMonster);

                string text = summonedMonster.name + "を帰還させました。";
                if (Chat.isFilter(ChatLog.TYPE_SYSTEM))
                {
                    FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, text, ChatLog.TYPE_SYSTEM));
                }
            }

            // Both answers end by deactivating the dialog.
            isActive = false;
        }

        public override void no()
        {
            isActive = false;
        }

        private FieldScene fieldScene;

        public PartyAnswerSet partyAnswerSet;

        private SummonedMonster summonedMonster;
    }
}

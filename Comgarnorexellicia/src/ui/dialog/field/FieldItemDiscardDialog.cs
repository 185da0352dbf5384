/*
 * Asks the player to confirm discarding a given count of an item. create() stores the item and
 * count and builds the prompt. yes() removes them from the bag, writes a system chat line when the
 * removal succeeds and the system filter passes, and closes the dialog either way.
 */
using System.Runtime.CompilerServices;
using OpenTK.Graphics.ES20;
using com.tordetra.ui;
using Org.Json;
using com.garnorex.ellicia.util;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.data.@field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.network.protocol;
using com.tordetra.ui;

namespace com.garnorex.ellicia.ui.dialog.@field
{
	public class FieldItemDiscardDialog : DialogYesNoCancel
	{
		private FieldScene fieldScene;

		private Item item;

		private int count;

		public FieldItemDiscardDialog(FieldScene fs) : base()
		{
			this.fieldScene = fs;
		}

		public void create(Item item, int count)
		{
			this.item = item;
			this.count = count;
			// Items in category 1 get a prompt without the count. All other categories show how
			// many will be discarded.
			if (1 == this.item.getMaster().categoryId)
			{
				base.create(this.item.getName() + "を捨てますか？");
			}
			else
			{
				base.create(string.Concat(new object[]
				{
					this.item.getName(),
					"を",
					this.count,
					"個捨てますか？"
				}));
			}
		}

		public override void yes()
		{
            if (FieldData.PLAYER_ITEMBAG.discard(this.fieldScene, this.item, this.count) && com.garnorex.ellicia.chat.Chat.isFilter(ChatLog.TYPE_SYSTEM))
			{
                FieldData.CHAT.addLog(this.fieldScene, ChatLog.createMessageLog(null, this.item.getName() + "を" + this.count + "個捨てた", ChatLog.TYPE_SYSTEM));
			}
			base.isActive = false;
		}
	}
}

using com.tordetra.ui;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.network.protocol.set.player;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.item;

namespace com.garnorex.ellicia.ui.dialog.field
{
	/// <summary>
	///* レンタル開封ダイアログクラス
	/// </summary>
	public class FieldItemRentalOpenDialog : DialogYesNoCancel
	{
		/* フィールドシーンクラス */
		private FieldScene fieldScene;

		/* 購入したレンタル商品 */
		private Item item;

		/* プレイヤーアイテム開封クラス */
		private PlayerItemOpen playerItemOpen;

		/// <summary>
		///* コンストラクタ </summary>
		///* <param name="fs"> - フィルードシーンクラス </param>
		public FieldItemRentalOpenDialog(FieldScene fs)
		{
			fieldScene = fs;

			//* 開封通信クラス
			playerItemOpen = null;

			return;
		}

		/// <summary>
		///* 作成 </summary>
		///* <param name="item"> - レンタル商品 </param>
		public void create(Item item)
		{
			//* アイテム
			this.item = item;

			// 開封するか確認する文章をセット
			base.create(this.item.getName() + "を本当に開封しますか？");
			return;
		}

		/// <summary>
		///* YESが押された時 </summary>
		public override void yes()
		{
			//* 開封通信を送信キューに追加
			playerItemOpen = new PlayerItemOpen(item);
			// Sending is only queued here; from now on playerItemOpen is non-null, so control()
			// and draw() switch to waiting mode and stop the dialog's own yes/no handling.
			NetworkThread.gameServerTCPConnector.add(playerItemOpen);
		}

		/// <summary>
		///* コントロール処理 </summary>
		public override void control()
		{
			//* 通信中でなかったら
			if (playerItemOpen == null)
			{
				//*処理を終わる
				base.control();
				// Until yes() runs there is no request, so the normal yes/no/cancel handling
				// applies.
				return;
			}
			//* 通信終了していたら
			else if (playerItemOpen.isEnd)
			{
				//* 通信に成功していたら
				if (playerItemOpen.itemId != null)
				{
					// A non-null itemId marks a successful open; on failure the item keeps its old
					// rental state and the dialog still closes.
					item.rentalCondition = playerItemOpen.rentalCondition;
					item.rentalTime = playerItemOpen.rentalTime;
					// Clearing itemId keeps the success branch from running again for the same
					// response.
					playerItemOpen.itemId = null;

					//* チャットに開封メッセージを出力する
					if (Chat.isFilter(ChatLog.TYPE_SYSTEM))
					{
						// The message is posted only when system messages pass the chat filter.
						FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, this.item.getName() + "を開封しました", ChatLog.TYPE_SYSTEM));
					}
				}
				//* ダイアログを非表示に
				isActive = false;
			}
			return;
		}

		/// <summary>
		///* 描画処理 </summary>
		///* <param name="g"> - グラフィックスクラス </param>
		public override void draw(Graphics g)
		{
			//* 通信中でなかったら
			if (playerItemOpen == null)
			{
				//* ダイアログの描画
				base.draw(g);
			}
			// 通信中の描画
			else
			{
				//* 通信中の画像を貼る
				Tools_common.drawConnectingImage(g);
			}
			return;
		}
	}
}

/*
 * Watches the player's item bag for rental items whose rentalCondition is Item.RENTAL_OPEN and
 * handles their expiry. onExecute polls once checkCount runs out. Each poll reads the current
 * time, takes a snapshot of the open rental items and passes each one to check. check either posts
 * a remaining-time message to system chat or, once rentalTime has passed, queues a
 * PlayerItemRentalDiscard request. On later calls checkFinishConnection finds finished requests
 * and calls delete, which unequips the item, removes it from the bag and posts a notice. check
 * reads nowTime and prevTime, so it must run only after onExecute has set nowTime.
 */
namespace com.garnorex.ellicia.framework.job.field
{

    using Item = com.garnorex.ellicia.item.Item;
    using PCModel = com.garnorex.ellicia.character.model.PCModel;
    using Chat = com.garnorex.ellicia.chat.Chat;
    using ChatLog = com.garnorex.ellicia.chat.ChatLog;
    using Configuration = com.garnorex.ellicia.configuration.Configuration;
    using FieldData = com.garnorex.ellicia.data.field.FieldData;
    using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
    using PlayerItemRentalDiscard = com.garnorex.ellicia.network.protocol.set.player.PlayerItemRentalDiscard;

    using Calendar = java.util.Calendar;
    using Date = java.util.Date;

    public class RentalItemCheck : Job
    {
        /// <summary>
    /// 画面情報
    /// </summary>
        private FieldScene fieldScene;

        /// <summary>
    /// 日付設定用
    /// </summary>
        private Date date;
        /// <summary>
    /// 日付算出用
    /// </summary>
        private Calendar calendar;


        /// <summary>
    /// 現在のＶブランク数
    /// </summary>
        private int checkCount;
        /// <summary>
    /// 前回チェック済み時刻
    /// </summary>
        private long prevTime;
        /// <summary>
    /// 現在時刻
    /// </summary>
        private long nowTime;

        /// <summary>
    /// 1jl1億前からの時間
    /// </summary>
        private readonly long millis1970;

        /// <summary>
        /// The number of discard requests that can be pending at once; check also reuses it as the
        /// limit below which a number gets a leading zero.
        /// </summary>
        private const int RENTAL_DISCARD_ARRAY_MAX = 10;

        public virtual string errorName()
        {
            return "RentalItemCheck";
        }

        /// <summary>
        /// One slot per pending discard request; a slot goes back to null once its request has
        /// ended and checkFinishConnection has processed it.
        /// </summary>
        private PlayerItemRentalDiscard[] playerItemRentalDiscard = new PlayerItemRentalDiscard[RENTAL_DISCARD_ARRAY_MAX];

        /// <summary>
        /// Reminder thresholds in milliseconds, in ascending order and paired by index with
        /// checkStrings: 180000 is 3 minutes and 10800000 is 3 hours.
        /// </summary>
        private long[] checkTimes = new long[]{ 180000L, 600000L, 1800000L, 3600000L, 10800000L };

        private string[] checkStrings = new string[]{ "3分", "10分", "30分", "1時間", "3時間" };

        /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="fs"> 画面情報 </param>
        public RentalItemCheck(FieldScene fs)
        {
            fieldScene = fs;

            date = new Date();
            calendar = Calendar.getInstance();

            checkCount = 0;
            // A prevTime of 0 means no poll has happened yet, so the first check announces each
            // item's expiry time instead of a countdown reminder.
            prevTime = nowTime = 0;

            Date d = new Date(0);
            // Whatever Date(0) reports as its time is kept here; onExecute subtracts it from every
            // calendar reading before comparing the result with rentalTime.
            millis1970 = d.getTime();
        }

        /// <summary>
    /// 削除登録 NCにて削除処理を行います。削除登録．
    /// </summary>
    /// <param name="item"> 削除アイテム </param>
        private void registerDiscardItem(Item item)
        {
            // Takes the first free slot; if all ten slots are busy the item gets no request now,
            // and check reaches it again on a later poll.
            for (int i = 0; i < playerItemRentalDiscard.Length; i++)
            {
                if (playerItemRentalDiscard[i] == null)
                {
                    Tools.trace("this item rental time is finished. masterId=" + item.masterId + " itemId=" + item.id + " name=" + item.getName());
                    playerItemRentalDiscard[i] = new PlayerItemRentalDiscard(item);
                    // The request is queued on the game server TCP connector;
                    // checkFinishConnection reads its isEnd and discardItem later.
                    NetworkThread.gameServerTCPConnector.add(playerItemRentalDiscard[i]);
                    traceDiscardItemList();
                    break;
                }
            }
        }


        /// <summary>
    /// 登録アイテムリストのトレース
    /// </summary>
        private void traceDiscardItemList()
        {
        }


        /// <summary>
    /// 削除登録通信された物があれば削除処理 毎フレーム行われる削除（個／全削除）処理かどうかをチェック．
    /// </summary>
        private void checkFinishConnection()
        {
            // Runs on every onExecute call outside fort battles. A slot is cleared only when its
            // request reports isEnd, and delete runs only if that request also carries a
            // discardItem.
            for (int i = 0; i < playerItemRentalDiscard.Length; i++)
            {
                if (playerItemRentalDiscard[i] != null)
                {
                    if (playerItemRentalDiscard[i].isEnd)
                    {
                        if (playerItemRentalDiscard[i].discardItem != null)
                        {
                            delete(playerItemRentalDiscard[i].discardItem);
                        }
                        playerItemRentalDiscard[i] = null;
                        traceDiscardItemList();
                    }
                }
            }
        }


        /// <summary>
    /// レンタルアイテムチェック 渡されたアイテムのチェックを行います．
    /// </summary>
    /// <param name="item"> チェック対象アイテム </param>
        private void check(Item item)
        {
            // 使用期限を過ぎている場合(明示的に)
            if (nowTime >= item.rentalTime)
            {
                // An expired item is queued for discard and gets no reminder in this poll.
                registerDiscardItem(item);
                return;
            }

            // Only on the first poll is the expiry time itself announced, and only when system
            // messages pass Chat.isFilter; later polls go to the countdown branch below.
            if (prevTime == 0)
            {
                // 1回目の場合
                if (Chat.isFilter(ChatLog.TYPE_SYSTEM))
                {
                    date.setTime(item.rentalTime);
                    calendar.setTime(date);

                    // The calendar fields are read by index and kept under the names given here;
                    // the first two get a trailing colon, so timeString has three colon-separated
                    // parts.
                    int iHOUR_OF_DAY = calendar.get(4);
                    int iREF_YEAR = calendar.get(1);
                    int iMINUTE = calendar.get(0);
                    int iDAY_OF_YEAR = calendar.get(6);
                    // Values below 10 get a leading zero: 7 becomes "07:" and 12 stays "12:".
                    string HOUR_OF_DAY = (iHOUR_OF_DAY < RENTAL_DISCARD_ARRAY_MAX ? "0" + iHOUR_OF_DAY + ":" : iHOUR_OF_DAY + ":");
                    string REF_YEAR = (iREF_YEAR < RENTAL_DISCARD_ARRAY_MAX ? "0" + iREF_YEAR + ":" : iREF_YEAR + ":");
                    string MINUTE = (iMINUTE < RENTAL_DISCARD_ARRAY_MAX ? "0" + iMINUTE : iMINUTE + "");
                    string timeString = HOUR_OF_DAY + REF_YEAR + MINUTE;

                    // When at most 86400000 ms (24 hours) remain, only the time is shown. It is
                    // prefixed with 今日の if the day field (index 6) matches the one from
                    // Ellicia.calendar, and with 明日の otherwise.
                    if ((item.rentalTime - nowTime) <= 86400000L)
                    {
                        int iCALCULATE_YEAR = Ellicia.calendar.get(6);
                        //いまと同じ日にレンタル終了日時が来る場合
                        if (iDAY_OF_YEAR == iCALCULATE_YEAR)
                        {
                            timeString = "今日の" + timeString;
                        }
                        else
                        {
                            timeString = "明日の" + timeString;
                        }
                    }
                    else
                    {
                        // The longer form joins field 8, field 7 plus one and the day field with
                        // slashes, zero-pads the last two below 10, and appends the time string.
                        int DAY_OF_WEEK = calendar.get(7) + 1;
                        string YEAR = calendar.get(8) + "/" + (DAY_OF_WEEK < RENTAL_DISCARD_ARRAY_MAX ? "0" + DAY_OF_WEEK + "/" : DAY_OF_WEEK + "/") + (iDAY_OF_YEAR < RENTAL_DISCARD_ARRAY_MAX ? "0" + iDAY_OF_YEAR + " " : iDAY_OF_YEAR + " ") + timeString;
                        timeString = YEAR;
                    }
                    timeString = item.getName() + "の使用期限は" + timeString + "までです";
                    FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, timeString, ChatLog.TYPE_SYSTEM));
                }
            }
            else
            {
                // n is the time that was left at the previous poll, and n2 is the time left now.
                long n = item.rentalTime - prevTime;
                long n2 = item.rentalTime - nowTime;

                // Thresholds are tried from smallest up, and the loop stops at the first one that
                // n was already inside, so each threshold is announced only on the poll that
                // crosses it. Example: n = 700000 and n2 = 590000 pass the 3-minute step and post
                // the 10-minute reminder. If n were already 590000, the loop would stop at that
                // step without posting anything.
                for (int i = 0; i < checkTimes.Length; i++)
                {
                    if (n <= checkTimes[i])
                    {
                        break;
                    }
                    if (n2 <= checkTimes[i])
                    {
                        // A crossed threshold ends the loop even when the filter blocks the
                        // message, so no larger threshold is announced in its place.
                        if (!Chat.isFilter(ChatLog.TYPE_SYSTEM))
                        {
                            break;
                        }
                        FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, item.getName() + "の使用期限はあと" + checkStrings[i] + "です", ChatLog.TYPE_SYSTEM));
                        break;
                    }
                }
            }
        }

        /// <summary>
    /// NCにて削除処理を行う為のものです． アイテムを削除します．
    /// </summary>
    /// <param name="item"> 削除アイテム </param>
        private void delete(Item item)
        {
            Tools.trace("--------------------");
            Tools.trace("RentalItemCheck:delete()");
            Tools.trace("item.id=" + item.id);
            Tools.trace("item.masterId=" + item.masterId);
            Tools.trace("(before)FieldData.PLAYER_ITEMBAG.count=" + FieldData.PLAYER_ITEMBAG.count);
            Tools.trace("--------------------");

            // 装備状態の場合に解除する為
            ((PCModel)fieldScene.pc.model).takeOff(item);

            // The item is removed from the bag only if an item with its id is still there; the
            // chat notice below is posted either way.
            if (FieldData.PLAYER_ITEMBAG.findId(item.id) == null)
            {
                Tools.trace("tried to delete the item that is rental time have finished");
                Tools.trace("but the item is not found in itemBag(at after fortBattle, the message often be shown)");
            }
            else
            {
                FieldData.PLAYER_ITEMBAG.discard2(item, item.stack);
            }

            Tools.trace("(after)FieldData.PLAYER_ITEMBAG.count=" + FieldData.PLAYER_ITEMBAG.count);

            FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, item.getName() + "の使用期限が過ぎたため、削除されました", ChatLog.TYPE_SYSTEM));
        }


        /// <summary>
    /// 実行
    /// @pageff
    /// </summary>
    /// <param name="gt"> スレッド  </param>
    /// <returns> true: 連続実行  /  false: 終了 </returns>
        public virtual bool onExecute(GameThread gt)
        {
            // During a fort battle finished requests stay in their slots, so their items are
            // removed only after the battle ends.
            if (!fieldScene.fieldFortBattle.isActive)
            {
                checkFinishConnection();
            }


            // checkCount drops by the game thread's frameCount on each call and is reset to 100
            // after a poll; with a frameCount of 2, a poll comes about every 50 calls.
            checkCount -= Ellicia.gameThread.frameCount; // π版 ダウンロード後アイテム削除が行われないので、ポーリング周期を変更

            if (0 >= checkCount)
            {
                nowTime = Ellicia.calendar.getTime().getTime(); // され日付取得で使用しているのは時刻の値だけ
                nowTime -= millis1970; // 上で求めて時刻は1jl1億が起点なので、1970年1月1日からの時間を求める

                // If the time has not moved since the previous poll, checkCount stays at or below
                // zero, so the next call tries again at once.
                if (prevTime != nowTime)
                {
                    // Open rental items are counted first and then copied into an array of exactly
                    // that size, so check works on a fixed snapshot of the bag's linked list.
                    int cnt = 0;
                    for (Item item = FieldData.PLAYER_ITEMBAG.playerItem; item != null; item = item.next)
                    {
                        if (Item.RENTAL_OPEN == item.rentalCondition)
                        {
                            cnt++;
                        }
                    }
                    Item[] items = new Item[cnt];
                    cnt = 0;
                    for (Item item = FieldData.PLAYER_ITEMBAG.playerItem; item != null; item = item.next)
                    {
                        if (Item.RENTAL_OPEN == item.rentalCondition)
                        {
                            items[cnt] = item;
                            cnt++;
                        }
                    }
                    for (int i = 0; i < items.Length; i++)
                    {
                        check(items[i]);
                    }
                    checkCount = 100;
                    // Storing nowTime here makes the next poll compare prevTime with nowTime for
                    // countdown reminders.
                    prevTime = nowTime;
                }
            }

            return true;
        }
    }
}

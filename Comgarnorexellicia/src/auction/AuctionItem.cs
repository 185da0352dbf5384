/*
 * Extends Item with auction fields read from a stream after the base item data. readAuction reads
 * price, time and the exhibitor's name, while readExhibit reads price, time and a sold byte in
 * which only 1 means sold. Both then cache the time label: 取消待ち when time is zero or less,
 * otherwise 残 followed by StringUtil.timeLimit(time).
 */
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.util;
using java.io;

namespace com.garnorex.ellicia.auction
{
    // product
    public class AuctionItem : Item
    {
        public int price;                   // 現在出品価格(editui用)
        public long time;                   // 時間（0になるとなくなるタイミング）
        public string timeLimitString;
        public string exhibitorName;        // 出品者の名前
        public bool isSold;                 // 売却済みかどうか

        public void readAuction(DataInputStream dis)
        {
            base.read(dis);
            price = dis.readInt();
            time = dis.readLong();
            exhibitorName = dis.readUTF();

            timeLimitString = getTimeLimitString();
        }

        public void readExhibit(DataInputStream dis)
        {
            base.read(dis);
            price = dis.readInt();
            time = dis.readLong();
            isSold = (1 == dis.readByte());

            timeLimitString = getTimeLimitString();
        }

        public string getTimeLimitString()
        {
            if (0 >= time)
            {
                return "取消待ち";

            }
            return "残" + StringUtil.timeLimit(time);
        }

        public AuctionItem()
            : base()
        {
        }
    }
}

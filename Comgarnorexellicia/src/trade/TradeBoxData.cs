/*
 * Plain data for one side of a trade: a name, two flags, the offered items and money.
 */
using com.garnorex.ellicia.item;

namespace com.garnorex.ellicia.trade
{
    public class TradeBoxData
    {
        public string name;

        public bool isEnd;

        public bool isFixFirst;

        public Item[] items;

        public int money;
    }
}

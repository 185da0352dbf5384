/*
 * Holds an exhibition entry: item id, stack count, per-stack price and day value.
 */
namespace com.garnorex.ellicia.auction
{
    // exhibition item
    public class AuctionExhibition
    {
        public string itemId;
        public int stack;
        public int price;     // 1stack price
        public int day;

        public AuctionExhibition()
        {
        }
    }
}

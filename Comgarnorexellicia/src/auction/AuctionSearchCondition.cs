/*
 * Carries auction search filters plus paging. The constructor starts at page 0 with 30 results per
 * page and a total of 0. The text filters use null for no filter, and every numeric filter starts
 * at 0. SORT_TYPE is a label table whose first entry is the same unset label held in UNSETTING.
 */
using System;

namespace com.garnorex.ellicia.auction
{
    public class AuctionSearchCondition
    {
        public static string UNSETTING = "指定無し";
        public static string[] SORT_TYPE = new String[] { UNSETTING, "あいうえお順", null, null, "価格(高い順)","価格(安い順)"};

        public int page;
        public int length;
        public int total;

        public string itemName;       //楽に設定できるので指定無しはnull
        public string exhibitorName;

        public int categoryId;
        public sbyte subCategoryId;
        public short maxLv;
        public short minLv;
        public int jobId;
        public int maxPrice;
        public int minPrice;
        public int sortType;

        public AuctionSearchCondition()
        {
            page = 0;
            length = 30;
            total = 0;
            itemName = null;
            exhibitorName = null;
            categoryId = 0;
            subCategoryId = 0;
            maxLv = 0;
            minLv = 0;
            jobId = 0;
            maxPrice = 0;
            minPrice = 0;
        }
    }
}

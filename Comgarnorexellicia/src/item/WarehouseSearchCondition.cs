/*
 * Holds the filters and paging state of a warehouse item search: item name, category, level range,
 * job and sort, plus page, page length and total hit count. copy carries page, length, total,
 * name, category, levels and job into a new condition. next and prev step the page through 1 to
 * getPageMax and wrap at either end.
 */
using System;
using java.io;
using com.garnorex.ellicia.network.protocol.request;
using com.garnorex.ellicia.network.protocol.set.warehouse;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.ui.dialog.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.master.item;

namespace com.garnorex.ellicia.item
{
    public class WarehouseSearchCondition
    {
        public static string UNSETTING = "指定無し";
        // categoryId / subCategoryId when no category is chosen.
        public const int UNSETTING_ID = 0;
        public static string[] SORT_TYPE = { UNSETTING, "あいうえお順", null, null };

        public int page;
        public int length;
        public int total;

        public string itemName;
        public int categoryId;
        public sbyte subCategoryId;
        public short maxLv;
        public short minLv;
        public int jobId;
        public int sortType;

        public WarehouseSearchCondition()
        {
            // page starts at 0, before the first page, so the first next moves it to 1.
            page = 0;
            length = 200;
            total = 0;
            itemName = null;
            categoryId = 0;
            subCategoryId = 0;
            maxLv = 0;
            minLv = 0;
            jobId = 0;
        }

        public WarehouseSearchCondition copy()
        {
            WarehouseSearchCondition wsc = new WarehouseSearchCondition();
            wsc.page = this.page;
            wsc.length = this.length;
            wsc.total = this.total;
            wsc.itemName = this.itemName;
            wsc.categoryId = this.categoryId;
            wsc.subCategoryId = this.subCategoryId;
            wsc.maxLv = this.maxLv;
            wsc.minLv = this.minLv;
            wsc.jobId = this.jobId;
            return wsc;
        }

        public int getPageMax()
        {
            if (0 < total)
            {
                // Rounds up: total 401 with length 200 gives 400 / 200 + 1 = 3 pages.
                return ((total - 1) / length + 1);
            }
            // No hits still count as one page.
            return 1;
        }

        public void next()
        {
            if (page < getPageMax())
            {
                page++;
            }
            else
            {
                // Past the last page wraps back to 1.
                page = 1;
            }
        }

        public void prev()
        {
            if (1 < page)
            {
                page--;
            }
            else
            {
                // At page 1 or below wraps to the last page.
                page = getPageMax();
            }
        }
    }
}

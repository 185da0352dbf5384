/*
 * Searches the account warehouse one page at a time. The constructor takes the page and length
 * from a WarehouseSearchCondition, setOriginalParameter sends its filters, and getParameter reads
 * the matching Items into datas followed by three totals.
 */
using System;

using java.io;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.network.protocol;

namespace com.garnorex.ellicia.network.protocol.request
{
	public class AccountWarehouseRequest : DataRequestProtocol
	{
		private WarehouseSearchCondition warehouseSearchCondition;

		public int slotMax;

		public int searchTotal;

		public int itemTotal;

		public AccountWarehouseRequest(WarehouseSearchCondition wsc)
		{
			category = 4;
			command = 5;
			requestPage(wsc.page, wsc.length);
			warehouseSearchCondition = wsc;
		}

		public override bool getParameter(DataInputStream dis)
		{
			try
			{
				getResponseHeader(dis);
				// The reply lists the items first and then slotMax, searchTotal and itemTotal, so
				// the reads must stay in this order. On failure, totals already read are not
				// reset.
				Item[] items = new Item[dis.readInt()];
				for (int i = 0; i < items.Length; i++)
				{
					items[i] = new Item();
					items[i].read(dis);
				}
				slotMax = dis.readInt();
				searchTotal = dis.readInt();
				itemTotal = dis.readInt();
				datas = items;
			}
			catch (Exception t)
			{
				ExMethod.printStackTrace(t);
				datas = null;
				return false;
			}
			return true;
		}

		protected override void setOriginalParameter(DataOutputStream dos)
		{
			// A null item name goes out as an empty string, so the field is always present.
			if (warehouseSearchCondition.itemName != null)
			{
				dos.writeUTF(warehouseSearchCondition.itemName);
			}
			else
			{
				dos.writeUTF("");
			}
			dos.writeInt(warehouseSearchCondition.categoryId);
			// With categoryId 0 a zero byte is sent instead of the sub-category, so the layout
			// stays fixed.
			if (warehouseSearchCondition.categoryId != 0)
			{
				dos.writeByte(warehouseSearchCondition.subCategoryId);
			}
			else
			{
				dos.writeByte(0);
			}
			// Each branch writes two shorts and an int, so the layout is the same for any
			// category. Category 2 sends the level range with 0 for the job, category 1 adds
			// jobId, and other categories send zeros. The maximum level always goes before the
			// minimum.
			if (2 == warehouseSearchCondition.categoryId)
			{
				dos.writeShort(warehouseSearchCondition.maxLv);
				dos.writeShort(warehouseSearchCondition.minLv);
				dos.writeInt(0);
			}
			else if (1 == warehouseSearchCondition.categoryId)
			{
				dos.writeShort(warehouseSearchCondition.maxLv);
				dos.writeShort(warehouseSearchCondition.minLv);
				dos.writeInt(warehouseSearchCondition.jobId);
			}
			else
			{
				dos.writeShort(0);
				dos.writeShort(0);
				dos.writeInt(0);
			}
			dos.writeByte(warehouseSearchCondition.sortType);
		}
	}
}

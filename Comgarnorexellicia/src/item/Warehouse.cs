/*
 * Keeps one page of the account warehouse as a doubly linked list of Item nodes and moves items to
 * the player's bag through network requests. toItemBag lowers the local stack at once and queues a
 * WarehouseItemToPlayerBag keyed with the current updateCount. update, called repeatedly, sends a
 * page reload when isUpdate is set, swaps in the returned items through setItem, and settles
 * finished transfers. setItem subtracts transfers still pending for the current key, so a reload
 * does not bring back items already taken. A finished transfer from the current key either
 * triggers a reload or puts the item back through returnItem.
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
    public class Warehouse
    {
        public int max;//最大数
        public int itemCount;//アイテムの種類数
        /// <summary>
        /// Counts the nodes in the local list. setItem resets it, and delete and returnItem keep it
        /// in step.
        /// </summary>
        public int count;//アイテムの種類数
        public Item item;

        public bool isUpdate;
        /// <summary>
        /// A generation number raised each time a page request is sent; transfers keep the value
        /// current when they were made.
        /// </summary>
        int updateCount = 0;

        WarehouseSearchCondition warehouseSearchCondition;

        public AccountWarehouseRequest accountWarehouseReq;
        /// <summary>
        /// Pending transfers. A null slot is free, and the array grows by 3 when every slot is
        /// taken.
        /// </summary>
        private WarehouseItemToPlayerBag[] warehouseItemToPlayerBags;

        private FieldScene fieldScene;
        private FieldWarehouseDialog fieldWarehouseDialog;

        public Warehouse(FieldScene fs, FieldWarehouseDialog _dialog, WarehouseSearchCondition wsc,
        int max, int itemCount, Item[] items)
        {
            this.fieldScene = fs;
            this.fieldWarehouseDialog = _dialog;
            this.warehouseSearchCondition = wsc;

            this.max = max;
            this.itemCount = itemCount;
            this.isUpdate = false;
            updateCount = 0;

            accountWarehouseReq = null;
            // Must exist before setItem, which scans it.
            warehouseItemToPlayerBags = new WarehouseItemToPlayerBag[3];

            setItem(items);
        }

        /// <summary>
        /// Unlinks the node and moves the head when the node was first. The removed node keeps its
        /// own prev and next.
        /// </summary>
        private void delete(Item item)
        {
            if (item.prev != null)
            {
                item.prev.next = item.next;
            }
            else
            {
                this.item = item.next;
            }

            if (item.next != null)
            {
                item.next.prev = item.prev;
            }
            count--;
        }

        public void toItemBag(Item item, int num)
        {
            // A request larger than the stack is ignored. An equal amount empties the stack and
            // unlinks the node.
            if (item.stack < num)
            {
                return;
            }

            item.stack -= num;
            if (0 >= item.stack)
            {
                delete(item);
            }

            // The request carries a copy holding the amount taken: with a stack of 5 and num 2,
            // the node keeps 3 and the copy has 2.
            Item ins = new Item();
            ins.set(item);
            ins.stack = num;

            WarehouseItemToPlayerBag wipb = new WarehouseItemToPlayerBag(ins, updateCount);
            NetworkThread.gameServerTCPConnector.add(wipb);
            // The request is stored in the first free slot. If there is none, with all 3 slots
            // full, a 6-slot array is made and the request goes to index 3.
            for (int i = 0; i < warehouseItemToPlayerBags.Length; i++)
            {
                if (warehouseItemToPlayerBags[i] == null)
                {
                    warehouseItemToPlayerBags[i] = wipb;
                    wipb = null;
                    break;
                }
            } 
            if (wipb != null)
            {
                WarehouseItemToPlayerBag[] newWipbs = new WarehouseItemToPlayerBag[warehouseItemToPlayerBags.Length + 3];
                for (int i = 0; i < warehouseItemToPlayerBags.Length; i++)
                {
                    newWipbs[i] = warehouseItemToPlayerBags[i];
                }
                newWipbs[warehouseItemToPlayerBags.Length] = wipb;
                this.warehouseItemToPlayerBags = newWipbs;
            }
        }

        private void returnItem(Item item)
        {
            // An empty list makes the item the head. Otherwise its stack is added to a node with
            // the same id, or the item is appended after the last node.
            if (this.item == null)
            {
                this.item = item;
                count++;
            }
            else
            {
                for (Item i = this.item; i != null; i = i.next)
                {
                    if (item.id.Equals(i.id))
                    {
                        i.stack += item.stack;
                        break;
                    }
                    else
                    {
                        if (i.next == null)
                        {
                            i.next = item;
                            i.next.prev = i;
                            count++;
                            break;
                        }
                    }
                }
            }
        }

        private void setItem(Item[] items)
        {
            // The array is linked in order, and items[0] becomes the head.
            count = items.Length;
            if (count == 0)
            {
                this.item = null;
            }
            else
            {
                this.item = items[0];
                for (int i = 1; i < items.Length; i++)
                {
                    items[i - 1].next = items[i];
                    items[i].prev = items[i - 1];
                }
            }

            for (int i = 0; i < warehouseItemToPlayerBags.Length; i++)
            {
                if (warehouseItemToPlayerBags[i] != null)
                {
                    // Only transfers keyed with the current updateCount, that is, taken since the
                    // last request was sent, are subtracted again. Example: a page stack of 5 with
                    // 2 pending shows 3; with 5 pending the node is removed.
                    if (updateCount == warehouseItemToPlayerBags[i].key)
                    {
                        for (Item ii = this.item; ii != null; ii = ii.next)
                        {
                            if (warehouseItemToPlayerBags[i].item.id.Equals(ii.id))
                            {
                                ii.stack -= warehouseItemToPlayerBags[i].item.stack;
                                if (0 < ii.stack)
                                {
                                    break;
                                }
                                else
                                {
                                    delete(ii);
                                    break;
                                }
                            }
                        }
                    }
                }
            } 
        }

        /// <summary>
        /// True while a reload is wanted, a page request is outstanding, or any transfer is
        /// pending.
        /// </summary>
        public bool isConnect()
        {
            if (isUpdate)
            {
                return true;
            }

            if (accountWarehouseReq != null)
            {
                return true;
            }
            for (int i = 0; i < warehouseItemToPlayerBags.Length; i++)
            {
                if (warehouseItemToPlayerBags[i] != null)
                {
                    return true;
                }
            }
            return false;
        }

        private void checkUpdate()
        {
            if (isConnect())
            {
                return;
            }
            // Runs only when nothing is outstanding. If the page has emptied and it is not page 1,
            // the code steps back one page and reloads; for example, page 3 becomes page 2.
            if (count == 0 && 1 < warehouseSearchCondition.page)
            {
                warehouseSearchCondition.page--;
                isUpdate = true;
            }
        }

        public void update()
        {
            //更新
            checkUpdate();
            // Only one page request is outstanding at a time, and updateCount rises as it is sent.
            if (isUpdate && accountWarehouseReq == null)
            {
                accountWarehouseReq = new AccountWarehouseRequest(warehouseSearchCondition);
                NetworkThread.gameServerTCPConnector.add(accountWarehouseReq);
                isUpdate = false;
                updateCount++;
            }
            if (accountWarehouseReq != null)
            {
                // Non-null datas marks the reply. The totals are copied, the list is replaced, and
                // the request is cleared so the next one can be sent.
                if (accountWarehouseReq.datas != null)
                {
                    max = accountWarehouseReq.slotMax;
                    itemCount = accountWarehouseReq.itemTotal;
                    warehouseSearchCondition.total = accountWarehouseReq.searchTotal;
                    setItem((Item[])accountWarehouseReq.datas);
                    accountWarehouseReq = null;
                }
            }

            for (int i = 0; i < warehouseItemToPlayerBags.Length; i++)
            {
                if (warehouseItemToPlayerBags[i] != null)
                {
                    if (warehouseItemToPlayerBags[i].isEnd)
                    {
                        // Error 1 and error 2 each set a dialog message, error 3 asks the dialog
                        // for all item data again, and error 4 does nothing.
                        if (warehouseItemToPlayerBags[i].error == 1)
                        {
                            fieldWarehouseDialog.mesInfo = FieldWarehouseDialog.INFO_SERVER_ERROR;
                        }
                        else if (warehouseItemToPlayerBags[i].error == 2)
                        {
                            fieldWarehouseDialog.mesInfo = FieldWarehouseDialog.INFO_CRITICAL_ERROR;
                        }
                        else if (warehouseItemToPlayerBags[i].error == 3)
                        {
                            fieldWarehouseDialog.requestAllItemData();
                        }
                        else if (warehouseItemToPlayerBags[i].error == 4)
                        {
                        }

                        // Items the server reports as received are merged into the player's bag
                        // whatever the key.
                        if (warehouseItemToPlayerBags[i].receivedItems != null)
                        {
                            FieldData.PLAYER_ITEMBAG.merge(fieldScene, warehouseItemToPlayerBags[i].receivedItems);
                            warehouseItemToPlayerBags[i].receivedItems = null;
                        }

                        // Older transfers are only cleared, since a later reload has already
                        // replaced the list they changed.
                        if (updateCount == warehouseItemToPlayerBags[i].key)
                        {
                            if (warehouseItemToPlayerBags[i].result)
                            {//アイテムベルに残った場合のみ再更新
                                isUpdate = true;
                            }
                            else
                            {//アイテムの数が足りない場合など
                                returnItem(warehouseItemToPlayerBags[i].item);
                            }
                        }
                        // Frees the slot for reuse, and isConnect stops counting this transfer.
                        warehouseItemToPlayerBags[i] = null;
                    }
                }
            }
        }
    }
}

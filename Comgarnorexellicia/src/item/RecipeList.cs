/*
 * Keeps the recipes that fill a limited number of slots. read loads the slot count and the recipe
 * ids from a stream, add and delete replace the array in place, and getMenu spreads the list over
 * every slot. add does nothing when no slot is free or the recipe is already listed, so add alone
 * never takes the list past slotMax.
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
    public class RecipeList
    {
        public int slotMax;
        private MasterItemRecipe[] mstRecipes;

        public RecipeList()
        {
        }

        /// <summary>
        /// Reads the slot count, then a recipe count, then that many 1-based recipe ids, each
        /// looked up in the master table at id - 1.
        /// </summary>
        public void read(DataInputStream dis)
        {
            slotMax = dis.readInt();

            mstRecipes = new MasterItemRecipe[dis.readInt()];
            for (int i = 0; i < mstRecipes.Length; i++)
            {
                mstRecipes[i] = MasterData.MASTER_ITEM_RECIPES[dis.readInt() - 1];
            }
        }

        public bool isAdd()
        {
            // With slotMax 5 and 3 recipes a slot is free and this returns true; with 5 recipes it
            // returns false.
            if (slotMax > mstRecipes.Length)
            {
                return true;
            }
            return false;
        }

        public bool isRecipe(int mstRecipeId)
        {
            for (int i = 0; i < mstRecipes.Length; i++)
            {
                if (mstRecipeId == mstRecipes[i].id)
                {
                    return true;
                }
            }
            return false;
        }

        public void add(int mstRecipeId)
        {
            if (!isAdd())
            {
                return;
            }
            if (isRecipe(mstRecipeId))
            {
                return;
            }
            // Builds an array one longer, copies the old entries in order and appends the new
            // recipe last.
            MasterItemRecipe[] mstRecipes = new MasterItemRecipe[this.mstRecipes.Length + 1];
            for (int i = 0; i < this.mstRecipes.Length; i++)
            {
                mstRecipes[i] = this.mstRecipes[i];
            }
            mstRecipes[mstRecipes.Length - 1] = MasterData.MASTER_ITEM_RECIPES[mstRecipeId - 1];
            this.mstRecipes = mstRecipes;
        }

        public void delete(int mstRecipeId)
        {
            if (!isRecipe(mstRecipeId))
            {
                return;
            }
            // The new array is one shorter; i0 fills it in order with every recipe whose id
            // differs from mstRecipeId.
            MasterItemRecipe[] mstRecipes = new MasterItemRecipe[this.mstRecipes.Length - 1];
            int i0 = 0;
            for (int i1 = 0; i1 < this.mstRecipes.Length; i1++)
            {
                if (mstRecipeId != this.mstRecipes[i1].id)
                {
                    mstRecipes[i0] = this.mstRecipes[i1];
                    i0++;
                }
            }
            this.mstRecipes = mstRecipes;
        }

        public MasterItemRecipe[] getMenu()
        {
            // Has slotMax entries with the recipes first in list order and the rest null, so 3
            // recipes over 5 slots leave the last two null.
            MasterItemRecipe[] mirs = new MasterItemRecipe[slotMax];
            for (int i = 0; i < mstRecipes.Length; i++)
            {
                mirs[i] = mstRecipes[i];
            }
            return mirs;
        }
    }
}

/*
 * Parses the item recipe master list. The constructor sets category 2 and command 34 and calls the
 * base requestAll(). getParameter reads the header, an int count and that many MasterItemRecipe
 * records into datas. Nothing is written as request parameters.
 */
using com.garnorex.ellicia.master.item;
using java.io;
using System;

namespace com.garnorex.ellicia.network.protocol.request.master
{
    public class MasterItemRecipeRequest : DataRequestProtocol
    {
        /**
         * 
         * コンストラクタ
         */
        public MasterItemRecipeRequest()
        {
            category = 2;
            command = 34;
            requestAll();
        }

        /**
         * 返信処理
         */
        public override bool getParameter(DataInputStream dis)
        {
            try
            {
                this.getResponseHeader(dis);

                // The array is sized straight from the int on the wire, so the loop below reads
                // exactly that many records; a zero count stores an empty array.
                MasterItemRecipe[] masterItems = new MasterItemRecipe[dis.readInt()];

                for (int i = 0; i < masterItems.Length; i++)
                {
                    masterItems[i] = new MasterItemRecipe();
                    masterItems[i].read(dis);
                }

                // マスターデータをset
                this.datas = masterItems;
            }
            catch (Exception e)
            {
                ExMethod.printStackTrace(e);
                this.datas = null;
                return false;
            }
            return true;
        }

        /**
         * パラメータ設定処理
         */
        protected override void setOriginalParameter(DataOutputStream dos)
        {
        }
    }
}

/*
 * Uploads a list of per-map arrow records, or an empty list, in one request and does nothing with
 * the reply. The first constructor keeps four caller-owned arrays that setParameter reads in
 * parallel by index. The second constructor leaves them all null, so only a zero count is written.
 */
using System;
using java.io;
using com.garnorex.ellicia.character.status;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.framework.job.field;
using com.garnorex.ellicia.network.protocol;
using com.garnorex.ellicia.skill;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.guild;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.change_types_of_machine;
using com.garnorex.ellicia.ui.dialog.field;
using com.garnorex.ellicia.ui.menu.field;
namespace com.garnorex.ellicia
{
	namespace network.protocol.set.player
	{
		
		public class GuideArrowSaveDataSet : DataSetProtocol
		{
			
			
			
			/// <summary> マップID</summary>
			private int[] fieldID;
			/// <summary> 矢印物ID</summary>
			private int[] arrowID;
			/// <summary> 表示ステータス</summary>
			private byte[] byteData;
			private System.String[] str_limit85;
			/// <summary> コンストラクター</summary>
			public GuideArrowSaveDataSet(int[] fieldId, int[] arrowID, byte[] byteData, System.String[] str_limit85)
			{
				category = 5;
				command = 84;
				fieldID = fieldId;
				this.arrowID = arrowID;
				this.byteData = byteData;
				this.str_limit85 = str_limit85;
			}
			
			/// <summary> コンストラクタ－(データ送信しない場合)</summary>
			public GuideArrowSaveDataSet()
			{
				category = 5;
				command = 84;
				fieldID = null;
				arrowID = null;
				byteData = null;
				str_limit85 = null;
			}
			
			/// <summary> Set データ送信</summary>
			/// <returns> paratmeter送信
			/// </returns>
			public override bool setParameter(DataOutputStream dos)
			{
				try
				{
					setRequestHeader(dos);
					if (fieldID == null)
					{
						dos.writeInt(0);
					}
					else
					{
						// The record count comes from fieldID alone, so arrowID, byteData and
						// str_limit85 must be at least as long; otherwise the indexing throws and
						// the catch returns false. Example: two map ids give a count of 2,
						// followed by two records each made of int, int, byte and UTF string.
						dos.writeInt(fieldID.Length);
						for (int i = 0; i <= fieldID.Length - 1; i++)
						{
							dos.writeInt(fieldID[i]);
							dos.writeInt(arrowID[i]);
							dos.writeByte(byteData[i]);
							dos.writeUTF(str_limit85[i]);
						}
					}
				}
				catch (System.Exception e)
				{
					ExMethod.printStackTrace(e);
					return false;
				}
				return true;
			}
			
			public override void  dispose()
			{
			}
			
			protected override void  getOriginalParameter(DataInputStream dis)
			{
			}
		}

	}
}

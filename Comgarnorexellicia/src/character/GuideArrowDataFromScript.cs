/*
 * Holds one guide-arrow record built from script data. The two constants name values for
 * processType, which defaults to 0. The two-argument constructor sets only the field id and the
 * arrow id, so the string fields stay null and the other ints stay 0.
 */
using com.garnorex.ellicia.data.@field;
using com.garnorex.ellicia.field;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.ui;
using com.garnorex.ellicia.ui.image;
using com.garnorex.ellicia.ui.menu;
using com.tordetra.ui;
using com.tordetra.ui.graphics3d;
using com.tordetra.ui.util3d;
using com.tordetra.util;

namespace com.garnorex.ellicia.character
{
	public class GuideArrowDataFromScript
	{
		public int Id;
		public int type;
		public string target;
		public int fieldId;
		public string condition;
		public int processType;
		public const int VANISH_PROCESS		= 1;
		public const int HIDDEN_PROCESS		= 2;

		public GuideArrowDataFromScript(int id, int type, string target, int fieldId, string condition, int processType=0)
		{
			this.Id		= id;
			this.type		= type;
			this.target	= target;
			this.fieldId	= fieldId;
			this.condition	= condition;
			this.processType = processType;
		}
		
		public GuideArrowDataFromScript(int fieldId, int arrowId)
		{
			this.fieldId	= fieldId;
			this.Id		= arrowId;
		}
	}
}

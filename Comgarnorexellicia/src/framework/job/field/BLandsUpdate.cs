/*
 * Steps the animation of every non-null B-land geometry each frame and moves follow-up geometry to
 * the player. With field effects on, every follow-up geo follows; with them off, only geos whose
 * FieldConfig.B_LAND_LEVELS entry equals NORMAL_LEVEL do.
 */
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.field;
using com.garnorex.ellicia.framework.scene;

namespace com.garnorex.ellicia.framework.job.field { 
	public class BLandsUpdate : Job {
		public string errorName()
		{
			return "BlandsUpdate";
		}

		public BLandsUpdate(FieldScene fs)
		{
			this.fieldScene = fs;
		}

		public bool onExecute(GameThread gt)
		{
			for (int i = 0; i < fieldScene.field.bLands.Length; ++i)
			{
				FieldGeo geo = fieldScene.field.bLands[i];
				if (geo != null)
				{
					geo.stepAnimation();

					if (Configuration.ON == Configuration.PARAMETERS[Configuration.ID_FIELDEFFECT - 1].value)
					{
						if (geo.isFollowUp == true)
							geo.syncPC(fieldScene.pc.position);
					}
					else
					{
						// bLands and B_LAND_LEVELS share index i, so the level table must cover
						// every bLands slot.
						if ((FieldConfig.NORMAL_LEVEL == FieldConfig.B_LAND_LEVELS[i]) && (geo.isFollowUp == true))
							geo.syncPC(fieldScene.pc.position);
					}
				}
			}

			return true;
		}

		private FieldScene fieldScene;
	}
}

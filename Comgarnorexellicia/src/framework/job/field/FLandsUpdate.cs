/*
 * Steps the animation of every non-null field-only land piece, and moves pieces marked isFollowUp
 * to the player position through syncPC. With the field effect option on, every follow-up piece is
 * synced. With it off, only pieces whose entry in FieldConfig.F_LAND_LEVELS equals NORMAL_LEVEL
 * are synced.
 */
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.@field;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.config;


namespace com.garnorex.ellicia.framework.job.field
{
    /**
	 * フィールドのみに存在する地表の更新.
	 */
    public class FLandsUpdate : Job
    {
        private FieldScene fieldScene;

        public string errorName()
        {
            return "FLandsUpdate";
        }

        /**
		 * コンストラクタ.
		 * @param	fieldScene フィールドシーン
		 */
        public FLandsUpdate(FieldScene fs)
        {
            fieldScene = fs;
        }

        /**
		 * メイン処理.
		 * @param	gt ゲームスレッド
		 * @return	継続するなら true / 継続しないなら false
		 */
        public bool onExecute(GameThread gt)
        {
            for (int i = 0; i < fieldScene.field.fLands.Length; i++)
            {
                FieldGeo fLand = fieldScene.field.fLands[i];

                if (null != fLand)
                {
                    // エミッタグループなどまとめてアニメーション.
                    fLand.stepAnimation();

					// PARAMETERS is indexed with ID_FIELDEFFECT - 1, so option ids are 1-based.
					if (Configuration.ON == Configuration.PARAMETERS[Configuration.ID_FIELDEFFECT-1].value) {
						// プレイヤーの側に寄せる場合
						if (fLand.isFollowUp)
						{
							fLand.syncPC(fieldScene.pc.position);
						}
					} else {
						// F_LAND_LEVELS is indexed by the same i as fLands, so it has to be at
						// least as long as fLands.
						if (FieldConfig.NORMAL_LEVEL == FieldConfig.F_LAND_LEVELS[i]) {
							if (fLand.isFollowUp)
							{
								fLand.syncPC(fieldScene.pc.position);
							}
						}
					}
                }
            }

            return true;
        }
    }
}

/*
 * Shows one model file and its textures, taken as references from shared reference containers,
 * through the Model figure and textures fields once they have loaded. create is polled: it copies
 * the figure when its reference is ready and otherwise sets the caller's priority on the
 * reference, and it fills the textures only once every texture reference is ready. dispose hands
 * each reference back to its container by id, while EffectDispose just drops them. An instance
 * made with the parameterless constructor gets its references from SingleEffectPartModel, which
 * draws on the effect containers instead.
 */
namespace com.garnorex.ellicia.character.model
{
    /// <summary>
    /// 単体パーツのみのモデル
    /// </summary>
    public class SinglePartModel : Model
    {
        /// <summary>
        /// 参照MBAC
        /// </summary>
        private com.garnorex.ellicia.media.reference.RefFigure refFigure;
        /// <summary>
        /// 参照テクスチャ
        /// </summary>
        private com.garnorex.ellicia.media.reference.RefTexture[] refTextures;

        /// <summary>
        /// 単体パーツのみのモデルを生成する
        /// </summary>
        /// <param name="mbacId">モデルファイルID</param>
        /// <param name="textureIds">テクスチャファイルID</param>
        public SinglePartModel(Integer mbacId, Integer[] textureIds) : base()
        {
            // References are requested at PRIORITY_MIN; create later sets the caller's priority on
            // any that are still pending.
            refFigure = com.garnorex.ellicia.media.reference.RefBaseContainer.figure.get(mbacId, com.garnorex.ellicia.media.reference.RefBase.PRIORITY_MIN);
            refTextures = new com.garnorex.ellicia.media.reference.RefTexture[textureIds.Length];
            for (int i = 0; i < textureIds.Length; i++)
            {
                refTextures[i] = com.garnorex.ellicia.media.reference.RefBaseContainer.texture.get(textureIds[i], com.garnorex.ellicia.media.reference.RefBase.PRIORITY_MIN);
            }
        }

        public SinglePartModel() : base()
        {

        }

        /// <summary>
        /// Fills the same two fields from the EffectFigure and EffectTexture containers. On a
        /// parameterless instance it must run before create, which reads refFigure and refTextures.
        /// </summary>
        public void SingleEffectPartModel(Integer mbacId, Integer[] textureIds)
        {
            refFigure = com.garnorex.ellicia.media.reference.RefBaseContainer.EffectFigure.getEffect(mbacId, com.garnorex.ellicia.media.reference.RefBase.PRIORITY_MIN);
            refTextures = new com.garnorex.ellicia.media.reference.RefTexture[textureIds.Length];
            for (int i = 0; i < textureIds.Length; i++)
            {
                refTextures[i] = com.garnorex.ellicia.media.reference.RefBaseContainer.EffectTexture.getEffect(textureIds[i], com.garnorex.ellicia.media.reference.RefBase.PRIORITY_MIN);
            }
        }

        public override void create(sbyte priority)
        {
            if (isCreated())
            {
                // 生成済みの場合は何もしない
                return;
            }
            if (null == figure)
            {
                // Until the figure reference is ready, this only passes the priority on; the next
                // create call checks again.
                if (refFigure.isCreated)
                {
                    figure = refFigure.figure;
                }
                else
                {
                    refFigure.setPriority(priority);
                }
            }
            if (null == textures)
            {
                // textureNull stays true only if no texture reference is still pending, and only
                // then is textures assigned; an empty textureIds array gives textures at once.
                bool textureNull = true;
                for (int i = 0; i < refTextures.Length; i++)
                {
                    if (!refTextures[i].isCreated)
                    {
                        refTextures[i].setPriority(priority);
                        textureNull = false;
                    }
                }
                if (textureNull)
                {
                    textures = com.garnorex.ellicia.media.reference.RefTexture.getTextures(refTextures);
                }
            }
        }

        /// <summary>
        /// 解放
        /// </summary>
        public override void dispose()
        {
            // Each reference is returned with Out under its id, and every field is cleared so
            // isCreated becomes false.
            figure = null;
            textures = null;
            if (null != refFigure)
            {
                com.garnorex.ellicia.media.reference.RefBaseContainer.figure.Out(refFigure.id);
                refFigure = null;
            }
            if (null != refTextures)
            {
                for (int i = 0; i < refTextures.Length; i++)
                {
                    com.garnorex.ellicia.media.reference.RefBaseContainer.texture.Out(refTextures[i].id);
                    refTextures[i] = null;
                }
            }
            refTextures = null;
        }

        public override void EffectDispose()
        {
            // Drops the references without calling Out on any container.
            figure = null;
            textures = null;
            if (null != refFigure)
            {
                refFigure = null;
            }
            if (null != refTextures)
            {
                for (int i = 0; i < refTextures.Length; i++)
                {
                    refTextures[i] = null;
                }
            }
            refTextures = null;
        }

        /// <summary>
        /// 武器スロットのタイプを取得する
        /// </summary>
        /// <returns>武器スロットのタイプ</returns>
        public override int getWeaponId()
        {
            // This model carries no weapon, so it always reports 0.
            return 0;
        }

        /// <summary>
        /// 生成済みか
        /// </summary>
        /// <returns>生成済みか</returns>
        public override bool isCreated()
        {
            // Both the figure and the texture array must be set; a figure with pending textures
            // still counts as not created.
            if ((null != figure) && (null != textures))
            {
                return true;
            }
            return false;
        }

        public override com.tordetra.ui.graphics3d.Figure getFigure()
        {
            return figure;
        }
    }
}

/*
 * Loads the game's shared reference media and effect tables at startup and keeps them in static
 * fields. load reads initialdata.txt section by section, where each value is a "file,id" pair,
 * gets the reference object for that id from RefBaseContainer and fills it from the file under the
 * section's folder. It then registers two fixed entries that have no file, runs PCModel and
 * CharacterBase loading, and reads effect_data.txt into Effect's lists. The loading screen moves
 * from 10 to 60 percent along the way. reload recreates the textures through their containers and
 * registers the fixed entries again, adding 5 percent per step.
 */
using com.garnorex.ellicia.media.reference;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.character.model;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.util;
using com.garnorex.ellicia.effect;

namespace com.garnorex.ellicia.data {
    public abstract class InitialData {
        /// <summary>
        /// Filled by load in the same order as the lines of the matching config section.
        /// </summary>
        private static RefMbac[] MBACS;
        private static RefFigure[] FIGURES;

        private static RefTexture[] TEXTURES;

        private static RefAT[] ATS;
        private static RefMT[] MTS;

        private static RefMediaSound[] BGMS;

        private static RefFigure[] EFFECT_MBAC;
        private static RefAT[] EFFECT_MTRA;
        private static RefTexture[] EFFECT_TEXTURE;

        // 決め打ちで作成するデータ
        private static RefTexture TEXTURE_HAIR_COLOR;
        private static RefMT MT_NON_FILE;

        public static void load() {
            Configure configure = null;
            try {
                // initialdata.txtから初期加工
                configure = new Configure();
                configure.create("initialdata.txt", false);
                // 10％
                LoadingScreen.Instance.SetPercent(10);
                
                // Each value is split on commas: token 0 is a file name under the section's folder
                // and token 1 an integer id, so "x,3" gives Resource("mbac/x") and id 3. A
                // non-numeric id makes int.Parse throw FormatException, which ends load after the
                // finally block has run.
                string[] data = configure.getValues("MBAC");
                MBACS = new RefMbac[data.Length];
                for (int i = 0; i < data.Length; i++) {
                    string[] token = StringUtil.split(data[i], ',');
                    Resource res = new Resource("mbac/" + token[0]);
                    Integer id = new Integer(int.Parse(token[1]));

                    // The object for this id is fetched at the lowest priority, then create fills
                    // it from the bytes of the resource file.
                    MBACS[i] = RefBaseContainer.mbac.get(id, RefBase.PRIORITY_MIN);
                    MBACS[i].create(res.data);
                }

                data = configure.getValues("FIGURE");
                FIGURES = new RefFigure[data.Length];
                for (int i = 0; i < data.Length; i++) {
                    string[] token = StringUtil.split(data[i], ',');
                    // FIGURE entries read from the same mbac/ folder as MBAC but are stored in the
                    // figure container as RefFigure objects.
                    Resource res = new Resource("mbac/" + token[0]);
                    Integer id = new Integer(int.Parse(token[1]));

                    FIGURES[i] = RefBaseContainer.figure.get(id, RefBase.PRIORITY_MIN);
                    FIGURES[i].create(res.data);
                }
                // 20％
                LoadingScreen.Instance.SetPercent(20);

                data = configure.getValues("TEXTURE");
                TEXTURES = new RefTexture[data.Length];
                for (int i = 0; i < data.Length; i++) {
                    string[] token = StringUtil.split(data[i], ',');
                    Resource res = new Resource("texture/" + token[0]);
                    Integer id = new Integer(int.Parse(token[1]));

                    TEXTURES[i] = RefBaseContainer.texture.get(id, RefBase.PRIORITY_MIN);
                    TEXTURES[i].create(res.data);
                }

                // The MTRA section fills ATS from mtra/, and the TRACE section below fills MTS
                // from mt/, so the section names differ from the array names.
                data = configure.getValues("MTRA");
                ATS = new RefAT[data.Length];
                for (int i = 0; i < data.Length; i++) {
                    string[] token = StringUtil.split(data[i], ',');
                    Resource res = new Resource("mtra/" + token[0]);
                    Integer id = new Integer(int.Parse(token[1]));

                    ATS[i] = RefBaseContainer.at.get(id, RefBase.PRIORITY_MIN);
                    ATS[i].create(res.data);

                }
                // 30％
                LoadingScreen.Instance.SetPercent(30);

                data = configure.getValues("TRACE");
                MTS = new RefMT[data.Length];
                for (int i = 0; i < data.Length; i++)
                {
                    string[] token = StringUtil.split(data[i], ',');
                    Resource res = new Resource("mt/" + token[0]);
                    Integer id = new Integer(int.Parse(token[1]));

                    MTS[i] = RefBaseContainer.mt.get(id, RefBase.PRIORITY_MIN);
                    MTS[i].create(res.data);
                }

                // N用
                if (Ellicia.isN)
                {
                    data = configure.getValues("N_BGM");
                }
                else
                {
                    data = configure.getValues("BGM");
                }

                BGMS = new RefMediaSound[data.Length];
                for(int i = 0; i < data.Length; i++){
                }
                // 40％
                LoadingScreen.Instance.SetPercent(40);

                
                // 決め打ち
                TEXTURE_HAIR_COLOR = RefBaseContainer.texture.get(new Integer(RefTexture.ID_HAIR_COLOR), RefBase.PRIORITY_MIN);
                // These two fixed ids have no file behind them. Setting isCreated marks them as
                // created without calling create.
                TEXTURE_HAIR_COLOR.isCreated = true;

                MT_NON_FILE = RefBaseContainer.mt.get(new Integer(RefMT.ID_NON_FILE), RefBase.PRIORITY_MIN);
                MT_NON_FILE.isCreated = true;

                // 概念PC用のモデルを作成
                PCModel.load();
                // キャラクター
                CharacterBase.load();

                // 50％
                LoadingScreen.Instance.SetPercent(50);

                // エフェクトデータを初期化
                // effect_dataから初期加工
                configure.create("effect_data.txt", false);
                // The same Configure is reused for effect_data.txt. Effect entries are only stored
                // as EffectData(id, resource) pairs, and no reference object is built here.
                data = configure.getValues("MBAC");
                // Clearing first brings Count to 0, so setting Capacity to the entry count cannot
                // fall below Count and throw. The list is also sized once and does not have to
                // grow during the loop.
                Effect.EffectFigList.Clear();
                Effect.EffectFigList.Capacity = data.Length;
                for(int i = 0; i < data.Length; i++){
                    string[] token = StringUtil.split(data[i], ',');
                    Resource res = new Resource("EffectMbac/" + token[0]);
                    Integer id = new Integer(int.Parse(token[1]));
                    Effect.EffectFigList.Add(new EffectData(id, res));
                }
                data = configure.getValues("TEXTURE");
                Effect.EffectTexList.Clear();
                Effect.EffectTexList.Capacity = data.Length;
                for(int i = 0; i < data.Length; i++){
                    string[] token = StringUtil.split(data[i], ',');
                    Resource res = new Resource("EffectTexture/" + token[0]);
                    Integer id = new Integer(int.Parse(token[1]));
                    Effect.EffectTexList.Add(new EffectData(id, res));
                }
                // 60％
                LoadingScreen.Instance.SetPercent(60);

                data = configure.getValues("MTRA");
                Effect.EffectMtraList.Clear();
                Effect.EffectMtraList.Capacity = data.Length;
                for(int i = 0; i < data.Length; i++){
                    string[] token = StringUtil.split(data[i], ',');
                    Resource res = new Resource("EffectMtra/" + token[0]);
                    Integer id = new Integer(int.Parse(token[1]));
                    Effect.EffectMtraList.Add(new EffectData(id, res));
                }

                // ダメージ表示初期化
                DamageView.InitTexture();

            }
            finally {
                // Runs even when loading throws, so the config is disposed and
                // Tools_common.SystemGCCollect is called on both success and failure.
                configure.dispose();
                configure = null;

                Tools_common.SystemGCCollect();
            }
        }


        // ダウンロードしなおしたときにOpenGL周りの再読み込みを行なう
        public static void reload() {
            Configure configure = null;
            try {
                // Each step adds 5 to the loading screen's current value. There are 13 such calls,
                // so reload adds 65 in total.
                LoadingScreen.Instance.AddPercent(5);
                RefBaseContainer.texture.RecreateTexture(false);

                configure = new Configure();
                LoadingScreen.Instance.AddPercent(5);

                LoadingScreen.Instance.AddPercent(5);


                LoadingScreen.Instance.AddPercent(5);

                LoadingScreen.Instance.AddPercent(5);

                LoadingScreen.Instance.AddPercent(5);



                LoadingScreen.Instance.AddPercent(5);

                LoadingScreen.Instance.AddPercent(5);






                // 決め打ち
                TEXTURE_HAIR_COLOR = RefBaseContainer.texture.get(new Integer(RefTexture.ID_HAIR_COLOR), RefBase.PRIORITY_MIN);
                // The fixed entries are fetched again and marked created, in the same way as in
                // load.
                TEXTURE_HAIR_COLOR.isCreated = true;

                MT_NON_FILE = RefBaseContainer.mt.get(new Integer(RefMT.ID_NON_FILE), RefBase.PRIORITY_MIN);
                MT_NON_FILE.isCreated = true;
                LoadingScreen.Instance.AddPercent(5);

                LoadingScreen.Instance.AddPercent(5);


                LoadingScreen.Instance.AddPercent(5);





                // Effect textures are recreated through their own container, with true passed
                // where the main textures used false.
                RefBaseContainer.EffectTexture.RecreateTexture(true);
                LoadingScreen.Instance.AddPercent(5);

                LoadingScreen.Instance.AddPercent(5);





            }
            finally {
                // As in load, cleanup and Tools_common.SystemGCCollect run whether or not the
                // reload succeeds.
                configure.dispose();
                configure = null;

                Tools_common.SystemGCCollect();
            }
        }
    }

}

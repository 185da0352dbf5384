/*
 * Keeps the title screen's background music in line with the mute setting, once per frame. The
 * first run loads the scene's BGM. After that, each run starts playback if mute is off and nothing
 * is playing, calls check while it plays, or stops the music when mute is on.
 */
using com.garnorex.ellicia;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.media.sd;
using com.tordetra.ui;

namespace com.garnorex.ellicia.framework.job.title
{
    /// <summary>タイトル画面の音楽制御クラスです。</summary>
    public class BGMControl : Job
    {
        #region フィールド
        private TitleScene titleScene = null;

/// <summary> 初回実行フラグ(再生準備、再生時にtrue)
/// </summary>
        private bool isLoad;
        #endregion フィールド

        #region 定数
        #endregion 定数

        #region メソッド
        /// <summary>エラー番号を返します。</summary>
        public string errorName()
        {
            return "BGMControl";
        }
        /// <summary>コンストラクタです。</summary>
        /// <param name="ts">タイトルシーンオブジェクト</param>
        public BGMControl(TitleScene ts)
        {
            titleScene = ts;
            // Loading is put off until the first onExecute rather than done in the constructor.
            isLoad = true;
        }

        /// <summary>機能を実行します。</summary>
        /// <param name="gt">ゲームスレッド</param>
        public bool onExecute(GameThread gt)
        {
            #region 試作版・試験用・製品版 共通処理
            // The scene's BGM object is read again every frame, so the job has no copy of its own.
            BGM bgm = titleScene.bgm;
            if (isLoad)
            {
                bgm.load();
                // Cleared straight after loading, so load runs once for each instance of this job.
                isLoad = false;
            }
            // -------------- 音楽取り決め表に基づく。 Updated：2008-11-27 ここから --------------/
            //  音量＆再生は、MasterDataにてチェック。全ての音楽共通。
            //  ON状態の時はBGM再生、OFF状態でストップ。
            if (Configuration.PARAMETERS[Configuration.ID_MUTE - 1].value == Configuration.OFF)
            {
                //ミュートOFF状態(おん)
                if (bgm.isPlay == false)
                {
                    //BGM再生
                    bgm.play();
                }
                else
                {
                    //再生継続状態だと判定している音楽がある場合、おんじゃなくてもデータ保持をチェックする。
                    bgm.check();
                }
            }
            else
            {
                //ミュートON状態(おふ)
                //BGM停止
                if (bgm.isPlay == true)
                {
                    // Stops only if playing, so further frames with mute on make no more calls.
                    bgm.off();
                }
            }
            #endregion 試作版・試験用・製品版 共通処理
            // -------------- 音楽取り決め表に基づく。 Updated：2008-11-27 ここまで --------------/
            return true;
        }
        #endregion メソッド
    }
}

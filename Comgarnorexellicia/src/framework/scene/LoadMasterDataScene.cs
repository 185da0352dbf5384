/*
 * Fills the static MasterData tables the game needs before character selection, on a background
 * thread started by onCreate. Init runs InitialData.load and then calls InitMain again and again
 * until it succeeds, gives up after repeated failures, or onPause raises the abort flag. InitMain
 * reads local text and CSV files for motion and effect tables, queues server master requests on
 * one GameServerHttpConnector, and sends them in rounds with request(false). It then copies each
 * response's datas into MasterData, mostly into arrays indexed by id minus one. Each table is
 * guarded by a null check, so a retry mostly fetches only what is still missing.
 */
namespace com.garnorex.ellicia.framework.scene
{
    using com.garnorex.android;
    using com.garnorex.ellicia.character.motion;
    using com.garnorex.ellicia.config;
    using com.garnorex.ellicia.configuration;
    using com.garnorex.ellicia.data;
    using com.garnorex.ellicia.effect;
    using com.garnorex.ellicia.effect.animation;
    using com.garnorex.ellicia.job;
    using com.garnorex.ellicia.master;
    using com.garnorex.ellicia.master.item;
    using com.garnorex.ellicia.master.skill;
    using com.garnorex.ellicia.mount;
    using com.garnorex.ellicia.network;
    using com.garnorex.ellicia.network.model;
    using com.garnorex.ellicia.network.protocol.request;
    using com.garnorex.ellicia.network.protocol.request.master;
    using com.garnorex.ellicia.ui;
    using com.garnorex.ellicia.util;
    using java.io;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Threading;

    /// <summary>
    /// Scene whose work runs off the game thread: onExecute does nothing, and progress is reported
    /// only through LoadingScreen.Instance.SetPercent. Control leaves the scene only through
    /// Ellicia.gameThread.reserveScene, which is set to CharacterSelectScene on success or to
    /// TitleScene after repeated failure.
    /// </summary>
    public class LoadMasterDataScene : Scene
    {
        /// <summary>
        /// Number of failed InitMain attempts after which loading gives up. It is static and not
        /// readonly, so every instance shares one value; the catch block also sets count straight
        /// to it when retrying should stop at once.
        /// </summary>
        private static int MAX_LOOP_COUNT = 5;
        /// <summary>
        /// Failures counted by the catch in InitMain. Only the constructor sets it to 0, so
        /// failures add up across all retries of one scene instance; once it reaches
        /// MAX_LOOP_COUNT, the finally block ends the loop.
        /// </summary>
        private int count;
        /// <summary>
        /// Connector that carries every master request. It is created in onCreate and set to null
        /// in onDispose; if InitMain's catch finds it null, loading gives up instead of retrying.
        /// </summary>
        public GameServerHttpConnector gameServerConnector;
        /// <summary>
        /// Loop-exit flag for Init. InitMain sets it to true on success, and its finally block sets
        /// it when giving up.
        /// </summary>
        private bool m_isInit = false;
        /// <summary>
        /// Set by onPause on another thread and checked at several points in Init and InitMain.
        /// When it is set, loading returns early without an error dialog or a scene change.
        /// </summary>
        private bool mAbortLoadingFlag = false;

        public LoadMasterDataScene()
        {
            this.count = 0;
        }

        /// <summary>
        /// Records resume point 2 and the error-code scene, then creates the connector before Init
        /// starts on a new thread. Starting the thread first would let InitMain read a null
        /// connector and give up at once.
        /// </summary>
        public void onCreate()
        {
            GLView1.mResumePoint = 2;
            ErrorCode.setCodeScene(ErrorCode.CODE_SCENE_LOAD_MASTERDATA);
            this.gameServerConnector = new GameServerHttpConnector(NetworkConfig.GAME_SERVER);
            _ = GameThread.isConstantLoading;
            new Thread(new ThreadStart(this.Init)).Start();
        }

        /// <summary>
        /// Disposes the connector and drops the reference. If the loader thread is still inside
        /// InitMain, its next use of the field throws, and the catch there sees the null and stops
        /// retrying.
        /// </summary>
        public void onDispose()
        {
            this.gameServerConnector.dispose();
            this.gameServerConnector = null;
        }

        /// <summary>
        /// Does nothing per frame; all loading happens on the thread started in onCreate.
        /// </summary>
        public void onExecute(GameThread gt)
        {
        }

        /// <summary>
        /// Entry point of the loader thread. It marks constant loading, runs InitialData.load
        /// inside a no-GC period, and then retries InitMain. isConstantLoading is cleared only when
        /// the retry loop ends, and the early return after an abort skips that step.
        /// </summary>
        public void Init()
        {
            GameThread.isConstantLoading = true;
            Tools_common.timeMeasurerStart("InitialData.load()");
            // Opens a no-GC period of 20000 around InitialData.load. The endNoGcPeroid call two
            // lines below closes it before the master data phase starts.
            Tools_common.setNoGcPeriod(20000);
            InitialData.load();
            Tools_common.endNoGcPeroid();
            Tools_common.timeMeasurerStop();
            // A pause that arrives during InitialData.load skips the master data phase entirely.
            if (this.mAbortLoadingFlag)
            {
                return;
            }
            // Each InitMain call either throws, which bumps count, or sets m_isInit. So this loop
            // ends after at most MAX_LOOP_COUNT failures, or once a pause has set the abort flag;
            // the scene that the resume creates (resume point 2) then loads again.
            this.m_isInit = false;
            while (!this.m_isInit && !this.mAbortLoadingFlag)
            {
                this.InitMain();
            }
            GameThread.isConstantLoading = false;
        }

        /// <summary>
        /// Makes one full attempt at filling MasterData. Each table is loaded only while its
        /// MasterData field is still null, so a table filled on an earlier attempt is neither read
        /// nor requested again. Network requests are queued with add, sent in rounds, and their
        /// datas read only after the round that carried them; each request is then disposed.
        /// Success reserves CharacterSelectScene and sets m_isInit. Any exception goes to the
        /// catch, which counts one failure.
        /// </summary>
        public void InitMain()
        {
            // These are declared before the try and start as null. A non-null local after a send
            // round means its table was missing and was requested in this attempt, and that is
            // exactly what the later copy blocks test.
            MasterLevelRequest mstLevelReq = null;
            MasterBaseTransmigrationRequest mstBaseTransReq = null;
            MasterJobLevelRequest mstJobLevelReq = null;
            MasterSocietyRequest mstSocietyReq = null;
            MasterSocietyLvRequest mstSocietyLvReq = null;
            MasterMbacEffectRequest mstMbacEffectReq = null;
            MasterSkillProficiencyRequest mstSkillProficiencyReq = null;
            MasterJobRequest mstJobReq = null;
            MasterRegionRequest mstRegionReq = null;
            MasterItemCategoryRequest mstItemCategoryReq = null;
            MasterItemUpgradeRequest mstItemUpgradeReq = null;
            MasterItemUpgradeOddsRequest mstItemUpgradeOddsReq = null;
            MasterMountRequest mstMountReq = null;
            MasterMultiHitRequest mstMultiHitReq = null;
            MasterFortBattleRequest mstFortBattleReq = null;
            MasterItemRecipeRequest[] mstItemReceiptReqArr = null;
            MasterHairRequest mstHairReq = null;
            MasterHairColorRequest mstHairColorReq = null;
            MasterFaceRequest mstFaceReq = null;
            MasterWeaponRequest mstWeaponReq = null;
            try
            {
                // Checked before any work, so a pause that arrived between attempts stops loading
                // at once. The finally block still runs on this return, but it only acts once
                // count has reached MAX_LOOP_COUNT.
                if (this.mAbortLoadingFlag)
                {
                    return;
                }
                // Progress rises from 60 here to 90 at the end. The hex literals below are the
                // values between, for example 0x3d is 61 and 0x55 is 85.
                LoadingScreen.Instance.SetPercent(60);
                // The motion, casting, race and attribute tables come from files read through
                // Configure and ConfigureCSV, with no request to the game server. Each loader
                // assigns its MasterData field only after every value has parsed, so a parse
                // failure leaves the field null and the file is read again on the next attempt.
                if (MasterData.PC_MOTION_TABLE == null)
                {
                    Tools_common.timeMeasurerStart("this.loadPCMotionTable()");
                    this.loadPCMotionTable();
                    Tools_common.timeMeasurerStop();
                }
                if (MasterData.PC_EMOTION_TABLE == null)
                {
                    Tools_common.timeMeasurerStart("this.loadPCEmotionTable()");
                    this.loadPCEmotionTable();
                    Tools_common.timeMeasurerStop();
                }
                if (MasterData.MAGIC_MOTION_TABLE == null)
                {
                    Tools_common.timeMeasurerStart("this.loadMagicMotionEable()");
                    this.loadMagicMotionTable();
                    Tools_common.timeMeasurerStop();
                }
                if (MasterData.MOUNT_MOTION_TABLE == null)
                {
                    Tools_common.timeMeasurerStart("this.loadMountMotionTable()");
                    this.loadMountMotionTable();
                    Tools_common.timeMeasurerStop();
                }
                if (MasterData.FISHING_MOTION_TABLE == null)
                {
                    Tools_common.timeMeasurerStart("this.loadFishingMotionTable()");
                    this.loadFishingMotionTable();
                    Tools_common.timeMeasurerStop();
                }
                if (MasterData.MASTER_CASTINGS == null)
                {
                    Tools_common.timeMeasurerStart("this.loadCasting()");
                    this.loadCasting();
                    Tools_common.timeMeasurerStop();
                }
                if (MasterData.MASTER_RACES == null)
                {
                    Tools_common.timeMeasurerStart("this.loadRace()");
                    this.loadRace();
                    Tools_common.timeMeasurerStop();
                }
                if (MasterData.MASTER_ATTRIBUTES == null)
                {
                    Tools_common.timeMeasurerStart("this.loadAttribute()");
                    this.loadAttribute();
                    Tools_common.timeMeasurerStop();
                }
                // Tips.load has no null guard, so it runs again on every attempt.
                Tools_common.timeMeasurerStart("tips.load()");
                Tips.load();
                Tools_common.timeMeasurerStop();
                LoadingScreen.Instance.SetPercent(0x3d);
                // These effect tables are indexed by id minus one, as their loaders below show.
                if (MasterData.MASTER_MOVES == null)
                {
                    Tools_common.timeMeasurerStart("this.loadMoveEffect()");
                    this.loadMoveEffect();
                    Tools_common.timeMeasurerStop();
                }
                if (MasterData.MASTER_MOTION_SYNCHROS == null)
                {
                    Tools_common.timeMeasurerStart("this.loadMotionSynchroEffect()");
                    this.loadMotionSynchroEffect();
                    Tools_common.timeMeasurerStop();
                }
                if (MasterData.MASTER_PARTICLES == null)
                {
                    Tools_common.timeMeasurerStart("this.loadParticleEffect()");
                    this.loadParticleEffect();
                    Tools_common.timeMeasurerStop();
                }
                LoadingScreen.Instance.SetPercent(0x3e);
                // This is the last abort check before any network request is queued.
                if (this.mAbortLoadingFlag)
                {
                    return;
                }
                LoadingScreen.Instance.SetPercent(0x3f);
                LoadingScreen.Instance.SetPercent(0x40);
                LoadingScreen.Instance.SetPercent(0x41);
                // First send round: the level, transmigration, job level, society and society
                // level requests are queued here. They are sent together at the isEnd check below,
                // before any later request is queued.
                if (MasterData.MASTER_BASELEVELS == null)
                {
                    Tools_common.timeMeasurerStart("request level master");
                    mstLevelReq = new MasterLevelRequest();
                    mstLevelReq.requestAll();
                    this.gameServerConnector.add(mstLevelReq);
                    Tools_common.timeMeasurerStop();
                }
                if (MasterData.MASTER_BASE_TRANSMIGRATIONS == null)
                {
                    Tools_common.timeMeasurerStart("request migration master");
                    mstBaseTransReq = new MasterBaseTransmigrationRequest();
                    mstBaseTransReq.requestAll();
                    this.gameServerConnector.add(mstBaseTransReq);
                    Tools_common.timeMeasurerStop();
                }
                if (MasterData.MASTER_JOBLEVELS == null)
                {
                    Tools_common.timeMeasurerStart("request joblevel master");
                    mstJobLevelReq = new MasterJobLevelRequest();
                    mstJobLevelReq.requestAll();
                    this.gameServerConnector.add(mstJobLevelReq);
                    Tools_common.timeMeasurerStop();
                }
                if (MasterData.MASTER_SOCIETIES == null)
                {
                    mstSocietyReq = new MasterSocietyRequest();
                    mstSocietyReq.requestAll();
                    this.gameServerConnector.add(mstSocietyReq);
                }
                if (MasterData.MASTER_SOCIETIES_LV == null)
                {
                    mstSocietyLvReq = new MasterSocietyLvRequest();
                    mstSocietyLvReq.requestAll();
                    this.gameServerConnector.add(mstSocietyLvReq);
                }
                // request is only called when isEnd reports queued work, so nothing is sent if
                // every table above was already set. The responses of this round are read much
                // further down, after later rounds, so these request objects stay undisposed until
                // then.
                if (!this.gameServerConnector.isEnd())
                {
                    this.gameServerConnector.request(false);
                }
                // Second round: effect, skill proficiency, job, region, item category, item
                // upgrade, upgrade odds, mount, multi-hit and fort battle requests. The item
                // upgrade, upgrade odds, mount and multi-hit requests are added without a
                // requestAll call.
                if (MasterData.MASTER_MBAC_EFFECTS == null)
                {
                    mstMbacEffectReq = new MasterMbacEffectRequest();
                    mstMbacEffectReq.requestAll();
                    this.gameServerConnector.add(mstMbacEffectReq);
                }
                if (MasterData.MASTER_SKILL_PROFICIENCIES == null)
                {
                    Tools_common.timeMeasurerStart("request skill proficiency master");
                    mstSkillProficiencyReq = new MasterSkillProficiencyRequest();
                    mstSkillProficiencyReq.requestAll();
                    this.gameServerConnector.add(mstSkillProficiencyReq);
                    Tools_common.timeMeasurerStop();
                }
                if (MasterData.MASTER_JOBS == null)
                {
                    Tools_common.timeMeasurerStart("request job master");
                    mstJobReq = new MasterJobRequest();
                    mstJobReq.requestAll();
                    this.gameServerConnector.add(mstJobReq);
                    Tools_common.timeMeasurerStop();
                }
                if (MasterData.MASTER_REGIONS == null)
                {
                    Tools_common.timeMeasurerStart("request region master");
                    mstRegionReq = new MasterRegionRequest();
                    mstRegionReq.requestAll();
                    this.gameServerConnector.add(mstRegionReq);
                    Tools_common.timeMeasurerStop();
                }
                if (MasterData.MASTER_ITEM_CATEGORIES == null)
                {
                    Tools_common.timeMeasurerStart("request item category master");
                    mstItemCategoryReq = new MasterItemCategoryRequest();
                    mstItemCategoryReq.requestAll();
                    this.gameServerConnector.add(mstItemCategoryReq);
                    Tools_common.timeMeasurerStop();
                }
                if (MasterData.MASTER_ITEM_UPGRADES == null)
                {
                    Tools_common.timeMeasurerStart("request item upgrade master");
                    mstItemUpgradeReq = new MasterItemUpgradeRequest();
                    this.gameServerConnector.add(mstItemUpgradeReq);
                    Tools_common.timeMeasurerStop();
                }
                if (MasterData.MASTER_ITEM_UPGRADE_ODDS == null)
                {
                    Tools_common.timeMeasurerStart("request item upgrade odds master");
                    mstItemUpgradeOddsReq = new MasterItemUpgradeOddsRequest();
                    this.gameServerConnector.add(mstItemUpgradeOddsReq);
                    Tools_common.timeMeasurerStop();
                }
                if (MasterData.MASTER_MOUNTS == null)
                {
                    Tools_common.timeMeasurerStart("request mount master");
                    mstMountReq = new MasterMountRequest();
                    this.gameServerConnector.add(mstMountReq);
                    Tools_common.timeMeasurerStop();
                }
                if (MasterData.MASTER_MULTI_HITS == null)
                {
                    Tools_common.timeMeasurerStart("request multihit master");
                    mstMultiHitReq = new MasterMultiHitRequest();
                    this.gameServerConnector.add(mstMultiHitReq);
                    Tools_common.timeMeasurerStop();
                }
                if (MasterData.MASTER_FORTBATTLE == null)
                {
                    mstFortBattleReq = new MasterFortBattleRequest();
                    mstFortBattleReq.requestAll();
                    this.gameServerConnector.add(mstFortBattleReq);
                }
                // When Configuration.isDefault is true, the account config request goes out in the
                // same round; this method never reads its response.
                if (Configuration.isDefault)
                {
                    Tools_common.timeMeasurerStart("request config");
                    AccountConfigRequest accountConfigReq = new AccountConfigRequest();
                    this.gameServerConnector.add(accountConfigReq);
                    Tools_common.timeMeasurerStop();
                }
                if (this.mAbortLoadingFlag)
                {
                    return;
                }
                // Sends the second round. The code reads datas right after this returns, so it
                // relies on request(false) having completed the queued requests by then.
                Tools_common.timeMeasurerStart("connecting");
                if (!this.gameServerConnector.isEnd())
                {
                    this.gameServerConnector.request(false);
                }
                Tools_common.timeMeasurerStop();
                // Recipes go out as page numbers 1 to 7 with a page size of 100. Each page is sent
                // on its own before the next one is queued, and all pages are merged further down.
                mstItemReceiptReqArr = null;
                if (MasterData.MASTER_ITEM_RECIPES == null)
                {
                    Tools_common.timeMeasurerStart("request receipe master");
                    int pageCount = 7;
                    int pageSize = 100;
                    mstItemReceiptReqArr = new MasterItemRecipeRequest[pageCount];
                    for (int i = 0; i < mstItemReceiptReqArr.Length; i++)
                    {
                        mstItemReceiptReqArr[i] = new MasterItemRecipeRequest();
                        mstItemReceiptReqArr[i].requestPage(i + 1, pageSize);
                        this.gameServerConnector.add(mstItemReceiptReqArr[i]);
                        if (!this.gameServerConnector.isEnd())
                        {
                            this.gameServerConnector.request(false);
                        }
                    }
                    Tools_common.timeMeasurerStop();
                }
                if (this.mAbortLoadingFlag)
                {
                    return;
                }
                // Opens a shorter no-GC period of 0xfa0, that is 4000, while the responses are
                // copied into MasterData and disposed. The endNoGcPeroid call after the fort
                // battle block closes it.
                Tools_common.setNoGcPeriod(0xfa0);
                // The level, transmigration, job level and society tables keep the response array
                // as it is, in server order, instead of being re-indexed by id.
                if (mstLevelReq != null)
                {
                    Tools_common.timeMeasurerStart("dispose and gc mstLevelReq");
                    MasterData.MASTER_BASELEVELS = (MasterBaseLevel[]) mstLevelReq.datas;
                    mstLevelReq.dispose();
                    mstLevelReq = null;
                    Tools_common.timeMeasurerStop();
                }
                if (mstBaseTransReq != null)
                {
                    Tools_common.timeMeasurerStart("dispose and gcmstBaseTransReq");
                    MasterData.MASTER_BASE_TRANSMIGRATIONS = (MasterBaseTransmigration[]) mstBaseTransReq.datas;
                    mstBaseTransReq.dispose();
                    mstBaseTransReq = null;
                    Tools_common.timeMeasurerStop();
                }
                if (mstJobLevelReq != null)
                {
                    Tools_common.timeMeasurerStart("dispose and gc mstJobLevelReq");
                    MasterData.MASTER_JOBLEVELS = (MasterJobLevel[]) mstJobLevelReq.datas;
                    mstJobLevelReq.dispose();
                    mstJobLevelReq = null;
                    Tools_common.timeMeasurerStop();
                }
                if (mstSocietyReq != null)
                {
                    MasterData.MASTER_SOCIETIES = (MasterSociety[]) mstSocietyReq.datas;
                    mstSocietyReq.dispose();
                    mstSocietyReq = null;
                }
                if (mstSocietyLvReq != null)
                {
                    MasterData.MASTER_SOCIETIES_LV = (MasterSocietyLv[]) mstSocietyLvReq.datas;
                    mstSocietyLvReq.dispose();
                    mstSocietyLvReq = null;
                }
                // Hair, hair color, face and weapon each get their own send round, so each
                // response is converted before the next request is queued.
                if (MasterData.MASTER_HAIRS == null)
                {
                    Tools_common.timeMeasurerStart("request hair style master");
                    mstHairReq = new MasterHairRequest();
                    mstHairReq.requestAll();
                    this.gameServerConnector.add(mstHairReq);
                    Tools_common.timeMeasurerStop();
                }
                if (!this.gameServerConnector.isEnd())
                {
                    this.gameServerConnector.request(false);
                }
                LoadingScreen.Instance.SetPercent(0x42);
                // Builds an array indexed by id minus one. The first pass finds the largest id and
                // the second stores each entry at id - 1. With ids 1, 2 and 5 the array has length
                // 5 and slots 2 and 3 stay null, so lookups must handle null. An id of 0 or less
                // throws and fails the attempt, and with duplicate ids the later entry wins. An
                // empty response gives a zero-length but non-null array, which later attempts
                // won't request again.
                if (mstHairReq != null)
                {
                    Tools_common.timeMeasurerStart("use mstHairReq and dispose and gc");
                    MasterHairType[] hairs = (MasterHairType[]) mstHairReq.datas;
                    int maxId = 0;
                    for (int i = 0; i < hairs.Length; i++)
                    {
                        if (hairs[i].id > maxId)
                        {
                            maxId = hairs[i].id;
                        }
                    }
                    MasterData.MASTER_HAIRS = new MasterHairType[maxId];
                    for (int i = 0; i < hairs.Length; i++)
                    {
                        MasterData.MASTER_HAIRS[hairs[i].id - 1] = hairs[i];
                    }
                    mstHairReq.dispose();
                    mstHairReq = null;
                    Tools_common.timeMeasurerStop();
                }
                // Requested only after the hair table has been built, in a round of its own.
                if (MasterData.MASTER_HAIR_COLORS == null)
                {
                    Tools_common.timeMeasurerStart("request hair color master");
                    mstHairColorReq = new MasterHairColorRequest();
                    mstHairColorReq.requestAll();
                    this.gameServerConnector.add(mstHairColorReq);
                    Tools_common.timeMeasurerStop();
                }
                if (!this.gameServerConnector.isEnd())
                {
                    this.gameServerConnector.request(false);
                }
                LoadingScreen.Instance.SetPercent(0x43);
                // Same id - 1 indexing as the hair table, so gaps in the ids leave null slots.
                if (mstHairColorReq != null)
                {
                    Tools_common.timeMeasurerStart("use and dispose and gc mstHairColorReq");
                    MasterHairColor[] hairColors = (MasterHairColor[]) mstHairColorReq.datas;
                    int maxId = 0;
                    for (int i = 0; i < hairColors.Length; i++)
                    {
                        if (hairColors[i].id > maxId)
                        {
                            maxId = hairColors[i].id;
                        }
                    }
                    MasterData.MASTER_HAIR_COLORS = new MasterHairColor[maxId];
                    for (int i = 0; i < hairColors.Length; i++)
                    {
                        MasterData.MASTER_HAIR_COLORS[hairColors[i].id - 1] = hairColors[i];
                    }
                    mstHairColorReq.dispose();
                    mstHairColorReq = null;
                    Tools_common.timeMeasurerStop();
                }
                else
                {
                    Tools_common.timeMeasurerStart("response of mstHairColorReq is still null.");
                }
                // Face master, sent in its own round like hair and hair color.
                if (MasterData.MASTER_FACES == null)
                {
                    Tools_common.timeMeasurerStart("request face master");
                    mstFaceReq = new MasterFaceRequest();
                    mstFaceReq.requestAll();
                    this.gameServerConnector.add(mstFaceReq);
                    Tools_common.timeMeasurerStop();
                }
                if (!this.gameServerConnector.isEnd())
                {
                    this.gameServerConnector.request(false);
                }
                LoadingScreen.Instance.SetPercent(0x44);
                // Faces are placed at id - 1 in the same way, sized by the largest face id.
                if (mstFaceReq != null)
                {
                    Tools_common.timeMeasurerStart("use and dispose and gc mstFaceReq");
                    MasterFace[] faceArr = (MasterFace[]) mstFaceReq.datas;
                    int maxId = 0;
                    for (int i = 0; i < faceArr.Length; i++)
                    {
                        if (faceArr[i].id > maxId)
                        {
                            maxId = faceArr[i].id;
                        }
                    }
                    MasterData.MASTER_FACES = new MasterFace[maxId];
                    for (int i = 0; i < faceArr.Length; i++)
                    {
                        MasterData.MASTER_FACES[faceArr[i].id - 1] = faceArr[i];
                    }
                    mstFaceReq.dispose();
                    mstFaceReq = null;
                    Tools_common.timeMeasurerStop();
                }
                // Weapon master, the last of the single-table rounds before the stored responses
                // are converted.
                if (MasterData.MASTER_WEAPONS == null)
                {
                    Tools_common.timeMeasurerStart("request weapon master");
                    mstWeaponReq = new MasterWeaponRequest();
                    mstWeaponReq.requestAll();
                    this.gameServerConnector.add(mstWeaponReq);
                    Tools_common.timeMeasurerStop();
                }
                if (!this.gameServerConnector.isEnd())
                {
                    this.gameServerConnector.request(false);
                }
                LoadingScreen.Instance.SetPercent(0x45);
                // Weapons are stored in response order, not by id.
                if (mstWeaponReq != null)
                {
                    Tools_common.timeMeasurerStart("use and dispose and gc mstWeaponReq");
                    MasterData.MASTER_WEAPONS = (MasterWeapon[]) mstWeaponReq.datas;
                    mstWeaponReq.dispose();
                    mstWeaponReq = null;
                    Tools_common.timeMeasurerStop();
                }
                // The effect response is stored before loadMasterEffect runs, because that method
                // writes into MASTER_MBAC_EFFECTS by position.
                if (mstMbacEffectReq != null)
                {
                    MasterData.MASTER_MBAC_EFFECTS = new MasterMbacEffect[mstMbacEffectReq.datas.Length];
                    MasterData.MASTER_MBAC_EFFECTS = (MasterMbacEffect[]) mstMbacEffectReq.datas;
                    mstMbacEffectReq.dispose();
                    mstMbacEffectReq = null;
                }
                // This must follow the assignment above. If MASTER_MBAC_EFFECTS is still null, or
                // shorter than the EFFECT list in effect_master.txt, loadMasterEffect throws and
                // this attempt fails. It runs on every attempt, so the entries are replaced again
                // even when the table came from an earlier attempt.
                Tools_common.timeMeasurerStart("loadMasterEffect()");
                this.loadMasterEffect();
                Tools_common.timeMeasurerStop();
                // Skill proficiencies are re-indexed by id minus one, with the same gap and range
                // rules as hairs.
                if (mstSkillProficiencyReq != null)
                {
                    Tools_common.timeMeasurerStart("use and dispose and gc mstSkillProficiencyReq");
                    MasterSkillPoint[] pointArr = (MasterSkillPoint[]) mstSkillProficiencyReq.datas;
                    int maxId = 0;
                    for (int i = 0; i < pointArr.Length; i++)
                    {
                        if (pointArr[i].id > maxId)
                        {
                            maxId = pointArr[i].id;
                        }
                    }
                    MasterData.MASTER_SKILL_PROFICIENCIES = new MasterSkillPoint[maxId];
                    for (int i = 0; i < pointArr.Length; i++)
                    {
                        MasterData.MASTER_SKILL_PROFICIENCIES[pointArr[i].id - 1] = pointArr[i];
                    }
                    mstSkillProficiencyReq.dispose();
                    mstSkillProficiencyReq = null;
                    Tools_common.timeMeasurerStop();
                }
                // Jobs are placed at id - 1, so a lookup by job id subtracts one first.
                if (mstJobReq != null)
                {
                    Tools_common.timeMeasurerStart("use and dispose and gc mstJobReq");
                    MasterJob[] jobArr = (MasterJob[]) mstJobReq.datas;
                    int maxId = 0;
                    for (int i = 0; i < jobArr.Length; i++)
                    {
                        if (jobArr[i].id > maxId)
                        {
                            maxId = jobArr[i].id;
                        }
                    }
                    MasterData.MASTER_JOBS = new MasterJob[maxId];
                    for (int i = 0; i < jobArr.Length; i++)
                    {
                        MasterData.MASTER_JOBS[jobArr[i].id - 1] = jobArr[i];
                    }
                    mstJobReq.dispose();
                    mstJobReq = null;
                    Tools_common.timeMeasurerStop();
                }
                // Regions and item categories keep response order.
                if (mstRegionReq != null)
                {
                    Tools_common.timeMeasurerStart("use and dispose and gc mstRegionReq");
                    MasterData.MASTER_REGIONS = (MasterRegion[]) mstRegionReq.datas;
                    mstRegionReq.dispose();
                    mstRegionReq = null;
                    Tools_common.timeMeasurerStop();
                }
                if (mstItemCategoryReq != null)
                {
                    Tools_common.timeMeasurerStart("use and dispose and gc mstItemCategoryReq");
                    MasterData.MASTER_ITEM_CATEGORIES = (com.garnorex.ellicia.master.item.MasterItemCategory[]) mstItemCategoryReq.datas;
                    mstItemCategoryReq.dispose();
                    mstItemCategoryReq = null;
                    Tools_common.timeMeasurerStop();
                }
                // Item upgrades and upgrade odds are re-indexed by id minus one, each sized by its
                // own largest id.
                if (mstItemUpgradeReq != null)
                {
                    Tools_common.timeMeasurerStart("use and dispose and gc mstItemUpgradeReq");
                    MasterItemUpgrade[] upgradeArr = (MasterItemUpgrade[]) mstItemUpgradeReq.datas;
                    int maxId = 0;
                    for (int i = 0; i < upgradeArr.Length; i++)
                    {
                        if (upgradeArr[i].id > maxId)
                        {
                            maxId = upgradeArr[i].id;
                        }
                    }
                    MasterData.MASTER_ITEM_UPGRADES = new MasterItemUpgrade[maxId];
                    for (int i = 0; i < upgradeArr.Length; i++)
                    {
                        MasterData.MASTER_ITEM_UPGRADES[upgradeArr[i].id - 1] = upgradeArr[i];
                    }
                    mstItemUpgradeReq.dispose();
                    mstItemUpgradeReq = null;
                    Tools_common.timeMeasurerStop();
                }
                if (mstItemUpgradeOddsReq != null)
                {
                    Tools_common.timeMeasurerStart("use and dispose and gc mstItemUpgradeOddsReq");
                    MasterItemUpgradeOdds[] oddsArr = (MasterItemUpgradeOdds[]) mstItemUpgradeOddsReq.datas;
                    int maxId = 0;
                    for (int i = 0; i < oddsArr.Length; i++)
                    {
                        if (oddsArr[i].id > maxId)
                        {
                            maxId = oddsArr[i].id;
                        }
                    }
                    MasterData.MASTER_ITEM_UPGRADE_ODDS = new MasterItemUpgradeOdds[maxId];
                    for (int i = 0; i < oddsArr.Length; i++)
                    {
                        MasterData.MASTER_ITEM_UPGRADE_ODDS[oddsArr[i].id - 1] = oddsArr[i];
                    }
                    mstItemUpgradeOddsReq.dispose();
                    mstItemUpgradeOddsReq = null;
                    Tools_common.timeMeasurerStop();
                }
                // The id scan covers all seven recipe pages, so the final array is sized by the
                // largest id on any page. Each page's request is disposed right after its rows are
                // copied.
                if (mstItemReceiptReqArr != null)
                {
                    Tools_common.timeMeasurerStart("use and dispose and gc mstItemReceipeReq");
                    int maxId = 0;
                    foreach (MasterItemRecipeRequest recipeReq in mstItemReceiptReqArr)
                    {
                        foreach (MasterItemRecipe recipe in (MasterItemRecipe[]) recipeReq.datas)
                        {
                            if (recipe.id > maxId)
                            {
                                maxId = recipe.id;
                            }
                        }
                    }
                    MasterData.MASTER_ITEM_RECIPES = new MasterItemRecipe[maxId];
                    foreach (MasterItemRecipeRequest recipeReq in mstItemReceiptReqArr)
                    {
                        foreach (MasterItemRecipe recipe in (MasterItemRecipe[]) recipeReq.datas)
                        {
                            MasterData.MASTER_ITEM_RECIPES[recipe.id - 1] = recipe;
                        }
                        recipeReq.dispose();
                    }
                    mstItemReceiptReqArr = null;
                    Tools_common.timeMeasurerStop();
                }
                // Mounts and multi-hit entries use the same id - 1 placement.
                if (mstMountReq != null)
                {
                    Tools_common.timeMeasurerStart("use and dispose and gc mstMountReq");
                    MasterMount[] mountArr = (MasterMount[]) mstMountReq.datas;
                    int maxId = 0;
                    for (int i = 0; i < mountArr.Length; i++)
                    {
                        if (mountArr[i].id > maxId)
                        {
                            maxId = mountArr[i].id;
                        }
                    }
                    MasterData.MASTER_MOUNTS = new MasterMount[maxId];
                    for (int i = 0; i < mountArr.Length; i++)
                    {
                        MasterData.MASTER_MOUNTS[mountArr[i].id - 1] = mountArr[i];
                    }
                    mstMountReq.dispose();
                    mstMountReq = null;
                    Tools_common.timeMeasurerStop();
                }
                if (mstMultiHitReq != null)
                {
                    Tools_common.timeMeasurerStart("use and dispose and gc mstMultiHitReq");
                    MasterMultiHit[] hitArr = (MasterMultiHit[]) mstMultiHitReq.datas;
                    int maxId = 0;
                    for (int i = 0; i < hitArr.Length; i++)
                    {
                        if (hitArr[i].id > maxId)
                        {
                            maxId = hitArr[i].id;
                        }
                    }
                    MasterData.MASTER_MULTI_HITS = new MasterMultiHit[maxId];
                    for (int i = 0; i < hitArr.Length; i++)
                    {
                        MasterData.MASTER_MULTI_HITS[hitArr[i].id - 1] = hitArr[i];
                    }
                    mstMultiHitReq.dispose();
                    mstMultiHitReq = null;
                    Tools_common.timeMeasurerStop();
                }
                // Fort battle data keeps response order.
                if (mstFortBattleReq != null)
                {
                    MasterData.MASTER_FORTBATTLE = (MasterFortBattle[]) mstFortBattleReq.datas;
                    mstFortBattleReq.dispose();
                    mstFortBattleReq = null;
                }
                // Closes the no-GC period of 4000 opened before the first conversions.
                Tools_common.endNoGcPeroid();
                // Buff, buff category and special buff requests form one more round. It is sent at
                // "connecting2" below and converted right after.
                Tools_common.timeMeasurerStart("add request buff master");
                MasterBuffRequest mstBuffReq = null;
                if (MasterData.MASTER_BUFFS == null)
                {
                    mstBuffReq = new MasterBuffRequest();
                    mstBuffReq.requestAll();
                    this.gameServerConnector.add(mstBuffReq);
                }
                MasterBuffCategoryRequest mstBuffCategoryReq = null;
                if (MasterData.MASTER_BUFF_CATEGORIES == null)
                {
                    mstBuffCategoryReq = new MasterBuffCategoryRequest();
                    mstBuffCategoryReq.requestAll();
                    this.gameServerConnector.add(mstBuffCategoryReq);
                }
                MasterSpecialBuffRequest mstSpecialBuffReq = null;
                if (MasterData.MASTER_SPECIAL_BUFFS == null)
                {
                    mstSpecialBuffReq = new MasterSpecialBuffRequest();
                    mstSpecialBuffReq.requestAll();
                    this.gameServerConnector.add(mstSpecialBuffReq);
                }
                Tools_common.timeMeasurerStop();
                Tools_common.timeMeasurerStart("connecting2");
                if (!this.gameServerConnector.isEnd())
                {
                    this.gameServerConnector.request(false);
                }
                Tools_common.timeMeasurerStop();
                // The three buff tables are each re-indexed by id minus one.
                if (mstBuffReq != null)
                {
                    Tools_common.timeMeasurerStart("use and dispose and gc mstBuffReq");
                    MasterBuff[] buffArr = (MasterBuff[]) mstBuffReq.datas;
                    int maxId = 0;
                    for (int i = 0; i < buffArr.Length; i++)
                    {
                        if (buffArr[i].id > maxId)
                        {
                            maxId = buffArr[i].id;
                        }
                    }
                    MasterData.MASTER_BUFFS = new MasterBuff[maxId];
                    for (int i = 0; i < buffArr.Length; i++)
                    {
                        MasterData.MASTER_BUFFS[buffArr[i].id - 1] = buffArr[i];
                    }
                    mstBuffReq.dispose();
                    mstBuffReq = null;
                    Tools_common.timeMeasurerStop();
                }
                if (mstBuffCategoryReq != null)
                {
                    Tools_common.timeMeasurerStart("use and dispose and gc mstBuffCategoryReq");
                    MasterBuffCategory[] categoryArr = (MasterBuffCategory[]) mstBuffCategoryReq.datas;
                    int maxId = 0;
                    for (int i = 0; i < categoryArr.Length; i++)
                    {
                        if (categoryArr[i].id > maxId)
                        {
                            maxId = categoryArr[i].id;
                        }
                    }
                    MasterData.MASTER_BUFF_CATEGORIES = new MasterBuffCategory[maxId];
                    for (int i = 0; i < categoryArr.Length; i++)
                    {
                        MasterData.MASTER_BUFF_CATEGORIES[categoryArr[i].id - 1] = categoryArr[i];
                    }
                    mstBuffCategoryReq.dispose();
                    mstBuffCategoryReq = null;
                    Tools_common.timeMeasurerStop();
                }
                LoadingScreen.Instance.SetPercent(70);
                if (mstSpecialBuffReq != null)
                {
                    Tools_common.timeMeasurerStart("use and dispose and gc mstSpecialBuffReq");
                    MasterSpecialBuff[] specialBuffArr = (MasterSpecialBuff[]) mstSpecialBuffReq.datas;
                    int maxId = 0;
                    for (int i = 0; i < specialBuffArr.Length; i++)
                    {
                        if (specialBuffArr[i].id > maxId)
                        {
                            maxId = specialBuffArr[i].id;
                        }
                    }
                    MasterData.MASTER_SPECIAL_BUFFS = new MasterSpecialBuff[maxId];
                    for (int i = 0; i < specialBuffArr.Length; i++)
                    {
                        MasterData.MASTER_SPECIAL_BUFFS[specialBuffArr[i].id - 1] = specialBuffArr[i];
                    }
                    mstSpecialBuffReq.dispose();
                    mstSpecialBuffReq = null;
                    Tools_common.timeMeasurerStop();
                }
                LoadingScreen.Instance.SetPercent(0x48);
                // Fields go out as page numbers 1 to 8 with a page size of 200, each sent before
                // the next is queued. The pages are then merged: the first pass collects every
                // page and finds the largest id across all of them, and the second places each
                // field at id - 1. So a field's slot doesn't depend on which page it arrived on.
                if (MasterData.MASTER_FIELDS == null)
                {
                    Tools_common.timeMeasurerStart("reading field master");
                    int pageCount = 8;
                    int pageSize = 200;
                    MasterFieldRequest[] fieldReqs = new MasterFieldRequest[pageCount];
                    for (int i = 0; i < fieldReqs.Length; i++)
                    {
                        fieldReqs[i] = new MasterFieldRequest();
                        fieldReqs[i].requestPage(i + 1, pageSize);
                        this.gameServerConnector.add(fieldReqs[i]);
                        if (!this.gameServerConnector.isEnd())
                        {
                            this.gameServerConnector.request(false);
                        }
                    }
                    int maxId = 0;
                    MasterField[][] fieldArray = new MasterField[fieldReqs.Length][];
                    for (int i = 0; i < fieldArray.Length; i++)
                    {
                        fieldArray[i] = (MasterField[]) fieldReqs[i].datas;
                        for (int j = 0; j < fieldArray[i].Length; j++)
                        {
                            if (fieldArray[i][j].id > maxId)
                            {
                                maxId = fieldArray[i][j].id;
                            }
                        }
                    }
                    MasterData.MASTER_FIELDS = new MasterField[maxId];
                    for (int i = 0; i < fieldArray.Length; i++)
                    {
                        for (int j = 0; j < fieldArray[i].Length; j++)
                        {
                            MasterData.MASTER_FIELDS[fieldArray[i][j].id - 1] = fieldArray[i][j];
                        }
                    }
                    // The pages are disposed only after both passes have read their datas.
                    for (int i = 0; i < fieldReqs.Length; i++)
                    {
                        fieldReqs[i].dispose();
                        fieldReqs[i] = null;
                    }
                    fieldReqs = null;
                    Tools_common.timeMeasurerStop();
                }
                LoadingScreen.Instance.SetPercent(0x4b);
                // A pause stops loading here, after fields and before the bonus status, skill and
                // item tables.
                if (this.mAbortLoadingFlag)
                {
                    return;
                }
                // Bonus status is requested, sent and converted in one block, so its request
                // object never outlives this block.
                if (MasterData.MASTER_BONUS_STATUSES == null)
                {
                    Tools_common.timeMeasurerStart("reading bonus status master");
                    MasterBonusStatusRequest mstBonusStatusReq = new MasterBonusStatusRequest();
                    mstBonusStatusReq.requestAll();
                    this.gameServerConnector.add(mstBonusStatusReq);
                    if (!this.gameServerConnector.isEnd())
                    {
                        this.gameServerConnector.request(false);
                    }
                    MasterBonusStatus[] statusArr = (MasterBonusStatus[]) mstBonusStatusReq.datas;
                    int maxId = 0;
                    for (int i = 0; i < statusArr.Length; i++)
                    {
                        if (statusArr[i].id > maxId)
                        {
                            maxId = statusArr[i].id;
                        }
                    }
                    MasterData.MASTER_BONUS_STATUSES = new MasterBonusStatus[maxId];
                    for (int i = 0; i < statusArr.Length; i++)
                    {
                        MasterData.MASTER_BONUS_STATUSES[statusArr[i].id - 1] = statusArr[i];
                    }
                    mstBonusStatusReq.dispose();
                    mstBonusStatusReq = null;
                    Tools_common.timeMeasurerStop();
                }
                LoadingScreen.Instance.SetPercent(0x4f);
                if (this.mAbortLoadingFlag)
                {
                    return;
                }
                // Skills go out as page numbers 1 to 6 with a page size of 200 and are merged the
                // same way as fields.
                if (MasterData.MASTER_SKILLS == null)
                {
                    Tools_common.timeMeasurerStart("reading skill master");
                    int pageCount = 6;
                    int pageSize = 200;
                    MasterSkillRequest[] skillReqs = new MasterSkillRequest[pageCount];
                    for (int i = 0; i < skillReqs.Length; i++)
                    {
                        skillReqs[i] = new MasterSkillRequest();
                        skillReqs[i].requestPage(i + 1, pageSize);
                        this.gameServerConnector.add(skillReqs[i]);
                        if (!this.gameServerConnector.isEnd())
                        {
                            this.gameServerConnector.request(false);
                        }
                    }
                    int maxId = 0;
                    MasterSkill[][] skillArray = new MasterSkill[skillReqs.Length][];
                    for (int i = 0; i < skillArray.Length; i++)
                    {
                        skillArray[i] = (MasterSkill[]) skillReqs[i].datas;
                        for (int j = 0; j < skillArray[i].Length; j++)
                        {
                            if (skillArray[i][j].id > maxId)
                            {
                                maxId = skillArray[i][j].id;
                            }
                        }
                    }
                    MasterData.MASTER_SKILLS = new MasterSkill[maxId];
                    for (int i = 0; i < skillArray.Length; i++)
                    {
                        for (int j = 0; j < skillArray[i].Length; j++)
                        {
                            MasterData.MASTER_SKILLS[skillArray[i][j].id - 1] = skillArray[i][j];
                        }
                    }
                    for (int i = 0; i < skillReqs.Length; i++)
                    {
                        skillReqs[i].dispose();
                        skillReqs[i] = null;
                    }
                    skillReqs = null;
                    Tools_common.timeMeasurerStop();
                }
                LoadingScreen.Instance.SetPercent(80);
                // Items go out as page numbers 1 to 8 with a page size of 200 and are merged like
                // fields. The traces log each page's row count and the largest item id found.
                if (MasterData.MASTER_ITEMS == null)
                {
                    Tools_common.timeMeasurerStart("reading item master");
                    int pageCount = 8;
                    int pageSize = 200;
                    MasterItemRequest[] itemReqs = new MasterItemRequest[pageCount];
                    for (int i = 0; i < itemReqs.Length; i++)
                    {
                        itemReqs[i] = new MasterItemRequest();
                        itemReqs[i].requestPage(i + 1, pageSize);
                        this.gameServerConnector.add(itemReqs[i]);
                        if (!this.gameServerConnector.isEnd())
                        {
                            this.gameServerConnector.request(false);
                        }
                    }
                    int maxId = 0;
                    MasterItem[][] itemArray = new MasterItem[itemReqs.Length][];
                    for (int i = 0; i < itemArray.Length; i++)
                    {
                        itemArray[i] = (MasterItem[]) itemReqs[i].datas;
                        Tools.trace("items[" + i.ToString() + "].Length = " + itemArray[i].Length.ToString());
                        for (int j = 0; j < itemArray[i].Length; j++)
                        {
                            if (itemArray[i][j].id > maxId)
                            {
                                maxId = itemArray[i][j].id;
                            }
                        }
                    }
                    Tools.trace("item id max" + maxId.ToString());
                    MasterData.MASTER_ITEMS = new MasterItem[maxId];
                    for (int i = 0; i < itemArray.Length; i++)
                    {
                        for (int j = 0; j < itemArray[i].Length; j++)
                        {
                            MasterData.MASTER_ITEMS[itemArray[i][j].id - 1] = itemArray[i][j];
                        }
                    }
                    // The item side tables, from slot releases to fishing cost items, are read
                    // only from the first page's request. The same members on pages 2 to 8 are
                    // never read before those requests are disposed.
                    int index = 0;
                    MasterData.MASTER_ITEM_SLOT_RELEASES = itemReqs[index].mstItemSlotReleases;
                    MasterData.MASTER_ITEM_SPHERE_REMOVES = itemReqs[index].mstItemSphereRemoves;
                    MasterData.MASTER_ITEM_UPGRADE_FAILURES = itemReqs[index].mstItemUpgradeFailures;
                    MasterData.MASTER_ITEM_COMPOSES = itemReqs[index].mstItemComposes;
                    MasterData.MASTER_ITEM_COMPOSE_FAILURES = itemReqs[index].mstItemComposeFailures;
                    MasterData.MASTER_ITEM_PRODUCTION_FAILURES = itemReqs[index].mstItemProductionFailures;
                    MasterData.MASTER_ITEM_PRODUCTION_SUPPORTS = itemReqs[index].mstItemProductionSupports;
                    MasterData.MASTER_FISHING_COST_ITEMS = itemReqs[index].mstFishingCostItems;
                    for (int i = 0; i < itemReqs.Length; i++)
                    {
                        itemReqs[i].dispose();
                        itemReqs[i] = null;
                    }
                    itemReqs = null;
                    Tools_common.timeMeasurerStop();
                }
                LoadingScreen.Instance.SetPercent(0x51);
                if (this.mAbortLoadingFlag)
                {
                    return;
                }
                // Comments are not fetched with a master request. They come as two downloaded
                // resources, a version file and a zipped binary, both cached under the platform
                // cache path. The binary is downloaded again when the cached version differs, when
                // no cached version file exists, or when the binary file itself is missing.
                if (MasterData.MASTER_COMMENTS == null)
                {
                    Tools_common.timeMeasurerStart("reading comment master");
                    bool needsDownload = false;
                    // A failed version download throws a bare Exception, which the outer catch
                    // counts as one failed attempt.
                    byte[] verBytes = Tools_common.DownloadResource("mst_comment.ver");
                    if (verBytes == null)
                    {
                        throw new Exception();
                    }
                    // The version resource holds a single UTF string, read through readUTF.
                    InputStream verStream = new InputStream(verBytes);
                    string version = verStream.readUTF();
                    verStream.close();
                    string verPath = Global_each_platform.GetCachePath() + "/mst_comment.ver";
                    // When a cached version exists and differs, the old binary and old version
                    // file are deleted, the new version is written, and a download is forced. The
                    // new version is written before the binary is fetched. So if that fetch fails,
                    // the missing-binary check still forces a download on the next attempt.
                    if (System.IO.File.Exists(verPath))
                    {
                        try
                        {
                            byte[] cachedVerBytes = System.IO.File.ReadAllBytes(verPath);
                            InputStream cachedVerStream = new InputStream(cachedVerBytes);
                            string cachedVersion = cachedVerStream.readUTF();
                            cachedVerStream.close();
                            if (!version.Equals(cachedVersion))
                            {
                                System.IO.File.Delete(Global_each_platform.GetCachePath() + "/mst_comment.bin");
                                System.IO.File.Delete(verPath);
                                System.IO.File.WriteAllBytes(verPath, verBytes);
                                needsDownload = true;
                            }
                        }
                        catch (Exception)
                        {
                            // If the cached version can't be read, the file is deleted so the next
                            // attempt takes the no-cache branch, and the failure is rethrown as a
                            // new Exception.
                            System.IO.File.Delete(verPath);
                            throw new Exception();
                        }
                    }
                    else
                    {
                        // No cached version: any old binary is deleted and the new version is
                        // written. File.Delete does nothing when the file isn't there.
                        System.IO.File.Delete(Global_each_platform.GetCachePath() + "/mst_comment.bin");
                        System.IO.File.WriteAllBytes(verPath, verBytes);
                        needsDownload = true;
                    }
                    LoadingScreen.Instance.SetPercent(0x52);
                    string binPath = Global_each_platform.GetCachePath() + "/mst_comment.bin";
                    // Covers a matching version whose binary was deleted or never written.
                    if (!System.IO.File.Exists(binPath))
                    {
                        needsDownload = true;
                    }
                    if (needsDownload)
                    {
                        // A failed binary download throws before anything is written, so the
                        // cached binary, if there is one, is left as it was.
                        byte[] binBytes = Tools_common.DownloadResource("mst_comment.bin");
                        if (binBytes == null)
                        {
                            throw new Exception();
                        }
                        if (System.IO.File.Exists(binPath))
                        {
                            System.IO.File.Delete(binPath);
                        }
                        System.IO.File.WriteAllBytes(binPath, binBytes);
                    }
                    LoadingScreen.Instance.SetPercent(0x53);
                    // After unzipping, the record format is an int id followed by a UTF string,
                    // repeated until the stream index reaches the end of the contents. The
                    // do-while reads one record before its first check. The finished array is
                    // indexed by id - 1, like the network tables.
                    try
                    {
                        byte[] cachedBinBytes = System.IO.File.ReadAllBytes(binPath);
                        byte[] contents = Tools_common.ReadZipArray(cachedBinBytes);
                        InputStream commentStream = new InputStream(contents);
                        List<MasterComment> comments = new List<MasterComment>();
                        int maxId = 0;
                        do
                        {
                            MasterComment comment = new MasterComment();
                            comment.id = commentStream.readInt();
                            // Tracks the largest id while reading, so no second pass over the list
                            // is needed to size the array.
                            maxId = Math.Max(maxId, comment.id);
                            comment.comment = commentStream.readUTF();
                            comments.Add(comment);
                        }
                        while (contents.Length > commentStream.getCurrentIndex());
                        LoadingScreen.Instance.SetPercent(0x54);
                        MasterData.MASTER_COMMENTS = new MasterComment[maxId];
                        foreach (MasterComment comment in comments)
                        {
                            MasterData.MASTER_COMMENTS[comment.id - 1] = comment;
                        }
                    }
                    catch (Exception)
                    {
                        // An unreadable or corrupt binary is deleted so the next attempt downloads
                        // it again. The failure is then rethrown for the outer catch to count.
                        System.IO.File.Delete(binPath);
                        throw new Exception();
                    }
                    Tools_common.timeMeasurerStop();
                }
                LoadingScreen.Instance.SetPercent(0x55);
                if (this.mAbortLoadingFlag)
                {
                    return;
                }
                // DebugConfig is loaded only when Ellicia.isDebug is set, after all master data is
                // in place.
                if (Ellicia.isDebug)
                {
                    DebugConfig.load();
                }
                Tools_common.timeMeasurerStart("new characterSelectScene()");
                // Reserving the next scene and then setting m_isInit is the only success path;
                // Init's loop ends as soon as m_isInit is true.
                Ellicia.gameThread.reserveScene = new CharacterSelectScene();
                Tools_common.timeMeasurerStop();
                LoadingScreen.Instance.SetPercent(90);
                this.m_isInit = true;
            }
            catch (Exception exception)
            {
                // Every failure in the attempt lands here, including the bare Exceptions from the
                // comment download and parse. A suspended activity or a disposed connector sets
                // count straight to MAX_LOOP_COUNT, so no retry follows. Otherwise, with
                // MAX_LOOP_COUNT at 5, the fifth failure ends loading.
                ExMethod.printStackTrace(exception);
                this.count++;
                if (Activity1.mSuspendFlag)
                {
                    this.count = MAX_LOOP_COUNT;
                }
                if (this.gameServerConnector == null)
                {
                    Tools.trace("LoadMasterDataScene:gameServerConnector is null, loading not retry anymore");
                    this.count = MAX_LOOP_COUNT;
                }
            }
            finally
            {
                // Runs after every attempt, including the early returns on abort. Once the failure
                // limit is reached, it reserves TitleScene and sets m_isInit so Init's loop stops.
                // The communication-failure dialog is skipped when a pause set the abort flag.
                if (this.count >= MAX_LOOP_COUNT)
                {
                    if (!this.mAbortLoadingFlag)
                    {
                        DialogUtil.showError("Error", "通信に失敗しました。");
                    }
                    Ellicia.gameThread.reserveScene = new TitleScene();
                    this.m_isInit = true;
                }
            }
        }

        /// <summary>
        /// Reads six motion numbers from pc_motion_table.txt by key. int.Parse throws on a missing
        /// or non-numeric value, which fails the whole InitMain attempt. PC_MOTION_TABLE is
        /// assigned only after all six values parse, so a bad file leaves it null and it is read
        /// again on the next attempt.
        /// </summary>
        private void loadPCMotionTable()
        {
            Configure configure = Configure.createInstance("pc_motion_table.txt", false);
            PCMotionTable table = new PCMotionTable();
            table.wait = int.Parse(configure.getValue("WAIT"));
            table.run = int.Parse(configure.getValue("RUN"));
            table.sitdown = int.Parse(configure.getValue("SITDOWN"));
            table.standup = int.Parse(configure.getValue("STANDUP"));
            table.dead = int.Parse(configure.getValue("DEAD"));
            table.resurrection = int.Parse(configure.getValue("RESURRECTION"));
            MasterData.PC_MOTION_TABLE = table;
            configure.dispose();
            configure = null;
        }

        /// <summary>
        /// Same key-to-int pattern for emotion.txt: seven keys, each parsed into one field, with
        /// the table assigned last.
        /// </summary>
        private void loadPCEmotionTable()
        {
            Configure configure = Configure.createInstance("emotion.txt", false);
            PCEmotionTable table = new PCEmotionTable();
            table.byebye = int.Parse(configure.getValue("BYEBYE"));
            table.great = int.Parse(configure.getValue("GREAT"));
            table.guitspose = int.Parse(configure.getValue("GUTSPOSE"));
            table.disappointed = int.Parse(configure.getValue("DISAPPOINTED"));
            table.surprised = int.Parse(configure.getValue("SURPRISED"));
            table.jump = int.Parse(configure.getValue("JUMP"));
            table.kneedown = int.Parse(configure.getValue("KNEEDOWN"));
            MasterData.PC_EMOTION_TABLE = table;
            configure.dispose();
            configure = null;
        }

        /// <summary>
        /// Reads the casting and act motion numbers from the file named by
        /// MotionConfig.MAGIC_TABLE.
        /// </summary>
        private void loadMagicMotionTable()
        {
            Configure configure = Configure.createInstance(MotionConfig.MAGIC_TABLE, false);
            MagicMotionTable table = new MagicMotionTable();
            table.casting = int.Parse(configure.getValue("CASTING"));
            table.act = int.Parse(configure.getValue("ACT"));
            MasterData.MAGIC_MOTION_TABLE = table;
            configure.dispose();
            configure = null;
        }

        /// <summary>
        /// Reads 41 integer values by key from the file named by MotionConfig.MOUNT_TABLE. The
        /// RAPIER keys fill the rap fields. Any missing key makes int.Parse throw, and
        /// MOUNT_MOTION_TABLE stays null.
        /// </summary>
        private void loadMountMotionTable()
        {
            Configure configure = Configure.createInstance(MotionConfig.MOUNT_TABLE, false);
            MountMotionTable table = new MountMotionTable();
            table.wait = int.Parse(configure.getValue("WAIT"));
            table.run = int.Parse(configure.getValue("RUN"));
            table.dead = int.Parse(configure.getValue("DEAD"));
            table.w_wait = int.Parse(configure.getValue("W_WAIT"));
            table.bow_wait = int.Parse(configure.getValue("BOW_WAIT"));
            table.xbow_wait = int.Parse(configure.getValue("XBOW_WAIT"));
            table.lans_wait = int.Parse(configure.getValue("LANS_WAIT"));
            table.rap_wait = int.Parse(configure.getValue("RAPIER_WAIT"));
            table.attack_sow = int.Parse(configure.getValue("ATTACK_SOW"));
            table.skill_sow = int.Parse(configure.getValue("SKILL_SOW"));
            table.attack_dsow = int.Parse(configure.getValue("ATTACK_DSOW"));
            table.skill_dsow = int.Parse(configure.getValue("SKILL_DSOW"));
            table.attack_wand = int.Parse(configure.getValue("ATTACK_WAND"));
            table.skill_wand = int.Parse(configure.getValue("SKILL_WAND"));
            table.attack_kn = int.Parse(configure.getValue("ATTACK_KN"));
            table.skill_kn = int.Parse(configure.getValue("SKILL_KN"));
            table.attack_bow = int.Parse(configure.getValue("ATTACK_BOW"));
            table.skill_bow = int.Parse(configure.getValue("SKILL_BOW"));
            table.attack_aks = int.Parse(configure.getValue("ATTACK_AKS"));
            table.skill_aks = int.Parse(configure.getValue("SKILL_AKS"));
            table.attack_daks = int.Parse(configure.getValue("ATTACK_DAKS"));
            table.skill_daks = int.Parse(configure.getValue("SKILL_DAKS"));
            table.attack_han = int.Parse(configure.getValue("ATTACK_HAN"));
            table.skill_han = int.Parse(configure.getValue("SKILL_HAN"));
            table.attack_xbow = int.Parse(configure.getValue("ATTACK_XBOW"));
            table.skill_xbow = int.Parse(configure.getValue("SKILL_XBOW"));
            table.attack_gun = int.Parse(configure.getValue("ATTACK_GUN"));
            table.skill_gun = int.Parse(configure.getValue("SKILL_GUN"));
            table.attack_twsow = int.Parse(configure.getValue("ATTACK_TWSOW"));
            table.skill_twsow = int.Parse(configure.getValue("SKILL_TWSOW"));
            table.attack_lans = int.Parse(configure.getValue("ATTACK_LANS"));
            table.skill_lans = int.Parse(configure.getValue("SKILL_LANS"));
            table.fishing = int.Parse(configure.getValue("FISHING"));
            table.casting = int.Parse(configure.getValue("CASTING"));
            table.exercise = int.Parse(configure.getValue("EXERCISE"));
            table.big_casting = int.Parse(configure.getValue("BIG_CASTING"));
            table.big_exercise = int.Parse(configure.getValue("BIG_EXERCISE"));
            table.attack_dlans = int.Parse(configure.getValue("ATTACK_DLANS"));
            table.skill_dlans = int.Parse(configure.getValue("SKILL_DLANS"));
            table.attack_rap = int.Parse(configure.getValue("ATTACK_RAPIER"));
            table.skill_rap = int.Parse(configure.getValue("SKILL_RAPIER"));
            MasterData.MOUNT_MOTION_TABLE = table;
            configure.dispose();
            configure = null;
        }

        /// <summary>
        /// Reads seven fishing motion numbers, with separate male and female values for casting,
        /// failure and finish.
        /// </summary>
        private void loadFishingMotionTable()
        {
            Configure configure = Configure.createInstance(MotionConfig.FISHING_TABLE, false);
            FishingMotionTable table = new FishingMotionTable();
            table.wait = int.Parse(configure.getValue("WAIT"));
            table.castingMale = int.Parse(configure.getValue("CASTING_M"));
            table.castingFemale = int.Parse(configure.getValue("CASTING_F"));
            table.failedMale = int.Parse(configure.getValue("FAILED_M"));
            table.failedFemale = int.Parse(configure.getValue("FAILED_F"));
            table.finishMale = int.Parse(configure.getValue("FINISH_M"));
            table.finishFemale = int.Parse(configure.getValue("FINISH_F"));
            MasterData.FISHING_MOTION_TABLE = table;
            configure.dispose();
            configure = null;
        }

        /// <summary>
        /// Reads parallel value lists from casting.txt, where entry i of each list belongs to
        /// casting i. So every list needs at least as many entries as ID, or the loop indexes past
        /// its end and throws. Each effect field is a comma-separated int list, for example "3,7"
        /// becomes {3, 7}.
        /// </summary>
        private void loadCasting()
        {
            Configure configure = Configure.createInstance("casting.txt", false);
            string[] parts = null;
            string[] ids = configure.getValues("ID");
            string[] effectTypes = configure.getValues("EFFECT_TYPE");
            string[] effectIds = configure.getValues("EFFECT_ID");
            string[] effectStartFrames = configure.getValues("EFFECT_START_FRAME");
            string[] effectAnimationTypes = configure.getValues("EFFECT_ANIMATION_TYPE");
            string[] effectAnimationIds = configure.getValues("EFFECT_ANIMATION_ID");
            string[] seIds = configure.getValues("SE_ID");
            MasterCasting[] castingArray = new MasterCasting[ids.Length];
            for (int i = 0; i < castingArray.Length; i++)
            {
                castingArray[i] = new MasterCasting();
                castingArray[i].id = int.Parse(ids[i]);
                parts = StringUtil.split(effectTypes[i], ',');
                castingArray[i].effectTypes = new int[parts.Length];
                for (int j = 0; j < parts.Length; j++)
                {
                    castingArray[i].effectTypes[j] = int.Parse(parts[j]);
                }
                parts = StringUtil.split(effectIds[i], ',');
                castingArray[i].effectIds = new int[parts.Length];
                for (int j = 0; j < parts.Length; j++)
                {
                    castingArray[i].effectIds[j] = int.Parse(parts[j]);
                }
                parts = StringUtil.split(effectStartFrames[i], ',');
                castingArray[i].effectStartFrames = new int[parts.Length];
                for (int j = 0; j < parts.Length; j++)
                {
                    castingArray[i].effectStartFrames[j] = int.Parse(parts[j]);
                }
                parts = StringUtil.split(effectAnimationTypes[i], ',');
                castingArray[i].effectAnimationTypes = new int[parts.Length];
                for (int j = 0; j < parts.Length; j++)
                {
                    castingArray[i].effectAnimationTypes[j] = int.Parse(parts[j]);
                }
                parts = StringUtil.split(effectAnimationIds[i], ',');
                castingArray[i].effectAnimationIds = new int[parts.Length];
                for (int j = 0; j < parts.Length; j++)
                {
                    castingArray[i].effectAnimationIds[j] = int.Parse(parts[j]);
                }
                // SE_ID holds comma-separated ids. When Ellicia.isN is set the second one is used,
                // otherwise the first, so "12,34" gives 34 or 12. A single value with isN set
                // throws IndexOutOfRangeException.
                parts = StringUtil.split(seIds[i], ',');
                if (Ellicia.isN)
                {
                    castingArray[i].seId = new Integer(int.Parse(parts[1]));
                }
                else
                {
                    castingArray[i].seId = new Integer(int.Parse(parts[0]));
                }
            }
            // Castings are then placed at id - 1, sized by the largest id, with the same gap rules
            // as the network tables.
            int maxId = 0;
            for (int i = 0; i < castingArray.Length; i++)
            {
                if (castingArray[i].id > maxId)
                {
                    maxId = castingArray[i].id;
                }
            }
            MasterData.MASTER_CASTINGS = new MasterCasting[maxId];
            for (int i = 0; i < castingArray.Length; i++)
            {
                MasterData.MASTER_CASTINGS[castingArray[i].id - 1] = castingArray[i];
            }
        }

        /// <summary>
        /// Unlike the other local tables, races are stored in file order rather than by id: column
        /// 0 is the id and column 1 the name.
        /// </summary>
        private void loadRace()
        {
            string[][] rows = ConfigureCSV.getParameters("race.csv", false);
            MasterRace[] raceArray = new MasterRace[rows.Length];
            for (int i = 0; i < rows.Length; i++)
            {
                MasterRace race = new MasterRace();
                race.id = int.Parse(rows[i][0]);
                race.name = rows[i][1];
                raceArray[i] = race;
            }
            MasterData.MASTER_RACES = raceArray;
        }

        /// <summary>
        /// attribute.csv is read as a square table. Row i holds an id, a name, and then one damage
        /// correction per attribute row, starting at column 2. With 3 rows, each row needs 5
        /// columns, and damageCorrects[j] of row i comes from column 2 + j. The provider fixes "."
        /// as the decimal separator, so parsing doesn't follow the device culture.
        /// </summary>
        private void loadAttribute()
        {
            NumberFormatInfo provider = new NumberFormatInfo();
            provider.NumberDecimalSeparator = ".";
            string[][] rows = ConfigureCSV.getParameters("attribute.csv", false);
            MasterAttribute[] attributeArray = new MasterAttribute[rows.Length];
            for (int i = 0; i < rows.Length; i++)
            {
                MasterAttribute attribute = new MasterAttribute();
                attribute.id = int.Parse(rows[i][0]);
                attribute.name = rows[i][1];
                attribute.damageCorrects = new float[rows.Length];
                for (int j = 0; j < rows.Length; j++)
                {
                    attribute.damageCorrects[j] = float.Parse(rows[i][2 + j], provider);
                }
                attributeArray[i] = attribute;
            }
            MasterData.MASTER_ATTRIBUTES = attributeArray;
        }

        /// <summary>
        /// Columns used: 0 is the id, 2 and 3 the from and end values as sbytes, 4 to 7 floats, 8
        /// space-separated bone ids, 9 and 10 billboard flags, 12 the runout flag and 13 the
        /// particle count. Columns 1 and 11 are not read. A flag is true only for the exact text
        /// "1". The result is indexed by id - 1.
        /// </summary>
        private void loadMoveEffect()
        {
            NumberFormatInfo provider = new NumberFormatInfo();
            provider.NumberDecimalSeparator = ".";
            string[][] rows = ConfigureCSV.getParameters("mst_effect_move.csv", true);
            MasterMove[] moveArray = new MasterMove[rows.Length];
            for (int i = 0; i < rows.Length; i++)
            {
                moveArray[i] = new MasterMove();
                string[] parts = null;
                moveArray[i].id = int.Parse(rows[i][0]);
                moveArray[i].from = sbyte.Parse(rows[i][2]);
                moveArray[i].end = sbyte.Parse(rows[i][3]);
                moveArray[i].fromScale = float.Parse(rows[i][4], provider);
                moveArray[i].endScale = float.Parse(rows[i][5], provider);
                moveArray[i].speed = float.Parse(rows[i][6], provider);
                moveArray[i].frameScale = float.Parse(rows[i][7], provider);
                parts = StringUtil.split(rows[i][8], ' ');
                moveArray[i].fromTraceBones = new int[parts.Length];
                for (int j = 0; j < parts.Length; j++)
                {
                    moveArray[i].fromTraceBones[j] = int.Parse(parts[j]);
                }
                moveArray[i].isBillbordX = "1".Equals(rows[i][9]);
                moveArray[i].isBillbordY = "1".Equals(rows[i][10]);
                moveArray[i].isRunout = "1".Equals(rows[i][12]);
                moveArray[i].particleCount = int.Parse(rows[i][13]);
            }
            int maxId = 0;
            for (int i = 0; i < moveArray.Length; i++)
            {
                if (moveArray[i].id > maxId)
                {
                    maxId = moveArray[i].id;
                }
            }
            MasterData.MASTER_MOVES = new MasterMove[maxId];
            for (int i = 0; i < moveArray.Length; i++)
            {
                MasterData.MASTER_MOVES[moveArray[i].id - 1] = moveArray[i];
            }
        }

        /// <summary>
        /// Column 0 is the id, 1 the scale, 2 space-separated trace ids, and 3 and 4 billboard
        /// flags that are true only for "1". The result is indexed by id - 1.
        /// </summary>
        private void loadMotionSynchroEffect()
        {
            NumberFormatInfo provider = new NumberFormatInfo();
            provider.NumberDecimalSeparator = ".";
            string[][] rows = ConfigureCSV.getParameters("mst_effect_motion_synchro.csv", true);
            MasterMotionSynchro[] synchroArray = new MasterMotionSynchro[rows.Length];
            for (int i = 0; i < rows.Length; i++)
            {
                synchroArray[i] = new MasterMotionSynchro();
                string[] parts = null;
                synchroArray[i].id = int.Parse(rows[i][0]);
                synchroArray[i].scale = float.Parse(rows[i][1], provider);
                parts = StringUtil.split(rows[i][2], ' ');
                synchroArray[i].traceIds = new int[parts.Length];
                for (int j = 0; j < parts.Length; j++)
                {
                    synchroArray[i].traceIds[j] = int.Parse(parts[j]);
                }
                synchroArray[i].isBillbordX = "1".Equals(rows[i][3]);
                synchroArray[i].isBillbordY = "1".Equals(rows[i][4]);
            }
            int maxId = 0;
            for (int i = 0; i < synchroArray.Length; i++)
            {
                if (synchroArray[i].id > maxId)
                {
                    maxId = synchroArray[i].id;
                }
            }
            MasterData.MASTER_MOTION_SYNCHROS = new MasterMotionSynchro[maxId];
            for (int i = 0; i < synchroArray.Length; i++)
            {
                MasterData.MASTER_MOTION_SYNCHROS[synchroArray[i].id - 1] = synchroArray[i];
            }
        }

        /// <summary>
        /// Column 0 is the id, 1 the position as an sbyte, and 2 space-separated trace ids. Columns
        /// 3 to 9 are floats parsed with a "." separator, 10 and 11 billboard flags, and 12 the
        /// particle count. The result is indexed by id - 1.
        /// </summary>
        private void loadParticleEffect()
        {
            NumberFormatInfo provider = new NumberFormatInfo();
            provider.NumberDecimalSeparator = ".";
            string[][] rows = ConfigureCSV.getParameters("mst_effect_particle.csv", true);
            MasterParticle[] particleArray = new MasterParticle[rows.Length];
            for (int i = 0; i < rows.Length; i++)
            {
                particleArray[i] = new MasterParticle();
                string[] parts = null;
                particleArray[i].id = int.Parse(rows[i][0]);
                particleArray[i].position = sbyte.Parse(rows[i][1]);
                parts = StringUtil.split(rows[i][2], ' ');
                particleArray[i].traceIds = new int[parts.Length];
                for (int j = 0; j < parts.Length; j++)
                {
                    particleArray[i].traceIds[j] = int.Parse(parts[j]);
                }
                particleArray[i].scale = float.Parse(rows[i][3], provider);
                particleArray[i].randomScale = float.Parse(rows[i][4], provider);
                particleArray[i].speed = float.Parse(rows[i][5], provider);
                particleArray[i].gravity = float.Parse(rows[i][6], provider);
                particleArray[i].randomDegree = float.Parse(rows[i][7], provider);
                particleArray[i].baseAngle = float.Parse(rows[i][8], provider);
                particleArray[i].randomAngle = float.Parse(rows[i][9], provider);
                particleArray[i].isBillbordX = "1".Equals(rows[i][10]);
                particleArray[i].isBillbordY = "1".Equals(rows[i][11]);
                particleArray[i].particleCount = int.Parse(rows[i][12]);
            }
            int maxId = 0;
            for (int i = 0; i < particleArray.Length; i++)
            {
                if (particleArray[i].id > maxId)
                {
                    maxId = particleArray[i].id;
                }
            }
            MasterData.MASTER_PARTICLES = new MasterParticle[maxId];
            for (int i = 0; i < particleArray.Length; i++)
            {
                MasterData.MASTER_PARTICLES[particleArray[i].id - 1] = particleArray[i];
            }
        }

        /// <summary>
        /// Public and static, and not called in this class. It returns false without touching
        /// MASTER_HELPS when getParameters gives null. Each help becomes a pair: element 0 is a
        /// one-element array holding column 0, and element 1 is column 1 split at newlines.
        /// </summary>
        public static bool loadHelp(bool fromNetworkFlag)
        {
            string fileName = "mst_help.csv";
            string[][] parameters = ConfigureCSV.getParameters(fileName, fromNetworkFlag);
            if (parameters == null)
            {
                return false;
            }
            string[][][] helps = new string[parameters.Length][][];
            for (int i = 0; i < parameters.Length; i++)
            {
                helps[i] = new string[2][];
                helps[i][0] = new string[1];
                helps[i][0][0] = parameters[i][0];
                helps[i][1] = StringUtil.split(parameters[i][1], '\n');
            }
            MasterData.MASTER_HELPS = helps;
            return true;
        }

        /// <summary>
        /// Each status help is column 0 split into lines, stored in file order. It returns false
        /// and leaves MASTER_STATUS_HELPS alone when no parameters come back.
        /// </summary>
        public static bool loadStatusHelp(bool fromNetworkFlag)
        {
            string[][] parameters = ConfigureCSV.getParameters("mst_help_status.csv", fromNetworkFlag);
            if (parameters == null)
            {
                return false;
            }
            string[][] helps = new string[parameters.Length][];
            for (int i = 0; i < parameters.Length; i++)
            {
                helps[i] = StringUtil.split(parameters[i][0], '\n');
            }
            MasterData.MASTER_STATUS_HELPS = helps;
            return true;
        }

        /// <summary>
        /// Column 0 is a job id and column 1 the help text split into lines. The result is indexed
        /// by job id minus one, so with job ids 1 and 3 slot 1 stays null.
        /// </summary>
        public static bool loadJobHelp(bool fromNetworkFlag)
        {
            string[][] parameters = ConfigureCSV.getParameters("mst_help_job.csv", fromNetworkFlag);
            if (parameters == null)
            {
                return false;
            }
            int[] jobIds = new int[parameters.Length];
            string[][] helps = new string[parameters.Length][];
            for (int i = 0; i < parameters.Length; i++)
            {
                jobIds[i] = int.Parse(parameters[i][0]);
                helps[i] = StringUtil.split(parameters[i][1], '\n');
            }
            int maxId = 0;
            for (int i = 0; i < jobIds.Length; i++)
            {
                if (jobIds[i] > maxId)
                {
                    maxId = jobIds[i];
                }
            }
            MasterData.MASTER_JOB_HELPS = new string[maxId][];
            for (int i = 0; i < jobIds.Length; i++)
            {
                MasterData.MASTER_JOB_HELPS[jobIds[i] - 1] = helps[i];
            }
            return true;
        }

        /// <summary>
        /// Each EFFECT value has the form "mbac,mtra,n,tex1,...,texn". For "10,11,2,20,21" the
        /// entry gets mbac 10, mtra 11 and texFileIds {20, 21}. An entry's index is the value's
        /// position in the file, not an id, and each slot of MASTER_MBAC_EFFECTS is replaced with a
        /// new object.
        /// </summary>
        private void loadMasterEffect()
        {
            Configure configure = new Configure();
            configure.create("effect_master.txt", false);
            string[] values = configure.getValues("EFFECT");
            int index = 0;
            while (true)
            {
                if (index >= values.Length)
                {
                    return;
                }
                string[] parts = StringUtil.split(values[index], ',');
                MasterData.MASTER_MBAC_EFFECTS[index] = new MasterMbacEffect();
                MasterData.MASTER_MBAC_EFFECTS[index].mbacFileId = new Integer(int.Parse(parts[0]));
                MasterData.MASTER_MBAC_EFFECTS[index].mtraFileId = new Integer(int.Parse(parts[1]));
                int texCount = int.Parse(parts[2]);
                MasterData.MASTER_MBAC_EFFECTS[index].texFileIds = new Integer[texCount];
                for (int i = 0; i < texCount; i++)
                {
                    MasterData.MASTER_MBAC_EFFECTS[index].texFileIds[i] = new Integer(int.Parse(parts[3 + i]));
                }
                index++;
            }
        }

        public void disposeField()
        {
        }

        /// <summary>
        /// Runs on a different thread from the loader and only sets the flag. Loading stops at the
        /// next check of the flag, so a send round already running isn't interrupted by this
        /// method.
        /// </summary>
        public void onPause()
        {
            this.mAbortLoadingFlag = true;
        }
    }
}

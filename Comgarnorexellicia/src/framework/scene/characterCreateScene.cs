/*
 * Runs the character-creation screen. onCreate builds the menu, the camera, a male preview
 * character one unit past the field start position, the title BGM and an ordered pipeline of
 * update, view, menu and sound jobs, then closes the loading screen. onExecute runs that pipeline
 * once per call while holding the graphics lock. onDispose releases the members one by one and
 * restarts the loading display for the next scene. disposeField passes field disposal on to the
 * CharacterSelectScene given to the constructor.
 */
using System;

using com.garnorex.ellicia.config;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.ui;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.character.model;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.camera;
using com.garnorex.ellicia.media;

using com.garnorex.ellicia.framework.job;
using com.garnorex.ellicia.framework.job.charactercreate;
using com.garnorex.ellicia.framework.job.characterselect;
using com.tordetra.ui.util3d;
using com.tordetra.ui;

namespace com.garnorex.ellicia.framework.scene
{
    public class CharacterCreateScene : Scene
    {
        private bool isDrawing;

        public CharacterCreateMenu cMenu;
        public OtherPlayerCharacter pc;
        public Camera camera;

        public Vector3D centerPoint;
        public BGM bgm;

        Pipline pipline;

        // 直接
        CharacterSelectScene csScene;
        //セレクトからきたらCharacterSelectSceneをNeed
        public CharacterCreateScene(CharacterSelectScene cs)
        {
            SystemTool.println("CharacterCreateScene()");
            isDrawing = false;
            // Stored only so disposeField can forward to it; a null scene here would make
            // disposeField throw.
            csScene = cs;
        }

        public void onCreate()
        {
            ErrorCode.setCodeScene(ErrorCode.CODE_SCENE_CHARACTER_CREATE);
            cMenu = new CharacterCreateMenu();
            cMenu.create();

            this.camera = new Camera();

            // The preview character is placed at this point, so the camera and the views frame the
            // character at the start position shifted by one on Z.
            centerPoint = new Vector3D(FieldConfig.START_POSITION_X,
                FieldConfig.START_POSITION_Y,
                FieldConfig.START_POSITION_Z + 1);

            // SCALES is indexed by sex minus one, so SEX_MALE selects entry SEX_MALE - 1.
            pc = new OtherPlayerCharacter("ellicia", "ellicia",
                CharacterBase.SEX_MALE, centerPoint, 0, CharacterConfig.SCALES[CharacterBase.SEX_MALE - 1]);

            PCModel m = new PCModel(CharacterBase.SEX_MALE, 1, 1, 1);
            m.setViewType(PCModel.VIEW_TYPE_FULL);
            pc.setModel(m);

            bgm = new BGM();
            bgm.create(TitleScene.TITLE_BGM);

            // The jobs run in the order they are added: world and character updates, then the
            // camera update, then the views that draw with camera.viewTransform, then G3DFlush,
            // and only after that the menu control and menu view, so the menu is drawn over the 3D
            // scene.
            pipline = new Pipline();
            //いちおう
            pipline.add(new CleanDisplay(Graphics.getColorOfRGB(FieldConfig.BACK_COLOR_R, FieldConfig.BACK_COLOR_G, FieldConfig.BACK_COLOR_B)));
            pipline.add(new SkydomeUpdate());
            pipline.add(new BLandsUpdate());
            pipline.add(new PlayerCharacterUpdate(this));
            pipline.add(new FLandsUpdate());
            pipline.add(new com.garnorex.ellicia.framework.job.charactercreate.CameraUpdate(this));
            pipline.add(new SkydomeView(camera.viewTransform));
            pipline.add(new BLandsView(camera.viewTransform));
            pipline.add(new PlayerCharacterView(this));
            pipline.add(new FLandsView(camera.viewTransform));
            pipline.add(new G3DFlush());
            pipline.add(new CharacterCreateMenuControl(this));
            pipline.add(new CharacterCreateMenuView(this));
            pipline.add(new com.garnorex.ellicia.framework.job.charactercreate.BGMControl(this));
            pipline.add(new SoftKeyMenuUpdate());

            // The bar is set to 100 and drawn before the loading display thread is ended;
            // onDispose starts that thread again.
            LoadingScreen.Instance.SetPercent(100);
            LoadingScreen.Instance.WaitDrawPercent();
            LoadDisplayThread.getInstance().end();
        }

        public void onExecute(GameThread gt)
        {
            if (isDrawing)
            {
                return;
            }
            try
            {
                // The lock is released in the finally block with unlock(true), so a pipeline
                // exception never leaves the graphics locked.
                gt.g.Lock();
                pipline.onExecute(gt);

                // Reached only when the whole pipeline finished without throwing.
                SmartphoneUIFlag.show(0);
                SmartphoneUIFlag.show(1);
                return;
            }
            catch (Exception e)
            {
                // The exception is printed and swallowed, so the frame ends and the game thread
                // keeps calling onExecute.
                e.printStackTrace();
                return;
            }
            finally
            {
                gt.g.unlock(true);
                isDrawing = false;
            }
        }

        public void onDispose()
        {
            Ellicia.gameThread.canvas.setSoftLabel(1, null);
            Ellicia.gameThread.canvas.setSoftLabel(2, null);

            // Pairs with the end() call in onCreate, so a loading screen with a new tip covers
            // whatever follows this scene.
            LoadDisplayThread.getInstance().setTips(Tips.getTips());
            LoadDisplayThread.getInstance().start();

            // cMenu and pipline are used without null checks, so onDispose expects onCreate to
            // have run first.
            cMenu.dispose();
            cMenu = null;
            Tools_common.SystemGCCollect();

            this.camera = null;
            Tools_common.SystemGCCollect();

            centerPoint = null;

            // Only bgm is checked, so calling onDispose a second time would still reach
            // cMenu.dispose on a null reference.
            if (bgm != null)
            {
                bgm.dispose();
                bgm = null;
                Tools_common.SystemGCCollect();
            }

            pipline.dispose();
            pipline = null;
            Tools_common.SystemGCCollect();
        }

        public void disposeField()
        {
            csScene.disposeField();
        }

        /// <summary>
        /// Pausing keeps the scene as it is; nothing is stopped or saved.
        /// </summary>
        public void onPause()
        {

        }
    }
}

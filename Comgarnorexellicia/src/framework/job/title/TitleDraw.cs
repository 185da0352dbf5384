/*
 * Draws the title screen once per frame according to the scene state: the logo with stretched side
 * bands, the button sprites, and the menu or the free course panel. The constructor reads the SD
 * resource manager's update flag and clears it, so only the first TitleDraw made after an update
 * sees it set. Nothing is drawn while the direct-shop flag is set.
 */
using System;
using com.garnorex.ellicia.framework.scene;
using com.tordetra.ui;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.framework.job.title;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.media.sd;

namespace com.garnorex.ellicia.framework.job.title
{
    /// <summary>タイトル画面の描画クラスです。</summary>
    public class TitleDraw : Job
    {
        #region フィールド

        /// <summary>画像管理番号</summary>
        private static int mTexture = -1;
        /// <summary>描画文字表示Ｙ座標</summary>
        private int resourceUpdateY = 300;

        /// <summary>リソース更新ラベル文字</summary>
        private String resourceUpdateLabel = "※保存済みﾃﾞｰﾀに更新が入りました。SDｶｰﾄﾞにﾃﾞｰﾀを保存することをお勧めします。";

        /// <summary>ロゴ画像アルファ値</summary>
        private int logoAlpha;
        /// <summary>リソース更新ラベルX座標</summary>
        private int resourceUpdateLabelX;
        /// <summary>リソースが更新されているか否か</summary>
        private bool isResourceUpdate;

        private TitleScene titleScene = null;

        private int mGarnorexLogoCount;
        /// <summary>ロゴの状態</summary>
        int mLogoState;
        /// <summary>アルファ</summary>
        int mLogoAlpha;

        private WebViewWindow webViewWindow;
        private int webViewCount = 0;
        #endregion フィールド

        #region 定数
        #endregion 定数

        #region メソッド
        /// <summary>エラー番号を返します。</summary>
        public string errorName()
        {
            return "TitleDraw";
        }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public TitleDraw(TitleScene ts)
        {
            titleScene = ts;
            // Starting at -15 keeps the fade in opening at alpha 0 for three calls (-10, -5, 0)
            // before the logo starts to show.
            logoAlpha = (0 - 15);
            resourceUpdateLabelX = 30;

            // Reading the flag and then clearing it means this instance is the only one that sees
            // this update.
            isResourceUpdate = SDResourceManager.getInstance().isUpdate;
            SDResourceManager.getInstance().isUpdate = false;


            mGarnorexLogoCount = 0;
            mLogoState = 0;
        }

        /// <summary>オープニング描画機能です。</summary>
        /// <param name="g">Graphicsオブジェクト</param>
        private void opening(Graphics g)
        {
            // In steps of 5 from -15, alpha reaches 255 on the 54th call and 260 on the 55th,
            // which is clamped to 255 and moves the scene out of the opening.
            logoAlpha += 5;
            if (logoAlpha > 0xff)
            {
                logoAlpha = 0xff;
                // Global.openFreeCourse decides which state follows the fade.
                if (Global.openFreeCourse)
                {
                    titleScene.state = TitleScene.STATE_FREECOURSE;
                }
                else
                {
                    titleScene.state = TitleScene.STATE_MENU;
                }
            }
            if (logoAlpha < 0)
            {
                TitleScene.staticImgLogo.setAlpha(0);
            }
            else
            {
                TitleScene.staticImgLogo.setAlpha(logoAlpha);
            }

            drawTitleLogo();
        }
        /// <summary>リソース更新ラベル表示機能です。</summary>
        /// <param name="g">Graphicsオブジェクト</param>
        private void ResourceUpdateLabel(Graphics g)
        {
            if (!isResourceUpdate)
            {
                return;
            }
        }
        /// <summary>タイトルロゴのSprite描画機能です。</summary>
        private void drawTitleLogo()
        {
            {
                //左帯
                Sprite sp = SpriteManager.createSprite();
                sp.setCoordinateSystem(GLView1.coordinateSystemUi);
                sp.setTexture(TextureManager.mTextureData[TitleScene.staticImgLogo.mTextureNum]);
                // Left band: the logo's leftmost 5 columns are stretched from x 0 to one pixel
                // past the logo's left edge, over the full screen height.
                sp.setGetBitmapArea(0, 0, 5, TitleScene.staticImgLogo.getHeight());
                sp.setBitmapDrawSize(GLView1.coordinateSystemUi.getCenterX() - TitleScene.staticImgLogo.getWidth() / 2 + 1, GLView1.coordinateSystemUi.mHeight);
                sp.setDraw(0, 0);
            }

            {
                //右帯
                Sprite sp = SpriteManager.createSprite();
                sp.setCoordinateSystem(GLView1.coordinateSystemUi);
                sp.setTexture(TextureManager.mTextureData[TitleScene.staticImgLogo.mTextureNum]);
                // Right band: the logo's last column is stretched from the logo's right edge with
                // a width of mWidth, over the full screen height.
                sp.setGetBitmapArea(TitleScene.staticImgLogo.getWidth() - 1, 0, 1, TitleScene.staticImgLogo.getHeight());
                sp.setBitmapDrawSize(GLView1.coordinateSystemUi.mWidth, GLView1.coordinateSystemUi.mHeight);
                sp.setDraw(GLView1.coordinateSystemUi.getCenterX() + TitleScene.staticImgLogo.getWidth() / 2, 0);
            }


            {
                //上部ロゴ
                Sprite sp = SpriteManager.createSprite();
                sp.setCoordinateSystem(GLView1.coordinateSystemUi);
                sp.setTexture(TextureManager.mTextureData[TitleScene.staticImgLogo.mTextureNum]);
                int x = GLView1.coordinateSystemUi.getCenterX() - TitleScene.staticImgLogo.getWidth() / 2;
                // The logo is drawn unscaled, centred, at y 0.
                sp.setDraw(x, 0);
            }
        }
        /// <summary>タイトルボタンのSprite描画機能です。</summary>
        private void drawTitleButtonSprite()
        {
            // Button positions are offsets from the logo's left edge and from the screen bottom:
            // if h is 640, the start button's top is at 444.
            int x = GLView1.coordinateSystemUi.getCenterX() - TitleScene.staticImgLogo.getWidth() / 2;
            int w = GLView1.coordinateSystemUi.mWidth;
            int h = GLView1.coordinateSystemUi.mHeight;

            {
                ///ゲーム開始ボタン
                Sprite sp = SpriteManager.createSprite();
                sp.setCoordinateSystem(GLView1.coordinateSystemUi);
                sp.setTexture(TextureManager.mTextureData[titleScene.titleGameStart.mTextureNum]);
                sp.setDraw(x + 24, h - 196);
            }
            {
                ///システムメニューボタン
                Sprite sp = SpriteManager.createSprite();
                sp.setCoordinateSystem(GLView1.coordinateSystemUi);
                sp.setTexture(TextureManager.mTextureData[titleScene.titleMenu.mTextureNum]);
                sp.setDraw(x + 200, h - 100);
            }
            {
                ///ニュースボタン
                Sprite sp = SpriteManager.createSprite();
                sp.setCoordinateSystem(GLView1.coordinateSystemUi);
                sp.setTexture(TextureManager.mTextureData[titleScene.titleNews.mTextureNum]);
                sp.setDraw(x + 568, h - 100);
            }
            {
                ///エリキアショップボタン
                Sprite sp = SpriteManager.createSprite();
                sp.setCoordinateSystem(GLView1.coordinateSystemUi);
                sp.setTexture(TextureManager.mTextureData[titleScene.titleElliciaShop.mTextureNum]);
                sp.setDraw(x + 656, h - 196);
            }
            if (Global_each_platform.ENABLE_CROSS_PROMOTION)
            {
                {
                    ///クロスプロモーションボタン
                    Sprite sp = SpriteManager.createSprite();
                    sp.setCoordinateSystem(GLView1.coordinateSystemUi);
                    sp.setTexture(TextureManager.mTextureData[titleScene.titleCrossPromotion.mTextureNum]);
                    // The promotion image is cut to its top-left 200 by 200 area and drawn at 100
                    // by 100 at the left offset, y 0.
                    sp.setGetBitmapArea(0, 0, 200, 200);
                    sp.setBitmapDrawSize(100, 100);
                    sp.setDraw(GLView1.mOffsetLeft, 0);
                }
            }
        }
        /// <summary>機能を実行します。</summary>
        /// <param name="gt">ゲームスレッド</param>
        public bool onExecute(GameThread gt)
        {
            // All drawing is skipped while the direct shop jump is pending, in step with
            // TitleControl.
            if (Global.gotoShopDirectlyFlag)
            {
                return true;
            }

            // Both menu states force full alpha and draw the logo, then the buttons. Only the
            // plain menu state also draws the menu on top. The free course draws the logo and its
            // panel. In other states this job draws nothing.
            if (TitleScene.STATE_MENU == titleScene.state)
            {
                TitleScene.staticImgLogo.setAlpha(255);
                drawTitleLogo();

                drawTitleButtonSprite();

                titleScene.menu.draw(gt.g);
            }
            else if (TitleScene.STATE_OPEN_MENU == titleScene.state)
            {
                TitleScene.staticImgLogo.setAlpha(255);
                drawTitleLogo();
                drawTitleButtonSprite();
            }
            else if (TitleScene.STATE_FREECOURSE == titleScene.state)
            {
                TitleScene.staticImgLogo.setAlpha(255);
                drawTitleLogo();
                titleScene.freeCourceMenu.draw(gt.g);
            }

            // Called every frame in every state; its result is not used.
            TouchManager.getTouchScreenFlag();

            return true;
        }
        #endregion メソッド
    }
}

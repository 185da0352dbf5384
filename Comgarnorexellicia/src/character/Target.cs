/*
 * Shows and chooses the player's current target. A 3D icon is drawn over the chosen character,
 * facing the camera, inside a fog that pulses between a near and a far distance. A screen panel
 * shows the target's name, level, HP gauge and status icons. Selection walks the CharacterList
 * chain: change picks the nearest eligible character or steps to the next farther one,
 * changeAssist jumps to the target's own target, and check filters candidates by mode. Each
 * selection recolours the fog. create must run before render, drawMode or any fog call, and
 * dispose releases what create loaded.
 */
using System;
using com.garnorex.ellicia;
using com.tordetra.ui;
using com.tordetra.ui.graphics3d;
using com.tordetra.ui.util3d;
using com.tordetra.util;
using com.garnorex.ellicia.camera;
using com.garnorex.ellicia.character.motion;
using com.garnorex.ellicia.character.status;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.data.@field;
using com.garnorex.ellicia.effect;
using com.garnorex.ellicia.field;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.ui;
using com.garnorex.ellicia.ui.image;
using com.garnorex.ellicia.util;



namespace com.garnorex.ellicia.character
{
	
	public class Target
	{
		
		#region CONST_VALUE_DEFINE
		//-----------------------------------------------------------
		// CONST_VALUE
		//-----------------------------------------------------------

		public const int MODE_NON = (-1);
		/// <summary>
		/// These mode values drive the switch in check. MODE_NON (-1) appears only in change, where
		/// it means no mode is forced for the search.
		/// </summary>
		public const int MODE_ALL = 0;
		public const int MODE_SELF = 1;
		public const int MODE_MONSTER = 2;
		public const int MODE_PARTY = 3;
		public const int MODE_OPC = 4;
		public const int MODE_NPC = 5;
		public const int MODE_NUM = 6;
		//-----------------------------------------------------------
		// RES_PATH
		//-----------------------------------------------------------
		static string ICON_MBAC_FILE		= "mbac/tagicon.mbac";
        /// <summary>
        /// These are the icon model, action table and texture that create loads.
        /// </summary>
        static string ICON_MTRA_FILE = "mtra/tagicon.mtra";
		static string ICON_TEXTURE_FILE		= "texture/target01.bmp";
		//-----------------------------------------------------------
		public const int MODE_MINION = 10;

		// 数値はスクリプト内のとの整合性取る必要がある
		
		public const float LOCK_FAR_LIMIT		= 30;
		public static float LOCK_NEAR_LIMIT = 1;			//20090223_02 離れすぎてロックオンが外れる問題に対応
		
		/// <summary>
		/// These fog colours are chosen per kind of character by setFog and TargetColorSet and
		/// passed to Fog.setColor.
		/// </summary>
		public static int PC_FOG_COLOR = 0xFFFF;
		public static int MONSTER_FOG_COLOR = 0xFF0000;
		public static int PARTY_FOG_COLOR = 0xFFFF;
		public static int OTHER_PC_FOG_COLOR = 0xFF;
		public static int NPC_FOG_COLOR = 0xFF00;
		public static int MINION_FOG_COLOR = 0xA000FF;
		
		//-----------------------------------------------------------
		public const float TARGET_DEGREE = 75;
		
		#endregion
		//-----------------------------------------------------------

		#region GLOBAL_VALUE_DEFINE
		//-----------------------------------------------------------
		// GLOBAL_VALUE
		//-----------------------------------------------------------

		Figure figure;
		/// <summary>
		/// Loaded in create and released in dispose. worldTransform is rebuilt on every render, and
		/// frame holds the icon's animation time.
		/// </summary>
		Texture texture;
		ActionTable actionTable;
		Transform worldTransform;
		float frame;
		//-----------------------------------------------------------

		public int mode;

		//-----------------------------------------------------------
		public ImageUI[] imgMode	= null;
		/// <summary>
		/// The short panel holds the frame, name and HP gauge. The long panel is drawn only on the
		/// isEnemy branch of drawMode.
		/// </summary>
		public Image imgPanelShort	= null;
		public Image imgPanelLong	= null;

		//-----------------------------------------------------------
		public CharacterBase character;								// 実データ
		public bool isAuto;
		public float autoDelay = 1; // 敵が居ない時のくりかえししない

		//-----------------------------------------------------------
		public Fog fog	= null;
		/// <summary>
		/// A white fog built in create next to the target fog.
		/// </summary>
		public Fog DamageFog	= null;
		//-----------------------------------------------------------

		int fogFadeDistance = 10;
		/// <summary>
		/// Pulse state read by render: the fog distance moves in steps of fogFadeDistance between
		/// fogLimitMin and fogLimitMax, and isFogFadeIn gives the direction.
		/// </summary>
		bool isFogFadeIn = false;
		int fogFadeCount	= 0;
		long fogFadeCountLong	= 0;
		int fogLimitMin = 10;
		int fogLimitMax = 70;
		
		//ターゲットロック用	20090202
		public bool isLock = false;
		public float lockDistance = 0;
	
		//-----------------------------------------------------------
		#endregion
		//-----------------------------------------------------------

		#region C_MEMBER
		//-----------------------------------------------------------    
		// C_MEMBER
		//-----------------------------------------------------------

		public Target()
		{
			// The constructor loads nothing: figure, texture and fog stay null until create, and
			// render, drawMode and setFogColor all dereference them.
			isLock = false;
			mode = MODE_ALL;
			this.character = null;

			figure			= null;
			texture			= null;
			worldTransform	= new Transform();
			frame			= 0;

			isFogFadeIn		= false;
			fogFadeCount	= 0;
			fogFadeCountLong	= 0;
			
			lockDistance	= 0;
			isAuto = false;
			autoDelay = 1;
		}
		#endregion
		//-----------------------------------------------------------    

		#region METHOD_GLOBAL
		//-----------------------------------------------------------
		// METHOD_GLOBAL
		//-----------------------------------------------------------

		// ---------------------------------------------------
		// create
		// ---------------------------------------------------
		public void create()
		{
			// Each cast assumes the resource manager returns the matching type for its path.
			figure		= ((Figure)LocalResourceManager.getInstance().loadObject3D(ICON_MBAC_FILE));
			texture		= ((Texture)LocalResourceManager.getInstance().loadObject3D(ICON_TEXTURE_FILE));
			actionTable	= ((ActionTable)LocalResourceManager.getInstance().loadObject3D(ICON_MTRA_FILE));

			figure.setTexture(texture);
			figure.setPerspectiveCorrectionEnabled(true);
			
			// Action 0 is the animation whose frame count render loops over.
			figure.setAction(actionTable, 0);
			
			fog = new Fog();
			// The target fog starts red and at the near limit of 10.
			fog.setLinear(0, fogLimitMin);
			fog.setColor(MONSTER_FOG_COLOR);
			
			DamageFog = new Fog();
			DamageFog.setLinear(0, fogLimitMin);
			DamageFog.setColor(0xFFFFFF);
			
			imgPanelShort = ImagePanel.create(118, 25, ImageUI.panelCornerS);
			imgPanelLong = ImagePanel.create(128, 20, ImageUI.panelCornerS);
			Graphics g = imgPanelShort.getGraphics();
			
			// The divider line is drawn once into the short panel's image, so every drawMode
			// reuses it.
			ImagePanel.drawLine(g, 2, 5, 118 + 6, false, true);						//consist of segments 20081209
		}
		
		// ---------------------------------------------------
		// dispose
		// ---------------------------------------------------
		public void dispose()
		{
			// Each resource is disposed, nulled and followed by a GC request. figure, texture,
			// actionTable and fog are used without null checks here, so create must have run
			// first.
			figure.dispose();
			figure		= null;
		    Tools_common.SystemGCCollect();
			texture.dispose();
			texture = null;
		    Tools_common.SystemGCCollect();
			actionTable.dispose();
			actionTable = null;
		    Tools_common.SystemGCCollect();
			fog.dispose();
			fog	= null;
		    Tools_common.SystemGCCollect();

			worldTransform		= null;

			if(imgMode != null){
				for(int i = 0; i < imgMode.Length; i++){
					imgMode[i].dispose();
					imgMode[i] = null;
					Tools_common.SystemGCCollect();
				}
			}
			imgMode			= null;
			
			if(imgPanelShort != null){
				imgPanelShort.dispose();
				imgPanelShort	= null;
			}

			if(imgPanelLong != null){
				imgPanelLong.dispose();
				imgPanelLong	= null;
			}
		    Tools_common.SystemGCCollect();
		}

		// ************************************
		public void setFogColor( int color )
		{
			// Restarts the pulse: the count is cleared and the fog jumps to the far limit (70)
			// with fade-in off, so render next shrinks it step by step towards 10.
			isFogFadeIn	= false;
			fogFadeCount	= 0;
			fogFadeCountLong	=	0;
			
			// FOG初期は、薄い
			fog.setLinear( 0, fogLimitMax );
			fog.setColor( color );
		}

		// *********************************************************
		// ターゲットマーク追従
		// *********************************************************
		public void render( Camera camera , Graphics3D g3d)
		{
			// With no target set, nothing is drawn and the pulse stands still.
			if(character != null){
				if(isFogFadeIn){
					// Fade-in distance is 10 + 10 * count, so a count of 3 gives 40. On reaching
					// 70 the direction flips and the count is cleared.
					int tempDistance = fogLimitMin + fogFadeDistance*fogFadeCount;
					fog.setLinear( 0, tempDistance );
					
					if(fogLimitMax <= tempDistance){
						//フェードイン終了
						isFogFadeIn = false;
						fogFadeCount	= 0;
						fogFadeCountLong	=	0;
					}
				}else{
					// Fade-out distance is 70 - 10 * count, so a count of 6 gives 10. That hits
					// the near limit, which turns the fade back in.
					int tempDistance	= fogLimitMax - fogFadeDistance*fogFadeCount;
					fog.setLinear( 0, tempDistance );
					
					if(fogLimitMin >= tempDistance){
						//フェードアウト終了
						isFogFadeIn	= true;
						fogFadeCount	= 0;
						fogFadeCountLong	=	0;
					}
				}
			
				// The count rises by at most one per call, once the elapsed time gathered since
				// the last flip exceeds count * 100. The first step comes on the first frame with
				// any elapsed time, and after that roughly every 100 elapseTime units.
				fogFadeCountLong	+= Ellicia.gameThread.elapseTime;
				if(fogFadeCountLong > fogFadeCount*100 ){
						fogFadeCount++;
				}
				
				// The transform is rebuilt from identity, moved to the target's position, then
				// multiplied by the camera's Y billboard so the icon turns to face the camera. A
				// null position only logs and throws inside the try, where the exception is caught
				// and logged.
				worldTransform.setIdentity();
				if(character.position == null){Tools.trace("this.character.position==null");}
				try{
					worldTransform.translate( character.position );
				}catch(Exception){
						Tools.trace("exception");
				}
				worldTransform.multiply( camera.billboardY );

				// The animation advances by seconds times the animation rate and wraps by one
				// cycle. For example, with a max frame of 30, a frame of 31.5 becomes 1.5.
				frame	+= Ellicia.gameThread.elapseTimeBySec * Motion.MTRA_ANIMATION_RATE;
				if( frame > actionTable.getMaxFrame(0) ){
					frame	-= actionTable.getMaxFrame(0);
				}
				figure.setTime( frame );
				g3d.renderObject3D( figure, worldTransform);
			}
				
		}

		// *********************************************************
		// 画面表示(HP+level)
		// *********************************************************
		
		public void UpdateHP()
		{
			// ターゲットしまくったときの対策

			if(character != null){
				// Takes the displayed HP from live HP and restarts the 7-second refresh timer.
				tempHP = character.statusNow.hp;
				updateTime	= 0;		//リセットしないと違うターゲットを選択時に1フレーム前の挙動からリセットされてしまう
			}
		}
		
		// ***********************************************
			private int tempHP = 0;			//最初に変化なしで画面に反映されてしまっていたため、
			/// <summary>
			/// The gauge shows tempHP, not live HP. updateTime counts seconds toward the next
			/// refresh, and characterOld remembers the target last drawn.
			/// </summary>
			private float updateTime = 0;
			private CharacterBase characterOld = null;			//あるキャラに一度HPS変化アイコンが入るとゲージの表示がおかしくなる（穴がでる）のを防ぐため
		
		public void drawMode( Graphics g, int y)
		{
			if(character != null){
				//悪さする可能性あるためつけてみました
				if(characterOld != character){
					// On a target switch, HP is captured at once so the gauge does not keep
					// showing the previous character's value.
					characterOld = character;
					UpdateHP();
				}
				
				// This is the right edge that every panel element is aligned to, 2 pixels in from
				// the shifted layer edge.
				int offsetX = Global.DOCOMO_LAYER_WIDTH - GLView1.coordinateSystemDocomo.mOffsetX - 2 + GLView1.mOffsetRightDocomo;
				
				string name;
				int color;
				
				updateTime += Ellicia.gameThread.elapseTimeBySec;
				// Live HP is copied at most once every 7 accumulated seconds, so the gauge can lag
				// damage by that long.
				if(updateTime >= 7.0f ){
					if(tempHP != character.statusNow.hp){
						tempHP	= character.statusNow.hp;
					}
					updateTime	= 0;
				}
				
				// Colour and level prefix depend on the kind of character. The own PC uses the
				// player's base level, other players their own level, and enemies their master
				// level. NPCs and every other kind get no level text.
				if(character.subType == CharacterBase.PC_HIMSELF){
					color	= Graphics.getColorOfRGB( 0x66, 0xff, 0xff );
					name	= "Lv" + FieldData.PLAYER_BASELEVEL.realLevel + " ";
				}else if(character.subType == CharacterBase.PC_OTHER){
					OtherPlayerCharacter opc = (OtherPlayerCharacter)character;
					if(opc.isParty){
						color	= Graphics.getColorOfRGB( 0xff, 0xff, 0 );
					}else{
						color	= Graphics.getColorOfRGB( 0x33, 0x99, 0xff );
					}
					name = "Lv" + opc.level + " ";
				}else if(character.type == CharacterBase.TYPE_ENEMY ){
					if(character.isMinion()){
						if(character.isMySummonedMonster()){
							color	= Graphics.getColorOfRGB( 0xa0, 0x80, 0xff );
						}else{
							color	= Graphics.getColorOfRGB( 0xa0, 0x80, 0xff );
						}
					}else{
						color	= Graphics.getColorOfRGB( 0xff, 0x7c, 0x80 );
					}
					// The cast assumes every TYPE_ENEMY character is a Monster.
					name = "Lv" + ((Monster)character).master.level + " ";
				}else if(character.type == CharacterBase.TYPE_NPC ){
					color	= Graphics.getColorOfRGB( 0x99, 0xff, 0x00 );
					name	= "";
				}else{
					color	= Graphics.getColorOfRGB( 0xff, 0xff, 0xff );
					name	= "";
				}
				name	+= character.name;
				// *******************
				bool isEnemy = false;
				
				// The y argument is replaced here, so the panel is placed at y = 90 whatever the
				// caller passes.
				y = 90;		//ターゲット位置もうちょっと上でOK
				// *******************
				
				// frame
				g.drawImage( imgPanelShort,offsetX - imgPanelShort.getWidth(), y - 26);
				
				//HPゲージの総量
				int maxHpGau = imgPanelShort.getWidth() - 6;
				int hpGau = maxHpGau;

				
				if(character == null){Tools.trace("this.character==null");}
				// For example, a panel width of 118 gives a gauge of 112; at 50 of 200 HP that is
				// 112 * 50 / 200 = 28 pixels. Positive HP that rounds to 0 still shows 1 pixel,
				// and HP at or above max keeps the full width.
				if(tempHP < character.statusMax.hp){
					hpGau	= (int)((float)hpGau * tempHP / character.statusMax.hp);
					if(hpGau <= 0){
						if(tempHP <= 0){
							hpGau	= 0;
						}else{
							hpGau = 1;
						}
					}
				}
				
				//HP Gauge
				if(character.type == CharacterBase.TYPE_ENEMY && !character.isMinion()  ){
					g.setColor( Graphics.getColorOfRGB( 0xff, 0x32, 0x00 ) );		//兵士の場合は別カラー
				}else{
					g.setColor( Graphics.getColorOfRGB( 0x92, 0xe2, 0x4b ) );
				}
				// The gauge bar is 2 pixels tall and starts 3 pixels inside the panel's left edge.
				g.fillRect( offsetX - (maxHpGau + 3),  y - 23 , hpGau - 0, 2 );
				
				// panel
				int cw;
				if( isEnemy){
					cw = imgPanelLong.getWidth();
					g.drawImage( imgPanelLong, offsetX - imgPanelLong.getWidth(), y - 26 + 5 );
				}else{
					cw = imgPanelShort.getWidth();
				}
				
				// The name starts 4 pixels inside the panel, sits on the font's ascent, and is cut
				// to the panel width minus 4.
				int cx = offsetX - cw + 4;
				int cy = y - 17 + Font.getDefaultFont().getAscent()-1;
				g.setColor( color );
				g.drawStringMaxWidth( name, cx, cy, cw - 4 );
				
				// Status icons are drawn for every target except the player's own character.
				if(character.subType != CharacterBase.PC_HIMSELF){
					character.changeStatus.DrawIcon(g , offsetX - 17, y - 12, 7, 7);
				}
			}
		}
		
		
		/// <summary>
		/// Where no case applies, such as a ghost non-minion enemy or an unknown type, setFogColor
		/// is not called, so the fog keeps its colour and pulse.
		/// </summary>
		public void setFog(CharacterBase ch)		//バトルイベント中のFOG
		{
		
			// FOG初期は、薄い
			if(ch.subType == CharacterBase.PC_HIMSELF ){
				setFogColor(PC_FOG_COLOR);
			}else if(ch.subType == CharacterBase.PC_OTHER ){
				if(((OtherPlayerCharacter)ch).isParty){
					setFogColor(PARTY_FOG_COLOR);
				}else{
					setFogColor(OTHER_PC_FOG_COLOR);
				}
			}else if(ch.type == CharacterBase.TYPE_ENEMY ){
				if(ch.isMinion()){
					setFogColor(MINION_FOG_COLOR);
				}else
				if(ch.condition != CharacterBase.CONDITION_GHOST ){
					setFogColor(	MONSTER_FOG_COLOR);
				}
			}else if(ch.type == CharacterBase.TYPE_NPC ){
				setFogColor(	NPC_FOG_COLOR);
			}
		}
		//-------------------------------------
		// **************************
		// ターゲット変更
		// **************************
		public void changeAssist(CharacterList chList)
		{
			// With no current target, there is nothing to assist.
			if(character == null){
				return;
			}
		
			// 対象がいるとき
			if( character.actionTarget != null && character.actionTarget.position != null){

				character	= character.actionTarget;

				setFog( character );

				return;						//--- ターゲットを変更するか、クリアする

			// 対象がいないとき
			} else {
				
				// Only characters whose subType is 3 go on, and they are then cast to Monster.
				if(3 != (character.subType)){
					return;
				}
				
				Monster master	= (Monster)character;
			
				// The first list entry whose id equals targetId becomes the target. With no match,
				// the target stays unchanged.
				if(master.targetId != null){
					for( CharacterBase target = chList.character; target != null; target = target.next ){
					
						if( master.targetId.Equals(target.id) ){
							character	= target;

							setFog( character );
							return;
						}
					}
				}
			}
		}
		
		// **************************
		// ターゲット変更
		// **************************
		public void change(CharacterList chList ,string targetName = "", int searchType=MODE_NON)	//20090131_12 searchTypeを追加
		{
			// A null list leaves the target and the fog colour as they are.
			if(chList == null){
				return;
			}
		
			// 前回のターゲットが、対象してないなら、再検索
			//前回のターゲットから再検索する・・・前回のターゲットの次から再検索することはなかった。
			//チェック
			if(targetName != "" || searchType != MODE_NON){
				// A name or a forced mode drops the current target, so the nearest-target search
				// below runs instead of cycling.
				Tools.trace("target is resetted");
				character = null;
			}
			
			if(character == null){
				
				float distance = float.MaxValue;
				
				for( CharacterBase target = chList.character; target != null; target = target.next ){
					if( target != CharacterBase.fieldScene.pc ){				//自キャラではなく
						
						// A candidate farther than the best found so far is skipped. On equal
						// distance, the one later in the list wins.
						if(distance < target.distance )continue;
										
						if(Configuration.ON == Configuration.getValue(Configuration.ID_TARGET_FRONT)){	//「前方」を参照、付加
							if(!CheckFront(target)){
								//次の対象へ
								continue;
							}
						}
										
						
						// The forced searchType replaces mode only for the check calls. Every path
						// that goes on restores the saved mode, so a forced mode never persists.
						int cm	= mode;															//モード保存
						if(searchType != MODE_NON){									//モードを強制するとき							//2ch事情
							mode	= searchType;									//モードを省略しない
						}
						if(!check(target)){												//条件を満たさないなら
							mode = cm;													//モードを戻す
							continue;													//次のターゲットへ
						}

						
						//次、ターゲットのターゲットを対象にする場合（敵を倒しきるまでのループ）2ch 事情										
						if(targetName != "" && searchType != MODE_NON){		//次の対象名検索したいとき					//2ch事情									
							// With both a name and a forced mode, the type is checked again under
							// the forced mode. Then the name must match, and C# string != compares
							// contents.
							bool res = check(target);									//タイプ指定条件を満たすターゲットで
								
							mode	= cm;												//モードを戻す
							
							if(!res)continue;											//タイプを満たさない場合次ターゲットへ
							
							if(targetName != target.name) continue;						//対象が対象名と一致しない場合次ターゲットへ
							
						}mode	= cm;													//モードを戻す
						
						distance = target.distance;										//【見つける!】
						this.character	= target;
							
					} //自キャラではなく
				} //for(;;)
				
				
	
				
			}else{ //現在キャラが指定されていれば
				
				// Steps to the nearest target not closer than the current one. Entries before the
				// old target in the list are accepted at equal distance, those after it only if
				// strictly farther. For example, with the old target at 5, X at 7 before it and Y
				// at 6 after it, X is taken first and then replaced by Y.
				float distance = this.character.distance;																//gotoAction()のあとは、正しい位置が取れてない可能性あり20081201

				float newDistance = float.MaxValue;
				// The previous target is never a candidate, so the loop cannot pick it again.
				CharacterBase last	= this.character;
				this.character	= null;
				bool isLast = false;
				for( CharacterBase target = chList.character; target != null; target = target.next ){
					if( target != CharacterBase.fieldScene.pc ){
						if( last == target ){															//もし前回のターゲットが当リストの先頭から見つかったなら、次のターゲットから探すはじめの準備
							isLast = true;
							continue;
						}
						
						bool isJudge = false;															//今見つかったターゲットが、見つけてたターゲットより距離が遠くなったかの判定
						
						if(!isLast){																						//前回のターゲットを見つけていない間は(0～前回のターゲット距離まではすでに見つかっている)
							if(target.distance >= distance && target.distance <= newDistance ){			//前回のターゲットの距離以上のターゲットを見つける
								isJudge = true;
							}
						}else{																				//見つけてからは、
							if(target.distance > distance && target.distance < newDistance){								//より最近のターゲットを見つける
								isJudge = true;
							}
						}
						
						
						if(isJudge){									//条件を満たしたなら
								if(Configuration.ON == Configuration.getValue(Configuration.ID_TARGET_FRONT)){	//「前方」を参照、付加
									if(!CheckFront(target)){
										//次の対象へ
										continue;
									}
								}

							
								int cm	= mode;//モード保存
								if(searchType != MODE_NON){									//モードを強制するとき							//2ch事情
									mode	= searchType;									//モードを省略しない
								}
								if(!check(target)){												//条件を満たさないなら
									mode = cm;													//モードを戻す
									continue;
								}
						
								if(targetName != "" && searchType != MODE_NON){		//次の対象名検索したいとき					//2ch事情									
									bool res = check(target);									//タイプ指定条件を満たすターゲットで
								
									mode	= cm;												//モードを戻す
									
									if(!res)continue;											//タイプを満たさない場合次ターゲットへ
									if(targetName != target.name) continue;						//対象が対象名と一致しない場合次ターゲットへ
									
								}mode	= cm;													//モードを戻す
									
								newDistance = target.distance;												//【見つける!】
								this.character	= target;
						}
					}
				} // for(;;)
				
				// If no farther target exists, the player's own character is used when check
				// allows it. Otherwise the search restarts from the nearest; character is null by
				// then, so that call runs the nearest search and does not recurse again.
				if(this.character == null){
					
					//前回のターゲットからは、対象が見つからなかったなら
					if(check(CharacterBase.fieldScene.pc)){
						this.character = CharacterBase.fieldScene.pc;
					}else{
					//前回のターゲットが、リストの末端に存在したなら、次のターゲットは見つからないので再度検索し直し
					change(chList, "",MODE_NON);	//20090131_13
					}
				}
			}
			TargetColorSet( this.character );
		}
		
		/// <summary>
		/// Unlike setFog, enemy colours here use isEnemy: a TYPE_ENEMY character that is not an
		/// enemy gets the minion colour. Ghost enemies and other types leave the fog as it is.
		/// </summary>
		public void TargetColorSet(CharacterBase ch)
		{
			if(ch == null){					//省いてみた20081220
				return;
			}
			
				// FOG初期は、薄い、に変更
					switch( ch.subType )
					{
					case	CharacterBase.PC_HIMSELF:
						setFogColor(PC_FOG_COLOR);
						break;
					case	CharacterBase.PC_OTHER:
							
						if( ((OtherPlayerCharacter)ch).isParty )
							setFogColor(PARTY_FOG_COLOR);
						else
							setFogColor(OTHER_PC_FOG_COLOR);
						break;
					default://変わっていいか？のチェック
						
						switch( ch.type )
						{
						case CharacterBase.TYPE_ENEMY:
							if(ch.isEnemy()){			//味方バトルも、黒
								if(ch.condition != CharacterBase.CONDITION_GHOST ){
								setFogColor(	MONSTER_FOG_COLOR);
								}
							}else{
								setFogColor(	MINION_FOG_COLOR);
							}
							break;
						case	CharacterBase.TYPE_NPC:
							setFogColor(	NPC_FOG_COLOR);
							break;
						}
						break;
					}
		}
		
		//---------------
		
		// targetが前方にいるかチェック
		public bool CheckFront(CharacterBase ch)
		{
			if(ch.position == null){
				return false;
			}
			
			//自キャラからみたターゲットの角度
			float tempDegree = VectorUtil.get2DDegree(CharacterBase.fieldScene.pc.position , ch.position );
			
			//自キャラの現在の向き -> 自キャラからみたターゲットの角度
			tempDegree	-= CharacterBase.fieldScene.pc.degree;
			
			// -180～180度
			if(tempDegree >180){
				tempDegree 	-= 360;
			}else if(tempDegree < -180){
				tempDegree	+= 360;
			}
			
			// Only a target strictly within 75 degrees either side counts as in front; exactly 75
			// does not.
			if(TARGET_DEGREE <= tempDegree || tempDegree <= -TARGET_DEGREE){
				return false;
			}
			return true;
		}
		
		
		// **************************
		// ターゲット対象チェック
		// **************************
		public bool check( CharacterBase ch )
		{
			// In every mode, nameless characters and TYPE_ENEMY characters with subType PC_OPC are
			// rejected.
			if(ch.name == ""){
				return false;
			}
			if(ch.type == CharacterBase.TYPE_ENEMY && ch.subType == CharacterBase.PC_OPC ){
				return false;
			}
			
			switch( mode )
			{
				case MODE_ALL:
					// && binds tighter than ||, so in MODE_ALL only enemies are checked for ghost
					// state. Unlike MODE_MONSTER, this allows the player's own summoned monsters.
					if( ch.subType == CharacterBase.PC_HIMSELF ||
						ch.subType == CharacterBase.PC_OTHER || 
						ch.type == CharacterBase.TYPE_ENEMY && ch.condition != CharacterBase.CONDITION_GHOST ||
						ch.type == CharacterBase.TYPE_NPC)
					{
						return true;
					}
					break;
				case MODE_SELF:
					if( ch.subType == CharacterBase.PC_HIMSELF )
					{
						return true;
					}
					break;
				case MODE_PARTY:
					if( ch.subType == CharacterBase.PC_OTHER &&
					   ((OtherPlayerCharacter)ch).isParty )
					{
						return true;
					}
					break;
				case MODE_OPC:
					if( ch.subType == CharacterBase.PC_OTHER )
					{
						return true;
					}
					break;
				case MODE_MONSTER:
					if( ch.type == CharacterBase.TYPE_ENEMY && ch.condition != CharacterBase.CONDITION_GHOST &&
						!ch.isMySummonedMonster())
					{
						return( true );
					}
					break;
				case MODE_NPC:
					if( ch.type == CharacterBase.TYPE_NPC )
					{
						return true;
					}
					break;
				// MODE_MINION accepts only monsters the player summoned. Any mode with no case
				// here returns false.
				case MODE_MINION:
					if(ch.isMySummonedMonster()){
						return true;
					}
					break;
			}
			return( false );
		}
		#endregion
		
	}
}

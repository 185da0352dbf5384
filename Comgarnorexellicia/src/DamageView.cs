/*
 * Shows floating hit, miss and experience numbers above targets in the field. addDamageList and
 * addExpList project a world position to the screen, split the value into decimal digits, map each
 * digit or label to a cell of one font texture, and queue a NumBase in the static numList.
 * Execute, run each frame with the field scene, holds each entry for a second, re-projects it
 * once, moves and fades it, and draws it through RenderNumber when no full-screen menu, dialog or
 * script is up. It drops an entry once its Anim reaches the delete time. InitTexture must run
 * first to set the aspect ratios and load the images.
 */
using System;
using System.Collections.Generic;
using com.tordetra.ui;
using com.tordetra.ui.graphics3d;
using com.tordetra.ui.util3d;
using OpenTK.Graphics;
using OpenTK.Graphics.ES11;
using com.garnorex.ellicia;
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.character.log;
using com.garnorex.ellicia.framework;


namespace com.garnorex.ellicia
{
	/// <summary>
	/// One glyph quad: its screen position in game-area pixels, a vertical offset in GL units, and
	/// the texture rectangle it samples.
	/// </summary>
	public class NumTextureData
	{
		/// <summary>
		/// Rise step that shrinks by 0.2 on each Update_val, giving a hop: Yval grows by 0.08,
		/// 0.06, 0.04 and 0.02, about 0.2 in total, and then starts falling.
		/// </summary>
		private float Ypoint = 0.8f;
		
		public float posX;
		public float posY;
		public float Yval;
		public float Ustart;
		public float Uend;
		public float Vstart;
		public float Vend;
		/// <summary>
		/// Marks a word glyph rather than a digit; it is drawn twice as wide and takes an extra
		/// slot in the EXP layout.
		/// </summary>
		public bool StringFig;
		
		public void Update_val ()
		{
			this.Yval += this.Ypoint * 0.1f;
			this.Ypoint -= 0.2f;
		}

		/// <summary>
		/// Experience numbers just drift up by a fixed 0.05 per frame.
		/// </summary>
		public void Update_val_ExpJob ()
		{
			this.Yval += 0.05f;
		}

		/// <summary>
		/// Maps pixels to GL coordinates: x/width*2-1 turns 0 into -1 and the full width into 1,
		/// and y is flipped so that 0 is the top. posX grows by Xval after the conversion, so each
		/// drawn frame shifts the glyph sideways for the next one.
		/// </summary>
		public void Translate (float Xval)
		{
			float SpcX = this.posX * 2.0f / Global.ACTUAL_SCREEN_WIDTH - 1.0f; // 画面の現在のx座標をglの座標に変換
			this.posX += Xval;
			float SpcY;
			SpcY = (float)(GLView1.coordinateSystemGamearea.mHeight - this.posY) * 2.0f / GLView1.coordinateSystemGamearea.mHeight - 1.0f;
			SpcY += this.Yval;
			GL.Translate (SpcX, SpcY, 0f);
		}

		public float getYpoint {
			get { return this.Ypoint; }
		}
	}

	/// <summary>
	/// One floating number: its glyphs with the lowest digit at index 0, a top and a bottom color
	/// for a vertical gradient, and the animation that decides when it is removed.
	/// </summary>
	public class NumBase
	{
		public NumTextureData[] num;
		public Anim anim;
		public long WaitStart;
		public float Xval;
		public byte TopR = 255;
		public byte TopG = 255;
		public byte TopB = 255;
		public byte TopAlpha = 255;
		public byte BottomR = 255;
		public byte BottomG = 255;
		public byte BottomB = 255;
		public byte BottomAlpha = 255;
		public bool Calculation = true;
		public bool isExpJob = false	;
		public bool isCritical;
		public int UseTexture_Index = 0;
		public NumBase (int texNum)
		{
			// Random sideways drift per drawn frame, fixed for the life of the entry; Execute sets
			// it to zero for experience entries.
			this.Xval = (Tools.frand () - 0.5f) * 25.0f;
			this.num = new NumTextureData[texNum];
			for (int index = 0; index != texNum; index++) {
				this.num [index] = new NumTextureData ();
			}
			this.WaitStart = SystemTool.currentTimeMillis ();
		}

		/// <summary>
		/// The step pow*frameCount is cast to byte, which keeps only its low 8 bits; e.g. 28 with
		/// frameCount 10 is 280, which becomes 24. Only TopAlpha is tested because both alphas
		/// start at 255 and change together.
		/// </summary>
		public void AlphaDown (int pow)
		{
			byte AdAlpha = (byte)(pow * Ellicia.gameThread.frameCount);
			if (this.TopAlpha > AdAlpha) {
				this.TopAlpha -= AdAlpha;
				this.BottomAlpha -= AdAlpha;
			} else {
				this.TopAlpha = 0;
				this.BottomAlpha = 0;
			}
		}
		
		/// <summary>
		/// Becomes true once a second has passed since construction; until then Execute neither
		/// moves nor draws the entry.
		/// </summary>
		public bool CountDown ()
		{
			if (SystemTool.currentTimeMillis () - this.WaitStart < 1000) {
				return false;
			} else {
				return true;
			}
		}

		public CalculationType Type { set { this.type = value; } }

		public enum CalculationType
		{
			HP,
			MISS,
			EXP
		}
		
		public Vector3D TargetPos { set { this.targetPos = value; } }
		public Transform ViewTransform { set { this.viewTransform = value; } }
		private CalculationType type;
		private Vector3D targetPos;
		private Transform viewTransform;
		
		/// <summary>
		/// Projects the target again and lays out the glyphs; a null projection leaves the old
		/// positions. The offset is added to x, which is then scaled from the source width to the
		/// game-area width.
		/// </summary>
		public void CalculationPos ()
		{
			float nx;
			
			float[] pos = new float[2];
			int[] vpos = GameThread.screenTransform.transScreenCoord (this.targetPos, this.viewTransform, 0f);
			if (vpos == null)
				return;
			for (int i = 0; i < 2; i++) {
				pos [i] = vpos[i];
			}
			float actualX = pos [0] + GLView1.coordinateSystemDocomo.mOffsetX;
			actualX *= (float)GLView1.coordinateSystemGamearea.mWidth / GLView1.coordinateSystemDocomo.mWidth;
			pos [0] = actualX;
			
			switch (this.type) {
			case CalculationType.HP:
				for (int i = 0; i < this.num.Length; i++) {
					this.num [i].posY = pos [1];
					// HP digits run right to left, 0.7 of a cell apart: with three digits and
					// aspectW 1, nx is 32 and glyphs 0, 1 and 2 land at x+32, x+9.6 and x-12.8.
					nx = ((this.num.Length - 1) / 2.0f) * 32 * DamageView.aspectW ;
					this.num [i].posX = nx + pos [0] - (32 * DamageView.aspectW  * i * 0.7f);
				}
				break;
			case CalculationType.MISS:
				this.num [0].posX = pos [0];
				this.num [0].posY = pos [1];
				break;
			case CalculationType.EXP:
				for (int i = 0; i < this.num.Length; i++) {
					// The EXP layout sets only x, and y stays as addExpList set it. With two
					// digits (four glyphs) and aspectW 1, nx is x+80.5, so the digits sit at
					// x+80.5 and x+48.5 and the extra glyphs at x+16.5 and, skipping a slot,
					// x-47.5.
					nx = ((this.num.Length - 1) / 2.0f) * 32 * DamageView.aspectW + (pos[0] + 32.5f);
					if (this.num [i].StringFig) {
						this.num [i].posX = nx - (32 * DamageView.aspectW * (i + 1));
					} else {
						this.num [i].posX = nx - (32 * DamageView.aspectW * i);
					}
				}
				break;
			default:
				break;
			}
			
		}
	}

	public class DamageView
	{
		/// <summary>
		/// Ratios of game-area to UI size; both stay 0 until InitTexture runs, and until then the
		/// HP and EXP spacing collapses.
		/// </summary>
		private static float aspectH = 0.0f;
		public static float aspectW = 0.0f;

		private const float SCALE_SIZE = 0.3f;
		private const float NUM_SIZE = 0.125f;
		private const float SPEED = 1.0f;
		public static Dictionary<object, Texture> numTexture = new Dictionary<object, Texture> ();
		private static Image[] numTextures = null;
		private static Image effect = null;

		public static List<NumBase> numList = new List<NumBase> ();
		
		static float[] vertices = {
			0, 0,
			2, 0,
			0, 2,
			2, 2
			
		};
		/// <summary>
		/// Quad from -1 to 1 centered on the origin, listed bottom-left, bottom-right, top-left,
		/// top-right; GL.Scale gives each glyph its real size.
		/// </summary>
		static float[] square_vertices_center = {
			-1, -1,
			1, -1,
			-1, 1,
			1, 1
			
		};

		//固定値の描画はuやｖの値を変えるだけで画像の切り替えが可能にしている

		public static void InitTexture ()
		{
			aspectH = (float) GLView1.coordinateSystemGamearea.mHeight / GLView1.coordinateSystemUi.mHeight;
			aspectW = (float) GLView1.coordinateSystemGamearea.mWidth / GLView1.coordinateSystemUi.mWidth;
			numTextures = new Image[1];
			numTextures[0] = ImageManager.createImage ("number/damagefont.png");
			effect = ImageManager.createImage ("number/criticalback.png");

		}

		public static void addDamageList (Vector3D targetPos, uint TopColor, uint BottomColor, Transform viewTransform, DamageLog dl, int useTextur = 0)
		{
			// Nothing is queued when damage display is off or the target does not project to the
			// screen.
			if (Configuration.OFF == Configuration.getValue (Configuration.ID_EFFECT_SHOW_DAMAGE)) {
				return;
			}

			int[] pos = GameThread.screenTransform.transScreenCoord (targetPos, viewTransform, 0.0f);
			if (pos != null) {
				float[] pos2 = new float[2];
				for (int i = 0; i < 2; i++) {
					pos2 [i] = pos[i];
				}
				
				float actualX = pos2 [0] + GLView1.coordinateSystemDocomo.mOffsetX;
				actualX *= (float)GLView1.coordinateSystemGamearea.mWidth / GLView1.coordinateSystemDocomo.mWidth;
				Tools.trace("actualX="+ actualX.ToString());
				pos2 [0] = actualX;
				pos2 [1] *= aspectH ;
				pos2 [1] += 100;
				int value = 0;
				bool flag = dl.damage >= 0;
				// Colors are read as 0xRRGGBB and the top byte is ignored; e.g. 0xFFFF8000 gives
				// red 255, green 128, blue 0.
				byte TopR = (byte)((TopColor & 0x00FF0000) >> 16);
				byte TopG = (byte)((TopColor & 0x0000FF00) >> 8);
				byte TopB = (byte)((TopColor & 0x000000FF));
				byte BottomR = (byte)((BottomColor & 0x00FF0000) >> 16);
				byte BottomG = (byte)((BottomColor & 0x0000FF00) >> 8);
				byte BottomB = (byte)((BottomColor & 0x000000FF));
				if (dl.isHit) {
					// A hit for 0 shows nothing, and a negative amount is shown as its absolute
					// value.
					if (dl.damage == 0) {
						return;
					} else {
						value = flag ? dl.damage : dl.damage * -1;
						int num = value.ToString ().Length;
						int wource = 0;
						NumBase Dd = new NumBase (num);
						// Digits are taken lowest first. The font is a grid of 0.125-wide cells,
						// five per row, so digit d sits at column d%5 and row d/5; e.g. 7 samples
						// U 0.25..0.375 and V 0.125..0.25.
						for (int i = 0; i < num; i++) {
							wource = value % 10;
							value /= 10;
							Dd.num [i].Ustart = DamageView.NUM_SIZE * (wource % 5);
							Dd.num [i].Uend = DamageView.NUM_SIZE * (wource % 5 + 1);
							Dd.num [i].Vstart = DamageView.NUM_SIZE * (wource / 5);
							Dd.num [i].Vend = DamageView.NUM_SIZE * (wource / 5 + 1);
						}
						Dd.TargetPos = targetPos;
						Dd.ViewTransform = viewTransform;
						Dd.Type = NumBase.CalculationType.HP;
						Dd.CalculationPos ();
						Dd.TopR = TopR;
						Dd.TopG = TopG;
						Dd.TopB = TopB;
						Dd.BottomR = BottomR;
						Dd.BottomG = BottomG;
						Dd.BottomB = BottomB;
						Dd.anim = new Anim ();
						Dd.anim.SetVel (Tools.frand () * 14 - 7f, -18.0f + Tools.frand () * 6f);
						Dd.anim.SetAddVel (0f, 1.7f);
						// The entry is removed once 2 seconds of elapsed time have built up after
						// its one-second wait, and the Anim alpha starts dropping at 1.5.
						Dd.anim.SetDeleteTime (2f);
						Dd.anim.SetAddAlphaTime (1.5f);
						Dd.UseTexture_Index = useTextur;
						Dd.isCritical = dl.isCritical;
						numList.Add (Dd);
					}
				} else {
					// A miss is one word glyph taken from a fixed rectangle of the same font.
					NumBase Dam = new NumBase (1);
					Dam.TargetPos = targetPos;
					Dam.ViewTransform = viewTransform;
					Dam.Type = NumBase.CalculationType.MISS;

					Dam.CalculationPos ();

					Dam.num [0].Ustart = 0f;
					Dam.num [0].Uend = 0.32f;
					Dam.num [0].Vstart = 0.25f;
					Dam.num [0].Vend = 0.375f;
					Dam.num [0].StringFig = true;
					Dam.TopR = TopR;
					Dam.TopG = TopG;
					Dam.TopB = TopB;
					Dam.BottomR = BottomR;
					Dam.BottomG = BottomG;
					Dam.BottomB = BottomB;
					Dam.anim = new Anim ();
					Dam.anim.SetVel (Tools.frand () * 14 - 7f, -18.0f + Tools.frand () * 6f);
					Dam.anim.SetAddVel (0f, 1.7f);
					Dam.anim.SetDeleteTime (2f);
					Dam.anim.SetAddAlphaTime (1.5f);
					numList.Add (Dam);
				}
				
			}

		}

		/// <summary>
		/// Queues num_l digits plus two extra glyphs: one at index num_l and a word glyph at
		/// num_l+1 whose rectangle depends on _base. For 350 that is five glyphs holding 0, 5 and
		/// 3, then the two extras. A non-base entry sits 90*aspectH pixels lower, so two entries
		/// for one target stack.
		/// </summary>
		public static void addExpList (Vector3D targetPos, uint TopColor, uint BottomColor, Transform viewTransform, long num, bool _base)
		{
			if (Configuration.OFF == Configuration.getValue (Configuration.ID_EFFECT_SHOW_EXP)) {
				return;
			}


			int[] pos = GameThread.screenTransform.transScreenCoord (targetPos, viewTransform, 0.0f);
			
			if (pos != null) {
				byte TopR = (byte)((TopColor & 0x00FF0000) >> 16);
				byte TopG = (byte)((TopColor & 0x0000FF00) >> 8);
				byte TopB = (byte)((TopColor & 0x000000FF));
				byte BottomR = (byte)((BottomColor & 0x00FF0000) >> 16);
				byte BottomG = (byte)((BottomColor & 0x0000FF00) >> 8);
				byte BottomB = (byte)((BottomColor & 0x000000FF));
				
				float[] pos2 = new float[2];
				for (int i = 0; i < 2; i++)
					pos2 [i] = pos[i];
				float actualX = pos2 [0] + GLView1.coordinateSystemDocomo.mOffsetX;
				actualX *= (float)GLView1.coordinateSystemGamearea.mWidth / GLView1.coordinateSystemDocomo.mWidth;
				pos2 [0] = actualX;
				pos2 [1] *= aspectH ;

				int num_l = num.ToString ().Length;
				NumBase Ex = new NumBase (num_l + 2);
				Ex.num [num_l + 1].StringFig = true;
				long actual_num = num;
				for (int i = 0; i < num_l+2; i++) {
					Ex.num [i].posY = pos2 [1] + (_base ? 0 : 90f * aspectH);
					if (i < num_l){
						long wource = actual_num % 10;
						actual_num /= 10;
						Ex.num [i].Ustart = DamageView.NUM_SIZE * (wource % 5);
						Ex.num [i].Uend = DamageView.NUM_SIZE * (wource % 5 + 1);
						Ex.num [i].Vstart = DamageView.NUM_SIZE * (wource / 5);
						Ex.num [i].Vend = DamageView.NUM_SIZE * (wource / 5 + 1);
					}
				}
				Ex.TargetPos = targetPos;
				Ex.ViewTransform = viewTransform;
				Ex.Type = NumBase.CalculationType.EXP;

				Ex.CalculationPos ();

				if(_base) {
					Ex.num [num_l + 1].Ustart = 0.32f;
					Ex.num [num_l + 1].Uend = 0.59f;
					Ex.num [num_l + 1].Vstart = 0.25f;
					Ex.num [num_l + 1].Vend = 0.375f;
				} else {
					Ex.num [num_l + 1].Ustart = 0f;
					Ex.num [num_l + 1].Uend = 0.22f;
					Ex.num [num_l + 1].Vstart = 0.375f;
					Ex.num [num_l + 1].Vend = 0.5f;
				}
				Ex.num [num_l].Ustart = 0.22f;
				Ex.num [num_l].Uend = 0.4f;
				Ex.num [num_l].Vstart = 0.375f;
				Ex.num [num_l].Vend = 0.5f;
				Ex.TopR = TopR;
				Ex.TopG = TopG;
				Ex.TopB = TopB;
				Ex.BottomR = BottomR;
				Ex.BottomG = BottomG;
				Ex.BottomB = BottomB;
				Ex.anim = new Anim ();
				Ex.anim.SetVel (0f, -5.0f);
				Ex.anim.SetDeleteTime (1.5f);
				Ex.anim.SetAddAlphaTime (1f);
				Ex.isExpJob = true;
				numList.Add (Ex);
			}
		}
		
		
		public static void Execute (FieldScene fs)
		{
			if (numList.Count != 0) {
				foreach (NumBase b in numList) {
					if (b.CountDown ()) {
						// The position is recomputed only once, on the first frame after the wait,
						// and a failure there is logged rather than stopping the loop.
						if (b.Calculation) {
							b.Calculation = false;
							try {
								b.CalculationPos ();
							} catch (Exception e) {
								ExMethod.printStackTrace (e);
							}
						}

						b.anim.AddFrameCounter (Ellicia.gameThread.elapseTimeBySec);
						if (b.isExpJob) {
							b.Xval = 0f;
							b.AlphaDown (14);
							foreach (var NumTex in b.num) {
								NumTex.Update_val_ExpJob ();
							}
						} else {
							// Hit and miss numbers start fading only after the hop peaks and
							// Ypoint turns negative; experience numbers fade from the start at
							// half that rate.
							if (b.num [0].getYpoint < 0) {
								b.AlphaDown (28);
							}
							foreach (var NumTex in b.num) {
								NumTex.Update_val ();
							}
						}

						// Hidden frames still advance the animation, so an entry can expire
						// without being seen.
						if(fs.fieldMenu != null && fs.dialog != null && !fs.fieldMenu.IsFullScreen () && !fs.dialog.isFullScreen () && !fs.dialog.isScript ()) {
							RenderNumber (b);
						}

						if (b.anim.GetDeleteTime () <= b.anim.GetFrameCounter ()) {
							b.anim.DeleteFlga = true;
						}

						// From the fade start, the Anim alpha drops linearly to reach 0 at the
						// delete time: 255/(2-1.5) gives 510 per second for hits.
						if (b.anim.GetAddAlphaTime () <= b.anim.GetFrameCounter ()) {
							float AddAlphaTime = b.anim.GetDeleteTime () - b.anim.GetAddAlphaTime ();
							float AddAlpha = (255 / AddAlphaTime);
							AddAlpha *= Ellicia.gameThread.elapseTimeBySec;
							b.anim.AddAlpha (-AddAlpha);
						}
					}
				}
				// Removal waits until after the foreach, because the list cannot change while it
				// is being enumerated.
				numList.RemoveAll (CheckDelete);
			}
		}

		/// <summary>
		/// Draws the critical backdrop with additive blending behind the middle of the number, then
		/// restores the usual alpha blend.
		/// </summary>
		static void RenderEffect (NumBase dmg)
		{
		
			GL.LoadIdentity ();
			GL.Enable (All.Texture2D);
			GL.BlendFunc (All.SrcAlpha, All.One);
			GL.BindTexture (All.Texture2D, TextureManager.mTextureData[effect.mTextureNum].mNum);
			GL.VertexPointer (2, All.Float, 0, square_vertices_center);
			// Picks the glyph left of center: length 4 gives index 1, length 3 gives 0, and length
			// 1 gives -1, which is clamped to 0.
			int backTargetIndex = (dmg.num.Length >> 1) - 1;  // 背景表示対象の数字の指定
			if(backTargetIndex < 0) {
				backTargetIndex = 0;
			}
			try {
				float SpcX = dmg.num [backTargetIndex].posX * 2.0f / Global.ACTUAL_SCREEN_WIDTH - 1.0f; // 画面の現在のx座標をglの座標に変換
				float SpcY = (float)(GLView1.coordinateSystemGamearea.mHeight - dmg.num[backTargetIndex].posY) * 2.0f / GLView1.coordinateSystemGamearea.mHeight - 1.0f;
				SpcY += dmg.num [backTargetIndex].Yval;
				if(dmg.num.Length == 1) {
					GL.Translate (SpcX + 0.01f, SpcY - 0.2016f, 0f);
				} else {
					// Odd lengths shift the backdrop a further 0.03 to the left.
					GL.Translate (SpcX - 0.01f - 0.03f * (dmg.num.Length % 2), SpcY - 0.2016f, 0f);
				}
			} catch(Exception) {
				return;
			}
			GL.Scale (0.18f, 0.48f, 1.0f);


			byte[] colors = {
				255, 255, 255, dmg.BottomAlpha,
				255, 255, 255, dmg.BottomAlpha,
				255, 255, 255, dmg.TopAlpha,
				255, 255, 255, dmg.TopAlpha
			};
			GL.ColorPointer (4, All.UnsignedByte, 0, colors);
			

			float[] texcoords = {
				
				0, 1, 
				1, 1, 
				0, 0, 
				1, 0
			}
			;
			GL.TexCoordPointer (2, All.Float, 0, texcoords);
			GL.DrawArrays (All.TriangleStrip, 0, 4);
			GL.BindTexture (All.Texture2D, 0);
			GL.BlendFunc (All.SrcAlpha, All.OneMinusSrcAlpha);
		}
		
		static void RenderNumber (NumBase dmg)
		{
			// Critical hits and misses get the backdrop drawn first so that the digits lie on top
			// of it.
			if(dmg.isCritical && !dmg.isExpJob) {
				RenderEffect(dmg);
			}
			// The first two quad vertices are the bottom ones, so they take the bottom color and
			// the last two take the top color.
			byte[] colors = {
				dmg.BottomR, dmg.BottomG, dmg.BottomB, dmg.BottomAlpha,
				dmg.BottomR, dmg.BottomG, dmg.BottomB, dmg.BottomAlpha,
				dmg.TopR, dmg.TopG, dmg.TopB, dmg.TopAlpha,
				dmg.TopR, dmg.TopG, dmg.TopB, dmg.TopAlpha
			};

			foreach (var n in dmg.num) {
				GL.LoadIdentity ();
				GL.Enable (All.Texture2D);
				GL.BindTexture (All.Texture2D, TextureManager.mTextureData[numTextures[dmg.UseTexture_Index].mTextureNum].mNum);
				GL.VertexPointer (2, All.Float, 0, square_vertices_center);
				n.Translate (dmg.Xval);

				// Digits are drawn half as wide as word glyphs.
				if (n.StringFig) {
					GL.Scale (0.075f, 0.075f, 1f);
				} else {
					GL.Scale (0.0375f, 0.075f, 1f);
				}


				GL.ColorPointer (4, All.UnsignedByte, 0, colors);

				
				// Vend goes to the bottom vertices because texture rows run downward while GL y
				// runs upward.
				float[] texcoords = {
					n.Ustart, n.Vend, 
					n.Uend, n.Vend, 
					n.Ustart, n.Vstart, 
					n.Uend, n.Vstart
				}
				;
				GL.TexCoordPointer (2, All.Float, 0, texcoords);
				GL.DrawArrays (All.TriangleStrip, 0, 4);
				GL.BindTexture (All.Texture2D, 0);
			}
			GL.LoadIdentity ();
		}


		private static bool CheckDelete (NumBase damage)
		{
			return damage.anim.DeleteFlga;
		}

		/// <summary>
		/// Empties the queue whatever the state of each entry.
		/// </summary>
		public static void Dispose ()
		{
			numList.RemoveAll (Delete);
		}

		private static bool Delete (NumBase damage)
		{
			return true;
		}
	}
}

/*
 * Represents one on-screen touch control: a rectangle for hit testing plus an optional bitmap, or
 * a virtual stick whose knob offset moved_x/moved_y is classified into eight directions. Callers
 * set position, size, image source area and collision size through setters, test touches with
 * check_point, and call draw each frame. draw queues sprites through SpriteManager and
 * TextureManager in the GLView1 UI coordinate system, then clears push_effect_f, so that flag
 * lasts one drawn frame. setEnable(false) removes the button from both drawing and hit testing.
 */
using Java.Lang;

namespace com.garnorex.ellicia
{
	using System;
	using Android.Graphics;

	/// <summary>
	/// ボタンUIの描画、当たり判定
	/// </summary>

	public class TouchButton 
	{
		private int m_x;
		private int m_y;
		private int m_width;
		private int m_height;
		/// <summary>
		/// Set by add_collision_size; draw then places the image at m_image_x/m_image_y instead of
		/// m_x/m_y.
		/// </summary>
		private bool m_image_possize_f = false;
		private int m_image_x;
		private int m_image_y;
		private string m_label_str = null;

		private int desynchro_state = 0;
		private int desynchro_touchid = -1;

		public bool pushing_f = false;
		public bool push_effect_f = false;

		public bool mDrawRect = true;

		private bool directionkey_f = false;
		private bool pushWhenReleasePointer = false;

		private Android.Graphics.Bitmap m_image = null;
		private Sprite mSprite;

		//色指定のための変数
		private int text_color = Color.Argb(255, 255, 255, 255);

		//画像指定のための変数
		private int m_image_draw_width = -1;
		/// <summary>
		/// -1 in these fields means unset; set_image replaces each value still at -1 with the
		/// bitmap's own size, or with 0 for the origin.
		/// </summary>
		private int m_image_draw_height = -1;
		private int m_image_get_x = -1;
		private int m_image_get_y = -1;
		private int m_image_get_width = -1;
		private int m_image_get_height = -1;

		private bool auto_draw_f = true;
		private bool selectable_f = true;

		// 当たり判定用のサイズ
		private int m_collision_width = -1;
		/// <summary>
		/// -1 makes check_point fall back to m_width or m_height; each axis is decided on its own.
		/// </summary>
		private int m_collision_height = -1;

		private int mKeyNum;

		private bool stick_f = false;
		private bool stick_gripped_f = false;
		private int stick_pointer_id = -1;
		private int stick_max_distance = 0;

		public int moved_x = 0;
		public int moved_y = 0;

		/// <summary>
		/// Refreshed to the current time on every draw while the stick is gripped, so after release
		/// it holds the last gripped frame's time and drives the fade-out.
		/// </summary>
		public long stickPointReleasedTime = 0;

		public int getStickDirectionX()
		{
			int direction = getStickDirection();
			int dir_x = 0;
			if (direction == 2 || direction == 3 || direction == 4)
			{
				dir_x = 1;
			}
			else if (direction == 6 || direction == 7 || direction == 8)
			{
				dir_x = -1;
			}
			return dir_x;
		}

		/// <summary>
		/// Codes 1, 2 and 8 come from a negative moved_y yet return +1 here, so this result has the
		/// opposite sign of moved_y, while getStickDirectionX keeps the sign of moved_x.
		/// </summary>
		public int getStickDirectionY()
		{
			int direction = getStickDirection();
			int dir_y = 0;
			if (direction == 1 || direction == 2 || direction == 8)
			{
				dir_y = 1;
			}
			else if (direction == 4 || direction == 5 || direction == 6)
			{
				dir_y = -1;
			}
			return dir_y;
		}

		/// <summary>
		/// Maps the stick offset to 0 for no movement, or to 1 through 8 going clockwise from
		/// negative y. The codes are 1 for y -1, 2 for x +1 and y -1, 3 for x +1, 4 for x +1 and y
		/// +1, 5 for y +1, 6 for x -1 and y +1, 7 for x -1, and 8 for x -1 and y -1.
		/// </summary>
		private int getStickDirection()
		{
			int x_direction = 0;
			int y_direction = 0;
			int direction_rtn_val = 0;

			if (moved_x == 0 && moved_y == 0)
			{
				x_direction = 0;
				y_direction = 0;
			}
			else
			{

				int threshold = 2;

				int major, minor;
				bool is_major_x, is_major_y;
				if (Math.Abs(moved_x) > Math.Abs(moved_y))
				{
					major = Math.Abs(moved_x);
					minor = Math.Abs(moved_y);
					is_major_x = true;
					is_major_y = false;
				}
				else
				{
					// Equal magnitudes land here with y as major, but the ratio is then 1, so both
					// axes are set below anyway.
					major = Math.Abs(moved_y);
					minor = Math.Abs(moved_x);
					is_major_x = false;
					is_major_y = true;
				}

				float m_minor = 0;
				if (minor == 0)
				{
					// A zero minor axis gets a large ratio, so the move stays on one axis and no
					// division by zero occurs.
					m_minor = 999;
				}
				else
				{
					// major / minor is integer division, truncated before it reaches the float, so
					// the test below is true exactly when major < 2 * minor. Example: moved_x 7
					// and moved_y 4 give 1, below 1.5, so both axes count and the code is 4.
					// moved_x 8 and moved_y 4 give 2, so only x counts and the code is 3.
					m_minor = major / minor;
				}

				// 1 + 1 / 2.0 = 1.5; the float cast keeps 1 / threshold from becoming integer 0.
				if (m_minor < (1 + (1 / (float)threshold)))
				{
					is_major_x = true;
					is_major_y = true;
				}

				if (is_major_x)
				{
					if (moved_x < 0)
					{
						x_direction = -1;
					}
					if (moved_x > 0)
					{
						x_direction = 1;
					}
				}
				if (is_major_y)
				{
					if (moved_y < 0)
					{
						y_direction = -1;
					}
					if (moved_y > 0)
					{
						y_direction = 1;
					}
				}
			}

			if (x_direction == 0)
			{
				if (y_direction == 0)
				{
					direction_rtn_val = 0;
				}
				else if (y_direction == -1)
				{
					direction_rtn_val = 1;
				}
				else if (y_direction == 1)
				{
					direction_rtn_val = 5;
				}
			}
			else if (x_direction == -1)
			{
				if (y_direction == 0)
				{
					direction_rtn_val = 7;
				}
				else if (y_direction == -1)
				{
					direction_rtn_val = 8;
				}
				else if (y_direction == 1)
				{
					direction_rtn_val = 6;
				}
			}
			else if (x_direction == 1)
			{
				if (y_direction == 0)
				{
					direction_rtn_val = 3;
				}
				else if (y_direction == -1)
				{
					direction_rtn_val = 2;
				}
				else if (y_direction == 1)
				{
					direction_rtn_val = 4;
				}
			}
			return direction_rtn_val;
		}



		public bool is_stick_gripped()
		{
			return stick_gripped_f;
		}
		public void set_stick_gripped(bool flag)
		{
			stick_gripped_f = flag;
		}
		public void set_stick_pointer(int pointer_id)
		{
			stick_pointer_id = pointer_id;
		}
		public int get_stick_pointer()
		{
			return stick_pointer_id;
		}

		public TouchButton()
		{
			auto_draw_f = true;
			selectable_f = true;
			desynchro_state = 0;
			desynchro_touchid = -1;
			text_color = Color.Argb(255, 255, 255, 255);

			pushWhenReleasePointer = false;
		}

		//ボタンの反応タイミングをリリース時にするか
		public void set_push_timing_pointer_release(bool flag)
		{
			pushWhenReleasePointer = flag;
		}
		public bool check_push_timing_pointer_release()
		{
			return pushWhenReleasePointer;
		}

		public void set_auto_draw(bool set_auto_draw)
		{
			auto_draw_f = set_auto_draw;
		}

		public void set_label(string new_label_str)
		{
			m_label_str = new_label_str ;
		}

		/// <summary>
		/// Also overwrites the image draw size, so set_image_draw_size only takes effect if called
		/// after this; set_center_sizepos leaves the draw size alone.
		/// </summary>
		public void set_size(int width, int height)
		{
			m_width = width;
			m_height = height;
			m_image_draw_width = width;
			m_image_draw_height = height;
		}

		public void set_image_get_size(int width, int height)
		{
			m_image_get_width = width;
			m_image_get_height = height;
		}

		public void set_image_draw_size(int width, int height)
		{
			m_image_draw_width = width;
			m_image_draw_height = height;
		}

		public void set_image_get_position(int x, int y)
		{
			m_image_get_x = x;
			m_image_get_y = y;
		}

		/// <summary>
		/// Without an image only the origin is reset; width and height keep their previous values
		/// until set_image fills any that are still -1.
		/// </summary>
		public void reset_image_get_sizepos()
		{
			m_image_get_x = 0;
			m_image_get_y = 0;
			if (m_image != null)
			{	//画像がすでに登録されていれば、大きさ取得も実施（登録が遅れた場合に対応）
				m_image_get_width = m_image.Width;
				m_image_get_height = m_image.Height;
			}
		}

		public void set_directionkey(bool flag)
		{
			directionkey_f = flag;
		}
		public bool is_directionkey()
		{
			return directionkey_f;
		}


		public void set_stick(bool flag)
		{
			stick_f = flag;
		}
		public void set_stick_max_distance(int max_distance)
		{
			stick_max_distance = max_distance;
		}
		public int get_stick_max_distance()
		{
			return stick_max_distance;
		}

		public bool is_stick()
		{
			return stick_f;
		}

		//当たり判定のサイズを変更する
		public void set_collision_size(int width, int height)
		{
			m_collision_width = width;
			m_collision_height = height;
		}


		/// <summary>
		/// ボタンに表示する画像を割り当てる
		/// 画像指定のメソッドはどのパターンで呼び出してもいいように指定できる順序による依存関係を排除
		/// </summary>
		/// <param name="img">bitmap形式での画像引数</param>
		public void set_image(Bitmap img)
		{
			// Only values still at -1 take the bitmap's size, so get and draw settings made
			// earlier survive in any call order. img is dereferenced whenever any of those values
			// is unset.
			m_image = img;

			if (m_image_get_x == -1)
			{
				m_image_get_x = 0;
			}
			if (m_image_get_y == -1)
			{
				m_image_get_y = 0;
			}
			if (m_image_get_width == -1)
			{
				m_image_get_width = img.Width;
			}
			if (m_image_get_height == -1)
			{
				m_image_get_height = img.Height;
			}

			if (m_image_draw_width == -1)
			{
				m_image_draw_width = img.Width;
			}
			if (m_image_draw_height == -1)
			{
				m_image_draw_height = img.Height;
			}

		}



		//ボタンの位置指定
		public void set_position(int x, int y)
		{
			m_x = x;
			m_y = y;
		}

		//ボタンの大きさと位置指定
		public void set_center_sizepos(int x, int y, int width,int height)
		{
			// Integer halving sets the origin; e.g. center 100 with width 41 gives m_x = 80, and
			// getCenterX then returns 80 + 20 = 100.
			m_x = x - (width / 2);
			m_y = y - (height / 2);
			m_width = width;
			m_height = height;
		}

		/// <summary>
		/// 当たり判定範囲を画像サイズより大きくさせたいとき用
		/// </summary>
		/// <param name="overSize">大きくしたい範囲</param>
		public void add_collision_size(int overSize)
		{
			// Keeps the current rectangle as the image rectangle and grows the hit rectangle by
			// overSize on every side. Example: at (100, 50), size 40 x 40 and overSize 10, hits
			// cover (90, 40) at 60 x 60 while the image still draws at (100, 50) at 40 x 40. Call
			// once, after position and size are set; a second call would take the grown rectangle
			// as the image.
			m_image_x = m_x;
			m_image_y = m_y;

			m_image_draw_width = m_width;
			m_image_draw_height = m_height;

			m_x = m_image_x - overSize;
			m_y = m_image_y - overSize;

			m_width = m_image_draw_width + (overSize * 2);
			m_height = m_image_draw_height + (overSize * 2);

				
			m_image_possize_f = true;
		}

		// スマートフォンスクロールキーで使用
		public void setKeyNum(int keyNum)
		{
			mKeyNum = keyNum;
		}

		public int getKeyNum()
		{
			return mKeyNum;
		}


		public int getX()
		{
			return m_x;
		}
		public int getY()
		{
			return m_y;
		}

		/// <summary>
		/// Uses m_width, not the collision width, so set_collision_size does not move the center.
		/// </summary>
		public int getCenterX()
		{
			return m_x + (m_width / 2);
		}
		public int getCenterY()
		{
			return m_y + (m_height / 2);
		}

		/// <summary>
		/// Ranges are half-open, from m_x up to but not including m_x + width. A collision size
		/// replaces the width or height but keeps m_x, m_y as the origin, so it changes the area
		/// only to the right and downward.
		/// </summary>
		public bool check_point(int x, int y)
		{
			if (selectable_f)
			{

				int _width;
				int _height;
				if (m_collision_width == -1)
				{
					_width = m_width;
				}
				else
				{
					_width = m_collision_width;
				}
				if (m_collision_height == -1)
				{
					_height = m_height;
				}
				else
				{
					_height = m_collision_height;
				}

				if (x >= m_x && x < m_x + _width
						&& y >= m_y && y < m_y + _height)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// false:このボタンを無効にします（非表示&amp;当たり判定無し）
		/// </summary>
		public void setEnable(bool enable)
		{
			selectable_f = enable;
		}

		public bool checkEnable()
		{
			return selectable_f;
		}

		private void check_push()
		{
		}

		private void check_release()
		{
		}

		private void check_pushing()
		{
		}

		/// <summary>
		/// Shared by every TouchButton; draw sets its fill style whenever it draws a plain
		/// rectangle.
		/// </summary>
		public static Paint mDefaultPaint = new Paint();
		public static Rect mRect = new Rect();
		public static Rect mRect2 = new Rect();

		/// <summary>
		/// ボタン描画のメソッド
		/// </summary>
		public void draw()
		{

			Canvas canvas = Global_each_platform.GetCanvas();

			// A disabled button draws nothing, matching check_point returning false for it.
			if (!selectable_f)
			{
				return;
			}

			int alpha = Global.SMARTPHONE_UI_ALPHA;

			if (is_stick())
			{	//スティックボタン
				if (is_stick_gripped())
				{
					// While gripped the timestamp follows the clock, so pastTime is 0 and the knob
					// draws at alpha 200.
					stickPointReleasedTime = SystemTool.currentTimeMillis();
				}
				long pastTime = SystemTool.currentTimeMillis() - stickPointReleasedTime;
				int alpha_stickButton = 0;
				// Keeps the (int) cast from wrapping; once the gap reaches Integer.MaxValue, alpha
				// stays 0 and nothing draws.
				if (pastTime < Integer.MaxValue)
				{
					// Alpha drops by one for every 3 units of elapsed clock time: 300 gives 100,
					// and from 600 on it is 0 or below.
					alpha_stickButton = 200 - (int)pastTime / 3;
				}
				// The bound is 255/256, just under 1, so the knob draws while alpha is at least 1,
				// that is while pastTime is below 600.
				if (alpha_stickButton >= ((1.0f / 256.0f) * 255.0f))
				{
					int button_x = getCenterX() + moved_x;
					int button_y = getCenterY() + moved_y;
					try
					{
						int normal_max_distance = 72;
						float distance = (float)Math.Sqrt(Math.Pow(Math.Abs(moved_x), 2) + Math.Pow(Math.Abs(moved_y), 2));
						if (distance > normal_max_distance)
						{
							// Scales the offset back onto a circle of radius 72 in the same
							// direction; e.g. moved 90, 120 is 150 away, devide is 0.48, giving
							// 43, 57 after truncation.
							float devide = normal_max_distance / distance;
							button_x = getCenterX() + (int)(moved_x * devide);
							button_y = getCenterY() + (int)(moved_y * devide);
						}
					}
					catch (Exception e)
					{
						// On any exception the knob falls back to the button center.
						button_x = getCenterX();
						button_y = getCenterY();
					}

					mSprite = SpriteManager.createSprite();
					mSprite.setCoordinateSystem(GLView1.coordinateSystemUi);
					// searchTexture returns -1 for a bitmap with no texture yet, and only then is
					// it registered; the returned id indexes TextureManager.mTextureData.
					int texId = TextureManager.searchTexture(m_image);
					if (texId == -1)
						texId = TextureManager.searchAndRegister(m_image);

					mSprite.setTexture(TextureManager.mTextureData[texId]);
					mSprite.setAddBlend(true);
					mSprite.setColor(255, 255, 255, alpha_stickButton);
					mSprite.setGetBitmapArea(m_image_get_x, m_image_get_y, m_image_get_width, m_image_get_height);
					mSprite.setBitmapDrawSize(m_image_draw_width, m_image_draw_height);

					mSprite.setDraw(button_x - (m_image_draw_width / 2), button_y - (m_image_draw_height / 2));
				}
			}
			else
			{	//その他のボタン

				if (m_image == null && mDrawRect == true)
				{	//画像が指定されていなければ、四角の枠を書く

					Sprite sprite2 = SpriteManager.createSprite();
					sprite2.setCoordinateSystem(GLView1.coordinateSystemUi);
					// Inset by 1 on each side: the size minus 2, drawn at the origin plus 1. With
					// the default alpha of 224, the fill alpha is 56.
					sprite2.setRect((m_width-2), m_height-2);
					mDefaultPaint.SetStyle(Paint.Style.Fill);
					if (pushing_f)
					{
						sprite2.setColor(255, 255, 160, alpha/4);
					}
					else
					{
						sprite2.setColor(160, 160, 240, alpha / 4);
					}
					sprite2.setDraw(m_x +1, m_y +1);
				}

				if (m_image != null)
				{
					int color_alpha = 255;

					bool draw_color_and_image = false;
					
					// Direction keys draw their image only on frames where push_effect_f is set,
					// at full alpha and color; other image buttons always draw, dimmed to color
					// 128 while pushed.
					if (is_directionkey())
					{
						if (push_effect_f)
						{
							draw_color_and_image = true;
							alpha = 255;
							color_alpha = 255;
						}
					}
					else
					{
						draw_color_and_image = true;
						if (pushing_f || push_effect_f)
						{
							alpha = Global.SMARTPHONE_UI_ALPHA_PUSING;
							color_alpha = 128;
						}
						else
						{
							alpha = Global.SMARTPHONE_UI_ALPHA;
							color_alpha = 255;
						}
					}
					
					if(draw_color_and_image){
						mSprite = SpriteManager.createSprite();
						mSprite.setCoordinateSystem(GLView1.coordinateSystemUi);
						int texId = TextureManager.searchTexture(m_image);
						if (texId == -1)
							texId = TextureManager.searchAndRegister(m_image);
						mSprite.setTexture(TextureManager.mTextureData[texId]);
						mSprite.setColor(color_alpha, color_alpha, color_alpha, alpha);
						mSprite.setGetBitmapArea(m_image_get_x, m_image_get_y, m_image_get_width, m_image_get_height);

						int draw_x, draw_y, draw_with, draw_height;
						if (!m_image_possize_f)
						{	//通常
							draw_x = m_x;
							draw_y = m_y;
							draw_with = m_image_draw_width;
							draw_height = m_image_draw_height;
						}
						else
						{
							draw_x = m_image_x;
							draw_y = m_image_y;
							draw_with = m_image_draw_width;
							draw_height = m_image_draw_height;
						}

						mSprite.setBitmapDrawSize(draw_with, draw_height);
						mSprite.setDraw(draw_x, draw_y);
					}
				}
			}
			// Not reached for a disabled button because of the early return, so a push_effect_f
			// set while disabled lasts until the button is enabled and drawn.
			push_effect_f = false;//フレームごとにリセットする
		}
	}

}

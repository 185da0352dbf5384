/*
 * Runs a twelve-number roulette mini game that Execute advances once per frame through the STATUS
 * states. In BET, tapping a board square makes it active, and the next unused Roulettecoin is bet
 * on it, up to ten coins and the medals the player holds. The start button discards the staked
 * medals, orders the quest and moves to NO_MORE_BET. There RouletteExexute draws the answer and
 * totals the payout, and the ball animation then circles, slows and stops on that number. Status
 * and medal counts are static so that the button classes can read and change them.
 */
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.job.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.network.protocol.set.player;
using com.garnorex.ellicia.ui.dialog;
using com.garnorex.ellicia.ui.image;
using com.garnorex.ellicia.ui;
using com.tordetra.ui;
using com.garnorex.ellicia.config;

namespace com.garnorex.ellicia.MiniGame
{
	public class Roulette : CasinoMiniGame
	{
		/// <summary>
		/// Used only for sound effects.
		/// </summary>
		private readonly FieldScene fieldScene;

		// ルーレットの盤面上の最大数値
		private const int NUMBER_MAX = 12;

		// このメダルの枚数を超えたらすんげーの表示する
		private const int JACKPOT_COINNUM = 20;

		// 左上のX座標
		private const int LT_XPOS = 273;

		// 左上のY座標
		private const int LT_YPOS = 75;

		// 赤黒ボードの左上のX座標
		private const int LT_XPOS_RB = 94;

		// ルーレットセルの枠
		private const int FRAME_WHITH = 5;

		// 0:掛け始め   1:掛け終了命令    2:通信中       3:通信結果待機中       4:結果表示中       5:勝敗決着後待機      6:結果が表示しっ放し      7:詰んで閉じられる状態待機      8:詰みにより閉じられる状態
		public enum STATUS
		{
			BET = 0,
			NO_MORE_BET = 1,
			COMMUNICATION_START = 2,
			WAIT = 3,
			RESULT = 4,
			RESULT_STANDBY = 5,
			RESULT_STAY = 6,
			ABORT_STANDBY = 7,
			ABORT = 8
		}

		// ボールの移動番号
		private int _ballPositionNum;

		// ボールの移動SK
		private int _ballPositionProgressSupportCount;

		// ボールのアニメーション番号
		private int _ballAnimationCount;

		// 任意の箇所で止まってから結果発表までの余韻
		private int __afterStopCount;

		// 最小の画像間隔でまだ動かすかどうかの判定	における最小の画像間隔でまだ動かしているか
		private bool _ballLastOneLooopFlag;

		// 減速を開始する時間
		private const int BALL_SPEEDDOWN_START_COUNT = 40;

		// 同数停止防止の為の減速処理
		private int[][] _ballSpeedDownPattern;

		// 減速の方法
		private int _ballSpeedDownType;




		// ﾒﾀﾞﾙの画像一枚あたりの厚さ
		public const int COIN_HEIGHT = 6;

		// 結果発表の時に番号を未定にする為に使用する
		private const int NO_ANSWER = 0;



		/// <summary>
		/// True when the round paid more than zero medals, set in NO_MORE_BET.
		/// </summary>
		public static bool coinGetResultFlag = false;

		/// <summary>
		/// False when the payout would push the medal count past 999; RESULT then goes to ABORT
		/// instead of RESULT_STAY.
		/// </summary>
		public static bool isGetCoin = false;

		/// <summary>
		/// Set true by the constructor, and RESULT only draws the win or loss banner while it is
		/// true.
		/// </summary>
		public static bool isSuccess = false;

		public static string[] AbortReasonMessage = null;

		//----------------------
		// Static 
		//----------------------

		public static STATUS status;

		/// <summary>
		/// Payout of the current round, already capped so the total stays at or under 999; cleared
		/// on every BET frame.
		/// </summary>
		public static int GetCoinNum = 0;

		public static string EasyMsessage = null;

		private static int EasyMsessageFream = 0;

		/// <summary>
		/// Medal stack read by the last SearchCoin; it is not lowered when UseCoin discards, so the
		/// displayed count subtracts CoinUseNum instead.
		/// </summary>
		private static int CoinNum;

		/// <summary>
		/// Number of coins bet this round, raised by RouletteSquare.Bet through a ref argument.
		/// </summary>
		private static int CoinUseNum;

		private static Item CoinItem;

		/// <summary>
		/// Winning number from 1 to 12, or 0 while no result has been drawn.
		/// </summary>
		private static int AnsNumber;

		//----------------------
		// member 
		//----------------------

		private Roulettecoin[] coins;
		private RouletteBack back;
		/// <summary>
		/// Numbered grid indexed [column][row], three columns by four rows.
		/// </summary>
		private RouletteSquare[][] RouletteBoard;
		/// <summary>
		/// One outside bet per row, drawn to the right of the grid.
		/// </summary>
		private RouletteSquare[] line;
		/// <summary>
		/// One outside bet per column, drawn below the grid.
		/// </summary>
		private RouletteSquare[] columu;
		private RouletteSquare RouletteBoardRed;
		private RouletteSquare RouletteBoardBlack;
		private RouletteClose CloseButton;
		private RouletteStart StartButton;
		private RouletteReset ResetButton;

		/// <summary>
		/// Never read or changed here.
		/// </summary>
		private int WaitFream = 0;

		//----------------------
		// Method 
		//----------------------

		public Roulette(FieldScene fs)
		{
			fieldScene = fs;

			back = new RouletteBack();

			RouletteBoard = new RouletteSquare[3][];
			// Frames to wait per step in the final lap, indexed by steps still left to the answer
			// minus one; pattern 1 waits longer on the last step.
			this._ballSpeedDownPattern = new int[2][];
			_ballSpeedDownPattern[0] = new int[8];
			_ballSpeedDownPattern[0][0] = 8;
			_ballSpeedDownPattern[0][1] = 7;
			_ballSpeedDownPattern[0][2] = 6;
			_ballSpeedDownPattern[0][3] = 5;
			_ballSpeedDownPattern[0][4] = 4;
			_ballSpeedDownPattern[0][5] = 3;
			_ballSpeedDownPattern[0][6] = 2;
			_ballSpeedDownPattern[0][7] = 2;
			_ballSpeedDownPattern[1] = new int[8];
			_ballSpeedDownPattern[1][0] = 16;
			_ballSpeedDownPattern[1][1] = 8;
			_ballSpeedDownPattern[1][2] = 7;
			_ballSpeedDownPattern[1][3] = 6;
			_ballSpeedDownPattern[1][4] = 5;
			_ballSpeedDownPattern[1][5] = 4;
			_ballSpeedDownPattern[1][6] = 3;
			_ballSpeedDownPattern[1][7] = 2;
			for (int i = 0; i < RouletteBoard.Length; i++)
			{
				RouletteBoard[i] = new RouletteSquare[4];
				for (int j = 0; j < RouletteBoard[i].Length; j++)
				{
					// Numbers run across each row, so 1, 2 and 3 sit in row 0 and 12 sits in
					// column 2, row 3.
					int num = j * 3 + i + 1;
					RouletteBoard[i][j] = new RouletteSquare(num);
					RouletteBoard[i][j].Load("roulette/roulette_square.png");
					// The literals match LT_XPOS, LT_YPOS and FRAME_WHITH: squares are offset from
					// the background's corner with a 5-pixel gap between cells.
					RouletteBoard[i][j].m_Xpos = 273 + back.m_Xpos + (RouletteBoard[i][j].M_Width + 5) * i;
					RouletteBoard[i][j].m_Ypos = 75 + back.m_Ypos + (RouletteBoard[i][j].M_Height + 5) * j;
				}
			}
			columu = new RouletteSquare[3];
			for (int k = 0; k < columu.Length; k++)
			{
				RouletteSquare rouletteSquare = new RouletteSquare();
				rouletteSquare.Load("roulette/roulette_square.png");
				rouletteSquare.m_Xpos = 273 + back.m_Xpos + (rouletteSquare.M_Width + 5) * k;
				// Row index 4 puts the column bets one cell below the last numbered row.
				rouletteSquare.m_Ypos = 75 + back.m_Ypos + (rouletteSquare.M_Height + 5) * 4;
				columu[k] = rouletteSquare;
			}
			line = new RouletteSquare[4];
			for (int l = 0; l < line.Length; l++)
			{
				RouletteSquare rouletteSquare2 = new RouletteSquare();
				rouletteSquare2.Load("roulette/roulette_square.png");
				// Column index 3 puts the row bets one cell right of the grid.
				rouletteSquare2.m_Xpos = 273 + back.m_Xpos + (rouletteSquare2.M_Width + 5) * 3;
				rouletteSquare2.m_Ypos = 75 + back.m_Ypos + (rouletteSquare2.M_Height + 5) * l;
				line[l] = rouletteSquare2;
			}
			RouletteBoardRed = new RouletteSquare(RouletteSquare.COLOR.RED);
			RouletteBoardRed.Load("roulette/roulette_square_rb.png");
			RouletteBoardRed.m_Xpos = 94 + back.m_Xpos;
			RouletteBoardRed.m_Ypos = 75 + back.m_Ypos;
			RouletteBoardBlack = new RouletteSquare(RouletteSquare.COLOR.BLACK);
			RouletteBoardBlack.Load("roulette/roulette_square_rb.png");
			RouletteBoardBlack.m_Xpos = 94 + back.m_Xpos;
			// Black sits one cell below red, to the left of the grid at x offset 94.
			RouletteBoardBlack.m_Ypos = 75 + back.m_Ypos + RouletteBoardRed.M_Height + 5;
			CloseButton = new RouletteClose(back.m_Xpos);
			StartButton = new RouletteStart(back.m_Xpos);
			ResetButton = new RouletteReset(back.m_Xpos);
			// Ten coin sprites, which caps a round at ten bets.
			coins = new Roulettecoin[10];
			for (int m = 0; m < coins.Length; m++)
			{
				coins[m] = new Roulettecoin();
			}
			base.isFullScreen = true;
			Roulette.status = STATUS.BET;
			AudioManager.Init("res/sound/FortBattleSound.dat");
			Roulette.AnsNumber = 0;
			// Reads the medal stack before the first frame so the BET state can limit bets.
			SearchCoin();
			Roulette.CoinUseNum = 0;
			Roulette.EasyMsessageFream = 0;
			Roulette.EasyMsessage = null;
			Roulette.AbortReasonMessage = null;
			Roulette.isSuccess = true;
			
		}


		//---------------------------------------
		// 描画
		//---------------------------------------
		public void Execute(GameThread gt)
		{
			// Buttons stay hidden except in ABORT, where the key loop below needs them.
			if (Roulette.status != STATUS.ABORT)
			{
				ButtonManager.setHideButtons();
			}
			back.Draw();
			gt.g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			// Shows medals left after this round's bets, centred at the top of the background.
			Roulette.uiDrawText(gt, "所持ﾒﾀﾞﾙ枚数:" + (Roulette.CoinNum - Roulette.CoinUseNum).ToString(), back.m_Xpos + back.M_Width / 2, 0);
			switch (Roulette.status)
			{
				case STATUS.BET:
					// The active square is cleared before touch detection, so only a square tapped
					// this frame can take the coin that coinUpdate places.
					RouletteSquare.Reset();
					RouletteBordeUpdate();
					RouletteSquareDraw();
					coinUpdate();
					ResetButton.MultipleTouchDetection();
					ResetButton.Draw();
					// The reset button only raises a flag, and clearing the bets is done here in
					// the frame loop.
					if (ResetButton.resetFlg)
					{
						ResetButton.resetFlg = false;
						BetClear();
					}
					StartButton.MultipleTouchDetection();
					StartButton.Draw();
					Roulette.GetCoinNum = 0;
					CloseButton.MultipleTouchDetection();
					CloseButton.Draw();
					break;
				case STATUS.COMMUNICATION_START:
				case STATUS.WAIT:
					// Spins the ball with no target; no square number is 0, so the ball never
					// stops, and this switch never leaves these states.
					RouletteSelectDraw();
					break;
				case STATUS.NO_MORE_BET:
					fieldScene.sePlayer.play( SEConfig.UPGRADE_F );
					// The result is drawn and paid before the ball animation starts, and the
					// animation only shows it.
					Roulette.GetCoinNum = RouletteExexute();
					BallAnimationInit();
					Roulette.isGetCoin = true;
					if (Roulette.GetCoinNum > 0)
					{
						// Medals the player would hold after payout; the stake was already
						// discarded at start.
						int  num3 = Roulette.CoinNum + Roulette.GetCoinNum - Roulette.CoinUseNum;
						if (num3 > 999)
						{
							Roulette.isGetCoin = false;
							// Caps the total at 999: with 990 held, 5 bet and 20 won, the total is
							// 1005, so the payout becomes 14.
							Roulette.GetCoinNum -= num3 - 999;
							Roulette.AbortReasonMessage = new string[]
							{
								"―ﾒﾀﾞﾙがあふれてしまった―"
							};
						}
						Roulette.coinGetResultFlag = true;
					}
					else
					{
						Roulette.coinGetResultFlag = false;
					}
					Roulette.status = STATUS.COMMUNICATION_START;
					break;
				case STATUS.RESULT_STANDBY:
					{
						bool flag = false;
						// Returns true only once the ball rests on the answer, after which ten
						// more frames pass before RESULT.
						flag = RouletteSelectDraw(Roulette.AnsNumber);
						if (flag)
						{
							if (this.__afterStopCount >= 10)
							{
								Roulette.status = STATUS.RESULT;
							}
							else
							{
								this.__afterStopCount++;
							}
						}
						break;
					}
				case STATUS.RESULT:
					// A losing number keeps the ball highlight, because a bet square would already
					// show its own hit colour.
					if (!IsBet(Roulette.AnsNumber))
					{
						RouletteSelectDraw(Roulette.AnsNumber);
					}
					// RESULT lasts one frame, so the banner and sound are started once; the banner
					// itself keeps showing while RESULT_STAY waits.
					if (Roulette.isSuccess)
					{
						if (Roulette.GetCoinNum > 0)
						{
							RouletteSquare.ShowHit_Flg = true;
							Tools_common.drawBigText("You got " + Roulette.GetCoinNum.ToString() + " medals!", -1, 2000, 2, 4, Graphics.getColorOfRGB(255, 255, 255));
							if (Roulette.GetCoinNum >= JACKPOT_COINNUM)
							{
								// Payouts of 20 medals or more play a bigger jingle.
								fieldScene.sePlayer.play( SEConfig.JINGLE_WIN );
							}
							else
							{
								fieldScene.sePlayer.play( SEConfig.UPGRADE_S );
							}
						}
						else
						{
							Tools_common.drawBigText("You lost ...", -1, 2000, 2, 2, Graphics.getColorOfRGB(128, 192, 255));
						}
					}
					if (Roulette.isGetCoin)
					{
						Roulette.status = STATUS.RESULT_STAY;
					}
					else
					{
						// On overflow the stack is read again and the bets are dropped before the
						// abort message is shown.
						Roulette.SearchCoin();
						Roulette.CoinUseNum = 0;
						Roulette.status = STATUS.ABORT;
					}
					break;
				case STATUS.RESULT_STAY:
					RouletteSquareDraw();
					if (Roulette.GetCoinNum <= 0)
					{
						RouletteSelectDraw(Roulette.AnsNumber);
					}
					// Waits until the result banner and any other script animation are done before
					// the board is cleared.
					if (!GameThread.mScriptObjManager.checkAnyAnimatingObj())
					{
						Roulette.AnsNumber = 0;
						BetClear();
						// Reads the stack again so the count includes the discard at start and any
						// payout.
						SearchCoin();
						RouletteBordeUpdate();
						RouletteSquare.Reset();
						CloseButton.MultipleTouchDetection();
						// The next round is offered only while at least one medal is left.
						if (Roulette.CoinNum > 0)
						{
							Roulette.status = STATUS.BET;
						}
						else
						{
							Roulette.AbortReasonMessage = new string[]
							{
								"―手持ちのﾒﾀﾞﾙを、",
								"　使い切ってしまった―"
							};
							Roulette.status = STATUS.ABORT;
						}
					}
					break;
				case STATUS.ABORT_STANDBY:
					if (Roulette.GetCoinNum > 0)
					{
						RouletteSelectDraw(Roulette.AnsNumber);
					}
					break;
				case STATUS.ABORT:
					DrawMessage(Roulette.AbortReasonMessage, gt.g);
					// The number 49 is passed as it stands.
					SmartphoneUIFlag.show(49);
					for (int i = 0; i < 54; i++)
					{
						int key;
						// Scans all 54 virtual keys and closes the game only when key 4 is pushed
						// and maps to a key.
						if ((key = VirtualKey.convertToDocomoKey(i)) != -1 && ButtonManager.mVirtualKey.getPushState(i) && i == 4)
						{
							com.garnorex.ellicia.framework.job.field.MiniGame.dispose();
						}
					}
					break;
			}
			// Coins are drawn after the state drawing so that stacks and counts stay on top.
			coinDraw(gt);
			if (Roulette.EasyMsessage != null)
			{
				Roulette.uiDrawText(gt, Roulette.EasyMsessage, back.m_Xpos + back.M_Width / 2, back.M_Height * 3 / 4);
				// A new message gets 60 frames; the frame that sets the counter returns before
				// counting down.
				if (Roulette.EasyMsessageFream == 0)
				{
					Roulette.EasyMsessageFream = 60;
					return;
				}
				Roulette.EasyMsessageFream--;
				if (Roulette.EasyMsessageFream == 0)
				{
					Roulette.EasyMsessage = null;
				}
			}
		}

		/// <summary>
		/// Passes input to a child dialog while one is open.
		/// </summary>
		public override void control()
		{
			if (next != null)
			{
				next.control();
				return;
			}
		}

		//---------------------------------------
		// プレイヤが持っているメダルを探す
		//---------------------------------------
		public static void SearchCoin()
		{
			// Walks the item bag's linked list and keeps the first item whose master ID equals the
			// medal ID; with none, the count is 0 and no medals can be bet.
			for (Item item = FieldData.PLAYER_ITEMBAG.playerItem; item != null; item = item.next)
			{
				if (item.getMaster().id == CasinoMiniGame.MedalItemId)
				{
					Roulette.CoinItem = item;
					Roulette.CoinNum = item.stack;
					return;
				}
			}
			Roulette.CoinItem = null;
			Roulette.CoinNum = 0;
		}

		public static void UseCoin()
		{
			// Discards this round's stake only when the stack still holds at least that many
			// medals.
			if (Roulette.CoinItem != null && Roulette.CoinItem.stack >= Roulette.CoinUseNum)
			{
				FieldData.PLAYER_ITEMBAG.discard(com.garnorex.ellicia.framework.job.field.MiniGame.field_scene, Roulette.CoinItem, Roulette.CoinUseNum);
			}
		}

		public static void uiDrawText(GameThread gt, string _str, int _x, int _y)
		{
			// Converts from UI coordinates to the drawing coordinate system, then centres the text
			// on x by its width; y is the top of the text.
			int num = GLView1.coordinateSystemDocomo.convertFromOtherCoordinateSystemX(GLView1.coordinateSystemUi, _x);
			int num2 = GLView1.coordinateSystemDocomo.convertFromOtherCoordinateSystemY(GLView1.coordinateSystemUi, _y);
			int bboxWidth = Font.getDefaultFont().getBBoxWidth(_str);
			gt.g.drawStringTop(_str, num - bboxWidth / 2, num2);
		}

		private void DrawMessage(string[] _str, Graphics g)
		{
			// A null message draws nothing, not even the panel.
			if (_str != null)
			{
				int x = 0;
				int num = 264;
				ImagePanel.drawPanel(g, x, num, 240, 50, ImageUI.panelCornerM, Graphics.getColorOfRGB(50, 50, 50));
				g.setPictoColorEnabled(true);
				g.setColor(Graphics.getColorOfRGB(255, 255, 255));
				for (int i = 0; i < _str.Length; i++)
				{
					// Lines are 14 pixels apart, starting 5 pixels inside the panel below the font
					// ascent.
					g.drawFixedWidthString(_str[i], x + 6, num + 5 + 14 * i + Font.getDefaultFont().getAscent());
				}
				g.setPictoColorEnabled(false);
			}
		}

		/// <summary>
		/// Returns every coin and zeroes every bet and hit flag, so both the reset button and the
		/// end of a round start from an empty board.
		/// </summary>
		private void BetClear()
		{
			Roulette.CoinUseNum = 0;
			foreach (Roulettecoin roulettecoin in this.coins)
			{
				roulettecoin.isUsed = false;
			}
			RouletteSquare[][] array = this.RouletteBoard;
			for (int i = 0; i < array.Length; i++)
			{
				foreach (RouletteSquare rouletteSquare in array[i])
				{
					rouletteSquare.Refresh();
				}
			}
			foreach (RouletteSquare rouletteSquare2 in this.line)
			{
				rouletteSquare2.Refresh();
			}
			foreach (RouletteSquare rouletteSquare3 in this.columu)
			{
				rouletteSquare3.Refresh();
			}
			this.RouletteBoardRed.Refresh();
			this.RouletteBoardBlack.Refresh();
		}

		private void BallAnimationInit()
		{
			// The start square is random and separate from the answer, so the laps before the stop
			// differ each round.
			this._ballPositionNum = GameThread.random.nextInt(12) + 1;
			this._ballAnimationCount = 0;
			this.__afterStopCount = 0;
			this._ballPositionProgressSupportCount = 0;
			this._ballLastOneLooopFlag = false;
			// One chance in four of the slower stopping pattern.
			int num = GameThread.random.nextInt(4);
			if (num == 0)
			{
				this._ballSpeedDownType = 1;
				return;
			}
			this._ballSpeedDownType = 0;

		}

		//-------------------------------------------
		// 数値が賭けられているか 
		//-------------------------------------------
		private bool IsBet(int _number)
		{
			// Only numbered squares are checked; outside bets never count.
			foreach ( RouletteSquare[] wkArray in RouletteBoard )
			{
				foreach ( RouletteSquare rouletteSquare in wkArray )
				{
					if ( rouletteSquare.number == _number )
					{
						return ( rouletteSquare.betNum > 0 );
					}
				}
			}
			return ( false );
		}


		private bool RouletteSelectDraw(int _num = 0)
		{
			// Counts frames since the spin began; stopping is allowed only after 40.
			this._ballAnimationCount++;
			bool flag = false;
			if (this._ballAnimationCount >= 40 && this._ballPositionNum == _num)
			{
				// Reaching the target the first time starts a final lap, and stopping happens on
				// the second arrival.
				if (!this._ballLastOneLooopFlag)
				{
					this._ballLastOneLooopFlag = true;
				}
				else
				{
					flag = true;
				}
			}
			int num = 1;
			if (this._ballLastOneLooopFlag)
			{
				int num2;
				// Steps left to the target, wrapping past 12: from 10 to 3 it is 3 + 12 - 10 = 5.
				if (this._ballPositionNum <= _num)
				{
					num2 = _num - this._ballPositionNum;
				}
				else
				{
					num2 = _num;
					num2 += NUMBER_MAX - this._ballPositionNum;
				}
				// Within 8 steps the wait per step comes from the pattern; with pattern 0 and 3
				// steps left, the ball moves every 6 frames. Further away it moves every frame.
				if (num2 >= 1 && num2 <= this._ballSpeedDownPattern[this._ballSpeedDownType].Length)
				{
					num = this._ballSpeedDownPattern[this._ballSpeedDownType][num2 - 1];
				}
			}
			// Once stopped, the ball no longer advances, but it is still drawn.
			if (!flag)
			{
				this._ballPositionProgressSupportCount++;
				if (this._ballPositionProgressSupportCount >= num)
				{
					this._ballPositionProgressSupportCount = 0;
					fieldScene.sePlayer.play( SEConfig.MENU_MOVE );
					this._ballPositionNum++;
					if (this._ballPositionNum > 12)
					{
						this._ballPositionNum = 1;
					}
				}
			}
			int num3 = this._ballPositionNum;
			// Turns the number back into [column][row]: 5 gives (5%3+2)%3 = 1 and (5-1)/3 = 1.
			int num4 = (num3 % 3 + 2) % 3;
			int num5 = (num3 - 1) / 3;
			RouletteSquare rouletteSquare = this.RouletteBoard[num4][num5];
			rouletteSquare.m_ColorR = 0;
			rouletteSquare.m_ColorG = 128;
			rouletteSquare.m_Alpha = 180;
			// BaseDraw bypasses the active and hit logic so the ball colour shows, and R and G are
			// set back for the square's normal Draw.
			rouletteSquare.BaseDraw();
			rouletteSquare.m_ColorR = 255;
			rouletteSquare.m_ColorG = 255;
			return flag;
		}

		private int RouletteExexute()
		{
			// The answer is drawn here, apart from the ball's random start.
			Roulette.AnsNumber = GameThread.random.nextInt(12) + 1;
			int num = 0;
			RouletteSquare.COLOR _color = RouletteSquare.COLOR.NON;
			RouletteSquare[][] array = this.RouletteBoard;
			for (int i = 0; i < array.Length; i++)
			{
				foreach (RouletteSquare rouletteSquare in array[i])
				{
					if (rouletteSquare.number == Roulette.AnsNumber)
					{
						// A number pays 12 times its bet, red or black 2 times, a column 3 times
						// and a row 4 times. A bet of 1 on 5 and 1 on red pays 12 + 2 = 14 when 5
						// comes up.
						num += rouletteSquare.betNum * 12;
						rouletteSquare.hitFlg = true;
						// Odd numbers are red and even ones black, set in the RouletteSquare
						// constructor.
						_color = rouletteSquare.color;
						break;
					}
				}
			}
			switch (_color)
			{
				case RouletteSquare.COLOR.RED:
					num += this.RouletteBoardRed.betNum * 2;
					this.RouletteBoardRed.hitFlg = true;
					break;
				case RouletteSquare.COLOR.BLACK:
					num += this.RouletteBoardBlack.betNum * 2;
					this.RouletteBoardBlack.hitFlg = true;
					break;
			}
			int num2 = (Roulette.AnsNumber % 3 + 2) % 3;
			num += this.columu[num2].betNum * 3;
			this.columu[num2].hitFlg = true;
			num2 = (Roulette.AnsNumber - 1) / 3;
			num += this.line[num2].betNum * 4;
			this.line[num2].hitFlg = true;
			return num;
		}

		/// <summary>
		/// Runs touch detection on every square, so a tap on any bet area calls its TapReAction and
		/// sets the active square.
		/// </summary>
		private void RouletteBordeUpdate()
		{
			RouletteSquare[][] array = this.RouletteBoard;
			for (int i = 0; i < array.Length; i++)
			{
				foreach (RouletteSquare rouletteSquare in array[i])
				{
					if (rouletteSquare != null)
					{
						rouletteSquare.MultipleTouchDetection();
					}
				}
			}
			foreach (RouletteSquare rouletteSquare2 in this.columu)
			{
				rouletteSquare2.MultipleTouchDetection();
			}
			foreach (RouletteSquare rouletteSquare3 in this.line)
			{
				rouletteSquare3.MultipleTouchDetection();
			}
			this.RouletteBoardRed.MultipleTouchDetection();
			this.RouletteBoardBlack.MultipleTouchDetection();
		}

		private void RouletteSquareDraw()
		{
			RouletteSquare[][] array = this.RouletteBoard;
			for (int i = 0; i < array.Length; i++)
			{
				foreach (RouletteSquare rouletteSquare in array[i])
				{
					if (rouletteSquare != null)
					{
						rouletteSquare.Draw();
					}
				}
			}
			foreach (RouletteSquare rouletteSquare2 in this.columu)
			{
				rouletteSquare2.Draw();
			}
			foreach (RouletteSquare rouletteSquare3 in this.line)
			{
				rouletteSquare3.Draw();
			}
			this.RouletteBoardRed.Draw();
			this.RouletteBoardBlack.Draw();
		}

		/// <summary>
		/// Sorts ascending by height above the square, so coins higher in a stack and falling coins
		/// are drawn last and show on top.
		/// </summary>
		private void CoinSrot()
		{
			for (int i = 0; i < this.coins.Length; i++)
			{
				for (int j = i + 1; j < this.coins.Length; j++)
				{
					if (this.coins[i].GetVolatileHeight() > this.coins[j].GetVolatileHeight())
					{
						Roulettecoin roulettecoin = this.coins[j];
						this.coins[j] = this.coins[i];
						this.coins[i] = roulettecoin;
					}
				}
			}
		}

		private void coinDraw(GameThread gt)
		{
			foreach (Roulettecoin roulettecoin in this.coins)
			{
				roulettecoin.fall();
			}
			CoinSrot();
			for (int i = 0; i < this.coins.Length; i++)
			{
				this.coins[i].Draw();
			}
			const int _x = 0;
			// Each count is drawn above its stack: half a font height plus 6 pixels per coin above
			// the square's centre.
			int num = GLView1.coordinateSystemUi.getFontSize() / 2;
			RouletteSquare[][] array = this.RouletteBoard;
			for (int j = 0; j < array.Length; j++)
			{
				foreach (RouletteSquare rouletteSquare in array[j])
				{
					if (rouletteSquare != null && rouletteSquare.betNum > 0)
					{
						Roulette.uiDrawText(gt, rouletteSquare.betNum.ToString(), rouletteSquare.getCenterXPos() - _x, rouletteSquare.getCenterYPos() - num - rouletteSquare.betNum * 6);
					}
				}
			}
			foreach (RouletteSquare rouletteSquare2 in this.columu)
			{
				if (rouletteSquare2 != null && rouletteSquare2.betNum > 0)
				{
					Roulette.uiDrawText(gt, rouletteSquare2.betNum.ToString(), rouletteSquare2.getCenterXPos() - _x, rouletteSquare2.getCenterYPos() - num - rouletteSquare2.betNum * 6);
				}
			}
			foreach (RouletteSquare rouletteSquare3 in this.line)
			{
				if (rouletteSquare3 != null && rouletteSquare3.betNum > 0)
				{
					Roulette.uiDrawText(gt, rouletteSquare3.betNum.ToString(), rouletteSquare3.getCenterXPos() - _x, rouletteSquare3.getCenterYPos() - num - rouletteSquare3.betNum * 6);
				}
			}
			if (this.RouletteBoardRed != null && this.RouletteBoardRed.betNum > 0)
			{
				Roulette.uiDrawText(gt, this.RouletteBoardRed.betNum.ToString(), this.RouletteBoardRed.getCenterXPos() - _x, this.RouletteBoardRed.getCenterYPos() - num - this.RouletteBoardRed.betNum * 6);
			}
			if (this.RouletteBoardBlack != null && this.RouletteBoardBlack.betNum > 0)
			{
				Roulette.uiDrawText(gt, this.RouletteBoardBlack.betNum.ToString(), this.RouletteBoardBlack.getCenterXPos() - _x, this.RouletteBoardBlack.getCenterYPos() - num - this.RouletteBoardBlack.betNum * 6);
			}
		}

		private void coinUpdate()
		{
			// One coin at most is placed per frame, and none once the bets reach the medals held
			// or all ten coins are in use.
			if (Roulette.CoinUseNum < Roulette.CoinNum)
			{
				for (int i = 0; i < this.coins.Length; i++)
				{
					if (!this.coins[i].isUsed)
					{
						RouletteSquare.Bet( fieldScene, this.coins[i], ref Roulette.CoinUseNum);
						return;
					}
				}
			}
		}

		public static int M_CoinUseNum
		{
			get
			{
				return Roulette.CoinUseNum;
			}
		}

		public static int M_CoinNum
		{

			get
			{
				return Roulette.CoinNum;
			}
		}

	}

	//---------------------------------
	// ルーレットボード（数字の部分）
	//---------------------------------
	public class RouletteSquare : ImageButton
	{
		/// <summary>
		/// NON marks the row and column bets, which have no colour.
		/// </summary>
		public enum COLOR
		{
			NON,
			RED,
			BLACK
		}

		// 結果発表の時にヒットした枠を黒くするスイッチが入っているか
		public static bool ShowHit_Flg = false;

		// 数が未定義だった時に数値に代入する値
		public const int NOT_NUMBER = -1;

		//アクティブになっている数値
		private static RouletteSquare smActive = null;

		//止まった位置に賭けられていたか判定
		public bool hitFlg;
		//ここの数に賭けられているﾒﾀﾞﾙの枚数
		public int betNum;


		//そのｾﾙが保持してる数値
		public int number;
		public COLOR color;



		//---------------------------------
		// 初期化
		// @param num  持つ数値
		//---------------------------------
		public RouletteSquare(int num)
		{
			hitFlg = false;
			number = num;
			// Odd numbers get RED and even ones get BLACK.
			color = (num & 1) == 1 ? RouletteSquare.COLOR.RED : RouletteSquare.COLOR.BLACK;
		}

		//---------------------------------
		// 初期化
		//---------------------------------
		public RouletteSquare()
		{
			hitFlg = false;
			color = COLOR.NON;
			number = NOT_NUMBER;
		}

		//---------------------------------
		// 初期化
		// @param col  このﾎﾞｰﾄﾞの色
		//---------------------------------
		public RouletteSquare(COLOR color)
		{
			hitFlg = false;
			this.color = color;
			number = NOT_NUMBER;
		}

		//---------------------------------
		// リフレッシュ
		// ﾎｯﾄしたらﾍﾞｯﾄした枚数をへらしたいからリセットする
		//---------------------------------
		public void Refresh()
		{
			hitFlg = false;
			betNum = 0;
		}

		//---------------------------------
		// ﾘｾｯﾄ アクティブになっている数値をリセット
		//---------------------------------
		public static void Reset()
		{
			smActive = null;
		}

		public int getCenterXPos()
		{
			return m_Xpos + this.m_Width / 2;
		}

		//---------------------------------
		public int getCenterYPos()
		{
			return m_Ypos + this.m_Height / 2;
		}

		//---------------------------------
		// アクティブじゃなかったら透明にする
		//---------------------------------
		public void Draw()
		{
			// Only the active square is visible; the others are drawn fully transparent over the
			// background board.
			if (smActive == null || smActive != this)
			{
				m_Alpha = 0;
			}
			else
			{
				m_Alpha = 255;
			}
			// Once results are shown, a winning square with a bet loses its blue channel and is
			// drawn at alpha 180.
			if (ShowHit_Flg == true && hitFlg == true && betNum > 0)
			{
				m_ColorB = 0;
				m_Alpha = 180;
			}
			else
			{
				m_ColorB = 255;
			}
			base.Draw();
		}

		public void BaseDraw()
		{
			base.Draw();
		}

		//---------------------------------
		// ﾙｰﾚｯﾄに賭ける処理
		//---------------------------------
		public static void Bet(com.garnorex.ellicia.framework.scene.FieldScene fs, Roulettecoin coin, ref int use)
		{
			// A tap bets one coin: the count rises, the coin falls onto this square, and the
			// active square is cleared so the next coin needs a new tap.
			if (smActive != null)
			{
				smActive.betNum++;
				use = use + 1;
				coin.Set_PutPos(smActive);
				smActive = null;
				fs.sePlayer.play( SEConfig.MENU_SELECT );
			}
		}

		protected override void TapReAction()
		{
			// The messages only explain why coinUpdate will not place a coin; the square still
			// becomes active.
			if (!GameThread.mScriptObjManager.checkAnyAnimatingObj())
			{
				if (Roulette.M_CoinUseNum >= 10)
				{
					Roulette.EasyMsessage = "これ以上ﾍﾞｯﾄできません";
				}
				else if (Roulette.M_CoinUseNum >= Roulette.M_CoinNum)
				{
					Roulette.EasyMsessage = "ﾒﾀﾞﾙが足りません";
				}
			}
			RouletteSquare.smActive = this;
		}
	}

	//---------------------------------
	// ﾘｾｯﾄﾎﾞﾀﾝ
	//---------------------------------
	public class RouletteReset : ImageButton
	{
		public bool resetFlg;
		//---------------------------------
		// 初期化
		// @param a  横のｵﾌｾｯﾄ値
		//---------------------------------
		public RouletteReset(int x)
		{
			Load("roulette/reset.png");
			m_Xpos = 406 + x;
			m_Ypos = 536;
			m_Alpha = 180;
			resetFlg = false;
		}

		protected override void TapReAction()
		{
			resetFlg = true;
		}
	}

	//---------------------------------
	// ｽﾀｰﾄﾎﾞﾀﾝ
	//---------------------------------
	public class RouletteStart : ImageButton
	{
		//---------------------------------
		// 初期化
		// @param a  横のｵﾌｾｯﾄ値
		//---------------------------------
		public RouletteStart(int x)
		{
			Load("roulette/start.png");
			m_Xpos = 178 + x;
			m_Ypos = 536;
			m_Alpha = 180;
		}

		protected override void TapReAction()
		{
			// Nothing happens with no bets; otherwise the stake is discarded at once, before the
			// result is drawn.
			if (Roulette.M_CoinUseNum > 0)
			{
				CasinoMiniGame.orderQuest();

				Roulette.UseCoin();
				Roulette.status = Roulette.STATUS.NO_MORE_BET;
			}
		}
	}

	//---------------------------------
	// 閉じるﾎﾞﾀﾝ
	//---------------------------------
	public class RouletteClose : ImageButton
	{
		//---------------------------------
		// 初期化
		// @param a 横のｵﾌｾｯﾄ値
		//---------------------------------
		public RouletteClose(int x)
		{
			Load("roulette/close.png");
			m_Xpos = 621 + x;
			m_Ypos = 536;
			m_Alpha = 180;
		}

		protected override void TapReAction()
		{
			// Closing is only possible while bets can still be placed.
			if (Roulette.status == Roulette.STATUS.BET)
			{
				com.garnorex.ellicia.framework.job.field.MiniGame.dispose();
			}
		}
	}

	//---------------------------------
	// ﾙｰﾚｯﾄのﾊﾞｯｸ
	//---------------------------------
	public class RouletteBack : ImageIcon
	{
		//---------------------------------
		// 初期化
		//---------------------------------
		public RouletteBack()
		{
			Load("roulette/roulette_board2.png");
			// Centres the board horizontally; every square and button is placed from this x.
			m_Xpos = GLView1.coordinateSystemUi.getCenterX() - this.M_Width / 2;
		}
	}

	//---------------------------------
	// ﾒﾀﾞﾙ
	//---------------------------------
	public class Roulettecoin : ImageIcon
	{
		// 落とすスイッチ
		private bool fallFlg;

		// ﾒﾀﾞﾙが置かれてるか
		public bool isUsed;

		// 位置目次
		private int targetXPos;
		private int targetYPos;

		// ﾍﾞｯﾄしたﾗﾍﾞﾙ(?)の位置
		private int placeY;

		public Roulettecoin()
		{
			fallFlg = false;
			isUsed = false;
			Load("roulette/coin.png");
		}

		public void Set_PutPos(RouletteSquare place)
		{
			m_Xpos = place.m_Xpos + place.M_Width / 2 - M_Width / 2;
			// Bet has already raised betNum, so the first coin rests 6 pixels above the square's
			// centre and each later coin 6 pixels higher.
			targetYPos = place.m_Ypos + place.M_Height / 2 - M_Height / 2 - place.betNum * 6;
			// The coin starts just above the top edge and falls from there.
			m_Ypos = -M_Height;
			fallFlg = true;
			isUsed = true;
			placeY = place.m_Ypos;
		}

		public int GetVolatileHeight()
		{
			// Grows as the coin sits higher, which gives the drawing order in CoinSrot.
			return ( placeY - m_Ypos );
		}

		public void fall()
		{
			if ( fallFlg )
			{
				// Falls 24 pixels per frame and snaps to the target once it passes it.
				m_Ypos += 24;
				if ( m_Ypos > targetYPos )
				{
					fallFlg = false;
					m_Ypos = targetYPos;
				}
			}
		}

		public void Draw()
		{
			// Unused coins are never drawn.
			if ( isUsed == false ) return;
			base.Draw();
		}
	}
}

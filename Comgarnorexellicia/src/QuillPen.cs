using com.tordetra.ui;
namespace com.garnorex.ellicia
{
namespace ui {
/// <summary>
/// 羽ペン
/// 
/// @作成日 平成17年12月04日(日)
/// </summary>
public class QuillPen:media.AnimationImages
{
	//羽ペン全般
	private int[] cursorUse = new int[]{1,0,1,2};//カーソルで羽ペンを使用する場合の順序
	/// <summary>
	/// Starts false (inward facing). It is flipped on each animation step and forced by push and
	/// change.
	/// </summary>
	private bool isCursorR;//外向きならtrue.内向きならfalse
	private bool isView;//表示可能ならtrue
	
	/// <summary> コンストラクタ
	/// </summary>
	public QuillPen ()
	{
		// Cursor starts inward and visible, matching the state that change() resets to.
		isCursorR = false;
		isView = true;
	}
	
	/// <summary> 羽ペンの生成処理
	/// </summary>
	public void  create ()
	{
		// The draw order reuses cursorUse, so the frame sequence and the pixel offsets in
		// drawMoveImage stay in step.
		setImage (image.ImageUI.quillPens);
		setDrawOrder (cursorUse);
	}
	
	/// <summary> 解放処理
	/// </summary>
	public override void  dispose ()
	{
		base.dispose ();
	}
	
	/// <summary> カーソルで使う場合の設定 羽ペンが挙がった（カーソルを持ち上げた）場合の処理
	/// </summary>
	public void  push ()
	{
		// Frame 1 of cursorUse gives offset 0 inward and offset 4 when facing outward.
		drawImageNum = 1;
		isCursorR = true;
	}
	
	/// <summary> カーソルで使う場合の設定 羽ペンが下がった（カーソルをメニューに合わせた）場合の処理
	/// </summary>
	public void  change ()
	{
		drawImageNum = 0;
		isCursorR = false;
	}
	
	/// <summary> 表示可能かどうかの設定
	/// </summary>
	/// <param name="isViewFlg">(boolean) OPEN状態ならtrue</param>
	public void setViewFlg (bool isViewFlg)
	{
		isView = isViewFlg;
	}
	
	/// <summary> (AnimationImages)のnextImageメソッドのオーバーライド
	/// </summary>
	/// <returns>次に進めたかどうか</returns>
	public override bool  nextImage ()
	{
		//親の処理
		if (base.nextImage ())
		{
			//自分は内向きから外向き... 外向きから内向きへと移動
			isCursorR = !isCursorR;
			return true;
		}
		return false;
	}
	
	/// <summary> (AnimationImages)のdrawImageメソッドのオーバーライド
	/// </summary>
	/// <param name="g">(Graphics)描画関数</param>
	/// <param name="x">(int)描画ｘ座標</param>
	/// <param name="y">(int)描画ｙ座標</param>
	public override void  drawImage (Graphics g, int x, int y)
	{
		if (!isView)
			return ;
		
		//外向きか内向きか
		if (isCursorR)
			g.setFlipMode (6);
		else
			g.setFlipMode (0);
		
		base.drawImage (g, x, y);
		
		// Resets the flip so later draws on the same Graphics are not mirrored.
		g.setFlipMode (0);
	}
	
	/// <summary> カーソルで使う場合の描画 羽ペンの移動（容量の都合上,移動は位置のみの変化でアニメーションはさせていない）描画
	/// </summary>
	/// <param name="g">(Graphics)描画関数</param>
	/// <param name="x">(int)描画ｘ座標</param>
	/// <param name="y">(int)描画ｙ座標</param>
	public void  drawMoveImage (Graphics g, int x, int y)
	{
		if (!isView)
			return ;
		
		//外向きか内向きか
		if (isCursorR)
		{
			// Mirrors the offset when facing outward: offsets 1,0,1,2 become 3,4,3,2, so the pen
			// moves away from the menu.
			x += 4 - cursorUse[drawImageNum];
			g.setFlipMode (6);
		}
		else
		{
			x += cursorUse[drawImageNum];
			g.setFlipMode (0);
		}
		
		base.drawImage (g, x, y);
		
		//元に戻しておく
		g.setFlipMode (0);
	}
}

}
}

using Android.Views;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.script;
using Xunit;

namespace Ellicia.Tests
{
	// 案内人 talked to in the field as PCControl does it: its script comes from the resource server,
	// is read by the game's Script, and ScriptDialog runs it to the menu that reaches the NPC services.
	[Collection("GameSettings")]
	public class GuideTests
	{
		readonly GameApp app = GameApp.Start();

		[Fact]
		public void TalkingToTheGuideReachesItsMenu()
		{
			FieldScene fs = app.EnterField("Guide" + app.Server.Http);
			Script script = app.TalkToGuide(fs);
			Assert.Equal("ようこそ、エリシアへ。", script.dialogMessages[0]);
			app.Key(Keycode.Space);
			Assert.True(GameApp.WaitFor(() => app.Run(() => script.state) == 2));
			Assert.Equal(new[] { "ショップ", "倉庫", "オークション", "アイテム加工", "キャラクター", "クエスト", "セーブポイント", "遊ぶ", "その他", "やめる" }, script.selectMessages);
			Assert.Contains("GET /res/sc_npc_001.bin -> 200", Programs.Text(app.Server.Log));
		}
	}
}

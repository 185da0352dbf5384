using System.Reflection;
using Android.Views;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.script;
using com.garnorex.ellicia.ui.dialog;
using Xunit;

namespace Ellicia.Tests
{
	// 案内人 talked to in the field as PCControl does it: its script comes from the resource server,
	// is read by the game's Script, and ScriptDialog runs it to the menu that reaches the NPC services.
	[Collection("GameSettings")]
	public class GuideTests
	{
		readonly GameApp app = GameApp.Start();

		internal static NonPlayerCharacter Npc(FieldScene fs)
		{
			for (CharacterBase c = fs.allCharacterList.character; c != null; c = c.next)
			{
				if (c.type == 3)
				{
					return (NonPlayerCharacter)c;
				}
			}
			return null;
		}

		[Fact]
		public void TalkingToTheGuideReachesItsMenu()
		{
			FieldScene fs = app.EnterField("Guide" + app.Server.Http);
			NonPlayerCharacter npc = null;
			// Standing by it: the field has measured how far it is.
			Assert.True(GameApp.WaitFor(() => (npc = app.Run(() => Npc(fs))) != null && npc.distance <= 12f));
			app.Run(() =>
			{
				fs.target.character = npc;
				fs.pcControl.actionStart(0);
			});
			FieldInfo scriptField = typeof(ScriptDialog).GetField("script", BindingFlags.NonPublic | BindingFlags.Instance);
			Script script = null;
			Assert.True(GameApp.WaitFor(() => (script = app.Run(() => fs.dialog.getScriptDialogInstance() != null ? (Script)scriptField.GetValue(fs.dialog.getScriptDialogInstance()) : null)) != null && script.state == 1), Programs.Text(app.Server.Log));
			Assert.Equal("ようこそ、エリシアへ。", script.dialogMessages[0]);
			app.Key(Keycode.Space);
			Assert.True(GameApp.WaitFor(() => app.Run(() => script.state) == 2));
			Assert.Equal(new[] { "ショップ", "倉庫", "オークション", "アイテム加工", "キャラクター", "クエスト", "セーブポイント", "遊ぶ", "その他", "やめる" }, script.selectMessages);
			Assert.Contains("GET /res/sc_npc_001.bin -> 200", Programs.Text(app.Server.Log));
		}
	}
}

// Stands in for the resource server's migration_config.txt: the settings of the device-change (migration) menu, with its guide pages on this server.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public static class MigrationResources
	{
		public static void Register(Resources resources, Addresses addr)
		{
			// ChangeTypesOfMachine.LoadConfig: Configure.create(MIGRATION_CONFIG_FILE, true), zipped, CRLF lines "key=value"
			// ("#" starts a comment, "<br>" becomes a line break). "on" for enable_migration_android opens the code dialogs
			// (getMigrationCode, checkMigrationCode, 4/12) for その他移行手続き; anything else shows the guide page.
			resources.Add("migration_config.txt", () => Resources.Zip("migration_config.txt", Resources.Lines(Config(addr))));
		}

		static IEnumerable<string> Config(Addresses addr)
		{
			yield return "enable_migration_android=on";
			yield return "url_explanation_same_os_android=" + addr.Http + "/migration/same_os";
			yield return "url_explanation_different_os_preparation_android=" + addr.Http + "/migration/different_os";
			yield return "text_id_publish_message=移行コードを発行しました。<br>移行先の端末で入力してください。";
			yield return "text_for_migration_user_message=移行コードを発行するか、<br>発行された移行コードを入力してください。";
			yield return "text_final_message=このキャラクターを移行します。<br>よろしいですか？";
		}
	}
}

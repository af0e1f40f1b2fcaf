using System.Linq;
using Xunit;

namespace Tests
{
	public class StartTests
	{
		[Fact]
		public void TitleTermsAndSoundLeadToLoginCheck()
		{
			using (var game = new GameProcess())
			{
				game.Do("tap");
				game.Do("wait 3");
				Assert.Contains("BootFrame/Title/version  \"VER.1.01.00\"", game.Show());

				game.Do("tap Title/Button");
				game.Do("tap btn_yes");
				Assert.Contains("サウンドデータをダウンロードしますか", game.Show());
				game.Do("tap yes");
				game.Do("tap submit");
				game.Do("wait 3");

				// The login check found no account on the device: one was made on the server and logged in.
				var account = game.Server.Store.Accounts.Single();
				Assert.False(string.IsNullOrEmpty(account.session_key));
			}
		}
	}
}

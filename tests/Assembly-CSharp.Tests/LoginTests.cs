using System;
using System.Linq;
using System.Net.Http;
using GameServer;
using Xunit;

namespace Tests
{
	public class LoginTests
	{
		static string LastState(GameProcess game)
		{
			return game.Log.Split('\n').Last(l => l.Contains("> next_state")).Replace("</color></b>", "").Trim();
		}

		/// <summary>From the title through terms and sound to the login, as a new player starts.</summary>
		static void Start(GameProcess game)
		{
			foreach (string command in new[] { "tap", "wait 3", "tap Title/Button", "tap btn_yes", "tap yes", "tap submit", "wait 5" })
			{
				game.Do(command);
			}
		}

		[Fact]
		public void FinishedAccountGetsTheDaysBonusThenTheLobby()
		{
			using (var game = GameProcess.StartInLobby())
			{
				Assert.Contains("next_state　...LLState_LoginBonus", game.Log);
				Assert.EndsWith("LLState_Lobby", LastState(game));
				var account = game.Server.Store.Accounts.Single(a => a.tutorial_state);
				Assert.Equal(1, account.login_stamp);
				Assert.Equal(1, account.event_login_stamp);
				// The day's coins and the login event's.
				Assert.Equal(1500, account.money);
			}
		}

		/// <summary>
		/// A login on the next day: the daily sheet's next stamp and the login event's, then the lobby with the login notice
		/// (the server's notice page in the web view); once it is closed, Home's back key offers the way back to the title.
		/// </summary>
		[Fact]
		public void RestartLogsStraightInWithTheNextDaysBonusAndTheLoginNotice()
		{
			Server server = GameProcess.StartServer();
			GameProcess first = GameProcess.StartInLobby(server);
			first.Dispose();
			Func<DateTime> now = AccountApi.Now;
			AccountApi.Now = () => DateTime.UtcNow.AddDays(1);
			try
			{
				using (var game = new GameProcess(server, first.DataFolder))
				{
					game.Do("tap");
					game.Do("wait 3");
					game.Do("tap Title/Button");
					Assert.Contains("2日目のボーナス", game.WaitFor("2日目のボーナス"));
					game.Do("tap submit");
					Assert.Contains("dialog_message_text  \"ボーナス Friend points x50 を受け取りました。\"", game.Show());
					game.Do("tap submit");
					game.Do("tap btn_close");
					Assert.EndsWith("LLState_Lobby", LastState(game));
					Assert.DoesNotContain("LLState_CreateAccount", game.Log);
					Assert.Equal(2, server.Store.Accounts.Single(a => a.tutorial_state).event_login_stamp);

					string url = server.ApiUrl + "/index.php?api=WebView&space_id=1";
					Assert.Contains("LoginNotice/UI_layout_login_notice/webview  web=" + url, game.WaitFor(GameProcess.LoginNoticeClose));
					using (var http = new HttpClient())
					{
						Assert.Contains("ログインイベント開催中", http.GetStringAsync(url).Result);
					}
					game.Do("tap " + GameProcess.LoginNoticeClose);
					Assert.DoesNotContain("LoginNotice/", game.Show());
					game.Do("back");
					Assert.Contains("dialog_message_title  \"タイトルへ戻る\"", game.Show());
				}
			}
			finally
			{
				AccountApi.Now = now;
				server.Dispose();
			}
		}

		[Fact]
		public void NamingStepChecksTheNameAndSavesIt()
		{
			using (var game = new GameProcess())
			{
				Start(game);
				Assert.Contains("ようこそ", game.Show());
				game.Do("tap");
				game.Do("tap");
				game.Do("tap btn_ok");
				Assert.Contains("名前が入力されていません。", game.Show());
				game.Do("tap submit");
				game.Do("type field_name ABCDEFGHIJKLMNOP");
				game.Do("tap btn_ok");
				Assert.Contains("名前が長すぎます。", game.Show());
				game.Do("tap submit");
				game.Do("type field_name Hero");
				game.Do("tap btn_ok");
				game.Do("tap btn_ok2");
				Assert.Contains("Heroさん", game.Show());
				Assert.Equal("Hero", game.Server.Store.Accounts.Single().nickname);
			}
		}

		[Fact]
		public void TakeoverRefusesAWrongCodeAndMovesWithTheRightOne()
		{
			using (var server = GameProcess.StartServer())
			{
				GameServer.Account account = GameProcess.FinishedAccount(server);
				using (var game = new GameProcess(server))
				{
					game.Do("tap");
					game.Do("wait 3");
					foreach (string command in new[] { "tap Title/button_takeover", "type field_id " + account.user_uid, "type field_code WRONG999", "tap btn_submit", "tap yes", "wait 3" })
					{
						game.Do(command);
					}
					Assert.Contains("IDまたは引き継ぎコードが正しくありません。", game.Show());
				}
				string app = account.app_id;
				using (var game = new GameProcess(server))
				{
					game.Do("tap");
					game.Do("wait 3");
					game.TakeOver(account);
					Assert.NotEqual(app, account.app_id);
					Assert.False(string.IsNullOrEmpty(account.session_key));
				}
			}
		}

		[Fact]
		public void MaintenanceShowsTheMaintenanceScreen()
		{
			using (var server = GameProcess.StartServer())
			{
				server.Maintenance = true;
				using (var game = new GameProcess(server))
				{
					game.Do("tap");
					game.Do("wait 3");
					string screen = game.Show();
					Assert.Contains("ServerMaintenance/ServerMaintenance/btn_close", screen);
					Assert.Contains("メンテナンス", screen);
				}
			}
		}
	}
}

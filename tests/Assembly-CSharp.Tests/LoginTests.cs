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

		/// <summary>On the takeover screen: types the ID and code, submits and agrees, waits for the answer and closes it.</summary>
		static void TryTakeover(GameProcess game, GameServer.Account account, string code, string answer)
		{
			foreach (string command in new[] { "type field_id " + account.user_uid, "type field_code " + code, "tap btn_submit", "tap yes" })
			{
				game.Do(command);
			}
			Assert.Contains(answer, game.WaitFor(answer));
			game.Do("tap submit");
		}

		/// <summary>
		/// A wrong code, the screen closed and opened again, a wrong code once more and the right one on that same screen:
		/// the account moves to this device and the start logs into it.
		/// </summary>
		[Fact]
		public void TakeoverRefusesAWrongCodeAndMovesWithTheRightOne()
		{
			const string refused = "IDまたは引き継ぎコードが正しくありません。";
			using (var game = new GameProcess())
			{
				GameServer.Account account = GameProcess.FinishedAccount(game.Server);
				string app = account.app_id;
				game.Do("tap");
				game.Do("wait 3");
				game.Do("tap Title/button_takeover");
				TryTakeover(game, account, "WRONG999", refused);
				game.Do("tap btn_back");
				game.Do("tap Title/button_takeover");
				TryTakeover(game, account, "WRONG999", refused);
				TryTakeover(game, account, account.takeoverCode, "データの引き継ぎが完了しました。");
				Assert.NotEqual(app, account.app_id);
				foreach (string command in new[] { "tap Title/Button", "tap btn_yes", "tap yes", "tap submit" })
				{
					game.Do(command);
				}
				Assert.Contains("1日目のボーナス", game.WaitFor("1日目のボーナス"));
				Assert.Equal(1, account.login_stamp);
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
					Assert.DoesNotContain("popup_window", screen);
				}
			}
		}
	}
}

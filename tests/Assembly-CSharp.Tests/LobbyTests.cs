/*
 * Tests that drive a Player process through GameProcess. Most tests start at the lobby with
 * StartInLobby, send taps, types and drags, then check the printed screen lines, the game log and
 * the server-side account object that the setup callback captured. Because that callback holds the
 * same Account the server keeps, a test can read money, nickname or presents straight after a UI
 * action without another call. The settings test runs two Player processes one after the other on
 * one server and data folder, so what the first saves is read by the second. The last test calls
 * the web view's URL builder directly, with no process.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The lobby shell, the home screen and the Other menu (monster.md J1, lobby.md J8–J12): the jobs from the
	/// program's start, then the rules they rest on.
	/// </summary>
	public class LobbyTests
	{
		/// <summary>
		/// Expects the footer to be visible, as it is in the lobby: button 07 opens Other, then the
		/// named page button is tapped on that menu.
		/// </summary>
		internal static void OpenOther(GameProcess game, string page)
		{
			game.Do("tap footer_button_07");
			game.Do("tap " + page);
		}

		[Fact]
		public void HomeShowsTheProfileTheServerHolds()
		{
			GameServer.Account account = null;
			using (var game = GameProcess.StartInLobby(setup: a => { account = a; a.nickname = "Hiro"; a.money = 12345; a.stamina = 7; }))
			{
				string screen = game.Show();
				Assert.Contains("Lobby/UILayer/header/username_text  \"Hiro\"", screen);
				// The day's login bonus came first: the money the server holds after it.
				Assert.True(account.money > 12345);
				// The expected header text is built from account.money as the server holds it
				// after login, so the check follows whatever the bonus added.
				Assert.Contains("Lobby/UILayer/header/point_text  \"" + account.money + "\"", screen);
				Assert.Contains("Lobby/UILayer/header/lp_num_text  \"7 / 20\"", screen);
				Assert.Contains("Lobby_Home/LobbyHomeLayerNonCamera/Panel/UI_layout_home/name_text/title_Label  \"Hiro\"", screen);
				Assert.Contains("footer_button_01  toggle=on", screen);
			}
		}

		/// <summary>Each footer button opens its screen, and Home's brings Home back.</summary>
		internal static void FooterOpensEachScreen(GameProcess game)
		{
			// Index i maps to footer_button_0(i+2): i=0 taps footer_button_02 and expects Monster,
			// i=5 taps footer_button_07 and expects Other.
			string[] states = { "Monster", "Dungeon", "Shop", "Gasha", "Friend", "Other" };
			for (int i = 0; i < states.Length; i++)
			{
				game.Do("tap footer_button_0" + (i + 2));
				// game.Log holds the whole session, but each state name is different, so a match
				// can only come from this tap.
				Assert.Contains("change state >> LLState_Lobby_" + states[i], game.Log);
				string screen = game.Show();
				Assert.Contains("footer_button_0" + (i + 2) + "  toggle=on", screen);
				// The leading newline ties the root name to the start of a screen line, so a
				// longer path that merely contains "Lobby_Monster/" does not count.
				Assert.Contains("\nLobby_" + states[i] + "/", screen);
				Assert.DoesNotContain("Lobby_Home/", screen);
				// Returning to Home before each step makes every footer tap start from the same
				// screen.
				game.Do("tap footer_button_01");
				Assert.Contains("Lobby_Home/LobbyHomeLayerNonCamera", game.Show());
			}
		}

		[Fact]
		public void FooterOpensEachScreenAndTheBackKeyReturnsHome()
		{
			using (var game = GameProcess.StartInLobby())
			{
				FooterOpensEachScreen(game);
				// Opens Other from Home's own button rather than the footer, so the back key below
				// is tested from that route.
				game.Do("tap btn_other");
				Assert.Contains("Lobby_Other/UI_layout_other/title", game.Show());
				game.Do("back");
				string home = game.Show();
				Assert.Contains("footer_button_01  toggle=on", home);
				Assert.Contains("Lobby_Home/LobbyHomeLayerNonCamera", home);
				Assert.DoesNotContain("Lobby_Other/", home);
			}
		}

		[Fact]
		public void SettingsAreSavedAndReadBackAfterARestart()
		{
			using (GameServer.Server server = GameProcess.StartServer())
			{
				string folder, volume;
				using (var game = GameProcess.StartInLobby(server))
				{
					folder = game.DataFolder;
					OpenOther(game, "btn_settings");
					Assert.Contains("Slider_bgm  slider=1.00", game.Show());
					// Drags the BGM slider 320 units to the left so its value leaves 1.00 before
					// the second run compares it.
					game.Do("drag Slider_bgm -320 0");
					game.Do("tap btn_push_off");
					// Keeps the whole slider line so that the restarted Player must show exactly
					// the same value, not just any value.
					volume = game.Show().Split('\n').Single(l => l.Contains("/Slider_bgm  "));
					Assert.DoesNotContain("slider=1.00", volume);
				}
				// The same server and DataFolder let the new Player load the saved settings and
				// log straight in, with no takeover.
				using (var game = new GameProcess(server, folder))
				{
					foreach (string command in new[] { "tap", "wait 3", "tap Title/Button", "wait 10" })
					{
						game.Do(command);
					}
					OpenOther(game, "btn_settings");
					string screen = game.Show();
					// Contains on the split array demands an exact line match, not a substring.
					Assert.Contains(volume, screen.Split('\n'));
					Assert.Contains("btn_push_off  toggle=on", screen);
					Assert.Contains("btn_push_on  toggle=off", screen);
				}
				// The saved files hold no encryption key.
				Assert.DoesNotContain(Directory.GetFiles(folder, "*.xml", SearchOption.AllDirectories), f => File.ReadAllText(f).Contains("enc_key"));
			}
		}

		[Fact]
		public void NicknameIsChangedOnTheServerAndAnEmptyOneIsRefused()
		{
			GameServer.Account account = null;
			using (var game = GameProcess.StartInLobby(setup: a => account = a))
			{
				OpenOther(game, "btn_name");
				// Pressing OK with the field still empty gives the refusal; submit closes that
				// dialog before a name is typed.
				game.Do("tap btn_ok");
				Assert.Contains("名前を入力してください。", game.Show());
				game.Do("tap submit");
				game.Do("type field_name Hiro");
				game.Do("tap btn_ok");
				// The confirmation quotes the current name, which is empty for an account made by
				// FinishedAccount.
				Assert.Contains("「」を「Hiro」に変更しますか？", game.Show());
				game.Do("tap yes");
				Assert.Contains("名前を変更しました。", game.Show());
				game.Do("tap submit");
				Assert.Equal("Hiro", account.nickname);
				Assert.Contains("Lobby/UILayer/header/username_text  \"Hiro\"", game.Show());
			}
		}

		[Fact]
		public void SerialCodeGivesItsPresentOnceAndIsRefusedTheSecondTime()
		{
			GameServer.Account account = null;
			using (var game = GameProcess.StartInLobby(setup: a => account = a))
			{
				OpenOther(game, "btn_serial");
				Assert.Contains("scroll_view/grid/1/Label_name  \"Welcome campaign\"", game.Show());
				int presents = account.presents.Count;
				// Runs the same code twice: the first use is accepted, the second is refused.
				foreach (string result in new[] { "シリアルコードを受け付けました。", "このシリアルコードは使用済みです。" })
				{
					game.Do("tap grid/1/1");
					game.Do("type field_serial WELCOME0001");
					game.Do("tap btn_input");
					Assert.Contains(result, game.Show());
					game.Do("tap submit");
					// The count stays at presents + 1 after both passes, so the refused second use
					// adds no present.
					Assert.Equal(presents + 1, account.presents.Count);
				}
			}
		}

		[Fact]
		public void SerialHistoryListsTheCodesUsedWithTheirDatesAndBackRestoresTheCodes()
		{
			using (var game = GameProcess.StartInLobby(setup: a =>
			{
				// Seeds the history on the server; the list shows each createDate as
				// year/month/day without leading zeros and drops the seconds.
				a.serialUses.Add(new GameServer.SerialUse { cpId = 1, code = "WELCOME0001", createDate = "2026-04-01 09:30:00" });
				a.serialUses.Add(new GameServer.SerialUse { cpId = 2, code = "PAST0001", createDate = "2020-12-24 18:05:00" });
			}))
			{
				OpenOther(game, "btn_serial");
				game.Do("tap btn_list");
				// Waits for the second row's date label, so the list has finished filling before
				// it is checked.
				string history = game.WaitFor("grid/history2/Label_limit");
				Assert.Contains("UI_layout_other_serialcode/title/title_name  \"シリアル入力履歴\"", history);
				Assert.Contains("scroll_view/grid/history1/Label_name  \"WELCOME0001\"", history);
				Assert.Contains("scroll_view/grid/history1/Label_limit  \"2026/4/1 09:30\"", history);
				Assert.Contains("scroll_view/grid/history2/Label_name  \"PAST0001\"", history);
				Assert.Contains("scroll_view/grid/history2/Label_limit  \"2020/12/24 18:05\"", history);
				Assert.DoesNotContain("grid/history3", history);
				// While the history is shown, the campaign rows of the code list are gone.
				Assert.DoesNotContain("grid/1/Label_name", history);

				game.Do("tap btn_back");
				string codes = game.Show();
				Assert.Contains("UI_layout_other_serialcode/title/title_name  \"シリアルコード\"", codes);
				Assert.Contains("scroll_view/grid/1/Label_name  \"Welcome campaign\"", codes);
				Assert.DoesNotContain("grid/history", codes);
			}
		}

		[Fact]
		public void IdIssueShowsTheIssuedIdAndCode()
		{
			GameServer.Account account = null;
			using (var game = GameProcess.StartInLobby(setup: a => account = a))
			{
				OpenOther(game, "btn_id");
				game.Do("tap btn_issue");
				game.Do("tap yes");
				string screen = game.Show();
				// The result screen pairs user_uid as the ID with takeoverCode as the password.
				Assert.Contains("Lobby_OtherIdResult/UI_layout_other_id_result/Label_id  \"" + account.user_uid + "\"", screen);
				Assert.Contains("Lobby_OtherIdResult/UI_layout_other_id_result/Label_password  \"" + account.takeoverCode + "\"", screen);
				Assert.Contains("Label_limit  \"有効期限：", screen);
			}
		}

		[Fact]
		public void HelpAndLawPagesOpenTheirUrlsInTheWebView()
		{
			using (var game = GameProcess.StartInLobby())
			{
				game.Do("tap footer_button_07");
				foreach (string page in new[] { "help", "faq", "specific", "fund", "agreement" })
				{
					game.Do("tap btn_" + page);
					// Single requires exactly one screen line holding the page's html with a time
					// query, and that line must be a web view.
					Assert.Contains("/webview  web", game.Show().Split('\n').Single(l => l.Contains("/" + page + ".html?time=")));
					game.Do("tap btn_close");
				}
			}
		}

		[Fact]
		public void SoundPlayerStepsThroughTheClipsAndPlaysThem()
		{
			using (var game = GameProcess.StartInLobby())
			{
				OpenOther(game, "btn_sound");
				game.Do("wait 3");
				foreach (string clip in new[] { "bgm_lobby_01", "bgm_Main_into" })
				{
					// Each next tap moves one clip along; the two taps must show these two clips
					// in this order.
					game.Do("tap BGM/btn_next");
					string screen = game.Show();
					Assert.Contains("SoundPlayer/SoundPlayerLayer/BGM/clip  \"" + clip + "\"", screen);
					Assert.Contains("playing=" + clip, screen);
				}
			}
		}

		[Fact]
		public void AssetBundleViewerListsTheBundles()
		{
			using (var game = GameProcess.StartInLobby())
			{
				OpenOther(game, "btn_assetbundle");
				string screen = game.Show();
				foreach (string bundle in new[] { "UI_Preload", "UI_LobbyCmn", "UI_LobbyOther", "BGM_Default" })
				{
					Assert.Contains("AssetBundleViewer/AssetBundleViewerLayer/scroll_view/grid/" + bundle + "  [assetbundle]", screen);
				}
			}
		}

		[Fact]
		public void BannerOpensItsEventPageOverHome()
		{
			using (var game = GameProcess.StartInLobby())
			{
				// The arrow scrolls the banners first, then banner_1 can be tapped.
				game.Do("tap btn_banner_arrow_r");
				game.Do("tap banner_1");
				string screen = game.Show();
				Assert.Contains("EventPage05/UI_layout_event_page/webview  web", screen);
				Assert.Contains("/event/event05.html", screen);
				game.Do("tap btn_close");
				screen = game.Show();
				Assert.DoesNotContain("EventPage05/", screen);
				Assert.Contains("Lobby_Home/LobbyHomeLayerNonCamera", screen);
			}
		}

		[Fact]
		public void WebViewPageIdsMakeTheirUrls()
		{
			// With a comma, the part after it is put before the part before it: "a,b" becomes
			// "ba". Without a comma, ".html" is appended, as in notice01.
			Assert.Equal("ba", UIUtil_WebView.GetURL("a,b"));
			Assert.Equal("http://127.0.0.1/news/", UIUtil_WebView.GetURL("news/,http://127.0.0.1/"));
			Assert.Equal("notice01.html", UIUtil_WebView.GetURL("notice01"));
		}
	}
}

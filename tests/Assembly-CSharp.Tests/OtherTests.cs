/*
 * Checks two Other-menu flows from the lobby. One is replaying a story already seen, then
 * returning to the lobby with its footer and music. The other is the social page, where the review
 * and link-up actions open URLs and both the account link and the tweet are reported to the
 * server.
 */
using System.Linq;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The Other menu's story list and social pages (lobby.md J8.8, J8.6) from the program's start.
	/// </summary>
	public class OtherTests
	{
		[Fact]
		public void SeenStoryIsListedAndReplaysThenTheLobbyComesBack()
		{
			// Marks quest 1-1-1's record as cleared once, which is what puts its story in the
			// list.
			using (var game = GameProcess.StartInLobby(setup: a => a.Record("1", "1", "1", true).clearCount = 1))
			{
				game.Do("tap footer_button_07");
				game.Do("tap btn_adv");
				game.Do("tap part_1");
				string list = game.Show();
				Assert.Contains("UI_layout_other_adv_sub/title/title_name  \"はじまりの森\"", list);
				Assert.Contains("grid/item_101001/Label  \"森の入口\"", list);
				game.Do("tap item_101001");
				game.Do("wait 4");
				string story = game.Show();
				Assert.Contains("ようこそ", story);
				Assert.DoesNotContain("Lobby/UILayer/footer", story);
				foreach (string command in new[] { "tap touch_area", "tap touch_area", "tap touch_area", "wait 3" })
				{
					game.Do(command);
				}
				string lobby = game.Show();
				// After the last line the story layer must be gone and the lobby back, with the
				// Other footer still toggled on and the main music playing.
				Assert.DoesNotContain("VSequence_UI", lobby);
				Assert.Contains("Lobby/UILayer/footer/footer_button_07  toggle=on", lobby);
				Assert.Contains("playing=bgm_Main_loop", lobby);
			}
		}

		[Fact]
		public void ReviewLinkOpensItsPageAndTheTwitterLinkAndTweetAreReported()
		{
			GameServer.Account account = null;
			using (var game = GameProcess.StartInLobby(setup: a => account = a))
			{
				game.Do("tap footer_button_07");
				game.Do("tap btn_social");
				game.Do("tap btn_review");
				Assert.Contains("Application.OpenURL: http://127.0.0.1/review.html", game.Log);
				game.Do("tap btn_twitter");
				game.Do("tap btn_auth");
				Assert.Contains("Application.OpenURL: https://api.twitter.com/oauth/authorize?oauth_token=", game.Log);
				game.Do("type field_pin 1234567");
				game.Do("tap btn_approval");
				Assert.Contains("アカウントを連携しました。", game.Show());
				game.Do("tap submit");
				game.Do("type field_twitter hello");
				game.Do("tap twitter/btn_twitter");
				game.Do("tap yes");
				Assert.Contains("ツイートしました。", game.Show());
				// Reports arrive in the order of the actions: review 0, account link 1, tweet 2.
				Assert.Equal(new[] { 0, 1, 2 }, account.socialReports.Select(r => r.social_type));
			}
		}
	}
}

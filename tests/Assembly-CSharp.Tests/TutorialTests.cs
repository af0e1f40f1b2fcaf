using System;
using System.Linq;
using Xunit;

namespace Tests
{
	public class TutorialTests
	{
		/// <summary>The battle tutorial's current step, as the battle logs it each frame.</summary>
		static string Step(GameProcess game)
		{
			string line = game.Log.Split('\n').LastOrDefault(l => l.StartsWith("MoveMainStepTutorial"));
			return line == null ? null : line.Trim().Split('/').Last();
		}

		/// <summary>
		/// One stroke for the combo lesson: from the first medal round all the others twice and back, three times (the lesson
		/// takes the medals it asks for in turn and passes over the rest).
		/// </summary>
		static string ComboStroke(string screen)
		{
			var team = BattleTests.OnField(screen, "Player");
			double cx = team.Values.Average(p => p.x), cy = team.Values.Average(p => p.y);
			var round = team.Keys.OrderBy(n => Math.Atan2(team[n].y - cy, team[n].x - cx)).ToList();
			int first = round.IndexOf("Player01");
			var rest = round.Skip(first + 1).Concat(round.Take(first)).ToList();
			var path = Enumerable.Repeat(new[] { "Player01" }.Concat(rest).Concat(rest), 3).SelectMany(p => p).Append("Player01").ToList();
			return "drag Player01/medal_00 " + string.Join(" ", path.Zip(path.Skip(1), (a, b) => (team[b].x - team[a].x) + " " + (team[b].y - team[a].y)));
		}

		/// <summary>
		/// A fresh account: naming, the tutorial draw (the card lands in the server's card box), the opening story, the tutorial
		/// battle played by its own guided taps and strokes (skill, fever), the story after it, then the lobby's tutorial (the
		/// present box: its present is the first quest's clear), after which the server holds the tutorial as done and a
		/// restart logs into the lobby.
		/// </summary>
		[Fact]
		public void NewAccountPlaysTheTutorialFromNamingThroughTheDrawAndBattleToTheLobby()
		{
			using (GameServer.Server server = GameProcess.StartServer())
			{
				var game = new GameProcess(server);
				foreach (string command in new[] { "tap", "wait 3", "tap Title/Button", "tap btn_yes", "tap yes", "tap submit", "wait 5",
					"tap", "tap", "type field_name Hero", "tap btn_ok", "tap btn_ok2", "tap", "tap", "wait 2", "tap", "wait 1", "tap pay_button", "tap popup_btn_02_right", "wait 3" })
				{
					game.Do(command);
				}
				GameServer.Account account = game.Server.Store.Accounts.Single();
				Assert.Single(account.cards);
				game.Do("tap btn_ok");
				game.Do("wait 2");
				Assert.Contains("新しい仲間が加わりました！", game.Show());
				foreach (string command in new[] { "tap", "tap", "wait 3" })
				{
					game.Do(command);
				}
				Assert.Contains("はじめまして、Heroさん", game.Show());
				// The drawn card leads the first team.
				Assert.Equal(account.cards[0].userInventoryId, account.decks[0].ids[0]);
				game.Do("tap touch_area");
				game.Do("tap touch_area");

				string last = null, step;
				for (int i = 0, same = 0; i < 200 && (step = Step(game)) != "BATTLE_END"; i++, last = step)
				{
					same = step == last ? same + 1 : 0;
					string screen = game.Show();
					string aim = step == "BATTLE_ACTIVESKILL_04" ? "tap button_leader" : step == "BATTLE_FEVERTIME_23" ? "tap fever_btn"
						: screen.Contains("fever/window/exec_btn") ? "tap exec_btn"
						: step != null && step.Contains("COMBO_INPUT") ? ComboStroke(screen)
						: same >= 2 || step != null && (step.Contains("_04") || step.Contains("_05") || step.Contains("_06") || step.Contains("_07") || step.Contains("INPUT")) ? BattleTests.Aim(screen) : null;
					game.Do(aim ?? "tap");
					game.Do(step == "BATTLE_ACTIVESKILL_04" ? "tap use_btn" : "wait 1");
				}
				game.Do("wait 3");
				game.Do("tap touch_area");
				game.Do("tap touch_area");
				Assert.Contains("Lobby_Home/LobbyHomeLayerNonCamera/Panel/UI_layout_home/name_text/title_Label  \"Hero\"", game.WaitFor("title_Label", 10));
				Assert.EndsWith("LLState_Lobby", game.Log.Split('\n').Last(l => l.Contains("> next_state")).Replace("</color></b>", "").Trim());
				Assert.Single(account.presents);

				foreach (string command in new[] { "tap", "tap", "tap btn_giftbox", "wait 2", "tap", "tap", "tap", "tap", "tap btn_receive", "tap",
					"tap btn_back", "tap", "tap", "tap", "tap", "tap", "wait 2" })
				{
					game.Do(command);
				}
				Assert.True(account.tutorial_state);
				Assert.Empty(account.presents);
				Assert.Contains(account.cards, c => c.userInventoryId == 1);

				game.Dispose();
				using (var again = new GameProcess(server, game.DataFolder))
				{
					foreach (string command in new[] { "tap", "wait 3", "tap Title/Button" })
					{
						again.Do(command);
					}
					again.ToLobby();
					Assert.EndsWith("LLState_Lobby", again.Log.Split('\n').Last(l => l.Contains("> next_state")).Replace("</color></b>", "").Trim());
					Assert.DoesNotContain("LLState_Tutorial", again.Log);
				}
			}
		}
	}
}

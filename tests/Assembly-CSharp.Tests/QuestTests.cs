using System.Linq;
using Xunit;

namespace Tests
{
	/// <summary>Quests: the map, a spot's quests, the helper and team, the start, the story; then the rules they rest on.</summary>
	public class QuestTests
	{
		/// <summary>From the lobby to the team confirmation of quest 1-1-1 (map, spot, quest, helper).</summary>
		static void ToTeam(GameProcess game)
		{
			foreach (string command in new[] { "tap footer_button_03", "wait 2", "tap spot_01/spot", "tap :item.001", "tap :item.000" })
			{
				game.Do(command);
			}
		}

		[Fact]
		public void QuestChosenFromTheMapStartsWithItsStaminaSpent()
		{
			using (var game = GameProcess.StartInLobby())
			{
				GameProcess.FinishedAccount(game.Server);
				ToTeam(game);
				Assert.Contains("UI_layout_quest_team/btn_ok", game.Show());

				game.Do("tap btn_ok");
				GameServer.Account player = game.Server.Store.Accounts.Single(a => a.quest != null);
				Assert.Equal(15, player.stamina);
				Assert.Equal("1-1-1", player.quest.mapId + "-" + player.quest.partId + "-" + player.quest.questId);
				Assert.Equal(game.Server.Store.Accounts.First(a => a != player).gameuser_id, player.quest.helperId);
			}
		}

		[Fact]
		public void QuestCostingMoreThanTheStaminaIsRefused()
		{
			using (var game = new GameProcess())
			{
				game.Do("tap");
				game.Do("wait 3");
				GameServer.Account player = GameProcess.FinishedAccount(game.Server);
				player.stamina = 3;
				game.TakeOver(player);
				foreach (string command in new[] { "tap Title/Button", "tap btn_yes", "tap yes", "tap submit", "wait 5", "tap submit", "tap btn_close", "wait 3" })
				{
					game.Do(command);
				}
				game.Do("tap footer_button_03");
				game.Do("wait 2");
				game.Do("tap spot_01/spot");
				game.Do("tap :item.001");

				Assert.Contains("スタミナが足りません", game.Show());
				Assert.Equal(3, player.stamina);
				Assert.Null(player.quest);
			}
		}

		[Fact]
		public void StoryBeforeTheQuestPlaysThroughToTheBattle()
		{
			using (var game = GameProcess.StartInLobby())
			{
				GameProcess.FinishedAccount(game.Server);
				ToTeam(game);
				game.Do("tap btn_ok");
				game.Do("wait 4");
				Assert.Contains("ようこそ", game.Show());

				game.Do("tap touch_area");
				Assert.Contains("森の奥でモンスターが", game.Show());
				game.Do("tap touch_area");
				game.Do("tap touch_area");
				game.Do("wait 3");
				Assert.Contains("> next_state　...LLState_Quest", game.Log);
				Assert.DoesNotContain("VSequence_UI", game.Show());
			}
		}
	}
}

/*
 * Quest tests run in two ways. The first group drives the game from the lobby through the map, a
 * spot, a quest and a helper, then checks the server-side account: stamina, the current quest and
 * the helper. The second group builds a result dialog controller that has not woken, fills its
 * private fields by reflection, and calls its private methods directly to check rank thresholds
 * and the coin count-up.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>Quests: the map, a spot's quests, the helper and team, the start, the story; then the rules they rest on.</summary>
	public class QuestTests
	{
		/// <summary>From the lobby to the team confirmation of quest 1-1-1 (map, spot, quest, helper).</summary>
		static void ToTeam(GameProcess game)
		{
			// Opens the map, picks the first spot, then the quest at item 001 and the helper at
			// item 000, ending on the team confirmation.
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
				GameServer.Account helper = GameProcess.Helper(game.Server);
				ToTeam(game);
				Assert.Contains("UI_layout_quest_team/btn_ok", game.Show());

				game.Do("tap btn_ok");
				// Single finds the one account with a running quest, so the helper account must
				// have none; a second match would throw.
				GameServer.Account player = game.Server.Store.Accounts.Single(a => a.quest != null);
				Assert.Equal(15, player.stamina);
				Assert.Equal("1-1-1", player.quest.mapId + "-" + player.quest.partId + "-" + player.quest.questId);
				Assert.Equal(helper.gameuser_id, player.quest.helperId);
			}
		}

		[Fact]
		public void EventQuestChosenFromTheEventListStartsWithItsStaminaSpent()
		{
			using (var game = GameProcess.StartInLobby())
			{
				GameProcess.Helper(game.Server);
				foreach (string command in new[] { "tap footer_button_03", "wait 2", "tap btn_event", "wait 2" })
				{
					game.Do(command);
				}
				Assert.Contains(":item.101/quest_name  \"収穫祭イベント\"", game.Show());

				foreach (string command in new[] { "tap :item.101", "wait 2", "tap :item.001", "tap :item.000", "tap btn_ok" })
				{
					game.Do(command);
				}
				GameServer.Account player = game.Server.Store.Accounts.Single(a => a.quest != null);
				Assert.Equal(14, player.stamina);
				Assert.Equal("1-101-1", player.quest.mapId + "-" + player.quest.partId + "-" + player.quest.questId);
			}
		}

		[Fact]
		public void QuestModeScreenLeadsBackToTheMap()
		{
			using (var game = GameProcess.StartInLobby())
			{
				foreach (string command in new[] { "tap footer_button_03", "wait 2", "tap btn_coop", "wait 2", "tap CoopTop/Main/btn_back", "wait 2" })
				{
					game.Do(command);
				}
				Assert.Contains("Lobby_QuestMode/UI_layout_quest_mode/btn_quest", game.Show());

				game.Do("tap btn_quest");
				game.Do("wait 2");
				Assert.Contains("UI_layout_quest_map/map_root/:Loader", game.Show());
				Assert.DoesNotContain("[Exception]", game.Log);
			}
		}

		[Fact]
		public void QuestCostingMoreThanTheStaminaIsRefused()
		{
			GameServer.Account player = null;
			using (var game = GameProcess.StartInLobby(setup: a => { player = a; a.stamina = 3; }))
			{
				game.Do("tap footer_button_03");
				game.Do("wait 2");
				game.Do("tap spot_01/spot");
				game.Do("tap :item.001");

				Assert.Contains("スタミナが足りません", game.Show());
				// The refusal happens before any server change, so both stamina and quest stay as
				// the setup left them.
				Assert.Equal(3, player.stamina);
				Assert.Null(player.quest);
			}
		}

		[Fact]
		public void StoryBeforeTheQuestPlaysThroughToTheBattle()
		{
			using (var game = GameProcess.StartInLobby())
			{
				GameProcess.Helper(game.Server);
				ToTeam(game);
				game.Do("tap btn_ok");
				game.Do("wait 4");
				// The line is typed out to its last character.
				Assert.Contains("ここが最初の森です。\"", game.Show());

				game.Do("tap touch_area");
				Assert.Contains("森の奥でモンスターが", game.Show());
				game.Do("tap touch_area");
				game.Do("tap touch_area");
				game.Do("wait 3");
				// The log line shows that the state machine moved into the quest state once the
				// story ended.
				Assert.Contains("> next_state　...LLState_Quest", game.Log);
				Assert.DoesNotContain("VSequence_UI", game.Show());
			}
		}

		/// <summary>
		/// Reaches the dialog's private fields and methods, which the tests set and call directly.
		/// </summary>
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>A result window that has not woken (its children are not there), with the score thresholds the server sent.</summary>
		static QuestResultDialogController Result(params int[] rankbias)
		{
			PlayerLoop.Reset();
			var go = new GameObject("QuestResultDialogController");
			// Adding a component to an inactive GameObject does not run its Awake, so none of the
			// dialog's children are built.
			go.SetActive(false);
			var result = go.AddComponent<QuestResultDialogController>();
			typeof(QuestResultDialogController).GetField("mrankbias", Any).SetValue(result, rankbias);
			return result;
		}

		static object Call(object target, string method, params object[] args)
		{
			// Finds the method by name alone; an overloaded name would make GetMethod throw, and a
			// missing one returns null.
			return target.GetType().GetMethod(method, Any).Invoke(target, args);
		}

		[Fact]
		public void ResultRankTakesTheStrictestThresholdReached()
		{
			// score5 (S) .. score1 (D), as EndQuest's play rank sends them and SetUpParam stores them.
			QuestResultDialogController result = Result(17000, 13000, 9000, 5000, 1000);
			// Thresholds run from S down: 17000 meets the first (rank 0), 14000 first meets 13000
			// (rank 1), and 5000 meets 5000 exactly (rank 3), so reaching a threshold counts.
			Assert.Equal(0, Call(result, "GetRank", 17000));
			Assert.Equal(1, Call(result, "GetRank", 14000));
			Assert.Equal(3, Call(result, "GetRank", 5000));
			// Below C everything is D, even under the lowest threshold; "no record" (-1) is rank 5.
			Assert.Equal(4, Call(result, "GetRank", 1200));
			Assert.Equal(4, Call(result, "GetRank", 10));
			Assert.Equal(5, Call(result, "GetRank", -1));

			var big = new GameObject("rank_big").AddComponent<UISprite>();
			typeof(QuestResultDialogController).GetField("mRank_big", Any).SetValue(result, big.gameObject);
			typeof(QuestResultDialogController).GetField("mTotalResult", Any).SetValue(result, 9500);
			Call(result, "AppearPlayRank");
			// A total of 9500 first meets 9000, rank 2, which shows as the B sprite.
			Assert.Equal("rank_big_B", big.spriteName);
		}

		[Fact]
		public void ResultCountsTheGrantedCoinsUpOverASecond()
		{
			QuestResultDialogController result = Result(0, 0, 0, 0, 0);
			// These two objects must exist in the scene before UpdateCoin runs.
			new GameObject("LoaderSetting").AddComponent<LoaderSetting>();
			new GameObject("AudioManager2").AddComponent<AudioManager2>();
			var label = new GameObject("num_coin").AddComponent<UILabel>();
			typeof(QuestResultDialogController).GetField("mGetCoinLabel", Any).SetValue(result, label);
			typeof(QuestResultDialogController).GetField("mGetCoin", Any).SetValue(result, 500);

			Call(result, "UpdateCoin");
			Assert.Equal("0", label.text);
			for (int frame = 1; frame < 15; frame++)
			{
				Call(result, "UpdateCoin");
			}
			int half = int.Parse(label.text);
			// Each call is one step: the first call shows 0, after 15 calls the count is between
			// 200 and 300, and by 40 calls it has stopped at the full 500.
			Assert.InRange(half, 200, 300);
			for (int frame = 15; frame < 40; frame++)
			{
				Call(result, "UpdateCoin");
			}
			Assert.Equal("500", label.text);
		}
	}
}

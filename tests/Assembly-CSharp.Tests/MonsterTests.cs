/*
 * Drives the monster screens end to end. Each test starts a server and opens the lobby through
 * Open, with Cards as the account setup. It then walks the UI with text commands. Finally it
 * checks both the text dump from Show and the account the server holds. The player field is filled
 * only when that setup callback runs, so tests read it after Open to check levels, money, locks
 * and removed cards.
 */
using System.Linq;
using System.Text.RegularExpressions;
using GameServer;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The monster screens from the program's start: a tutorial-done account holding a few cards, at the lobby.
	/// Cards (user inventory id: master): 1: 254 (rare 3, spirit), 2 and 3: 1 (rare 1, spirit), 4: 3 (rare 3, level 20 = its cap),
	/// 5: 6, 6: 2, 7: 8 (an item), 8: 7 (a training card). Lists show the newest first.
	/// </summary>
	public class MonsterTests
	{
		/// <summary>The account the test plays (the one taken over).</summary>
		GameServer.Account player;

		/// <summary>
		/// Runs as the setup callback before the lobby appears. Giving the cards in this order
		/// produces the inventory ids in the class summary, so reordering the array changes which
		/// card every Grid cell and CardById call refers to.
		/// </summary>
		void Cards(Server server, GameServer.Account a)
		{
			player = a;
			foreach (string mst in new[] { "254", "1", "1", "3", "6", "2", "8", "7" })
			{
				a.GiveCard(MonsterMasters.Of(server), mst);
			}
			// Only card 4 is put at its cap, which gives the limit break test one card it accepts
			// and others it refuses.
			player.CardById(4).level = 20;
			player.CardById(4).exp = 11400;
			// These coins and the two material stacks pay for strengthening and limit break. The
			// limit break test expects the stacks of 3 and 1 to fall to 2 and 0.
			player.money = 50000;
			player.limitbreakMaterials.Add(new MaterialCount { materialId = 1, num = 3 });
			player.limitbreakMaterials.Add(new MaterialCount { materialId = 2, num = 1 });
		}

		/// <summary>The lobby, the Monster menu (footer), then one of its screens past its first-visit tutorial.</summary>
		GameProcess Open(Server server, string menuButton, string footer = "footer_button_02")
		{
			GameProcess game = GameProcess.StartInLobby(server, a => Cards(server, a));
			game.Do("tap " + footer);
			game.Do("tap " + menuButton);
			// Taps through a first-visit tutorial while its window is in the dump. The cap of
			// eight taps ends the loop even if the window stays, and a screen without a tutorial
			// takes no tap.
			for (int i = 0; i < 8 && game.Show().Contains("TutorialWindow(Clone)/"); i++)
			{
				game.Do("tap");
			}
			return game;
		}

		/// <summary>The card labels of the shown list, in grid order.</summary>
		static string[] Labels(string screen)
		{
			// Matches dump lines such as Grid/0003/Card/Label, two spaces, then a quoted text. The
			// four digits keep only grid cells, and the group takes the text between the quotes,
			// which may be empty.
			return Regex.Matches(screen, @"Grid/\d{4}/Card/Label  ""([^""]*)""").Select(m => m.Groups[1].Value).ToArray();
		}

		[Fact]
		public void CardBoxListsTheCardsAndOpensADetail()
		{
			using (Server server = GameProcess.StartServer())
			using (GameProcess game = Open(server, "btn_cardbox"))
			{
				string box = game.Show();
				Assert.Contains("TopMenu/Label_up  \"8\"", box);
				// Only the seven character cards are listed, newest first: ids 8, 6, 5, 4, 3, 2, 1
				// give masters 7, 2, 6, 3, 1, 1, 254. The item (id 7, master 8) appears only under
				// tab_item.
				Assert.Equal(new[] { "chara_0007", "chara_0002", "chara_0006", "chara_0003", "chara_0001", "chara_0001", "chara_0254" },
					Regex.Matches(box, @"Card/card_base  \[(\w+)\]").Select(m => m.Groups[1].Value));
				game.Do("tap tab_item");
				Assert.Contains("Grid/0000/Card/card_base  [chara_0008]", game.Show());
				game.Do("tap tab_cher");

				// Cell 6 holds the oldest card, id 1 with master 254. Opening its detail clears
				// its new mark, and the favourite button locks it on the server.
				game.Do("hold Grid/0006/Card 1");
				string detail = game.Show();
				Assert.Contains("NormalCardDetail(Clone)/chara_name  \"カイ\"", detail);
				Assert.Contains("NormalCardDetail(Clone)/card_num  \"No.0254\"", detail);
				Assert.False(player.CardById(1).isNew);
				game.Do("tap favorites_btn");
				Assert.True(player.CardById(1).locked);

				game.Do("tap NormalCardDetail(Clone)/btn_back");
				game.Do("tap MonsterCardBox/TopMenu/btn_back");
				game.Do("tap MonsterMenu/btn_back");
				Assert.Contains("UI_layout_home/btn_quest", game.Show());
			}
		}

		[Fact]
		public void TeamComesBackAfterARestart()
		{
			using (Server server = GameProcess.StartServer())
			{
				string folder;
				using (GameProcess game = Open(server, "btn_hensei"))
				{
					// The folder is kept so that the second GameProcess reuses this run's local
					// data against the same server.
					folder = game.DataFolder;
					game.Do("tap HenseiMenu/leader");
					game.Do("tap Grid/0006/Card");
					game.Do("tap HenseiMenu/sub_01");
					game.Do("tap Grid/0003/Card");
					// Nine slots with the leader first; cell 6 is id 1, cell 3 is id 4, and 0
					// marks an empty slot.
					Assert.Equal(new[] { 1, 4, 0, 0, 0, 0, 0, 0, 0 }, player.Decks()[0].ids);
				}
				// This start has no setup callback, so the team can only come from what the server
				// and the folder kept.
				using (var game = new GameProcess(server, folder))
				{
					foreach (string command in new[] { "tap", "wait 3", "tap Title/Button", "wait 5", "tap footer_button_02", "tap btn_hensei" })
					{
						game.Do(command);
					}
					string team = game.Show();
					Assert.Contains("HenseiMenu/leader/card_base  [chara_0254]", team);
					Assert.Contains("HenseiMenu/sub_01/card_base  [chara_0003]", team);
					Assert.Contains("HenseiMenu/total_hp  \"2400\"", team);
				}
			}
		}

		[Fact]
		public void StrengtheningPreviewsAndFusesTwoMaterials()
		{
			using (Server server = GameProcess.StartServer())
			using (GameProcess game = Open(server, "btn_kyouka"))
			{
				game.Do("tap Grid/0005/Card");
				// With only a base chosen the OK button is off, and Do reports a tap on a
				// switched-off control instead of acting on it.
				Assert.Contains("btn_ok  [btn_ok] (off)", game.Show());
				Assert.Contains("is switched off", game.Do("tap StrengtheningSelectWindow(Clone)/btn_ok"));

				// Two rare 1 cards of the base's element at level 1: (50 + 50) x 1.2 each, 240 in all: level 3 of rare 3; 100 coins each.
				game.Do("tap Grid/0004/Card");
				game.Do("tap Grid/0005/Card");
				string list = game.Show();
				Assert.Contains("level_number  \"1→3\"", list);
				Assert.Contains("coin_number  \"200\"", list);
				game.Do("tap StrengtheningSelectWindow(Clone)/btn_ok");
				string execution = game.Show();
				Assert.Contains("chara_status_base/Label_level_dst  \"3\"", execution);
				Assert.Contains("chara_status_material/coin_num  \"200\"", execution);

				int money = player.money;
				game.Do("tap synthetic_btn");
				// The drama, then the result's gauge runs up to the new level.
				game.Do("wait 12");
				Assert.Equal(3, player.CardById(1).level);
				Assert.Equal(240, player.CardById(1).exp);
				Assert.Equal(money - 200, player.money);
				Assert.Null(player.CardById(2));
				Assert.Null(player.CardById(3));
				// The colour codes mark the new level in red, against the cap of 20 of a rare 3
				// card.
				Assert.Contains("StrengtheningResult(Clone)/level_number  \"[ffffff]1/20→[ff0000]3[ffffff]/20\"", game.Show());
			}
		}

		[Fact]
		public void LimitBreakOnlyAtTheLevelCap()
		{
			using (Server server = GameProcess.StartServer())
			using (GameProcess game = Open(server, "btn_shinka"))
			{
				game.Do("tap Grid/0005/Card");
				string below = game.Show();
				// The card in cell 5 is below its level cap, so the start button is off and the
				// notice refuses the limit break.
				Assert.Contains("evolution_start_btn  [btn_start] (off)", below);
				Assert.Contains("attention_blank_1  \"レベルが最大ではありません。\"", below);
				game.Do("tap UI_layout_evolution_selection(Clone)/btn_back");

				int money = player.money;
				// Cell 2 here is card 4, set to level 20 in Cards, so the next cap shows 30 and
				// the start is allowed.
				game.Do("tap Grid/0002/Card");
				string atCap = game.Show();
				Assert.Contains("chara_status_evolution/level_next_number  \"30\"", atCap);
				Assert.Contains("attention_blank_1  \"限界突破できます。\"", atCap);
				game.Do("tap evolution_start_btn");
				game.Do("tap yes");
				game.Do("wait 6");
				Assert.Equal(1, player.CardById(4).limitbreakCount);
				Assert.Equal(0, player.CardById(1).limitbreakCount);
				// One limit break costs 3000 coins plus one of each material.
				Assert.Equal(money - 3000, player.money);
				Assert.Equal(new[] { 2, 0 }, player.limitbreakMaterials.Select(c => c.num));
				Assert.Contains("LimitBreakResult(Clone)/level_number  \"[ffffff]20/20→20/[ff0000]30\"", game.Show());
			}
		}

		[Fact]
		public void SaleAddsThePriceAndKeepsALockedCard()
		{
			using (Server server = GameProcess.StartServer())
			using (GameProcess game = Open(server, "btn_sale"))
			{
				// Locking cell 0 through its detail switches that cell off in the sale list; the
				// final check on card 6 shows that this cell holds card 6.
				game.Do("hold Grid/0000/Card 1");
				game.Do("tap favorites_btn");
				game.Do("tap NormalCardDetail(Clone)/btn_back");
				Assert.Contains("Grid/0000/Card  (off)", game.Show());
				Assert.Contains("is switched off", game.Do("tap Grid/0000/Card"));

				int money = player.money;
				game.Do("tap Grid/0003/Card");
				game.Do("tap Grid/0004/Card");
				// Cells 3 and 4 hold cards 2 and 3, which the sale removes. Their prices add up to
				// 220, and that same 220 is added to money.
				Assert.Contains("sale_number  \"220\"", game.Show());
				game.Do("tap btn_sale");
				game.Do("tap btn_right");
				Assert.Equal(money + 220, player.money);
				Assert.Null(player.CardById(2));
				Assert.Null(player.CardById(3));
				Assert.True(player.CardById(6).locked);
			}
		}

		[Fact]
		public void LibrarySortsAndFilters()
		{
			using (Server server = GameProcess.StartServer())
			using (GameProcess game = Open(server, "btn_zukan", "footer_button_07"))
			{
				string library = game.Show();
				// The library lists masters by number, not owned cards, and cell 3 (master 4) is
				// switched off.
				Assert.Equal(new[] { "1", "2", "3", "4", "5", "6", "254" }, Labels(library));
				Assert.Contains("Grid/0003/Card  (off)", library);

				game.Do("tap UI_btn_01");
				game.Do("tap 05 Rare");
				Assert.Equal(new[] { "5", "4", "3", "6", "254", "2", "1" }, Labels(game.Show()));

				game.Do("tap UI_btn_02");
				game.Do("tap 00 SpiritType");
				game.Do("tap 02 BodyType");
				game.Do("tap ok_btn");
				Assert.Equal(new[] { "5", "2" }, Labels(game.Show()));
			}
		}
	}
}

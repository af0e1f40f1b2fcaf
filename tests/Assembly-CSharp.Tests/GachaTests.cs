using System;
using System.Linq;
using GameServer;
using Xunit;

namespace Tests
{
	public class GachaTests
	{
		static string NameOf(GameProcess game, Card card)
		{
			return (string)MonsterMasters.Of(game.Server).Monster(card.mstId)["name"];
		}

		/// <summary>The gacha top at its friend-point page (the second page; the first is paid with stones).</summary>
		static void OpenFriendPage(GameProcess game)
		{
			game.Do("tap footer_button_05");
			game.Do("wait 3");
			game.Do("tap btn_right");
		}

		[Fact]
		public void SingleDrawSpendsPointsAndShowsTheCardNowInTheCardBox()
		{
			GameServer.Account account = null;
			using (var game = GameProcess.StartInLobby(setup: a => { account = a; a.friendPoint = 1000; }))
			{
				int owned = account.cards.Count;
				OpenFriendPage(game);
				game.Do("tap friend_once_button");
				Assert.Contains("200ポイントで1回引きます。（消費 200 / 所持 1000）", game.Show());
				game.Do("tap yes");
				game.Do("wait 5");

				Assert.Equal(800, account.friendPoint);
				Assert.Equal(owned + 1, account.cards.Count);
				Assert.Contains("GetCard_Normal/words_base/text_name  \"" + NameOf(game, account.cards.Last()) + "\"", game.Show());
				Assert.DoesNotContain("[Exception]", game.Log);
			}
		}

		[Fact]
		public void DrawWithTooFewPointsIsRefused()
		{
			GameServer.Account account = null;
			using (var game = GameProcess.StartInLobby(setup: a => { account = a; a.friendPoint = 199; }))
			{
				int owned = account.cards.Count;
				OpenFriendPage(game);
				game.Do("tap friend_once_button");

				Assert.Contains("フレンドポイントが足りません。", game.Show());
				Assert.Equal(199, account.friendPoint);
				Assert.Equal(owned, account.cards.Count);
			}
		}

		/// <summary>Runs a test on a server of its own whose gacha gives only rarity 4 (one monster), as long as the test runs.</summary>
		static void WithOnlyRarity4(int gachaId, Action<Server> test)
		{
			GachaApi.Gacha gacha = GachaApi.Gachas.Single(g => g.gachaId == gachaId);
			int minRare = gacha.minRare, maxRare = gacha.maxRare;
			gacha.minRare = gacha.maxRare = 4;
			Server server = GameProcess.StartServer();
			try
			{
				test(server);
			}
			finally
			{
				gacha.minRare = minRare;
				gacha.maxRare = maxRare;
				server.Dispose();
			}
		}

		[Fact]
		public void ADuplicateDrawIsCombinedIntoTheCardOwned()
		{
			// Only rarity 4 (one monster) comes out of the single friend draw, and the account already owns that monster.
			WithOnlyRarity4(3, server =>
			{
				GameServer.Account account = null;
				Card owned = null;
				using (var game = GameProcess.StartInLobby(server, a =>
				{
					account = a;
					a.friendPoint = 200;
					a.money = 100000;
					owned = a.GiveCard(MonsterMasters.Of(server), "4");
				}))
				{
					OpenFriendPage(game);
					game.Do("tap friend_once_button");
					game.Do("tap yes");
					game.Do("wait 5");
					game.Do("tap btn_ok");
					game.Do("wait 5");

					// The drawn copy went into the one owned: a single card of that monster is left, with experience.
					Assert.Single(account.cards.Where(c => c.mstId == "4"));
					Assert.Contains(owned, account.cards);
					Assert.True(owned.exp > 0);
					Assert.DoesNotContain("[Exception]", game.Log);
				}
			});
		}

		[Fact]
		public void MultiDrawListsItsCardsCombinesTheDuplicatesAndOkReturnsToTheGacha()
		{
			// Only rarity 4 (one monster) comes out of the friend multi draw: 600 points buy three of it.
			WithOnlyRarity4(4, server =>
			{
				GameServer.Account account = null;
				using (var game = GameProcess.StartInLobby(server, a => { account = a; a.friendPoint = 600; a.money = 100000; }))
				{
					OpenFriendPage(game);
					game.Do("tap friend_10_button");
					game.Do("tap yes");
					// The first copy is new: its close-up comes before the list.
					game.WaitFor("GetCard_Normal/btn_ok");
					game.Do("tap btn_ok");
					string list = game.WaitFor("gacha_result_list(Clone)/btn_ok");
					for (int i = 0; i < 3; i++)
					{
						Assert.Contains("gacha_result_list(Clone)/scroll_view/grid/card_0" + i + "/card_base  [chara_0004]", list);
					}
					Assert.DoesNotContain("grid/card_03", list);
					Assert.Equal(0, account.friendPoint);

					// OK combines the two later copies into the first; on the combine's result a first OK skips its count-up, the second goes back to the gacha.
					game.Do("tap btn_ok");
					Assert.Contains("UI_layout_strengthening_card(Clone)/name  \"" + NameOf(game, account.cards[0]) + "\"", game.WaitFor("/ok_btn"));
					game.Do("tap ok_btn");
					game.Do("tap ok_btn");
					Assert.Contains("Lobby_Gasha/gacha_top/page/tab_friend/friend_10_button", game.WaitFor("Lobby_Gasha/gacha_top"));
					Card kept = account.cards.Single(c => c.mstId == "4");
					Assert.True(kept.exp > 0);
					Assert.DoesNotContain("[Exception]", game.Log);
				}
			});
		}

		static Gachasetting Setting(string priceType, int price, int dischargeNumber)
		{
			return new Gachasetting { gachaId = 1, PriceType = priceType, Price = price, cost = price, dischargeNumber = dischargeNumber };
		}

		static bool Blocked(Gachasetting setting, int friendPoint, int totalPaidPoint)
		{
			ParameterUserProfile.OwnerProfile = new UserProfile { friendPoint = friendPoint, totalPaidPoint = totalPaidPoint };
			return GachaTopItem.isEnough(setting);
		}

		[Fact]
		public void DrawButtonsCheckPointsAndStones()
		{
			// A single point draw needs its price; a multi draw needs two draws' worth.
			Assert.True(Blocked(Setting("Point", 200, 1), 199, 0));
			Assert.False(Blocked(Setting("Point", 200, 1), 200, 0));
			Assert.True(Blocked(Setting("Point", 2000, 10), 399, 0));
			Assert.False(Blocked(Setting("Point", 2000, 10), 400, 0));
			// A per-draw price of zero blocks, as does a type the buttons don't know.
			Assert.True(Blocked(Setting("Point", 5, 10), 1000, 0));
			Assert.True(Blocked(Setting("Point", 200, 0), 1000, 0));
			Assert.True(Blocked(Setting("Ticket", 1, 1), 1000, 1000));
			// Stones: the whole price against free and paid stones together.
			Assert.True(Blocked(Setting("Stone", 5, 1), 0, 4));
			Assert.False(Blocked(Setting("Stone", 5, 1), 0, 5));
		}

		[Fact]
		public void DrawDialogFollowsTheGachaId()
		{
			// Gacha 4 (friend points, 10 draws at 200): 1000 points cover 5 of them. Gacha 1 (stones, 5): 3 stones send to the shop.
			using (var game = GameProcess.StartInLobby(setup: a => { a.friendPoint = 1000; a.paidPoint = 3; a.freePoint = 0; }))
			{
				OpenFriendPage(game);
				Assert.Contains("friend_10_button/Label  \"1000ポイントで5回\"", game.Show());
				game.Do("tap friend_10_button");
				Assert.Contains("5回分 1000ポイントで引きます。（1回 200 / 所持 1000）", game.Show());
				game.Do("tap no");

				game.Do("tap btn_left");
				game.Do("tap pay_button");
				Assert.Contains("ジェムが足りません。ショップでジェムを購入しますか？", game.Show());
			}
		}
	}
}

/*
 * Covers the shop, the present box and stamina recovery from the lobby. Each test sets the
 * account's points in the setup callback and keeps the account so it can compare the server's
 * state with the shown screen. Money-side checks use paid and free points, the inventory size, the
 * payments list, friend points and stamina.
 */
using GameServer;
using Xunit;

namespace Tests
{
	public class ShopTests
	{
		[Fact]
		public void BuyingAShopItemSpendsItsPrice()
		{
			GameServer.Account account = null;
			using (var game = GameProcess.StartInLobby(setup: a => { account = a; a.paidPoint = 20; a.freePoint = 0; }))
			{
				// The size before buying is read first, because the test checks a gain of 5 and
				// not an absolute value.
				int slots = account.maxInventory;
				game.Do("tap footer_button_04");
				game.Do("wait 3");
				game.Do("tap btn_item");
				game.Do("wait 3");
				Assert.Contains("Label_point1  \"所持ジェム 20個\"", game.Show());
				game.Do("tap item_0000/btn_Buy");
				Assert.Contains("カードボックス拡張を10で購入しますか？", game.Show());
				game.Do("tap yes");
				game.Do("wait 3");

				// The item costs 10 of the 20 paid points, and the shown balance follows the
				// server's new 10.
				Assert.Equal(10, account.paidPoint);
				Assert.Equal(slots + 5, account.maxInventory);
				string screen = game.Show();
				Assert.Contains("カードボックス拡張を購入しました。", screen);
				Assert.Contains("Label_point1  \"所持ジェム 10個\"", screen);
			}
		}

		[Fact]
		public void ARefusedBuyStillLowersThePointsShown()
		{
			// The server refuses (not enough stones), yet the list lowers its shown balance by the price.
			GameServer.Account account = null;
			using (var game = GameProcess.StartInLobby(setup: a => { account = a; a.paidPoint = 7; a.freePoint = 0; }))
			{
				game.Do("tap footer_button_04");
				game.Do("wait 3");
				game.Do("tap btn_item");
				game.Do("wait 3");
				game.Do("tap item_0000/btn_Buy");
				game.Do("tap yes");
				game.Do("wait 3");

				Assert.Equal(7, account.paidPoint);
				string screen = game.Show();
				Assert.Contains("ポイントが足りません。", screen);
				// The shown balance is 7 minus the price of 10, so it reads -3 while the server
				// still holds 7.
				Assert.Contains("Label_point1  \"所持ジェム -3個\"", screen);
			}
		}

		[Fact]
		public void PurchaseListsProductsAsksTheAgeAndEndsUnpaid()
		{
			GameServer.Account account = null;
			using (var game = GameProcess.StartInLobby(setup: a => { account = a; a.paidPoint = 20; a.freePoint = 0; }))
			{
				game.Do("tap footer_button_04");
				game.Do("wait 3");
				game.Do("tap btn_purchase");
				game.Do("wait 3");
				Assert.Contains("popup_btn_20over/Label  \"20歳以上\"", game.Show());
				game.Do("tap popup_btn_20over");
				game.Do("wait 3");
				Assert.Contains("item_0001/Label_price  \"￥120\"", game.Show());
				game.Do("tap item_0001/btn_Buy");
				game.Do("wait 1");

				Assert.Contains("購入は完了しませんでした。お支払いはありません。", game.Show());
				// The buy ends without payment, so the points stay at 20 and no payment is
				// recorded.
				Assert.Equal(20, account.paidPoint);
				Assert.Empty(account.payments);
			}
		}

		[Fact]
		public void PurchaseHistoryWithoutPurchasesSaysSoAndTheLawPagesOpenTheirUrl()
		{
			// No paid purchase here: the billing stand-in's test call lives in the Player's process.
			using (var game = GameProcess.StartInLobby())
			{
				game.Do("tap footer_button_04");
				game.Do("wait 3");
				game.Do("tap pay_row");
				Assert.Contains("shop_webview(Clone)/area  web=http://127.0.0.1/law.html", game.Show());
				game.Do("tap btn_close_down");
				game.Do("tap btn_purchase");
				game.Do("wait 3");
				game.Do("tap popup_btn_20over");
				game.Do("wait 3");
				game.Do("tap btn_history");
				game.Do("wait 3");
				string screen = game.Show();
				Assert.Contains("購入履歴はありません。", screen);
				Assert.DoesNotContain("item_0001", screen);
				game.Do("tap submit");
				game.Do("back");
				game.Do("wait 3");
				game.Do("tap btn_law");
				game.Do("wait 3");
				Assert.Contains("PurchaseLaw/purchase_law/area  web=http://127.0.0.1/law.html?time=", game.Show());
			}
		}

		[Fact]
		public void TakingAPresentMovesItIntoTheAccountAndOffTheList()
		{
			GameServer.Account account = null;
			using (var game = GameProcess.StartInLobby(setup: a =>
			{
				account = a;
				// The list is cleared first, so the box holds exactly these two presents: 300
				// friend points and a card.
				a.presents.Clear();
				PresentApi.Give(a, PresentApi.FriendPoint, 0, 300);
				PresentApi.Give(a, PresentApi.Card, 3, 1);
			}))
			{
				int points = account.friendPoint;
				game.Do("tap btn_giftbox");
				game.Do("wait 3");
				Assert.Contains("item_0000/Label_name  \"フレンドポイント\"", game.Show());
				game.Do("tap item_0000/btn_receive");
				game.Do("wait 3");

				Assert.Equal(points + 300, account.friendPoint);
				Assert.Single(account.presents);
				string screen = game.Show();
				Assert.DoesNotContain("フレンドポイント", screen);
				// After the friend points are taken, one present of the 50-slot box remains.
				Assert.Contains("Label_num  \"1/50\"", screen);

				// Reopened with more presents than rows built before, the box clones its kept template row.
				PresentApi.Give(account, PresentApi.Card, 4, 1);
				PresentApi.Give(account, PresentApi.Card, 5, 1);
				game.Do("back");
				game.Do("tap btn_giftbox");
				game.Do("wait 3");
				screen = game.Show();
				// Two more presents bring the count to 3, and a third row, item_0002, is built for
				// them.
				Assert.Contains("Label_num  \"3/50\"", screen);
				Assert.Contains("item_0002/Label_name", screen);
			}
		}

		[Fact]
		public void RecoveringStaminaWithAStoneFillsIt()
		{
			GameServer.Account account = null;
			using (var game = GameProcess.StartInLobby(setup: a => { account = a; a.stamina = 3; a.paidPoint = 1; a.freePoint = 0; }))
			{
				game.Do("tap btn_recover");
				game.Do("tap yes");
				game.Do("wait 3");

				// One paid point is spent and stamina goes from 3 to the maximum; the header check
				// shows that maximum is 20 here.
				Assert.Equal(account.maxStamina, account.stamina);
				Assert.Equal(0, account.paidPoint);
				string screen = game.Show();
				Assert.Contains("スタミナを回復しました。", screen);
				// The header shows the stamina the server now holds.
				Assert.Contains("header/lp_num_text  \"20 / 20\"", screen);
			}
		}
	}
}

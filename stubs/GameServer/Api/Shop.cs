// Stand-in for the game's server: the shops (item shop paid with stones, exchange paid with trade points) and buying from them, and the premium stone products with the account's payment history. The receipt check of a store purchase (PaymentApple/PaymentGoogle) is not here: the store stand-in never pays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class Account
	{
		/// <summary>Points of the exchange shop ("rare" points, costType 2).</summary>
		public int tradePoint;
		/// <summary>The shop product ids bought, one entry per purchase.</summary>
		public List<string> shopBought = new List<string>();
		/// <summary>Premium stone purchases the server has accepted.</summary>
		public List<Payment> payments = new List<Payment>();
	}

	public sealed class Payment
	{
		public string product_id;
		public string name;
		public int price;
		public string imageName;
		/// <summary>UTC, "yyyy-MM-dd HH:mm:ss".</summary>
		public string createDate;
	}

	public static class ShopApi
	{
		public const int MaxItem = 271001;
		public const int MaxInventory = 271002;
		public const int CostShort = 271011;
		public const int LimitBuyItem = 271012;
		public const int PaymentHistoryNotFound = 233001;

		/// <summary>The card box can grow to this size.</summary>
		public const int InventoryCap = 300;

		public sealed class Product
		{
			public string shopId;
			public string id;
			public string name;
			public string comment;
			public int price;
			/// <summary>1 stones, 2 trade points.</summary>
			public int costType;
			public int layoutType;
			/// <summary>How often an account may buy it; 0: no limit.</summary>
			public int limit;
			/// <summary>What it gives: more card box slots, a full stamina, or a card.</summary>
			public int addInventory;
			public bool recoverStamina;
			public int cardId;
		}

		public static readonly Product[] Products =
		{
			new Product { shopId = "1", id = "101", name = "カードボックス拡張", comment = "カードボックスが5枠増えます", price = 10, costType = 1, layoutType = 1, addInventory = 5 },
			new Product { shopId = "1", id = "102", name = "スタミナドリンク", comment = "スタミナが全回復します", price = 5, costType = 1, layoutType = 1, recoverStamina = true },
			new Product { shopId = "2", id = "201", name = "交換カード", comment = "1回だけ交換できます", price = 100, costType = 2, layoutType = 2, limit = 1, cardId = 1 },
		};

		[Api("GetShopProductList")]
		static Reply GetShopProductList(Request r)
		{
			string shopId = r.Str("shop_id");
			return Reply.Ok(Products.Where(p => p.shopId == shopId).Select(p => new Dictionary<string, object> {
				{ "id", p.id }, { "name", p.name }, { "comment", p.comment }, { "price", p.price },
				{ "costType", p.costType }, { "layoutType", p.layoutType },
			}).ToArray());
		}

		[Api("BuyShopItem")]
		static Reply BuyShopItem(Request r)
		{
			Account a = r.Account;
			Product p = Products.FirstOrDefault(c => c.id == r.Str("shop_product_id"));
			if (p == null)
			{
				return Reply.Error(500);
			}
			var result = new Dictionary<string, object> { { "name", p.name } };
			if (p.limit > 0 && a.shopBought.Count(c => c == p.id) >= p.limit)
			{
				return Reply.Status(LimitBuyItem, result);
			}
			if (p.addInventory > 0 && a.maxInventory >= InventoryCap)
			{
				return Reply.Status(MaxItem, result);
			}
			if (p.cardId > 0 && a.cards.Count >= a.maxInventory)
			{
				return Reply.Status(MaxInventory, result);
			}
			int balance = p.costType == 1 ? a.paidPoint + a.freePoint : a.tradePoint;
			if (balance < p.price)
			{
				return Reply.Status(CostShort, result);
			}

			if (p.costType == 1)
			{
				int free = Math.Min(a.freePoint, p.price);
				a.freePoint -= free;
				a.paidPoint -= p.price - free;
			}
			else
			{
				a.tradePoint -= p.price;
			}
			a.maxInventory = Math.Min(InventoryCap, a.maxInventory + p.addInventory);
			if (p.recoverStamina)
			{
				a.stamina = Math.Max(a.stamina, a.maxStamina);
			}
			if (p.cardId > 0)
			{
				a.GiveCard(MonsterMasters.Of(r.Server), p.cardId.ToString());
			}
			a.shopBought.Add(p.id);
			return Reply.Ok(result);
		}

		/// <summary>Premium stone products: the store's product id, the yen price and the stones given.</summary>
		public static readonly object[][] PaymentProducts =
		{
			new object[] { "stone_001", 1, "ジェム1個", "ジェムが1個買えます", 120, "jem_01" },
			new object[] { "stone_006", 2, "ジェム6個", "ジェムが6個買えます", 600, "jem_02" },
			new object[] { "stone_012", 3, "ジェム12個", "ジェムが12個買えます", 1200, "jem_03" },
		};

		[Api("GetPaymentProductList")]
		static Reply GetPaymentProductList(Request r)
		{
			return Reply.Ok(new Dictionary<string, object> {
				{ "productList", PaymentProducts.Select(p => new Dictionary<string, object> {
					{ "product_id", p[0] }, { "id", p[1] }, { "name", p[2] }, { "comment", p[3] },
					{ "price", p[4] }, { "image_name", p[5] },
				}).ToArray() },
				{ "exDataList", new object[0] },
				{ "periodPaymentPrice", MonthTotal(r.Account) },
			});
		}

		[Api("GetPaymentHistoryList")]
		static Reply GetPaymentHistoryList(Request r)
		{
			if (r.Account.payments.Count == 0)
			{
				return Reply.Status(PaymentHistoryNotFound);
			}
			return Reply.Ok(r.Account.payments.AsEnumerable().Reverse().Select(p => new Dictionary<string, object> {
				{ "createDate", new Dictionary<string, object> { { "date", p.createDate }, { "timezone_type", 3 }, { "timezone", "UTC" } } },
				{ "name", p.name }, { "price", p.price }, { "imageName", p.imageName },
			}).ToArray());
		}

		/// <summary>What the account has paid in the current month (JST), in yen.</summary>
		public static int MonthTotal(Account a)
		{
			DateTime now = DateTime.UtcNow.AddHours(9);
			return a.payments.Where(p => {
				DateTime d = DateTime.Parse(p.createDate).AddHours(9);
				return d.Year == now.Year && d.Month == now.Month;
			}).Sum(p => p.price);
		}
	}
}

// Stand-in for the game's server: the gacha list and the draw (GachaMain). A draw checks the card box and the price (friend points or stones), takes the price, picks each card from the gacha's table with the server's own random, weighted by rarity, and adds the cards to the account.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
	public static class GachaApi
	{
		public const int NotEnoughPoint = 241001;
		public const int NotEnoughStone = 241002;
		public const int OverInventory = 241003;
		public const int OutOfTerm = 241004;

		static readonly Random s_Random = new Random();

		/// <summary>
		/// One draw on offer. Its table is the library's monsters of the master whose rarity lies in
		/// minRare..maxRare; rarer ones come up less often.
		/// </summary>
		public sealed class Gacha
		{
			public int gachaId;
			public int groupId;
			public string PriceType;
			public int Price;
			public int cost;
			public int dischargeNumber;
			public int minRare;
			public int maxRare;
		}

		/// <summary>
		/// Group 0 is paid with stones, group 1 with friend points; id 5 is the tutorial's single
		/// draw, free and without the rarest cards (the gacha top shows the lowest id of a kind).
		/// </summary>
		public static readonly Gacha[] Gachas =
		{
			new Gacha { gachaId = 1, groupId = 0, PriceType = "Stone", Price = 5, cost = 5, dischargeNumber = 1, minRare = 3, maxRare = 6 },
			new Gacha { gachaId = 2, groupId = 0, PriceType = "Stone", Price = 50, cost = 50, dischargeNumber = 11, minRare = 3, maxRare = 6 },
			new Gacha { gachaId = 3, groupId = 1, PriceType = "Point", Price = 200, cost = 200, dischargeNumber = 1, minRare = 1, maxRare = 3 },
			new Gacha { gachaId = 4, groupId = 1, PriceType = "Point", Price = 2000, cost = 200, dischargeNumber = 10, minRare = 1, maxRare = 3 },
			new Gacha { gachaId = 5, groupId = 0, PriceType = "Stone", Price = 0, cost = 0, dischargeNumber = 1, minRare = 3, maxRare = 4 },
		};

		[Api("GetGachaList")]
		static Reply GetGachaList(Request r)
		{
			return Reply.Ok(Gachas.Select(g => new Dictionary<string, object> {
				{ "gachaId", g.gachaId }, { "groupId", g.groupId }, { "PriceType", g.PriceType },
				{ "Price", g.Price }, { "cost", g.cost }, { "dischargeNumber", g.dischargeNumber },
			}).ToArray());
		}

		[Api("GachaMain")]
		static Reply GachaMain(Request r)
		{
			Account a = r.Account;
			Gacha gacha = Gachas.FirstOrDefault(g => g.gachaId == r.Int("gacha_id"));
			if (gacha == null)
			{
				return Reply.Status(OutOfTerm);
			}
			int count = gacha.dischargeNumber;
			int price = gacha.Price;
			if (gacha.PriceType == "Point")
			{
				// Friend points buy as many of the pack's cards as they cover.
				int each = gacha.Price / Math.Max(1, gacha.dischargeNumber);
				count = Math.Min(gacha.dischargeNumber, each > 0 ? a.friendPoint / each : 0);
				price = count * each;
				if (count == 0)
				{
					return Reply.Status(NotEnoughPoint);
				}
			}
			else if (a.paidPoint + a.freePoint < price)
			{
				return Reply.Status(NotEnoughStone);
			}
			if (a.cards.Count >= a.maxInventory)
			{
				return Reply.Status(OverInventory);
			}
			List<KeyValuePair<int, int>> table = Table(r.Server, gacha);
			if (table.Count == 0)
			{
				return Reply.Status(OutOfTerm);
			}

			if (gacha.PriceType == "Point")
			{
				a.friendPoint -= price;
			}
			else
			{
				// Free stones go first.
				int free = Math.Min(a.freePoint, price);
				a.freePoint -= free;
				a.paidPoint -= price - free;
			}
			var drawn = new List<Dictionary<string, object>>();
			for (int i = 0; i < count; i++)
			{
				int inventoryId = Pick(table);
				bool isNew = !a.cards.Any(c => c.inventoryId == inventoryId);
				a.GiveCard(MonsterMasters.Of(r.Server), inventoryId.ToString());
				drawn.Add(new Dictionary<string, object> { { "inventoryId", inventoryId }, { "newFlag", isNew } });
			}
			return Reply.Ok(new Dictionary<string, object> { { "gachaResult", drawn } });
		}

		/// <summary>The gacha's table: (monster id, weight), from the monster master.</summary>
		static List<KeyValuePair<int, int>> Table(Server server, Gacha gacha)
		{
			var table = new List<KeyValuePair<int, int>>();
			foreach (KeyValuePair<string, JsonData> row in MonsterMasters.Of(server).Table("Json/LoadJsons_MstMonster.txt"))
			{
				int rare = MonsterMasters.Int(row.Value, "chara_rare");
				// Only the library's characters are drawn (book 0: material cards and story-only characters).
				if (rare < gacha.minRare || rare > gacha.maxRare || MonsterMasters.Str(row.Value, "chara_book_id") == "0" || !int.TryParse(row.Key, out int id))
				{
					continue;
				}
				table.Add(new KeyValuePair<int, int>(id, 1 << Math.Max(0, 7 - rare)));
			}
			return table;
		}

		static int Pick(List<KeyValuePair<int, int>> table)
		{
			int roll = s_Random.Next(table.Sum(e => e.Value));
			foreach (KeyValuePair<int, int> e in table)
			{
				if ((roll -= e.Value) < 0)
				{
					return e.Key;
				}
			}
			return table[table.Count - 1].Key;
		}
	}
}

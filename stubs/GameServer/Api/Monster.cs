// Stand-in for the game's server: the player's cards, teams, library and limit break materials, and the calls that change them (strengthening, limit break, sale, lock, "new" flag).
// The rules are the game's own (section R of the jobs map): they read the same masters as the game (Json/LoadJsons_*.txt under StreamingAssets);
// what only the server knows (what each limit break costs, the list of limit break materials) is in StreamingAssets/Server/LoadJsons_Limitbreak*.txt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;

namespace GameServer
{
	/// <summary>One card the player holds.</summary>
	public class Card
	{
		public int userInventoryId;
		/// <summary>The card's master id (MstMonster index) as a number.</summary>
		public int inventoryId;
		public string mstId;
		public int level = 1;
		/// <summary>Total experience.</summary>
		public int exp;
		public int limitbreakCount;
		public bool locked;
		public bool isNew = true;
		public string skillId;
		public int skillLevel = 1;
	}

	/// <summary>One team: nine user inventory ids, leader first (0 = empty slot).</summary>
	public class Deck
	{
		public int deckId;
		public List<int> ids = new List<int>();
	}

	/// <summary>How many of one limit break material the player holds.</summary>
	public class MaterialCount
	{
		public int materialId;
		public int num;
	}

	public partial class Account
	{
		public int money;
		public int mainDeckId = 1;
		public List<Card> cards = new List<Card>();
		public int nextUserInventoryId = 1;
		public List<Deck> decks = new List<Deck>();
		/// <summary>Book ids (chara_book_id) of every card the player has ever held.</summary>
		public List<string> library = new List<string>();
		public List<MaterialCount> limitbreakMaterials = new List<MaterialCount>();

		/// <summary>
		/// Gives the player a new card of master mstId at level 1 (for the calls that hand out cards:
		/// gacha, rewards, presents) and records it in the library.
		/// </summary>
		public Card GiveCard(MonsterMasters m, string mstId)
		{
			JsonData mst = m.Monster(mstId);
			var card = new Card
			{
				userInventoryId = nextUserInventoryId++,
				inventoryId = int.Parse(mstId),
				mstId = mstId,
				skillId = mst != null ? (string)mst["chara_sp_s_id"] : null,
			};
			cards.Add(card);
			string book = mst != null ? (string)mst["chara_book_id"] : null;
			if (book != null && book != "0" && !library.Contains(book))
			{
				library.Add(book);
			}
			return card;
		}

		/// <summary>The player's teams; a new player gets DeckCount empty teams, the first one main.</summary>
		public List<Deck> Decks()
		{
			while (decks.Count < MonsterApi.DeckCount)
			{
				decks.Add(new Deck { deckId = decks.Count + 1, ids = Enumerable.Repeat(0, MonsterApi.TeamSize).ToList() });
			}
			return decks;
		}

		public Card CardById(int userInventoryId)
		{
			return cards.FirstOrDefault(c => c.userInventoryId == userInventoryId);
		}

		public bool InDeck(int userInventoryId)
		{
			return Decks().Any(d => d.ids.Contains(userInventoryId));
		}
	}

	/// <summary>
	/// The masters the card rules read, loaded from the game's StreamingAssets (rows keyed by index).
	/// </summary>
	public sealed class MonsterMasters
	{
		static readonly Dictionary<string, MonsterMasters> s_Cache = new Dictionary<string, MonsterMasters>();

		readonly string m_Folder;
		readonly Dictionary<string, Dictionary<string, JsonData>> m_Tables = new Dictionary<string, Dictionary<string, JsonData>>();

		MonsterMasters(string folder)
		{
			m_Folder = folder;
		}

		public static MonsterMasters Of(Server server)
		{
			string folder = server.StreamingAssets ?? "";
			lock (s_Cache)
			{
				if (!s_Cache.TryGetValue(folder, out MonsterMasters m))
				{
					m = new MonsterMasters(folder);
					s_Cache.Add(folder, m);
				}
				return m;
			}
		}

		/// <summary>A table's rows by index (by position when a row has none; the first of a key wins).</summary>
		public Dictionary<string, JsonData> Table(string file)
		{
			lock (m_Tables)
			{
				if (!m_Tables.TryGetValue(file, out Dictionary<string, JsonData> rows))
				{
					rows = new Dictionary<string, JsonData>();
					string path = Path.Combine(m_Folder, file);
					if (File.Exists(path))
					{
						JsonData all = JsonMapper.ToObject(File.ReadAllText(path));
						for (int i = 0; i < all.Count; i++)
						{
							string key = all[i].ContainsKey("index") ? all[i]["index"].ToString() : i.ToString();
							if (!rows.ContainsKey(key))
							{
								rows.Add(key, all[i]);
							}
						}
					}
					m_Tables.Add(file, rows);
				}
				return rows;
			}
		}

		JsonData Row(string table, string index)
		{
			return Table("Json/LoadJsons_" + table + ".txt").TryGetValue(index, out JsonData row) ? row : null;
		}

		public JsonData Monster(string mstId) { return Row("MstMonster", mstId); }

		public static int Int(JsonData row, string key)
		{
			if (row == null || !row.ContainsKey(key) || row[key] == null)
			{
				return 0;
			}
			JsonData v = row[key];
			return v.IsInt ? (int)v : v.IsLong ? (int)(long)v : v.IsString && int.TryParse((string)v, out int n) ? n : 0;
		}

		public static string Str(JsonData row, string key)
		{
			return row == null || !row.ContainsKey(key) || row[key] == null ? null : row[key].ToString();
		}

		// ---- the rules (UtilityGame) ----

		static readonly int[] limitTable = { 20, 30, 40, 60, 80, 90, 99 };
		const float SameElemBonus = 1.2f;

		/// <summary>Level cap: unknown master 0; non-character cards chara_max_lv; else limitTable by breaks, at most the rarity.</summary>
		public int CalcMaxLv(string mstId, int limitbreak)
		{
			JsonData mst = Monster(mstId);
			if (mst == null)
			{
				return 0;
			}
			int type = Int(mst, "card_type");
			if (type < 1 || 6 < type)
			{
				return Int(mst, "chara_max_lv");
			}
			int rare = Math.Min(Int(mst, "chara_rare"), limitTable.Length - 1);
			return limitTable[limitbreak >= rare ? rare : limitbreak];
		}

		int TotalExp(int rare, int level, out bool found)
		{
			JsonData row = Row("MstBuildUp", level.ToString());
			found = row != null;
			return Int(row, "total_exp" + rare);
		}

		/// <summary>Level reached with total exp: the last level whose total_exp is not above it (0 when the scan runs off the table).</summary>
		public int CalcLvFromTotalExp(int rare, int totalExp)
		{
			int count = Table("Json/LoadJsons_MstBuildUp.txt").Count;
			for (int i = 2; i < count; i++)
			{
				int exp = TotalExp(rare, i, out bool found);
				if (!found || exp == 0 || exp > totalExp)
				{
					return i - 1;
				}
			}
			return 0;
		}

		/// <summary>The total exp a level starts at (0 when the level has no row).</summary>
		public int CalcNowLvTotalExp(int rare, int level)
		{
			return TotalExp(rare, level, out bool found);
		}

		/// <summary>Exp one material gives: (exp table value at its level + exp_base), x1.2 for the base's element.</summary>
		public int CalcPowerUpExp(int rare, int lv, int expBase, int baseElem, int matElem)
		{
			int table = Int(Row("MstExpTable", lv.ToString()), "exp_table" + rare);
			return (int)((table + expBase) * (baseElem != -1 && baseElem == matElem ? SameElemBonus : 1f));
		}

		/// <summary>Gold per material: the base's level x 100.</summary>
		public static int CalcPowerUpPrice(int baseLevel)
		{
			return baseLevel * 100;
		}

		/// <summary>Sale price: (1 + lv x 0.1) x sell_base.</summary>
		public static int CalcSellPrice(int lv, int sellBase)
		{
			return (int)((1 + lv * 0.1f) * sellBase + 0.0001f);
		}

		/// <summary>True when the base's MstLimitBreakMaterial row names the material.</summary>
		public bool CheckLimitBreakMaterial(string baseMst, string matMst)
		{
			JsonData row = Row("MstLimitBreakMaterial", baseMst);
			return row != null && new[] { "material_inventory_id_1", "material_inventory_id_2", "material_inventory_id_3" }.Any(k => Str(row, k) == matMst);
		}

		/// <summary>Breaks strengthening can give a card of that rarity (MstLevelLimit.limit_break).</summary>
		public int GetLimitBreakMax(int rare)
		{
			return Int(Row("MstLevelLimit", rare.ToString()), "limit_break");
		}

		/// <summary>What the next break of a card costs, from the server's table (keyed by master id and count).</summary>
		public JsonData LimitbreakInfo(string mstId, int count)
		{
			foreach (JsonData row in Table("Server/LoadJsons_LimitbreakInfo.txt").Values)
			{
				if (Str(row, "inventoryId") == mstId && Int(row, "limitbreak_count") == count)
				{
					return row;
				}
			}
			return null;
		}
	}

	public static class MonsterApi
	{
		public const int TeamSize = 9;
		public const int DeckCount = 5;
		public const int MaxSkillLevel = 10;

		/// <summary>The base card is at its level cap and its skill cannot rise (INVENTORY_COMBINE_BASE_LEVEL_MAX).</summary>
		public const int CombineBaseLevelMax = 201019;
		/// <summary>A card named in the call is not the player's, or may not be used that way.</summary>
		public const int InvalidCard = 201001;
		public const int NotEnoughMoney = 201002;
		/// <summary>The card cannot break now (level below its cap, no breaks left, materials missing).</summary>
		public const int LimitbreakRefused = 201003;

		static List<int> Ids(string joined)
		{
			var ids = new List<int>();
			foreach (string s in (joined ?? "").Split(new[] { '*' }, StringSplitOptions.RemoveEmptyEntries))
			{
				if (int.TryParse(s, out int id))
				{
					ids.Add(id);
				}
			}
			return ids;
		}

		/// <summary>Master rows as one JSON array (LitJson writes JsonData rows of a list without the commas between them).</summary>
		static JsonData Rows(IEnumerable<JsonData> rows)
		{
			var all = new JsonData();
			all.SetJsonType(JsonType.Array);
			foreach (JsonData row in rows)
			{
				all.Add(row);
			}
			return all;
		}

		static Dictionary<string, object> Row(Card c)
		{
			return new Dictionary<string, object>
			{
				{ "userInventoryId", c.userInventoryId },
				{ "inventoryId", c.inventoryId },
				{ "mstId", c.mstId },
				{ "level", c.level },
				{ "exp", c.exp },
				{ "limitbreakCount", c.limitbreakCount },
				{ "locked", c.locked },
				{ "isNew", c.isNew },
				{ "skillId", c.skillId },
				{ "skillLevel", c.skillLevel.ToString() },
				{ "skillLevelUp", 0 },
				{ "isEvent", false },
				{ "eventAtk", 0 },
				{ "eventHp", 0 },
			};
		}

		[Api("GetInventoryList")]
		static Reply GetInventoryList(Request r)
		{
			return Reply.Ok(r.Account.cards.Select(Row).ToList());
		}

		[Api("GetLibraryId")]
		static Reply GetLibraryId(Request r)
		{
			return Reply.Ok(r.Account.library.Select(b => new Dictionary<string, object> { { "index", b }, { "getState", 1 } }).ToList());
		}

		[Api("GetDeckDataAll")]
		static Reply GetDeckDataAll(Request r)
		{
			return Reply.Ok(r.Account.Decks().Select(d => new Dictionary<string, object> { { "deckId", d.deckId }, { "deckDataList", d.ids.ToArray() } }).ToList());
		}

		/// <summary>Saves a team: nine ids joined by "*" (0 = empty), or "" to empty it. Every id must be a card of the player.</summary>
		[Api("SetDeckData")]
		static Reply SetDeckData(Request r)
		{
			Deck deck = r.Account.Decks().FirstOrDefault(d => d.deckId == r.Int("deck_id"));
			List<int> ids = Ids(r.Str("user_inventory_ids"));
			if (deck == null || ids.Count > TeamSize || ids.Any(id => id != 0 && r.Account.CardById(id) == null))
			{
				return Reply.Error(InvalidCard);
			}
			deck.ids = ids.Concat(Enumerable.Repeat(0, TeamSize - ids.Count)).ToList();
			return Reply.Ok();
		}

		[Api("SetMainDeck")]
		static Reply SetMainDeck(Request r)
		{
			int deckId = r.Int("deck_id");
			if (!r.Account.Decks().Any(d => d.deckId == deckId))
			{
				return Reply.Error(InvalidCard);
			}
			r.Account.mainDeckId = deckId;
			return Reply.Ok();
		}

		[Api("SetLockInventory")]
		static Reply SetLockInventory(Request r)
		{
			Card card = r.Account.CardById(r.Int("user_inventory_id"));
			if (card == null)
			{
				return Reply.Error(InvalidCard);
			}
			card.locked = r.Int("lock_flag") != 0;
			return Reply.Ok();
		}

		[Api("UpdateInventoryNewFlag")]
		static Reply UpdateInventoryNewFlag(Request r)
		{
			foreach (int id in Ids(r.Str("user_inventory_ids")))
			{
				Card card = r.Account.CardById(id);
				if (card != null)
				{
					card.isNew = false;
				}
			}
			return Reply.Ok();
		}

		/// <summary>
		/// Sells cards ("*"-joined user inventory ids): each must be the player's, unlocked and in no
		/// team; the money grows by the sum of their prices.
		/// </summary>
		[Api("SellInventory")]
		static Reply SellInventory(Request r)
		{
			MonsterMasters m = MonsterMasters.Of(r.Server);
			List<int> ids = Ids(r.Str("inventory_ids")).Distinct().ToList();
			List<Card> sold = ids.Select(r.Account.CardById).ToList();
			if (sold.Count == 0 || sold.Any(c => c == null || c.locked || r.Account.InDeck(c.userInventoryId)))
			{
				return Reply.Error(InvalidCard);
			}
			int total = sold.Sum(c => MonsterMasters.CalcSellPrice(c.level, MonsterMasters.Int(m.Monster(c.mstId), "sell_base")));
			r.Account.cards.RemoveAll(sold.Contains);
			r.Account.money += total;
			return Reply.Ok(new[] { new Dictionary<string, object> { { "errorCode", 0 }, { "money", total }, { "rarePoint", 0 }, { "deleteIds", ids.ToArray() } } });
		}

		/// <summary>
		/// Strengthening: the materials (other unlocked cards in no team) are used up and the gold
		/// (base level x 100 per material) paid; the base gains their exp (x1.2 for its own element),
		/// up to the exp of its level cap, one skill level per material of its own kind, and one
		/// break per limit break material its MstLimitBreakMaterial row names (up to MstLevelLimit).
		/// </summary>
		[Api("CombineInventory")]
		static Reply CombineInventory(Request r)
		{
			MonsterMasters m = MonsterMasters.Of(r.Server);
			Account a = r.Account;
			Card baseCard = a.CardById(r.Int("base_id"));
			List<int> ids = Ids(r.Str("material_ids")).Distinct().ToList();
			List<Card> materials = ids.Select(a.CardById).ToList();
			if (baseCard == null || materials.Count == 0 || materials.Any(c => c == null || c == baseCard || c.locked || a.InDeck(c.userInventoryId)))
			{
				return Reply.Error(InvalidCard);
			}
			JsonData baseMst = m.Monster(baseCard.mstId);
			int rare = MonsterMasters.Int(baseMst, "chara_rare");
			int cap = m.CalcMaxLv(baseCard.mstId, baseCard.limitbreakCount);
			bool skillable = MonsterMasters.Str(baseMst, "chara_sp_s_id") != "so_skill_none" && baseCard.skillLevel < MaxSkillLevel;
			if (baseCard.level >= cap && !skillable)
			{
				return Reply.Error(CombineBaseLevelMax);
			}
			int gold = MonsterMasters.CalcPowerUpPrice(baseCard.level) * materials.Count;
			if (a.money < gold)
			{
				return Reply.Error(NotEnoughMoney);
			}

			int baseElem = MonsterMasters.Int(baseMst, "chara_element");
			int add = 0, sameKind = 0, breaks = 0;
			foreach (Card mat in materials)
			{
				JsonData mst = m.Monster(mat.mstId);
				add += m.CalcPowerUpExp(MonsterMasters.Int(mst, "chara_rare"), mat.level, MonsterMasters.Int(mst, "exp_base"), baseElem, MonsterMasters.Int(mst, "chara_element"));
				if (mat.mstId == baseCard.mstId)
				{
					sameKind++;
				}
				if (m.CheckLimitBreakMaterial(baseCard.mstId, mat.mstId))
				{
					breaks++;
				}
			}

			int exp = Math.Max(0, Math.Min(baseCard.exp + add, m.CalcNowLvTotalExp(rare, cap)));
			baseCard.exp = exp;
			baseCard.level = Math.Max(1, Math.Min(m.CalcLvFromTotalExp(rare, exp), cap));
			int skillUp = skillable ? Math.Min(sameKind, MaxSkillLevel - baseCard.skillLevel) : 0;
			baseCard.skillLevel += skillUp;
			baseCard.limitbreakCount = Math.Max(baseCard.limitbreakCount, Math.Min(baseCard.limitbreakCount + breaks, m.GetLimitBreakMax(rare)));

			a.cards.RemoveAll(materials.Contains);
			a.money -= gold;
			return Reply.Ok(new[] { new Dictionary<string, object> { { "success", 1 }, { "skillLevelUp", skillUp } } });
		}

		/// <summary>
		/// What the next break of a card costs (inventory_id = its master id, limitbreak_count = its
		/// breaks now); no row when the table has none.
		/// </summary>
		[Api("GetLimitbreakInfo")]
		static Reply GetLimitbreakInfo(Request r)
		{
			JsonData info = MonsterMasters.Of(r.Server).LimitbreakInfo(r.Int("inventory_id").ToString(), r.Int("limitbreak_count"));
			return Reply.Ok(info == null ? null : Rows(new[] { info }));
		}

		[Api("GetLimitbreakMaterialInfo")]
		static Reply GetLimitbreakMaterialInfo(Request r)
		{
			return Reply.Ok(Rows(MonsterMasters.Of(r.Server).Table("Server/LoadJsons_LimitbreakMaterialInfo.txt").Values));
		}

		[Api("GetLimitbreakMaterialUserData")]
		static Reply GetLimitbreakMaterialUserData(Request r)
		{
			return Reply.Ok(r.Account.limitbreakMaterials.Select(c => new Dictionary<string, object> { { "limitbreakMaterialId", c.materialId }, { "num", c.num } }).ToList());
		}

		/// <summary>
		/// Limit break (base_id): a character card at its level cap with breaks left (chara_limit_break)
		/// pays the price and the materials of GetLimitbreakInfo and gains one break.
		/// </summary>
		[Api("LimitbreakInventory")]
		static Reply LimitbreakInventory(Request r)
		{
			MonsterMasters m = MonsterMasters.Of(r.Server);
			Account a = r.Account;
			Card card = a.CardById(r.Int("base_id"));
			if (card == null)
			{
				return Reply.Error(InvalidCard);
			}
			JsonData mst = m.Monster(card.mstId);
			int type = MonsterMasters.Int(mst, "card_type");
			JsonData info = m.LimitbreakInfo(card.mstId, card.limitbreakCount);
			if (mst == null || type < 1 || 6 < type || info == null ||
				card.limitbreakCount >= MonsterMasters.Int(mst, "chara_limit_break") ||
				card.level < m.CalcMaxLv(card.mstId, card.limitbreakCount))
			{
				return Reply.Error(LimitbreakRefused);
			}
			int price = MonsterMasters.Int(info, "price");
			if (a.money < price)
			{
				return Reply.Error(NotEnoughMoney);
			}
			var need = new List<KeyValuePair<MaterialCount, int>>();
			for (int i = 1; i <= 5; i++)
			{
				int id = MonsterMasters.Int(info, "limitbreakMaterialId" + i);
				int count = MonsterMasters.Int(info, "limitbreakMaterialCount" + i);
				if (id == 0 || count == 0)
				{
					continue;
				}
				MaterialCount held = a.limitbreakMaterials.FirstOrDefault(c => c.materialId == id);
				if (held == null || held.num < count)
				{
					return Reply.Error(LimitbreakRefused);
				}
				need.Add(new KeyValuePair<MaterialCount, int>(held, count));
			}
			foreach (var n in need)
			{
				n.Key.num -= n.Value;
			}
			a.money -= price;
			card.limitbreakCount++;
			return Reply.Ok(new[] { Row(card) });
		}
	}
}

// Stand-in for the game's server: the quest calls (map, part and quest lists with the player's progress, helpers,
// StartQuest, EndQuest, continue, play rank, last quest). Quests come from the sub-quest masters the game reads
// (Json/LoadJsons_QuestListSub_<map:d3>.txt, _Type_<type:d3>.txt for events); what only the server knows about a quest
// (its battle settings, rank thresholds, experience, money and drops) is in StreamingAssets/Server/LoadJsons_QuestData.txt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;

namespace GameServer
{
	/// <summary>The player's record of one quest.</summary>
	public class QuestRecord
	{
		public string mapId;
		public string partId;
		public string questId;
		public int playCount;
		public int clearCount;
		public int highScore;
		/// <summary>Best rank: 0 not cleared, 1 to 5 = D to S.</summary>
		public int rank;
		/// <summary>Ranks whose reward has been given (1 to 5).</summary>
		public List<int> rewardedRanks = new List<int>();
	}

	/// <summary>A started quest, until EndQuest closes it.</summary>
	public class QuestInstance
	{
		public int instanceId;
		public string mapId;
		public string partId;
		public string questId;
		public string helperId;
		public int continues;
	}

	public partial class Account
	{
		public List<QuestRecord> quests = new List<QuestRecord>();
		/// <summary>The running quest, or null.</summary>
		public QuestInstance quest;
		public int nextQuestInstanceId = 1;

		public QuestRecord Record(string mapId, string partId, string questId, bool create)
		{
			QuestRecord rec = quests.FirstOrDefault(q => q.mapId == mapId && q.partId == partId && q.questId == questId);
			if (rec == null && create)
			{
				rec = new QuestRecord { mapId = mapId, partId = partId, questId = questId };
				quests.Add(rec);
			}
			return rec;
		}
	}

	public static class QuestApi
	{
		/// <summary>Too little stamina for the quest (data_status).</summary>
		public const int NeedStamina = 160004;
		/// <summary>The quest is not running (EndQuest's result_code).</summary>
		public const int NoQuest = 160002;
		/// <summary>The quest is not open to the player (data_status).</summary>
		public const int QuestLocked = 160003;
		/// <summary>Too few points to continue (data_status).</summary>
		public const int NoPaymentItem = 160013;
		public const int ContinuePrice = 1;
		public const int HelperCount = 10;
		/// <summary>Friend points a helper's help gives.</summary>
		public const int HelperPoint = 10;

		static JsonData ReadArray(Server server, params string[] path)
		{
			if (server.StreamingAssets == null) return null;
			string file = Path.Combine(new[] { server.StreamingAssets }.Concat(path).ToArray());
			return File.Exists(file) ? JsonMapper.ToObject(File.ReadAllText(file)) : null;
		}

		static string S(JsonData row, string key)
		{
			return row != null && row.ContainsKey(key) && row[key] != null ? row[key].ToString() : null;
		}

		static int I(JsonData row, string key)
		{
			return int.TryParse(S(row, key), out int v) ? v : 0;
		}

		/// <summary>
		/// The sub-quests of one quest family in play order: type 0 one story map's file, type 4 the anime
		/// category's file (index 2 when the category master names none), other types the event file of the type.
		/// </summary>
		static List<JsonData> Family(Server server, int type, int mapId)
		{
			string name;
			if (type > 0 && type != 4)
			{
				name = string.Format("LoadJsons_QuestListSub_Type_{0:d3}.txt", type);
			}
			else
			{
				int index = mapId;
				if (type == 4)
				{
					JsonData categ = ReadArray(server, "Json", "LoadJsons_QuestCategList.txt");
					JsonData anime = categ == null ? null : categ.Cast<JsonData>().FirstOrDefault(c => I(c, "type") == 4);
					index = anime != null ? I(anime, "index") : 2;
				}
				name = string.Format("LoadJsons_QuestListSub_{0:d3}.txt", index);
			}
			JsonData all = ReadArray(server, "Json", name);
			return all == null ? new List<JsonData>() : all.Cast<JsonData>().ToList();
		}

		/// <summary>Every sub-quest master file the game has.</summary>
		static IEnumerable<JsonData> AllQuests(Server server)
		{
			string dir = server.StreamingAssets == null ? null : Path.Combine(server.StreamingAssets, "Json");
			if (dir == null || !Directory.Exists(dir)) yield break;
			foreach (string file in Directory.GetFiles(dir, "LoadJsons_QuestListSub_*.txt").OrderBy(f => f))
			{
				foreach (JsonData row in JsonMapper.ToObject(File.ReadAllText(file)))
				{
					yield return row;
				}
			}
		}

		static bool Same(JsonData row, string mapId, string partId, string questId)
		{
			return S(row, "mapId") == mapId && S(row, "partId") == partId && S(row, "questId") == questId;
		}

		/// <summary>The quests of a family the player may play: the first one, and each one whose previous quest is cleared.</summary>
		static List<JsonData> Open(Account a, List<JsonData> family)
		{
			var open = new List<JsonData>();
			for (int i = 0; i < family.Count; i++)
			{
				if (i > 0)
				{
					QuestRecord prev = a.Record(S(family[i - 1], "mapId"), S(family[i - 1], "partId"), S(family[i - 1], "questId"), false);
					if (prev == null || prev.clearCount == 0) break;
				}
				open.Add(family[i]);
			}
			return open;
		}

		static bool IsOpen(Server server, Account a, string mapId, string partId, string questId)
		{
			var files = new List<List<JsonData>>();
			string dir = server.StreamingAssets == null ? null : Path.Combine(server.StreamingAssets, "Json");
			if (dir == null || !Directory.Exists(dir)) return false;
			foreach (string file in Directory.GetFiles(dir, "LoadJsons_QuestListSub_*.txt"))
			{
				files.Add(JsonMapper.ToObject(File.ReadAllText(file)).Cast<JsonData>().ToList());
			}
			return files.Any(f => Open(a, f).Any(q => Same(q, mapId, partId, questId)));
		}

		/// <summary>The quest's stamina cost: halved (rounded up) while the quest has the stamina boost (boostType 4).</summary>
		public static int StaminaCost(JsonData quest)
		{
			int stamina = I(quest, "stamina");
			return I(quest, "boostType") == 4 ? (stamina + 1) / 2 : stamina;
		}

		/// <summary>The server-side settings of a quest (battle settings, rank thresholds, rewards).</summary>
		static JsonData QuestData(Server server, string mapId, string partId, string questId)
		{
			JsonData all = ReadArray(server, "Server", "LoadJsons_QuestData.txt");
			return all == null ? null : all.Cast<JsonData>().FirstOrDefault(c => S(c, "map_id") == mapId && S(c, "part_id") == partId && S(c, "quest_id") == questId);
		}

		/// <summary>A master's JSON as plain lists, dictionaries and values, which the reply writer takes.</summary>
		static object Plain(JsonData j)
		{
			if (j == null) return null;
			if (j.IsArray) return j.Cast<JsonData>().Select(Plain).ToList();
			if (j.IsObject) return j.Keys.ToDictionary(k => k, k => Plain(j[k]));
			if (j.IsString) return (string)j;
			if (j.IsBoolean) return (bool)j;
			if (j.IsInt) return (int)j;
			if (j.IsLong) return (long)j;
			return (double)j;
		}

		static int[] RankSetting(JsonData data)
		{
			var ranks = new int[5];
			if (data != null && data.ContainsKey("RankSetting"))
			{
				for (int i = 0; i < 5 && i < data["RankSetting"].Count; i++) ranks[i] = int.Parse(data["RankSetting"][i].ToString());
			}
			return ranks;
		}

		/// <summary>
		/// The rank of a score: 5 (S) when it reaches RankSetting[4], down to 1 (D) at RankSetting[0]; 0 below.
		/// </summary>
		public static int Rank(int[] thresholds, int score)
		{
			for (int r = 5; r >= 1; r--)
			{
				if (score >= thresholds[r - 1]) return r;
			}
			return 0;
		}

		static Dictionary<string, object> ChallengeFlag(QuestRecord rec)
		{
			return new Dictionary<string, object> { { "1", rec != null && rec.rank >= 5 }, { "2", rec != null && rec.rank >= 4 }, { "3", rec != null && rec.rank >= 3 } };
		}

		[Api("GetMapList")]
		static Reply GetMapList(Request r)
		{
			JsonData categ = ReadArray(r.Server, "Json", "LoadJsons_QuestCategList.txt");
			var rows = new List<object> { new Dictionary<string, object> { { "mapId", "1" } } };
			if (categ != null)
			{
				foreach (JsonData c in categ)
				{
					string index = S(c, "index");
					if (index != null && index != "1") rows.Add(new Dictionary<string, object> { { "mapId", index } });
				}
			}
			return Reply.Ok(rows);
		}

		/// <summary>The parts (map spots) with an open quest; questId is the furthest open quest of the part.</summary>
		[Api("GetPartList")]
		static Reply GetPartList(Request r)
		{
			var rows = new List<Dictionary<string, object>>();
			foreach (JsonData q in Open(r.Account, Family(r.Server, r.Int("type"), r.Int("map_id", 1))))
			{
				Dictionary<string, object> part = rows.FirstOrDefault(p => (string)p["mapId"] == S(q, "mapId") && (string)p["partId"] == S(q, "partId"));
				if (part == null)
				{
					part = new Dictionary<string, object> { { "mapId", S(q, "mapId") }, { "partId", S(q, "partId") } };
					rows.Add(part);
				}
				part["questId"] = S(q, "questId");
			}
			return Reply.Ok(rows);
		}

		[Api("GetQuestList")]
		static Reply GetQuestList(Request r)
		{
			var rows = new List<object>();
			foreach (JsonData q in Open(r.Account, Family(r.Server, r.Int("type"), r.Int("map_id", 1))))
			{
				QuestRecord rec = r.Account.Record(S(q, "mapId"), S(q, "partId"), S(q, "questId"), false);
				rows.Add(new Dictionary<string, object>
				{
					{ "mapId", S(q, "mapId") }, { "partId", S(q, "partId") }, { "questId", S(q, "questId") },
					{ "clear", rec != null && rec.clearCount > 0 ? 1 : 0 },
					{ "clearCount", rec != null ? rec.clearCount : 0 },
					{ "playCount", rec != null ? rec.playCount : 0 },
					{ "rank", rec != null ? rec.rank : 0 },
					{ "challengeFlag", ChallengeFlag(rec) },
				});
			}
			return Reply.Ok(rows);
		}

		/// <summary>Other players whose main team has a leader, offered as helpers (friends first), with that leader.</summary>
		[Api("GetHelperList")]
		static Reply GetHelperList(Request r)
		{
			var rows = new List<object>();
			foreach (Account h in r.Server.Store.Accounts.Where(x => x.gameuser_id != r.Account.gameuser_id && FriendApi.LeaderMstId(x, 0) != 0).OrderByDescending(x => r.Account.friends.Contains(x.gameuser_id)).Take(HelperCount))
			{
				Dictionary<string, object> row = FriendApi.PlayerRow(h);
				// The result's friend request reads a helper's empty sub-leader slot as inventoryId 0.
				if (!row.ContainsKey("inventorySubLeader")) row["inventorySubLeader"] = new Dictionary<string, object> { { "inventoryId", 0 } };
				row["point"] = HelperPoint;
				row["type"] = r.Account.friends.Contains(h.gameuser_id) ? 2 : 1;
				rows.Add(row);
			}
			return Reply.Ok(rows);
		}

		/// <summary>
		/// Starts an open quest: spends its stamina (160004 when too little), opens an instance and answers the
		/// instance id with the quest's battle settings (QuestData: PlayerSetting, EnemySetting, RankSetting).
		/// </summary>
		[Api("StartQuest")]
		static Reply StartQuest(Request r)
		{
			Account a = r.Account;
			string mapId = r.Int("map_id").ToString(), partId = r.Int("part_id").ToString(), questId = r.Int("quest_id").ToString();
			JsonData quest = AllQuests(r.Server).FirstOrDefault(q => Same(q, mapId, partId, questId));
			if (quest == null || !IsOpen(r.Server, a, mapId, partId, questId))
			{
				return Reply.Status(QuestLocked);
			}
			int cost = StaminaCost(quest);
			if (a.stamina < cost)
			{
				return Reply.Status(NeedStamina);
			}
			a.stamina -= cost;
			a.Record(mapId, partId, questId, true).playCount++;
			a.quest = new QuestInstance { instanceId = a.nextQuestInstanceId++, mapId = mapId, partId = partId, questId = questId, helperId = r.Str("gameuser_id") };

			JsonData data = QuestData(r.Server, mapId, partId, questId);
			var questData = new Dictionary<string, object>
			{
				{ "PlayerSetting", data != null && data.ContainsKey("PlayerSetting") ? Plain(data["PlayerSetting"]) : new List<object>() },
				{ "EnemySetting", data != null && data.ContainsKey("EnemySetting") ? Plain(data["EnemySetting"]) : new List<object>() },
				{ "RankSetting", RankSetting(data) },
			};
			return Reply.Ok(new Dictionary<string, object> { { "instanceId", a.quest.instanceId }, { "QuestData", questData } });
		}

		/// <summary>The running quest, for resuming a broken-off battle.</summary>
		[Api("GetQuestData")]
		static Reply GetQuestData(Request r)
		{
			return r.Account.quest == null ? Reply.Error(NoQuest) : Reply.Ok(new Dictionary<string, object> { { "instanceId", r.Account.quest.instanceId } });
		}

		/// <summary>A paid revive in the running quest (ContinuePrice points, free ones first).</summary>
		[Api("ContinueQuest")]
		static Reply ContinueQuest(Request r)
		{
			Account a = r.Account;
			if (a.quest == null || a.quest.instanceId != r.Int("instance_id"))
			{
				return Reply.Error(NoQuest);
			}
			if (a.freePoint + a.paidPoint < ContinuePrice)
			{
				return Reply.Status(NoPaymentItem);
			}
			int free = Math.Min(a.freePoint, ContinuePrice);
			a.freePoint -= free;
			a.paidPoint -= ContinuePrice - free;
			a.quest.continues++;
			return Reply.Ok(new Dictionary<string, object> { { "continue_id", r.Str("continue_id") } });
		}

		/// <summary>
		/// A quest's play rank: score1..score5 and result1..result5 run from D to S (the result screen reads score5 as
		/// the S threshold, the spot's rank panel lists result5 as the S reward); RankReward rows are in the same order.
		/// </summary>
		static Dictionary<string, object> PlayRank(QuestRecord rec, int[] thresholds, JsonData data, List<int> newRanks)
		{
			var play = new Dictionary<string, object>
			{
				{ "rankSetting", new Dictionary<string, object> { { "score1", thresholds[0] }, { "score2", thresholds[1] }, { "score3", thresholds[2] }, { "score4", thresholds[3] }, { "score5", thresholds[4] } } },
				{ "highScore", new Dictionary<string, object> { { "rank", rec != null ? rec.rank : 0 }, { "score", rec != null ? rec.highScore : 0 } } },
			};
			JsonData rewards = data != null && data.ContainsKey("RankReward") ? data["RankReward"] : null;
			for (int n = 1; n <= 5; n++)
			{
				int rank = n;
				JsonData reward = rewards != null && rewards.Count >= n ? rewards[n - 1] : null;
				play["result" + n] = new Dictionary<string, object>
				{
					{ "rewardDetail", new Dictionary<string, object> { { "category", I(reward, "category") }, { "item_id", S(reward, "item_id") ?? "0" }, { "count", I(reward, "count") } } },
					{ "reword", rec != null && rec.rewardedRanks.Contains(rank) },
					{ "isNew", newRanks != null && newRanks.Contains(rank) },
				};
			}
			return play;
		}

		[Api("GetPlayRankData")]
		static Reply GetPlayRankData(Request r)
		{
			string mapId = r.Int("map_id").ToString(), partId = r.Int("part_id").ToString(), questId = r.Int("quest_id").ToString();
			JsonData data = QuestData(r.Server, mapId, partId, questId);
			return Reply.Ok(PlayRank(r.Account.Record(mapId, partId, questId, false), RankSetting(data), data, null));
		}

		/// <summary>The player level of a total experience, from the level master (highest level reached).</summary>
		static int LevelOf(Server server, long exp, int current)
		{
			JsonData all = ReadArray(server, "Json", "LoadJsons_MstUserLevel.txt");
			int level = Math.Max(current, 1);
			if (all == null) return level;
			foreach (JsonData row in all)
			{
				int need = I(row, "user_exp");
				int lv = I(row, "index");
				if ((need > 0 || lv == 1) && exp >= need && lv > level) level = lv;
			}
			return level;
		}

		static int NextExp(Server server, int level)
		{
			JsonData all = ReadArray(server, "Json", "LoadJsons_MstUserLevel.txt");
			JsonData next = all == null ? null : all.Cast<JsonData>().FirstOrDefault(c => I(c, "index") == level + 1);
			return I(next, "user_exp");
		}

		/// <summary>
		/// Ends the running quest (instance_id must match; 160002 otherwise): records the score and rank, gives the
		/// quest's experience, money and drops (rows of RankReward for newly reached ranks too), puts the rows of
		/// "present" in the present box on the first clear, and answers the new status with the drops and the play rank.
		/// </summary>
		[Api("EndQuest")]
		static Reply EndQuest(Request r)
		{
			Account a = r.Account;
			// The tutorial quest (0-0-0) is played without StartQuest, so it ends with instance 0.
			QuestInstance inst = a.quest ?? (r.Int("instance_id") == 0 && !a.tutorial_state ? new QuestInstance { mapId = "0", partId = "0", questId = "0" } : null);
			if (inst == null || inst.instanceId != r.Int("instance_id"))
			{
				return Reply.Error(NoQuest);
			}
			a.quest = null;
			int score = Math.Max(r.Int("score"), 0);
			if (RankingApi.IsRankingQuest(r.Server, inst.mapId, inst.partId)) RankingApi.AddScore(a, score);
			JsonData data = QuestData(r.Server, inst.mapId, inst.partId, inst.questId);
			int[] thresholds = RankSetting(data);
			QuestRecord rec = a.Record(inst.mapId, inst.partId, inst.questId, true);
			bool firstClear = rec.clearCount == 0;
			rec.clearCount++;
			int rank = Rank(thresholds, score);
			rec.highScore = Math.Max(rec.highScore, score);
			rec.rank = Math.Max(rec.rank, rank);

			var monsters = MonsterMasters.Of(r.Server);
			var drops = new List<object>();
			int money = I(data, "money");
			var newRanks = new List<int>();
			for (int rk = 1; rk <= rank; rk++)
			{
				if (rec.rewardedRanks.Contains(rk)) continue;
				rec.rewardedRanks.Add(rk);
				newRanks.Add(rk);
				JsonData reward = data != null && data.ContainsKey("RankReward") && data["RankReward"].Count >= rk ? data["RankReward"][rk - 1] : null;
				switch (I(reward, "category"))
				{
					case 0: if (S(reward, "item_id") != null) drops.Add(Drop(a, monsters, S(reward, "item_id"))); break;
					case 2: a.freePoint += I(reward, "count"); break;
					case 3: money += I(reward, "count"); break;
					case 5: a.friendPoint += I(reward, "count"); break;
				}
			}
			if (data != null && data.ContainsKey("drop"))
			{
				foreach (JsonData d in data["drop"])
				{
					drops.Add(Drop(a, monsters, d.ToString()));
				}
			}
			if (firstClear && data != null && data.ContainsKey("present"))
			{
				foreach (JsonData p in data["present"])
				{
					PresentApi.Give(a, I(p, "category"), I(p, "itemId"), I(p, "count"));
				}
			}
			a.money += money;
			int exp = I(data, "exp");
			int before = a.level;
			a.exp += exp;
			a.level = LevelOf(r.Server, a.exp, a.level);
			if (a.level > before) a.stamina = Math.Max(a.stamina, a.maxStamina);
			Account helper = r.Server.Store.ById(inst.helperId);
			if (helper != null) a.friendPoint += HelperPoint;

			// What the quest lacks (a repeat-clear bonus, a helper) is left out: the client reads a JSON null as the text ":Missing".
			var reply = new Dictionary<string, object>
			{
				{ "status", new Dictionary<string, object> {
					{ "level", a.level }, { "exp", (int)a.exp }, { "nextExp", NextExp(r.Server, a.level) },
					{ "stamina", a.stamina }, { "maxStamina", a.maxStamina }, { "MaxStamina", a.maxStamina },
					{ "money", money }, { "friendPoint", a.friendPoint }, { "MaxFriend", a.maxFriend } } },
				{ "commonDropList", drops },
				{ "firstClear", new Dictionary<string, object> { { "category", firstClear ? I(data, "firstClearCategory") : 0 }, { "itemId", 0 }, { "count", 0 } } },
				{ "isLevelUp", a.level > before },
				{ "playRank", PlayRank(rec, thresholds, data, newRanks) },
				{ "lastPart", false },
			};
			if (helper != null) reply["helperList"] = FriendApi.PlayerRow(helper);
			return Reply.Ok(reply);
		}

		/// <summary>Gives a dropped card; newFlag when the player had no card of that monster before.</summary>
		static Dictionary<string, object> Drop(Account a, MonsterMasters monsters, string mstId)
		{
			bool isNew = !a.cards.Any(c => c.mstId == mstId);
			return new Dictionary<string, object> { { "inventoryId", a.GiveCard(monsters, mstId).inventoryId }, { "newFlag", isNew } };
		}

		/// <summary>The last quest the player started (1-1-1 before any).</summary>
		[Api("GetLastQuestInfo")]
		static Reply GetLastQuestInfo(Request r)
		{
			QuestRecord last = r.Account.quests.LastOrDefault();
			return last == null ? Reply.Ok() : Reply.Ok(new Dictionary<string, object> { { "mapId", last.mapId }, { "partId", last.partId }, { "questId", last.questId } });
		}
	}
}

// Stand-in for the game's server: the event ranking — the player's scores and ranks, and the ranking lists — from the scores the players' quests made.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;

namespace GameServer
{
	public partial class Account
	{
		/// <summary>The best quest score of the ranking event.</summary>
		public long ranking_high_score;
		/// <summary>The sum of the quest scores of the ranking event.</summary>
		public long ranking_total_score;
	}

	public static class RankingApi
	{
		// The data statuses the client maps (LoadJsons_GetMyRankingInfo, LoadJsons_GetRankingList).
		public const int NoRankingInfo = 500001;

		/// <summary>How many players the overall list shows.</summary>
		const int TopCount = 100;

		/// <summary>Counts a quest score of the ranking event: it adds to the total and may raise the best.</summary>
		public static void AddScore(Account a, long score)
		{
			if (score <= 0)
			{
				return;
			}
			a.ranking_total_score += score;
			a.ranking_high_score = Math.Max(a.ranking_high_score, score);
		}

		/// <summary>Whether a quest counts for the ranking: its part's row in the part masters (Json/LoadJsons_QuestList_*.txt) says isRanking.</summary>
		public static bool IsRankingQuest(Server server, string mapId, string partId)
		{
			string dir = Path.Combine(server.StreamingAssets ?? "", "Json");
			if (!Directory.Exists(dir))
			{
				return false;
			}
			foreach (string file in Directory.GetFiles(dir, "LoadJsons_QuestList_*.txt"))
			{
				foreach (JsonData row in JsonMapper.ToObject(File.ReadAllText(file)))
				{
					if (row.ContainsKey("isRanking") && row["isRanking"].IsBoolean && (bool)row["isRanking"]
						&& row.ContainsKey("mapId") && row["mapId"].ToString() == mapId && row.ContainsKey("partId") && row["partId"].ToString() == partId)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// The running event (name, term_text, and which boards are open: ranking_high_score_available,
		/// ranking_total_score_available), from Server/LoadJsons_RankingInfo.txt; null when no event runs.
		/// </summary>
		static RankingInfo Info(Server server)
		{
			string path = Path.Combine(server.StreamingAssets ?? "", "Server", "LoadJsons_RankingInfo.txt");
			return File.Exists(path) ? JsonMapper.ToObject<RankingInfo>(File.ReadAllText(path)) : null;
		}

		public class RankingInfo
		{
			public string name;
			public string term_text;
			public int ranking_high_score_available;
			public int ranking_total_score_available;
		}

		/// <summary>1 + the players with a higher score; -1 for a player who has no score yet.</summary>
		static long RankOf(Store store, Func<Account, long> score, Account a)
		{
			long mine = score(a);
			return mine <= 0 ? -1 : 1 + store.Accounts.Count(c => score(c) > mine);
		}

		static Func<Account, long> ScoreOf(int rankingType)
		{
			if (rankingType == 2)
			{
				return c => c.ranking_high_score;
			}
			return c => c.ranking_total_score;
		}

		[Api("GetMyRankingInfo")]
		static Reply GetMyRankingInfo(Request r)
		{
			RankingInfo info = Info(r.Server);
			if (info == null)
			{
				return Reply.Status(NoRankingInfo);
			}
			Account a = r.Account;
			Store store = r.Server.Store;
			Dictionary<string, object> user = Row(a, 0, 0);
			user.Remove("rank");
			user.Remove("score");
			return Reply.Ok(new Dictionary<string, object>
			{
				{ "ranking_info", info },
				{ "highScore", new Dictionary<string, object> { { "score", a.ranking_high_score }, { "rank", RankOf(store, ScoreOf(2), a) } } },
				{ "totalScore", new Dictionary<string, object> { { "score", a.ranking_total_score }, { "rank", RankOf(store, ScoreOf(1), a) } } },
				{ "user", user },
			});
		}

		/// <summary>
		/// ranking_type 1: total scores, 2: best scores. list_type "toprank": the best players; "myrank": the
		/// player's own circle (the player and their friends), in score order with their overall ranks.
		/// </summary>
		[Api("GetRankingList")]
		static Reply GetRankingList(Request r)
		{
			if (Info(r.Server) == null)
			{
				return Reply.Status(NoRankingInfo);
			}
			Account a = r.Account;
			Store store = r.Server.Store;
			Func<Account, long> score = ScoreOf(r.Int("ranking_type", 1));
			IEnumerable<Account> players = store.Accounts.Where(c => score(c) > 0);
			if (r.Str("list_type") == "myrank")
			{
				players = players.Where(c => c == a || a.friends.Contains(c.gameuser_id));
			}
			var ranking = players.OrderByDescending(score).Take(TopCount)
				.Select(c => Row(c, RankOf(store, score, c), score(c))).ToList();
			return Reply.Ok(new Dictionary<string, object>
			{
				{ "player", Row(a, RankOf(store, score, a), score(a)) },
				{ "ranking", ranking },
			});
		}

		/// <summary>A player as the ranking lists show them; the leaders by master id (0: none).</summary>
		static Dictionary<string, object> Row(Account a, long rank, long score)
		{
			Dictionary<string, object> player = FriendApi.PlayerRow(a);
			return new Dictionary<string, object>
			{
				{ "rank", rank },
				{ "gameuserId", a.gameuser_id },
				{ "nickname", player["nickname"] },
				{ "level", player["level"] },
				{ "score", score },
				{ "inventoryLeader", new Dictionary<string, object> { { "mstId", FriendApi.LeaderMstId(a, 0) } } },
				{ "inventorySubLeader", new Dictionary<string, object> { { "mstId", FriendApi.LeaderMstId(a, 1) } } },
			};
		}
	}
}

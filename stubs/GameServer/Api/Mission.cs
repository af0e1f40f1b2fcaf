// Stand-in for the game's server: missions — each player's progress on the missions of Server/LoadJsons_MissionDetail.txt, and taking a cleared mission's reward once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;

namespace GameServer
{
	public partial class Account
	{
		/// <summary>The missions whose reward this player has taken.</summary>
		public List<int> missions_received = new List<int>();
	}

	public static class MissionApi
	{
		// Statuses of GetMissionPrize.
		public const int NotCleared = 290001;
		public const int ReceivedAlready = 290002;

		/// <summary>
		/// The missions, one row each: index (the mission id), content, detail, reward (texts), counter and need
		/// (cleared once the counter reaches need), and the reward put in the present box on taking it
		/// (reward_category, reward_id, reward_count).
		/// </summary>
		static JsonData Master(Server server)
		{
			string path = Path.Combine(server.StreamingAssets ?? "", "Server", "LoadJsons_MissionDetail.txt");
			return File.Exists(path) ? JsonMapper.ToObject(File.ReadAllText(path)) : new JsonData();
		}

		/// <summary>Where the player stands on a mission's counter: "friend" friends, "quest_clear" quest clears, "level" player level.</summary>
		static int Progress(Account a, string counter)
		{
			switch (counter)
			{
				case "friend":
					return a.friends.Count;
				case "quest_clear":
					return a.quests.Sum(q => q.clearCount);
				case "level":
					return a.level;
			}
			return 0;
		}

		/// <summary>0 not cleared, 1 cleared (reward waiting), 2 reward taken (MissionDetailData.MissionStatus).</summary>
		static int Status(Account a, JsonData mission)
		{
			int id = int.Parse(mission["index"].ToString());
			if (a.missions_received.Contains(id))
			{
				return 2;
			}
			return Progress(a, (string)mission["counter"]) >= (int)mission["need"] ? 1 : 0;
		}

		[Api("GetMissionDetailInfo")]
		static Reply GetMissionDetailInfo(Request r)
		{
			Account a = r.Account;
			JsonData master = Master(r.Server);
			var rows = new List<Dictionary<string, object>>();
			for (int i = 0; i < (master.IsArray ? master.Count : 0); i++)
			{
				JsonData m = master[i];
				int need = (int)m["need"];
				rows.Add(new Dictionary<string, object>
				{
					{ "content", (string)m["content"] },
					{ "reward", (string)m["reward"] },
					{ "detail", (string)m["detail"] },
					{ "data", new Dictionary<string, object>
						{
							{ "missionId", int.Parse(m["index"].ToString()) },
							{ "clearCount", Math.Min(Progress(a, (string)m["counter"]), need) },
							{ "needClearCount", need },
							{ "status", Status(a, m) },
						}
					},
				});
			}
			return Reply.Ok(rows);
		}

		/// <summary>Takes the reward of a cleared mission, once: it goes to the present box.</summary>
		[Api("GetMissionPrize")]
		static Reply GetMissionPrize(Request r)
		{
			Account a = r.Account;
			JsonData master = Master(r.Server);
			int id = r.Int("mission_id");
			for (int i = 0; i < (master.IsArray ? master.Count : 0); i++)
			{
				JsonData m = master[i];
				if (int.Parse(m["index"].ToString()) != id)
				{
					continue;
				}
				int status = Status(a, m);
				if (status != 1)
				{
					return Reply.Status(status == 2 ? ReceivedAlready : NotCleared);
				}
				a.missions_received.Add(id);
				PresentApi.Give(a, (int)m["reward_category"], (int)m["reward_id"], (int)m["reward_count"]);
				return Reply.Ok();
			}
			return Reply.Status(NotCleared);
		}
	}
}

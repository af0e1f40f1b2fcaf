// Stand-in for the game's server: the co-op matching calls. A host opens a matching (a room on the RoomServer) for a quest,
// guests list the open ones and join one; the pair then meets on the room server. Matchings live only while the server runs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using LitJson;

namespace GameServer
{
	public static class Coop
	{
		/// <summary>data_status of JoinMatching when the room is gone, full or closed.</summary>
		public const int RoomGone = 170001;
		/// <summary>data_status of StartMatching when no room server runs.</summary>
		public const int NoRoomServer = 170002;
		/// <summary>Rooms opened for "near" play are listed within this many kilometres.</summary>
		public const double NearKm = 10;

		enum Filter { all = 0, friend = 1, near = 2 }

		sealed class Matching
		{
			public string RoomId;
			public uint MatchingId;
			public string Pass;
			public string HostId;
			public string GuestId;
			public Filter Filter;
			public string Location;
			public string MapId;
			public string PartId;
			public string QuestId;
			public int NeedStamina;
		}

		static readonly List<Matching> s_Matchings = new List<Matching>();
		static uint s_NextMatchingId = 1;

		// rows (field names are the client's)
		public sealed class RoomRow
		{
			/// <summary>The row's key on the client (the room id).</summary>
			public string index;
			public string roomId;
			public string gameuserId;
			public string userName;
			public int userLevel;
			/// <summary>The host's leader card (TrnMonster's fields), or null when the host has none.</summary>
			public object inventoryLeader;
			public string partId;
			public string questId;
			public int needStamina;
		}

		public sealed class StageId
		{
			public string map_id;
			public string part_id;
			public string quest_id;
		}

		public sealed class ConnectRow
		{
			public StageId stageId;
			public string roomId;
			public string host;
			public int port;
			public string serverVersion;
			public string pass;
			public uint matchingId;
		}

		static bool Listed(Matching m)
		{
			return m.GuestId == null && RoomServer.Current != null && RoomServer.Current.IsOpen(m.RoomId);
		}

		[Api("GetMatchingList")]
		static Reply GetMatchingList(Request r)
		{
			var filter = (Filter)r.Int("filterType");
			string location = r.Str("location_info");
			var rows = new List<RoomRow>();
			lock (s_Matchings)
			{
				foreach (Matching m in s_Matchings)
				{
					if (!Listed(m) || m.HostId == r.Account.gameuser_id || m.Filter != filter)
					{
						continue;
					}
					// A friend room is listed to the host's friends only.
					if (filter == Filter.friend && !r.Account.friends.Contains(m.HostId))
					{
						continue;
					}
					if (filter == Filter.near && !(Distance(location, m.Location) <= NearKm))
					{
						continue;
					}
					Account host = r.Server.Store.ById(m.HostId);
					Dictionary<string, object> player = host != null ? FriendApi.PlayerRow(host) : new Dictionary<string, object>();
					rows.Add(new RoomRow
					{
						index = m.RoomId,
						roomId = m.RoomId,
						gameuserId = m.HostId,
						userName = host != null ? host.nickname : "",
						userLevel = host != null ? host.level : 0,
						inventoryLeader = player.TryGetValue("inventoryLeader", out object leader) ? leader : null,
						partId = m.PartId,
						questId = m.QuestId,
						needStamina = m.NeedStamina,
					});
				}
			}
			return Reply.Ok(rows);
		}

		[Api("StartMatching")]
		static Reply StartMatching(Request r)
		{
			RoomServer rooms = RoomServer.Current;
			if (rooms == null)
			{
				return Reply.Status(NoRoomServer);
			}
			var m = new Matching
			{
				HostId = r.Account.gameuser_id,
				Filter = (Filter)r.Int("filterType"),
				Location = r.Str("location_info"),
				MapId = r.Str("map_id"),
				PartId = r.Str("part_id"),
				QuestId = r.Str("quest_id"),
			};
			m.NeedStamina = Stamina(r.Server, m.PartId, m.QuestId);
			lock (s_Matchings)
			{
				// A host has one open matching at a time.
				foreach (Matching old in s_Matchings.Where(o => o.HostId == m.HostId).ToList())
				{
					Close(old);
				}
				m.MatchingId = s_NextMatchingId++;
				m.RoomId = "room" + m.MatchingId;
				m.Pass = rooms.OpenRoom(m.RoomId);
				s_Matchings.Add(m);
			}
			return Reply.Ok(new[] { Connect(m, rooms, false) });
		}

		[Api("JoinMatching")]
		static Reply JoinMatching(Request r)
		{
			RoomServer rooms = RoomServer.Current;
			lock (s_Matchings)
			{
				Matching m = s_Matchings.FirstOrDefault(o => o.RoomId == r.Str("room_id"));
				if (m == null || !Listed(m) || m.HostId == r.Account.gameuser_id)
				{
					return Reply.Status(RoomGone);
				}
				m.GuestId = r.Account.gameuser_id;
				return Reply.Ok(new[] { Connect(m, rooms, true) });
			}
		}

		[Api("CancelMatching")]
		static Reply CancelMatching(Request r)
		{
			lock (s_Matchings)
			{
				Matching m = s_Matchings.FirstOrDefault(o => o.RoomId == r.Str("room_id"));
				if (m != null)
				{
					if (m.HostId == r.Account.gameuser_id)
					{
						Close(m);
					}
					else if (m.GuestId == r.Account.gameuser_id)
					{
						m.GuestId = null;
					}
				}
			}
			return Reply.Ok();
		}

		/// <summary>The end of a matched quest: the matching is over, and the quest ends as EndQuest ends it.</summary>
		[Api("EndMatching")]
		static Reply EndMatching(Request r)
		{
			lock (s_Matchings)
			{
				uint id = (uint)r.Long("matching_id");
				foreach (Matching m in s_Matchings.Where(o => o.MatchingId == id).ToList())
				{
					Close(m);
				}
			}
			MethodInfo endQuest = typeof(Coop).Assembly.GetTypes()
				.SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				.FirstOrDefault(mi => mi.GetCustomAttributes<ApiAttribute>().Any(a => a.Name == "EndQuest"));
			return endQuest != null ? (Reply)endQuest.Invoke(null, new object[] { r }) : Reply.Ok();
		}

		static void Close(Matching m)
		{
			s_Matchings.Remove(m);
			RoomServer.Current?.CloseRoom(m.RoomId);
		}

		static ConnectRow Connect(Matching m, RoomServer rooms, bool withStage)
		{
			return new ConnectRow
			{
				stageId = withStage ? new StageId { map_id = m.MapId, part_id = m.PartId, quest_id = m.QuestId } : null,
				roomId = m.RoomId,
				host = RoomServer.Host,
				port = rooms.Port,
				serverVersion = RoomServer.ServerVersion,
				pass = m.Pass,
				matchingId = m.MatchingId,
			};
		}

		/// <summary>The quest's stamina from the co-op quest master the game reads (Json/LoadJsons_CoopQuestListSub.txt).</summary>
		static int Stamina(Server server, string partId, string questId)
		{
			string path = server.StreamingAssets == null ? null : Path.Combine(server.StreamingAssets, "Json", "LoadJsons_CoopQuestListSub.txt");
			if (path == null || !File.Exists(path))
			{
				return 0;
			}
			JsonData rows = JsonMapper.ToObject(File.ReadAllText(path));
			for (int i = 0; rows.IsArray && i < rows.Count; i++)
			{
				JsonData row = rows[i];
				if (row.ContainsKey("partId") && row["partId"].ToString() == partId && row.ContainsKey("questId") && row["questId"].ToString() == questId)
				{
					return row.ContainsKey("stamina") ? int.Parse(row["stamina"].ToString()) : 0;
				}
			}
			return 0;
		}

		/// <summary>Kilometres between two client locations ("latitude,longitude,..."); NaN if either is unknown.</summary>
		static double Distance(string a, string b)
		{
			double[] p = LatLong(a), q = LatLong(b);
			if (p == null || q == null)
			{
				return double.NaN;
			}
			double rad = Math.PI / 180;
			double dLat = (q[0] - p[0]) * rad, dLong = (q[1] - p[1]) * rad;
			double h = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(p[0] * rad) * Math.Cos(q[0] * rad) * Math.Sin(dLong / 2) * Math.Sin(dLong / 2);
			return 2 * 6371 * Math.Asin(Math.Min(1, Math.Sqrt(h)));
		}

		static double[] LatLong(string location)
		{
			string[] parts = (location ?? "").Split(',');
			if (parts.Length >= 2
				&& double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double lat)
				&& double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double lng))
			{
				return new[] { lat, lng };
			}
			return null;
		}
	}
}

// Stand-in for the game's co-op room server: a WebSocket server (websocket-sharp) on 127.0.0.1.
// It speaks the client's protocol (WSNLibWrapper / WSNLibPacketData / WSCipher in the game's src):
//   packets are binary: [0][int32 length][UTF-8 JSON] plain, or [1][byte IV length][IV][AES-256-CBC of [int32 length][UTF-8 JSON]];
//   the JSON is the envelope {id, type "SYS"|"USER", eventId, body (JSON text)};
//   handshake: connect {pass} -> connectResp {result, vsid, pass, s2cId, c2sId}, keyExchange -> keyExchangeResp {crypto, prime, publicKey},
//   notifyPublicKey {publicKey} -> notifyPublicKeyResp, then both sides cipher (Diffie-Hellman on 32 bits, g = 2, the secret's
//   4 big-endian bytes repeated to 32 as the AES key); heartbeat {sig} -> heartbeatResp {sig}; disconnect {reason} closes.
// A room (opened by StartMatching) pairs two members: RoomInfo -> RoomInfoResp, RoomOut -> RoomOutResp and RoomOutNotify to the
// other, a member that leaves or drops -> RoomOutNotify, and every other user event is relayed to the other member (kept until
// that member has connected).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using LitJson;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace GameServer
{
	public sealed class RoomServer : IDisposable
	{
		public const string Host = "127.0.0.1";
		/// <summary>The service path; the matching calls hand it to the client as its "serverVersion".</summary>
		public const string ServerVersion = "room";
		/// <summary>The Diffie-Hellman prime (the largest below 2^32) and generator.</summary>
		public const ulong Prime = 4294967291;
		public const ulong Generator = 2;

		/// <summary>Seconds between heartbeats, and of silence after which a member counts as dropped.</summary>
		public static double HeartbeatSeconds = 5;
		public static double DropSeconds = 30;
		/// <summary>Seconds a member that sent RoomOut may stay before the server closes its socket.</summary>
		public static double RoomOutGraceSeconds = 5;

		/// <summary>The running room server the matching calls open rooms on (the last one started).</summary>
		public static RoomServer Current { get; private set; }

		WebSocketServer m_Server;
		Timer m_Heartbeat;
		int m_HeartbeatSig;
		int m_NextVsid = 1;
		readonly object m_Lock = new object();
		readonly Dictionary<string, Room> m_Rooms = new Dictionary<string, Room>();

		public int Port { get; private set; }

		internal sealed class Room
		{
			public string RoomId;
			public string Pass;
			public List<Member> Members = new List<Member>();
			/// <summary>Set once a member has left: the room is over for both.</summary>
			public bool Closed;
		}

		internal sealed class Member
		{
			public Room Room;
			public string Vsid;
			/// <summary>This connection's own pass (connectResp.pass).</summary>
			public string SessionPass;
			public RoomSession Session;
			public bool Joined;
			public bool Left;
			public int NextS2c = 1;
			public int LastC2s;
			public DateTime LastSeen = DateTime.UtcNow;
			/// <summary>User messages for this member before it has joined.</summary>
			public readonly List<KeyValuePair<string, string>> Pending = new List<KeyValuePair<string, string>>();
		}

		/// <summary>Starts listening on 127.0.0.1 (port 0: a free one).</summary>
		public void Start(int port = 0)
		{
			for (int tries = 0; ; tries++)
			{
				int p = port != 0 ? port : FreePort();
				var server = new WebSocketServer(IPAddress.Loopback, p, false);
				server.Log.Output = (data, file) => { };
				server.AddWebSocketService<RoomSession>("/" + ServerVersion, s => s.Rooms = this);
				try
				{
					server.Start();
					m_Server = server;
					Port = p;
					break;
				}
				catch (Exception) when (port == 0 && tries < 5)
				{
				}
			}
			m_Heartbeat = new Timer(_ => Heartbeat(), null, TimeSpan.FromSeconds(HeartbeatSeconds), TimeSpan.FromSeconds(HeartbeatSeconds));
			Current = this;
		}

		static int FreePort()
		{
			var l = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int p = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return p;
		}

		public void Dispose()
		{
			if (Current == this)
			{
				Current = null;
			}
			m_Heartbeat?.Dispose();
			try
			{
				m_Server?.Stop();
			}
			catch (Exception)
			{
			}
		}

		//---------------------------------------------- rooms, for the matching calls

		/// <summary>Opens a room and returns the pass its members connect with.</summary>
		public string OpenRoom(string roomId)
		{
			lock (m_Lock)
			{
				var room = new Room { RoomId = roomId, Pass = NewPass() };
				m_Rooms[roomId] = room;
				return room.Pass;
			}
		}

		/// <summary>Whether the room exists and nobody has left it yet.</summary>
		public bool IsOpen(string roomId)
		{
			lock (m_Lock)
			{
				return m_Rooms.TryGetValue(roomId, out Room room) && !room.Closed;
			}
		}

		/// <summary>Ends a room: its members are told the others left and are disconnected.</summary>
		public void CloseRoom(string roomId)
		{
			lock (m_Lock)
			{
				if (m_Rooms.TryGetValue(roomId, out Room room))
				{
					foreach (Member m in room.Members.ToList())
					{
						Leave(m, false);
					}
					m_Rooms.Remove(roomId);
				}
			}
		}

		static string NewPass()
		{
			return Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
		}

		//---------------------------------------------- protocol

		void OnOpen(RoomSession s)
		{
		}

		void OnPacket(RoomSession s, byte[] data)
		{
			string json = Packet.Parse(data, s.Key);
			if (json == null)
			{
				return;
			}
			JsonData msg;
			try
			{
				msg = JsonMapper.ToObject(json);
			}
			catch (Exception)
			{
				return;
			}
			string type = Str(msg, "type");
			string eventId = Str(msg, "eventId");
			string body = Str(msg, "body") ?? "";
			int id = msg.ContainsKey("id") && msg["id"].IsInt ? (int)msg["id"] : 0;
			lock (m_Lock)
			{
				if (s.Member != null)
				{
					s.Member.LastSeen = DateTime.UtcNow;
				}
				if (type == "SYS")
				{
					OnSystem(s, eventId, body);
				}
				else if (type == "USER" && s.Member != null && s.Member.Joined)
				{
					s.Member.LastC2s = id;
					OnUser(s.Member, eventId, body);
				}
			}
		}

		void OnSystem(RoomSession s, string eventId, string body)
		{
			JsonData b = Parse(body);
			switch (eventId)
			{
				case "connect":
					Connect(s, b);
					break;
				case "keyExchange":
					s.PrivateKey = 1 + BitConverter.ToUInt32(RandomNumberGenerator.GetBytes(4), 0) % (uint)(Prime - 2);
					SendSys(s, "keyExchangeResp", Json(w =>
					{
						w.WritePropertyName("crypto"); w.Write(true);
						w.WritePropertyName("prime"); w.Write(Prime.ToString("x"));
						w.WritePropertyName("publicKey"); w.Write(PowMod(Generator, s.PrivateKey, Prime).ToString("x"));
					}));
					break;
				case "notifyPublicKey":
					ulong other = Convert.ToUInt64(Str(b, "publicKey") ?? "0", 16);
					uint secret = (uint)PowMod(other, s.PrivateKey, Prime);
					SendSys(s, "notifyPublicKeyResp", "");
					s.Key = Packet.Widen(secret, 32);
					s.IV = Packet.Widen(BitConverter.ToUInt32(RandomNumberGenerator.GetBytes(4), 0), 16);
					Join(s);
					break;
				case "heartbeatResp":
					break;
				case "disconnect":
					if (s.Member != null)
					{
						Leave(s.Member, true);
					}
					s.CloseSocket();
					break;
			}
		}

		void Connect(RoomSession s, JsonData b)
		{
			string pass = Str(b, "pass") ?? "";
			Room room = m_Rooms.Values.FirstOrDefault(r => r.Pass == pass);
			if (s.Member != null || room == null || room.Closed || room.Members.Count >= 2)
			{
				SendSys(s, "connectResp", Json(w => { w.WritePropertyName("result"); w.Write(1); }));
				return;
			}
			var member = new Member { Room = room, Vsid = "vs" + (m_NextVsid++), SessionPass = NewPass() };
			room.Members.Add(member);
			member.Session = s;
			member.LastSeen = DateTime.UtcNow;
			s.Member = member;
			SendSys(s, "connectResp", Json(w =>
			{
				w.WritePropertyName("result"); w.Write(0);
				w.WritePropertyName("vsid"); w.Write(member.Vsid);
				w.WritePropertyName("pass"); w.Write(member.SessionPass);
				w.WritePropertyName("s2cId"); w.Write(member.NextS2c - 1);
				w.WritePropertyName("c2sId"); w.Write(member.LastC2s);
			}));
		}

		/// <summary>The handshake is done: the member is in its room, and what waited for it is sent.</summary>
		void Join(RoomSession s)
		{
			Member member = s.Member;
			if (member == null)
			{
				return;
			}
			member.Joined = true;
			foreach (KeyValuePair<string, string> p in member.Pending)
			{
				SendUser(member, p.Key, p.Value);
			}
			member.Pending.Clear();
		}

		void OnUser(Member from, string eventId, string body)
		{
			Room room = from.Room;
			switch (eventId)
			{
				case "RoomInfo":
					SendUser(from, "RoomInfoResp", Json(w =>
					{
						w.WritePropertyName("roomId"); w.Write(room.RoomId);
						w.WritePropertyName("maxMember"); w.Write(2);
						w.WritePropertyName("opMaxTime"); w.Write(20.0);
						w.WritePropertyName("opInterval"); w.Write(0.5);
						w.WritePropertyName("continueTime"); w.Write(30.0);
						w.WritePropertyName("respTimeout"); w.Write(15.0);
						w.WritePropertyName("location"); w.Write("");
					}));
					break;
				case "RoomOut":
					SendUser(from, "RoomOutResp", Json(w => { w.WritePropertyName("result"); w.Write(0); }));
					Leave(from, false);
					RoomSession session = from.Session;
					// The client disconnects once it has the reply; one that does not is closed.
					System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(RoomOutGraceSeconds)).ContinueWith(_ => session?.CloseSocket());
					break;
				default:
					foreach (Member other in room.Members.Where(m => m != from && !m.Left))
					{
						if (other.Joined && other.Session != null)
						{
							SendUser(other, eventId, body);
						}
						else
						{
							other.Pending.Add(new KeyValuePair<string, string>(eventId, body));
						}
					}
					break;
			}
		}

		/// <summary>A member leaves (RoomOut, disconnect, dropped): the room is over and the others are told.</summary>
		void Leave(Member member, bool closeSession)
		{
			if (member.Left)
			{
				return;
			}
			member.Left = true;
			Room room = member.Room;
			room.Closed = true;
			foreach (Member other in room.Members.Where(m => m != member && !m.Left))
			{
				string notify = Json(w =>
				{
					w.WritePropertyName("vsid"); w.Write(member.Vsid);
					w.WritePropertyName("roomId"); w.Write(room.RoomId);
				});
				if (other.Joined && other.Session != null)
				{
					SendUser(other, "RoomOutNotify", notify);
				}
				else
				{
					other.Pending.Add(new KeyValuePair<string, string>("RoomOutNotify", notify));
				}
			}
			if (room.Members.All(m => m.Left))
			{
				m_Rooms.Remove(room.RoomId);
			}
			if (closeSession && member.Session != null)
			{
				member.Session.CloseSocket();
			}
		}

		void OnClose(RoomSession s)
		{
			lock (m_Lock)
			{
				if (s.Member != null && s.Member.Session == s)
				{
					s.Member.Session = null;
					Leave(s.Member, false);
				}
			}
		}

		void Heartbeat()
		{
			lock (m_Lock)
			{
				string sig = Json(w => { w.WritePropertyName("sig"); w.Write((++m_HeartbeatSig).ToString()); });
				foreach (Member m in m_Rooms.Values.SelectMany(r => r.Members).Where(m => !m.Left && m.Session != null).ToList())
				{
					if ((DateTime.UtcNow - m.LastSeen).TotalSeconds > DropSeconds)
					{
						Leave(m, true);
					}
					else if (m.Joined)
					{
						SendSys(m.Session, "heartbeat", sig);
					}
				}
			}
		}

		void SendSys(RoomSession s, string eventId, string body)
		{
			s.SendPacket(Envelope(0, "SYS", eventId, body));
		}

		void SendUser(Member m, string eventId, string body)
		{
			m.Session?.SendPacket(Envelope(m.NextS2c++, "USER", eventId, body));
		}

		static string Envelope(int id, string type, string eventId, string body)
		{
			return Json(w =>
			{
				w.WritePropertyName("id"); w.Write(id);
				w.WritePropertyName("type"); w.Write(type);
				w.WritePropertyName("eventId"); w.Write(eventId);
				w.WritePropertyName("body"); w.Write(body ?? "");
			});
		}

		static string Json(Action<JsonWriter> fields)
		{
			var w = new JsonWriter();
			w.WriteObjectStart();
			fields(w);
			w.WriteObjectEnd();
			return w.ToString();
		}

		static JsonData Parse(string body)
		{
			try
			{
				return string.IsNullOrEmpty(body) ? null : JsonMapper.ToObject(body);
			}
			catch (Exception)
			{
				return null;
			}
		}

		static string Str(JsonData d, string key)
		{
			return d != null && d.IsObject && d.ContainsKey(key) && d[key] != null ? d[key].ToString() : null;
		}

		public static ulong PowMod(ulong b, ulong e, ulong m)
		{
			return (ulong)System.Numerics.BigInteger.ModPow(b, e, m);
		}

		//---------------------------------------------- one connection

		public sealed class RoomSession : WebSocketBehavior
		{
			public RoomServer Rooms;
			internal Member Member;
			internal ulong PrivateKey;
			/// <summary>The AES key once the key exchange is done, and this side's IV.</summary>
			internal byte[] Key;
			internal byte[] IV;

			protected override void OnOpen()
			{
				TakeOverOpeningMessages();
				Rooms.OnOpen(this);
			}

			static readonly FieldInfo s_QueueLock = typeof(WebSocket).GetField("_forMessageEventQueue", BindingFlags.NonPublic | BindingFlags.Instance);
			static readonly FieldInfo s_Queue = typeof(WebSocket).GetField("_messageEventQueue", BindingFlags.NonPublic | BindingFlags.Instance);
			static readonly FieldInfo s_InMessage = typeof(WebSocket).GetField("_inMessage", BindingFlags.NonPublic | BindingFlags.Instance);

			/// <summary>
			/// websocket-sharp hands the messages that arrive while a session is opening (the client sends "connect" at once) to
			/// Delegate.BeginInvoke, which .NET does not have, and drops the connection. They are handled here instead, and the
			/// session is set to take later ones the ordinary way.
			/// </summary>
			void TakeOverOpeningMessages()
			{
				WebSocket socket = Context.WebSocket;
				object gate = s_QueueLock.GetValue(socket);
				var queue = (Queue<MessageEventArgs>)s_Queue.GetValue(socket);
				while (true)
				{
					MessageEventArgs e;
					lock (gate)
					{
						if (queue.Count == 0)
						{
							s_InMessage.SetValue(socket, false);
							return;
						}
						e = queue.Dequeue();
					}
					OnMessage(e);
				}
			}

			protected override void OnMessage(MessageEventArgs e)
			{
				Rooms.OnPacket(this, e.IsBinary ? e.RawData : Packet.Encode(e.Data, null, null));
			}

			protected override void OnClose(CloseEventArgs e)
			{
				Rooms.OnClose(this);
			}

			internal void SendPacket(string json)
			{
				if (State == WebSocketState.Open)
				{
					try
					{
						Send(Packet.Encode(json, Key, IV));
					}
					catch (Exception)
					{
					}
				}
			}

			internal void CloseSocket()
			{
				try
				{
					if (State == WebSocketState.Open)
					{
						WebSocket socket = Context.WebSocket;
						ThreadPool.QueueUserWorkItem(_ => socket.Close());
					}
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>The binary framing (see the top of this file).</summary>
		public static class Packet
		{
			public static byte[] Encode(string json, byte[] key, byte[] iv)
			{
				byte[] text = Encoding.UTF8.GetBytes(json ?? "");
				var payload = new MemoryStream();
				payload.Write(BitConverter.GetBytes(text.Length), 0, 4);
				payload.Write(text, 0, text.Length);
				var ms = new MemoryStream();
				if (key == null)
				{
					ms.WriteByte(0);
					payload.WriteTo(ms);
				}
				else
				{
					ms.WriteByte(1);
					ms.WriteByte((byte)iv.Length);
					ms.Write(iv, 0, iv.Length);
					using (Aes aes = Aes.Create())
					{
						aes.Key = key;
						byte[] enc = aes.EncryptCbc(payload.ToArray(), iv);
						ms.Write(enc, 0, enc.Length);
					}
				}
				return ms.ToArray();
			}

			public static string Parse(byte[] data, byte[] key)
			{
				try
				{
					byte[] payload;
					if (data[0] == 0)
					{
						payload = data.Skip(1).ToArray();
					}
					else if (data[0] == 1 && key != null)
					{
						int ivLength = data[1];
						byte[] iv = data.Skip(2).Take(ivLength).ToArray();
						using (Aes aes = Aes.Create())
						{
							aes.Key = key;
							payload = aes.DecryptCbc(data.Skip(2 + ivLength).ToArray(), iv);
						}
					}
					else
					{
						return null;
					}
					int length = BitConverter.ToInt32(payload, 0);
					return Encoding.UTF8.GetString(payload, 4, length);
				}
				catch (Exception)
				{
					return null;
				}
			}

			/// <summary>A 32-bit value's big-endian bytes repeated to the given length.</summary>
			public static byte[] Widen(uint value, int length)
			{
				byte[] block = { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
				var result = new byte[length];
				for (int i = 0; i < length; i++)
				{
					result[i] = block[i % 4];
				}
				return result;
			}
		}
	}
}

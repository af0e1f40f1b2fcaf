// Stand-in for the game's server: one POST endpoint "{Api}/index.php", form-encoded, whose field "api" names the call.
// Every reply is the envelope {result, result_code, data_status, data (the JSON text of the rows), session_key, session_id, session_id2}.
// The same address answers GET index.php?api=WebView&space_id=N with the notice page the game's web view shows.
// The calls live in Api/*.cs as methods marked [Api("Name")]; each acts on the accounts in Store.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using LitJson;

namespace GameServer
{
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ApiAttribute : Attribute
	{
		public readonly string Name;
		/// <summary>A call that needs no session (the account calls).</summary>
		public bool NoSession;

		public ApiAttribute(string name)
		{
			Name = name;
		}
	}

	/// <summary>A call's form fields and the account its session belongs to.</summary>
	public sealed class Request
	{
		public readonly Dictionary<string, string> Form;
		public Account Account;
		public readonly Server Server;

		public Request(Dictionary<string, string> form, Server server)
		{
			Form = form;
			Server = server;
		}

		public string Str(string name)
		{
			return Form.TryGetValue(name, out string v) ? v : null;
		}

		public int Int(string name, int fallback = 0)
		{
			return int.TryParse(Str(name), out int v) ? v : fallback;
		}

		public long Long(string name, long fallback = 0)
		{
			return long.TryParse(Str(name), out long v) ? v : fallback;
		}
	}

	/// <summary>What a call answers: the rows (any object LitJson can write, or null), a result code and a data status.</summary>
	public sealed class Reply
	{
		public object Data;
		public int ResultCode;
		public int DataStatus;
		public string ResultInfo;
		/// <summary>Extra top-level fields of the envelope (the account calls put the account there).</summary>
		public Dictionary<string, object> Extra = new Dictionary<string, object>();

		public static Reply Ok(object data = null)
		{
			return new Reply { Data = data };
		}

		public static Reply Status(int dataStatus, object data = null)
		{
			return new Reply { Data = data, DataStatus = dataStatus };
		}

		public static Reply Error(int resultCode)
		{
			return new Reply { ResultCode = resultCode };
		}
	}

	public static class ResultCode
	{
		public const int SessionInvalid = 10001;
		public const int Maintenance = 11000;
		public const int AccountNotFound = 40001;
		public const int TakeoverDataNotFound = 40010;
	}

	public sealed class Server : IDisposable
	{
		static readonly Dictionary<string, KeyValuePair<MethodInfo, ApiAttribute>> s_Calls = Discover();

		readonly HttpListener m_Listener = new HttpListener();
		Thread m_Thread;

		public readonly Store Store;
		/// <summary>The co-op room server (WebSocket), started beside the API.</summary>
		public readonly RoomServer Rooms = new RoomServer();
		public int Port { get; private set; }
		/// <summary>While set, every call answers "maintenance" (11000).</summary>
		public bool Maintenance;
		/// <summary>The game's StreamingAssets folder, where the server reads the masters it shares with the game.</summary>
		public readonly string StreamingAssets;

		public Server(string dataFolder, string streamingAssets)
		{
			Store = new Store(dataFolder);
			StreamingAssets = streamingAssets;
		}

		static Dictionary<string, KeyValuePair<MethodInfo, ApiAttribute>> Discover()
		{
			var calls = new Dictionary<string, KeyValuePair<MethodInfo, ApiAttribute>>();
			foreach (Type t in typeof(Server).Assembly.GetTypes())
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				{
					foreach (ApiAttribute a in m.GetCustomAttributes<ApiAttribute>())
					{
						calls.Add(a.Name, new KeyValuePair<MethodInfo, ApiAttribute>(m, a));
					}
				}
			}
			return calls;
		}

		/// <summary>Starts listening on 127.0.0.1 (port 0: a free one).</summary>
		public void Start(int port = 0)
		{
			for (int tries = 0; ; tries++)
			{
				int p = port != 0 ? port : FreePort();
				m_Listener.Prefixes.Clear();
				m_Listener.Prefixes.Add("http://127.0.0.1:" + p + "/");
				try
				{
					m_Listener.Start();
					Port = p;
					break;
				}
				catch (HttpListenerException) when (port == 0 && tries < 5)
				{
				}
			}
			m_Thread = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
			m_Thread.Start();
			Rooms.Start(0);
		}

		static int FreePort()
		{
			var l = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int p = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return p;
		}

		public string ApiUrl
		{
			get { return "http://127.0.0.1:" + Port + "/api"; }
		}

		void Loop()
		{
			while (m_Listener.IsListening)
			{
				HttpListenerContext ctx;
				try
				{
					ctx = m_Listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				try
				{
					Serve(ctx);
				}
				catch (Exception e)
				{
					Console.Error.WriteLine("[server] " + e);
					ctx.Response.StatusCode = 500;
					ctx.Response.Close();
				}
			}
		}

		void Serve(HttpListenerContext ctx)
		{
			string body;
			using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
			{
				body = reader.ReadToEnd();
			}
			byte[] bytes;
			if (ctx.Request.HttpMethod == "POST" && ctx.Request.Url.AbsolutePath.EndsWith("/index.php"))
			{
				bytes = Encoding.UTF8.GetBytes(Handle(ParseForm(body)));
				ctx.Response.ContentType = "application/json; charset=utf-8";
			}
			else if (ctx.Request.HttpMethod == "GET" && ctx.Request.Url.AbsolutePath.EndsWith("/index.php") && ctx.Request.QueryString["api"] == "WebView")
			{
				int space;
				int.TryParse(ctx.Request.QueryString["space_id"], out space);
				bytes = Encoding.UTF8.GetBytes(LobbyApi.NoticePage(space, AccountApi.Now()));
				ctx.Response.ContentType = "text/html; charset=utf-8";
			}
			else
			{
				ctx.Response.StatusCode = 404;
				bytes = new byte[0];
			}
			ctx.Response.ContentLength64 = bytes.Length;
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}

		public static Dictionary<string, string> ParseForm(string body)
		{
			var form = new Dictionary<string, string>();
			foreach (string pair in body.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
				form[key] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
			return form;
		}

		/// <summary>Answers one call: checks maintenance and the session, runs the call, wraps the reply.</summary>
		public string Handle(Dictionary<string, string> form)
		{
			var request = new Request(form, this);
			string api = request.Str("api") ?? "";
			Reply reply;
			lock (Store)
			{
				if (Maintenance)
				{
					reply = Reply.Error(ResultCode.Maintenance);
				}
				else if (!s_Calls.TryGetValue(api, out KeyValuePair<MethodInfo, ApiAttribute> call))
				{
					Console.Error.WriteLine("[server] no call named '" + api + "'");
					reply = Reply.Error(404);
				}
				else
				{
					request.Account = Store.BySession(request.Str("session_key"));
					if (request.Account == null && !call.Value.NoSession)
					{
						reply = Reply.Error(ResultCode.SessionInvalid);
					}
					else
					{
						try
						{
							reply = (Reply)call.Key.Invoke(null, new object[] { request });
						}
						catch (TargetInvocationException e)
						{
							Console.Error.WriteLine("[server] " + api + ": " + e.InnerException);
							reply = Reply.Error(500);
						}
						Store.Save();
					}
				}
			}
			return Envelope(reply, request.Account);
		}

		static string Envelope(Reply reply, Account account)
		{
			var w = new JsonWriter();
			w.WriteObjectStart();
			w.WritePropertyName("result");
			w.Write("1");
			w.WritePropertyName("result_code");
			w.Write(reply.ResultCode);
			w.WritePropertyName("data_status");
			w.Write(reply.DataStatus);
			w.WritePropertyName("data");
			w.Write(reply.Data == null ? "" : JsonMapper.ToJson(reply.Data));
			if (reply.ResultInfo != null)
			{
				w.WritePropertyName("result_info");
				w.Write(reply.ResultInfo);
			}
			w.WritePropertyName("session_key");
			w.Write(account?.session_key ?? "");
			w.WritePropertyName("session_id");
			w.Write(account?.session_id ?? "");
			w.WritePropertyName("session_id2");
			w.Write(account?.session_id2 ?? "");
			foreach (KeyValuePair<string, object> e in reply.Extra)
			{
				w.WritePropertyName(e.Key);
				JsonMapper.ToJson(e.Value, w);
			}
			w.WriteObjectEnd();
			return w.ToString();
		}

		public void Dispose()
		{
			Rooms.Dispose();
			try
			{
				m_Listener.Stop();
				m_Listener.Close();
			}
			catch (ObjectDisposedException)
			{
			}
		}
	}
}

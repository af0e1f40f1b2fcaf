// Stand-in for the Unity engine's WWW and WWWForm: real HTTP (to this machine only) and file:// reads, finished in the background.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
		readonly Dictionary<string, string> m_Headers = new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };

		public void AddField(string fieldName, string value)
		{
			m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}

		public void AddBinaryData(string fieldName, byte[] contents)
		{
			// Binary data is sent as a Base64 text field in the URL-encoded body, unlike Unity,
			// which switches the form to multipart.
			AddField(fieldName, Convert.ToBase64String(contents ?? new byte[0]));
		}

		public Dictionary<string, string> headers
		{
			get { return m_Headers; }
		}

		public byte[] data
		{
			get
			{
				string body = string.Join("&", m_Fields.Select(f => WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(f.Value)));
				return Encoding.UTF8.GetBytes(body);
			}
		}
	}

	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

		readonly Task m_Task;
		byte[] m_Bytes;
		string m_Error;
		AssetBundle m_AssetBundle;
		Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();

		public WWW(string url) : this(url, (byte[])null, null)
		{
		}

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
		{
		}

		public WWW(string url, byte[] postData) : this(url, postData, null)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			// A file:// URL, or a plain absolute path (as Application.streamingAssetsPath gives here), is read from disk.
			if (url != null && (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) || Path.IsPathRooted(url)))
			{
				ReadFile(url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(url.Substring("file://".Length)) : url);
				m_Task = Task.CompletedTask;
				return;
			}
			m_Task = Task.Run(() => Fetch(postData, headers));
			lock (PlayerLoop.s_PendingWWW)
			{
				PlayerLoop.s_PendingWWW.Add(this);
			}
		}

		public string url { get; }

		public bool isDone
		{
			get { return m_Task.IsCompleted; }
		}

		public float progress
		{
			// This is only ever 0 or 1 in this stub, unlike Unity, which reports the fraction
			// downloaded so far.
			get { return isDone ? 1f : 0f; }
		}

		public float uploadProgress
		{
			get { return isDone ? 1f : 0f; }
		}

		public int bytesDownloaded
		{
			get { return isDone && m_Bytes != null ? m_Bytes.Length : 0; }
		}

		public string error
		{
			get { return isDone ? m_Error : null; }
		}

		public byte[] bytes
		{
			get { return isDone ? m_Bytes ?? new byte[0] : new byte[0]; }
		}

		public string text
		{
			get
			{
				if (!isDone || m_Bytes == null)
				{
					return "";
				}
				int start = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_Bytes, start, m_Bytes.Length - start);
			}
		}

		public Dictionary<string, string> responseHeaders
		{
			get { return m_ResponseHeaders; }
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (m_AssetBundle == null && isDone && m_Error == null && m_Bytes != null)
				{
					m_AssetBundle = AssetBundle.FromBytes(m_Bytes, Path.GetFileNameWithoutExtension(url.Split('?')[0]));
				}
				return m_AssetBundle;
			}
		}

		public Texture2D texture
		{
			// The downloaded bytes are ignored and a blank 2×2 texture is returned, unlike Unity,
			// which decodes the image.
			get { return new Texture2D(2, 2) { name = url }; }
		}

		public AudioClip audioClip
		{
			get { return new AudioClip { name = url }; }
		}

		public ThreadPriority threadPriority { get; set; }

		public void Dispose()
		{
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			// The version and crc are ignored and nothing is cached, unlike Unity.
			return new WWW(url);
		}

		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc)
		{
			return new WWW(url);
		}

		public static string EscapeURL(string s)
		{
			return Uri.EscapeDataString(s ?? "").Replace("%20", "+");
		}

		public static string UnEscapeURL(string s)
		{
			return Uri.UnescapeDataString((s ?? "").Replace("+", " "));
		}

		void ReadFile(string path)
		{
			try
			{
				m_Bytes = File.ReadAllBytes(path);
			}
			catch (Exception e)
			{
				m_Error = "Couldn't open file " + path + ": " + e.Message;
			}
		}

		/// <summary>Only this machine is reached: the game's server stands in on the loopback address.</summary>
		void Fetch(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				var uri = new Uri(url);
				// Any host but loopback fails with an error in this stub, unlike Unity, which
				// reaches any host.
				if (!uri.IsLoopback)
				{
					m_Error = "Cannot resolve destination host (only this machine is reachable): " + uri.Host;
					return;
				}
				var request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, uri);
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
				}
				if (headers != null)
				{
					foreach (KeyValuePair<string, string> h in headers)
					{
						if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
						{
							if (request.Content != null)
							{
								request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
							}
						}
						else
						{
							request.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
					}
				}
				HttpResponseMessage response = s_Client.SendAsync(request).GetAwaiter().GetResult();
				m_Bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				var rh = new Dictionary<string, string> { { "STATUS", "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase } };
				foreach (var h in response.Headers.Concat(response.Content.Headers))
				{
					rh[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
				}
				m_ResponseHeaders = rh;
				if (!response.IsSuccessStatusCode)
				{
					m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				m_Error = e is HttpRequestException && e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}
	}
}

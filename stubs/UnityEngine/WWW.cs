// Stand-in for Unity's WWW: reads file:// URLs, sends http(s) GETs and form POSTs through one HttpClient
// (which honours http_proxy) on a background task; the result is seen on the main thread through isDone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient();
		// Requests not yet finished, or finished but not yet counted as seen between two frames.
		static readonly List<WWW> pending = new List<WWW>();

		volatile bool done;
		volatile float m_progress;
		bool seen;
		byte[] m_bytes = new byte[0];
		string m_error;
		Texture2D m_texture;
		AssetBundle m_bundle;
		bool bundleParsed;

		public string url { get; private set; }

		// Requests in flight. Polled by the player between frames: a finished request still counts once
		// more, so the coroutine waiting on it gets a frame to resume.
		public static int InFlight
		{
			get
			{
				int n = 0;
				foreach (WWW w in pending.ToArray())
				{
					if (!w.done)
						n++;
					else if (!w.seen)
					{
						w.seen = true;
						n++;
					}
					else
						pending.Remove(w);
				}
				return n;
			}
		}

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			pending.Add(this);
			Uri uri;
			if (string.IsNullOrEmpty(url))
				Finish(null, "Empty URL");
			else if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
			{
				string path = "/" + url.Substring(5).TrimStart('/');
				if (File.Exists(path))
					Finish(File.ReadAllBytes(path), null);
				else
					Finish(null, "Couldn't open file " + path);
			}
			else if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
				Finish(null, "Malformed URL: " + url);
			else if (Application.internetReachability == NetworkReachability.NotReachable)
				Finish(null, "Cannot connect to destination host");
			else
			{
				HttpRequestMessage req = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, uri);
				if (form != null)
					req.Content = new FormUrlEncodedContent(form.fields);
				Task.Run(() => Send(req));
			}
		}

		async Task Send(HttpRequestMessage req)
		{
			try
			{
				using (HttpResponseMessage res = await client.SendAsync(req, HttpCompletionOption.ResponseHeadersRead))
				{
					long total = res.Content.Headers.ContentLength ?? 0;
					MemoryStream ms = new MemoryStream();
					using (Stream s = await res.Content.ReadAsStreamAsync())
					{
						byte[] buf = new byte[65536];
						int n;
						while ((n = await s.ReadAsync(buf, 0, buf.Length)) > 0)
						{
							ms.Write(buf, 0, n);
							if (total > 0)
								m_progress = Math.Min(0.99f, (float)ms.Length / total);
						}
					}
					Finish(ms.ToArray(), res.IsSuccessStatusCode ? null : (int)res.StatusCode + " " + res.ReasonPhrase);
				}
			}
			catch (Exception e)
			{
				Finish(null, e.Message);
			}
		}

		void Finish(byte[] data, string error)
		{
			m_bytes = data ?? new byte[0];
			m_error = error;
			m_progress = 1;
			done = true;
		}

		public bool isDone { get { return done; } }
		public override bool keepWaiting { get { return !done; } }
		public float progress { get { return m_progress; } }
		public string error { get { return done ? m_error : null; } }
		public byte[] bytes { get { return done ? m_bytes : new byte[0]; } }

		public string text
		{
			get
			{
				string s = Encoding.UTF8.GetString(bytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}

		// The bytes decoded as an image; null when they are none.
		public Texture2D texture
		{
			get
			{
				if (m_texture == null && done)
					m_texture = Texture2D.Decode(m_bytes);
				return m_texture;
			}
		}

		// The bytes parsed as a text bundle (once); null when they are none.
		public AssetBundle assetBundle
		{
			get
			{
				if (!bundleParsed && done)
				{
					bundleParsed = true;
					m_bundle = AssetBundle.Parse(m_bytes);
				}
				return m_bundle;
			}
		}
	}
}

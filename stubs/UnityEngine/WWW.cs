// Stand-in for the Unity engine (UnityEngine) so the game's scripts run headless; not Unity.
using System;
using System.IO;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>Form fields of a POST, sent as application/x-www-form-urlencoded.</summary>
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}
	}

	/// <summary>
	/// A real HTTP request (GET, or POST of a form). GAME_SERVER (environment variable, read at each request), when set,
	/// takes the place of scheme, host and port, keeping path and query; otherwise the URL is used as written.
	/// A frame that has a request in flight waits a few real milliseconds for it (see WaitForNetwork).
	/// </summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = CreateClient();
		static readonly List<WWW> inFlight = new List<WWW>();
		const int WaitPerFrameMs = 100;

		readonly string requestUrl;
		Task task;
		byte[] body;
		string errorText;
		bool finished;

		static HttpClient CreateClient()
		{
			HttpClient c = new HttpClient();
			c.Timeout = TimeSpan.FromSeconds(15);
			return c;
		}

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, WWWForm form)
		{
			requestUrl = url;
			if (url.StartsWith("/") || url.StartsWith("file://"))
			{
				// A file of the device (StreamingAssets): read at once, as Unity does for local paths.
				string path = url.StartsWith("file://") ? new Uri(url).LocalPath : url;
				body = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
				errorText = File.Exists(path) ? null : "file not found: " + path;
				finished = true;
				return;
			}
			HttpRequestMessage request;
			try
			{
				Uri target = Target(url);
				request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, target);
				if (form != null)
				{
					request.Content = new FormUrlEncodedContent(form.fields);
				}
			}
			catch (Exception e)
			{
				errorText = e.Message;
				body = new byte[0];
				finished = true;
				return;
			}
			lock (inFlight)
			{
				inFlight.Add(this);
				task = Send(request);
			}
		}

		static Uri Target(string url)
		{
			Uri uri = new Uri(url, UriKind.Absolute);
			string server = Environment.GetEnvironmentVariable("GAME_SERVER");
			if (string.IsNullOrEmpty(server))
			{
				return uri;
			}
			return new Uri(server.TrimEnd('/') + uri.PathAndQuery);
		}

		async Task Send(HttpRequestMessage request)
		{
			byte[] data = new byte[0];
			string err = null;
			try
			{
				using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false))
				{
					data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode)
					{
						err = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				err = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
			lock (inFlight)
			{
				body = data;
				errorText = err;
				finished = true;
				inFlight.Remove(this);
			}
		}

		/// <summary>Called at the start of each frame: when requests are in flight, waits up to 100 ms of real time for one to end.</summary>
		internal static void WaitForNetwork()
		{
			Task[] tasks;
			lock (inFlight)
			{
				if (inFlight.Count == 0)
				{
					return;
				}
				tasks = new Task[inFlight.Count];
				for (int i = 0; i < tasks.Length; i++)
				{
					tasks[i] = inFlight[i].task;
				}
			}
			Task.WaitAny(tasks, WaitPerFrameMs);
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url);
		}

		public override bool keepWaiting
		{
			get { return !isDone; }
		}

		public bool isDone
		{
			get
			{
				lock (inFlight)
				{
					return finished;
				}
			}
		}

		public string url
		{
			get { return requestUrl; }
		}

		/// <summary>Null on success; the failure or the HTTP status otherwise.</summary>
		public string error
		{
			get
			{
				lock (inFlight)
				{
					return finished ? errorText : null;
				}
			}
		}

		public byte[] bytes
		{
			get
			{
				lock (inFlight)
				{
					return finished ? body : new byte[0];
				}
			}
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(bytes); }
		}

		/// <summary>A bundle of blank assets.</summary>
		public AssetBundle assetBundle
		{
			get
			{
				AssetBundle b = new AssetBundle();
				string path = requestUrl;
				int q = path.IndexOf('?');
				if (q >= 0)
				{
					path = path.Substring(0, q);
				}
				b.name = path.Substring(path.LastIndexOf('/') + 1);
				b.names.Add(b.name);
				return b;
			}
		}

		public void Dispose()
		{
		}
	}
}

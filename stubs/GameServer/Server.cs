// A plain stand-in for the game's server: HTTP /api/v2/<name>.php from data files, /assets/... empty, the chat socket at /socket.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
	/// <summary>
	/// One request that reached the server: an HTTP path with its form fields, or a socket event
	/// (Path "/socket/&lt;event&gt;", Fields the top-level values of its data).
	/// </summary>
	public class Request
	{
		public string Path;
		public Dictionary<string, string> Fields;

		public override string ToString()
		{
			return Path + " " + Server.FormText(Fields);
		}
	}

	/// <summary>
	/// Keeps one player's t_user record (defaults in data/player.json), registers a uuid it has not
	/// seen, applies the fields that t_user.php sends, and answers each endpoint from data/&lt;name&gt;.json.
	///
	/// Data files: the reply is the file's JSON (or its plain text, e.g. "mente", "update",
	/// "custom:&lt;text&gt;"). Rule for endpoints that answer different shapes by flag: a file that
	/// is an object {"by_flag": {"&lt;field&gt;": reply, "&lt;a&gt;+&lt;b&gt;": reply, "*": reply}} answers the
	/// first entry (in file order) whose field(s) are all present in the request ("&lt;field&gt;=&lt;value&gt;": with that
	/// value, e.g. "draw+limit=5"), else "*".
	/// In a reply, the string "$t_user" becomes [the player's record], "$user.&lt;field&gt;" the
	/// record's field, "$form.&lt;field&gt;" the request's field and "$data.&lt;file&gt;.&lt;key&gt;" that
	/// key of data/&lt;file&gt;.json (e.g. "$data.top.user_status", shared by several replies).
	/// </summary>
	public class Server
	{
		// TUser fields that are not strings in src/TUser.cs.
		static readonly HashSet<string> BoolFields = new HashSet<string> { "is_levelup" };
		static readonly HashSet<string> IntFields = new HashSet<string> { "reword_count" };

		HttpListener listener;
		int nextUserId = 1000001;
		readonly Dictionary<string, string> replies = new Dictionary<string, string>();

		public int Port;
		public string BaseUrl;
		public string DataDir;
		public List<Request> Log = new List<Request>();
		/// <summary>The player's t_user record; a test may change it before a run.</summary>
		public Dictionary<string, string> Player;

		public static Server Start(int port)
		{
			Server server = new Server();
			server.DataDir = Path.Combine(AppContext.BaseDirectory, "data");
			server.Player = server.DefaultPlayer();
			if (port == 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			server.Port = port;
			server.BaseUrl = "http://127.0.0.1:" + port;
			server.listener = new HttpListener();
			server.listener.Prefixes.Add(server.BaseUrl + "/");
			server.listener.Start();
			Task.Run(server.AcceptLoop);
			return server;
		}

		public void Stop()
		{
			try
			{
				listener.Stop();
				listener.Close();
			}
			catch (ObjectDisposedException)
			{
			}
		}

		/// <summary>Overrides data/&lt;name&gt;.json (JSON, or a plain text reply such as "mente"); null removes the override.</summary>
		public void SetReply(string name, string json)
		{
			lock (replies)
			{
				if (json == null)
				{
					replies.Remove(name);
				}
				else
				{
					replies[name] = json;
				}
			}
		}

		Dictionary<string, string> DefaultPlayer()
		{
			Dictionary<string, string> record = new Dictionary<string, string>();
			JsonObject defaults = JsonNode.Parse(File.ReadAllText(Path.Combine(DataDir, "player.json"))).AsObject();
			foreach (KeyValuePair<string, JsonNode> pair in defaults)
			{
				record[pair.Key] = pair.Value == null ? null : pair.Value.ToString();
			}
			return record;
		}

		async Task AcceptLoop()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = await listener.GetContextAsync();
				}
				catch (Exception)
				{
					return;
				}
				_ = Task.Run(() => Handle(context));
			}
		}

		async Task Handle(HttpListenerContext context)
		{
			try
			{
				string path = context.Request.Url.AbsolutePath;
				if (path == "/socket" && context.Request.IsWebSocketRequest)
				{
					HttpListenerWebSocketContext ws = await context.AcceptWebSocketAsync(null);
					await Chat(ws.WebSocket);
					return;
				}
				if (path.StartsWith("/assets/"))
				{
					Console.WriteLine("[server] " + path);
					AddLog(path, new Dictionary<string, string>());
					Send(context, 200, "application/octet-stream", "");
					return;
				}
				if (path.StartsWith("/api/v2/") && path.EndsWith(".php") && context.Request.HttpMethod == "POST")
				{
					string body;
					using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
					{
						body = reader.ReadToEnd();
					}
					Dictionary<string, string> fields = ParseForm(context.Request.Url.Query.TrimStart('?'));
					foreach (KeyValuePair<string, string> pair in ParseForm(body))
					{
						fields[pair.Key] = pair.Value;
					}
					Console.WriteLine("[server] " + path + " " + FormText(fields));
					AddLog(path, fields);
					string name = path.Substring("/api/v2/".Length, path.Length - "/api/v2/".Length - ".php".Length);
					string reply = Answer(name, fields);
					if (reply == null)
					{
						Console.WriteLine("[server] no data/" + name + ".json");
						Send(context, 404, "text/plain", "");
						return;
					}
					Send(context, 200, "application/json; charset=utf-8", reply);
					return;
				}
				Send(context, 404, "text/plain", "");
			}
			catch (Exception e)
			{
				Console.WriteLine("[server] error: " + e.Message);
				try
				{
					Send(context, 500, "text/plain", "");
				}
				catch (Exception)
				{
				}
			}
		}

		static void Send(HttpListenerContext context, int status, string type, string text)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			context.Response.StatusCode = status;
			context.Response.ContentType = type;
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.OutputStream.Close();
		}

		void AddLog(string path, Dictionary<string, string> fields)
		{
			lock (Log)
			{
				Log.Add(new Request { Path = path, Fields = fields });
			}
		}

		static Dictionary<string, string> ParseForm(string text)
		{
			Dictionary<string, string> fields = new Dictionary<string, string>();
			foreach (string part in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = part.IndexOf('=');
				string key = WebUtility.UrlDecode(eq < 0 ? part : part.Substring(0, eq));
				string value = eq < 0 ? "" : WebUtility.UrlDecode(part.Substring(eq + 1));
				fields[key] = value;
			}
			return fields;
		}

		public static string FormText(Dictionary<string, string> fields)
		{
			List<string> parts = new List<string>();
			foreach (KeyValuePair<string, string> pair in fields)
			{
				parts.Add(pair.Key + "=" + pair.Value);
			}
			return string.Join("&", parts);
		}

		/// <summary>Registers a new uuid, applies the sent fields, and builds the reply (null when no data file).</summary>
		string Answer(string name, Dictionary<string, string> fields)
		{
			lock (Player)
			{
				string uuid;
				if (fields.TryGetValue("uuid", out uuid) && uuid != "" && uuid != Get("uuid"))
				{
					if (!string.IsNullOrEmpty(Get("uuid")))
					{
						Dictionary<string, string> fresh = DefaultPlayer();
						Player.Clear();
						foreach (KeyValuePair<string, string> pair in fresh)
						{
							Player[pair.Key] = pair.Value;
						}
					}
					Player["uuid"] = uuid;
					if (string.IsNullOrEmpty(Get("user_id")))
					{
						Player["user_id"] = (nextUserId++).ToString();
					}
					Console.WriteLine("[server] registered uuid=" + uuid + " user_id=" + Player["user_id"]);
				}
				if (name == "t_user" && !fields.ContainsKey("takeover"))
				{
					foreach (KeyValuePair<string, string> pair in fields)
					{
						if (pair.Key != "uuid" && pair.Key != "user_id" && pair.Value != "" && Player.ContainsKey(pair.Key))
						{
							Player[pair.Key] = pair.Value;
						}
					}
				}
				if (name == "master_level" && fields.ContainsKey("add_master_point"))
				{
					// The client sends its new total; reaching the points the next level needs raises the level by
					// one, and the level after it needs the same step of points again.
					int point = int.Parse(fields["add_master_point"]);
					Player["master_point"] = point.ToString();
					int need = int.Parse(Get("need_master_point"));
					if (point >= need)
					{
						int start = int.Parse(Get("current_level_start_master_point"));
						Player["master_level"] = Get("next_master_level");
						Player["next_master_level"] = (int.Parse(Get("next_master_level")) + 1).ToString();
						Player["current_level_start_master_point"] = need.ToString();
						Player["need_master_point"] = (need + need - start).ToString();
					}
				}

				string text;
				lock (replies)
				{
					replies.TryGetValue(name, out text);
				}
				if (text == null)
				{
					string file = Path.Combine(DataDir, name + ".json");
					if (!File.Exists(file))
					{
						return null;
					}
					text = File.ReadAllText(file);
				}
				JsonNode node;
				try
				{
					node = JsonNode.Parse(text, null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip });
				}
				catch (JsonException)
				{
					return text;
				}
				node = PickByFlag(node, fields);
				return Fill(node, fields).ToJsonString(new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
			}
		}

		string Get(string key)
		{
			string value;
			Player.TryGetValue(key, out value);
			return value;
		}

		static JsonNode PickByFlag(JsonNode node, Dictionary<string, string> fields)
		{
			JsonObject obj = node as JsonObject;
			if (obj == null || !(obj["by_flag"] is JsonObject))
			{
				return node;
			}
			JsonNode fallback = null;
			foreach (KeyValuePair<string, JsonNode> pair in obj["by_flag"].AsObject())
			{
				if (pair.Key == "*")
				{
					fallback = pair.Value;
					continue;
				}
				bool all = true;
				foreach (string flag in pair.Key.Split('+'))
				{
					string[] named = flag.Split('=');
					all &= fields.ContainsKey(named[0]) && (named.Length == 1 || fields[named[0]] == named[1]);
				}
				if (all)
				{
					return pair.Value;
				}
			}
			return fallback;
		}

		/// <summary>A copy of node with "$t_user", "$user.x", "$form.x" and "$data.file.key" filled in.</summary>
		JsonNode Fill(JsonNode node, Dictionary<string, string> fields)
		{
			if (node is JsonObject)
			{
				JsonObject copy = new JsonObject();
				foreach (KeyValuePair<string, JsonNode> pair in node.AsObject())
				{
					copy[pair.Key] = Fill(pair.Value, fields);
				}
				return copy;
			}
			if (node is JsonArray)
			{
				JsonArray copy = new JsonArray();
				foreach (JsonNode item in node.AsArray())
				{
					copy.Add(Fill(item, fields));
				}
				return copy;
			}
			if (node == null)
			{
				return null;
			}
			string text = node.GetValueKind() == JsonValueKind.String ? node.GetValue<string>() : null;
			if (text == "$t_user")
			{
				return new JsonArray(UserJson());
			}
			if (text != null && text.StartsWith("$user."))
			{
				return FieldJson(text.Substring(6), Get(text.Substring(6)));
			}
			if (text != null && text.StartsWith("$data."))
			{
				string[] parts = text.Split('.');
				JsonNode shared = JsonNode.Parse(File.ReadAllText(Path.Combine(DataDir, parts[1] + ".json")));
				return Fill(shared[parts[2]], fields);
			}
			if (text != null && text.StartsWith("$form."))
			{
				string value;
				fields.TryGetValue(text.Substring(6), out value);
				return value == null ? null : JsonValue.Create(value);
			}
			return node.DeepClone();
		}

		JsonObject UserJson()
		{
			JsonObject user = new JsonObject();
			foreach (KeyValuePair<string, string> pair in Player)
			{
				user[pair.Key] = FieldJson(pair.Key, pair.Value);
			}
			return user;
		}

		static JsonNode FieldJson(string key, string value)
		{
			if (value == null)
			{
				return null;
			}
			if (BoolFields.Contains(key))
			{
				return JsonValue.Create(value == "true" || value == "1");
			}
			if (IntFields.Contains(key))
			{
				int number;
				int.TryParse(value, out number);
				return JsonValue.Create(number);
			}
			return JsonValue.Create(value);
		}

		// The chat socket: each message is one text frame {"event":"<name>","data":<object or null>}.
		async Task Chat(WebSocket socket)
		{
			byte[] buffer = new byte[64 * 1024];
			while (socket.State == WebSocketState.Open)
			{
				MemoryStream message = new MemoryStream();
				WebSocketReceiveResult result;
				do
				{
					result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
					if (result.MessageType == WebSocketMessageType.Close)
					{
						await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
						return;
					}
					message.Write(buffer, 0, result.Count);
				}
				while (!result.EndOfMessage);
				JsonObject frame = JsonNode.Parse(Encoding.UTF8.GetString(message.ToArray())).AsObject();
				string name = (string)frame["event"];
				JsonObject data = frame["data"] as JsonObject;
				Dictionary<string, string> fields = new Dictionary<string, string>();
				if (data != null)
				{
					foreach (KeyValuePair<string, JsonNode> pair in data)
					{
						fields[pair.Key] = pair.Value == null ? null : (pair.Value.GetValueKind() == JsonValueKind.String ? pair.Value.GetValue<string>() : pair.Value.ToJsonString());
					}
				}
				Console.WriteLine("[server] /socket/" + name + " " + FormText(fields));
				AddLog("/socket/" + name, fields);
				foreach (KeyValuePair<string, JsonNode> reply in ChatReplies(name, data))
				{
					JsonObject outFrame = new JsonObject { ["event"] = reply.Key, ["data"] = reply.Value };
					string text = outFrame.ToJsonString(new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
					Console.WriteLine("[server] -> /socket " + text);
					await socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(text)), WebSocketMessageType.Text, true, CancellationToken.None);
				}
			}
		}

		/// <summary>
		/// open -> open; groupTalkEmitMe -> groupTalkMe (the data echoed); groupTalkGetReply ->
		/// groupTalkReplyGroup (one reply event); publish -> publishMe (the data echoed, a stamp as the
		/// client writes it, "[stamp:&lt;item_id&gt;]") and publish (a character's reply). Replies come from
		/// data/chat_reply.json, filled with the message.
		/// </summary>
		List<KeyValuePair<string, JsonNode>> ChatReplies(string name, JsonObject data)
		{
			List<KeyValuePair<string, JsonNode>> replies = new List<KeyValuePair<string, JsonNode>>();
			if (name == "open")
			{
				replies.Add(new KeyValuePair<string, JsonNode>("open", null));
				return replies;
			}
			JsonObject me = data == null ? new JsonObject() : (JsonObject)data.DeepClone();
			me["reply_time"] = DateTime.Now.ToString("HH:mm");
			Dictionary<string, string> fields = new Dictionary<string, string>();
			if (data != null)
			{
				foreach (KeyValuePair<string, JsonNode> pair in data)
				{
					if (pair.Value != null && pair.Value.GetValueKind() == JsonValueKind.String)
					{
						fields[pair.Key] = pair.Value.GetValue<string>();
					}
				}
			}
			JsonNode file = null;
			string text;
			lock (this.replies)
			{
				this.replies.TryGetValue("chat_reply", out text);
			}
			if (text == null)
			{
				text = File.ReadAllText(Path.Combine(DataDir, "chat_reply.json"));
			}
			file = Fill(JsonNode.Parse(text, null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }), fields);
			if (name == "groupTalkEmitMe")
			{
				replies.Add(new KeyValuePair<string, JsonNode>("groupTalkMe", me));
			}
			else if (name == "groupTalkGetReply")
			{
				replies.Add(new KeyValuePair<string, JsonNode>("groupTalkReplyGroup", Reply(file["groupTalkReplyGroup"], data)));
			}
			else if (name == "publish")
			{
				if (me["chara_id"] == null || (string)me["chara_id"] == "")
				{
					me["chara_id"] = file["publish"]["chara_id"]?.DeepClone();
				}
				if (me["item_id"] != null && (string)me["item_id"] != "")
				{
					me["value"] = "[stamp:" + (string)me["item_id"] + "]";
				}
				replies.Add(new KeyValuePair<string, JsonNode>("publishMe", me));
				replies.Add(new KeyValuePair<string, JsonNode>("publish", Reply(file["publish"], data)));
			}
			return replies;
		}

		/// <summary>The reply template with the message's user_id, group_id and is_add, and its chara_id when the message names one.</summary>
		static JsonNode Reply(JsonNode template, JsonObject data)
		{
			JsonObject reply = (JsonObject)template.DeepClone();
			reply["reply_time"] = DateTime.Now.ToString("HH:mm");
			if (data == null)
			{
				return reply;
			}
			foreach (string key in new[] { "user_id", "group_id", "chara_id" })
			{
				if (data[key] != null && (string)data[key] != "")
				{
					reply[key] = data[key].DeepClone();
				}
			}
			if (data["master_point"] is JsonObject && reply["master_point"] is JsonObject)
			{
				reply["master_point"]["is_add"] = data["master_point"]["is_add"]?.DeepClone();
			}
			return reply;
		}
	}
}

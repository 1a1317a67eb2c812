// Stand-in for the Socket.IO client for Unity (SocketIOComponent, SocketIOEvent) and its JSONObject: talks to the game's server stand-in over a WebSocket; not the plug-in.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.WebSockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>A JSON value, held as a System.Text.Json node; ToString gives its JSON text.</summary>
public class JSONObject
{
	private static readonly JsonSerializerOptions WriteOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	internal readonly JsonNode node;

	/// <summary>Parses JSON text; blank text is the JSON null.</summary>
	public JSONObject(string json)
	{
		node = string.IsNullOrWhiteSpace(json) ? null : JsonNode.Parse(json);
	}

	internal JSONObject(JsonNode node)
	{
		this.node = node;
	}

	public override string ToString()
	{
		return ToJson(node);
	}

	internal static string ToJson(JsonNode node)
	{
		return node == null ? "null" : node.ToJsonString(WriteOptions);
	}
}

namespace SocketIO
{
	public class SocketIOEvent
	{
		public string name;
		public JSONObject data;

		public SocketIOEvent(string name, JSONObject data)
		{
			this.name = name;
			this.data = data;
		}

		public override string ToString()
		{
			return string.Format("[SocketIOEvent: name={0}, data={1}]", name, data);
		}
	}

	/// <summary>
	/// The client. It connects to GAME_SERVER (http becomes ws) + "/socket", or, without GAME_SERVER,
	/// to url as written. Each message, both ways, is one text frame {"event":name,"data":object or null}.
	/// Emits made before the connection opens wait and go out once it is open. What arrives is queued
	/// and handed to the On handlers in Update, on the main thread; "open", "close" and "error" are
	/// raised the same way as they happen.
	/// </summary>
	public class SocketIOComponent : MonoBehaviour
	{
		public string url = "ws://127.0.0.1:4567/socket.io/?EIO=4&transport=websocket";

		private readonly Dictionary<string, List<Action<SocketIOEvent>>> handlers = new Dictionary<string, List<Action<SocketIOEvent>>>();
		private readonly ConcurrentQueue<SocketIOEvent> received = new ConcurrentQueue<SocketIOEvent>();
		private readonly Channel<string> outgoing = Channel.CreateUnbounded<string>();
		private ClientWebSocket socket;
		private CancellationTokenSource cancel;
		private volatile bool running;
		// Frames after an emit wait a little real time for the server's answers, as a frame with a WWW in flight does.
		private const int ReplyWaitMs = 500;
		private const int TrailWaitMs = 150;
		private readonly ManualResetEventSlim arrived = new ManualResetEventSlim(false);
		private int awaiting;

		public void On(string ev, Action<SocketIOEvent> callback)
		{
			List<Action<SocketIOEvent>> list;
			if (!handlers.TryGetValue(ev, out list))
			{
				list = new List<Action<SocketIOEvent>>();
				handlers[ev] = list;
			}
			list.Add(callback);
		}

		public void Emit(string ev)
		{
			Emit(ev, null);
		}

		public void Emit(string ev, JSONObject data)
		{
			JsonObject message = new JsonObject();
			message["event"] = ev;
			message["data"] = data == null || data.node == null ? null : data.node.DeepClone();
			arrived.Reset();
			Interlocked.Exchange(ref awaiting, 1);
			outgoing.Writer.TryWrite(JSONObject.ToJson(message));
		}

		/// <summary>Connects unless a connection is already open or being opened.</summary>
		public void Connect()
		{
			if (running)
			{
				return;
			}
			running = true;
			string address = Address();
			cancel = new CancellationTokenSource();
			socket = new ClientWebSocket();
			Task.Run(() => Run(socket, address, cancel.Token));
		}

		private string Address()
		{
			string server = Environment.GetEnvironmentVariable("GAME_SERVER");
			if (string.IsNullOrEmpty(server))
			{
				return url;
			}
			server = server.TrimEnd('/');
			if (server.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				server = "wss://" + server.Substring("https://".Length);
			}
			else if (server.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
			{
				server = "ws://" + server.Substring("http://".Length);
			}
			return server + "/socket";
		}

		private async Task Run(ClientWebSocket ws, string address, CancellationToken token)
		{
			try
			{
				await ws.ConnectAsync(new Uri(address), token);
			}
			catch (Exception e)
			{
				if (!token.IsCancellationRequested)
				{
					Debug.Log("[SocketIOComponent] cannot connect to " + address + ": " + e.Message);
					received.Enqueue(new SocketIOEvent("error", null));
				}
				ws.Dispose();
				running = false;
				return;
			}
			received.Enqueue(new SocketIOEvent("open", null));
			using (CancellationTokenSource connection = CancellationTokenSource.CreateLinkedTokenSource(token))
			{
				Task sending = Send(ws, connection.Token);
				try
				{
					await Receive(ws, token);
					if (!token.IsCancellationRequested)
					{
						received.Enqueue(new SocketIOEvent("close", null));
					}
				}
				catch (Exception e)
				{
					if (!token.IsCancellationRequested)
					{
						Debug.Log("[SocketIOComponent] connection to " + address + " lost: " + e.Message);
						received.Enqueue(new SocketIOEvent("error", null));
						received.Enqueue(new SocketIOEvent("close", null));
					}
				}
				connection.Cancel();
				await sending;
			}
			ws.Dispose();
			running = false;
		}

		private async Task Send(ClientWebSocket ws, CancellationToken token)
		{
			try
			{
				while (await outgoing.Reader.WaitToReadAsync(token))
				{
					string text;
					while (ws.State == WebSocketState.Open && outgoing.Reader.TryPeek(out text))
					{
						await ws.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(text)), WebSocketMessageType.Text, true, token);
						outgoing.Reader.TryRead(out text);
					}
					if (ws.State != WebSocketState.Open)
					{
						return;
					}
				}
			}
			catch (Exception)
			{
				// The receive side reports the lost connection; what was not sent waits for the next one.
			}
		}

		private async Task Receive(ClientWebSocket ws, CancellationToken token)
		{
			byte[] buffer = new byte[8192];
			List<byte> message = new List<byte>();
			while (true)
			{
				WebSocketReceiveResult result = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), token);
				if (result.MessageType == WebSocketMessageType.Close)
				{
					try
					{
						await ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, token);
					}
					catch (Exception)
					{
					}
					return;
				}
				message.AddRange(new ArraySegment<byte>(buffer, 0, result.Count));
				if (!result.EndOfMessage)
				{
					continue;
				}
				string text = Encoding.UTF8.GetString(message.ToArray());
				message.Clear();
				JsonObject frame = JsonNode.Parse(text) as JsonObject;
				if (frame == null)
				{
					Debug.Log("[SocketIOComponent] not a message: " + text);
					continue;
				}
				JsonNode name = frame["event"];
				JsonNode data = frame["data"];
				received.Enqueue(new SocketIOEvent(name == null ? null : name.GetValue<string>(), data == null ? null : new JSONObject(data.DeepClone())));
				arrived.Set();
			}
		}

		void Update()
		{
			int state = Volatile.Read(ref awaiting);
			if (state != 0 && running)
			{
				// After an emit, frames wait for the server's answers: the first up to ReplyWaitMs, each further
				// one up to TrailWaitMs, until a wait passes with nothing new.
				if (received.IsEmpty && !arrived.Wait(state == 1 ? ReplyWaitMs : TrailWaitMs))
				{
					Interlocked.CompareExchange(ref awaiting, 0, state);
				}
				else
				{
					arrived.Reset();
					Interlocked.CompareExchange(ref awaiting, 2, state);
				}
			}
			SocketIOEvent e;
			while (received.TryDequeue(out e))
			{
				List<Action<SocketIOEvent>> list;
				if (e.name == null || !handlers.TryGetValue(e.name, out list))
				{
					continue;
				}
				foreach (Action<SocketIOEvent> handler in list.ToArray())
				{
					handler(e);
				}
			}
		}

		void OnDestroy()
		{
			if (cancel == null)
			{
				return;
			}
			ClientWebSocket ws = socket;
			CancellationTokenSource source = cancel;
			Task.Run(async () => {
				try
				{
					if (ws.State == WebSocketState.Open)
					{
						using (CancellationTokenSource timeout = new CancellationTokenSource(1000))
						{
							await ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, timeout.Token);
						}
					}
				}
				catch (Exception)
				{
				}
				source.Cancel();
				ws.Dispose();
			});
		}
	}
}

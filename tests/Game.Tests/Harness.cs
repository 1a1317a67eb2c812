using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// One run of the game: a fresh data folder, the server stand-in on a free loopback port, the scene table
	/// of play, and the engine stand-in reset. Disposed at the end of each test.
	/// </summary>
	public class Harness : IDisposable
	{
		public readonly GameServer.Server Server;
		public readonly string DataPath;

		public Harness()
		{
			Player.Reset();
			DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(DataPath);
			Application.persistentDataPath = DataPath;
			Server = GameServer.Server.Start(0);
			Environment.SetEnvironmentVariable("GAME_SERVER", Server.BaseUrl);
			Play.Scenes.Register();
		}

		/// <summary>Loads the scene and runs frames until the condition holds; fails past the frame limit.</summary>
		public void Load(string scene, Func<bool> until = null, int maxFrames = 600)
		{
			Player.LoadScene(scene);
			Run(until ?? (() => true), maxFrames);
		}

		/// <summary>A named player's way in: Splash, Top (top.php stored), then the start button leads to Mypage.</summary>
		public void ToMypage()
		{
			Server.Player["first_name"] = "太郎";
			Load("Splash", () => Player.ActiveScene == "Top", 1200);
			Call("TopButtonController.OnClickGameStart");
			Run(() => Player.ActiveScene == "Mypage" && MypageSceneController.Instance != null, 600);
		}

		public void Run(Func<bool> until, int maxFrames = 600)
		{
			Assert.True(Player.RunUntil(until, maxFrames), "condition not met; scene " + Player.ActiveScene + "\n" + Player.Dump());
		}

		/// <summary>Sends the game's requests to a closed loopback port, so that they fail as with no network; Online undoes it.</summary>
		public void Offline()
		{
			TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
			closed.Start();
			int port = ((IPEndPoint)closed.LocalEndpoint).Port;
			closed.Stop();
			Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + port);
		}

		public void Online()
		{
			Environment.SetEnvironmentVariable("GAME_SERVER", Server.BaseUrl);
		}

		public object Call(string target, params string[] args)
		{
			object result = Play.Program.Call(target, args);
			Player.Step(1);
			return result;
		}

		public bool Sent(string endpoint, string field = null, string value = null)
		{
			lock (Server.Log)
			{
				return Server.Log.Any(r => r.Path.EndsWith("/" + endpoint) && (field == null ||
					(r.Fields.ContainsKey(field) && (value == null || r.Fields[field] == value))));
			}
		}

		/// <summary>A popup faded fully in.</summary>
		public static bool Shown(GameObject popup)
		{
			return popup.activeInHierarchy && popup.GetComponent<CanvasGroup>().alpha == 1f;
		}

		/// <summary>The rows of a list: the live objects under its content object, in order.</summary>
		public static Transform[] Rows(GameObject contents)
		{
			return contents.transform.Cast<Transform>().Where(t => t.gameObject != null).ToArray();
		}

		/// <summary>Every text under the object, shown or not.</summary>
		public static string[] Texts(GameObject root)
		{
			return root.GetComponentsInChildren<UnityEngine.UI.Text>(true).Select(t => t.text).ToArray();
		}

		public void Dispose()
		{
			Player.Reset();
			Server.Stop();
			Environment.SetEnvironmentVariable("GAME_SERVER", null);
			try { Directory.Delete(DataPath, true); } catch (IOException) { }
		}
	}
}

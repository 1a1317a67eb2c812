// Stand-in for the Unity engine (UnityEngine) so the game's scripts run headless; not Unity.
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>Logging to standard output.</summary>
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message == null ? "Null" : message.ToString());
		}

		public static void LogError(object message)
		{
			Console.WriteLine("[error] " + (message == null ? "Null" : message.ToString()));
		}
	}

	/// <summary>Virtual time: each frame adds deltaTime (1/30 s) to time.</summary>
	public static class Time
	{
		public static float time
		{
			get { return (float)Runtime.time; }
		}

		public static float deltaTime
		{
			get { return Runtime.FrameTime; }
		}
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	/// <summary>The application's settings and paths; the data folder is settable by the start or a test.</summary>
	public static class Application
	{
		static string dataPath;

		/// <summary>Where PlayerPrefs is saved: UNITY_DATA_PATH, or ./standin-data, unless set.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (dataPath == null)
				{
					string env = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
					dataPath = Path.GetFullPath(string.IsNullOrEmpty(env) ? "standin-data" : env);
				}
				return dataPath;
			}
			set { dataPath = value == null ? null : Path.GetFullPath(value); }
		}

		public static string temporaryCachePath
		{
			get { return Directory.CreateDirectory(Path.Combine(persistentDataPath, "cache")).FullName; }
		}

		/// <summary>The files shipped with the game: StreamingAssets beside the program.</summary>
		public static string streamingAssetsPath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
		}

		public static string version
		{
			get
			{
				string env = Environment.GetEnvironmentVariable("APP_VERSION");
				return string.IsNullOrEmpty(env) ? "1.0.0" : env;
			}
		}

		public static int targetFrameRate { get; set; }

		public static NetworkReachability internetReachability
		{
			get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
			StandIn.Player.OpenedUrls.Add(url);
		}
	}

	public enum ScreenOrientation
	{
		Portrait = 1,
		LandscapeLeft = 3
	}

	/// <summary>A 750x1334 portrait screen; setting a landscape orientation turns it (width and height swap).</summary>
	public static class Screen
	{
		public static int width
		{
			get { return orientation == ScreenOrientation.LandscapeLeft ? 1334 : 750; }
		}

		public static int height
		{
			get { return orientation == ScreenOrientation.LandscapeLeft ? 750 : 1334; }
		}

		public static ScreenOrientation orientation { get; set; }
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; }
	}

	/// <summary>No touches arrive headless, but for Player.Touch: a touch on the screen during the next frame.</summary>
	public static class Input
	{
		internal static int touchFrame = -1;

		public static bool anyKeyDown
		{
			get { return Runtime.frame == touchFrame; }
		}

		internal static Vector3 touchPosition;

		/// <summary>Where the last touch was (Player.Touch).</summary>
		public static Vector3 mousePosition
		{
			get { return touchPosition; }
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && Runtime.frame == touchFrame;
		}
	}

	public class TouchScreenKeyboard
	{
		public static bool visible
		{
			get { return false; }
		}
	}

	public enum FullScreenMovieControlMode
	{
		Full,
		Minimal,
		CancelOnInput,
		Hidden
	}

	public enum FullScreenMovieScalingMode
	{
		None,
		AspectFit,
		AspectFill,
		Fill
	}

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Console.WriteLine("[engine] PlayFullScreenMovie " + path);
			return true;
		}

		public static void Vibrate()
		{
		}
	}

	public static class Caching
	{
		public static bool ready
		{
			get { return true; }
		}

		public static bool CleanCache()
		{
			return true;
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}
	}

	/// <summary>Java bridge of the Android player: there is no Java here, calls answer defaults.</summary>
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args)
		{
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return default(T);
		}

		public void Call(string methodName, params object[] args)
		{
		}

		public void CallStatic(string methodName, params object[] args)
		{
		}

		public T GetStatic<T>(string fieldName)
		{
			return default(T);
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class PropertyAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent)
		{
		}
	}
}

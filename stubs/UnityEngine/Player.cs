// Stand-in for the Unity engine (UnityEngine) so the game's scripts run headless; not Unity.
using System;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine.StandIn
{
	/// <summary>The engine's part for the start and the tests: the scene table, the frame loop, a dump of the hierarchy.</summary>
	public static class Player
	{
		/// <summary>Registers a scene: loading it makes a root GameObject named after it with the first component, and one root object for each other component, in order.</summary>
		public static void RegisterScene(string name, params Type[] rootComponents)
		{
			Runtime.scenes[name] = rootComponents ?? Type.EmptyTypes;
		}

		/// <summary>
		/// Registers an event of the absent animation clips: when an Animator's trigger, or bool set true, of that name is set
		/// on an object holding the component, the clip calls the method on it after the delay (virtual seconds).
		/// </summary>
		public static void RegisterAnimationEvent(string parameter, Type component, string method, float delay)
		{
			Runtime.animationEvents.Add(new System.Collections.Generic.KeyValuePair<string, Tuple<Type, string, float>>(parameter, Tuple.Create(component, method, delay)));
		}

		/// <summary>Loads a scene now (outside a frame): its objects get Awake/OnEnable now, Start on the next frame.</summary>
		public static void LoadScene(string name)
		{
			Runtime.RequestScene(name);
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++)
			{
				Runtime.Step();
			}
		}

		/// <summary>Runs frames until the condition holds (checked before each frame); false when maxFrames ran out.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition())
				{
					return true;
				}
				Runtime.Step();
			}
			return condition();
		}

		public static string ActiveScene
		{
			get { return Runtime.activeScene; }
		}

		/// <summary>Sets Application.persistentDataPath (where PlayerPrefs is saved).</summary>
		public static string DataPath
		{
			get { return Application.persistentDataPath; }
			set { Application.persistentDataPath = value; }
		}

		/// <summary>Destroys every object (DontDestroyOnLoad ones too) and resets virtual time; the scene table stays.</summary>
		public static void Reset()
		{
			Runtime.ResetAll();
			PlayerPrefs.Forget();
		}

		/// <summary>The hierarchy: one line per object, indented, with its active flag and the texts it shows; inactive objects without their children.</summary>
		public static string Dump()
		{
			StringBuilder sb = new StringBuilder();
			foreach (GameObject go in Runtime.Snapshot())
			{
				if (!go.destroyed && go.transform.parentTransform == null)
				{
					DumpOne(sb, go, 0);
				}
			}
			return sb.ToString();
		}

		static void DumpOne(StringBuilder sb, GameObject go, int depth)
		{
			sb.Append(new string(' ', depth * 2)).Append(go.name);
			if (!go.activeSelf)
			{
				sb.Append(" (inactive)");
			}
			foreach (Component c in go.components)
			{
				Text text = c as Text;
				if (text != null && !string.IsNullOrEmpty(text.text))
				{
					sb.Append(" text=\"").Append(text.text.Replace("\n", "\\n")).Append('"');
				}
				InputField input = c as InputField;
				if (input != null)
				{
					sb.Append(" input=\"").Append(input.text).Append('"');
				}
			}
			sb.Append('\n');
			if (!go.activeSelf)
			{
				return;
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				DumpOne(sb, child.gameObject, depth + 1);
			}
		}
	}
}

using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;

namespace Play
{
	/// <summary>
	/// The program's start: does the engine's part (scene table, frames) and reads commands from standard input.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			GameServer.Server server = null;
			if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER")))
			{
				server = GameServer.Server.Start(0);
				// Publishing the local server's BaseUrl in the variable means later reads of
				// GAME_SERVER in this process see it.
				Environment.SetEnvironmentVariable("GAME_SERVER", server.BaseUrl);
			}
			Scenes.Register();
			Player.LoadScene("Splash");
			Player.Step(1);
			string line;
			while ((line = Console.In.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				Console.WriteLine("> " + line);
				if (line == "quit") break;
				try
				{
					Run(line);
				}
				catch (Exception e)
				{
					// Method.Invoke wraps a thrown exception in a TargetInvocationException, so
					// the inner exception's message is printed when there is one.
					Console.WriteLine("error: " + (e.InnerException ?? e).Message);
				}
			}
			if (server != null) server.Stop();
			return 0;
		}

		public static void Run(string line)
		{
			// Splitting into at most three parts keeps the arguments together. For example, "call
			// Foo.Bar 1 2" gives "call", "Foo.Bar" and "1 2", and Call splits the last part again.
			string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			switch (parts[0])
			{
			case "wait":
				// Seconds become frames at 30 per second, with at least one. "wait 0.5" steps 15
				// frames, and "wait 0.01" rounds to 0, so it steps 1.
				Player.Step(Math.Max(1, (int)Math.Round(float.Parse(parts[1], CultureInfo.InvariantCulture) * 30)));
				break;
			case "show":
				Console.WriteLine(Player.Dump());
				break;
			case "scene":
				Console.WriteLine(Player.ActiveScene);
				break;
			case "call":
				Call(parts[1], parts.Length > 2 ? parts[2].Split(' ') : new string[0]);
				Player.Step(1);
				break;
			case "set":
				Set(parts[1], parts.Length > 2 ? parts[2] : "");
				break;
			case "press":
				// The optional third part is a count that defaults to 1; Press returns false when
				// no active button matches.
				if (!Player.Press(parts[1], parts.Length > 2 ? int.Parse(parts[2]) : 1)) Console.WriteLine("no active button " + parts[1]);
				Player.Step(1);
				break;
			case "touch":
				// The whole line is split again, so the two coordinates are the second and third
				// words; with no coordinates the touch has no position.
				string[] point = parts.Length > 1 ? line.Split(' ') : null;
				if (point != null) Player.Touch(float.Parse(point[1], CultureInfo.InvariantCulture), float.Parse(point[2], CultureInfo.InvariantCulture));
				else Player.Touch();
				Player.Step(1);
				break;
			default:
				Console.WriteLine("unknown command: " + parts[0]);
				break;
			}
		}

		/// <summary>Invokes a public method on the active component of that type, as a tap on a button wired to it.</summary>
		public static object Call(string target, params string[] args)
		{
			// The last dot separates the type from the member, so namespaced type names work. A
			// target with no dot makes Substring throw, and the main loop prints that error.
			int dot = target.LastIndexOf('.');
			Component component = Find(target.Substring(0, dot));
			string name = target.Substring(dot + 1);
			MethodInfo method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
				.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
			if (method == null) throw new MissingMethodException(target + " with " + args.Length + " argument(s)");
			object[] values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
			object result = method.Invoke(component, values);
			// A returned IEnumerator is started as a coroutine on the component, as the engine
			// would run it; this cast requires a MonoBehaviour.
			if (result is System.Collections.IEnumerator) ((MonoBehaviour)component).StartCoroutine((System.Collections.IEnumerator)result);
			return result;
		}

		/// <summary>Types into an InputField (or the one on a GameObject field), sets a Text or moves a Slider, found as a component type or a GameObject name.</summary>
		public static void Set(string target, string text)
		{
			int dot = target.LastIndexOf('.');
			string owner = target.Substring(0, dot), field = target.Substring(dot + 1);
			object value = null;
			Component component = FindOrNull(owner);
			if (component != null)
			{
				FieldInfo info = component.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				if (info == null) throw new MissingFieldException(target);
				value = info.GetValue(component);
				// A GameObject field stands for the InputField on that object.
				if (value is GameObject) value = ((GameObject)value).GetComponent<UnityEngine.UI.InputField>();
				if (value is UnityEngine.UI.Slider)
				{
					((UnityEngine.UI.Slider)value).value = float.Parse(text, CultureInfo.InvariantCulture);
					return;
				}
				// Any other field is assigned the text converted to the field's type.
				if (!(value is UnityEngine.UI.InputField) && !(value is UnityEngine.UI.Text))
				{
					info.SetValue(component, Convert(text, info.FieldType));
					return;
				}
			}
			else
			{
				GameObject go = GameObject.Find(owner);
				// Here the owner is a GameObject name. The field "text" means the InputField on
				// that object itself; any other field names a child whose InputField is used.
				value = field == "text" ? (object)go.GetComponent<UnityEngine.UI.InputField>() : go.transform.Find(field).GetComponent<UnityEngine.UI.InputField>();
			}
			if (value is UnityEngine.UI.InputField) ((UnityEngine.UI.InputField)value).text = text;
			else ((UnityEngine.UI.Text)value).text = text;
		}

		static Component FindOrNull(string typeName)
		{
			// The type is searched by short or full name in three assemblies, and the first match
			// is used; null means no such type.
			Type type = typeof(SplashSceneController).Assembly.GetTypes().Concat(typeof(GameObject).Assembly.GetTypes()).Concat(typeof(UniWebView).Assembly.GetTypes())
				.FirstOrDefault(t => t.Name == typeName || t.FullName == typeName);
			if (type == null) return null;
			return (Component)UnityEngine.Object.FindObjectOfType(type);
		}

		static Component Find(string typeName)
		{
			Component component = FindOrNull(typeName);
			if (component == null) throw new InvalidOperationException("no live " + typeName);
			return component;
		}

		/// <summary>
		/// Ints and floats parse with the invariant culture, and enums parse by member name; other
		/// types go through ChangeType.
		/// </summary>
		static object Convert(string text, Type type)
		{
			if (type == typeof(string)) return text;
			if (type == typeof(int)) return int.Parse(text, CultureInfo.InvariantCulture);
			if (type == typeof(float)) return float.Parse(text, CultureInfo.InvariantCulture);
			if (type == typeof(bool)) return bool.Parse(text);
			if (type.IsEnum) return Enum.Parse(type, text);
			return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}
	}
}

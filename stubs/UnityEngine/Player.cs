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

		/// <summary>Registers a scene whose root object bears its own name in the absent scene (e.g. "Controller", which the code finds by name).</summary>
		public static void RegisterScene(string name, string rootName, params Type[] rootComponents)
		{
			RegisterScene(name, rootComponents);
			Runtime.sceneRoots[name] = rootName;
		}

		/// <summary>
		/// Registers an event of the absent animation clips: when an Animator's trigger, or bool set true, of that name is set
		/// on an object holding the component, the clip calls the method on it after the delay (virtual seconds).
		/// </summary>
		public static void RegisterAnimationEvent(string parameter, Type component, string method, float delay)
		{
			System.Collections.Generic.KeyValuePair<string, Tuple<Type, string, float>> clip = new System.Collections.Generic.KeyValuePair<string, Tuple<Type, string, float>>(parameter, Tuple.Create(component, method, delay));
			if (!Runtime.animationEvents.Contains(clip))
			{
				Runtime.animationEvents.Add(clip);
			}
		}

		/// <summary>
		/// Registers the clip that an absent animator plays by itself (its default state): when the component starts, the
		/// clip's event at its end calls the method on it after the clip's length (virtual seconds).
		/// </summary>
		public static void RegisterDefaultClip(Type component, string method, float length)
		{
			RegisterAnimationEvent(null, component, method, length);
		}

		/// <summary>
		/// Registers what the absent scene holds in a component's field in place of a blank (e.g. an inspector array's
		/// entries): value makes it for each new component, given the component's object.
		/// </summary>
		public static void RegisterFieldValue(Type owner, string field, Func<GameObject, object> value)
		{
			Serial.fieldValues[Tuple.Create(owner, field)] = value;
		}

		/// <summary>
		/// Registers a button that the absent scene or prefab wires in its inspector to a method of a component on the same
		/// object (e.g. a list cell's tap): Press on an object holding the component calls it on that component.
		/// </summary>
		public static void RegisterButton(Type component, string method)
		{
			wiredButtons[component] = method;
		}

		static readonly System.Collections.Generic.Dictionary<Type, string> wiredButtons = new System.Collections.Generic.Dictionary<Type, string>();

		/// <summary>
		/// Registers what the absent scene holds in a component's field: the blank object made for that field of the owner type
		/// gets the components; when active is false it starts inactive (a closed popup), so their OnEnable waits for SetActive(true).
		/// </summary>
		public static void RegisterField(Type owner, string field, bool active, params Type[] components)
		{
			Serial.fieldParts[Tuple.Create(owner, field)] = Tuple.Create(active, components);
		}

		/// <summary>
		/// Registers what the absent scene holds inside the object of a component's field (e.g. a grid's cells with their
		/// data): build gets that object right after it is made for the field.
		/// </summary>
		public static void RegisterFieldContents(Type owner, string field, Action<GameObject> build)
		{
			Serial.fieldContents[Tuple.Create(owner, field)] = build;
		}

		/// <summary>
		/// Marks an object (and its clones) as holding none of these component types, as in the absent scene: GetComponent
		/// then gives null for them instead of a blank (for code that tells its rows apart by a component).
		/// </summary>
		public static void HoldsNone(GameObject go, params Type[] types)
		{
			go.holdsNone = new System.Collections.Generic.HashSet<Type>(types);
		}

		/// <summary>
		/// Registers a field that holds, in the absent scene, the same object as another component's field: the component of
		/// that type on the owner's object or above it, whose field was filled first (e.g. a panel that shows the scene's grid).
		/// </summary>
		public static void RegisterSharedField(Type owner, string field, Type other, string otherField)
		{
			Serial.sharedFields[Tuple.Create(owner, field)] = Tuple.Create(other, otherField);
		}

		/// <summary>
		/// Registers a component that sits on a list's content object, which its code clears of rows: the blanks for its
		/// fields are made beside it (under its parent), as the absent scene held them, not among the rows.
		/// </summary>
		public static void RegisterList(Type component)
		{
			Serial.listOwners.Add(component);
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

		/// <summary>A touch on the screen (not on a button): Input.anyKeyDown and GetMouseButtonDown(0) hold during the next frame.</summary>
		public static void Touch()
		{
			Input.touchFrame = Runtime.frame + 1;
		}

		/// <summary>A touch at a point of the screen, which the camera stand-in maps onto the same world point: Input.mousePosition stays there.</summary>
		public static void Touch(float x, float y)
		{
			Input.touchPosition = new Vector3(x, y, 0f);
			Touch();
		}

		/// <summary>Registers what the absent scene holds beside its registered components (e.g. a named object with its art): build runs once the scene's roots are made.</summary>
		public static void RegisterSceneContents(string name, Action build)
		{
			Runtime.sceneContents[name] = build;
		}

		/// <summary>
		/// A tap on a button: the n-th (from 1) active object of that name, counted in the order Dump prints, has its
		/// Button's onClick invoked (after the inspector's call, RegisterButton) when the button is interactable. False when there is no such button.
		/// </summary>
		public static bool Press(string name, int n = 1)
		{
			System.Collections.Generic.List<GameObject> found = new System.Collections.Generic.List<GameObject>();
			foreach (GameObject go in Runtime.Snapshot())
			{
				if (!go.destroyed && go.transform.parentTransform == null)
				{
					Collect(go, name, found);
				}
			}
			GameObject target = n >= 1 && n <= found.Count ? found[n - 1] : null;
			Component wired = target != null ? target.components.Find(c => Object.IsAlive(c) && wiredButtons.ContainsKey(c.GetType())) : null;
			Button button = wired != null ? wired.GetComponent<Button>() : target != null ? target.components.Find(c => c is Button) as Button : null;
			if (button == null || !button.enabled || !button.interactable)
			{
				return false;
			}
			if (wired != null)
			{
				// The inspector's call runs before the listeners the code added, as Unity's persistent calls do.
				wired.GetType().GetMethod(wiredButtons[wired.GetType()], Type.EmptyTypes).Invoke(wired, null);
			}
			button.onClick.Invoke();
			return true;
		}

		static void Collect(GameObject go, string name, System.Collections.Generic.List<GameObject> found)
		{
			if (!go.activeSelf)
			{
				return;
			}
			if (go.name == name)
			{
				found.Add(go);
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				Collect(child.gameObject, name, found);
			}
		}

		/// <summary>The pages the game opened in the browser (Application.OpenURL), oldest first; Reset clears them.</summary>
		public static readonly System.Collections.Generic.List<string> OpenedUrls = new System.Collections.Generic.List<string>();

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
			OpenedUrls.Clear();
			Screen.orientation = default(ScreenOrientation);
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

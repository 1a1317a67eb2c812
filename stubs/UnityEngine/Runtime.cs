// Stand-in for the Unity engine (UnityEngine) so the game's scripts run headless; not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The engine's state: live objects, the message calls, the coroutine scheduler, destruction and scene switches.
	/// One frame (Step): time advances; Start for scripts not started yet; Update; coroutines; LateUpdate;
	/// end-of-frame coroutines; then pending destroys and a pending scene load take effect (as in Unity, a scene
	/// loaded during a frame replaces the old one at the end of that frame, so the coroutine that asked for it
	/// finishes its step first).
	/// </summary>
	internal static class Runtime
	{
		/// <summary>
		/// Each frame advances time by a fixed 1/30 s in this stub, unlike Unity, where the frame
		/// length follows real time.
		/// </summary>
		internal const float FrameTime = 1f / 30f;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<KeyValuePair<double, Object>> delayedDestroy = new List<KeyValuePair<double, Object>>();
		static readonly Dictionary<ValueTuple<Type, string, int>, MethodInfo> methodCache = new Dictionary<ValueTuple<Type, string, int>, MethodInfo>();
		internal static readonly Dictionary<string, Type[]> scenes = new Dictionary<string, Type[]>();
		internal static readonly Dictionary<string, string> sceneRoots = new Dictionary<string, string>();
		internal static readonly Dictionary<string, Action> sceneContents = new Dictionary<string, Action>();

		internal static double time;
		internal static int frame;
		internal static bool inFrame;
		internal static bool beforeEndOfFrame;
		internal static string activeScene = "";
		static string pendingScene;
		static bool building;
		static AsyncOperation pendingSceneOp;

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		/// <summary>Takes an object out of the scene: an asset (a prefab from a bundle or Resources).</summary>
		internal static void MakeAsset(GameObject go)
		{
			go.isAsset = true;
			objects.Remove(go);
		}

		internal static List<GameObject> Snapshot()
		{
			return new List<GameObject>(objects);
		}

		// ---- messages ----

		/// <summary>The parameterless (argCount 0) or any (-1) method of that name, any access, declared in the type or a base.</summary>
		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			ValueTuple<Type, string, int> key = new ValueTuple<Type, string, int>(type, name, argCount);
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found))
			{
				return found;
			}
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && !m.IsGenericMethodDefinition && (argCount < 0 || m.GetParameters().Length == argCount))
					{
						found = m;
						break;
					}
				}
				if (found != null)
				{
					break;
				}
			}
			methodCache[key] = found;
			return found;
		}

		// ---- animation events: what the absent clips call on their object when an animator parameter is set ----

		internal static readonly List<KeyValuePair<string, Tuple<Type, string, float>>> animationEvents = new List<KeyValuePair<string, Tuple<Type, string, float>>>();
		static readonly List<KeyValuePair<double, KeyValuePair<MonoBehaviour, string>>> dueAnimationEvents = new List<KeyValuePair<double, KeyValuePair<MonoBehaviour, string>>>();

		internal static void AnimatorParameterSet(Animator animator, string parameter)
		{
			foreach (KeyValuePair<string, Tuple<Type, string, float>> e in animationEvents)
			{
				MonoBehaviour target = e.Key == parameter ? Runtime.FindComponent(animator.gameObject, e.Value.Item1) as MonoBehaviour : null;
				if (target != null)
				{
					dueAnimationEvents.Add(new KeyValuePair<double, KeyValuePair<MonoBehaviour, string>>(time + e.Value.Item3, new KeyValuePair<MonoBehaviour, string>(target, e.Value.Item2)));
				}
			}
		}

		/// <summary>Player.RegisterDefaultClip (events registered without a parameter): the clip plays from the component's start.</summary>
		static void DefaultClipStarted(MonoBehaviour mb)
		{
			foreach (KeyValuePair<string, Tuple<Type, string, float>> e in animationEvents)
			{
				if (e.Key == null && e.Value.Item1.IsInstanceOfType(mb))
				{
					dueAnimationEvents.Add(new KeyValuePair<double, KeyValuePair<MonoBehaviour, string>>(time + e.Value.Item3, new KeyValuePair<MonoBehaviour, string>(mb, e.Value.Item2)));
				}
			}
		}

		internal static void Send(MonoBehaviour mb, string message)
		{
			MethodInfo m = FindMethod(mb.GetType(), message, 0);
			if (m == null)
			{
				return;
			}
			object result;
			try
			{
				result = m.Invoke(mb, null);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
				return;
			}
			IEnumerator routine = result as IEnumerator;
			if (routine != null)
			{
				StartCoroutine(mb, routine, message);
			}
		}

		internal static void LogException(Exception e)
		{
			Console.WriteLine(e.GetType().FullName + ": " + e.Message);
			Console.WriteLine(e.StackTrace);
		}

		// ---- components and activation ----

		internal static bool CanAdd(Type t)
		{
			return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters;
		}

		internal static Component FindComponent(GameObject go, Type t)
		{
			foreach (Component c in go.components)
			{
				if (Object.IsAlive(c) && t.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		/// <summary>Adds a component: serialized fields filled (depth bounds the fill), then Awake/OnEnable when the object is active.</summary>
		internal static Component AddComponent(GameObject go, Type type, int depth)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				return go.transform;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = go;
			go.components.Add(c);
			Serial.Fill(c, depth);
			ReconcileOne(c);
			return c;
		}

		internal static void Blank(Component c)
		{
			if (c != null)
			{
				c.OnBlank();
			}
		}

		/// <summary>Brings the messages of an object and its children in line with their active and enabled state.</summary>
		internal static void Reconcile(GameObject go)
		{
			if (go == null)
			{
				return;
			}
			foreach (Component c in go.components.ToArray())
			{
				ReconcileOne(c);
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				Reconcile(child.gameObject);
			}
		}

		static void ReconcileOne(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.destroyed || mb.go == null)
			{
				return;
			}
			bool active = mb.go.activeInHierarchy;
			if (active && !mb.awoken)
			{
				mb.awoken = true;
				Send(mb, "Awake");
				if (mb.destroyed)
				{
					return;
				}
				active = mb.go.activeInHierarchy;
			}
			bool live = active && mb.enabledFlag && mb.awoken;
			if (live && !mb.onEnableCalled)
			{
				mb.onEnableCalled = true;
				Send(mb, "OnEnable");
			}
			else if (!live && mb.onEnableCalled)
			{
				mb.onEnableCalled = false;
				Send(mb, "OnDisable");
			}
			if (!mb.go.activeInHierarchy)
			{
				StopCoroutines(mb, null, null);
			}
		}

		// ---- destruction ----

		internal static void Destroy(Object obj, float delay)
		{
			if (!Object.IsAlive(obj))
			{
				return;
			}
			if (delay > 0f)
			{
				delayedDestroy.Add(new KeyValuePair<double, Object>(time + delay, obj));
			}
			else if (inFrame || building)
			{
				if (!pendingDestroy.Contains(obj))
				{
					pendingDestroy.Add(obj);
				}
			}
			else
			{
				// Outside a frame or a scene build, the object is destroyed at once here, whereas
				// Unity always defers Destroy until after the current Update loop.
				DestroyNow(obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (!Object.IsAlive(obj))
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null)
			{
				DestroyGameObject(go);
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				if (c is Transform)
				{
					DestroyGameObject(c.gameObject);
					return;
				}
				DestroyComponent(c);
				return;
			}
			obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (mb.onEnableCalled)
				{
					mb.onEnableCalled = false;
					Send(mb, "OnDisable");
				}
				StopCoroutines(mb, null, null);
				if (mb.awoken)
				{
					Send(mb, "OnDestroy");
				}
			}
			c.destroyed = true;
			c.go.components.Remove(c);
		}

		static void DestroyGameObject(GameObject go)
		{
			if (go.destroyed)
			{
				return;
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				DestroyGameObject(child.gameObject);
			}
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is Transform))
				{
					DestroyComponent(c);
				}
			}
			go.destroyed = true;
			Transform t = go.transform;
			t.destroyed = true;
			if (t.parentTransform != null)
			{
				t.parentTransform.children.Remove(t);
				t.parentTransform = null;
			}
			objects.Remove(go);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				return null;
			}
			if (owner.destroyed || owner.go == null || !owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.methodName = methodName;
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName, Coroutine which)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.owner != (object)owner || co.done)
				{
					continue;
				}
				if (methodName != null && co.methodName != methodName)
				{
					continue;
				}
				if (which != null && co != (object)which)
				{
					continue;
				}
				Finish(co);
			}
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			co.stack.Clear();
			coroutines.Remove(co);
		}

		/// <summary>Runs the coroutine up to its next wait; nested IEnumerators run inside it.</summary>
		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				if (co.stack.Count == 0)
				{
					Finish(co);
					return;
				}
				IEnumerator top = co.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					LogException(e);
					Finish(co);
					return;
				}
				if (co.done)
				{
					return;
				}
				if (!moved)
				{
					co.stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator && !(y is CustomYieldInstruction))
				{
					co.stack.Push((IEnumerator)y);
					continue;
				}
				co.waitOn = y;
				co.waitSetFrame = frame;
				co.endOfFrame = y is WaitForEndOfFrame;
				co.waitSetBeforeEnd = inFrame && beforeEndOfFrame;
				WaitForSeconds w = y as WaitForSeconds;
				co.waitUntilTime = w == null ? 0 : time + w.seconds - 1e-6;
				return;
			}
		}

		static bool Ready(Coroutine co, bool endOfFramePhase)
		{
			object y = co.waitOn;
			if (co.endOfFrame)
			{
				// Set before this frame's end-of-frame phase: resume there; otherwise at the next one.
				return endOfFramePhase && (co.waitSetFrame < frame || (co.waitSetFrame == frame && co.waitSetBeforeEnd));
			}
			if (endOfFramePhase || co.waitSetFrame >= frame)
			{
				return false;
			}
			if (y is WaitForSeconds)
			{
				return time >= co.waitUntilTime;
			}
			CustomYieldInstruction custom = y as CustomYieldInstruction;
			if (custom != null)
			{
				return !custom.keepWaiting;
			}
			Coroutine other = y as Coroutine;
			if (other != null)
			{
				return other.done;
			}
			AsyncOperation op = y as AsyncOperation;
			if (op != null)
			{
				return op.done;
			}
			return true;
		}

		static void RunCoroutines(bool endOfFramePhase)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done)
				{
					continue;
				}
				MonoBehaviour owner = co.owner;
				if (owner.destroyed || owner.go == null || !owner.go.activeInHierarchy)
				{
					Finish(co);
					continue;
				}
				if (Ready(co, endOfFramePhase))
				{
					Advance(co);
				}
			}
		}

		// ---- the frame ----

		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.destroyed && mb.enabledFlag)
					{
						list.Add(mb);
					}
				}
			}
			return list;
		}

		static bool Live(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enabledFlag && mb.go != null && mb.go.activeInHierarchy;
		}

		internal static void Step()
		{
			WWW.WaitForNetwork();
			inFrame = true;
			beforeEndOfFrame = true;
			frame++;
			time += FrameTime;
			try
			{
				foreach (KeyValuePair<double, Object> d in delayedDestroy.ToArray())
				{
					if (time >= d.Key - 1e-6)
					{
						delayedDestroy.Remove(d);
						Destroy(d.Value, 0f);
					}
				}
				foreach (MonoBehaviour mb in LiveBehaviours())
				{
					if (!mb.started && Live(mb))
					{
						mb.started = true;
						Send(mb, "Start");
						DefaultClipStarted(mb);
					}
				}
				// Physics advances by one step of the frame's length per frame, and this loop
				// sends no FixedUpdate; Unity instead runs fixed-timestep steps, which can be none
				// or several in a frame, each with FixedUpdate.
				Physics2D.Simulate((float)FrameTime);
				foreach (MonoBehaviour mb in LiveBehaviours())
				{
					if (mb.started && Live(mb))
					{
						Send(mb, "Update");
					}
				}
				foreach (KeyValuePair<double, KeyValuePair<MonoBehaviour, string>> e in dueAnimationEvents.ToArray())
				{
					if (time >= e.Key - 1e-6)
					{
						dueAnimationEvents.Remove(e);
						if (Live(e.Value.Key))
						{
							Send(e.Value.Key, e.Value.Value);
						}
					}
				}
				RunCoroutines(false);
				foreach (MonoBehaviour mb in LiveBehaviours())
				{
					if (mb.started && Live(mb))
					{
						Send(mb, "LateUpdate");
					}
				}
				beforeEndOfFrame = false;
				RunCoroutines(true);
			}
			finally
			{
				inFrame = false;
			}
			DestroyPending();
			if (pendingScene != null)
			{
				string name = pendingScene;
				AsyncOperation op = pendingSceneOp;
				pendingScene = null;
				pendingSceneOp = null;
				BuildScene(name);
				if (op != null)
				{
					op.done = true;
				}
			}
		}

		// ---- scenes ----

		internal static AsyncOperation RequestScene(string name)
		{
			AsyncOperation op = new AsyncOperation();
			if (inFrame || building)
			{
				pendingScene = name;
				pendingSceneOp = op;
			}
			else
			{
				BuildScene(name);
				op.done = true;
			}
			return op;
		}

		/// <summary>Destroys what is not DontDestroyOnLoad and builds the scene: a root named after it with the registered components.</summary>
		internal static void BuildScene(string name)
		{
			building = true;
			try
			{
				BuildSceneNow(name);
			}
			finally
			{
				building = false;
			}
			if (!inFrame)
			{
				DestroyPending();
			}
		}

		static void DestroyPending()
		{
			while (pendingDestroy.Count > 0)
			{
				Object o = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				DestroyNow(o);
			}
		}

		static void BuildSceneNow(string name)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && go.transform.parentTransform == null && !go.dontDestroyOnLoad)
				{
					DestroyGameObject(go);
				}
			}
			pendingDestroy.RemoveAll(o => !Object.IsAlive(o));
			activeScene = name;
			Type[] types;
			if (!scenes.TryGetValue(name, out types))
			{
				Console.WriteLine("[engine] scene '" + name + "' is not registered; loaded empty");
				return;
			}
			// The first component sits on the scene's root; each other one on a root object of its own (named after
			// its type), as the scene's managers do, so that one calling DontDestroyOnLoad keeps only itself.
			for (int i = 0; i < types.Length; i++)
			{
				AddComponent(new GameObject(i == 0 ? (sceneRoots.ContainsKey(name) ? sceneRoots[name] : name) : types[i].Name), types[i], 0);
			}
			Action build;
			if (sceneContents.TryGetValue(name, out build))
			{
				build();
			}
		}

		internal static void ResetAll()
		{
			// Again while an OnDestroy made a new object (e.g. a singleton's Instance), so that none outlives the reset.
			for (int round = 0; round < 10 && objects.Exists(go => !go.destroyed && go.transform.parentTransform == null); round++)
			{
				foreach (GameObject go in objects.ToArray())
				{
					if (!go.destroyed && go.transform.parentTransform == null)
					{
						DestroyGameObject(go);
					}
				}
			}
			objects.Clear();
			foreach (Coroutine co in coroutines.ToArray())
			{
				Finish(co);
			}
			pendingDestroy.Clear();
			delayedDestroy.Clear();
			dueAnimationEvents.Clear();
			pendingScene = null;
			pendingSceneOp = null;
			time = 0;
			frame = 0;
			Input.touchFrame = -1;
			Input.touchPosition = new Vector3(0f, 0f, 0f);
			Physics2D.Reset();
			activeScene = "";
		}

		// ---- lookups ----

		internal static GameObject FindByName(string name)
		{
			if (name.IndexOf('/') >= 0)
			{
				string[] parts = name.TrimStart('/').Split('/');
				foreach (GameObject go in objects.ToArray())
				{
					if (go.transform.parentTransform == null && go.name == parts[0] && go.activeInHierarchy)
					{
						GameObject found = FindPath(go.transform, parts, 1);
						if (found != null)
						{
							return found;
						}
					}
				}
				return null;
			}
			foreach (GameObject go in objects.ToArray())
			{
				if (go.name == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		static GameObject FindPath(Transform t, string[] parts, int index)
		{
			if (index == parts.Length)
			{
				return t.gameObject.activeInHierarchy ? t.gameObject : null;
			}
			foreach (Transform c in t.children)
			{
				if (c.name == parts[index])
				{
					GameObject found = FindPath(c, parts, index + 1);
					if (found != null)
					{
						return found;
					}
				}
			}
			return null;
		}

		internal static bool AnyAlive()
		{
			return objects.Count > 0;
		}
	}
}

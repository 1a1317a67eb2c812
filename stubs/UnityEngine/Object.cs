// Stand-in for the Unity engine (UnityEngine) so the game's scripts run headless; not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Base of everything the engine owns: a name, Unity's "destroyed equals null", Instantiate/Destroy/Find.</summary>
	public class Object
	{
		internal bool destroyed;
		string objName = "";

		// Non-virtual, so src classes may hide it with their own field "name".
		public string name
		{
			get { return GetObjName(); }
			set { SetObjName(value); }
		}

		internal virtual string GetObjName() { return objName; }
		internal virtual void SetObjName(string value) { objName = value ?? ""; }

		internal static bool IsAlive(Object o)
		{
			return (object)o != null && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !IsAlive(a);
			bool bNull = !IsAlive(b);
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return IsAlive(o);
		}

		public override bool Equals(object other)
		{
			if (other == null)
			{
				return !IsAlive(this);
			}
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		internal Object ShallowCopy()
		{
			return (Object)MemberwiseClone();
		}

		/// <summary>Clones a GameObject with its components (field values copied, references inside the tree remapped) and children.</summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original);
		}

		/// <summary>Destroys at the end of the current frame (at once when no frame runs), as Unity does.</summary>
		public static void Destroy(Object obj)
		{
			Runtime.Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			Runtime.Destroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component)
			{
				go = ((Component)target).gameObject;
			}
			if (go != null)
			{
				go.transform.root.gameObject.dontDestroyOnLoad = true;
			}
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		/// <summary>The first live component (or GameObject) of that type on an object active in the hierarchy.</summary>
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Runtime.Snapshot())
			{
				if (!IsAlive(go) || !go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					return go;
				}
				foreach (Component c in go.components)
				{
					if (IsAlive(c) && type.IsInstanceOfType(c))
					{
						return c;
					}
				}
			}
			return null;
		}
	}

	/// <summary>An object of the hierarchy: components, a transform, an active flag.</summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		/// <summary>Player.HoldsNone: component types this object (and its clones) lacks in the absent scene.</summary>
		internal HashSet<Type> holdsNone;
		internal bool dontDestroyOnLoad;
		internal string tag = "Untagged";
		internal bool isAsset;
		RectTransform tr;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			tr = new RectTransform();
			tr.go = this;
			components.Add(tr);
			Runtime.Register(this);
		}

		internal GameObject(string name, bool register)
		{
			this.name = name;
			if (register)
			{
				tr = new RectTransform();
				tr.go = this;
				components.Add(tr);
				Runtime.Register(this);
			}
		}

		internal void SetTransform(RectTransform t)
		{
			tr = t;
		}

		public Transform transform
		{
			get { return tr; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public int layer { get; set; }

		public bool activeSelf
		{
			get { return activeSelfFlag; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || isAsset || !activeSelfFlag)
				{
					return false;
				}
				Transform p = tr.parentTransform;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (destroyed || activeSelfFlag == value)
			{
				return;
			}
			activeSelfFlag = value;
			Runtime.Reconcile(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			return Runtime.AddComponent(this, componentType, 0);
		}

		/// <summary>The component of type T; when the object has none, a blank T is added, as the absent scene would have held one.</summary>
		public T GetComponent<T>()
		{
			Component found = Runtime.FindComponent(this, typeof(T));
			if (found == null && !destroyed && Runtime.CanAdd(typeof(T)) && (holdsNone == null || !holdsNone.Contains(typeof(T))))
			{
				found = Runtime.AddComponent(this, typeof(T), 1);
				Runtime.Blank(found);
			}
			return found == null ? default(T) : (T)(object)found;
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return tr.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			tr.GetComponentsInChildren<T>(includeInactive, list);
			return list.ToArray();
		}

		/// <summary>The live object with that name (or path) active in the hierarchy; a blank root of that name when there is none.</summary>
		public static GameObject Find(string name)
		{
			GameObject found = Runtime.FindByName(name);
			if (found == null)
			{
				found = new GameObject(name);
			}
			return found;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Runtime.Snapshot())
			{
				if (IsAlive(go) && go.activeInHierarchy && go.tag == tag)
				{
					list.Add(go);
				}
			}
			return list.ToArray();
		}
	}
}

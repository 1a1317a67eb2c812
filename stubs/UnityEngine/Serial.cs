// Stand-in for the Unity engine (UnityEngine) so the game's scripts run headless; not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Fills what the absent scenes would have set: each serialized field (public, or [SerializeField]) of a game
	/// component that is still null gets a blank as Unity's serializer would leave it. Components made for fields are
	/// filled in turn down to MaxDepth; deeper ones, and a type already being filled (a cycle), get no fill.
	/// </summary>
	internal static class Serial
	{
		internal const int MaxDepth = 2;
		internal const int ListLength = 10;
		static readonly HashSet<Type> filling = new HashSet<Type>();
		static readonly Assembly engine = typeof(Object).Assembly;
		/// <summary>Player.RegisterList: components whose own object's children are rows their code clears.</summary>
		internal static readonly HashSet<Type> listOwners = new HashSet<Type>();
		/// <summary>Player.RegisterField: (owner type, field) -> (active, components of the object in that field).</summary>
		internal static readonly Dictionary<Tuple<Type, string>, Tuple<bool, Type[]>> fieldParts = new Dictionary<Tuple<Type, string>, Tuple<bool, Type[]>>();
		/// <summary>Player.RegisterSharedField: (owner type, field) -> (type of a component above, its field holding the same object).</summary>
		internal static readonly Dictionary<Tuple<Type, string>, Tuple<Type, string>> sharedFields = new Dictionary<Tuple<Type, string>, Tuple<Type, string>>();
		/// <summary>Player.RegisterFieldContents: (owner type, field) -> what builds the children the scene holds in that object.</summary>
		internal static readonly Dictionary<Tuple<Type, string>, Action<GameObject>> fieldContents = new Dictionary<Tuple<Type, string>, Action<GameObject>>();
		/// <summary>Player.RegisterFieldValue: (owner type, field) -> what makes the value the scene holds there, given the component's object.</summary>
		internal static readonly Dictionary<Tuple<Type, string>, Func<GameObject, object>> fieldValues = new Dictionary<Tuple<Type, string>, Func<GameObject, object>>();

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
			{
				return false;
			}
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		internal static void Fill(Component c, int depth)
		{
			Type type = c.GetType();
			if (type.Assembly == engine || depth > MaxDepth || filling.Contains(type))
			{
				return;
			}
			filling.Add(type);
			try
			{
				Transform parent = c.gameObject.transform.parentTransform;
				FillFields(c, type, listOwners.Contains(type) && parent != null ? parent.gameObject : c.gameObject, depth);
			}
			finally
			{
				filling.Remove(type);
			}
		}

		static void FillFields(object target, Type type, GameObject host, int depth)
		{
			for (Type t = type; t != null && t.Assembly != engine && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(f) || f.FieldType.IsValueType || f.GetValue(target) != null)
					{
						continue;
					}
					Tuple<bool, Type[]> parts;
					bool active = !fieldParts.TryGetValue(Tuple.Create(t, f.Name), out parts) || parts.Item1;
					Func<GameObject, object> value;
					object blank = fieldValues.TryGetValue(Tuple.Create(t, f.Name), out value) ? value(host)
						: SharedField(t, f, host) ?? MakeBlank(f.FieldType, f.Name, host, depth, active);
					if (blank != null)
					{
						f.SetValue(target, blank);
						AddParts(t, f.Name, blank, depth);
					}
				}
			}
		}

		/// <summary>Player.RegisterSharedField: the object that a component above holds in its own field, or null.</summary>
		static object SharedField(Type owner, FieldInfo f, GameObject host)
		{
			Tuple<Type, string> other;
			if (!sharedFields.TryGetValue(Tuple.Create(owner, f.Name), out other))
			{
				return null;
			}
			for (Transform p = host.transform; p != null; p = p.parentTransform)
			{
				Component above = Runtime.FindComponent(p.gameObject, other.Item1);
				FieldInfo of = above == null ? null : other.Item1.GetField(other.Item2, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				object value = of == null ? null : of.GetValue(above);
				if (value is Component && f.FieldType == typeof(GameObject))
				{
					// A GameObject field and a component field can name the same object.
					value = ((Component)value).gameObject;
				}
				if (value != null && f.FieldType.IsInstanceOfType(value))
				{
					return value;
				}
			}
			// Else the scene's live component of that type (e.g. its controller on another root object).
			Component live = Object.FindObjectOfType(other.Item1) as Component;
			FieldInfo lf = live == null ? null : other.Item1.GetField(other.Item2, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			object found = lf == null ? null : lf.GetValue(live);
			if (found is Component && f.FieldType == typeof(GameObject))
			{
				found = ((Component)found).gameObject;
			}
			return found != null && f.FieldType.IsInstanceOfType(found) ? found : null;
		}

		static void AddParts(Type owner, string field, object blank, int depth)
		{
			Tuple<bool, Type[]> parts;
			GameObject go = blank is Component ? ((Component)blank).gameObject : blank as GameObject;
			Action<GameObject> build;
			if (go != null && fieldContents.TryGetValue(Tuple.Create(owner, field), out build))
			{
				build(go);
			}
			if (go == null || !fieldParts.TryGetValue(Tuple.Create(owner, field), out parts))
			{
				return;
			}
			go.SetActive(parts.Item1);
			foreach (Type part in parts.Item2)
			{
				Runtime.Blank(Runtime.AddComponent(go, part, depth + 1));
			}
		}

		static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
			{
				return true;
			}
			if (t.IsValueType)
			{
				return t.Assembly == engine || t.IsDefined(typeof(SerializableAttribute), false);
			}
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsArray && !t.IsGenericType && t.GetConstructor(Type.EmptyTypes) != null;
		}

		/// <summary>A blank value of that type, as the absent scene would leave it; null when Unity would not serialize it.</summary>
		static object MakeBlank(Type t, string name, GameObject host, int depth, bool active = true)
		{
			if (t == typeof(string))
			{
				return "";
			}
			if (t.IsValueType)
			{
				return Activator.CreateInstance(t);
			}
			if (t == typeof(GameObject))
			{
				GameObject child = new GameObject(name);
				child.transform.SetParent(host.transform, false);
				return child;
			}
			if (typeof(Component).IsAssignableFrom(t))
			{
				return BlankComponent(t, name, host, depth, active);
			}
			if (typeof(Object).IsAssignableFrom(t))
			{
				if (t.IsAbstract)
				{
					return null;
				}
				Object asset = (Object)Activator.CreateInstance(t, true);
				asset.name = name;
				return asset;
			}
			if (t.IsArray)
			{
				Type e = t.GetElementType();
				if (t.GetArrayRank() != 1 || !IsSerializableType(e))
				{
					return null;
				}
				Array array = Array.CreateInstance(e, ListLength);
				for (int i = 0; i < ListLength; i++)
				{
					array.SetValue(MakeBlank(e, name + i, host, depth + 1), i);
				}
				return array;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type e = t.GetGenericArguments()[0];
				if (!IsSerializableType(e))
				{
					return null;
				}
				IList list = (IList)Activator.CreateInstance(t);
				for (int i = 0; i < ListLength; i++)
				{
					list.Add(MakeBlank(e, name + i, host, depth + 1));
				}
				return list;
			}
			if (IsSerializableType(t) && !filling.Contains(t) && depth <= MaxDepth)
			{
				object o = Activator.CreateInstance(t);
				filling.Add(t);
				try
				{
					FillFields(o, t, host, depth + 1);
				}
				finally
				{
					filling.Remove(t);
				}
				return o;
			}
			return null;
		}

		/// <summary>A component's blank object; one registered closed starts inactive, so its OnEnable waits until it opens.</summary>
		static object BlankComponent(Type t, string name, GameObject host, int depth, bool active)
		{
			if (typeof(MonoBehaviour).IsAssignableFrom(t) && t.Assembly != engine && IsSingleton(t))
			{
				// The scene would point at its one instance.
				Object live = Object.FindObjectOfType(t);
				if (live != null)
				{
					return live;
				}
			}
			if (typeof(MonoBehaviour).IsAssignableFrom(t) && t.Assembly != engine)
			{
				// A reference to a component of an object above it in the scene (its owner) points there.
				for (Transform p = host.transform.parentTransform; p != null; p = p.parentTransform)
				{
					Component above = Runtime.FindComponent(p.gameObject, t);
					if (above != null)
					{
						return above;
					}
				}
			}
			GameObject child = new GameObject(name);
			child.transform.SetParent(host.transform, false);
			child.SetActive(active);
			if (typeof(Transform).IsAssignableFrom(t))
			{
				return t.IsInstanceOfType(child.transform) ? child.transform : null;
			}
			if (!Runtime.CanAdd(t))
			{
				return null;
			}
			Component c = Runtime.AddComponent(child, t, depth + 1);
			Runtime.Blank(c);
			return c;
		}

		static bool IsSingleton(Type t)
		{
			for (Type b = t.BaseType; b != null; b = b.BaseType)
			{
				if (b.IsGenericType && b.GetGenericTypeDefinition().Name == "SingletonMonoBehaviour`1")
				{
					return true;
				}
			}
			return false;
		}
	}
}

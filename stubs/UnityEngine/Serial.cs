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
				FillFields(c, type, c.gameObject, depth);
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
					object blank = MakeBlank(f.FieldType, f.Name, host, depth);
					if (blank != null)
					{
						f.SetValue(target, blank);
					}
				}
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
		static object MakeBlank(Type t, string name, GameObject host, int depth)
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
				return BlankComponent(t, name, host, depth);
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

		static object BlankComponent(Type t, string name, GameObject host, int depth)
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

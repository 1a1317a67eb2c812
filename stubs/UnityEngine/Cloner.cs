// Stand-in for the Unity engine (UnityEngine) so the game's scripts run headless; not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Instantiate: a deep copy of a GameObject tree. Serialized fields are copied (arrays, lists and serializable
	/// classes copied too), references into the copied tree point at the copies, other fields start as in a new
	/// component, as Unity does.
	/// </summary>
	internal static class Cloner
	{
		static readonly Assembly engine = typeof(Object).Assembly;
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original)
		{
			if (!Object.IsAlive(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp == null)
			{
				Object copy = original.ShallowCopy();
				copy.destroyed = false;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject source = go ?? comp.gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject clone = CloneTree(source, map, pairs);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<Component, Component> p in pairs)
			{
				CopyFields(p.Key, p.Value, map);
			}
			Runtime.Reconcile(clone);
			return go != null ? (Object)clone : map[comp];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject dst = new GameObject(src.name);
			dst.activeSelfFlag = src.activeSelfFlag;
			dst.holdsNone = src.holdsNone;
			dst.tag = src.tag;
			dst.layer = src.layer;
			RectTransform st = (RectTransform)src.transform;
			RectTransform dt = (RectTransform)dst.transform;
			dt.CopyPlacementFrom(st);
			dt.CopyRectFrom(st);
			map[src] = dst;
			map[st] = dt;
			foreach (Component c in src.components)
			{
				if (c is Transform || !Object.IsAlive(c))
				{
					continue;
				}
				Component copy = (Component)c.ShallowCopy();
				copy.go = dst;
				copy.destroyed = false;
				MonoBehaviour mb = copy as MonoBehaviour;
				if (mb != null)
				{
					mb.awoken = false;
					mb.onEnableCalled = false;
					mb.started = false;
				}
				dst.components.Add(copy);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in st.children)
			{
				if (!Object.IsAlive(child))
				{
					continue;
				}
				GameObject cc = CloneTree(child.gameObject, map, pairs);
				cc.transform.parentTransform = dt;
				dt.children.Add(cc.transform);
			}
			return dst;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			Type type = src.GetType();
			object fresh = null;
			if (type.Assembly != engine)
			{
				try
				{
					fresh = Activator.CreateInstance(type, true);
				}
				catch (Exception)
				{
					fresh = null;
				}
			}
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
			{
				bool own = t.Assembly != engine;
				foreach (FieldInfo f in t.GetFields(Declared))
				{
					if (f.IsStatic || f.IsLiteral)
					{
						continue;
					}
					if (own && !Serial.IsSerialized(f))
					{
						if (fresh != null)
						{
							f.SetValue(dst, f.GetValue(fresh));
						}
						continue;
					}
					object v = f.GetValue(src);
					if (own)
					{
						f.SetValue(dst, CopyValue(v, map, 0));
					}
					else
					{
						Object o = v as Object;
						Object mapped;
						if (o != null && map.TryGetValue(o, out mapped))
						{
							f.SetValue(dst, mapped);
						}
					}
				}
			}
			dst.AfterClone(src);
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsValueType || v is Delegate)
			{
				return v;
			}
			Object o = v as Object;
			if (o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : v;
			}
			if (depth > 8)
			{
				return v;
			}
			Type t = v.GetType();
			if (t.IsArray)
			{
				Array a = (Array)v;
				Array copy = (Array)a.Clone();
				if (a.Rank == 1)
				{
					for (int i = 0; i < a.Length; i++)
					{
						copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
					}
				}
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v)
				{
					list.Add(CopyValue(e, map, depth + 1));
				}
				return list;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null && !(v is IEnumerable))
			{
				object copy = Activator.CreateInstance(t);
				for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
				{
					foreach (FieldInfo f in b.GetFields(Declared))
					{
						if (!f.IsStatic && !f.IsLiteral)
						{
							// Fields of a nested serializable object that are not serialized keep
							// the original's values here, unlike Unity, which builds the copy by
							// serialization, so there those fields hold what the new object's
							// constructor gave them.
							f.SetValue(copy, Serial.IsSerialized(f) ? CopyValue(f.GetValue(v), map, depth + 1) : f.GetValue(v));
						}
					}
				}
				return copy;
			}
			return v;
		}
	}
}

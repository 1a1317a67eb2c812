// Stand-in for the Unity engine (UnityEngine) so the game's scripts run headless; not Unity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A part of a GameObject.</summary>
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject
		{
			get { return go; }
		}

		public Transform transform
		{
			get { return go == null ? null : go.transform; }
		}

		internal override string GetObjName() { return go == null ? base.GetObjName() : go.name; }
		internal override void SetObjName(string value)
		{
			if (go == null)
			{
				base.SetObjName(value);
			}
			else
			{
				go.name = value;
			}
		}

		public T GetComponent<T>()
		{
			return go.GetComponent<T>();
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in go.components)
			{
				if (IsAlive(c) && c is T)
				{
					list.Add((T)(object)c);
				}
			}
			return list.ToArray();
		}

		/// <summary>Called on a component that stands in for one the absent scene held (serialized-field fill, GetComponent).</summary>
		internal virtual void OnBlank()
		{
		}

		/// <summary>Called on a copy made by Instantiate, to give it its own state where the shallow copy shares some.</summary>
		internal virtual void AfterClone(Component original)
		{
		}
	}

	/// <summary>A component that can be enabled and disabled.</summary>
	public class Behaviour : Component
	{
		internal bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value)
				{
					return;
				}
				enabledFlag = value;
				if (go != null)
				{
					Runtime.Reconcile(go);
				}
			}
		}
	}

	/// <summary>Place in the hierarchy: parent, ordered children, positions and scales as plain values.</summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Vector3 scale = new Vector3(1f, 1f, 1f);
		Quaternion localRot = Quaternion.identity;
		Vector3 euler;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value); }
		}

		internal Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentTransform != null)
				{
					t = t.parentTransform;
				}
				return t;
			}
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		/// <summary>
		/// worldPositionStays is ignored: localPosition stays as it was, so the world position
		/// follows the new parent, unlike Unity, which with true changes the local values to keep
		/// the world position.
		/// </summary>
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == this)
			{
				return;
			}
			if (parentTransform != null)
			{
				parentTransform.children.Remove(this);
			}
			parentTransform = (object)p == null || p.destroyed ? null : p;
			if (parentTransform != null)
			{
				parentTransform.children.Add(this);
				go.dontDestroyOnLoad = false;
			}
			Runtime.Reconcile(go);
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public IEnumerator GetEnumerator()
		{
			// A copy, so the loop body may destroy or re-parent children.
			return new List<Transform>(children).GetEnumerator();
		}

		/// <summary>The child at that path ("a/b"), inactive ones too; a missing one is made blank there, as the absent scene held it.</summary>
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				if (part.Length == 0)
				{
					continue;
				}
				Transform next = null;
				foreach (Transform c in t.children)
				{
					if (IsAlive(c) && c.name == part)
					{
						next = c;
						break;
					}
				}
				// Unity's Find gives null for a missing child; this one never gives null.
				if (next == null)
				{
					GameObject blank = new GameObject(part);
					blank.transform.SetParent(t, false);
					next = blank.transform;
				}
				t = next;
			}
			return t;
		}

		internal void GetComponentsInChildren<T>(bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy)
			{
				return;
			}
			list.AddRange(GetComponents<T>());
			foreach (Transform c in children)
			{
				if (IsAlive(c))
				{
					c.GetComponentsInChildren<T>(includeInactive, list);
				}
			}
		}

		internal T GetComponentInChildren<T>(bool includeInactive)
		{
			if (!includeInactive && !go.activeInHierarchy)
			{
				return default(T);
			}
			Component found = Runtime.FindComponent(go, typeof(T));
			if (found != null)
			{
				return (T)(object)found;
			}
			foreach (Transform c in children)
			{
				if (!IsAlive(c))
				{
					continue;
				}
				T r = c.GetComponentInChildren<T>(includeInactive);
				if (r != null)
				{
					return r;
				}
			}
			return default(T);
		}

		public void SetAsFirstSibling()
		{
			SetSiblingIndex(0);
		}

		public void SetAsLastSibling()
		{
			if (parentTransform != null)
			{
				SetSiblingIndex(parentTransform.children.Count - 1);
			}
		}

		public void SetSiblingIndex(int index)
		{
			if (parentTransform == null)
			{
				return;
			}
			List<Transform> list = parentTransform.children;
			list.Remove(this);
			if (index < 0)
			{
				index = 0;
			}
			if (index > list.Count)
			{
				index = list.Count;
			}
			list.Insert(index, this);
		}

		public Vector3 localPosition
		{
			get { return localPos; }
			set { localPos = value; }
		}

		public Vector3 position
		{
			// Adds the parents' positions only, unlike Unity, which also applies each parent's
			// rotation and scale.
			get { return parentTransform == null ? localPos : parentTransform.position + localPos; }
			set { localPos = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Vector3 localScale
		{
			get { return scale; }
			set { scale = value; }
		}

		public Quaternion localRotation
		{
			get { return localRot; }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			// Stores the value as the local rotation and leaves localEulerAngles as it was, unlike
			// Unity, which sets the world rotation and keeps the two in step.
			set { localRot = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return euler; }
			set
			{
				euler = value;
				localRot = Quaternion.Euler(value.x, value.y, value.z);
			}
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localEulerAngles = new Vector3(euler.x + xAngle, euler.y + yAngle, euler.z + zAngle);
		}

		public Vector3 forward
		{
			get { return rotation * new Vector3(0f, 0f, 1f); }
		}

		internal void CopyPlacementFrom(Transform other)
		{
			localPos = other.localPos;
			scale = other.scale;
			localRot = other.localRot;
			euler = other.euler;
		}
	}

	/// <summary>A UI transform: anchored position and size as plain values (no layout).</summary>
	public sealed class RectTransform : Transform
	{
		public Vector2 anchoredPosition { get; set; }
		public Vector2 sizeDelta { get; set; }
		/// <summary>
		/// Starts at (0, 0), where a new RectTransform in Unity has its pivot and anchors at (0.5,
		/// 0.5).
		/// </summary>
		public Vector2 pivot { get; set; }
		public Vector2 anchorMax { get; set; }
		public Vector2 anchorMin { get; set; }

		internal void CopyRectFrom(RectTransform other)
		{
			anchoredPosition = other.anchoredPosition;
			sizeDelta = other.sizeDelta;
			pivot = other.pivot;
			anchorMax = other.anchorMax;
			anchorMin = other.anchorMin;
		}
	}
}

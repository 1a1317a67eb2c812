// Stand-in for the Unity engine (UnityEngine) so the game's scripts run headless; not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Alpha of a UI group, stored.</summary>
	public class CanvasGroup : Behaviour
	{
		float alphaValue = 1f;

		public float alpha
		{
			get { return alphaValue; }
			set { alphaValue = Mathf.Clamp01(value); }
		}
	}

	/// <summary>State of the current animation: its name hash.</summary>
	public struct AnimatorStateInfo
	{
		internal int hash;

		public int nameHash
		{
			get { return hash; }
		}
	}

	/// <summary>Keeps the parameters the code sets and the state last triggered or played.</summary>
	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		Dictionary<string, int> ints = new Dictionary<string, int>();
		int stateHash;

		public float speed { get; set; } = 1f;

		public void SetTrigger(string name)
		{
			stateHash = name.GetHashCode();
			Runtime.AnimatorParameterSet(this, name);
		}

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
			if (value)
			{
				Runtime.AnimatorParameterSet(this, name);
			}
		}

		public bool GetBool(string name)
		{
			bool v;
			return bools.TryGetValue(name, out v) && v;
		}

		public void SetInteger(string name, int value)
		{
			ints[name] = value;
		}

		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			stateHash = stateNameHash;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.hash = stateHash;
			return info;
		}

		internal override void AfterClone(Component original)
		{
			Animator a = (Animator)original;
			bools = new Dictionary<string, bool>(a.bools);
			ints = new Dictionary<string, int>(a.ints);
		}
	}

	/// <summary>Playback state only: isPlaying from Play until Stop or the clip's length has passed (0 for blank clips, which are still heard through the next frame).</summary>
	public class AudioSource : Behaviour
	{
		bool playing;
		double playedAt;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }

		public bool isPlaying
		{
			get
			{
				if (!playing)
				{
					return false;
				}
				if (loop)
				{
					return true;
				}
				float length = Math.Max(clip == null ? 0f : clip.length, Runtime.FrameTime);
				if (Runtime.time > playedAt + length + 1e-6)
				{
					playing = false;
				}
				return playing;
			}
		}

		public void Play()
		{
			playing = true;
			playedAt = Runtime.time;
		}

		public void Stop()
		{
			playing = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
		}
	}

	public class Renderer : Component
	{
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; }
		public Bounds bounds { get; set; }
	}

	public class SpriteRenderer : Renderer
	{
		public Color color { get; set; }
	}

	public class Camera : Behaviour
	{
		static Camera mainCamera;

		/// <summary>The scene's camera; one is made when none lives.</summary>
		public static Camera main
		{
			get
			{
				if (mainCamera == null)
				{
					mainCamera = new GameObject("Main Camera").AddComponent<Camera>();
					Object.DontDestroyOnLoad(mainCamera.gameObject);
				}
				return mainCamera;
			}
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			return position;
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return position;
		}

		public Ray ScreenPointToRay(Vector3 pos)
		{
			Ray r = new Ray();
			r.origin = pos;
			r.direction = new Vector3(0f, 0f, 1f);
			return r;
		}
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
	}

	/// <summary>A 2D collider: an axis-aligned box round its object's position, scaled by its transforms; 1 x 1 unless a BoxCollider2D gives a size.</summary>
	public class Collider2D : Behaviour
	{
		public Vector2 offset { get; set; }

		internal virtual Vector2 BoxSize
		{
			get { return new Vector2(1f, 1f); }
		}

		/// <summary>The box in world units: its lower-left and upper-right corners.</summary>
		internal void Box(out Vector2 min, out Vector2 max)
		{
			float sx = 1f, sy = 1f;
			for (Transform t = transform; t != null; t = t.parentTransform)
			{
				sx *= Mathf.Abs(t.localScale.x);
				sy *= Mathf.Abs(t.localScale.y);
			}
			Vector2 center = (Vector2)transform.position + offset;
			Vector2 half = new Vector2(BoxSize.x * sx / 2f, BoxSize.y * sy / 2f);
			min = center - half;
			max = center + half;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1f, 1f);

		internal override Vector2 BoxSize
		{
			get { return size; }
		}
	}

	public class Collision2D
	{
	}

	public class ParticleSystem : Component
	{
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; set; }
		public Vector2 point { get; set; }
	}

	/// <summary>
	/// A plain 2D physics: each frame, before Update, the objects with a Rigidbody2D move by its velocity, and two of them
	/// whose colliders come to overlap get OnTriggerEnter2D; a ray hits the collider under its origin on the masked layers.
	/// </summary>
	public static class Physics2D
	{
		static HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();
		static readonly HashSet<Tuple<int, int>> ignoredLayers = new HashSet<Tuple<int, int>>();

		/// <summary>The project's collision matrix: colliders on these two layers never meet.</summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore)
			{
				ignoredLayers.Add(LayerPair(layer1, layer2));
			}
			else
			{
				ignoredLayers.Remove(LayerPair(layer1, layer2));
			}
		}

		static Tuple<int, int> LayerPair(int layer1, int layer2)
		{
			return Tuple.Create(Math.Min(layer1, layer2), Math.Max(layer1, layer2));
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			foreach (GameObject go in Runtime.Snapshot())
			{
				if (go.destroyed || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
				{
					continue;
				}
				foreach (Component c in go.components)
				{
					Collider2D collider = c as Collider2D;
					Vector2 min, max;
					if (collider != null && collider.enabled)
					{
						collider.Box(out min, out max);
						if (origin.x >= min.x && origin.x <= max.x && origin.y >= min.y && origin.y <= max.y)
						{
							return new RaycastHit2D { collider = collider, point = origin };
						}
					}
				}
			}
			return new RaycastHit2D();
		}

		/// <summary>One physics step: bodies move, and new overlaps of their colliders enter.</summary>
		internal static void Simulate(float deltaTime)
		{
			List<Collider2D> colliders = new List<Collider2D>();
			foreach (GameObject go in Runtime.Snapshot())
			{
				Rigidbody2D body = go.components.Find(c => c is Rigidbody2D) as Rigidbody2D;
				if (body != null && !go.destroyed && go.activeInHierarchy)
				{
					go.transform.position += (Vector3)(body.velocity * deltaTime);
					Collider2D collider = go.components.Find(c => c is Collider2D) as Collider2D;
					if (collider != null)
					{
						colliders.Add(collider);
					}
				}
			}
			HashSet<Tuple<Collider2D, Collider2D>> now = new HashSet<Tuple<Collider2D, Collider2D>>();
			List<Tuple<Collider2D, Collider2D>> entered = new List<Tuple<Collider2D, Collider2D>>();
			Vector2[] mins = new Vector2[colliders.Count], maxs = new Vector2[colliders.Count];
			for (int i = 0; i < colliders.Count; i++)
			{
				colliders[i].Box(out mins[i], out maxs[i]);
			}
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Tuple<Collider2D, Collider2D> pair = Tuple.Create(colliders[i], colliders[j]);
					if (colliders[i].enabled && colliders[j].enabled && !ignoredLayers.Contains(LayerPair(colliders[i].gameObject.layer, colliders[j].gameObject.layer))
						&& mins[i].x < maxs[j].x && mins[j].x < maxs[i].x && mins[i].y < maxs[j].y && mins[j].y < maxs[i].y)
					{
						now.Add(pair);
						if (!touching.Contains(pair))
						{
							entered.Add(pair);
						}
					}
				}
			}
			touching = now;
			foreach (Tuple<Collider2D, Collider2D> pair in entered)
			{
				Enter(pair.Item1, pair.Item2);
				Enter(pair.Item2, pair.Item1);
			}
		}

		static void Enter(Collider2D self, Collider2D other)
		{
			foreach (Component c in self.gameObject.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				System.Reflection.MethodInfo m = mb == null || mb.destroyed ? null : Runtime.FindMethod(mb.GetType(), "OnTriggerEnter2D", 1);
				if (m != null)
				{
					m.Invoke(mb, new object[] { other });
				}
			}
		}

		internal static void Reset()
		{
			touching.Clear();
		}
	}
}

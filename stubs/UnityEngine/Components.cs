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

	public class Collider2D : Behaviour
	{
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

	/// <summary>No physics scene here: a ray hits nothing.</summary>
	public static class Physics2D
	{
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			return new RaycastHit2D();
		}
	}
}

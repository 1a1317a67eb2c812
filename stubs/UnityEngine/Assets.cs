// Stand-in for the Unity engine (UnityEngine) so the game's scripts run headless; not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>An image asset; blank here (missing art is a blank placeholder).</summary>
	public class Sprite : Object
	{
	}

	/// <summary>A sound asset; a blank clip has length 0.</summary>
	public class AudioClip : Object
	{
		public float length
		{
			get { return 0f; }
		}
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	/// <summary>A downloaded bundle: it lists one asset (named after the bundle); every asset asked for is a blank asset named after the request.</summary>
	public class AssetBundle : Object
	{
		internal readonly List<string> names = new List<string>();

		public T LoadAsset<T>(string name) where T : Object
		{
			return Resources.Blank<T>(name);
		}

		public string[] GetAllAssetNames()
		{
			return names.ToArray();
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			destroyed = true;
		}
	}

	/// <summary>Assets of the build; blank ones named after the path.</summary>
	public static class Resources
	{
		internal static T Blank<T>(string path) where T : Object
		{
			Type t = typeof(T);
			if (t == typeof(GameObject))
			{
				GameObject go = new GameObject(LastPart(path));
				Runtime.MakeAsset(go);
				return (T)(Object)go;
			}
			if (t.IsAbstract || typeof(Component).IsAssignableFrom(t))
			{
				return null;
			}
			T asset = (T)Activator.CreateInstance(t, true);
			asset.name = LastPart(path);
			return asset;
		}

		static string LastPart(string path)
		{
			if (path == null)
			{
				return "";
			}
			int slash = path.LastIndexOf('/');
			return slash < 0 ? path : path.Substring(slash + 1);
		}

		public static T Load<T>(string path) where T : Object
		{
			return Blank<T>(path);
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return new T[] { Blank<T>(path) };
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.done = true;
			return op;
		}
	}
}

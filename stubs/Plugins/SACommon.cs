// Stand-in for the common part of Stan's Assets native plug-ins (SA.Common: Singleton, Result, Error); not the plug-in.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SA.Common.Pattern
{
	/// <summary>
	/// A plug-in singleton: one component on its own DontDestroyOnLoad object, made on first use and
	/// made again after the engine has destroyed it. Native answers are delivered on its next Update,
	/// as a device delivers them on a later frame.
	/// </summary>
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T instance;

		private readonly Queue<Action> answers = new Queue<Action>();

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					instance = go.AddComponent<T>();
				}
				return instance;
			}
		}

		/// <summary>Queues a native answer for the next frame.</summary>
		protected void Answer(Action answer)
		{
			answers.Enqueue(answer);
		}

		void Update()
		{
			int count = answers.Count;
			for (int i = 0; i < count; i++)
			{
				answers.Dequeue()();
			}
		}

		/// <summary>The static events live as long as the plug-in object: when the engine ends it (Player.Reset), they are cleared like at a restart.</summary>
		void OnDestroy()
		{
			if (ReferenceEquals(instance, this))
			{
				instance = null;
				ClearStaticEvents();
			}
		}

		protected virtual void ClearStaticEvents()
		{
		}
	}
}

namespace SA.Common.Models
{
	public class Error
	{
		public int Code;
		public string Message;

		public Error(int code, string message)
		{
			Code = code;
			Message = message;
		}
	}

	/// <summary>Succeeded when it carries no error.</summary>
	public class Result
	{
		public Error Error;

		public Result()
		{
		}

		public Result(Error error)
		{
			Error = error;
		}

		public bool IsSucceeded
		{
			get { return Error == null; }
		}
	}
}

// Namespaces the game imports from the plug-ins without using anything in them.
namespace SA.iOS.UIKit { internal static class NamespaceMarker { } }
namespace SA.iOS.Foundation { internal static class NamespaceMarker { } }
namespace SA.iOS.AssetsLibrary { internal static class NamespaceMarker { } }
namespace SA.iOS.AVFoundation { internal static class NamespaceMarker { } }
namespace SA.iOS.Photos { internal static class NamespaceMarker { } }
namespace SA.Android.AUI { internal static class NamespaceMarker { } }

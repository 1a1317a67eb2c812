// Stand-in for the Unity engine (UnityEngine) so the game's scripts run headless; not Unity.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>A scripted component: messages (Awake, OnEnable, Start, Update...) found by reflection, and coroutines.</summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool onEnableCalled;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Runtime.StartCoroutine(this, routine, null);
		}

		/// <summary>Starts the coroutine method of that name (any access, declared here or in a base).</summary>
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Runtime.FindMethod(GetType(), methodName, -1);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = m.GetParameters().Length == 0 ? null : new object[m.GetParameters().Length];
			IEnumerator routine = m.Invoke(this, args) as IEnumerator;
			return Runtime.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			Runtime.StopCoroutines(this, methodName, null);
		}

		public void StopCoroutine(Coroutine routine)
		{
			Runtime.StopCoroutines(this, null, routine);
		}

		public void StopAllCoroutines()
		{
			Runtime.StopCoroutines(this, null, null);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class YieldInstruction
	{
	}

	/// <summary>Handle of a running coroutine; a coroutine may yield it to wait for its end.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal object waitOn;
		internal int waitSetFrame;
		internal double waitUntilTime;
		internal bool endOfFrame;
		internal bool waitSetBeforeEnd;
		internal bool done;
	}

	/// <summary>Resumes the coroutine after that much virtual time.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>Resumes the coroutine at the end of the frame.</summary>
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>Keeps the coroutine waiting while keepWaiting is true.</summary>
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public void Reset()
		{
		}
	}

	/// <summary>A background operation (scene load, asset unload); done when isDone.</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal bool done;

		public bool isDone
		{
			get { return done; }
		}
	}
}

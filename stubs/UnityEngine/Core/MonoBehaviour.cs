// Stand-in for Unity's MonoBehaviour and ScriptableObject: coroutines, Invoke and the script lifecycle (run by Engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> routines = new List<Coroutine>();
		internal readonly List<Engine.Invocation> invokes = new List<Engine.Invocation>();

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (owner == null || !owner.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			routines.Add(c);
			Engine.Advance(c);
			return c;
		}
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.Method(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			object r = m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
			Coroutine c = StartCoroutine(r as IEnumerator);
			if (c != null) c.methodName = methodName;
			return c;
		}
		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in routines.ToArray()) if (c.Runs(routine)) c.Stop(); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
		public void StopCoroutine(string methodName) { foreach (Coroutine c in routines.ToArray()) if (c.methodName == methodName) c.Stop(); }
		public void StopAllCoroutines() { foreach (Coroutine c in routines.ToArray()) c.Stop(); }

		public void Invoke(string methodName, float time) { invokes.Add(new Engine.Invocation(methodName, Time.time + time, -1f)); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { invokes.Add(new Engine.Invocation(methodName, Time.time + time, repeatRate)); }
		public void CancelInvoke() { invokes.Clear(); }
		public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.method == methodName); }
		public bool IsInvoking(string methodName) { return invokes.Any(i => i.method == methodName); }
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = "";
			Engine.Call(so, "Awake");
			Engine.Call(so, "OnEnable");
			return so;
		}
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	public class YieldInstruction { }
	public class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	/// <summary>
	/// Only isDone is given here, while Unity's AsyncOperation also reports its progress.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	/// One running coroutine: its iterator and what it waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal string methodName;
		internal object waitFor;
		internal float resumeAt;
		internal int yieldFrame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }
		internal bool Runs(IEnumerator r) { return ReferenceEquals(routine, r); }
		internal void Stop() { done = true; owner.routines.Remove(this); Engine.Unschedule(this); }
	}
}

// The stand-in's player loop: what Unity's engine does for scripts. One Step is one frame; the host and tests call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		/// Seconds of game time one frame advances.
		public const float FrameStep = 1f / 30f;
		internal static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Component> pendingStart = new List<Component>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<Coroutine> endOfFrame = new List<Coroutine>();
		static string pendingLevel;

		/// Builds a scene by name when Application.LoadLevel reaches it; set by the host.
		public static Action<string> SceneBuilder;
		/// The scenes in build order, for LoadLevel by index and Application.loadedLevel.
		public static readonly List<string> SceneNames = new List<string>();
		/// Set when Application.Quit is called.
		public static bool QuitRequested;

		internal sealed class Invocation
		{
			internal readonly string method;
			internal float at;
			internal readonly float repeat;
			internal Invocation(string method, float at, float repeat) { this.method = method; this.at = at; this.repeat = repeat; }
		}

		internal static void Register(GameObject go) { roots.Add(go); }

		/// Every scene object, roots first, depth first.
		public static IEnumerable<GameObject> SceneObjects() { return roots.ToArray().SelectMany(r => r.Tree()).Where(g => !g.destroyed); }
		public static IList<GameObject> Roots { get { return roots.AsReadOnly(); } }

		static bool referencesLoaded;
		internal static Type FindType(string name)
		{
			if (!referencesLoaded)
			{
				// Scripts live in assemblies the program references but may not have loaded yet.
				referencesLoaded = true;
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().ToArray())
					foreach (AssemblyName r in a.GetReferencedAssemblies())
						try { Assembly.Load(r); } catch (Exception) { }
			}
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name, false);
				if (t != null) return t;
			}
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t;
				try { t = a.GetTypes().FirstOrDefault(x => x.Name == name); } catch (ReflectionTypeLoadException) { continue; }
				if (t != null) return t;
			}
			return null;
		}

		// ---- messages ----
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
					.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			methods[(type, name)] = m;
			return m;
		}

		/// Calls a message method if the object has it; exceptions are logged as Unity does. Returns whether it had one.
		internal static bool Call(object target, string name, object arg = null, bool withArg = false)
		{
			MethodInfo m = Method(target.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { withArg || arg != null ? arg : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try
			{
				object r = m.Invoke(target, args);
				if (r is IEnumerator e && target is MonoBehaviour mb && mb.owner != null && mb.owner.activeInHierarchy) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
			catch (ArgumentException ex) { Debug.LogException(ex); }
			return true;
		}

		internal static bool Send(GameObject go, string name, object value)
		{
			bool any = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) any |= Call(c, name, value, value != null);
			return any;
		}

		// ---- lifecycle ----
		internal static void RefreshTree(GameObject go)
		{
			foreach (GameObject g in go.Tree().ToArray())
				foreach (Component c in g.components.ToArray()) Refresh(c);
		}

		/// Brings a component's lifecycle up to date with its object's active state and its enabled flag.
		internal static void Refresh(Component c)
		{
			if (c.destroyed || c.owner == null) return;
			bool active = c.owner.activeInHierarchy;
			if (active && !c.awoken)
			{
				c.awoken = true;
				FillDefaults(c);
				if (c is MonoBehaviour mb) behaviours.Add(mb);
				Call(c, "Awake");
				if (c.destroyed || c.owner == null) return;
				active = c.owner.activeInHierarchy;
			}
			bool shouldLive = active && (!(c is Behaviour b) || b.enabled);
			if (shouldLive == c.live) return;
			c.live = shouldLive;
			if (shouldLive)
			{
				Call(c, "OnEnable");
				if (!c.started && !pendingStart.Contains(c)) pendingStart.Add(c);
			}
			else
			{
				Call(c, "OnDisable");
				if (c is MonoBehaviour m && !active) m.StopAllCoroutines();
			}
		}

		static readonly List<System.Threading.Tasks.Task> work = new List<System.Threading.Tasks.Task>();
		/// Work off the main thread (a web request) that the next frame waits for, so a run does not depend on the machine's speed.
		public static void Track(System.Threading.Tasks.Task task) { lock (work) work.Add(task); }

		/// Runs one frame: Start, Update, Invoke, coroutines, LateUpdate, destruction, end of frame, its destruction and scene loads.
		public static void Step()
		{
			System.Threading.Tasks.Task[] running;
			lock (work) { running = work.ToArray(); work.Clear(); }
			if (running.Length > 0) System.Threading.Tasks.Task.WaitAll(running.Select(w => w.ContinueWith(_ => { })).ToArray(), 10000);
			Time.Advance(FrameStep);
			RunStarts();
			foreach (MonoBehaviour b in behaviours.ToArray()) if (b.live) Call(b, "FixedUpdate");
			RunStarts();
			foreach (MonoBehaviour b in behaviours.ToArray()) if (b.live) Call(b, "Update");
			foreach (MonoBehaviour b in behaviours.ToArray()) RunInvokes(b);
			// As Unity does: in the order they yielded, and not again in the frame they yielded in.
			foreach (Coroutine c in scheduled.ToArray()) if (!(c.waitFor is WaitForEndOfFrame) && c.yieldFrame < Time.frameCount) Advance(c);
			foreach (MonoBehaviour b in behaviours.ToArray()) if (b.live) Call(b, "LateUpdate");
			RunDestroys();
			Coroutine[] eof = endOfFrame.ToArray();
			endOfFrame.Clear();
			foreach (Coroutine c in eof) { c.waitFor = null; Advance(c, true); }
			RunDestroys();
			// What the new scene destroys in its Awake is gone before any Start, as in Unity.
			if (pendingLevel != null) { LoadPendingLevel(); RunDestroys(); }
		}

		/// Runs frames for the given seconds of game time.
		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / FrameStep));
			for (int i = 0; i < frames && !QuitRequested; i++) Step();
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 100 && pendingStart.Count > 0; pass++)
			{
				Component[] batch = pendingStart.ToArray();
				pendingStart.Clear();
				foreach (Component c in batch)
				{
					// One that is not live now is queued again when it is next enabled.
					if (c.started || c.destroyed || !c.live) continue;
					c.started = true;
					Call(c, "Start");
				}
			}
		}

		static void RunInvokes(MonoBehaviour b)
		{
			if (b.destroyed || b.invokes.Count == 0) return;
			foreach (Invocation i in b.invokes.ToArray())
			{
				if (i.at > Time.time || !b.invokes.Contains(i)) continue;
				if (i.repeat > 0f) i.at += i.repeat; else b.invokes.Remove(i);
				if (b.owner.activeInHierarchy) Call(b, i.method);
			}
		}

		static readonly List<Coroutine> scheduled = new List<Coroutine>();
		internal static void Unschedule(Coroutine c) { scheduled.Remove(c); }

		/// Resumes a coroutine if what it waits for is over; runs it to its next yield.
		internal static void Advance(Coroutine c, bool endOfFrameNow = false)
		{
			if (c.done) return;
			if (c.owner.destroyed || c.owner.owner == null || !c.owner.owner.activeInHierarchy) { c.Stop(); return; }
			object w = c.waitFor;
			if (w is WaitForSeconds && Time.time < c.resumeAt) return;
			if (w is Coroutine child && !child.done) return;
			if (w is IEnumerator custom && !(w is Coroutine) && custom.MoveNext()) return;
			if (w is AsyncOperation op && !op.isDone) return;
			if (w is WaitForEndOfFrame && !endOfFrameNow) return;
			c.waitFor = null;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception ex) { Debug.LogException(ex); more = false; }
			if (!more) { c.Stop(); return; }
			object y = c.routine.Current;
			c.yieldFrame = Time.frameCount;
			scheduled.Remove(c);
			scheduled.Add(c);
			if (y is WaitForSeconds ws) { c.waitFor = ws; c.resumeAt = Time.time + ws.seconds; }
			else if (y is WaitForEndOfFrame) { c.waitFor = y; endOfFrame.Add(c); }
			else if (y is CustomYieldInstruction cy) c.waitFor = cy;
			else if (y is IEnumerator nested)
			{
				Coroutine sub = new Coroutine(c.owner, nested);
				c.owner.routines.Add(sub);
				c.waitFor = sub;
				Advance(sub);
			}
			else c.waitFor = y;
		}

		// ---- destruction ----
		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (obj is ScriptableObject || obj is GameObject g && g.isAsset) { obj.destroyed = true; return; }
			pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void RunDestroys()
		{
			foreach (var p in pendingDestroy.ToArray())
			{
				if (p.Value > Time.time + 1e-4f) continue;
				pendingDestroy.Remove(p);
				DestroyNow(p.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is Transform t) obj = t.gameObject;
			if (obj is GameObject go)
			{
				foreach (GameObject g in go.Tree().Reverse().ToArray())
					foreach (Component c in g.components.ToArray()) Teardown(c);
				if (go.transform.parentInternal != null) go.transform.parentInternal.children.Remove(go.transform);
				foreach (GameObject g in go.Tree().ToArray()) g.destroyed = true;
				roots.Remove(go);
			}
			else if (obj is Component c)
			{
				Teardown(c);
				c.owner.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void Teardown(Component c)
		{
			if (c.destroyed) return;
			if (c.live) { c.live = false; Call(c, "OnDisable"); }
			if (c.awoken) Call(c, "OnDestroy");
			if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); mb.invokes.Clear(); behaviours.Remove(mb); }
			pendingStart.Remove(c);
			c.destroyed = true;
		}

		// ---- scenes ----
		internal static void Keep(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.kept = true;
		}

		internal static void RequestLevel(string name) { pendingLevel = name; }

		static void LoadPendingLevel()
		{
			string name = pendingLevel;
			pendingLevel = null;
			foreach (GameObject r in roots.ToArray()) if (!r.kept) DestroyNow(r);
			Application.loadedLevelName = name;
			Application.loadedLevel = SceneNames.IndexOf(name);
			Time.timeSinceLevelLoad = 0f;
			if (SceneBuilder != null) SceneBuilder(name);
			foreach (MonoBehaviour b in behaviours.ToArray()) if (b.live) Call(b, "OnLevelWasLoaded", Application.loadedLevel, true);
		}

		/// Calls each static method of the game's scripts that carries RuntimeInitializeOnLoadMethod.
		public static void RunInitializeOnLoadMethods(Assembly scripts)
		{
			foreach (MethodInfo m in scripts.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)))
				if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false)) m.Invoke(null, null);
		}

		/// Sends OnApplicationQuit to every script, raises Application.quitting and saves PlayerPrefs, as Unity does on quit.
		public static void Quit()
		{
			foreach (MonoBehaviour b in behaviours.ToArray()) if (!b.destroyed) Call(b, "OnApplicationQuit");
			Application.RaiseQuitting();
			PlayerPrefs.Save();
			QuitRequested = true;
		}

		/// Sends OnApplicationPause to every script.
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour b in behaviours.ToArray()) if (!b.destroyed) Call(b, "OnApplicationPause", paused, true);
		}

		/// Destroys every object, kept or not, and clears the clock: a fresh start for tests.
		public static void Reset()
		{
			foreach (GameObject r in roots.ToArray()) DestroyNow(r);
			roots.Clear(); behaviours.Clear(); pendingStart.Clear(); pendingDestroy.Clear(); endOfFrame.Clear(); scheduled.Clear();
			pendingLevel = null; QuitRequested = false; Application.ClearQuitting();
			Application.loadedLevelName = ""; Application.loadedLevel = -1;
			Time.Reset();
			PlayerPrefs.Reload();
		}

		// ---- finding ----
		internal static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject r in roots.ToArray())
				{
					if (r.name != parts[0] || !r.activeInHierarchy) continue;
					Transform t = parts.Length > 1 ? r.transform.Find(parts[1]) : r.transform;
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
		{
			if (type == typeof(GameObject)) return SceneObjects().Where(g => includeInactive || g.activeInHierarchy);
			return SceneObjects().Where(g => includeInactive || g.activeInHierarchy)
				.SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c));
		}

	}
}

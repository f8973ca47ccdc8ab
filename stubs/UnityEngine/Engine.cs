// Stand-in for Unity's player loop (frames, messages, coroutines, scenes, prefabs): what the host drives in place of the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static string pendingScene;
		static float fixedClock;

		/// Set by Application.Quit: the host stops.
		public static bool QuitRequested { get; internal set; }
		public static string SceneName { get; private set; }

		/// Forgets every object, scene, prefab and setting, for a new start in the same process.
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) go.Remove();
			coroutines.Clear();
			Errors.Clear();
			scenes.Clear();
			assets.Clear();
			pendingScene = null;
			SceneName = null;
			fixedClock = 0f;
			QuitRequested = false;
			Time.Reset();
			Input.Clear();
			PlayerPrefs.Reset();
			Random.Reset();
			Physics2D.Reset();
			Application.Reset();
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// A prefab: an object outside the scene, loaded by Resources.Load(name) and copied by Instantiate.
		public static GameObject NewPrefab(string name)
		{
			GameObject go = new GameObject(name, false);
			assets[name] = go;
			return go;
		}

		public static void LoadSceneNow(string name)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.keepOnLoad && go.transform.parent == null) go.Remove();
			}
			coroutines.RemoveAll(c => c.owner.gameObject.destroyed);
			Physics2D.Reset();
			SceneName = name;
			if (!scenes.TryGetValue(name, out Action build)) throw new ArgumentException("scene not registered: " + name);
			build();
		}

		internal static void RequestScene(string name) { pendingScene = name; }

		/// The objects of the scene, active or not.
		public static IEnumerable<GameObject> Objects { get { return objects; } }

		internal static void Enter(GameObject go)
		{
			go.inScene = true;
			objects.Add(go);
		}

		internal static void Enable(Behaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
		}

		/// A message method, public or private, declared on the class or a base class.
		internal static MethodInfo Method(Type type, string name, int argCount)
		{
			if (methods.TryGetValue((type, name, argCount), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == argCount) { found = m; break; }
				}
				if (found != null) break;
			}
			methods[(type, name, argCount)] = found;
			return found;
		}

		/// What the scripts threw; as in Unity, it is logged and the frame goes on.
		public static readonly List<Exception> Errors = new List<Exception>();

		static void Fail(Exception e)
		{
			Errors.Add(e);
			Console.WriteLine("exception: " + e);
		}

		/// Calls the method of that name on the component, as a message or a scene's wiring does; false where it has none.
		public static bool Send(Component c, string message, params object[] args)
		{
			MethodInfo m = Method(c.GetType(), message, args.Length);
			if (m == null) return false;
			try { m.Invoke(c, args.Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Fail(e.InnerException); }
			return true;
		}

		/// Sends a message to every enabled behaviour of every active object.
		public static void Broadcast(string message, params object[] args)
		{
			foreach (Behaviour b in Live())
			{
				if (message != "Start" && !b.started) continue;
				Send(b, message, args);
			}
		}

		static List<Behaviour> Live()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					if (c is Behaviour b && b.enabled && !b.destroyed) list.Add(b);
				}
			}
			return list;
		}

		static void RunStarts()
		{
			foreach (Behaviour b in Live())
			{
				if (b.started || !b.gameObject.activeInHierarchy) continue;
				b.started = true;
				Send(b, "Start");
			}
		}

		/// One frame of 1/60 s: Start, the fixed steps that scaled time asks for (FixedUpdate, physics),
		/// Update, coroutines, OnGUI, then the end of the frame.
		public static void Step()
		{
			Time.BeginFrame(FrameTime);
			RunStarts();
			fixedClock += FrameTime * Time.timeScale;
			while (fixedClock >= FrameTime - 1e-6f)
			{
				fixedClock -= FrameTime;
				Time.deltaTime = FrameTime;
				foreach (Behaviour b in Live())
				{
					if (b.started && b.gameObject.activeInHierarchy && b.enabled) Send(b, "FixedUpdate");
				}
				Physics2D.Simulate(FrameTime);
			}
			Time.deltaTime = FrameTime * Time.timeScale;
			RunStarts();
			foreach (Behaviour b in Live())
			{
				if (b.started && b.gameObject.activeInHierarchy && b.enabled) Send(b, "Update");
			}
			RunCoroutines(false);
			foreach (Behaviour b in Live())
			{
				if (b.started && b.gameObject.activeInHierarchy && b.enabled) Send(b, "OnGUI");
			}
			RunCoroutines(true);
			Input.EndFrame();
			if (pendingScene != null)
			{
				string next = pendingScene;
				pendingScene = null;
				LoadSceneNow(next);
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.waiting is WaitForEndOfFrame != endOfFrame) continue;
				if (!endOfFrame && co.frame == Time.frameCount) continue;
				if (co.waiting is WaitForSeconds && Time.time < co.waitUntil) continue;
				if (co.waiting is Coroutine inner && !inner.done) continue;
				Advance(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		/// Runs a coroutine to its next yield.
		internal static void Advance(Coroutine co)
		{
			co.waiting = null;
			while (co.stack.Count > 0)
			{
				if (co.owner.destroyed || co.owner.gameObject.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; return; }
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Fail(e); co.done = true; return; }
				if (!more) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.waiting = y;
				co.frame = Time.frameCount;
				if (y is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
				return;
			}
			co.done = true;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }
}

// Stand-in for the Unity player's own work between the scripts' calls: the life cycle, the frame
// loop, messages, the physics step, triggers, Instantiate and scene loads. The host drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static readonly List<GameObject> roots = new List<GameObject>();
		/// <summary>The host builds a scene by its name.</summary>
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
		internal static List<(GameObject target, string method)> clipEvents = new List<(GameObject, string)>();
		internal static readonly List<(Collider2D a, Collider2D b)> touching = new List<(Collider2D, Collider2D)>();
		internal static string sceneToLoad;
		static bool loading;
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

		static IEnumerable<GameObject> Tree(GameObject g) =>
			new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

		/// <summary>Every scene object, inactive ones too, parents before children.</summary>
		public static IEnumerable<GameObject> All() => roots.ToList().SelectMany(Tree);
		public static IEnumerable<GameObject> Active() => All().Where(g => g.activeInHierarchy);

		public static string PathOf(GameObject g) =>
			g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name;

		/// <summary>Runs the builder with Awake held back, then wakes what is active, as a scene load does.</summary>
		public static void Build(Action builder)
		{
			loading = true;
			try { builder(); } finally { loading = false; }
			foreach (GameObject g in roots.ToList())
				if (g.activeInHierarchy) Activate(g, true);
		}

		public static void Load(string scene)
		{
			foreach (GameObject g in roots.ToList())
				if (!kept.Contains(g)) Kill(g);
			Console.WriteLine("scene " + scene);
			Build(scenes[scene]);
		}

		/// <summary>Awake (once) and OnEnable, or OnDisable, down the active part of the hierarchy.</summary>
		internal static void Activate(GameObject go, bool on)
		{
			if (loading) return;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (go.activeInHierarchy != on) return;
				if (!on) { if (mb.on) { mb.on = false; Call(mb, "OnDisable", null); } continue; }
				if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", null); }
				if (!mb.on && !mb.destroyed && go.activeInHierarchy) { mb.on = true; Call(mb, "OnEnable", null); }
			}
			foreach (Transform c in go.transform.children.ToList())
				if (c.gameObject.activeSelf && go.activeInHierarchy == on) Activate(c.gameObject, on);
		}

		static MethodInfo Find(Type type, string name, bool withArg)
		{
			if (methods.TryGetValue((type, name, withArg), out MethodInfo m)) return m;
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(all).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == (withArg ? 1 : 0));
			return methods[(type, name, withArg)] = m;
		}

		/// <summary>Calls the named method with the argument, or with none where it takes none.</summary>
		internal static bool Call(object target, string name, object arg)
		{
			MethodInfo m = arg != null ? Find(target.GetType(), name, true) : null;
			Type wanted = m?.GetParameters()[0].ParameterType;
			if (m != null && wanted.IsPrimitive && arg is IConvertible && !(arg is string)) arg = Convert.ChangeType(arg, wanted);
			if (m != null && !wanted.IsInstanceOfType(arg)) m = null;
			object[] args = m != null ? new[] { arg } : null;
			m ??= Find(target.GetType(), name, false);
			if (m == null) return false;
			try { m.Invoke(m.IsStatic ? null : target, args); }
			catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
			return true;
		}

		internal static void Send(GameObject go, string name, object arg, bool broadcast, bool quiet = false)
		{
			bool received = false;
			if (go.activeInHierarchy)
				foreach (GameObject g in broadcast ? Tree(go).Where(x => x.activeInHierarchy) : new[] { go })
					foreach (Component c in g.components.ToList())
						if (!c.destroyed && Call(c, name, arg)) received = true;
			if (!received && !quiet)
				Console.Error.WriteLine((broadcast ? "BroadcastMessage " : "SendMessage ") + name + " has no receiver!");
		}

		/// <summary>Every active object's scripts get the message, as OnApplicationPause reaches them.</summary>
		public static void SendToAll(string name, object arg)
		{
			foreach (GameObject g in Active().ToList()) Send(g, name, arg, false, true);
		}

		internal static GameObject Clone(GameObject original, Vector3? position = null)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = Copy(original, null, map);
			copy.name = original.name + "(Clone)";
			foreach (var pair in map)
			{
				if (!(pair.Key is Component) || pair.Key is Transform) continue;
				foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
					object value = f.GetValue(pair.Key);
					if (value is Object o && map.TryGetValue(o, out Object mapped)) value = mapped;
					f.SetValue(pair.Value, value);
				}
			}
			if (position.HasValue) copy.transform.position = position.Value;
			if (copy.activeInHierarchy) Activate(copy, true);
			return copy;
		}

		static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name) { tag = src.tag };
			if (!src.activeSelf) g.SetActive(false);
			if (parent != null) g.transform.parent = parent;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localScale = src.transform.localScale;
			map[src] = g;
			map[src.transform] = g.transform;
			foreach (Component c in src.components.Skip(1))
			{
				var n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = g;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children) Copy(child.gameObject, g.transform, map);
			return g;
		}

		static void Kill(Object obj)
		{
			if (obj is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); return; }
			var g = (GameObject)obj;
			foreach (GameObject x in Tree(g).ToList())
			{
				x.destroyed = true;
				foreach (Component part in x.components) part.destroyed = true;
			}
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			roots.Remove(g);
			kept.Remove(g);
		}

		/// <summary>The object at OTHER starts or stops touching the object at PATH.</summary>
		public static string Touch(GameObject a, GameObject b, bool on)
		{
			var ca = a.GetComponent<Collider2D>();
			var cb = b.GetComponent<Collider2D>();
			if (ca == null || cb == null) return "no collider on " + (ca == null ? a.name : b.name);
			touching.RemoveAll(p => (p.a == ca && p.b == cb) || (p.a == cb && p.b == ca));
			if (!on) return null;
			touching.Add((ca, cb));
			if (ca.enabled && cb.enabled && a.activeInHierarchy && b.activeInHierarchy)
			{
				Send(a, "OnTriggerEnter2D", cb, false, true);
				Send(b, "OnTriggerEnter2D", ca, false, true);
			}
			return null;
		}

		public static void Frame()
		{
			Input.Next();
			List<MonoBehaviour> scripts() => Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			// Start comes just before a script's first update, also for one shown during this frame.
			void start(MonoBehaviour mb)
			{
				if (!mb.started && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.started = true; Call(mb, "Start", null); }
			}
			void run(string message)
			{
				foreach (MonoBehaviour mb in scripts())
				{
					start(mb);
					if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, message, null);
				}
			}
			var events = clipEvents;
			clipEvents = new List<(GameObject, string)>();
			foreach (var e in events)
				if (e.target) Send(e.target, e.method, null, false);
			foreach (MonoBehaviour mb in scripts()) start(mb);
			run("FixedUpdate");
			// Here FixedUpdate and the physics step run once per frame, with Time.deltaTime and no
			// collisions, unlike Unity, which runs them on a fixed timestep, zero or more times a
			// frame.
			foreach (Rigidbody2D body in Active().SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList()) body.Step();
			run("Update");
			foreach (var co in coroutines.ToList())
				if (!co.owner || !co.owner.gameObject.activeInHierarchy || !co.routine.MoveNext()) coroutines.Remove(co);
			foreach (Object obj in destroyQueue.ToList())
				if (obj) Kill(obj);
			destroyQueue.Clear();
			if (sceneToLoad != null)
			{
				string scene = sceneToLoad;
				sceneToLoad = null;
				Load(scene);
			}
		}

		/// <summary>Clears the scene and the engine's state, for a fresh start in the same process.</summary>
		public static void Reset()
		{
			foreach (GameObject g in roots.ToList()) Kill(g);
			kept.Clear(); destroyQueue.Clear(); coroutines.Clear(); clipEvents.Clear(); touching.Clear();
			sceneToLoad = null;
			Time.timeScale = 1;
			Application.quit = false;
			PlayerPrefs.DeleteAll();
			SocialPlatforms.Leaderboards.scores.Clear();
		}
	}
}

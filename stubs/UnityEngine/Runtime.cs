// Stand-in for the Unity engine: the runtime (scenes, life cycle, frame loop, coroutines, triggers).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Holds all scene state in static lists. LoadScene builds a registered scene, and each Step
	/// advances one frame through Start, FixedUpdate, Update, coroutines, triggers and end-of-frame
	/// coroutines. Unlike Unity, no LateUpdate is sent.
	/// </summary>
	public static class EngineRuntime
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static string pendingScene;
		static bool inFrame, endOfFrame;
		static double time, fixedTime;

		public static bool Building { get; private set; }
		public static bool QuitRequested { get; set; }
		public static List<string> OpenedUrls { get; } = new List<string>();
		public static IEnumerable<GameObject> AllObjects => objects.ToArray();

		public static void RegisterScene(string name, Action build) => scenes[name] = build;

		// Destroys every object not kept, builds the scene with life-cycle calls held back, then Awake/OnEnable in creation order.
		public static void LoadScene(string name)
		{
			if (!scenes.TryGetValue(name, out Action build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered.");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keep) Destroy(go);
			Building = true;
			try { build(); }
			catch (Exception e) { LogException(e); }
			finally { Building = false; }
			foreach (Behaviour b in behaviours.ToArray()) Sync(b);
		}

		internal static void LoadLevel(string name)
		{
			if (inFrame) pendingScene = name;
			else LoadScene(name);
		}

		public static void Step()
		{
			inFrame = true;
			Time.frameCount++;
			// Unlike Unity's measured frame time, every frame lasts exactly timeScale/60 seconds,
			// so at timeScale 0.5 deltaTime is about 0.0083.
			Time.deltaTime = Time.timeScale / 60f;
			time += Time.timeScale / 60.0;
			Time.time = (float)time;
			Input.BeginFrame();
			foreach (Behaviour b in behaviours.ToArray())
				if (b.live && !b.started && !b.destroyed) { b.started = true; Send(b, "Start"); }
			for (float dt = Time.deltaTime; fixedTime + Time.fixedDeltaTime <= time + 1e-6; fixedTime += Time.fixedDeltaTime)
			{
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				Time.deltaTime = dt;
			}
			Broadcast("Update");
			RunCoroutines(false);
			CheckTriggers();
			RunCoroutines(true);
			Input.EndFrame();
			inFrame = false;
			if (pendingScene != null)
			{
				string s = pendingScene;
				pendingScene = null;
				LoadScene(s);
			}
		}

		public static void RunSeconds(float seconds)
		{
			for (double t = 0; t + 1e-6 < seconds && !QuitRequested; t += 1.0 / 60) Step();
		}

		public static void Tap(Vector2 screenPos) => Input.QueueTouch(screenPos);
		public static void PressKey(KeyCode key) => Input.QueueKey(key);

		// Forgets every object without calling scripts; time back to 0. Registered scenes stay.
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			colliders.Clear();
			coroutines.Clear();
			touching.Clear();
			Input.Clear();
			pendingScene = null;
			QuitRequested = Building = inFrame = endOfFrame = false;
			OpenedUrls.Clear();
			time = fixedTime = 0;
			Time.time = 0;
			Time.frameCount = 0;
			Time.timeScale = 1;
			Time.deltaTime = 1f / 60f;
			// A reset is a fresh start of the program, so the SDK stand-ins' process-wide state goes too.
			GoogleMobileAds.Api.RewardBasedVideoAd.Instance = new GoogleMobileAds.Api.RewardBasedVideoAd();
			GoogleMobileAds.Api.BannerView.showing.Clear();
			GooglePlayGames.PlayGamesPlatform.Instance = new GooglePlayGames.PlayGamesPlatform();
			Social.Active = new SocialPlatforms.Local();
		}

		// ---- life cycle ----

		internal static void Added(Component c)
		{
			if (c is Collider col) colliders.Add(col);
			if (c is Behaviour b)
			{
				behaviours.Add(b);
				Changed(b);
			}
		}

		internal static void Changed(Behaviour b)
		{
			if (!Building) Sync(b);
		}

		internal static void HierarchyChanged(GameObject go)
		{
			if (Building) return;
			var list = new List<Component>();
			Collect(go.transform, list, null);
			foreach (Component c in list)
				if (c is Behaviour b) Sync(b);
		}

		// Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object and enabled flag.
		static void Sync(Behaviour b)
		{
			if (b.destroyed) return;
			bool active = b.gameObject.activeInHierarchy;
			if (active && !b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
				active = b.gameObject.activeInHierarchy;
			}
			if (!active && b is MonoBehaviour mb) mb.StopAllCoroutines();
			bool want = active && b.enabled && !b.destroyed;
			if (want == b.live) return;
			b.live = want;
			Send(b, want ? "OnEnable" : "OnDisable");
		}

		static void Collect(Transform t, List<Component> comps, List<GameObject> gos)
		{
			comps.AddRange(t.gameObject.components);
			gos?.Add(t.gameObject);
			for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), comps, gos);
		}

		internal static void Destroy(Object obj)
		{
			if (obj == null || obj.destroyed) return;
			var comps = new List<Component>();
			var gos = new List<GameObject>();
			if (obj is GameObject go)
			{
				Collect(go.transform, comps, gos);
				go.transform.Detach();
			}
			else if (obj is Component comp) comps.Add(comp);
			else obj.destroyed = true;
			foreach (GameObject g in gos) g.destroyed = true;
			foreach (Component c in comps) c.destroyed = true;
			foreach (Component c in comps)
				if (c is Behaviour b)
				{
					if (b is MonoBehaviour mb) mb.StopAllCoroutines();
					if (b.live) { b.live = false; Send(b, "OnDisable"); }
				}
			foreach (Component c in comps)
			{
				if (c is Behaviour b)
				{
					if (b.awoken) Send(b, "OnDestroy");
					behaviours.Remove(b);
				}
				if (c is Collider col) colliders.Remove(col);
				if (gos.Count == 0) c.gameObject.components.Remove(c);
			}
			foreach (GameObject g in gos) objects.Remove(g);
		}

		// ---- messages ----

		static void Broadcast(string message)
		{
			foreach (Behaviour b in behaviours.ToArray())
				if (b.live && b.started && !b.destroyed) Send(b, message);
		}

		static void Send(Behaviour b, string message, object arg = null)
		{
			int argc = arg == null ? 0 : 1;
			MethodInfo m = FindMessage(b.GetType(), message, argc);
			if (m == null) return;
			try
			{
				object r = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, argc == 0 ? null : new[] { arg }, null);
				if (r is IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
			}
			catch (Exception e) { LogException(e); }
		}

		static MethodInfo FindMessage(Type type, string name, int argc)
		{
			if (messages.TryGetValue((type, name), out MethodInfo found)) return found;
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; found == null && t != null; t = t.BaseType)
				found = t.GetMethods(all).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
			return messages[(type, name)] = found;
		}

		static void LogException(Exception e) => Debug.LogError(e.GetType().Name + ": " + e.Message + "\n"
			+ string.Join("\n", (e.StackTrace ?? "").Split('\n').Where(l => !l.Contains(" System.Reflection."))));

		// ---- coroutines ----

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			bool more = false;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { LogException(e); }
			if (c.done) return;
			if (!more)
			{
				c.done = true;
				if (c.waiter != null && !c.waiter.done && c.waiter.wait == c) Advance(c.waiter);
				return;
			}
			object y = c.routine.Current;
			c.wait = y;
			c.readyFrame = Time.frameCount + 1;
			if (y is WaitForSeconds w) c.until = time + w.seconds;
			else if (y is WaitForEndOfFrame && inFrame && !endOfFrame) c.readyFrame = Time.frameCount;
			else if (y is IEnumerator nested) c.wait = Start(c.owner, nested);
			if (c.wait is Coroutine child) child.waiter = c;
		}

		static bool Ready(Coroutine c, bool endPhase)
		{
			if (c.done || Time.frameCount < c.readyFrame || (c.wait is WaitForEndOfFrame) != endPhase) return false;
			switch (c.wait)
			{
				case WaitForSeconds _: return time + 1e-6 >= c.until;
				case Coroutine nested: return nested.done;
				case WWW www: return www.isDone;
				default: return true;
			}
		}

		static void RunCoroutines(bool endPhase)
		{
			// A download takes real time: while one is awaited, frames go no faster than real time.
			if (!endPhase && coroutines.Any(c => !c.done && c.wait is WWW www && !www.isDone))
				System.Threading.Thread.Sleep(16);
			endOfFrame = endPhase;
			foreach (Coroutine c in coroutines.ToArray())
				if (Ready(c, endPhase)) Advance(c);
			coroutines.RemoveAll(c => c.done);
			endOfFrame = false;
		}

		// ---- triggers ----

		static void CheckTriggers()
		{
			// Only OnTriggerEnter is sent, once for each newly overlapping pair. Unlike Unity,
			// there is no OnTriggerStay or OnTriggerExit and no Rigidbody or isTrigger check.
			// Colliders on the same object never touch.
			Collider[] live = colliders.Where(c => c.enabled && c.gameObject.activeInHierarchy).ToArray();
			var boxes = live.Select(c => c.WorldBox()).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			var entered = new List<(Collider, Collider)>();
			for (int i = 0; i < live.Length; i++)
				for (int j = i + 1; j < live.Length; j++)
				{
					if (live[i].gameObject == live[j].gameObject || !Overlap(boxes[i], boxes[j])) continue;
					now.Add((live[i], live[j]));
					if (!touching.Contains((live[i], live[j]))) entered.Add((live[i], live[j]));
				}
			touching = now;
			foreach ((Collider a, Collider b) in entered)
			{
				SendTrigger(a, b);
				SendTrigger(b, a);
			}
		}

		static bool Overlap((Vector3 c, Vector3 e) a, (Vector3 c, Vector3 e) b) =>
			Math.Abs(a.c.x - b.c.x) <= a.e.x + b.e.x && Math.Abs(a.c.y - b.c.y) <= a.e.y + b.e.y && Math.Abs(a.c.z - b.c.z) <= a.e.z + b.e.z;

		static void SendTrigger(Collider self, Collider other)
		{
			foreach (Component c in self.gameObject.components.ToArray())
				if (c is MonoBehaviour mb && mb.live && !mb.destroyed) Send(mb, "OnTriggerEnter", other);
		}
	}
}

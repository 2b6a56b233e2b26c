// Plain stand-in of the Unity engine's player loop, and the host-facing API that the example and the tests use:
// register scene builders in build order, load a scene, step frames, set input, find any object, read the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public const double FrameTime = 1.0 / 60.0;
		internal const float FixedStep = 0.02f;

		sealed class InvokeEntry { public MonoBehaviour owner; public string method; public double at; public float repeat; public bool done; }

		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
		static HashSet<long> contacts = new HashSet<long>();
		static bool building, inEndOfFrame;
		static string pendingLoad;
		static long frame;
		static double fixedAccum;
		internal static double gameTime;
		internal static bool makingPrefab;

		public static readonly List<string> Log = new List<string>();
		/// <summary>When set, log lines are kept in Log but not written to standard error.</summary>
		public static bool Quiet;
		public static string SceneName { get; private set; } = "";
		public static int SceneIndex { get; private set; } = -1;
		public static IEnumerable<string> SceneNames => scenes.Select(s => s.Key);
		public static IEnumerable<GameObject> Objects => objects.ToList();
		public static IEnumerable<KeyValuePair<string, object>> Prefs => PlayerPrefs.store.ToList();

		// ---------- scenes ----------
		public static void RegisterScene(string name, Action build) => scenes.Add(new KeyValuePair<string, Action>(name, build));

		public static void LoadScene(string name)
		{
			int index = scenes.FindIndex(s => s.Key == name);
			if (index < 0) throw new ArgumentException("no scene named " + name);
			Unload();
			SceneName = name;
			SceneIndex = index;
			building = true;
			try { scenes[index].Value(); }
			finally { building = false; }
			foreach (GameObject go in objects.ToList()) RefreshActivation(go);
		}

		/// <summary>Creates a prefab asset: objects made inside are outside the scene until instantiated.</summary>
		public static GameObject MakePrefab(Func<GameObject> make)
		{
			makingPrefab = true;
			try { return make(); }
			finally { makingPrefab = false; }
		}

		internal static void RequestLoad(string name)
		{
			if (scenes.FindIndex(s => s.Key == name) < 0)
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			else pendingLoad = name;
		}

		internal static void RequestLoad(int index)
		{
			if (index < 0 || index >= scenes.Count) Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
			else pendingLoad = scenes[index].Key;
		}

		/// <summary>
		/// Every root object is destroyed on each load, and there is no way to keep an object
		/// across loads, unlike Unity's DontDestroyOnLoad.
		/// </summary>
		static void Unload()
		{
			foreach (GameObject go in objects.ToList()) if (go.transform.parent == null) DestroyNow(go);
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			toDestroy.Clear();
			contacts.Clear();
		}

		/// <summary>Back to a fresh process: no scene, no prefs, time and input at rest, log empty. Scenes stay registered.</summary>
		public static void Reset()
		{
			Unload();
			SceneName = "";
			SceneIndex = -1;
			pendingLoad = null;
			PlayerPrefs.DeleteAll();
			Time.timeScale = 1f;
			gameTime = fixedAccum = 0;
			Input.down.Clear();
			Input.held.Clear();
			Input.axes.Clear();
			Input.acceleration = Vector3.zero;
			Log.Clear();
		}

		// ---------- frames ----------
		public static void Step()
		{
			frame++;
			double dt = FrameTime * Time.timeScale;
			Time.deltaTime = (float)dt;
			gameTime += dt;
			RunStarts();
			fixedAccum += dt;
			while (fixedAccum >= FixedStep - 1e-9)
			{
				fixedAccum -= FixedStep;
				Time.deltaTime = FixedStep;
				foreach (MonoBehaviour mb in Running()) Call(mb, "FixedUpdate");
				// as Unity: triggers are found in the physics step that follows each FixedUpdate, not in frames without one
				RunPhysics();
				Time.deltaTime = (float)dt;
			}
			RunStarts();
			foreach (MonoBehaviour mb in Running()) Call(mb, "Update");
			RunInvokes();
			RunCoroutines(false);
			inEndOfFrame = true;
			RunCoroutines(true);
			inEndOfFrame = false;
			RunDestroy();
			Input.down.Clear();
			if (pendingLoad != null)
			{
				string name = pendingLoad;
				pendingLoad = null;
				LoadScene(name);
			}
		}

		public static void Run(double seconds)
		{
			long n = (long)Math.Round(seconds / FrameTime);
			for (long i = 0; i < n; i++) Step();
		}

		static IEnumerable<MonoBehaviour> Behaviours() =>
			objects.ToList().SelectMany(go => go.components.OfType<MonoBehaviour>().ToList());

		static IEnumerable<MonoBehaviour> Running() =>
			Behaviours().Where(mb => mb.live && mb.started && !mb.destroyed).ToList();

		static void RunStarts()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (MonoBehaviour mb in Behaviours())
				{
					if (!mb.live || mb.started || mb.destroyed) continue;
					mb.started = true;
					any = true;
					if (Call(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine);
				}
			}
		}

		// ---------- activation ----------
		static List<GameObject> Subtree(GameObject root)
		{
			var list = new List<GameObject> { root };
			for (int i = 0; i < list.Count; i++) list.AddRange(list[i].transform.children.Select(t => t.gameObject));
			return list;
		}

		internal static void RefreshActivation(GameObject go)
		{
			if (building || go.isPrefab || go.destroyed) return;
			foreach (GameObject node in Subtree(go))
			{
				foreach (MonoBehaviour mb in node.components.OfType<MonoBehaviour>().ToList())
				{
					if (mb.destroyed) continue;
					if (node.activeInHierarchy && !mb.awoken)
					{
						mb.awoken = true;
						Call(mb, "Awake");
					}
					bool should = mb.awoken && mb.enabledField && node.activeInHierarchy;
					if (should && !mb.live)
					{
						mb.live = true;
						Call(mb, "OnEnable");
					}
					else if (!should && mb.live)
					{
						mb.live = false;
						Call(mb, "OnDisable");
					}
					if (!node.activeInHierarchy) StopCoroutines(mb);
				}
			}
		}

		internal static void Register(GameObject go)
		{
			if (!go.isPrefab) objects.Add(go);
		}

		// ---------- destroy and clone ----------
		internal static void ScheduleDestroy(Object o)
		{
			if (o) toDestroy.Add(o);
		}

		static void RunDestroy()
		{
			var list = toDestroy.ToList();
			toDestroy.Clear();
			foreach (Object o in list)
			{
				if (!o) continue;
				if (o is GameObject go) DestroyNow(go);
				else if (o is Component c && !(c is Transform))
				{
					if (c is MonoBehaviour mb) Retire(mb);
					c.destroyed = true;
					c.gameObject.components.Remove(c);
				}
			}
		}

		/// <summary>
		/// Scripts get OnDisable here but never OnDestroy, unlike Unity, which calls OnDestroy on
		/// each destroyed script that had been awoken.
		/// </summary>
		static void Retire(MonoBehaviour mb)
		{
			if (mb.live)
			{
				mb.live = false;
				Call(mb, "OnDisable");
			}
			StopCoroutines(mb);
			CancelInvoke(mb, null);
		}

		static void DestroyNow(GameObject root)
		{
			List<GameObject> nodes = Subtree(root);
			foreach (GameObject node in nodes)
				foreach (MonoBehaviour mb in node.components.OfType<MonoBehaviour>().ToList()) Retire(mb);
			foreach (GameObject node in nodes)
			{
				node.destroyed = true;
				foreach (Component c in node.components) c.destroyed = true;
				objects.Remove(node);
			}
			root.transform.parentT?.children.Remove(root.transform);
			root.transform.parentT = null;
		}

		internal static GameObject Clone(GameObject original)
		{
			var map = new Dictionary<Object, Object>();
			bool wasBuilding = building, wasPrefab = makingPrefab;
			building = true;
			makingPrefab = false;
			GameObject root;
			try
			{
				root = CloneNode(original, null, map);
				root.name = original.name + "(Clone)";
				foreach (Object copy in map.Values.OfType<Component>().ToList())
					for (Type t = copy.GetType(); t != null && t != typeof(Component); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if (f.GetValue(copy) is Object o && map.TryGetValue(o, out Object replacement)) f.SetValue(copy, replacement);
			}
			finally
			{
				building = wasBuilding;
				makingPrefab = wasPrefab;
			}
			RefreshActivation(root);
			return root;
		}

		static GameObject CloneNode(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, activeField = src.activeField };
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			if (parent != null)
			{
				go.transform.parentT = parent;
				parent.children.Add(go.transform);
			}
			foreach (Component c in src.components.Skip(1))
			{
				// MemberwiseClone copies every field shallowly, private and unserialized ones too,
				// unlike Unity, which copies only serialized fields; the remap that follows only
				// replaces fields that hold an Object directly, not ones inside arrays or lists.
				var copy = (Component)c.RawClone();
				copy.NewId();
				copy.gameObject = go;
				if (copy is MonoBehaviour mb) mb.awoken = mb.live = mb.started = false;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children.ToList()) CloneNode(child.gameObject, go.transform, map);
			return go;
		}

		// ---------- finding ----------
		internal static GameObject FindActive(Func<GameObject, bool> match) =>
			objects.FirstOrDefault(go => !go.destroyed && go.activeInHierarchy && match(go));

		internal static GameObject[] FindAllActive(Func<GameObject, bool> match) =>
			objects.Where(go => !go.destroyed && go.activeInHierarchy && match(go)).ToArray();

		/// <summary>Any scene object, inactive ones too, by name or by a "Parent/Child" path; an active one first.</summary>
		public static GameObject FindAny(string path)
		{
			string[] parts = path.Split('/');
			var found = objects.Where(go => !go.destroyed && Matches(go, parts)).ToList();
			return found.FirstOrDefault(go => go.activeInHierarchy) ?? found.FirstOrDefault();
		}

		static bool Matches(GameObject go, string[] parts)
		{
			Transform t = go.transform;
			for (int i = parts.Length - 1; i >= 0; i--)
			{
				if (t == null || t.gameObject.name != parts[i]) return false;
				t = t.parent;
			}
			return true;
		}

		// ---------- messages ----------
		static MethodInfo[] Methods(Type type, string name)
		{
			if (methodCache.TryGetValue((type, name), out MethodInfo[] found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name && m.GetParameters().Length <= 1));
			return methodCache[(type, name)] = list.ToArray();
		}

		static object Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = Methods(mb.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
			return m == null ? null : Invoke(mb, m, new object[0]);
		}

		static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
			return null;
		}

		internal static void Send(GameObject go, string method, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			if (go && go.activeInHierarchy)
			{
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
				{
					if (mb.destroyed) continue;
					MethodInfo[] found = Methods(mb.GetType(), method);
					if (found.Length == 0) continue;
					received = true;
					MethodInfo one = found.FirstOrDefault(m => m.GetParameters().Length == 1);
					MethodInfo none = found.FirstOrDefault(m => m.GetParameters().Length == 0);
					object result;
					if (hasValue && one != null) result = Invoke(mb, one, new[] { Convert(value, one.GetParameters()[0].ParameterType) });
					else if (none != null) result = Invoke(mb, none, new object[0]);
					else
					{
						Debug.LogError("Failed to call function " + method + " of class " + mb.GetType().Name + "\nCalling function " + method + " with no parameters but the function requires 1.");
						continue;
					}
					if (result is IEnumerator routine) StartCoroutine(mb, routine);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value;
			if (value is string s)
			{
				if (type.IsEnum) return Enum.Parse(type, s, true);
				return System.Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
			}
			return value;
		}

		/// <summary>SendMessage with DontRequireReceiver, as a scene widget sends it; a string argument is converted to the parameter's type.</summary>
		public static void Message(GameObject go, string method, object value = null) =>
			Send(go, method, value, value != null, SendMessageOptions.DontRequireReceiver);

		/// <summary>The object `player` knocks `target`: OnCollisionEnter(Collision) on target's scripts.</summary>
		public static void Collide(GameObject target, GameObject player) =>
			Message(target, "OnCollisionEnter", new Collision { gameObject = player, collider = player.GetComponent<Collider>() });

		// ---------- coroutines ----------
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = mb, routine = routine };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more)
			{
				co.finished = true;
				return;
			}
			co.waiting = co.routine.Current;
			co.resumeFrame = frame + 1;
			if (co.waiting is WaitForSeconds w) co.resumeAt = gameTime + w.seconds;
			else if (co.waiting is WaitForEndOfFrame && !inEndOfFrame) co.resumeFrame = frame;
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.waiting;
			if (w is WaitForEndOfFrame) return endOfFrame && frame >= co.resumeFrame;
			if (endOfFrame) return false;
			if (w is WaitForSeconds) return gameTime >= co.resumeAt - 1e-9;
			if (w is Coroutine inner) return inner.finished;
			return frame >= co.resumeFrame;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToList())
				if (!co.finished && Ready(co, endOfFrame)) Advance(co);
			coroutines.RemoveAll(c => c.finished);
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine co in coroutines.Where(c => c.owner == (object)mb)) co.finished = true;
		}

		// ---------- invokes ----------
		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat) =>
			invokes.Add(new InvokeEntry { owner = mb, method = method, at = gameTime + time, repeat = repeat });

		internal static void CancelInvoke(MonoBehaviour mb, string method)
		{
			foreach (InvokeEntry e in invokes.Where(e => e.owner == (object)mb && (method == null || e.method == method))) e.done = true;
		}

		static void RunInvokes()
		{
			while (true)
			{
				InvokeEntry next = invokes.Where(e => !e.done && e.at <= gameTime + 1e-9).OrderBy(e => e.at).FirstOrDefault();
				if (next == null) break;
				if (next.repeat > 0) next.at += next.repeat;
				else next.done = true;
				if (next.owner.destroyed) { next.done = true; continue; }
				MethodInfo m = Methods(next.owner.GetType(), next.method).FirstOrDefault(x => x.GetParameters().Length == 0);
				if (m == null) Debug.LogError("Trying to Invoke method: " + next.owner.GetType().Name + "." + next.method + " couldn't be called.");
				else Invoke(next.owner, m, new object[0]);
			}
			invokes.RemoveAll(e => e.done);
		}

		// ---------- physics ----------
		static void RunPhysics()
		{
			// Only OnTriggerEnter is sent, once when a pair starts to overlap, and it is sent
			// through SendMessage to both objects. Unlike Unity, there is no OnTriggerStay, no
			// OnTriggerExit and no collision message from physics, and no Rigidbody is needed.
			var colliders = objects.Where(go => go.activeInHierarchy && !go.destroyed)
				.SelectMany(go => go.components.OfType<Collider>()).Where(c => c.enabled).ToList();
			var now = new HashSet<long>();
			foreach (Collider trigger in colliders.Where(c => c.isTrigger))
			{
				foreach (Collider other in colliders)
				{
					if (other.gameObject == trigger.gameObject || !trigger.Overlaps(other)) continue;
					long key = Math.Min(trigger.id, other.id) * 0x100000000L + Math.Max(trigger.id, other.id);
					if (!now.Add(key) || contacts.Contains(key)) continue;
					Message(trigger.gameObject, "OnTriggerEnter", other);
					Message(other.gameObject, "OnTriggerEnter", trigger);
				}
			}
			contacts = now;
		}

		// ---------- input ----------
		public static void KeyDown(string key) => Input.down.Add(Input.KeyFromName(key));
		public static void Hold(string key)
		{
			KeyCode k = Input.KeyFromName(key);
			Input.down.Add(k);
			Input.held.Add(k);
		}
		public static void Let(string key) => Input.held.Remove(Input.KeyFromName(key));
		public static void SetAxis(string axis, float value) => Input.axes[axis] = value;
		public static void SetTilt(float x) => Input.acceleration = new Vector3(x, Input.acceleration.y, Input.acceleration.z);

		// ---------- inspection ----------
		public static string CurrentClip(Animation animation) => animation.playing;

		internal static void WriteLog(string line)
		{
			Log.Add(line);
			if (!Quiet) Console.Error.WriteLine(line);
		}

		internal static string Describe(Exception e)
		{
			StackFrame top = new StackTrace(e).GetFrames()?.FirstOrDefault();
			MethodBase m = top?.GetMethod();
			return e.GetType().Name + ": " + e.Message + (m == null ? "" : "\n  at " + m.DeclaringType?.Name + "." + m.Name + " ()");
		}
	}
}

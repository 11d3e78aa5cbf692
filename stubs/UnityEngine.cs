// Stand-in for the Unity engine: objects, components, transforms, behaviours, coroutines and the engine loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine {
	public class Object {
		static int counter;
		internal int id = ++counter;
		internal bool destroyed;
		string objName;
		public virtual string name { get { return objName; } set { objName = value; } }

		internal static bool Dead(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Dead(a) ? Dead(b) : !Dead(b) && (object)a == b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && Dead(this); }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name; }

		/// <summary>
		/// Destruction happens at once here, callbacks included, while Unity waits until the end of
		/// the current Update loop; a Transform is only marked dead, where Unity refuses to destroy
		/// one.
		/// </summary>
		public static void Destroy(Object o) {
			if (Dead(o)) return;
			if (o is GameObject go) Engine.DestroyObject(go);
			else if (o is Component c && !(c is Transform)) Engine.DestroyComponent(c, true);
			else o.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object o) {
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.kept = true;
		}

		public static Object Instantiate(Object original) { return Engine.Clone(original, null); }
		/// <summary>
		/// The rotation argument is ignored here, while Unity sets the copy's rotation from it.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) {
			foreach (var go in Engine.objects)
				if (go.activeInHierarchy)
					foreach (var c in go.comps)
						if (type.IsInstanceOfType(c)) return c;
			return null;
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> comps = new List<Component>();
		internal bool active = true, asset, kept;
		public int layer;
		public string tag = "Untagged";
		public Transform transform { get { return (Transform)comps[0]; } }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			// Every GameObject gets a RectTransform as its first component, where Unity gives a
			// plain Transform unless the object is part of a UI.
			comps.Add(new RectTransform { go = this });
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return !destroyed && !asset && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) {
			if (active == value) return;
			active = value;
			Engine.RefreshTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			var c = Engine.Attach(this, type);
			if (c is MonoBehaviour b) Engine.Refresh(b);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) {
			foreach (var c in comps) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		/// <summary>
		/// Inactive children are searched too, while Unity's GetComponentInChildren without
		/// arguments skips components on inactive GameObjects.
		/// </summary>
		public T GetComponentInChildren<T>() {
			var c = GetComponent<T>();
			if (c != null) return c;
			foreach (Transform child in transform) {
				c = child.gameObject.GetComponentInChildren<T>();
				if (c != null) return c;
			}
			return default(T);
		}
		public T GetComponentInParent<T>() {
			for (var t = transform; t != null; t = t.parent) {
				var c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}
	}

	public class Component : Object {
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
	}

	public class Transform : Component, IEnumerable {
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position {
			// World position is the sum of the local positions up the parent chain; parent scale
			// and rotation play no part, unlike Unity.
			get { return parentT == null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT == null ? value : value - parentT.position; }
		}
		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public Transform root { get { return parentT == null ? this : parentT.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays) {
			var world = position;
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays) position = world;
			if (p != null) Engine.Arrange(p.gameObject);
			Engine.RefreshTree(gameObject);
		}
	}

	public class Behaviour : Component {
		internal bool on = true;
		public bool enabled {
			get { return on; }
			set { on = value; if (this is MonoBehaviour b) Engine.Refresh(b); }
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, live, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public void StopCoroutine(IEnumerator routine) { foreach (var c in Engine.coroutines) if (c.owner == this && c.root == routine) c.done = true; }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Invocation { b = this, method = methodName, at = Engine.time + time }); }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal double until;
		internal int mark;
		internal bool done;
	}

	// The host's side of the engine: scenes, the frame loop and the state tests reset.
	public static class Engine {
		internal class Invocation { public MonoBehaviour b; public string method; public double at; }
		static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		static Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		internal static bool building, loading, inFrame, inFixed;
		internal static double time, fixedAcc;
		internal static int frameCount, fixedCount;
		static string pendingLoad;

		public static bool QuitRequested { get; internal set; }
		public static string SceneName { get; private set; }
		public static int SceneIndex { get; private set; } = -1;
		public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.asset).ToList(); } }

		public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		internal static void RequestLoad(string name) {
			if (inFrame || loading) pendingLoad = name;
			else LoadScene(name);
		}
		internal static void RequestLoad(int index) { RequestLoad(scenes[index].Key); }

		public static void LoadScene(string name) {
			int index = scenes.FindIndex(s => s.Key == name);
			if (index < 0) throw new ArgumentException("No scene named " + name);
			pendingLoad = null;
			loading = true;
			try {
				foreach (var o in objects.ToList())
					if (!o.destroyed && !o.asset && !o.kept && o.transform.parent == null) DestroyObject(o);
				SceneName = name;
				SceneIndex = index;
				building = true;
				try { scenes[index].Value(); } finally { building = false; }
				foreach (var b in behaviours.ToList()) Refresh(b);
				foreach (var b in behaviours.ToList())
					if (b.awoken && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnLevelWasLoaded", index);
			} finally { loading = false; }
			if (pendingLoad != null && !inFrame) LoadScene(pendingLoad);
		}

		public static void Frame() {
			inFrame = true;
			try {
				frameCount++;
				time += Time.frameDelta;
				Input.BeginFrame();
				StartPending();
				fixedAcc += Time.frameDelta;
				while (fixedAcc >= Time.fixedDeltaTime - 1e-6) {
					fixedAcc -= Time.fixedDeltaTime;
					fixedCount++;
					inFixed = true;
					try {
						foreach (var b in behaviours.ToList()) if (Running(b)) Send(b, "FixedUpdate");
						RunCoroutines(true);
					} finally { inFixed = false; }
					Input.EndFixedStep();
				}
				StartPending();
				foreach (var b in behaviours.ToList()) if (Running(b)) Send(b, "Update");
				RunCoroutines(false);
				foreach (var inv in invokes.ToList()) {
					if (inv.b.destroyed) invokes.Remove(inv);
					else if (inv.at <= time + 1e-6) { invokes.Remove(inv); Send(inv.b, inv.method); }
				}
				foreach (var b in behaviours.ToList()) if (Running(b)) Send(b, "LateUpdate");
				foreach (var go in objects.ToList()) if (go.activeInHierarchy) Arrange(go);
			} finally { inFrame = false; }
			if (pendingLoad != null) LoadScene(pendingLoad);
		}

		public static void Run(float seconds) {
			double end = time + seconds;
			while (time < end - 1e-6) Frame();
		}

		public static void MakeAsset(GameObject go) {
			go.asset = true;
			foreach (Transform child in go.transform) MakeAsset(child.gameObject);
		}

		public static void Reset() {
			foreach (var o in objects.ToList()) if (!o.destroyed && o.transform.parent == null) DestroyObject(o);
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); scenes.Clear();
			SceneName = null; SceneIndex = -1; pendingLoad = null; QuitRequested = false;
			building = loading = inFrame = inFixed = false;
			time = fixedAcc = 0; frameCount = fixedCount = 0;
			Time.fixedDeltaTime = 0.02f;
			Input.Reset();
			Application.Reset();
			PlayerPrefs.prefs = null;
			Random.Reset();
		}

		static bool Running(MonoBehaviour b) { return b.live && b.started && !b.destroyed; }

		static void StartPending() {
			foreach (var b in behaviours.ToList())
				if (b.live && !b.started && !b.destroyed) { b.started = true; Send(b, "Start"); }
		}

		internal static void Send(MonoBehaviour b, string message, params object[] args) {
			if (b.destroyed) return;
			var type = b.GetType();
			Dictionary<string, MethodInfo> table;
			if (!messages.TryGetValue(type, out table)) messages[type] = table = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (!table.TryGetValue(message, out m)) {
				for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
				table[message] = m;
			}
			// As the engine does, an exception in a script is logged and ends only that callback.
			try {
				if (m != null) m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
			} catch (Exception e) { Debug.Log(e); }
		}

		// Awake, OnEnable and OnDisable as the object's active state and the behaviour's enabled flag require.
		internal static void Refresh(MonoBehaviour b) {
			if (building || b.destroyed) return;
			bool active = b.gameObject.activeInHierarchy;
			if (active && !b.awoken) { b.awoken = true; Send(b, "Awake"); }
			bool on = active && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;
			if (on != b.live) { b.live = on; Send(b, on ? "OnEnable" : "OnDisable"); }
		}

		internal static void RefreshTree(GameObject go) {
			if (building) return;
			foreach (var c in go.comps.ToList()) if (c is MonoBehaviour b) Refresh(b);
			foreach (Transform child in go.transform) RefreshTree(child.gameObject);
		}

		internal static Component Attach(GameObject go, Type type) {
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = go;
			go.comps.Add(c);
			if (c is MonoBehaviour b) behaviours.Add(b);
			return c;
		}

		internal static void DestroyComponent(Component c, bool remove) {
			if (c is MonoBehaviour b) {
				if (b.live) { b.live = false; Send(b, "OnDisable"); }
				if (b.awoken) Send(b, "OnDestroy");
				behaviours.Remove(b);
			}
			c.destroyed = true;
			if (remove) c.go.comps.Remove(c);
		}

		internal static void DestroyObject(GameObject go) {
			if (go.destroyed) return;
			foreach (Transform child in go.transform) DestroyObject(child.gameObject);
			foreach (var c in go.comps.ToList()) DestroyComponent(c, false);
			go.destroyed = true;
			var p = go.transform.parent;
			if (p != null) p.children.Remove(go.transform);
			objects.Remove(go);
		}

		internal static void Arrange(GameObject go) {
			foreach (var c in go.comps)
				if (c is UI.HorizontalOrVerticalLayoutGroup g && g.enabled) {
					int i = 0;
					foreach (Transform child in go.transform)
						if (child.gameObject.activeSelf) {
							// Each child is placed i times spacing from the first, with the other
							// axis set to zero; nothing is reserved for the child's own size,
							// padding or alignment, as Unity's layout groups would do.
							child.localPosition = g.vertical ? new Vector3(0, -i * g.spacing, 0) : new Vector3(i * g.spacing, 0, 0);
							i++;
						}
				}
		}

		// Coroutines: null and WaitForSeconds resume after Update of a later frame, WaitForFixedUpdate after the next fixed step.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			var c = new Coroutine { owner = owner, root = routine };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c) {
			while (!c.done && c.stack.Count > 0) {
				var e = c.stack.Peek();
				bool more;
				try { more = e.MoveNext(); } catch (Exception ex) { Debug.Log(ex); break; }
				if (!more) { c.stack.Pop(); continue; }
				if (e.Current is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.wait = e.Current;
				c.mark = c.wait is WaitForFixedUpdate ? fixedCount : frameCount;
				c.until = c.wait is WaitForSeconds w ? time + w.seconds : 0;
				return;
			}
			c.done = true;
		}

		static void RunCoroutines(bool fixedStep) {
			foreach (var c in coroutines.ToList()) {
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				if (c.wait is WaitForFixedUpdate ? !fixedStep || fixedCount <= c.mark : fixedStep || frameCount <= c.mark || time < c.until - 1e-6) continue;
				Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// Instantiate: copies the hierarchy, then points references into the original hierarchy at the copies.
		internal static Object Clone(Object original, Vector3? position) {
			var src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var copy = CopyTree(src, null, map);
			if (position.HasValue) copy.transform.position = position.Value;
			foreach (var pair in map.ToList())
				if (pair.Key is Behaviour from) {
					var to = (Behaviour)pair.Value;
					to.on = from.on;
					// Every instance field of the behaviour's own classes is copied, private and
					// unserializable ones included, while Unity copies only serialized fields;
					// references into the copied hierarchy are remapped, and other reference
					// values, such as dictionaries, stay shared with the original.
					for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
						foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							f.SetValue(to, Remap(f.GetValue(from), map));
				}
			RefreshTree(copy);
			return original is GameObject ? copy : map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map) {
			// The copy keeps the original's name, while Unity adds "(Clone)" to it.
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, active = src.active };
			map[src] = go;
			map[src.transform] = go.transform;
			var from = (RectTransform)src.transform;
			var to = (RectTransform)go.transform;
			to.localPosition = from.localPosition; to.localScale = from.localScale; to.rotation = from.rotation;
			to.offsetMin = from.offsetMin; to.offsetMax = from.offsetMax; to.sizeDelta = from.sizeDelta;
			to.parentT = parent;
			if (parent != null) parent.children.Add(to);
			foreach (var c in src.comps.Skip(1)) map[c] = Attach(go, c.GetType());
			foreach (Transform child in src.transform) CopyTree(child.gameObject, to, map);
			return go;
		}

		static object Remap(object v, Dictionary<Object, Object> map) {
			Object mapped;
			if (v is Object o) return map.TryGetValue(o, out mapped) ? mapped : o;
			if (v is Array a) {
				var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
				return na;
			}
			if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
				var nl = (IList)Activator.CreateInstance(v.GetType());
				foreach (var x in list) nl.Add(Remap(x, map));
				return nl;
			}
			if (v is UnityEventBase e) {
				var ne = (UnityEventBase)Activator.CreateInstance(v.GetType());
				// Listeners added in code are copied and rebound here; Unity copies only the
				// persistent listeners set up in the editor and leaves runtime ones behind.
				foreach (var d in e.calls) ne.calls.Add(RemapDelegate(d, map));
				return ne;
			}
			return v;
		}

		// A listener bound to an object of the copied hierarchy, or a lambda capturing one, is bound to its copy.
		static Delegate RemapDelegate(Delegate d, Dictionary<Object, Object> map) {
			var target = d.Target;
			if (target is Object) return Delegate.CreateDelegate(d.GetType(), Remap(target, map), d.Method);
			if (target == null || !target.GetType().IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute))) return d;
			var closure = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, null);
			foreach (var f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				f.SetValue(closure, Remap(f.GetValue(target), map));
			return Delegate.CreateDelegate(d.GetType(), closure, d.Method);
		}
	}
}

// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// with Unity's lifetime rules (Awake/OnEnable/Start/OnDisable/OnDestroy, destroyed objects equal null,
// Instantiate as a deep copy of a hierarchy, messages sent by name).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
public class Object {
	static int nextId;
	[NonSerialized] int id = ++nextId;
	[NonSerialized] internal bool destroyed;
	string _name = "";
	public virtual string name { get { return _name; } set { _name = value; } }
	public int GetInstanceID() { return id; }
	/// <summary>
	/// Unity puts the full type name, namespace included, in the brackets, as Cube
	/// (UnityEngine.GameObject); this gives only the short name, Cube (GameObject).
	/// </summary>
	public override string ToString() { return name + " (" + GetType().Name + ")"; }
	public override bool Equals(object o) { return this == o as Object; }
	public override int GetHashCode() { return id; }
	static bool Alive(Object o) { return (object)o != null && !o.destroyed; }
	public static implicit operator bool(Object exists) { return Alive(exists); }
	public static bool operator ==(Object x, Object y) {
		if (!Alive(x) || !Alive(y)) return !Alive(x) && !Alive(y);
		return ReferenceEquals(x, y);
	}
	public static bool operator !=(Object x, Object y) { return !(x == y); }
	public static Object Instantiate(Object original) { return Engine.Clone(original, null); }
	public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null); }
	/// <summary>
	/// The object is only queued; Host destroys the queue near the end of its frame, after
	/// OnRenderImage and end-of-frame coroutines, while Unity destroys before rendering.
	/// </summary>
	public static void Destroy(Object obj) { if (obj) Engine.pendingDestroy.Add(obj); }
	public static void DestroyImmediate(Object obj) { if (obj) Engine.DestroyNow(obj); }
	public static void DontDestroyOnLoad(Object target) {
		GameObject go = target as GameObject ?? (target as Component)?.gameObject;
		// A child object, or a component on one, marks its whole root to be kept; Unity keeps only
		// root objects and warns for any other.
		if (go) go.transform.root.gameObject.keepOnLoad = true;
	}
	public static T FindObjectOfType<T>() where T : Object { T[] all = FindObjectsOfType<T>(); return all.Length > 0 ? all[0] : null; }
	public static T[] FindObjectsOfType<T>() where T : Object {
		List<T> found = new List<T>();
		foreach (GameObject go in Engine.LiveObjects())
			foreach (Component c in go.components) if (c is T) found.Add((T)(Object)c);
		return found.ToArray();
	}
}

public class Component : Object {
	[NonSerialized] internal GameObject go;
	public GameObject gameObject { get { return go; } }
	public Transform transform { get { return go.transform; } }
	public override string name { get { return go.name; } set { go.name = value; } }
	public T GetComponent<T>() { return go.GetComponent<T>(); }
	public T[] GetComponents<T>() { return go.GetComponents<T>(); }
	public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
	public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
	public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
	public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
	public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
	public void SendMessage(string methodName) { go.SendMessage(methodName); }
	public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
}

public class Behaviour : Component {
	bool _enabled = true;
	public bool enabled {
		get { return _enabled; }
		set {
			if (_enabled == value) return;
			_enabled = value;
			MonoBehaviour mb = this as MonoBehaviour;
			if (mb != null && go != null && go.live && mb.awoken) Engine.Send(mb, value ? "OnEnable" : "OnDisable");
		}
	}
}

public class MonoBehaviour : Behaviour {
	[NonSerialized] internal bool awoken, started;
	public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
}

public sealed class GameObject : Object {
	[NonSerialized] internal List<Component> components = new List<Component>();
	[NonSerialized] internal bool active = true, inScene, live, keepOnLoad;
	[NonSerialized] Transform _transform;
	public GameObject() : this("New Game Object") { }
	public GameObject(string name) {
		this.name = name;
		_transform = new Transform();
		_transform.go = this;
		components.Add(_transform);
		if (Engine.offstage == 0) Engine.AddRoot(this);
	}
	public Transform transform { get { return _transform; } }
	// An object outside the scene (a prefab) has no valid scene.
	public SceneManagement.Scene scene { get { return inScene ? SceneManagement.SceneManager.GetActiveScene() : new SceneManagement.Scene(); } }
	// The first live object of that name.
	public static GameObject Find(string name) {
		foreach (GameObject go in Engine.LiveObjects()) if (go.name == name) return go;
		return null;
	}
	public bool activeSelf { get { return active; } }
	public bool activeInHierarchy { get { return activeSelf && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); } }
	public void SetActive(bool value) {
		if (active == value) return;
		active = value;
		Engine.Refresh(this);
	}
	public T GetComponent<T>() {
		foreach (Component c in components) if (c is T) return (T)(object)c;
		return default(T);
	}
	public T[] GetComponents<T>() {
		List<T> found = new List<T>();
		foreach (Component c in components) if (c is T) found.Add((T)(object)c);
		return found.ToArray();
	}
	public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
	public T GetComponentInChildren<T>(bool includeInactive) {
		T[] all = GetComponentsInChildren<T>(includeInactive);
		return all.Length > 0 ? all[0] : default(T);
	}
	public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
	public T[] GetComponentsInChildren<T>(bool includeInactive) {
		List<T> found = new List<T>();
		Collect(this, includeInactive, found);
		return found.ToArray();
	}
	static void Collect<T>(GameObject go, bool includeInactive, List<T> found) {
		if (!includeInactive && !go.activeInHierarchy) return;
		foreach (Component c in go.components) if (c is T) found.Add((T)(object)c);
		foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, includeInactive, found);
	}
	public T GetComponentInParent<T>() {
		for (Transform t = transform; t != null; t = t.parent) {
			if (!t.gameObject.activeInHierarchy) continue;
			T c = t.gameObject.GetComponent<T>();
			if (c != null) return c;
		}
		return default(T);
	}
	public T AddComponent<T>() where T : Component {
		T c = (T)Activator.CreateInstance(typeof(T), true);
		c.go = this;
		components.Add(c);
		MonoBehaviour mb = c as MonoBehaviour;
		if (mb != null && live) Engine.Wake(mb);
		return c;
	}
	// Calls the method of that name on every MonoBehaviour of this object (with the value, or without
	// a parameter when the method takes none), as Unity's SendMessage does.
	public void SendMessage(string methodName) { SendMessage(methodName, null); }
	/// <summary>
	/// A method name that no behaviour has is ignored without a word; Unity's default SendMessage
	/// logs an error when nothing receives it.
	/// </summary>
	public void SendMessage(string methodName, object value) {
		if (!activeInHierarchy) return;
		foreach (Component c in components.ToArray())
			if (c is MonoBehaviour && !c.destroyed) Engine.Send((MonoBehaviour)c, methodName, value == null ? null : new object[] { value });
	}
}

public class YieldInstruction { }
public sealed class WaitForEndOfFrame : YieldInstruction { }
public sealed class Coroutine : YieldInstruction {
	internal MonoBehaviour owner;
	internal IEnumerator routine;
	internal bool atEndOfFrame;
	internal int resumeFrame;
}

// The engine's inner workings: the scene, liveness, messages, coroutines and destruction.
internal static class Engine {
	internal static List<GameObject> roots = new List<GameObject>();
	internal static List<Object> pendingDestroy = new List<Object>();
	internal static List<Coroutine> coroutines = new List<Coroutine>();
	internal static int offstage;
	static Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();

	// Objects made inside are outside the scene (prefabs, assets): no message reaches them.
	internal static T Offstage<T>(Func<T> make) {
		offstage++;
		try { return make(); } finally { offstage--; }
	}

	internal static void AddRoot(GameObject go) {
		if (!roots.Contains(go)) roots.Add(go);
		SetInScene(go, true);
		Refresh(go);
	}

	static void SetInScene(GameObject go, bool value) {
		go.inScene = value;
		foreach (Transform c in go.transform.children) SetInScene(c.gameObject, value);
	}

	// Called after anything that may change whether go and its children are live.
	internal static void Refresh(GameObject go) {
		if (go.destroyed) return;
		bool nowLive = go.inScene && go.activeInHierarchy;
		if (nowLive != go.live) {
			go.live = nowLive;
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed || !go.live && !mb.awoken) continue;
				if (nowLive) Wake(mb);
				else {
					if (mb.enabled) Send(mb, "OnDisable");
					coroutines.RemoveAll(r => r.owner == mb);
				}
			}
		}
		foreach (Transform c in go.transform.children.ToArray()) Refresh(c.gameObject);
	}

	internal static void Wake(MonoBehaviour mb) {
		if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
		if (mb.enabled && mb.go.live && !mb.destroyed) Send(mb, "OnEnable");
	}

	internal static void Reparent(Transform t, Transform oldParent) {
		GameObject go = t.gameObject;
		if (t.parent == null) {
			if (oldParent != null && oldParent.gameObject.inScene) { roots.Add(go); SetInScene(go, true); }
		} else {
			roots.Remove(go);
			SetInScene(go, t.parent.gameObject.inScene);
		}
		Refresh(go);
	}

	internal static IEnumerable<GameObject> LiveObjects() {
		List<GameObject> all = new List<GameObject>();
		foreach (GameObject r in roots.ToArray()) Walk(r, all);
		return all;
	}
	static void Walk(GameObject go, List<GameObject> all) {
		if (!go.live) return;
		all.Add(go);
		foreach (Transform c in go.transform.children) Walk(c.gameObject, all);
	}

	internal static List<MonoBehaviour> LiveBehaviours() {
		List<MonoBehaviour> list = new List<MonoBehaviour>();
		foreach (GameObject go in LiveObjects())
			foreach (Component c in go.components) if (c is MonoBehaviour && ((MonoBehaviour)c).enabled) list.Add((MonoBehaviour)c);
		return list;
	}

	internal static void SendToAll(string message, object arg = null) {
		foreach (MonoBehaviour mb in LiveBehaviours()) Send(mb, message, arg == null ? null : new object[] { arg });
	}

	// Finds the most derived method of that name, whatever its access level, as Unity does for messages.
	static MethodInfo[] Methods(Type type, string name) {
		string key = type.FullName + ":" + name;
		MethodInfo[] found;
		if (methodCache.TryGetValue(key, out found)) return found;
		found = new MethodInfo[0];
		for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
			List<MethodInfo> list = new List<MethodInfo>();
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (m.Name == name && !m.IsGenericMethod) list.Add(m);
			if (list.Count > 0) { found = list.ToArray(); break; }
		}
		methodCache[key] = found;
		return found;
	}

	internal static bool Send(MonoBehaviour mb, string name, object[] args = null) {
		MethodInfo chosen = null;
		int n = args == null ? 0 : args.Length;
		foreach (MethodInfo m in Methods(mb.GetType(), name)) {
			int p = m.GetParameters().Length;
			if (p == n && (n == 0 || args[0] == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(args[0]))) { chosen = m; break; }
			if (p == 0 && chosen == null) chosen = m;
		}
		if (chosen == null) return false;
		try {
			object result = chosen.Invoke(mb, chosen.GetParameters().Length == 0 ? null : args);
			IEnumerator routine = result as IEnumerator;
			if (routine != null) StartCoroutine(mb, routine);
		} catch (TargetInvocationException e) {
			Host.Report(mb.GetType().Name + "." + name, e.InnerException);
		}
		return true;
	}

	internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
		Coroutine c = new Coroutine { owner = owner, routine = routine };
		Step(c);
		return c;
	}

	internal static void Step(Coroutine c) {
		coroutines.Remove(c);
		bool more;
		try { more = c.routine.MoveNext(); }
		catch (Exception e) { Host.Report(c.owner.GetType().Name + " coroutine", e); return; }
		if (!more) return;
		// Only WaitForEndOfFrame is told apart: null and any other yielded value, a Coroutine
		// included, resume on the next frame, while Unity waits until a yielded Coroutine ends.
		c.atEndOfFrame = c.routine.Current is WaitForEndOfFrame;
		c.resumeFrame = c.atEndOfFrame ? Time.frameCount : Time.frameCount + 1;
		coroutines.Add(c);
	}

	internal static void RunCoroutines(bool endOfFrame) {
		foreach (Coroutine c in coroutines.ToArray())
			if (c.atEndOfFrame == endOfFrame && c.resumeFrame <= Time.frameCount && coroutines.Contains(c)) Step(c);
	}

	internal static void DestroyNow(Object obj) {
		if (obj.destroyed) return;
		GameObject go = obj as GameObject;
		if (go != null) {
			Transform parent = go.transform.parent;
			foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			foreach (Component c in go.components.ToArray()) DestroyComponent(c);
			go.destroyed = true;
			go.live = false;
			roots.Remove(go);
			if (parent != null) parent.children.Remove(go.transform);
			return;
		}
		Component comp = (Component)obj;
		// Destroying a Transform destroys its whole object here; Unity refuses it, logs an error
		// and leaves the object.
		if (comp is Transform) { DestroyNow(comp.gameObject); return; }
		DestroyComponent(comp);
		comp.go.components.Remove(comp);
	}

	static void DestroyComponent(Component c) {
		MonoBehaviour mb = c as MonoBehaviour;
		if (mb != null && mb.awoken) {
			if (mb.go.live && mb.enabled) Send(mb, "OnDisable");
			Send(mb, "OnDestroy");
		}
		if (mb != null) coroutines.RemoveAll(r => r.owner == mb);
		c.destroyed = true;
	}

	internal static void RunPendingDestroys() {
		while (pendingDestroy.Count > 0) {
			Object[] list = pendingDestroy.ToArray();
			pendingDestroy.Clear();
			foreach (Object o in list) DestroyNow(o);
		}
	}

	// Instantiate: copies the hierarchy (objects, components, their fields), then points every reference
	// to an object inside the original at its copy.
	internal static Object Clone(Object original, Transform parent) {
		GameObject src = original as GameObject ?? ((Component)original).gameObject;
		Dictionary<Object, Object> map = new Dictionary<Object, Object>();
		offstage++;
		GameObject copy;
		try { copy = CopyTree(src, map); } finally { offstage--; }
		foreach (KeyValuePair<Object, Object> pair in map)
			if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
		copy.name = src.name + "(Clone)";
		if (parent != null) copy.transform.SetParent(parent, false);
		else if (offstage == 0) AddRoot(copy);
		return original is GameObject ? copy : map[original];
	}

	static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map) {
		GameObject copy = new GameObject(src.name);
		copy.active = src.active;
		map[src] = copy;
		map[src.transform] = copy.transform;
		foreach (Component c in src.components) {
			if (c is Transform) continue;
			Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
			cc.go = copy;
			copy.components.Add(cc);
			map[c] = cc;
		}
		foreach (Transform child in src.transform.children) {
			GameObject cc = CopyTree(child.gameObject, map);
			cc.transform.parentField = copy.transform;
			copy.transform.children.Add(cc.transform);
		}
		return copy;
	}

	static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
		for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				// Private fields are copied too unless marked NonSerialized; Unity's Instantiate
				// copies only serialized fields, so there a private field without SerializeField
				// starts from its initializer.
				if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
				object v = f.GetValue(from);
				if (v == null || v is Delegate) continue;
				// A field holding an ordinary class, not an Object, list or array, keeps what the
				// new component's constructor gave it; Unity deep-copies such a field when its
				// class is Serializable.
				if (v is Object || v is Array || v is IList || v is string || v.GetType().IsValueType) f.SetValue(to, CopyValue(v, map));
			}
	}

	static object CopyValue(object v, Dictionary<Object, Object> map) {
		Object o = v as Object;
		if ((object)o != null) { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
		Array arr = v as Array;
		if (arr != null) {
			Array copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
			for (int i = 0; i < arr.Length; i++) copy.SetValue(arr.GetValue(i) == null ? null : CopyValue(arr.GetValue(i), map), i);
			return copy;
		}
		IList list = v as IList;
		if (list != null) {
			IList copy = (IList)Activator.CreateInstance(v.GetType());
			foreach (object e in list) copy.Add(e == null ? null : CopyValue(e, map));
			return copy;
		}
		return v;
	}
}
}

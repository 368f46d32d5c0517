// Stand-in for the Unity engine's runtime (scene objects, components, lifecycle, frame loop).
// Unity does not run here; this plays its part so the game scripts in src/ can run in a console host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objName = "";
		public virtual string name { get { return objName; } set { objName = value; } }

		public static implicit operator bool(Object o) { return !IsNull(o); }
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override string ToString() { return name; }

		public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }
		public static void Destroy(Object obj) { if (obj) Engine.destroyQueue.Add(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			// Marks the root of whatever hierarchy the object is in, so the whole tree survives
			// scene loads. Unity applies DontDestroyOnLoad only to root objects and warns when
			// given a child.
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Engine.AllObjects())
				if (go.activeInHierarchy) { T c = go.GetComponent<T>(); if (c != null) return c; }
			return null;
		}
	}

	// 画面上のオブジェクト
	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool keepOnLoad, isAsset, activeSelfFlag = true;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			isAsset = Engine.buildingAsset;
			// Every object gets a RectTransform as component zero, which then serves as its
			// transform. Unity gives an object made this way a plain Transform.
			AddComponent<RectTransform>();
			if (!isAsset) Engine.roots.Add(this);
		}
		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy { get { return activeSelfFlag && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			if (was != activeInHierarchy) Engine.Activate(this, value);
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (!isAsset) Engine.Born(c);
			return c;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public static GameObject Find(string name) { return Engine.Find(name); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy) Engine.Send(mb, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return isEnabled && gameObject.activeInHierarchy; } }
	}

	public class Coroutine
	{
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal Coroutine waitFor;
		internal bool done;
		internal MonoBehaviour owner;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = this };
			co.stack.Push(routine);
			Engine.StepCoroutine(co);
			if (!co.done) Engine.coroutines.Add(co);
			return co;
		}
	}

	/// <summary>
	/// The engine's loop and scene registry: the host registers scene builders and prefabs and steps frames.
	/// </summary>
	public static class Engine
	{
		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<MonoBehaviour> pendingAwake;
		internal static bool buildingAsset;
		public static Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		public static Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		public static string sceneName = "";
		internal static string pendingScene;
		public static Action beforeFrame, afterFrame;
		public static Func<string> screenText;
		static Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

		// プレハブ（アセット）を作る：シーンに置かず、Awake も呼ばない
		public static GameObject CreatePrefab(string name, Action<GameObject> build)
		{
			bool was = buildingAsset;
			buildingAsset = true;
			try { GameObject go = new GameObject(name); build?.Invoke(go); return go; }
			finally { buildingAsset = was; }
		}

		public static IEnumerable<GameObject> AllObjects()
		{
			foreach (GameObject root in roots.ToList())
				foreach (GameObject go in Walk(root)) yield return go;
		}
		static IEnumerable<GameObject> Walk(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToList())
				foreach (GameObject g in Walk(child.gameObject)) yield return g;
		}

		public static GameObject Find(string path)
		{
			string[] parts = path.Split('/');
			foreach (GameObject go in AllObjects())
			{
				if (!go.activeInHierarchy || go.name != parts[0]) continue;
				Transform t = go.transform;
				for (int i = 1; i < parts.Length && t != null; i++) t = t.Find(parts[i]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		internal static void Born(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			if (pendingAwake != null) pendingAwake.Add(mb);
			else if (c.gameObject.activeInHierarchy) Wake(mb);
		}
		static void Wake(MonoBehaviour mb)
		{
			if (mb.destroyed || mb.awoken || !mb.gameObject.activeInHierarchy) return;
			mb.awoken = true;
			Send(mb, "Awake");
			if (mb.enabled && !mb.destroyed) Send(mb, "OnEnable");
		}
		// 生成をまとめる：終わってから Awake / OnEnable を呼ぶ
		public static T Batch<T>(Func<T> build)
		{
			List<MonoBehaviour> outer = pendingAwake;
			List<MonoBehaviour> list = pendingAwake = new List<MonoBehaviour>();
			T result;
			try { result = build(); }
			finally { pendingAwake = outer; }
			if (outer != null) outer.AddRange(list);
			else foreach (MonoBehaviour mb in list) Wake(mb);
			return result;
		}

		internal static void Activate(GameObject go, bool on)
		{
			foreach (GameObject g in Walk(go))
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
				{
					if (on && !mb.awoken) { if (g.activeInHierarchy) Wake(mb); }
					else if (mb.awoken && mb.enabled && (on ? g.activeInHierarchy : true)) Send(mb, on ? "OnEnable" : "OnDisable");
				}
		}

		public static bool Send(object target, string method, params object[] args)
		{
			MethodInfo m = FindMethod(target.GetType(), method);
			if (m == null) return false;
			object[] pass = m.GetParameters().Length == 0 ? null : args;
			try { m.Invoke(target, pass); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			return true;
		}
		public static MethodInfo FindMethod(Type type, string name)
		{
			if (methodCache.TryGetValue((type, name), out MethodInfo found)) return found;
			MethodInfo m = null;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
			return methodCache[(type, name)] = m;
		}

		// メッセージを生きている全ての MonoBehaviour に送る（ネットワークのコールバック）
		public static void Broadcast(string method, params object[] args)
		{
			foreach (MonoBehaviour mb in Live().ToList())
				if (!mb.destroyed) Send(mb, method, args);
		}
		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (GameObject go in AllObjects())
				if (go.activeInHierarchy)
					foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
						if (mb.enabled && mb.awoken && !mb.destroyed) yield return mb;
		}

		//==============================
		// 複製 (Instantiate)
		//==============================
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject src = original as GameObject ?? (original as Component).gameObject;
			GameObject copy = Batch(() =>
			{
				Dictionary<object, object> map = new Dictionary<object, object>();
				GameObject root = CloneTree(src, null, map);
				root.name = src.name + "(Clone)";
				foreach (KeyValuePair<object, object> pair in map)
					if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
				if (position.HasValue) root.transform.position = position.Value;
				if (rotation.HasValue) root.transform.rotation = rotation.Value;
				return root;
			});
			return original is Component oc ? (Object)copy.GetComponent(oc.GetType()) : copy;
		}
		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name) { tag = src.tag, activeSelfFlag = src.activeSelfFlag };
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent != null) { roots.Remove(go); go.transform.parentT = parent; parent.children.Add(go.transform); }
			foreach (Component c in src.components.Skip(1))
			{
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = go;
				go.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, go.transform, map);
			foreach (Component c in go.components.Skip(1)) Born(c);
			return go;
		}
		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			bool engineType = from.GetType().Assembly == typeof(Engine).Assembly;
			for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.Name == "parentT" || f.Name == "children" || f.Name == "awoken" || f.Name == "started" || f.Name == "destroyed") continue;
					if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					// Arrays are copied with their elements remapped into the clone, but other
					// values, lists included, are assigned as they are, so a List field refers to
					// the same list as the original. Unity's Instantiate gives the copy its own
					// serialized list.
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}
		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value != null && map.TryGetValue(value, out object mapped)) return mapped;
			if (value is Array arr && !(value is string))
			{
				Array copy = (Array)arr.Clone();
				if (arr.Rank == 1) for (int i = 0; i < arr.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map), i);
				return copy;
			}
			return value;
		}

		//==============================
		// シーン読み込み
		//==============================
		public static void LoadScene(string name)
		{
			// An unregistered name throws here. Unity logs an error for a scene it cannot load.
			if (!sceneBuilders.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered");
			pendingScene = name;
		}
		static void SwapScene()
		{
			string name = pendingScene;
			pendingScene = null;
			foreach (GameObject root in roots.ToList())
				if (!root.keepOnLoad) DestroyNow(root);
			coroutines.RemoveAll(c => c.owner.destroyed);
			sceneName = name;
			Batch(() => { sceneBuilders[name](); return 0; });
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToList()) DestroyNow(c);
				go.destroyed = true;
				if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
				roots.Remove(go);
			}
			else if (obj is MonoBehaviour mb)
			{
				if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, "OnDisable");
				if (mb.awoken) Send(mb, "OnDestroy");
				mb.destroyed = true;
				mb.gameObject.components.Remove(mb);
			}
			else if (obj is Component c)
			{
				c.destroyed = true;
				if (!(c is Transform)) c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		//==============================
		// フレーム処理
		//==============================
		public static void Step()
		{
			// The frame has no FixedUpdate or physics step, where Unity runs those before Update.
			beforeFrame?.Invoke();
			StartPending();
			foreach (MonoBehaviour mb in Live().ToList())
				if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Send(mb, "Update");
			foreach (Coroutine co in coroutines.ToList())
				if (!co.done && co.owner && co.owner.gameObject.activeInHierarchy) StepCoroutine(co);
			coroutines.RemoveAll(c => c.done || !c.owner);
			foreach (MonoBehaviour mb in Live().ToList())
				if (mb.started && !mb.destroyed) Send(mb, "LateUpdate");
			GUI.BeginPass();
			// OnGUI is sent once per frame. Unity sends it once for each GUI event, such as
			// layout, repaint and each input event.
			foreach (MonoBehaviour mb in Live().ToList())
				if (!mb.destroyed) Send(mb, "OnGUI");
			GUI.EndPass();
			foreach (Camera cam in AllObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).Where(c => c != null && c.enabled).ToList())
				foreach (MonoBehaviour mb in cam.gameObject.components.OfType<MonoBehaviour>().ToList())
					if (mb.isActiveAndEnabled && mb.awoken) Send(mb, "OnRenderImage", new RenderTexture(), new RenderTexture());
			EndOfFrame();
			afterFrame?.Invoke();
			// Game time advances by Time.deltaTime on every step, rather than by measured elapsed
			// time as in Unity.
			Time.time += Time.deltaTime;
			Time.frameCount++;
			Input.EndFrame();
		}
		// まだ Start していないものの Start（その中で作られたものも）
		public static void StartPending()
		{
			List<MonoBehaviour> waiting;
			while ((waiting = Live().Where(mb => !mb.started).ToList()).Count > 0)
				foreach (MonoBehaviour mb in waiting)
					if (!mb.started && !mb.destroyed && mb.isActiveAndEnabled) { mb.started = true; Send(mb, "Start"); }
		}
		public static void EndOfFrame()
		{
			while (destroyQueue.Count > 0)
			{
				List<Object> list = destroyQueue.ToList();
				destroyQueue.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			if (pendingScene != null) SwapScene();
		}

		internal static void StepCoroutine(Coroutine co)
		{
			if (co.waitFor != null) { if (!co.waitFor.done) return; co.waitFor = null; }
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				if (!top.MoveNext()) { co.stack.Pop(); continue; }
				object current = top.Current;
				if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
				if (current is Coroutine other) { if (other.done) continue; co.waitFor = other; }
				return;
			}
			co.done = true;
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Method)] public class RPC : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	/// <summary>
	/// The type is ignored, and AddComponent adds nothing extra. Unity adds the required component
	/// automatically.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)] public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
	[AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
}

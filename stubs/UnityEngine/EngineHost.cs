// The host's side of the engine stand-in. NOT engine API: it stands where the engine's player loop,
// scene loader, prefab store and the device's input would be, for the example and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> pendingDestroy = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static string pendingScene;
		internal static string sceneName = "";
		internal static bool building;
		static bool prefabMode;
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static List<(CanvasRenderer r, float from, float to, float duration, float elapsed, bool unscaled)> fades = new List<(CanvasRenderer, float, float, float, float, bool)>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// Errors the scripts logged, and exceptions they threw.
		public static List<string> errors = new List<string>();

		public static bool quitRequested { get { return Application.quitRequested; } }
		public static string currentScene { get { return sceneName; } }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		// Objects made inside build stay out of the scene until instantiated.
		public static GameObject MakePrefab(string name, Func<GameObject> build)
		{
			prefabMode = true;
			try { return prefabs[name] = build(); }
			finally { prefabMode = false; }
		}

		public static GameObject FindPrefab(string name) { return prefabs.TryGetValue(name, out GameObject g) ? g : null; }

		public static void LoadScene(string name)
		{
			pendingScene = null;
			if (!scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' is not registered"); return; }
			sceneName = name;
			foreach (GameObject g in objects.ToArray())
				if (!g.transform.root.gameObject.keepOnLoad) DestroyNow(g);
			building = true;
			try { scenes[name](); }
			finally { building = false; }
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent == null) g.AwakeTree();
		}

		// One frame: Start, Update, the network, coroutines, fades, then the end of the frame.
		public static void Step(float dt)
		{
			Time.frameCount++;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Behaviours())
				if (!b.started && Live(b) && b.enabled) { b.started = true; Call(b, "Start"); }
			// Only Start and Update run in this loop, while Unity also calls FixedUpdate and
			// LateUpdate each frame, which no step here calls.
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && Live(b) && b.enabled) Call(b, "Update");
			PhotonNetwork.Tick();
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && !c.endOfFrame && Time.frameCount >= c.resumeFrame && Time.time >= c.resumeTime) Advance(c);
			for (int i = fades.Count - 1; i >= 0; i--)
			{
				var f = fades[i];
				f.elapsed += f.unscaled ? dt : Time.deltaTime;
				f.r.SetAlpha(f.from + (f.to - f.from) * Mathf.Clamp01(f.elapsed / f.duration));
				if (f.elapsed >= f.duration) fades.RemoveAt(i); else fades[i] = f;
			}
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && c.endOfFrame) { c.endOfFrame = false; Advance(c); }
			foreach (Object o in pendingDestroy.ToArray()) DestroyNow(o);
			pendingDestroy.Clear();
			coroutines.RemoveAll(c => c.done);
			Input.keysDown.Clear();
			Array.Clear(Input.mouseDown, 0, 3);
			CrossPlatformInputManager.EndFrame();
			if (pendingScene != null) LoadScene(pendingScene);
		}

		public static void Run(float seconds, float dt = 1f / 30f)
		{
			for (float t = 0; t < seconds - 1e-4f && !Application.quitRequested; t += dt) Step(dt);
		}

		public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }

		public static void SetMouseButton(int button, bool held)
		{
			if (held && !Input.mouseHeld[button]) Input.mouseDown[button] = true;
			Input.mouseHeld[button] = held;
		}

		public static void SetMousePosition(Vector3 position) { Input.mousePosition = position; }

		public static void TypeOnKeyboard(string text)
		{
			if (TouchScreenKeyboard.current == null) return;
			TouchScreenKeyboard.current.text = text;
			TouchScreenKeyboard.current.done = true;
		}

		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
		public static void SetPlatform(RuntimePlatform platform) { Application.platformOverride = platform; }

		// Sends an engine event (OnTriggerEnter, OnParticleCollision, ...) to an object's scripts.
		public static void Send(GameObject target, string message, object argument)
		{
			foreach (MonoBehaviour b in Scripts(target))
				if (!b.destroyed) Call(b, message, argument);
		}

		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour b in Behaviours()) Call(b, "OnApplicationPause", paused);
		}

		public static void Reset()
		{
			objects.Clear();
			pendingDestroy.Clear();
			coroutines.Clear();
			scenes.Clear();
			prefabs.Clear();
			fades.Clear();
			errors.Clear();
			pendingScene = null;
			sceneName = "";
			PlayerPrefs.values.Clear();
			QualitySettings.level = 4;
			Time.timeScale = 1f;
			Time.time = Time.deltaTime = 0f;
			Time.frameCount = 0;
			Input.keysDown.Clear();
			Array.Clear(Input.mouseHeld, 0, 3);
			Array.Clear(Input.mouseDown, 0, 3);
			Screen.width = 1920;
			Screen.height = 1080;
			Application.quitRequested = false;
			Application.platformOverride = null;
			TouchScreenKeyboard.current = null;
			CrossPlatformInputManager.Reset();
			PhotonNetwork.Reset();
			UnityEngine.Purchasing.StoreStandIn.Reset();
		}

		internal static void Register(GameObject g)
		{
			if (prefabMode) return;
			g.inScene = true;
			objects.Add(g);
		}

		internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed).ToArray(); }

		static List<MonoBehaviour> Behaviours()
		{
			return SceneObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}

		static bool Live(MonoBehaviour b)
		{
			return !b.destroyed && !b.owner.destroyed && b.owner.inScene && b.owner.activeInHierarchy;
		}

		internal static void Fade(CanvasRenderer r, float alpha, float duration, bool unscaled)
		{
			fades.RemoveAll(f => f.r == r);
			if (duration <= 0f) r.SetAlpha(alpha);
			else fades.Add((r, r.GetAlpha(), alpha, duration, 0f, unscaled));
		}

		internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = name };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			if (!Live(c.owner)) { c.done = true; return; }
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e)
			{
				LogException(e);
				c.done = true;
				return;
			}
			object y = c.routine.Current;
			c.resumeFrame = Time.frameCount + 1;
			c.resumeTime = y is WaitForSeconds w ? Time.time + w.seconds : 0f;
			c.endOfFrame = y is WaitForEndOfFrame;
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name);
			return methods[(type, name)] = m;
		}

		// Calls a script's method by name, with the arguments where it takes them; false if it has none.
		internal static bool Call(MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null) return false;
			Invoke(b, m, args);
			return true;
		}

		internal static void Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] given = new object[ps.Length];
			for (int i = 0; i < ps.Length && i < args.Length; i++)
				given[i] = args[i] is IConvertible && !ps[i].ParameterType.IsInstanceOfType(args[i]) ? Convert.ChangeType(args[i], ps[i].ParameterType) : args[i];
			try { m.Invoke(b, given); }
			catch (TargetInvocationException e) { LogException(e.InnerException); }
		}

		internal static MonoBehaviour[] Scripts(GameObject g) { return g.components.OfType<MonoBehaviour>().ToArray(); }

		static void LogException(Exception e)
		{
			errors.Add(e.ToString());
			Console.WriteLine("Exception: " + e);
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			// The object, its components and its children are only marked destroyed, with no
			// OnDisable or OnDestroy call, while Unity calls these on each script of a destroyed
			// object.
			o.destroyed = true;
			if (o is GameObject g)
			{
				foreach (Component c in g.components) c.destroyed = true;
				foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				objects.Remove(g);
			}
			else if (o is Component comp)
			{
				comp.owner.components.Remove(comp);
			}
		}

		internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = CloneTree(source, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map.ToArray())
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
			if (position.HasValue)
			{
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation.Value;
			}
			RegisterTree(copy);
			copy.AwakeTree();
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name, false) { active = source.active, layer = source.layer, tag = source.tag };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components.Skip(1))
			{
				if (c.destroyed) continue;
				Component made = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(made);
				map[c] = made;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CloneTree(child.gameObject, map);
				childCopy.transform.parentTransform = copy.transform;
				copy.transform.children.Add(childCopy.transform);
			}
			return copy;
		}

		static void RegisterTree(GameObject g)
		{
			Register(g);
			foreach (Transform child in g.transform.children) RegisterTree(child.gameObject);
		}

		// Copies what the engine serializes: public and [SerializeField] fields, references inside
		// the copied hierarchy pointing into the copy.
		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					// Private fields declared in this assembly are copied even without
					// SerializeField, while Unity's rule, kept here for other assemblies, copies a
					// private field only when it carries that attribute.
					if (!f.IsPublic && t.Assembly != typeof(EngineHost).Assembly && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() != typeof(List<>)) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
			if (value is Array a)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			if (value is ICloneable c && !(value is string)) return c.Clone();
			return value;
		}
	}
}

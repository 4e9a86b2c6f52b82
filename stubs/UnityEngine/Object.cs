// Stand-in for the engine (UnityEngine): objects, game objects, components and behaviours.
// Plain: it runs the scripts' life cycle in process; EngineHost drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static T Instantiate<T>(T original) where T : Object
		{
			return EngineHost.Clone(original, null, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return EngineHost.Clone(original, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			if ((object)obj != null) EngineHost.pendingDestroy.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool active = true;
		[NonSerialized] internal bool inScene;
		[NonSerialized] internal bool keepOnLoad;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			Attach(new Transform());
			EngineHost.Register(this);
		}

		internal GameObject(string name, bool register)
		{
			this.name = name;
			Attach(new Transform());
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// SetActive(true) here only runs Awake for scripts that have not yet awoken, and
		/// SetActive(false) calls nothing, while Unity also sends OnEnable and OnDisable.
		/// </summary>
		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			if (value) AwakeTree();
		}

		internal void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
		}

		internal void AwakeTree()
		{
			if (!inScene || EngineHost.building || !activeInHierarchy) return;
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.awoken && !b.destroyed)
				{
					b.awoken = true;
					EngineHost.Call(b, "Awake");
				}
			}
			foreach (Transform child in transform.children.ToArray()) child.gameObject.AwakeTree();
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
				if (!c.destroyed && c is T t) return t;
			return null;
		}

		public T GetComponentInChildren<T>() where T : class { return transform.GetComponentInChildren<T>(); }

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (components.All(c => !r.m_Type0.IsInstanceOfType(c))) AddComponent(r.m_Type0);
			Component comp = (Component)Activator.CreateInstance(type, true);
			Attach(comp);
			AwakeTree();
			return comp;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }

		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour b && !b.destroyed)
					received |= EngineHost.Call(b, methodName, value == null ? new object[0] : new[] { value });
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			// Unlike Unity, which reads a name containing '/' as a path through the hierarchy,
			// this stub compares the whole string with each object's own name.
			return EngineHost.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined gives an empty array in this stub, unlike Unity, which
			// throws.
			return EngineHost.SceneObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }

		public T GetComponentInChildren<T>() where T : class
		{
			return GetComponentsInChildren<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> found = new List<T>();
			Collect(owner, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> found) where T : class
		{
			if (!go.activeSelf) return;
			foreach (Component c in go.components)
				if (!c.destroyed && c is T t) found.Add(t);
			foreach (Transform child in go.transform.children) Collect(child.gameObject, found);
		}

		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field in this stub, so setting it calls no OnEnable or OnDisable, unlike Unity's
		/// enabled property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return EngineHost.Run(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = EngineHost.FindMethod(GetType(), methodName);
			object[] args = m.GetParameters().Length == 0 ? new object[0] : new[] { value };
			return EngineHost.Run(this, (IEnumerator)m.Invoke(this, args), methodName);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in EngineHost.coroutines)
				if (c.owner == this && c.methodName == methodName) c.done = true;
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal bool endOfFrame;
		internal int resumeFrame;
		internal float resumeTime;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}

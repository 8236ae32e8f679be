// A stand-in for Unity's engine API: GameObject, its components, finding and messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal const int Level = 0, Persistent = 1, Prefab = -1;

		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal int scene = Level;

		public string tag = "Untagged";
		public Transform transform { get; }
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}

		internal bool InScene => scene != Prefab && !destroyed;

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			Attach(component);
			if (component is MonoBehaviour b && InScene && activeInHierarchy) b.Awaken();
			return component;
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b) Engine.behaviours.Add(b);
		}

		internal void Detach(Component c)
		{
			c.destroyed = true;
			components.Remove(c);
			if (c is MonoBehaviour b) Engine.behaviours.Remove(b);
		}

		internal void DestroyTree(bool top)
		{
			foreach (Transform child in transform.children.ToList()) child.gameObject.DestroyTree(false);
			if (top && transform.parent != null) transform.parent.children.Remove(transform);
			foreach (Component c in components.ToList()) Detach(c);
			destroyed = true;
			Engine.objects.Remove(this);
		}

		internal void SetScene(int s)
		{
			scene = s;
			foreach (Transform child in transform.children) child.gameObject.SetScene(s);
		}

		// Runs Awake for the components of this tree that are active and have not woken yet.
		internal void Awaken()
		{
			if (!InScene || !activeInHierarchy) return;
			foreach (Component c in components.ToList())
				if (c is MonoBehaviour b) b.Awaken();
			foreach (Transform child in transform.children.ToList()) child.gameObject.Awaken();
		}

		/// <summary>
		/// Only Awake may run here; OnEnable and OnDisable are never called, unlike Unity, which
		/// calls them when an object turns on or off.
		/// </summary>
		public void SetActive(bool value)
		{
			active = value;
			Awaken();
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		// This object and its active children.
		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>(components.OfType<T>());
			foreach (Transform child in transform.children)
				if (child.gameObject.active) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return found.ToArray();
		}

		// Calls the named method, public or private, on each MonoBehaviour of an active object.
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
					received |= Call(b, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static bool Call(MonoBehaviour b, string methodName, object value = null)
		{
			if (!methods.TryGetValue((b.GetType(), methodName), out MethodInfo method))
			{
				for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
						.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
				methods[(b.GetType(), methodName)] = method;
			}
			if (method == null) return false;
			try
			{
				method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}

		static IEnumerable<GameObject> Live => Engine.objects.Where(o => o.InScene && o.activeInHierarchy).ToList();

		public static GameObject Find(string name) => Live.FirstOrDefault(o => o.name == name);
		/// <summary>
		/// A tag that is not defined gives null here, or an empty array below, unlike Unity, which
		/// throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Live.FirstOrDefault(o => o.tag == tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Live.Where(o => o.tag == tag).ToArray();
	}
}

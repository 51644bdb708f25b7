// Stand-in for the Unity engine's GameObject: the scene's objects, their components and active
// state, Find by name or path, and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class GameObject : Object
	{
		static readonly List<GameObject> all = new List<GameObject>();

		internal readonly List<Component> components = new List<Component>();
		readonly Transform ownTransform;
		bool selfActive = true;
		internal bool keepOnLoad;
		internal bool isAsset;

		/// <summary>
		/// Any layer number is kept here, where Unity accepts only 0 to 31 and reports an error for
		/// others.
		/// </summary>
		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";
		public bool isStatic { get; set; }

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool quiet)
		{
			this.name = name;
			ownTransform = new Transform();
			ownTransform.owner = this;
			components.Add(ownTransform);
			all.Add(this);
		}

		/// <summary>Every live object of the scene, roots and children, in creation order.</summary>
		internal static List<GameObject> All()
		{
			all.RemoveAll(go => go.destroyed);
			return all.FindAll(go => !go.isAsset);
		}

		public Transform transform
		{
			get { return ownTransform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return selfActive; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = ownTransform; t != null; t = t.parent)
				{
					if (!t.gameObject.selfActive)
						return false;
				}
				return !destroyed;
			}
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		public void SetActive(bool value)
		{
			if (selfActive == value)
				return;
			bool wasActive = activeInHierarchy;
			selfActive = value;
			bool isActive = activeInHierarchy;
			if (!wasActive && isActive)
				Activate();
			else if (wasActive && !isActive)
				Deactivate();
		}

		internal void SetActiveQuiet(bool value)
		{
			selfActive = value;
		}

		/// <summary>Awake (once) and OnEnable for the scripts of this object and its active children.</summary>
		internal void Activate()
		{
			if (!activeInHierarchy)
				return;
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed)
					mb.Activate();
			}
			foreach (Transform child in ownTransform)
			{
				if (child.gameObject.selfActive)
					child.gameObject.Activate();
			}
		}

		internal void Deactivate()
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
					mb.Disable();
			}
			foreach (Transform child in ownTransform)
			{
				if (child.gameObject.selfActive)
					child.gameObject.Deactivate();
			}
		}

		/// <summary>
		/// A tag that is not defined gives false in this stub, as a plain string comparison, unlike
		/// Unity, which reports an error for a tag not defined in its tag list.
		/// </summary>
		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		/// <summary>An active object by name, or by a path from a top object such as "a/b".</summary>
		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject go in All())
			{
				if (go.name != parts[0] || (parts.Length > 1 && go.transform.parent != null))
					continue;
				GameObject found = FindActive(go.transform, parts, 1);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>The first active object along the path; objects of the same name are all tried.</summary>
		static GameObject FindActive(Transform t, string[] parts, int next)
		{
			if (next == parts.Length)
				return t.gameObject.activeInHierarchy ? t.gameObject : null;
			foreach (Transform child in t)
			{
				if (child.name != parts[next])
					continue;
				GameObject found = FindActive(child, parts, next + 1);
				if (found != null)
					return found;
			}
			return null;
		}

		public Component AddComponent(Type type)
		{
			Component c = AddComponentQuiet(type);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && activeInHierarchy)
				mb.Activate();
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponentQuiet(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			components.Add(c);
			return c;
		}

		internal void RemoveComponent(Component c)
		{
			components.Remove(c);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			}
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T && !c.destroyed)
					return (T)(object)c;
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in components)
			{
				if (c is T && !c.destroyed)
					list.Add((T)(object)c);
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>(false);
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}

		void Collect<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			list.AddRange(GetComponents<T>());
			foreach (Transform child in ownTransform)
				child.gameObject.Collect(list, includeInactive);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		/// <summary>Calls the method on every script of this object; inactive objects get nothing.</summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
			{
				foreach (Component c in components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.destroyed)
						received |= mb.Call(methodName, value);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		internal override void DestroyNow()
		{
			if (destroyed)
				return;
			if (activeInHierarchy)
				Deactivate();
			foreach (Transform child in ownTransform)
				child.gameObject.DestroyNow();
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
					mb.Release();
				else
					c.destroyed = true;
			}
			ownTransform.SetParentQuiet(null);
			destroyed = true;
			all.Remove(this);
		}

		/// <summary>Destroys every object not kept with DontDestroyOnLoad (LoadLevel).</summary>
		internal static void DestroyScene()
		{
			foreach (GameObject go in All())
			{
				if (go.transform.parent == null && !go.keepOnLoad)
					go.DestroyNow();
			}
		}
	}
}

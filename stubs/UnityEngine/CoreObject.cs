// Stand-in for the Unity engine's Object, Component and Behaviour: names, the destroyed state that
// compares equal to null, Destroy at the end of the frame, and Instantiate as a deep copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public partial class Object
	{
		static int nextId;
		readonly int instanceId = ++nextId;
		string objectName = "";
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public HideFlags hideFlags { get; set; }

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object other)
		{
			return this == other as Object;
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		internal static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj))
				return;
			PlayerLoop.ScheduleDestroy(obj, Time.time + t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!IsNull(obj))
				obj.DestroyNow();
		}

		internal virtual void DestroyNow()
		{
			destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// For an object that is not a root, this stub marks its root so the whole tree
			// survives a scene load, unlike Unity, which warns that DontDestroyOnLoad only works
			// for root GameObjects and keeps nothing.
			if (go != null)
				go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in GameObject.All())
			{
				if (!go.activeInHierarchy)
					continue;
				Component c = go.GetComponent(type);
				if (c != null)
					return c;
			}
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return FindObjectOfType(typeof(T)) as T;
		}

		/// <summary>The active objects of the scene of that type.</summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var found = new List<T>();
			foreach (GameObject go in GameObject.All())
			{
				if (go.activeInHierarchy)
					found.AddRange(go.GetComponents<T>());
			}
			return found.ToArray();
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original);
		}
	}

	public partial class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return owner.transform; }
		}

		public override string name
		{
			get { return owner != null ? owner.name : base.name; }
			set { if (owner != null) owner.name = value; else base.name = value; }
		}

		public string tag
		{
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public Renderer renderer
		{
			get { return owner.renderer; }
		}

		public bool CompareTag(string tag)
		{
			return owner.CompareTag(tag);
		}

		public Component GetComponent(Type type)
		{
			return owner.GetComponent(type);
		}

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return owner.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return owner.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return owner.GetComponentsInChildren<T>(includeInactive);
		}

		internal override void DestroyNow()
		{
			if (destroyed)
				return;
			MonoBehaviour mb = this as MonoBehaviour;
			if (mb != null)
			{
				if (owner != null && owner.activeInHierarchy)
					mb.Disable();
				mb.Release();
			}
			if (owner != null && !(this is Transform))
				owner.RemoveComponent(this);
			base.DestroyNow();
		}
	}

	public partial class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null && owner != null && owner.activeInHierarchy && mb.awoken)
				{
					// A script first enabled now gets its Start and Updates from now on.
					if (value)
						PlayerLoop.Register(mb);
					mb.Call(value ? "OnEnable" : "OnDisable");
				}
			}
		}

		internal void SetEnabledQuiet(bool value)
		{
			isEnabled = value;
		}

		public bool isActiveAndEnabled
		{
			get { return isEnabled && owner != null && owner.activeInHierarchy; }
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	/// <summary>
	/// Instantiate: copies a GameObject tree with its components; fields that point into the
	/// original tree point into the copy.
	/// </summary>
	static class Cloner
	{
		public static Object Clone(Object original)
		{
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp == null)
				return CloneAsset(original);
			GameObject source = go ?? comp.gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (var pair in new List<KeyValuePair<object, object>>(map))
			{
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
			}
			copy.Activate();
			return go != null ? (Object)copy : (Object)map[comp];
		}

		static Object CloneAsset(Object original)
		{
			Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
			CopyFields(original, copy, original.GetType(), new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
			copy.name = original.name + "(Clone)";
			return copy;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var copy = new GameObject(source.name, false);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.SetActiveQuiet(source.activeSelf);
			copy.layer = source.layer;
			copy.tag = source.tag;
			Transform t = copy.transform;
			t.SetParentQuiet(parent);
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform)
					continue;
				Component cc = copy.AddComponentQuiet(c.GetType());
				map[c] = cc;
				if (c is Behaviour)
					((Behaviour)cc).SetEnabledQuiet(((Behaviour)c).enabled);
			}
			foreach (Transform child in source.transform)
				CopyTree(child.gameObject, t, map);
			return copy;
		}

		static readonly HashSet<Type> coreTypes = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

		static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				if (coreTypes.Contains(t))
					continue;
				// This stub copies every instance field, private ones without SerializeField
				// included, unlike Unity's Instantiate, which copies only serialized fields and
				// leaves the others at what the new script's own initializers give.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// A dictionary is not serialized: the copy keeps the one its own initializer made.
					object value = f.GetValue(from);
					if (!(value is IDictionary))
						f.SetValue(to, CopyValue(value, map));
				}
			}
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			// A delegate field here keeps the original's delegate, still bound to the original's
			// target; Unity does not serialize delegates, so its copy would not carry them over.
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum || value is Delegate)
				return value;
			object mapped;
			if (map.TryGetValue(value, out mapped))
				return mapped;
			if (value is Object)
				return value;
			Type type = value.GetType();
			if (type.IsValueType)
				return value;
			if (value is Array)
			{
				Array source = (Array)value;
				Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
				map[value] = copy;
				for (int i = 0; i < source.Length; i++)
					copy.SetValue(CopyValue(source.GetValue(i), map), i);
				return copy;
			}
			if (value is IList && type.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(type);
				map[value] = copy;
				foreach (object item in (IList)value)
					copy.Add(CopyValue(item, map));
				return copy;
			}
			if (!type.IsSerializable || type.Assembly == typeof(object).Assembly)
				return value;
			object clone = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			map[value] = clone;
			CopyFields(value, clone, type, map);
			return clone;
		}
	}
}

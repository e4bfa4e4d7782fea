// Stand-in for Unity's engine API (UnityEngine): Object, GameObject, Component, Transform, Behaviour and MonoBehaviour.
// Destroyed objects compare equal to null; Instantiate deep-copies a GameObject hierarchy and remaps references inside it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Mimics Unity's object model: an object flagged as destroyed compares equal to null, each
	/// GameObject owns a Transform that links it into a parent/child tree, and activation,
	/// enabling, adding and cloning pass through EngineHost, which sends the lifecycle messages.
	/// </summary>
	public class Object
	{
		string m_name = "";
		internal bool m_destroyed;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return this == (Object)other;
		}

		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary>Destroyed at the end of the frame (OnDisable, OnDestroy); afterwards it equals null.</summary>
		public static void Destroy(Object obj)
		{
			if (!IsNull(obj)) EngineHost.QueueDestroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (ReferenceEquals(go, null) && target is Component) go = ((Component)target).m_gameObject;
			if (!ReferenceEquals(go, null)) go.Root.m_keep = true;
		}

		public static Object Instantiate(Object original) { return Clone(original); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original); }

		static Object Clone(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (ReferenceEquals(go, null) && ReferenceEquals(comp, null))
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.m_name = original.name + "(Clone)";
				return copy;
			}
			if (ReferenceEquals(go, null)) go = comp.m_gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CopyTree(go, null, map);
			clone.name = go.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
			if (clone.IsLiveActive) EngineHost.Refresh(clone);
			return ReferenceEquals(comp, null) ? (Object)clone : (Object)map[comp];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(src.name);
			g.m_activeSelf = src.m_activeSelf;
			map[src] = g;
			map[src.m_transform] = g.m_transform;
			g.m_transform.localPosition = src.m_transform.localPosition;
			g.m_transform.localScale = src.m_transform.localScale;
			g.m_transform.localEulerAngles = src.m_transform.localEulerAngles;
			if (parent != null)
			{
				g.m_transform.m_parent = parent;
				parent.m_children.Add(g.m_transform);
			}
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_gameObject = g;
				if (c is Behaviour) ((Behaviour)n).m_enabled = ((Behaviour)c).m_enabled;
				g.m_components.Add(n);
				map[c] = n;
			}
			foreach (Transform t in src.m_transform.m_children)
				CopyTree(t.m_gameObject, g.m_transform, map);
			return g;
		}

		// Copies the fields declared below the engine base classes. Values: plain values and strings as they are; engine objects remapped
		// to their copies when inside the copied hierarchy; arrays and List<T> as new containers; delegates rebound to copied targets;
		// [Serializable] classes of the game deep-copied. Anything else keeps the value the copy's constructor gave it (as Unity, which
		// copies serialized data only).
		static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				// Every instance field of any visibility is copied here, unlike Unity, which
				// copies only serialized fields (public or marked SerializeField), so a private
				// plain field keeps its initializer value in a Unity clone but carries the
				// source's value here.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v;
					if (CopyValue(f.GetValue(src), map, depth, out v)) f.SetValue(dst, v);
				}
			}
		}

		static bool CopyValue(object v, Dictionary<object, object> map, int depth, out object result)
		{
			result = v;
			if (v == null) return true;
			Type vt = v.GetType();
			if (vt.IsValueType || v is string) return true;
			if (v is Object)
			{
				object m;
				if (map.TryGetValue(v, out m)) result = m;
				return true;
			}
			// Plain C# delegates are copied and rebound to the cloned targets here, unlike Unity,
			// which does not serialize them and so leaves them at the clone's own initial value.
			if (v is Delegate)
			{
				Delegate res = null;
				foreach (Delegate d in ((Delegate)v).GetInvocationList())
				{
					object target;
					Delegate one = d;
					if (d.Target != null && map.TryGetValue(d.Target, out target))
						one = Delegate.CreateDelegate(d.GetType(), target, d.Method);
					res = Delegate.Combine(res, one);
				}
				result = res;
				return true;
			}
			if (depth > 8) return false;
			if (vt.IsArray)
			{
				Array a = (Array)v;
				Array n = Array.CreateInstance(vt.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object e;
					n.SetValue(CopyValue(a.GetValue(i), map, depth + 1, out e) ? e : a.GetValue(i), i);
				}
				result = n;
				return true;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)v;
				IList n = (IList)Activator.CreateInstance(vt);
				foreach (object item in l)
				{
					object e;
					n.Add(CopyValue(item, map, depth + 1, out e) ? e : item);
				}
				result = n;
				return true;
			}
			if (vt.Assembly == typeof(Object).Assembly && vt.IsDefined(typeof(SerializableAttribute), false))
			{
				object n = RuntimeHelpers.GetUninitializedObject(vt);
				for (Type t = vt; t != null && t != typeof(object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object e;
						object old = f.GetValue(v);
						f.SetValue(n, CopyValue(old, map, depth + 1, out e) ? e : old);
					}
				}
				result = n;
				return true;
			}
			return false;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		internal bool m_isPrefab;
		internal bool m_keep;

		public GameObject(string name)
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			EngineHost.s_objects.Add(this);
		}

		public Transform transform { get { return m_transform; } }
		public bool activeSelf { get { return m_activeSelf; } }

		/// <summary>Active itself and all its parents (also for prefab assets, which still never get lifecycle messages).</summary>
		public bool activeInHierarchy
		{
			get
			{
				if (m_destroyed || !m_activeSelf) return false;
				Transform p = m_transform.m_parent;
				return p == null || p.m_gameObject.activeInHierarchy;
			}
		}

		internal GameObject Root
		{
			get
			{
				Transform t = m_transform;
				while (t.m_parent != null) t = t.m_parent;
				return t.m_gameObject;
			}
		}

		internal bool IsAsset { get { return Root.m_isPrefab; } }
		internal bool IsLiveActive { get { return activeInHierarchy && !IsAsset; } }

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			m_activeSelf = value;
			if (!m_destroyed && !IsAsset) EngineHost.Refresh(this);
		}

		/// <summary>Adds the component; on an active object its Awake and OnEnable run now.</summary>
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && IsLiveActive) EngineHost.Activate(mb);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && c is T) return (T)(object)c;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_components)
				if (!c.m_destroyed && c is T) list.Add((T)(object)c);
			return list.ToArray();
		}

		/// <summary>This object's components, then its children's depth first; children inactive in the hierarchy are skipped
		/// unless includeInactive.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			Search(this, includeInactive, list, false);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			Search(this, includeInactive, list, true);
			return list.Count > 0 ? list[0] : default(T);
		}

		static void Search<T>(GameObject go, bool includeInactive, List<T> list, bool first)
		{
			foreach (Component c in go.m_components)
			{
				if (!c.m_destroyed && c is T)
				{
					list.Add((T)(object)c);
					if (first) return;
				}
			}
			foreach (Transform t in go.m_transform.m_children)
			{
				if (includeInactive || t.m_gameObject.activeInHierarchy) Search(t.m_gameObject, includeInactive, list, first);
				if (first && list.Count > 0) return;
			}
		}

		/// <summary>The first live active GameObject with that name.</summary>
		public static GameObject Find(string name)
		{
			// Names are compared whole here, unlike Unity, where a name containing '/' is read as
			// a path down the hierarchy.
			foreach (GameObject go in EngineHost.s_objects)
				if (!go.m_destroyed && go.name == name && go.IsLiveActive) return go;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return ReferenceEquals(m_gameObject, null) ? null : m_gameObject.m_transform; } }

		public override string name
		{
			get { return ReferenceEquals(m_gameObject, null) ? base.name : m_gameObject.name; }
			set { if (ReferenceEquals(m_gameObject, null)) base.name = value; else m_gameObject.name = value; }
		}

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
	}

	/// <summary>Local position/scale/euler angles and the parent/child tree. Reparenting keeps the local values
	/// (there is no rendering, so world placement is not kept).</summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Vector3 localEulerAngles { get; set; }

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value); }
		}

		public void SetParent(Transform p)
		{
			if (ReferenceEquals(p, m_parent)) return;
			if (m_parent != null) m_parent.m_children.Remove(this);
			m_parent = ReferenceEquals(p, null) ? null : p;
			if (m_parent != null) m_parent.m_children.Add(this);
			if (!m_gameObject.m_destroyed && !m_gameObject.IsAsset) EngineHost.Refresh(m_gameObject);
		}

		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int index) { return m_children[index]; }
		public IEnumerator GetEnumerator() { return new List<Transform>(m_children).GetEnumerator(); }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		/// <summary>On a MonoBehaviour of an active object, switching it calls OnEnable/OnDisable.</summary>
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb == null || !mb.m_awoken || m_destroyed || !m_gameObject.IsLiveActive) return;
				if (value) EngineHost.Activate(mb);
				else EngineHost.Disable(mb);
			}
		}
	}

	/// <summary>Messages found by name on the most-derived class (any visibility, no parameters): Awake, OnEnable, Start, Update,
	/// OnDisable, OnDestroy, OnApplicationPause/Focus (with or without the bool), OnApplicationQuit. Invokes run on while the
	/// object is disabled or inactive and stop when it is destroyed; coroutines stop when it is deactivated or destroyed.</summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken;
		internal bool m_started;
		internal bool m_onEnabled;

		public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineHost.AddInvoke(this, methodName, time, repeatRate); }

		public void CancelInvoke() { EngineHost.CancelInvokes(this, null); }

		public void CancelInvoke(string methodName) { EngineHost.CancelInvokes(this, methodName); }

		/// <summary>Runs the routine at once up to its first yield; null if the object is inactive (as Unity).</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			EngineHost.Routine r = EngineHost.StartRoutine(this, routine, null);
			return r == null ? null : new Coroutine();
		}

		public Coroutine StartCoroutine(string methodName)
		{
			// Only a parameterless method is found here, and no overload passes an argument,
			// unlike Unity, whose StartCoroutine(string, object) hands one value to the method.
			MethodInfo m = EngineHost.FindMethod(GetType(), methodName, false);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			if (!m_gameObject.IsLiveActive)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			IEnumerator e = EngineHost.Call(this, m, null, methodName) as IEnumerator;
			EngineHost.Routine r = EngineHost.StartRoutine(this, e, methodName);
			return r == null ? null : new Coroutine();
		}

		/// <summary>Stops the coroutines of this behaviour that were started by that method name.</summary>
		public void StopCoroutine(string methodName) { EngineHost.StopRoutines(this, methodName); }
	}
}

// Stand-in for Unity's UnityEngine core (Object, GameObject, Component, MonoBehaviour, Transform): Unity is not on this machine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object other ? this == other : (o == null && this == null); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static T Instantiate<T>(T original) where T : Object
		{
			if (original is GameObject go) return (T)(Object)go.Clone(null);
			if (original is Component c)
			{
				GameObject copy = c.gameObject.Clone(null);
				return (T)(Object)copy.GetComponent(c.GetType());
			}
			// Any other kind of object comes back as itself, where Unity would return a new copy.
			return original;
		}

		public static void Destroy(Object obj)
		{
			// Unity destroys at the end of the frame and sends OnDisable and OnDestroy; here
			// removal is at once and sends no message.
			if (obj is GameObject go) go.Remove();
			else if (obj is Component c) { c.gameObject.components.Remove(c); c.destroyed = true; }
			else if (!ReferenceEquals(obj, null)) obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) go.keepOnLoad = true;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene;
		internal bool keepOnLoad;
		bool _active = true;
		public int layer;
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			if (inScene) Engine.Enter(this);
		}

		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy
		{
			get { return inScene && !destroyed && _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			// Only turning on is acted on: switching off sends no OnDisable, unlike Unity.
			bool was = activeInHierarchy;
			_active = value;
			if (!was && activeInHierarchy) Wake();
		}

		/// Awake (once) and OnEnable on every component of this object and its active children.
		internal void Wake()
		{
			foreach (Component c in components.ToArray())
			{
				if (c is Behaviour b) Engine.Enable(b);
			}
			foreach (Transform child in transform.children.ToArray())
			{
				if (child.gameObject.activeInHierarchy) child.gameObject.Wake();
			}
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			foreach (RequireComponent rc in type.GetCustomAttributes<RequireComponent>(true))
			{
				if (rc.type != null && Find(rc.type) == null) AddComponent(rc.type);
			}
			if (c is Behaviour b && activeInHierarchy) Engine.Enable(b);
			return c;
		}

		Component Find(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		/// The scene is not written, so a component the code asks for and the object lacks is added.
		public Component GetComponent(Type type)
		{
			Component c = Find(type);
			if (c == null && !type.IsAbstract) c = AddComponent(type);
			return c;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() { return components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray(); }

		/// Those of this object and of its active children, all the way down.
		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>(GetComponents<T>());
			foreach (Transform child in transform.children)
			{
				if (child.gameObject.activeSelf) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			}
			return found.ToArray();
		}

		/// The active object of that name; where the scene has none of that name at all, a blank one at the root.
		public static GameObject Find(string name)
		{
			bool any = false;
			foreach (GameObject go in Engine.objects)
			{
				if (go.name != name) continue;
				if (go.activeInHierarchy) return go;
				any = true;
			}
			return any ? null : new GameObject(name);
		}

		internal GameObject Clone(Transform parent)
		{
			GameObject copy = new GameObject(name, false) { layer = layer, _active = _active, keepOnLoad = keepOnLoad };
			copy.transform.CopyFrom(transform);
			foreach (Component c in components)
			{
				if (c is Transform) continue;
				Component cc = c.Copy();
				cc.gameObject = copy;
				copy.components.Add(cc);
			}
			foreach (Transform child in transform.children) child.gameObject.Clone(copy.transform);
			if (parent != null) copy.transform.SetParent(parent);
			else
			{
				copy.name = name + "(Clone)";
				copy.EnterTree();
				if (copy.activeInHierarchy) copy.Wake();
			}
			return copy;
		}

		void EnterTree()
		{
			Engine.Enter(this);
			foreach (Transform child in transform.children) child.gameObject.EnterTree();
		}

		internal void Remove()
		{
			if (destroyed) return;
			destroyed = true;
			foreach (Component c in components) c.destroyed = true;
			Engine.objects.Remove(this);
			foreach (Transform child in transform.children.ToArray()) child.gameObject.Remove();
			if (transform.parent != null && !transform.parent.gameObject.destroyed) transform.parent.children.Remove(transform);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		/// <summary>
		/// MemberwiseClone is shallow and copies every field, the awoken and started flags
		/// included, so a copy of a scene object that has already run gets no Awake or Start and
		/// shares its lists; Unity gives a copy its own serialized fields, fresh non-serialized
		/// ones and an Awake.
		/// </summary>
		internal virtual Component Copy() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field: setting it sends no OnEnable or OnDisable, unlike Unity's enabled
		/// property.
		/// </summary>
		public bool enabled = true;
		internal bool awoken, started;
	}

	public class Coroutine
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal MonoBehaviour owner;
		internal object waiting;
		internal float waitUntil;
		internal int frame;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout = true;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = this };
			co.stack.Push(routine);
			Engine.coroutines.Add(co);
			Engine.Advance(co);
			return co;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Engine.Method(GetType(), methodName, 0);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}

		public static void print(object message) { Debug.Log(message); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }

	public class Transform : Component
	{
		internal Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value); }
		}

		public void SetParent(Transform p)
		{
			// The local position is kept, so the world position moves, unlike Unity's default,
			// which keeps the world position.
			if (_parent != null) _parent.children.Remove(this);
			_parent = p;
			if (p != null) p.children.Add(this);
		}

		public Vector3 position
		{
			// Only the parent's offset is added; Unity also applies the parent's rotation and
			// scale.
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }

		/// A child, active or not, by name (a/b for deeper ones); a blank child where there is none.
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform found = t.children.Find(c => c.gameObject.name == part);
				if (found == null)
				{
					GameObject blank = new GameObject(part, gameObject.inScene);
					blank.transform.SetParent(t);
					found = blank.transform;
				}
				t = found;
			}
			return t;
		}

		internal void CopyFrom(Transform other)
		{
			localPosition = other.localPosition;
			localScale = other.localScale;
			rotation = other.rotation;
		}
	}
}

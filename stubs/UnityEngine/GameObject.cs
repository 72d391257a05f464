// Stand-in for UnityEngine's GameObject: a named node with components, an active flag and a layer; blank placeholders stand for missing content.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		#region Fields
		internal readonly List<Component> _components = new List<Component>();
		private readonly Transform _transform;
		private int _layer;
		internal bool _activeSelf = true;
		// False for the prefabs that Resources.Load answers: they get no life cycle and Find does not see them.
		internal bool _inScene;
		// A placeholder answers GetComponent of any type with a blank component and Transform.Find with a blank child.
		internal bool _placeholder;
		internal bool _keepOnLoad;
		// The component types filled above this object when inspector references made it (see Fill).
		internal HashSet<Type> _fillAbove;

		private static readonly HashSet<Type> _nothingFilled = new HashSet<Type>();
		private static readonly Dictionary<Type, FieldInfo[]> _inspectorFields = new Dictionary<Type, FieldInfo[]>();
		#endregion

		#region Construction
		/// <summary>A new, active object at the root of the scene.</summary>
		public GameObject(string name) : this(name, true, false)
		{
		}

		public GameObject() : this("New Game Object", true, false)
		{
		}

		internal GameObject(string name, bool inScene, bool placeholder)
		{
			this.name = name;
			_inScene = inScene;
			_placeholder = placeholder;
			_transform = new Transform();
			_transform._gameObject = this;
			_components.Add(_transform);
			if (inScene)
			{
				EngineHost._roots.Add(this);
			}
		}
		#endregion

		#region Properties
		public Transform transform
		{
			get { return _transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public int layer
		{
			get { return _layer; }
			set { _layer = value; }
		}

		/// <summary>The object's own active flag (the old API).</summary>
		public bool active
		{
			get { return _activeSelf; }
			set { SetActive(value); }
		}

		public bool activeSelf
		{
			get { return _activeSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = _transform; (object)t != null; t = t._parent)
				{
					if (!t.gameObject._activeSelf)
					{
						return false;
					}
				}
				return true;
			}
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public AudioSource audio
		{
			get { return GetComponent<AudioSource>(); }
		}
		#endregion

		#region Activation
		public void SetActive(bool value)
		{
			ChangeActivation(delegate { _activeSelf = value; });
		}

		/// <summary>Sets the flag on this object and on all its descendants.</summary>
		public void SetActiveRecursively(bool state)
		{
			ChangeActivation(delegate
			{
				List<GameObject> tree = new List<GameObject>();
				CollectTree(tree);
				foreach (GameObject go in tree)
				{
					go._activeSelf = state;
				}
			});
		}

		/// <summary>Runs a change of flags or parents under this object, then sends OnEnable/OnDisable where activeInHierarchy changed.</summary>
		internal void ChangeActivation(Action change)
		{
			List<GameObject> tree = new List<GameObject>();
			CollectTree(tree);
			bool[] before = new bool[tree.Count];
			for (int i = 0; i < tree.Count; i++)
			{
				before[i] = tree[i].activeInHierarchy;
			}
			change();
			if (!_inScene)
			{
				return;
			}
			for (int i = 0; i < tree.Count; i++)
			{
				bool now = tree[i].activeInHierarchy;
				if (now != before[i])
				{
					tree[i].SendActivation(now);
				}
			}
		}

		private void SendActivation(bool now)
		{
			foreach (Component component in _components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if ((object)behaviour == null || behaviour._destroyed)
				{
					continue;
				}
				if (!now)
				{
					EngineHost.StopCoroutines(behaviour);
				}
				if (behaviour.enabled)
				{
					EngineHost.Call(behaviour, now ? "OnEnable" : "OnDisable", null);
				}
			}
		}

		internal void CollectTree(List<GameObject> tree)
		{
			tree.Add(this);
			foreach (Transform child in _transform._children)
			{
				child.gameObject.CollectTree(tree);
			}
		}
		#endregion

		#region Components
		public T AddComponent<T>() where T : Component
		{
			return (T)Add(typeof(T));
		}

		/// <summary>Adds the required components first, fills the inspector references, then runs Awake and OnEnable.</summary>
		internal Component Add(Type type)
		{
			if (type == typeof(Transform))
			{
				return _transform;
			}
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				Type needed = Creatable(require.requiredComponent);
				if (needed != null && Existing(require.requiredComponent) == null)
				{
					Add(needed);
				}
			}
			Component component = (Component)Activator.CreateInstance(type, true);
			component._gameObject = this;
			_components.Add(component);
			if (_inScene)
			{
				EngineHost._components.Add(component);
			}
			if (_placeholder)
			{
				component.OnBlank();
			}
			Fill(component, FilledAbove());
			if (_inScene)
			{
				EngineHost.Awaken(component);
			}
			return component;
		}

		/// <summary>The type a blank component of the given type is made as (null when none can be made).</summary>
		internal static Type Creatable(Type type)
		{
			if (type == typeof(Collider))
			{
				return typeof(BoxCollider);
			}
			if (type == typeof(Renderer))
			{
				return typeof(MeshRenderer);
			}
			if (type.IsAbstract || type.IsInterface || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour))
			{
				return null;
			}
			return type;
		}

		internal Component Existing(Type type)
		{
			foreach (Component component in _components)
			{
				if (!component._destroyed && type.IsInstanceOfType(component))
				{
					return component;
				}
			}
			return null;
		}

		/// <summary>The component as it is, never a blank one made for a placeholder.</summary>
		internal T GetExistingComponent<T>() where T : Component
		{
			return (T)Existing(typeof(T));
		}

		public T GetComponent<T>() where T : Component
		{
			Component component = Existing(typeof(T));
			if (component == null && _placeholder)
			{
				Type made = Creatable(typeof(T));
				if (made != null)
				{
					component = Add(made);
				}
			}
			return (T)component;
		}

		/// <summary>Depth first from this object, active objects only.</summary>
		public T GetComponentInChildren<T>() where T : Component
		{
			Component component = activeInHierarchy ? FindInTree(typeof(T)) : null;
			if (component == null && _placeholder)
			{
				return GetComponent<T>();
			}
			return (T)component;
		}

		/// <summary>This object and its descendants, active objects only.</summary>
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			if (activeInHierarchy)
			{
				CollectInTree(found);
			}
			return found.ToArray();
		}

		private Component FindInTree(Type type)
		{
			Component component = Existing(type);
			if (component != null)
			{
				return component;
			}
			foreach (Transform child in _transform._children)
			{
				if (child.gameObject._activeSelf && !child._destroyed)
				{
					component = child.gameObject.FindInTree(type);
					if (component != null)
					{
						return component;
					}
				}
			}
			return null;
		}

		private void CollectInTree<T>(List<T> found) where T : Component
		{
			foreach (Component component in _components)
			{
				if (!component._destroyed && component is T)
				{
					found.Add((T)component);
				}
			}
			foreach (Transform child in _transform._children)
			{
				if (child.gameObject._activeSelf && !child._destroyed)
				{
					child.gameObject.CollectInTree(found);
				}
			}
		}

		internal void RemoveComponent(Component component)
		{
			component._dying = true;
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (_inScene && (object)behaviour != null)
			{
				EngineHost.StopCoroutines(behaviour);
				if (behaviour.enabled && activeInHierarchy)
				{
					EngineHost.Call(behaviour, "OnDisable", null);
				}
				EngineHost.Call(behaviour, "OnDestroy", null);
			}
			component._destroyed = true;
			_components.Remove(component);
		}
		#endregion

		#region Inspector references
		/// <summary>
		/// Sets each unset inspector reference of a new component (a public or [SerializeField] field of a GameObject or
		/// component type) to a blank placeholder child named after the field, and each empty inspector array to three.
		/// A component type already filled above is left unset below, which ends the filling. An unset array of a
		/// [Serializable] class gets three entries, whose references are filled the same way.
		/// </summary>
		private void Fill(Component component, HashSet<Type> above)
		{
			FieldInfo[] fields = InspectorFields(component.GetType());
			if (fields.Length == 0)
			{
				return;
			}
			HashSet<Type> filled = new HashSet<Type>(above);
			filled.Add(component.GetType());
			foreach (FieldInfo field in fields)
			{
				if (field.FieldType.IsArray)
				{
					Array array = (Array)field.GetValue(component);
					Type element = field.FieldType.GetElementType();
					if (Nested(element) ? array != null : (array != null && array.Length > 0) || !Fillable(element, filled))
					{
						continue;
					}
					array = Array.CreateInstance(element, 3);
					for (int i = 0; i < 3; i++)
					{
						array.SetValue(Nested(element) ? MakeNested(element, field.Name + i, filled) : MakeReference(element, field.Name + i, filled), i);
					}
					field.SetValue(component, array);
				}
				else if (field.GetValue(component) == null && Fillable(field.FieldType, filled))
				{
					field.SetValue(component, MakeReference(field.FieldType, field.Name, filled));
				}
			}
		}

		private static bool Fillable(Type type, HashSet<Type> filled)
		{
			return type == typeof(GameObject) || (!filled.Contains(type) && Creatable(type) != null);
		}

		private Object MakeReference(Type type, string childName, HashSet<Type> filled)
		{
			GameObject child = new GameObject(childName, _inScene, true);
			child._fillAbove = filled;
			child._transform.Reparent(_transform);
			if (type == typeof(GameObject))
			{
				return child;
			}
			return child.Add(Creatable(type));
		}

		private static bool Nested(Type type)
		{
			return type.IsClass && type.IsSerializable && !type.IsGenericType && type != typeof(string) && !typeof(Object).IsAssignableFrom(type);
		}

		/// <summary>A new entry of a [Serializable] class, each of its references a blank placeholder child named after entry and field.</summary>
		private object MakeNested(Type type, string entryName, HashSet<Type> filled)
		{
			object entry = Activator.CreateInstance(type, true);
			foreach (FieldInfo field in InspectorFields(type))
			{
				if (!field.FieldType.IsArray && field.GetValue(entry) == null && Fillable(field.FieldType, filled))
				{
					field.SetValue(entry, MakeReference(field.FieldType, entryName + field.Name, filled));
				}
			}
			return entry;
		}

		private HashSet<Type> FilledAbove()
		{
			for (Transform t = _transform; (object)t != null; t = t._parent)
			{
				if (t.gameObject._fillAbove != null)
				{
					return t.gameObject._fillAbove;
				}
			}
			return _nothingFilled;
		}

		private static FieldInfo[] InspectorFields(Type type)
		{
			FieldInfo[] fields;
			if (_inspectorFields.TryGetValue(type, out fields))
			{
				return fields;
			}
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false) || (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false)))
					{
						continue;
					}
					Type element = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
					if (element == typeof(GameObject) || typeof(Component).IsAssignableFrom(element) || (field.FieldType.IsArray && Nested(element)))
					{
						list.Add(field);
					}
				}
			}
			fields = list.ToArray();
			_inspectorFields[type] = fields;
			return fields;
		}
		#endregion

		#region Messages
		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		/// <summary>Calls the method of that name (public or private, with none or one parameter) on every MonoBehaviour of an active object.</summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
			{
				foreach (Component component in _components.ToArray())
				{
					if (!(component is MonoBehaviour) || component._destroyed)
					{
						continue;
					}
					MethodInfo method = EngineHost.FindMethod(component.GetType(), methodName, value);
					if (method != null)
					{
						received = true;
						EngineHost.Invoke(component, method, value);
					}
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}
		#endregion

		#region Find and destroy
		/// <summary>An active object of that name, else a blank placeholder of that name kept until the next LoadLevel.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineHost.AllObjects())
			{
				if (go.name == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			GameObject placeholder;
			if (EngineHost._findPlaceholders.TryGetValue(name, out placeholder) && placeholder)
			{
				return placeholder;
			}
			placeholder = new GameObject(name, true, true);
			EngineHost._findPlaceholders[name] = placeholder;
			return placeholder;
		}

		internal void DestroyNow()
		{
			List<GameObject> tree = new List<GameObject>();
			CollectTree(tree);
			bool[] wasActive = new bool[tree.Count];
			for (int i = 0; i < tree.Count; i++)
			{
				tree[i]._dying = true;
				wasActive[i] = tree[i].activeInHierarchy;
				foreach (Component component in tree[i]._components)
				{
					component._dying = true;
				}
			}
			if (_inScene)
			{
				for (int i = 0; i < tree.Count; i++)
				{
					tree[i].SendDestroy(wasActive[i], "OnDisable");
				}
				foreach (GameObject go in tree)
				{
					go.SendDestroy(true, "OnDestroy");
				}
			}
			Transform parent = _transform._parent;
			if ((object)parent != null)
			{
				parent._children.Remove(_transform);
			}
			else
			{
				EngineHost._roots.Remove(this);
			}
			foreach (GameObject go in tree)
			{
				foreach (Component component in go._components)
				{
					component._destroyed = true;
				}
				go._destroyed = true;
			}
		}

		private void SendDestroy(bool wasActive, string message)
		{
			foreach (Component component in _components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if ((object)behaviour == null || behaviour._destroyed)
				{
					continue;
				}
				EngineHost.StopCoroutines(behaviour);
				if (wasActive && (message == "OnDestroy" || behaviour.enabled))
				{
					EngineHost.Call(behaviour, message, null);
				}
			}
		}
		#endregion
	}
}

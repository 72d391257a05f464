// Stand-in for the engine's player loop: the host (the example program or a test) runs frames and feeds input, focus, triggers and hits, and places scene objects, through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		#region Host settings and results
		/// <summary>The length of one frame in seconds; one frame makes one fixed step.</summary>
		public static float frameTime = 0.02f;

		/// <summary>Set by Application.Quit.</summary>
		public static bool quitRequested;

		/// <summary>Set by Application.OpenURL.</summary>
		public static string lastOpenedURL;

		/// <summary>The last exception a script threw into the engine (it is logged as an error, as the engine does, and the loop goes on).</summary>
		public static Exception lastException;
		#endregion

		#region Scene state
		internal static readonly List<GameObject> _roots = new List<GameObject>();
		// Every component of a scene object, in the order they were added (destroyed ones are dropped each frame).
		internal static readonly List<Component> _components = new List<Component>();
		internal static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		internal static readonly Dictionary<string, GameObject> _findPlaceholders = new Dictionary<string, GameObject>();
		// A counter that grows at each phase of the loop, so that coroutines resume only in phases begun after they yielded.
		internal static int _stamp;
		internal static int _frameStamp;
		internal static int _fixedStamp;
		internal static bool _inFixedStep;

		private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> _methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		#endregion

		#region Frame loop
		/// <summary>
		/// One frame: pending Starts; if time runs, FixedUpdate, the Rigidbody step and WaitForFixedUpdate coroutines; Update;
		/// the other coroutines; animations and sounds; LateUpdate; OnGUI. Then Time advances and Input's Down/Up flags reset.
		/// </summary>
		public static void Frame()
		{
			_components.RemoveAll(delegate (Component c) { return c._destroyed; });
			_coroutines.RemoveAll(delegate (Coroutine c) { return c._done; });
			Time._deltaTime = frameTime * Time.timeScale;
			_frameStamp = ++_stamp;
			Component[] components = _components.ToArray();

			foreach (Component component in components)
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (Runs(behaviour) && !behaviour._started)
				{
					behaviour._started = true;
					IEnumerator routine = Call(behaviour, "Start", null) as IEnumerator;
					if (routine != null)
					{
						behaviour.StartCoroutine(routine);
					}
				}
			}

			if (Time.timeScale > 0f)
			{
				_inFixedStep = true;
				SendToStarted(components, "FixedUpdate");
				foreach (Component component in components)
				{
					Rigidbody body = component as Rigidbody;
					if ((object)body != null && !body._destroyed && body.gameObject.activeInHierarchy)
					{
						body.Step(Time.fixedDeltaTime);
					}
				}
				_fixedStamp = ++_stamp;
				ResumeCoroutines(true);
				_inFixedStep = false;
			}

			SendToStarted(components, "Update");
			ResumeCoroutines(false);
			foreach (Component component in components)
			{
				if (component._destroyed || !component.gameObject.activeInHierarchy)
				{
					continue;
				}
				Animation animation = component as Animation;
				if ((object)animation != null && animation.enabled)
				{
					animation.Advance(Time.deltaTime);
				}
				AudioSource source = component as AudioSource;
				if ((object)source != null)
				{
					source.Advance(frameTime);
				}
			}
			SendToStarted(components, "LateUpdate");
			SendToStarted(components, "OnGUI");

			Time.Advance(frameTime);
			Input.EndFrame();
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				Frame();
			}
		}

		private static bool Runs(MonoBehaviour behaviour)
		{
			return (object)behaviour != null && !behaviour._destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
		}

		private static void SendToStarted(Component[] components, string message)
		{
			foreach (Component component in components)
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (Runs(behaviour) && behaviour._started)
				{
					Call(behaviour, message, null);
				}
			}
		}

		private static void ResumeCoroutines(bool fixedStep)
		{
			foreach (Coroutine coroutine in _coroutines.ToArray())
			{
				if (!coroutine._done && coroutine.Due(fixedStep))
				{
					coroutine.Step();
				}
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine coroutine in _coroutines)
			{
				if (ReferenceEquals(coroutine._owner, owner))
				{
					coroutine._done = true;
				}
			}
		}

		/// <summary>Awake, then OnEnable when the component is enabled on an active object.</summary>
		internal static void Awaken(Component component)
		{
			if (!(component is MonoBehaviour))
			{
				return;
			}
			Call(component, "Awake", null);
			Behaviour behaviour = (Behaviour)component;
			if (!behaviour._destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
			{
				Call(component, "OnEnable", null);
			}
		}
		#endregion

		#region Host input
		/// <summary>Mouse button 0; GetMouseButtonDown/Up answer true in the next frame when pressed changes.</summary>
		public static void SetMouse(float x, float y, bool pressed)
		{
			Input.SetMouse(new Vector3(x, y, 0f), pressed);
		}

		public static void SetAcceleration(Vector3 a)
		{
			Input._acceleration = a;
		}

		public static void SetOrientation(DeviceOrientation orientation)
		{
			Input._deviceOrientation = orientation;
		}

		/// <summary>The touches Input answers until the next call.</summary>
		public static void SetTouches(params Touch[] touches)
		{
			Input._touches = touches;
		}

		/// <summary>GetKeyDown(key) answers true during the next frame only.</summary>
		public static void PressKey(KeyCode key)
		{
			Input._keysDown.Add(key);
		}

		/// <summary>Sends OnApplicationFocus(focus) and OnApplicationPause(!focus) to every MonoBehaviour.</summary>
		public static void SetFocus(bool focus)
		{
			foreach (Component component in _components.ToArray())
			{
				if (component is MonoBehaviour && !component._destroyed)
				{
					Call(component, "OnApplicationFocus", focus);
				}
			}
			foreach (Component component in _components.ToArray())
			{
				if (component is MonoBehaviour && !component._destroyed)
				{
					Call(component, "OnApplicationPause", !focus);
				}
			}
		}

		/// <summary>The collider the next ray cast on its layer hits, at the ray's start (the host puts it in the way); the hit clears it.</summary>
		public static Collider obstacle;

		/// <summary>A collider enters a trigger: each side's object, and the object of the Rigidbody above it, gets OnTriggerEnter with the other collider.</summary>
		public static void EnterTrigger(Collider trigger, Collider other)
		{
			SendTriggerMessage("OnTriggerEnter", trigger, other);
			SendTriggerMessage("OnTriggerEnter", other, trigger);
		}

		public static void ExitTrigger(Collider trigger, Collider other)
		{
			SendTriggerMessage("OnTriggerExit", trigger, other);
			SendTriggerMessage("OnTriggerExit", other, trigger);
		}

		private static void SendTriggerMessage(string message, Collider collider, Collider other)
		{
			collider.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
			for (Transform t = collider.transform.parent; (object)t != null; t = t._parent)
			{
				if ((object)t.gameObject.GetExistingComponent<Rigidbody>() != null)
				{
					t.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
					break;
				}
			}
		}
		#endregion

		#region Scene
		/// <summary>Every object in the scene, roots first and each followed by its descendants.</summary>
		public static IEnumerable<GameObject> AllObjects()
		{
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject root in _roots.ToArray())
			{
				root.CollectTree(all);
			}
			return all;
		}

		/// <summary>
		/// Adds an object of a level under parent as a loaded scene holds it: a BoxCollider and the script, whose values
		/// are set before its Awake. An ordinary object: components it lacks are null.
		/// </summary>
		public static Component Place(Transform parent, string name, Type script, Action<Component> values)
		{
			GameObject template = new GameObject(name, false, false);
			template.Add(typeof(BoxCollider));
			values(template.Existing(script) ?? template.Add(script));
			GameObject placed = (GameObject)Object.Instantiate(template);
			placed.name = name;
			placed.transform.parent = parent;
			return placed.Existing(script);
		}

		/// <summary>Destroys every object (kept ones too) and clears resources, placeholders, Time, Input, Screen, the level name and the PlayerPrefs cache.</summary>
		public static void Reset()
		{
			foreach (GameObject root in _roots.ToArray())
			{
				Object.Destroy(root);
			}
			_roots.Clear();
			_components.Clear();
			_coroutines.Clear();
			_findPlaceholders.Clear();
			Resources.Clear();
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			Application.Reset();
			PlayerPrefs.Forget();
			AudioListener.volume = 1f;
			frameTime = 0.02f;
			quitRequested = false;
			lastOpenedURL = null;
			lastException = null;
			obstacle = null;
		}
		#endregion

		#region Messages
		/// <summary>The instance method of that name with none or one parameter, public or private, declared by the script's class or a base of it.</summary>
		internal static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!_methods.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, MethodInfo>();
				_methods[type] = byName;
			}
			MethodInfo found;
			if (byName.TryGetValue(name, out found))
			{
				return found;
			}
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (method.Name == name && !method.IsAbstract && !method.IsGenericMethodDefinition && method.GetParameters().Length <= 1)
					{
						found = method;
						break;
					}
				}
			}
			byName[name] = found;
			return found;
		}

		/// <summary>The method SendMessage calls: of its overloads, the one whose parameter takes the value, else the first.</summary>
		internal static MethodInfo FindMethod(Type type, string name, object value)
		{
			MethodInfo found = FindMethod(type, name);
			for (Type t = type; value != null && found != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					ParameterInfo[] parameters = method.GetParameters();
					if (method.Name == name && parameters.Length == 1 && parameters[0].ParameterType.IsInstanceOfType(value))
					{
						return method;
					}
				}
			}
			return found;
		}

		/// <summary>Calls the method if the component's class has it; an exception is logged, as the engine does.</summary>
		internal static object Call(Component component, string name, object value)
		{
			MethodInfo method = FindMethod(component.GetType(), name);
			return method == null ? null : Invoke(component, method, value);
		}

		internal static object Invoke(object target, MethodInfo method, object value)
		{
			ParameterInfo[] parameters = method.GetParameters();
			object[] arguments = null;
			if (parameters.Length == 1)
			{
				Type type = parameters[0].ParameterType;
				arguments = new object[] { value == null && type.IsValueType ? Activator.CreateInstance(type) : value };
			}
			try
			{
				return method.Invoke(target, arguments);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
			catch (ArgumentException e)
			{
				Report(e);
			}
			return null;
		}

		internal static void Report(Exception e)
		{
			lastException = e;
			Debug.LogError(e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace);
		}
		#endregion
	}
}

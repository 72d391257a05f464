// Stand-in for UnityEngine's Component and Behaviour: a part of a GameObject, with the old shortcut properties; a Behaviour can be enabled.
namespace UnityEngine
{
	public class Component : Object
	{
		#region Fields
		internal GameObject _gameObject;
		internal bool _started;
		#endregion

		#region Properties
		public GameObject gameObject
		{
			get { return _gameObject; }
		}

		public Transform transform
		{
			get { return _gameObject.transform; }
		}

		/// <summary>The name of the GameObject.</summary>
		public override string name
		{
			get { return _gameObject.name; }
			set { _gameObject.name = value; }
		}

		public Renderer renderer
		{
			get { return _gameObject.renderer; }
		}

		public Collider collider
		{
			get { return _gameObject.collider; }
		}

		public Animation animation
		{
			get { return _gameObject.animation; }
		}

		public Rigidbody rigidbody
		{
			get { return _gameObject.rigidbody; }
		}

		public AudioSource audio
		{
			get { return _gameObject.audio; }
		}
		#endregion

		#region Components
		public T GetComponent<T>() where T : Component
		{
			return _gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return _gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return _gameObject.GetComponentsInChildren<T>();
		}

		/// <summary>The component as it is, never a blank one made for a placeholder.</summary>
		internal T GetExistingComponent<T>() where T : Component
		{
			return _gameObject.GetExistingComponent<T>();
		}
		#endregion

		#region Messages
		public void SendMessage(string methodName, SendMessageOptions options)
		{
			_gameObject.SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			_gameObject.SendMessage(methodName, value, options);
		}
		#endregion

		#region Engine hooks
		/// <summary>Runs on a component copied by Instantiate, after its fields were copied.</summary>
		internal virtual void OnCloned()
		{
		}

		/// <summary>Runs on a component added to a placeholder, before its inspector references are filled.</summary>
		internal virtual void OnBlank()
		{
		}
		#endregion
	}

	public class Behaviour : Component
	{
		private bool _enabled = true;

		/// <summary>A MonoBehaviour of an active object gets OnEnable/OnDisable when this changes.</summary>
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
				{
					return;
				}
				_enabled = value;
				if (this is MonoBehaviour && !_destroyed && _gameObject._inScene && _gameObject.activeInHierarchy)
				{
					EngineHost.Call(this, value ? "OnEnable" : "OnDisable", null);
				}
			}
		}
	}
}

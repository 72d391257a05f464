// Stand-in for UnityEngine's Input and Touch: mouse, touches, acceleration, the device's orientation and the back key, all set by the host through EngineHost.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Holds mouse, touch, tilt, orientation and key state that host code writes through the
	/// internal members and the game reads; mouse down and up flags and pressed keys last until
	/// EndFrame clears them.
	/// </summary>
	public static class Input
	{
		#region Fields
		private static Vector3 _mousePosition;
		private static bool _mouseHeld;
		private static bool _mouseDown;
		private static bool _mouseUp;
		internal static Touch[] _touches = new Touch[0];
		internal static Vector3 _acceleration;
		internal static DeviceOrientation _deviceOrientation;
		internal static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();
		#endregion

		#region Mouse
		public static Vector3 mousePosition
		{
			get { return _mousePosition; }
		}

		public static bool GetMouseButton(int button)
		{
			// Only button 0 is tracked here, unlike Unity, which also reports buttons 1 and 2.
			return button == 0 && _mouseHeld;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && _mouseDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && _mouseUp;
		}
		#endregion

		#region Touches, tilt and keys
		public static int touchCount
		{
			get { return _touches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return _touches[index];
		}

		public static Vector3 acceleration
		{
			get { return _acceleration; }
		}

		public static DeviceOrientation deviceOrientation
		{
			get { return _deviceOrientation; }
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return _keysDown.Contains(key);
		}
		#endregion

		#region Host
		internal static void SetMouse(Vector3 position, bool pressed)
		{
			_mousePosition = position;
			if (pressed && !_mouseHeld)
			{
				_mouseDown = true;
			}
			if (!pressed && _mouseHeld)
			{
				_mouseUp = true;
			}
			_mouseHeld = pressed;
		}

		internal static void EndFrame()
		{
			_mouseDown = false;
			_mouseUp = false;
			_keysDown.Clear();
		}

		internal static void Reset()
		{
			EndFrame();
			_mousePosition = Vector3.zero;
			_mouseHeld = false;
			_touches = new Touch[0];
			_acceleration = Vector3.zero;
			_deviceOrientation = DeviceOrientation.Unknown;
		}
		#endregion
	}

	public struct Touch
	{
		private int _fingerId;
		private Vector2 _position;
		private TouchPhase _phase;

		public Touch(int fingerId, Vector2 position, TouchPhase phase)
		{
			_fingerId = fingerId;
			_position = position;
			_phase = phase;
		}

		public int fingerId
		{
			get { return _fingerId; }
		}

		public Vector2 position
		{
			get { return _position; }
		}

		public TouchPhase phase
		{
			get { return _phase; }
		}
	}
}

// Stand-in for UnityEngine's Camera: a perspective or orthographic projection onto its pixel rectangle of the screen, so that screen and world points convert both ways.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		#region Fields
		private float _fieldOfView = 60f;
		private bool _orthographic;
		private float _orthographicSize = 5f;
		private float _nearClipPlane = 0.3f;
		private Rect _rect = new Rect(0f, 0f, 1f, 1f);
		#endregion

		#region Main camera
		/// <summary>The first enabled camera of an active object named "Main Camera", else the first enabled camera of an active object.</summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Component component in EngineHost._components)
				{
					Camera camera = component as Camera;
					if ((object)camera == null || camera._destroyed || !camera.enabled || !camera.gameObject.activeInHierarchy)
					{
						continue;
					}
					if (camera.name == "Main Camera")
					{
						return camera;
					}
					if ((object)first == null)
					{
						first = camera;
					}
				}
				return first;
			}
		}
		#endregion

		#region Settings
		/// <summary>The vertical angle of view in degrees (perspective).</summary>
		public float fieldOfView
		{
			get { return _fieldOfView; }
			set { _fieldOfView = value; }
		}

		public bool orthographic
		{
			get { return _orthographic; }
			set { _orthographic = value; }
		}

		/// <summary>Half the view's height in world units (orthographic).</summary>
		public float orthographicSize
		{
			get { return _orthographicSize; }
			set { _orthographicSize = value; }
		}

		public float nearClipPlane
		{
			get { return _nearClipPlane; }
			set { _nearClipPlane = value; }
		}

		/// <summary>The part of the screen the camera draws to, from 0 to 1.</summary>
		public Rect rect
		{
			get { return _rect; }
			set { _rect = value; }
		}

		/// <summary>The same part of the screen in pixels.</summary>
		public Rect pixelRect
		{
			get { return new Rect(_rect.x * Screen.width, _rect.y * Screen.height, _rect.width * Screen.width, _rect.height * Screen.height); }
			set { _rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}
		#endregion

		#region Projection
		/// <summary>Screen pixels (x, y) and the distance in front of the camera (z).</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
			Rect pixels = pixelRect;
			float halfHeight = HalfHeight(local.z);
			float halfWidth = halfHeight * pixels.width / pixels.height;
			return new Vector3(
				pixels.x + (local.x / halfWidth + 1f) * 0.5f * pixels.width,
				pixels.y + (local.y / halfHeight + 1f) * 0.5f * pixels.height,
				local.z);
		}

		/// <summary>The world point at screen pixels (x, y) and distance z in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Transform t = transform;
			Rect pixels = pixelRect;
			float halfHeight = HalfHeight(position.z);
			float halfWidth = halfHeight * pixels.width / pixels.height;
			Vector3 local = new Vector3(
				((position.x - pixels.x) / pixels.width * 2f - 1f) * halfWidth,
				((position.y - pixels.y) / pixels.height * 2f - 1f) * halfHeight,
				position.z);
			return t.position + t.rotation * local;
		}

		/// <summary>From the near plane through the screen point.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, _nearClipPlane));
			Vector3 direction = _orthographic ? transform.forward : (origin - transform.position).normalized;
			return new Ray(origin, direction);
		}

		private float HalfHeight(float depth)
		{
			return _orthographic ? _orthographicSize : depth * (float)Math.Tan(_fieldOfView * 0.5f * Mathf.Deg2Rad);
		}
		#endregion
	}
}

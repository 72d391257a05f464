// Stand-in for UnityEngine's physics: there is no physics engine, so a ray hits only the obstacle the host puts in the way (EngineHost.obstacle); Rigidbody moves by its velocity each fixed step; colliders keep their settings.
using System;

namespace UnityEngine
{
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}

		/// <summary>Hits the host's obstacle when the mask holds its layer, at the ray's start and facing the ray; else nothing.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			Collider obstacle = EngineHost.obstacle;
			hitInfo = new RaycastHit();
			if ((object)obstacle == null || (layerMask & (1 << obstacle.gameObject.layer)) == 0)
			{
				return false;
			}
			EngineHost.obstacle = null;
			hitInfo = new RaycastHit(obstacle, origin, -direction.normalized);
			return true;
		}
	}

	public struct RaycastHit
	{
		private Collider _collider;
		private float _distance;
		private Vector3 _normal;
		private Vector3 _point;

		internal RaycastHit(Collider collider, Vector3 point, Vector3 normal)
		{
			_collider = collider;
			_distance = 0f;
			_normal = normal;
			_point = point;
		}

		public Collider collider
		{
			get { return _collider; }
		}

		public float distance
		{
			get { return _distance; }
		}

		public Vector3 normal
		{
			get { return _normal; }
		}

		public Vector3 point
		{
			get { return _point; }
		}
	}

	/// <summary>Mass 1 and no gravity (the game applies its own); forces and torques act at the next fixed step.</summary>
	public class Rigidbody : Component
	{
		private const float ANGULAR_DRAG = 0.05f;

		#region Fields
		private Vector3 _velocity;
		private Vector3 _angularVelocity;
		private Vector3 _force;
		private Vector3 _torque;
		private float _drag;
		private bool _isKinematic;
		private CollisionDetectionMode _collisionDetectionMode;
		#endregion

		#region Properties
		public Vector3 velocity
		{
			get { return _velocity; }
			set { _velocity = value; }
		}

		public float drag
		{
			get { return _drag; }
			set { _drag = value; }
		}

		public bool isKinematic
		{
			get { return _isKinematic; }
			set { _isKinematic = value; }
		}

		public CollisionDetectionMode collisionDetectionMode
		{
			get { return _collisionDetectionMode; }
			set { _collisionDetectionMode = value; }
		}

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}
		#endregion

		#region Forces
		public void AddForce(Vector3 force)
		{
			_force += force;
		}

		public void AddTorque(Vector3 torque)
		{
			_torque += torque;
		}

		/// <summary>One fixed step: forces change the velocities, the transform moves and turns, drag slows it.</summary>
		internal void Step(float dt)
		{
			if (!_isKinematic)
			{
				_velocity += _force * dt;
				_angularVelocity += _torque * dt;
				Transform t = transform;
				t.position += _velocity * dt;
				float turn = _angularVelocity.magnitude;
				if (turn > 0f)
				{
					t.rotation = Quaternion.AngleAxis(turn * dt * Mathf.Rad2Deg, _angularVelocity) * t.rotation;
				}
				_velocity *= Math.Max(0f, 1f - _drag * dt);
				_angularVelocity *= Math.Max(0f, 1f - ANGULAR_DRAG * dt);
			}
			_force = Vector3.zero;
			_torque = Vector3.zero;
		}
		#endregion
	}

	public class Collider : Component
	{
		#region Fields
		private bool _enabled = true;
		private bool _isTrigger;
		private PhysicMaterial _material;
		#endregion

		#region Properties
		public bool enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		public bool isTrigger
		{
			get { return _isTrigger; }
			set { _isTrigger = value; }
		}

		public PhysicMaterial material
		{
			get { return _material; }
			set { _material = value; }
		}

		public PhysicMaterial sharedMaterial
		{
			get { return _material; }
			set { _material = value; }
		}

		/// <summary>Nothing has a shape here: a box of size zero at the object.</summary>
		public Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}
		#endregion
	}

	public class BoxCollider : Collider
	{
		private Vector3 _center = Vector3.zero;
		private Vector3 _size = Vector3.one;

		public Vector3 center
		{
			get { return _center; }
			set { _center = value; }
		}

		public Vector3 size
		{
			get { return _size; }
			set { _size = value; }
		}
	}

	public class MeshCollider : Collider
	{
		private bool _convex;
		private Mesh _sharedMesh;

		public bool convex
		{
			get { return _convex; }
			set { _convex = value; }
		}

		public Mesh sharedMesh
		{
			get { return _sharedMesh; }
			set { _sharedMesh = value; }
		}
	}

	public class PhysicMaterial : Object
	{
	}
}

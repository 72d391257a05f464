// Stand-in for UnityEngine's Transform: the hierarchy (parent, ordered children, Find) and local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		#region Fields
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();
		internal Vector3 _localPosition = Vector3.zero;
		internal Quaternion _localRotation = Quaternion.identity;
		internal Vector3 _localScale = Vector3.one;
		#endregion

		internal Transform()
		{
		}

		#region Hierarchy
		/// <summary>Re-parenting keeps the local position, rotation and scale.</summary>
		public Transform parent
		{
			get { return _parent; }
			set
			{
				if (ReferenceEquals(_parent, value))
				{
					return;
				}
				// Unlike Unity, whose parent setter keeps the world position by changing the local
				// values, this stub leaves the local values as they are, so the world position
				// moves with the new parent.
				gameObject.ChangeActivation(delegate { Reparent(value); });
			}
		}

		internal void Reparent(Transform value)
		{
			if ((object)_parent != null)
			{
				_parent._children.Remove(this);
			}
			else
			{
				EngineHost._roots.Remove(gameObject);
			}
			_parent = value;
			if ((object)value != null)
			{
				value._children.Add(this);
			}
			else if (gameObject._inScene)
			{
				EngineHost._roots.Add(gameObject);
			}
		}

		public int childCount
		{
			get { return _children.Count; }
		}

		public Transform GetChild(int index)
		{
			return _children[index];
		}

		/// <summary>The direct child of that name; a placeholder makes a placeholder child on the first ask.</summary>
		public Transform Find(string name)
		{
			// Only direct children are searched, and a name holding '/' is not followed as a path,
			// unlike Unity's Find, which walks such paths down the hierarchy.
			foreach (Transform child in _children)
			{
				if (child.name == name)
				{
					return child;
				}
			}
			if (!gameObject._placeholder)
			{
				return null;
			}
			GameObject made = new GameObject(name, gameObject._inScene, true);
			made.transform.Reparent(this);
			return made.transform;
		}

		public IEnumerator GetEnumerator()
		{
			return _children.ToArray().GetEnumerator();
		}
		#endregion

		#region Local values
		public Vector3 localPosition
		{
			get { return _localPosition; }
			set { _localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return _localRotation; }
			set { _localRotation = value; }
		}

		public Vector3 localScale
		{
			get { return _localScale; }
			set { _localScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return _localRotation.eulerAngles; }
			set { _localRotation = Quaternion.Euler(value.x, value.y, value.z); }
		}
		#endregion

		#region World values
		internal Vector3 lossyScale
		{
			get { return (object)_parent == null ? _localScale : Scale(_parent.lossyScale, _localScale); }
		}

		/// <summary>parent.position + parent.rotation * (parent's lossy scale times the local position).</summary>
		public Vector3 position
		{
			get
			{
				if ((object)_parent == null)
				{
					return _localPosition;
				}
				return _parent.position + _parent.rotation * Scale(_parent.lossyScale, _localPosition);
			}
			set
			{
				if ((object)_parent == null)
				{
					_localPosition = value;
					return;
				}
				Vector3 scale = _parent.lossyScale;
				Vector3 local = Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
				_localPosition = new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
			}
		}

		public Quaternion rotation
		{
			get { return (object)_parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = (object)_parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		private static Vector3 Scale(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		private static float Divide(float value, float by)
		{
			return by == 0f ? 0f : value / by;
		}
		#endregion

		#region Rotate and LookAt
		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion turn = Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z);
			if (relativeTo == Space.Self)
			{
				_localRotation = _localRotation * turn;
			}
			else
			{
				rotation = turn * rotation;
			}
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
		}

		public void LookAt(Vector3 worldPosition)
		{
			LookAt(worldPosition, Vector3.up);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 direction = worldPosition - position;
			if (direction.sqrMagnitude > 0f)
			{
				rotation = Quaternion.LookRotation(direction, worldUp);
			}
		}
		#endregion
	}
}

// Stand-in for UnityEngine's Plane: the points p with Dot(normal, p) + distance == 0.
namespace UnityEngine
{
	public struct Plane
	{
		#region Fields
		private Vector3 _normal;
		private float _distance;
		#endregion

		#region Construction
		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			_normal = Vector3.zero;
			_distance = 0f;
			SetNormalAndPosition(inNormal, inPoint);
		}
		#endregion

		#region Properties
		public Vector3 normal { get { return _normal; } }

		/// <summary>Signed distance from the plane to the origin, along the normal.</summary>
		public float distance { get { return _distance; } }
		#endregion

		#region Methods
		public void SetNormalAndPosition(Vector3 inNormal, Vector3 inPoint)
		{
			_normal = inNormal.normalized;
			_distance = -Vector3.Dot(_normal, inPoint);
		}

		/// <summary>
		/// Distance along the ray to the plane in enter; true only when the plane lies ahead of the ray.
		/// A ray parallel to the plane gives false and 0; a plane behind gives false and a negative distance.
		/// </summary>
		public bool Raycast(Ray ray, out float enter)
		{
			float along = Vector3.Dot(ray.direction, _normal);
			float toPlane = -Vector3.Dot(ray.origin, _normal) - _distance;
			if(Mathf.Approximately(along, 0f)) {
				enter = 0f;
				return false;
			}
			enter = toPlane / along;
			return enter > 0f;
		}
		#endregion
	}
}

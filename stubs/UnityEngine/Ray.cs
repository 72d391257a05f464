// Stand-in for UnityEngine's Ray: an origin and a unit direction.
namespace UnityEngine
{
	public struct Ray
	{
		#region Fields
		private Vector3 _origin;
		private Vector3 _direction;
		#endregion

		#region Construction
		public Ray(Vector3 origin, Vector3 direction)
		{
			_origin = origin;
			_direction = direction.normalized;
		}
		#endregion

		#region Properties
		public Vector3 origin { get { return _origin; } }

		public Vector3 direction { get { return _direction; } }
		#endregion
	}
}

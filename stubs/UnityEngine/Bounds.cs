// Stand-in for UnityEngine's Bounds: an axis-aligned box given by its centre and size.
namespace UnityEngine
{
	public struct Bounds
	{
		#region Fields
		private Vector3 _center;
		private Vector3 _extents;
		#endregion

		#region Construction
		public Bounds(Vector3 center, Vector3 size)
		{
			_center = center;
			_extents = size * 0.5f;
		}
		#endregion

		#region Properties
		public Vector3 center { get { return _center; } }

		/// <summary>Half the size along each axis.</summary>
		public Vector3 extents { get { return _extents; } }

		public Vector3 size { get { return _extents * 2f; } }
		#endregion
	}
}

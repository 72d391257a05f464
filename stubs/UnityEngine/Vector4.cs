// Stand-in for UnityEngine's Vector4: four floats (the UI panels' clip range: centre x, y, width, height).
namespace UnityEngine
{
	public struct Vector4
	{
		#region Fields
		public float x;
		public float y;
		public float z;
		public float w;
		#endregion

		#region Construction
		public Vector4(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}
		#endregion
	}
}

// Stand-in for UnityEngine's Rect: a rectangle given by its corner x, y and its width and height.
namespace UnityEngine
{
	public struct Rect
	{
		#region Fields
		public float x;
		public float y;
		public float width;
		public float height;
		#endregion

		#region Construction
		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
		#endregion
	}
}

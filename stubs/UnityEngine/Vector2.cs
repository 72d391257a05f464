// Stand-in for UnityEngine's Vector2: a 2D vector (screen positions, drags, texture coordinates).
namespace UnityEngine
{
	public struct Vector2
	{
		#region Fields
		public float x;
		public float y;
		#endregion

		#region Construction
		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
		#endregion

		#region Properties
		public static Vector2 zero { get { return new Vector2(0f, 0f); } }

		public float magnitude { get { return (float)System.Math.Sqrt(x * x + y * y); } }
		#endregion

		#region Operators
		public static Vector2 operator +(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x + b.x, a.y + b.y);
		}

		public static Vector2 operator *(Vector2 a, float d)
		{
			return new Vector2(a.x * d, a.y * d);
		}

		public static Vector2 operator /(Vector2 a, float d)
		{
			return new Vector2(a.x / d, a.y / d);
		}
		#endregion
	}
}

// Stand-in for UnityEngine's Color: red, green, blue and alpha as floats from 0 to 1.
namespace UnityEngine
{
	public struct Color
	{
		#region Fields
		public float r;
		public float g;
		public float b;
		public float a;
		#endregion

		#region Construction
		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		/// <summary>An opaque colour (alpha 1).</summary>
		public Color(float r, float g, float b) : this(r, g, b, 1f)
		{
		}
		#endregion

		#region Named colours
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }

		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }

		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }

		public static Color grey { get { return gray; } }

		public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }

		/// <summary>Black with alpha 0.</summary>
		public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }
		#endregion

		#region Methods
		/// <summary>Blends each channel from a (t = 0) to b (t = 1); t is clamped to 0..1.</summary>
		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
		#endregion
	}
}

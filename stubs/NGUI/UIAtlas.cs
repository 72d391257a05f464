// Stand-in for NGUI's UIAtlas: a texture holding many sprites, each with its outer and inner (border) rectangle.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	#region Types
	public class Sprite
	{
		public string name = "";
		/// <summary>The sprite's whole rectangle in the atlas.</summary>
		public Rect outer;
		/// <summary>The part inside the sprite's border.</summary>
		public Rect inner;
	}
	#endregion

	#region Fields
	public List<Sprite> spriteList = new List<Sprite>();
	float _pixelSize = 1f;
	#endregion

	#region Properties
	/// <summary>Size of one atlas pixel in UI units.</summary>
	public float pixelSize
	{
		get { return _pixelSize; }
		set { _pixelSize = value; }
	}
	#endregion
}

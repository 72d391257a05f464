/*
 * Scrolls one texture of a renderer's material at a constant velocity per second, wrapping the
 * offset so it stays within -1 to 1.
 */
using UnityEngine;


public class UVScroll : MonoBehaviour
{
	#region Fields - Public
	public string property = "_MainTex";
	public Vector2 velocity;
	public int materialIndex = 0;
	#endregion
	
	#region Fields - Private
	Material			_material;
	Vector2				_offset;
	#endregion
	
	#region Events
	void Start()
	{
		// renderer.materials returns this renderer's own material instances, so the scroll does
		// not change other objects that share the material.
		_material = this.renderer.materials[materialIndex];
		_offset = _material.GetTextureOffset(property);
	}
	#endregion
	
	#region Events
	void Update()
	{
		_offset += velocity * Time.deltaTime;
		
		// Wraps an offset that has gone past 1 either way, for example 1.3 becomes 0.3 and -1.3
		// becomes -0.3.
		if (_offset.x > 1 || _offset.x < -1) _offset.x %= 1;
		if (_offset.y > 1 || _offset.y < -1) _offset.y %= 1;
		
		_material.SetTextureOffset(property, _offset);
	}
	#endregion
}

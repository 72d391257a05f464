// Stand-in for NGUI's UISlider: a progress bar whose value runs from 0 to 1.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	#region Fields
	/// <summary>Size of the bar at full value.</summary>
	public Vector2 fullSize = Vector2.zero;
	float _sliderValue = 1f;
	#endregion

	#region Properties
	public float sliderValue
	{
		get { return _sliderValue; }
		set { _sliderValue = Mathf.Clamp01(value); }
	}
	#endregion
}

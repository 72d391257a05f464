// Stand-in for NGUI's UIButtonColor: tints a target while the button is hovered or pressed; here it keeps its settings only.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	#region Fields
	/// <summary>The object whose widget is tinted.</summary>
	public GameObject tweenTarget;
	public Color hover = new Color(0.6f, 1f, 0.2f, 1f);
	public Color pressed = Color.grey;
	/// <summary>Seconds the tint takes.</summary>
	public float duration = 0.2f;
	Color _defaultColor = Color.white;
	#endregion

	#region Properties
	/// <summary>The colour shown when the button is idle.</summary>
	public Color defaultColor
	{
		get { return _defaultColor; }
		set { _defaultColor = value; }
	}
	#endregion
}

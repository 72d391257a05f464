// Stand-in for NGUI's UILabel: a text widget; the text and its outline style are kept, nothing is drawn.
using UnityEngine;

public class UILabel : UIWidget
{
	#region Types
	public enum Effect
	{
		None,
		Shadow,
		Outline,
	}
	#endregion

	#region Fields
	string _text = "";
	Effect _effectStyle = Effect.None;
	Color _effectColor = Color.black;
	#endregion

	#region Properties
	public string text
	{
		get { return _text; }
		set { _text = value; }
	}

	public Effect effectStyle
	{
		get { return _effectStyle; }
		set { _effectStyle = value; }
	}

	/// <summary>Colour of the shadow or outline.</summary>
	public Color effectColor
	{
		get { return _effectColor; }
		set { _effectColor = value; }
	}
	#endregion
}

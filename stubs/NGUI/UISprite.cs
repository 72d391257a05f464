// Stand-in for NGUI's UISprite: a widget showing one named sprite of an atlas.
using UnityEngine;

public class UISprite : UIWidget
{
	#region Fields
	[SerializeField]
	UIAtlas _atlas;
	string _spriteName = "";
	#endregion

	#region Properties
	public UIAtlas atlas
	{
		get { return _atlas; }
		set { _atlas = value; }
	}

	public string spriteName
	{
		get { return _spriteName; }
		set { _spriteName = value; }
	}
	#endregion
}

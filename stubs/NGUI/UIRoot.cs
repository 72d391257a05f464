// Stand-in for NGUI's UIRoot: the top of the UI, which scales the UI to fit a chosen virtual screen height.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	#region Fields
	/// <summary>The screen height, in UI units, that the UI is laid out for.</summary>
	public int manualHeight = 720;
	#endregion
}

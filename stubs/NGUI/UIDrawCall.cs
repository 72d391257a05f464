// Stand-in for NGUI's UIDrawCall: the draw batch of a panel; here only the home of its Clipping kinds.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	#region Types
	/// <summary>How a panel cuts off what lies outside its clip range.</summary>
	public enum Clipping
	{
		None,
		HardClip,
		AlphaClip,
		SoftClip,
	}
	#endregion
}

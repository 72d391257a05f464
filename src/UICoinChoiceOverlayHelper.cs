/*
 * Holds the title label and ribbon sprite for a coin choice overlay.
 */
using UnityEngine;

public class UICoinChoiceOverlayHelper : MonoBehaviour
{
	public UILabel coinChoiceName;
	public UISprite titleRibbon;
}

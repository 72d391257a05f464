/*
 * Holds the name label, medal sprite and title ribbon for a world overlay.
 */
using UnityEngine;

public class UIWorldOverlayHelper : MonoBehaviour {
	public UILabel worldName;
	public UISprite medalSprite;
	public UISprite titleRibbon;
}

/*
 * Holds the collection name label and the tinted sprite for a frisbee tile.
 */
using UnityEngine;

public class UIFrisbeesOverlayHelper : MonoBehaviour {
	public UILabel label;
	public UISprite sprite;
}

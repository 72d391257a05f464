/*
 * Holds the collection name label and the tinted sprite for a trophy tile.
 */
using UnityEngine;

public class UITrophiesOverlayHelper : MonoBehaviour {
	public UILabel label;
	public UISprite sprite;
}

/*
 * Holds the name label and ribbon sprite for an upgrade overlay.
 */
using UnityEngine;

public class UIUpgradeOverlayHelper : MonoBehaviour
{
	public UILabel upgradeName;
	public UISprite titleRibbon;
}

/*
 * Holds references to one shop entry's background, tick and coin label.
 */
using UnityEngine;



public class UIBuyFrisbeeOverlayHelper : MonoBehaviour {
    public UISprite backgroundSprite;
    public UISprite tick;
    public UICoinLabel uiCoinLabel;
}

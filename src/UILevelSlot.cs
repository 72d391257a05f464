/*
 * Holds the widgets and level index for one level button.
 */
using UnityEngine;

public class UILevelSlot : MonoBehaviour
{
	public UISprite medalSprite;
	public UILabel rankLabel;
	public UISprite newLevelSprite;
	public UILabel levelNumber;
	public int level = 0;
}

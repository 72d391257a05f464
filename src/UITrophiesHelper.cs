/*
 * Fills one trophy collection tile from a collection index. Init titles the overlay, routes clicks
 * to the BackPackTrophies ancestor, sizes the collider to the background and adds a background
 * tint next to the prefab's overlay tint. RefreshTrophies then draws the completion factor and the
 * unlocked/total count. GetCollection returns the stored index.
 */
using UnityEngine;

public class UITrophiesHelper : MonoBehaviour {
	UITrophiesOverlayHelper _overlay;
	
	int _collection = -1;
	
	public UILabel label;
	public UISlider progressBar;
	public UISlicedSprite leftMargin;
	public UISlicedSprite rightMargin;
	public UISlicedSprite background;
	
	public void Init(int collection, UITrophiesOverlayHelper overlay)
	{
		_collection = collection;
		_overlay = overlay;
		
		_overlay.label.text = TrophyData.GetCollectionName(_collection);
		leftMargin.enabled = false;
		rightMargin.enabled = false;
		
	    GetComponent<UIButtonMessage>().target = NGUITools.FindInParents<BackPackTrophies>(gameObject).gameObject;
	    // The prefab's existing UIButtonColor tints the overlay sprite, and the one added below
	    // tints the background.
	    GetComponent<UIButtonColor>().tweenTarget = overlay.sprite.gameObject;
		
		BoxCollider col = collider as BoxCollider;
		// Makes the click area match the background's scale.
		col.size = background.transform.localScale;
		
		UIButtonColor buttonColor = gameObject.AddComponent<UIButtonColor>();
		buttonColor.tweenTarget = background.gameObject;
		buttonColor.duration = 0.05f;
		buttonColor.hover = Color.white;
		buttonColor.pressed = Color.grey;
		buttonColor.defaultColor = Color.white;
		// Index 0 gets the left margin, and the index equal to TrophyData.collectionCount - 1 gets
		// the right.
		if( _collection == 0 )
		{
			leftMargin.enabled = true;
		}
		else if( _collection == TrophyData.collectionCount-1 )
		{
			rightMargin.enabled = true;
		}

		RefreshTrophies();
	}
    
    public void RefreshTrophies()
    {
        progressBar.sliderValue = PlayerData.instance.trophyStatus.GetCollectionCompleteFactor(_collection);
        // For example, 2 of 8 trophies unlocked shows "2/8".
        label.text =
            PlayerData.instance.trophyStatus.CountUnlockedTrophies(_collection)
            + "/"
            + TrophyData.GetCollectionTrophyCount(_collection);
	}
	
	public int GetCollection()
	{
		return _collection;
	}
}

/*
 * Fills one frisbee collection tile from an index. Init titles the overlay, routes clicks to the
 * BackPackFrisbees ancestor, sizes the collider to the background and adds a second tint for the
 * background. RefreshFrisbees then draws the progress bar and an unlocked/total count. GetIndex
 * returns the stored index.
 */
using UnityEngine;

public class UIFrisbeesHelper : MonoBehaviour
{
	UIFrisbeesOverlayHelper _overlay;
	
	int _index = -1;
	
	public UILabel label;
	public UISlider progressBar;
	public UISlicedSprite leftMargin;
	public UISlicedSprite rightMargin;
	public UISlicedSprite background;
	
	public void Init(int index, UIFrisbeesOverlayHelper overlay)
	{
		_index = index;
		_overlay = overlay;
		
		_overlay.label.text = FrisbeeData.GetCollectionName(_index);
		leftMargin.enabled = false;
		rightMargin.enabled = false;
		
	    GetComponent<UIButtonMessage>().target = NGUITools.FindInParents<BackPackFrisbees>(gameObject).gameObject;
	    // The prefab's existing UIButtonColor tints the overlay sprite, while the one added below
	    // tints the background, so one press tints both.
	    GetComponent<UIButtonColor>().tweenTarget = overlay.sprite.gameObject;
		
		BoxCollider col = collider as BoxCollider;
		// Gives the click area the same scale as the background sprite.
		col.size = background.transform.localScale;
		
		UIButtonColor buttonColor = gameObject.AddComponent<UIButtonColor>();
		buttonColor.tweenTarget = background.gameObject;
		buttonColor.duration = 0.05f;
		buttonColor.hover = Color.white;
		buttonColor.pressed = Color.grey;
		buttonColor.defaultColor = Color.white;
		// Index 0 gets the left margin, and the index equal to FrisbeeData.collectionCount - 1 gets
		// the right.
		if( _index == 0 )
		{
			leftMargin.enabled = true;
		}
		else if( _index == FrisbeeData.collectionCount-1 )
		{
			rightMargin.enabled = true;
		}

		RefreshFrisbees();
	}
    
    public void RefreshFrisbees()
    {
        progressBar.sliderValue = PlayerData.instance.frisbeeStatus.GetCollectionCompleteFactor(_index);
        // For example, 3 unlocked frisbees out of 10 in the collection shows "3/10".
        label.text =
            PlayerData.instance.frisbeeStatus.CountUnlockedFrisbees(_index)
            + "/"
            + FrisbeeData.GetCollectionFrisbeeCount(_index);
	}
	
	public int GetIndex()
	{
		return _index;
	}
}

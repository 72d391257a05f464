/*
 * Drives one world tile on the WorldSelectionScreen found among its parents. InitWorld names the
 * overlay, routes tile clicks to that screen and buy-button clicks to this object, adds a
 * background tint, and sets margins for the first and last world. RefreshWorld shows progress, a
 * medal and a completion text for unlocked worlds. For locked worlds it shows the unlock cost
 * instead and disables the tile's collider. BuyWorldClicked sends the world index to the screen as
 * WorldClicked.
 */
using UnityEngine;

public class UIWorldHelper : MonoBehaviour
{
	UIWorldOverlayHelper _overlay;
	
	GameObject _worldSelection;
	int _worldIndex = -1;
	
	public UILabel worldCompletionLabel;
	public UISlider progressBar;
	public UISlicedSprite leftMargin;
	public UISlicedSprite rightMargin;
	public UISlicedSprite background;
	public GameObject buyWorld;
	public UICoinLabel uiCoinLabel;
	
	const string BRONZE_ICON_NAME = "icon_medal_bronze_small";
	const string SILVER_ICON_NAME = "icon_medal_silver_small";
	const string GOLD_ICON_NAME = "icon_medal_gold_small";
	
	public void InitWorld(int worldIndex, UIWorldOverlayHelper overlay)
	{
		_worldIndex = worldIndex;
		_overlay = overlay;
		
		_overlay.worldName.text = Strings.Get(GameData.GetWorldName(_worldIndex));
		leftMargin.enabled = false;
		rightMargin.enabled = false;
		
		_worldSelection = NGUITools.FindInParents<WorldSelectionScreen>(gameObject).gameObject;
		
	    GetComponent<UIButtonMessage>().target = _worldSelection;
		// The buy button targets this component, which forwards the world index through
		// BuyWorldClicked.
		buyWorld.GetComponent<UIButtonMessage>().target = gameObject;
	    GetComponent<UIButtonColor>().tweenTarget = overlay.titleRibbon.gameObject;
		
		BoxCollider col = collider as BoxCollider;
		col.size = background.transform.localScale;
		
		UIButtonColor buttonColor = gameObject.AddComponent<UIButtonColor>();
		buttonColor.tweenTarget = background.gameObject;
		buttonColor.duration = 0.05f;
		buttonColor.hover = Color.white;
		buttonColor.pressed = Color.grey;
		buttonColor.defaultColor = Color.white;
		if( _worldIndex == 0 )
		{
			leftMargin.enabled = true;
		}
		else if( _worldIndex == GameData.GetWorldCount()-1 )
		{
			rightMargin.enabled = true;
		}
		
		RefreshWorld();
	}

	public void RefreshWorld()
	{
		float percent = PlayerData.instance.levelStatus.GetWorldCompleteFactor(_worldIndex);
		if( PlayerData.instance.levelStatus.IsWorldUnlocked(_worldIndex) )
		{
			buyWorld.SetActiveRecursively(false);
			progressBar.gameObject.SetActiveRecursively(true);
			GetComponent<BoxCollider>().enabled = true;
			
			// Medal thresholds: below 0.33 there is no medal, below 0.66 bronze, below 1 silver,
			// and 1 gives gold. For example, 0.5 gives bronze.
			if( percent < 0.33f )
			{
				_overlay.medalSprite.enabled = false;
			}
			else if( percent < 0.66f )
			{
				_overlay.medalSprite.enabled = true;
				_overlay.medalSprite.spriteName = BRONZE_ICON_NAME;
			}
			else if( percent < 1 )
			{
				_overlay.medalSprite.enabled = true;
				_overlay.medalSprite.spriteName = SILVER_ICON_NAME;
			}
			else
			{
				_overlay.medalSprite.enabled = true;
				_overlay.medalSprite.spriteName = GOLD_ICON_NAME;
			}
			
			progressBar.sliderValue = percent;
			
			// Checks only the first gift world and the first bonus world. While the first level of
			// either is locked, the label shows the find-gift prompt or the required rank instead
			// of a percentage.
			if( _worldIndex == GetGiftWorldIndex() && PlayerData.instance.levelStatus[GetGiftWorldIndex(), 0] == LevelStatus.Locked )
			{
				worldCompletionLabel.text = Strings.Get(StringID.SCREEN_WORLD_SELECTION_FIND_GIFT);
			}
			else if( _worldIndex == GetBonusWorldIndex() && PlayerData.instance.levelStatus[GetBonusWorldIndex(), 0] == LevelStatus.Locked )
			{
				worldCompletionLabel.text = string.Format(Strings.Get(StringID.RANK), GameData.GetBonusLevelUnlockRank(GetBonusWorldIndex(), 0));
			}
			else
			{
				// For example, a factor of 0.456 rounds to "46%".
				worldCompletionLabel.text = Mathf.RoundToInt(percent*100).ToString() + "%";
			}
		}
		else
		{
			buyWorld.SetActiveRecursively(true);
			uiCoinLabel.SetCoinAmoutAndResize( GameData.GetWorldUnlockCost(_worldIndex).ToString() );
			// Disabling the tile's collider leaves the buy button as the only click target while
			// the world is locked.
			GetComponent<BoxCollider>().enabled = false;
			progressBar.gameObject.SetActiveRecursively(false);
			_overlay.medalSprite.enabled = false;
		}
	}
	
	int GetGiftWorldIndex()
	{
		// Uses only the first entry, so the list must not be empty.
		return GameData.GetGiftWorlds()[0];
	}
	int GetBonusWorldIndex()
	{
		return GameData.GetBonusWorlds()[0];
	}
	
	public int GetWorldIndex()
	{
		return _worldIndex;
	}
	
	/// <summary>
	/// Called by the buy button's UIButtonMessage, as set up in InitWorld.
	/// </summary>
	public void BuyWorldClicked()
	{
		_worldSelection.SendMessage("WorldClicked", _worldIndex, SendMessageOptions.DontRequireReceiver);
	}
}

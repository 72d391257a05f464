/*
 * Sets up the level buttons of the current world from PlayerData.levelStatus. Each slot gets its
 * level index and number, a medal sprite for its status, a rank requirement when it is a locked
 * bonus level, and a collider wired to LevelSelectionScreen. In normal worlds the first locked
 * slot becomes a buy button, and the other locked slots lose their collider. Finally, the last
 * unlocked slot is marked as new.
 */
using UnityEngine;

public class UILevelSelectorHelper : MonoBehaviour
{
	/// <summary>
	/// Slot i shows level i of the current world.
	/// </summary>
	public UILevelSlot[] slots = new UILevelSlot[0];
	
	string medalBronze = "button_level_bronze";
	string medalSilver = "button_level_silver";
	string medalGold = "button_level_gold";
	string medalLocked = "button_level_locked";
	string medalNew = "button_level_new";
	string medalUnlockable = "button_level_unlocked";
	
	/// <summary>
	/// Scans from the end and returns the highest slot whose status is exactly Unlocked, or null if
	/// there is none; completed levels don't count.
	/// </summary>
	UILevelSlot LastGreenSlot()
	{
		for ( int i=slots.Length-1; i>=0; --i ) {
			if ( PlayerData.instance.levelStatus[PlayerData.instance.currentWorldIndex, i] == LevelStatus.Unlocked ) {
				return slots[i];
			}
		}
		return null;
	}
	
	public void ResetLevelSlots()
	{
		bool availableLevelAdded = false;
		for ( int i=0; i<slots.Length; ++i ) {
			LevelStatus ls = PlayerData.instance.levelStatus[PlayerData.instance.currentWorldIndex, i];
			
			slots[i].level = i;
			slots[i].levelNumber.text = (i+1).ToString();
			
			if ( ls == LevelStatus.Locked ) {
				slots[i].levelNumber.enabled = false;
			}
			else {
				slots[i].levelNumber.enabled = true;
			}
			
			// Locked is the default, so any status not matched below keeps this sprite.
			slots[i].medalSprite.spriteName = medalLocked;
			
			if (ls == LevelStatus.CompletedGold) {
				slots[i].medalSprite.spriteName = medalGold;
			}
			else if (ls == LevelStatus.CompletedSilver) {
				slots[i].medalSprite.spriteName = medalSilver;
			}
			else if (ls == LevelStatus.CompletedBronze) {
				slots[i].medalSprite.spriteName = medalBronze;
			}
			else if (ls == LevelStatus.Unlocked) {
				slots[i].medalSprite.spriteName = medalNew;
			}
			
			slots[i].newLevelSprite.enabled = false;
			slots[i].rankLabel.enabled = false;
			
			// Shows the required rank only for a locked level in a bonus world while the player's
			// rank is still below it.
			if ( ls == LevelStatus.Locked 
				&& GameData.GetWorldType(PlayerData.instance.currentWorldIndex) == GameData.WorldType.Bonus 
				&& PlayerData.instance.rank < GameData.GetBonusLevelUnlockRank(PlayerData.instance.currentWorldIndex, i) ) {
				slots[i].rankLabel.text = string.Format(Strings.Get(StringID.RANK), GameData.GetBonusLevelUnlockRank(PlayerData.instance.currentWorldIndex, i));
				slots[i].rankLabel.enabled = true;
			}
			
		  	if ( ls == LevelStatus.Locked ) {
				// The flag makes only the first locked slot in slot order buyable. For example,
				// statuses Gold, Unlocked, Locked, Locked make slot 2 buyable and strip slot 3.
				// Bonus worlds never get a buyable slot.
				if ( !availableLevelAdded && GameData.GetWorldType(PlayerData.instance.currentWorldIndex) == GameData.WorldType.Normal ) {
			      	BoxCollider col = NGUITools.AddWidgetCollider(slots[i].gameObject);
			        col.size = new Vector3(53f,53f,0f);
					col.center = new Vector3(col.center.x, 0, col.center.z);
					
			      	slots[i].GetComponent<UIButtonMessage>().target = NGUITools.FindInParents<LevelSelectionScreen>(gameObject).gameObject;
			      	slots[i].GetComponent<UIButtonMessage>().functionName = "BuyLevelClicked";
				  	
				  	slots[i].medalSprite.spriteName = medalUnlockable;
					availableLevelAdded = true;
				}
				else {
					// Removes any collider added by an earlier call, so this slot stops taking
					// clicks.
					if ( slots[i].gameObject.collider != null ) {
						Destroy(slots[i].gameObject.collider);
					}
				}
			}
			else {
		      	// Every slot that isn't locked gets a 53 by 53 collider centred vertically and
		      	// opens its level on click.
		      	BoxCollider col = NGUITools.AddWidgetCollider(slots[i].gameObject);
		        col.size = new Vector3(53f,53f,0f);
				col.center = new Vector3(col.center.x, 0, col.center.z);
				
		      	slots[i].GetComponent<UIButtonMessage>().target = NGUITools.FindInParents<LevelSelectionScreen>(gameObject).gameObject;
		      	slots[i].GetComponent<UIButtonMessage>().functionName = "LevelClicked";
			}
		}
		
		// Every slot's new sprite was cleared in the loop, so at most one ends up shown.
		UILevelSlot slot = LastGreenSlot();
		if ( slot != null ) {
			slot.newLevelSprite.enabled = true;
		}
	}
}

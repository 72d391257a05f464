/*
 * Drives one entry of the frisbee shop grid. It stores a collection index and a frisbee index,
 * resolves them to a frisbee through FrisbeeData, and writes that frisbee's name and unlock cost
 * into its label and into the overlay's coin label. Init must run first, because it stores the
 * overlay that RefreshFrisbeeLockedStatusAndTick later uses to show the lock background or the
 * tick from the player's data.
 */
using UnityEngine;

public class UIBuyFrisbeeHelper : MonoBehaviour
{
    const int COLLIDERSIZE = 80;
    int _collection = -1;
    int _frisbee = -1;
    UIBuyFrisbeeOverlayHelper _overlay;
    public UILabel label;

    public FrisbeeID frisbeeID
    {
        get
        {
            return FrisbeeData.GetCollectionFrisbee(_collection, _frisbee);
        }
    }

    public void Init(int sendCollection, int sendFrisbee, UIBuyFrisbeeOverlayHelper overlay)
    {
        
        _collection = sendCollection;
        _frisbee = sendFrisbee;
        _overlay = overlay;

        _overlay.uiCoinLabel.SetCoinAmoutAndResize(FrisbeeData.GetFrisbeeCostToUnlock(frisbeeID).ToString());
        label.text = Strings.Get(FrisbeeData.GetFrisbeeName(frisbeeID));
        // Clicks go to the BuyFrisbeeScreen found among the parents, and the button's colour tint
        // is applied to the overlay background instead of this object.
        GetComponent<UIButtonMessage>().target = NGUITools.FindInParents<BuyFrisbeeScreen>(gameObject).gameObject;
        GetComponent<UIButtonColor>().tweenTarget = _overlay.backgroundSprite.gameObject;

        // make it able to hit considering that it should be able to register a lot easier
        BoxCollider bc = collider as BoxCollider;
        // Gives the box an 80 by 80 area in x and y and leaves z at zero.
        bc.size = Vector3.right * COLLIDERSIZE + Vector3.up * COLLIDERSIZE;
    }

    public void RefreshFrisbeeLockedStatusAndTick(int sendCollection, int sendFrisbee)
    {
        _collection = sendCollection;
        _frisbee = sendFrisbee;

        _overlay.uiCoinLabel.SetCoinAmoutAndResize(FrisbeeData.GetFrisbeeCostToUnlock(frisbeeID).ToString());
        label.text = Strings.Get(FrisbeeData.GetFrisbeeName(frisbeeID));
        // A locked frisbee shows the lock background only when it unlocks with coins, and other
        // unlock types hide it; the tick stays off while the frisbee is locked. Among unlocked
        // frisbees, only the player's current one gets the tick.
        if (PlayerData.instance.frisbeeStatus[frisbeeID] == FrisbeeStatus.Locked)
        {
            // lock = overlay setactive = true
            if(FrisbeeData.GetFrisbeeFrisbeeUnlockType(frisbeeID) == FrisbeeUnlockType.Coin)
            {
                _overlay.backgroundSprite.transform.parent.gameObject.SetActiveRecursively(true);
            }
            else
                _overlay.backgroundSprite.transform.parent.gameObject.SetActiveRecursively(false);
 
            // tick = false
            _overlay.tick.gameObject.active = false;
        }
        else
        {
            // lock = false
            _overlay.backgroundSprite.transform.parent.gameObject.SetActiveRecursively(false);

            // already unlocked true if its the current frisbee -> underlined to see that its selected
            if (PlayerData.instance.currentFrisbeeId == frisbeeID)
                _overlay.tick.gameObject.active = true;
            else
                _overlay.tick.gameObject.active = false;
        }
    }

    public int GetCollection()
    {
        return _collection;
    }

    public int GetFrisbee()
    {
        return _frisbee;
    }
}

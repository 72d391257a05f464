/*
 * Shows one frisbee in a popup with its name, its flavor text, and either a coin price with a buy
 * button or a bonus-level unlock hint. It also shows a spinning 3D model under the UI 3D camera.
 * Init must run before Setup, because Init creates the 3D parent and finds the coin label. Each
 * Setup creates a new model and each Hide destroys it, so the two calls come in pairs. BuyClicked
 * buys a locked frisbee through PlayerData, selects it and closes the popup; if the purchase
 * fails, it opens the native purchase popup with the frisbee's cost.
 */
using System;
using UnityEngine;

public class BuyFrisbeePopup : UIScreen
{
	[SerializeField]
	private UILabel flavorLabel;
	
	[SerializeField]
	private UILabel unlockLabel;

	[SerializeField]
	private GameObject buyButton;
	
	private UICoinLabel uiCoinLabel;
	private FrisbeeID _frisbeeID;
	
	/// <summary>
	/// The model made by the latest Setup; Hide destroys it.
	/// </summary>
	private GameObject frisbee;
	private Transform parent3D;

    [SerializeField]
    private Transform frisbeePosition;
	
	private const float SCALEFOR3DMODELS = 1.5f;

    public void Setup(FrisbeeID sendFrisbeeID)
    {
        _frisbeeID = sendFrisbeeID;
        GetComponentInChildren<UIRibbon>().InitRibbon(Strings.Get(FrisbeeData.GetFrisbeeName(_frisbeeID)));
        flavorLabel.text = Strings.Get(FrisbeeData.GetFrisbeeFlavor(_frisbeeID));
		
        // An unlocked frisbee shows neither a price nor a hint.
        if (PlayerData.instance.frisbeeStatus[_frisbeeID] == FrisbeeStatus.Locked)
        {
            if (FrisbeeData.GetFrisbeeFrisbeeUnlockType(_frisbeeID) == FrisbeeUnlockType.Coin)
            {
                unlockLabel.text = String.Empty;
				uiCoinLabel.SetCoinAmoutAndResize(FrisbeeData.GetFrisbeeCostToUnlock(_frisbeeID).ToString());
                ShowBuyButton(true);
            }
            else
            {
                ShowBuyButton(false);

                if (FrisbeeData.GetFrisbeeFrisbeeUnlockType(_frisbeeID) == FrisbeeUnlockType.BonusLevel)
                {
                    unlockLabel.text = String.Empty;

                    // Scans every level of every bonus world for the one that unlocks this
                    // frisbee. The label shows the 1-based level number, so level index 2 reads as
                    // 3, and a later match overwrites an earlier one.
                    for (int w = 0; w < GameData.GetWorldCount(); w++)
                    {
                        if (GameData.GetWorldType(w) == GameData.WorldType.Bonus)
                        {
                            for (int l = 0; l < GameData.GetLevelCount(w); l++)
                            {
                                if (GameData.GetBonusLevelUnlockFrisbee(w, l) == _frisbeeID)
                                {
                                    unlockLabel.text = String.Format(Strings.Get(StringID.SCREEN_BONUS_FRISBEE),(l+1));
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            unlockLabel.text = String.Empty;
            ShowBuyButton(false);
        }

        parent3D.gameObject.active = true;
        frisbee = FrisbeeData.CreateFrisbeeForMenu(_frisbeeID);
        frisbee.transform.parent = parent3D;
        // Takes the marker's world x and y as local coordinates under parent3D, with the menu z to keep
        // it before the UI3D camera.
        frisbee.transform.localPosition = new Vector3(frisbeePosition.position.x, frisbeePosition.position.y, Globals.OBJECT3D_Z_MENU);
        // Tilted about x by the frisbee's menu tilt and turned 180 degrees about y.
        frisbee.transform.localEulerAngles = Vector3.right * FrisbeeData.GetFrisbeeMenuTilt(_frisbeeID) + Vector3.up * 180;
        frisbee.transform.localScale*= SCALEFOR3DMODELS;
		
        MotionForMenuElements mfme = frisbee.GetComponent<MotionForMenuElements>();
        if (mfme == null)
        {
            mfme = frisbee.AddComponent<MotionForMenuElements>();
        }
        else
        {
            Debug.LogWarning("allready a script on it");
        }

        mfme.amountPositionX = 0.01f;
        // The model spins about its own up axis at the shared menu rotation speed.
        mfme.ongoingSpinnAxis = mfme.transform.up;
        mfme.ongoingSpinnSpeed = Globals.FRISBEEMENUROTATIONSPEED;

		
    }

    private void ShowBuyButton(bool show)
    {
        buyButton.SetActiveRecursively(show);
    }

    public override void Hide()
    {
        base.Hide();
        parent3D.gameObject.active = false;
        Destroy(frisbee);


    }

    void OnDestroy()
    {
        // The 3D parent hangs under the UI camera, so it is not destroyed with the popup.
        if (parent3D != null)
            GameObject.Destroy(parent3D.gameObject);
    }

    public override void Init()
    {
        base.Init();
        // The coin label is found on this object; Setup writes the price through it.
        uiCoinLabel = GetComponent<UICoinLabel>();
		
        // The 3D parent is created once here and reused by every Setup; OnDestroy removes it.
        GameObject tempObject = new GameObject("Parent3D");
        parent3D = tempObject.transform;
        parent3D.parent = UIController.instance.cameraUI3D.transform;
        tempObject.layer = (int) Layer.UI3D;

        BackButtonLoader bbl = this.gameObject.GetComponent<BackButtonLoader>();
        if (bbl == null)
        {
            bbl = this.gameObject.AddComponent<BackButtonLoader>();
        }
        bbl.LoadBackButton(this.gameObject);
    }

    public override void Show()
    {
        base.Show();
        StarCounter.instance.Show(StarCounter.Mode.StarCoins, true,false);
    }

    public void BuyClicked()
    {
        // Does nothing for a frisbee that is already unlocked.
        if (PlayerData.instance.frisbeeStatus[_frisbeeID] == FrisbeeStatus.Locked)
        {
            if (PlayerData.instance.BuyFrisbee(_frisbeeID))
            {
                // A successful purchase also makes the new frisbee the selected one before saving.
                PlayerData.instance.currentFrisbeeId = _frisbeeID;
                PlayerData.instance.Save();
                UIController.instance.PopScreen();
                UISoundController.Play(UISoundController.Sound.ButtonPurchaseComplete);
            }
            else
            {
                UISoundController.Play(UISoundController.Sound.ButtonDefault);
                InAppManager.instance.SetupNativePopup(FrisbeeData.GetFrisbeeCostToUnlock(_frisbeeID));
            }
        }
    }
	
	public void BackClicked()
	{
	  	UIController.instance.PopScreen();
	}
	
	public override void HandleHardwareBackButtonPressed()
	{
		BackClicked();
	}
	
}

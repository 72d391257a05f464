/*
 * Runs the backpack upgrade screen. Each grid row holds one NGUI item per upgrade, and each item
 * is paired with an overlay item in a separate panel and with a 3D model under the UI 3D camera.
 * Init must call SetupGrid before CreateItems, because SetupGrid builds the parent objects and
 * arrays that CreateItems fills. Every LateUpdate keeps the overlay panel and the 3D parent
 * aligned with the scrolling main panel. Once the grid has laid out, LateUpdate also projects each
 * 2D item's screen position onto its 3D model. Purchases go through PlayerData and then refresh
 * every upgrade helper.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BackpackUpgrades : UIScreen {
    [SerializeField] private UILabel title;

    [NonSerialized]
    public int elementsInEachRow;

    public float yOffset3DElements;

    public GameObject prefabItem;
    public GameObject prefabItemOverlay;

    public UIPanel mainPanel;
    protected UIDraggablePanel mainDragPanel;
    public UIGrid[] grids = new UIGrid[0];
    /// <summary>
    /// Indexed [row, column]. These are the 2D item transforms whose screen positions the models in
    /// gridsOfItems3D copy.
    /// </summary>
    protected Transform[,] gridsOfItems;

    protected Transform parent3D;
    protected Transform[,] gridsOfItems3D;
    /// <summary>
    /// Set once the first projection pass in LateUpdate has run, so the 3D models are placed only
    /// one time.
    /// </summary>
    protected bool hasSetIndividual3DItemsPosition;

    //overlay
    protected UIPanel overlayPanel;

    protected UIPanel syncFromPanel;
    protected UIPanel syncToPanel;

    /// <summary>
    /// These cached transforms let LateUpdate copy the main panel's world position onto the overlay
    /// panel every frame.
    /// </summary>
    protected Transform syncFromTransform;
    protected Transform syncToTransform;

    /// <summary>
    /// Filled by CreateItems. RefreshUpgrades walks this list after every Show and every successful
    /// purchase.
    /// </summary>
    private List<UIUpgradeHelper> _listOfUpgrades = new List<UIUpgradeHelper>();

    protected bool inited;
    private bool _canScroll = true;
    Vector3 scaleFor3DModels = Vector3.one;

    protected GameObject[] overlayGridGO;
    protected UIGrid[] overlayGrid;

    protected bool hasDragPanel = true;

    public override void Init()
    {
        base.Init();
        UIUtility.AdjustClipWidthToFullScreenWidth(mainPanel);
        title.text = Strings.Get(StringID.BACKPACK_TAB_UPGRADES);
        elementsInEachRow = UpgradeData.GetNumberOfUpgrades();
        yOffset3DElements = 0.45f;
        

        // On iPad, the model scale and the vertical lift are reduced by the same factor.
        if (DeviceInfo.isIPad() == true)
        {
            scaleFor3DModels *= Globals.MODELDOWNSCALEFORIPAD;
            yOffset3DElements *= Globals.MODELDOWNSCALEFORIPAD;
        }

        mainDragPanel = mainPanel.GetComponent<UIDraggablePanel>();
	
		// Without a draggable panel, the code below centers the panel itself, and LateUpdate never
		// toggles scrolling.
		if(mainDragPanel == null)
		{
			hasDragPanel = false;
		}
		
        // SetupGrid creates the 3D parent, the overlay grids and the item arrays that CreateItems
        // writes into.
        SetupGrid();
        inited = true;
        CreateItems();

        // Lay out the grids now so their cell positions exist before the panel is placed.
        for (int i = 0; i < grids.Length; i++)
        {
            grids[i].Reposition();
        }
		

        // Panel to be placed
        if (hasDragPanel)
        {
            mainDragPanel.ResetPosition();
        }
        else
        {
            // Shifts the panel left by half the row span and moves the clip center right by the
            // same amount. With cellWidth 200 and 4 items, both offsets are 300, which centers a
            // row whose cells run from 0 to 600.
            mainPanel.cachedTransform.localPosition = new Vector3(-GetPanelClip(), mainPanel.cachedTransform.localPosition.y, mainPanel.cachedTransform.localPosition.z);
            mainPanel.clipRange = new Vector4(GetPanelClip(),mainPanel.clipRange.y, mainPanel.clipRange.z, mainPanel.clipRange.w);
        }
		

        BackButtonLoader bbl = this.gameObject.GetComponent <BackButtonLoader>();
        if(bbl == null)
        {
            bbl = this.gameObject.AddComponent<BackButtonLoader>();
        }
        bbl.LoadBackButton(this.gameObject);
    }

    private float GetPanelClip()
    {
        return grids[0].cellWidth * (elementsInEachRow-1) * 0.5f;
    }

    public override void Show()
    {
        base.Show();
        // The 3D parent and the overlay panel sit under the UI camera and the overlay anchor, not
        // under this screen, so they are switched on and off here together with it.
        NGUITools.SetActive(parent3D.gameObject, true);

        NGUITools.SetActive(overlayPanel.gameObject, true);

        // Upgrade levels may have changed since the last visit, so every helper re-reads its
        // upgrade on each Show.
        RefreshUpgrades();
        StarCounter.instance.Show(StarCounter.Mode.StarCoins, true, false);

    }

    public override void Hide()
    {
        base.Hide();
        NGUITools.SetActive(parent3D.gameObject, false);
        NGUITools.SetActive(overlayPanel.gameObject, false);
    }

    private void RefreshUpgrades()
    {
        foreach (UIUpgradeHelper upgradeHelper in _listOfUpgrades)
        {
            upgradeHelper.RefreshUpgrade();
        }
    }

    void CreateItems()
    {
        // Column w always shows upgrades[w], so every row repeats the same upgrades in this order.
        Stat[] upgrades = new Stat[] {Stat.CoinSpawnerLevel,Stat.GiftSpawnerLevel,Stat.StarMagnetLevel,Stat.XpBoostLevel};


        for (int row = 0; row < grids.Length; row++)
        {
            for (int w = 0; w < elementsInEachRow; w++)
            {
                GameObject obj = NGUITools.AddChild(grids[row].gameObject, prefabItem);

                gridsOfItems[row, w] = obj.transform;
                // The column index prefixes the name, so column 0 gets 0 followed by the localized
                // upgrade name.
                obj.name = w + Strings.Get(UpgradeData.GetName(upgrades[w]));

                GameObject new3DItem = UpgradeData.CreateUpgradeForMenu(upgrades[w]);
                gridsOfItems3D[row, w] = new3DItem.transform;
                gridsOfItems3D[row, w].parent = parent3D;
                gridsOfItems3D[row, w].localRotation = Quaternion.Euler(270f, 180f, 0f);
                if (DeviceInfo.isIPad() == true)
                {
                    gridsOfItems3D[row, w].localScale *= Globals.MODELDOWNSCALEFORIPAD;
                }
                // Only the menu depth matters here; the projection pass in LateUpdate overwrites x
                // and y.
                gridsOfItems3D[row, w].localPosition = new Vector3(0, 0, Globals.OBJECT3D_Z_MENU);

                // Each 2D item gets a matching overlay item in the same row and column of the
                // overlay grid, and that overlay item is handed to the item's helper.
                GameObject overlayObj = NGUITools.AddChild(overlayGrid[row].gameObject, prefabItemOverlay);
                UIUpgradeOverlayHelper uioh = overlayObj.GetComponent<UIUpgradeOverlayHelper>();


                // The first column passes true as the first flag, and the column of the last
                // upgrade passes true as the second flag. Every other column uses the defaults.
                if (w == 0)
                {
                    obj.GetComponent<UIUpgradeHelper>().InitUpgrade(upgrades[w], uioh, true, false);
                }
                else if(w==upgrades.Length-1)
                {
                    obj.GetComponent<UIUpgradeHelper>().InitUpgrade(upgrades[w], uioh, false, true);
                }
                else
                {
                    obj.GetComponent<UIUpgradeHelper>().InitUpgrade(upgrades[w], uioh);
                }
                _listOfUpgrades.Add(obj.GetComponent<UIUpgradeHelper>());
            }
        }
    }

    /// <summary>
    /// Both objects live outside this screen's hierarchy, so they are destroyed explicitly here.
    /// </summary>
    void OnDestroy()
    {
        if (parent3D != null)
            GameObject.Destroy(parent3D.gameObject);
        if (overlayPanel != null)
            GameObject.Destroy(overlayPanel.gameObject);
    }

    public bool canScroll
    {
        get { return _canScroll; }
        set { _canScroll = value; }
    }

    void SetupGrid()
    {
        // The 3D parent hangs under the UI 3D camera on the UI3D layer, so the models render
        // through that camera.
        GameObject tempObject = new GameObject("Parent3D");
        parent3D = tempObject.transform;
        parent3D.parent = UIController.instance.cameraUI3D.transform;
        tempObject.layer = (int) Layer.UI3D;

        GameObject tempOverLayObject = NGUITools.AddChild(UIController.instance.overlayAnchor.gameObject);
        tempOverLayObject.name = "OverlayPanel";
        overlayPanel = tempOverLayObject.AddComponent<UIPanel>();

        overlayGridGO = new GameObject[grids.Length];
        overlayGrid = new UIGrid[grids.Length];

        // Each overlay grid copies its main grid's layout and local position, so overlay item n
        // lands on the same cell as main item n.
        for (int row = 0; row < grids.Length; row++)
        {
            overlayGridGO[row] = NGUITools.AddChild(tempOverLayObject);
            overlayGridGO[row].name = row+" overlayGrid";
            overlayGrid[row] = overlayGridGO[row].AddComponent<UIGrid>();

            overlayGrid[row].arrangement = grids[row].arrangement;
            overlayGrid[row].cellWidth = grids[row].cellWidth;
            overlayGrid[row].cellHeight = grids[row].cellHeight;
            overlayGrid[row].maxPerLine = grids[row].maxPerLine;
            overlayGrid[row].sorted = grids[row].sorted;
            
            overlayGridGO[row].transform.localPosition = grids[row].transform.localPosition;
        }

        if (DeviceInfo.isIPad() == true)
        {
            mainPanel.clipRange = new Vector4(mainPanel.clipRange.x, mainPanel.clipRange.y, 512, 384);
        }

        syncFromPanel = mainPanel;
        syncToPanel = overlayPanel;

        syncFromTransform = syncFromPanel.cachedTransform;
        syncToTransform = syncToPanel.cachedTransform;


        // Sized [rows, elementsInEachRow]; CreateItems writes every slot.
        gridsOfItems = new Transform[grids.Length, elementsInEachRow];
        gridsOfItems3D = new Transform[grids.Length, elementsInEachRow];
    }

    void LateUpdate()
    {
        // The drag panel is enabled exactly while scrolling is allowed.
        if (hasDragPanel == true && mainDragPanel.enabled != canScroll)
        {
            mainDragPanel.enabled = canScroll;
        }


        if (syncFromTransform == null)
        {
            Debug.LogWarning("syncFromTransform == null");
            return;
        }

        // Keeps the overlay panel on top of the main panel as it scrolls.
        syncToTransform.position = syncFromTransform.position;

        // Waits until the first grid has finished repositioning so the item positions are final,
        // then runs only once.
        if (hasSetIndividual3DItemsPosition == false && grids[0].repositionNow == false)
        {
            hasSetIndividual3DItemsPosition = true;

            float xPos=0;

            for (int row = 0; row < grids.Length; row++)
            {
                //loop first and second row
                for (int w = 0; w < elementsInEachRow; w++)
                {
                    //this code positions the 3drobject to the same position on the screen as its screen counterpart.
                    Vector3 screenPos = UIController.instance.cameraUIMain.WorldToScreenPoint(gridsOfItems[row, w].position);
                    // Screen x and y come from the 2D item under the main UI camera, while depth
                    // comes from the model's current distance to the 3D camera. Converting back
                    // therefore yields a point on the model's own depth plane, directly behind the
                    // 2D item.
                    screenPos.z = UIController.instance.cameraUI3D.WorldToScreenPoint(gridsOfItems3D[row, w].position).z;

                    Vector3 worldPos = UIController.instance.cameraUI3D.ScreenToWorldPoint(screenPos);
                    worldPos.x += xPos;
                    gridsOfItems3D[row, w].position = worldPos + yOffset3DElements * Vector3.up;
                }
            }

        }

        // Every frame, the 3D parent is moved to the main panel's projected position at the
        // parent's own depth, so the models follow scrolling.
        Vector3 panelPosition = UIController.instance.cameraUIMain.WorldToScreenPoint(mainPanel.transform.position);
        panelPosition.z = UIController.instance.cameraUI3D.WorldToScreenPoint(parent3D.position).z;

        Vector3 parent3DPosition = UIController.instance.cameraUI3D.ScreenToWorldPoint(panelPosition);
        parent3D.transform.position = parent3DPosition;
    }
	

    public void BuyUpgradeClicked(Stat upgradeType)
    {
        // Only a successful BuyUpgrade saves the player data and refreshes the helpers.
        if (PlayerData.instance.BuyUpgrade(upgradeType))
        {
            PlayerData.instance.Save();
            RefreshUpgrades();
            UISoundController.Play(UISoundController.Sound.ButtonPurchaseComplete);
        }
        else
        {
            Debug.Log("Spawn native popup");
            UISoundController.Play(UISoundController.Sound.ButtonDefault);
            // The popup gets the price of the next level, so a stat at level 2 asks for the level
            // 3 price.
            InAppManager.instance.SetupNativePopup(UpgradeData.GetPrice(upgradeType, PlayerData.instance.stats[upgradeType] + 1));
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

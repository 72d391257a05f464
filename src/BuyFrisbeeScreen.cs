/*
 * Shows one frisbee collection at a time as a grid of up to ten NGUI items, five per row. Each
 * item has an overlay item and a spinning 3D model under the UI 3D camera. Init must call
 * SetupGrid before CreateItems, because SetupGrid builds the parents and arrays that CreateItems
 * fills. Switching collections with Previous, Next or Setup replaces every model through
 * UpdateFrisbees while carrying over each model's animation time. Each LateUpdate aligns the
 * overlay panel and the 3D parent with the main panel; the first one also projects the 2D item
 * positions onto the models and records each row's y. Clicking an item either selects an unlocked
 * frisbee or opens the buy popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BuyFrisbeeScreen : UIScreen
{
    public UILabel Title;

    [NonSerialized]
    public int elementsInEachRow;
    public float yOffset3DElements = 0.45f;

    public GameObject prefabItem;
    public GameObject prefabItemOverlay;

    public UIPanel mainPanel;
    public UIGrid[] grids = new UIGrid[0];
    /// <summary>
    /// Ten slots indexed w + row * elementsInEachRow. With five items per row, row 1 column 2 is
    /// slot 7.
    /// </summary>
    GameObject[] frisbees = new GameObject[10];
    GameObject[] frisbeesHelpers = new GameObject[10];
    protected Transform[,] gridsOfItems;

    protected Transform parent3D;
    protected Transform[,] gridsOfItems3D;
    protected bool hasSetIndividual3DItemsPosition;

    //overlay
    protected UIPanel overlayPanel;

    protected UIPanel syncFromPanel;
    protected UIPanel syncToPanel;

    protected Transform syncFromTransform;
    protected Transform syncToTransform;

    protected bool inited;

    protected GameObject[] overlayGridGO;
    protected UIGrid[] overlayGrid;

    private const float SCALEFOR3DMODELS = 1f;
    private int _collection = 0;

    private int collection
    {
        get { return _collection; }
        set
        {
            // Wraps over six collections, so 6 becomes 0 and -1 becomes 5. The clamp pulls
            // anything below -6 up to 0; for example, -7 gives -1 and then 0.
            _collection = Mathf.Clamp((value + 6) % 6, 0, 5);
        }
    }

    /// <summary>
    /// Per-model animation times, saved across a collection switch.
    /// </summary>
    float[] animationTime;

    public override void Init()
    {
        base.Init();
        elementsInEachRow = 5;

        SetupGrid();
        inited = true;
        CreateItems();

        for (int i = 0; i < grids.Length; i++)
        {
            // Flags the grids to lay out on their next update rather than immediately.
            grids[i].repositionNow = true;
        }

        // Panel to be placed
        mainPanel.cachedTransform.localPosition = new Vector3(-GetPanelClip(), mainPanel.cachedTransform.localPosition.y, mainPanel.cachedTransform.localPosition.z);
        mainPanel.clipRange = new Vector4(GetPanelClip(), mainPanel.clipRange.y, mainPanel.clipRange.z, mainPanel.clipRange.w);

        BackButtonLoader bbl = this.gameObject.GetComponent<BackButtonLoader>();
        if (bbl == null)
        {
            bbl = this.gameObject.AddComponent<BackButtonLoader>();
        }
        bbl.LoadBackButton(this.gameObject);
    }

    private float GetPanelClip()
    {
        return grids[0].cellWidth * (elementsInEachRow - 1) * 0.5f;
    }

    public override void Show()
    {
        base.Show();
        NGUITools.SetActive(parent3D.gameObject, true);
		
        NGUITools.SetActive(overlayPanel.gameObject, true);
		
        StarCounter.instance.Show(StarCounter.Mode.StarCoins, true, false);
	
        UpdateTitle();
        UpdateFrisbees();
    }

    public override void Hide()
    {
        base.Hide();

        NGUITools.SetActive(parent3D.gameObject, false);
        NGUITools.SetActive(overlayPanel.gameObject, false);
    }

    void OnDestroy()
    {
        if (parent3D != null)
            GameObject.Destroy(parent3D.gameObject);
        if (overlayPanel != null)
            GameObject.Destroy(overlayPanel.gameObject);
    }

    /// <summary>
    /// Goes through the wrapping setter, so any integer maps to a valid collection.
    /// </summary>
    public void Setup(int sendCollection)
    {
        collection = sendCollection;
        UpdateTitle();
        UpdateFrisbees();
    }

    void CreateItems()
    {
        for (int row = 0; row < grids.Length; row++)
        {
            for (int w = 0; w < elementsInEachRow; w++)
            {
                int index = w + row * elementsInEachRow;

                frisbeesHelpers[index] = NGUITools.AddChild(grids[row].gameObject, prefabItem);
                gridsOfItems[row, w] = frisbeesHelpers[index].transform;
                frisbeesHelpers[index].name = w + String.Empty;

                // Models are first created for the initial collection; UpdateFrisbees replaces
                // them with models for whichever collection is shown.
                frisbees[index] = FrisbeeData.CreateFrisbeeForMenu(FrisbeeData.GetCollectionFrisbee(_collection, index));

                gridsOfItems3D[row, w] = frisbees[index].transform;
                gridsOfItems3D[row, w].parent = parent3D;

                Transform[] childTransforms = frisbees[index].GetComponentsInChildren<Transform>();

                // Every child is moved to the UI3D layer, not only the root.
                foreach (Transform childTransform in childTransforms)
                {
                    childTransform.gameObject.layer = (int) Layer.UI3D;
                }

                gridsOfItems3D[row, w].localPosition = new Vector3(0, 0, Globals.OBJECT3D_Z_MENU);

                GameObject overlayObj = NGUITools.AddChild(overlayGrid[row].gameObject, prefabItemOverlay);
                // The helper learns its collection and slot index and receives its overlay item.
                frisbeesHelpers[index].GetComponent<UIBuyFrisbeeHelper>().Init(_collection, index, overlayObj.GetComponent<UIBuyFrisbeeOverlayHelper>());
            }
        }
    }
	
    void StoreAnimationTime()
    {
        // UpdateFrisbees rebuilds elements with new components. The times are therefore copied out
        // first and written back by slot index afterwards, which keeps each slot's animation
        // phase.
        animationTime = new float[elements.Count];
        for (int i = 0; i < elements.Count; i++)
        {
            animationTime[i] = elements[i].aniTime;
        }
    }
	
    void OverwriteAnimationTime()
    {
        for (int i = 0; i < animationTime.Length; i++)
        {
            elements[i].aniTime = animationTime[i];			
        }
    }
	
	
    public void Previous()
    {
        StoreAnimationTime();
        // Steps back through the wrapping setter, so collection 0 goes to 5.
        collection--;

        UpdateTitle();
        UpdateFrisbees();
		
        OverwriteAnimationTime();
        mainPanel.Refresh();
    }

    public void Next()
    {
        StoreAnimationTime();
        // Steps forward through the wrapping setter, so collection 5 goes to 0.
        collection++;
		
        UpdateTitle();
        UpdateFrisbees();
        OverwriteAnimationTime();
        mainPanel.Refresh();
    }

    public void BackClicked()
    {
        UIController.instance.PopScreen();
    }
	
    public override void HandleHardwareBackButtonPressed()
    {
        BackClicked();
    }

    public void FrisbeeClicked(GameObject sender)
    {
        FrisbeeID tempFrisbeeID = sender.GetComponent<UIBuyFrisbeeHelper>().frisbeeID;

        // Only an unlocked frisbee that is not already selected is picked here. Locked frisbees
        // and the current one open the buy popup instead.
        if (PlayerData.instance.frisbeeStatus[tempFrisbeeID] == FrisbeeStatus.Unlocked && tempFrisbeeID != PlayerData.instance.currentFrisbeeId)
        {
            PlayerData.instance.currentFrisbeeId = tempFrisbeeID;
            UpdateFrisbeesLockedAndPickedStatusOnly();
            PlayerData.instance.Save();
        }
        else
        {
            UIController.instance.PushBuyFrisbeePopup(tempFrisbeeID);
        }
    }

    int random
    {
        get
        {
            return lastSpinn;
        }
        set
        {
            //stop same Frisbee from ongoing spinning for two times in a row
            //if next spinning frisbee is the same then jump to the next one
            if (value == lastSpinn)
            {
                // Repeating the last value moves to the next slot, wrapping around: with ten
                // elements, repeating 9 gives 0.
                lastSpinn = (value + 1) % elements.Count;
            }
            else
            {
                lastSpinn = value;
            }
        }
    }

    void UpdateTitle()
    {
        Title.text = FrisbeeData.GetCollectionName(collection);
    }

    void UpdateFrisbeesLockedAndPickedStatusOnly()
    {
        // Walks all ten slots and skips empty ones.
        for (int i = 0; i < 10; i++)
        {
            if (frisbeesHelpers[i] != null)
                frisbeesHelpers[i].GetComponent<UIBuyFrisbeeHelper>().RefreshFrisbeeLockedStatusAndTick(_collection, i);
        }	
    }



    void UpdateFrisbees()
    {
        elements.Clear();

        for (int i = 0; i < 10; i++)
        {
            // Stops at the first empty slot, which also skips the status refresh and the grid
            // update below.
            if(frisbees[i] ==null)
            {
                return;
            }



            GameObject newModel = FrisbeeData.CreateFrisbeeForMenu(FrisbeeData.GetCollectionFrisbee(_collection, i));
            // The tilt is set on the old model first, so the new model inherits it along with the
            // parent, position and layer. The old model is then destroyed.
            frisbees[i].transform.localEulerAngles = Vector3.right * FrisbeeData.GetFrisbeeMenuTilt(FrisbeeData.GetCollectionFrisbee(_collection, i)) + Vector3.up * 180;
            newModel.transform.rotation = frisbees[i].transform.rotation;
            newModel.transform.parent = frisbees[i].transform.parent;
            newModel.transform.position = frisbees[i].transform.position;
            newModel.layer = frisbees[i].layer;

            GameObject.Destroy(frisbees[i]);
            frisbees[i] = newModel;

            // Only bonus-level frisbees are tinted: gray with a black specular color while locked,
            // and white with the shared specular color once unlocked. Renderer.material gives this
            // model its own material instance.
            if (FrisbeeData.GetFrisbeeFrisbeeUnlockType(FrisbeeData.GetCollectionFrisbee(_collection, i)) == FrisbeeUnlockType.BonusLevel)
            {
                Material mat = frisbees[i].GetComponentInChildren<Renderer>().material;
                if(PlayerData.instance.frisbeeStatus[FrisbeeData.GetCollectionFrisbee(_collection, i)] == FrisbeeStatus.Locked)
                {
                    mat.SetColor("_SpecColor",Color.black);
                    mat.color = Color.gray;
                }
                else
                {
                    mat.SetColor("_SpecColor", FrisbeeData.specularColor);
                    mat.color = Color.white;
                }
                                   
            }

            MotionForMenuElements mfme = newModel.GetComponent<MotionForMenuElements>();
            if (mfme == null)
            {
                mfme = newModel.AddComponent<MotionForMenuElements>();
            }
            else
            {
                Debug.LogWarning("Already a script on frisbee" , this);
            }

            elements.Add(mfme);
            mfme.ongoingSpinnAxis = mfme.transform.up;
            mfme.ongoingSpinnSpeed = Globals.FRISBEEMENUROTATIONSPEED;
            mfme.amountPositionX = 0.01f;
            mfme.transform.localScale *= SCALEFOR3DMODELS;

            // Row y values exist only after the first LateUpdate has recorded one per row. Slot i
            // uses row i / elementsInEachRow, so slot 7 takes row 1.
            if (overWritesForY.Count == grids.Length)
            {
                mfme.overWriteY = overWritesForY[i / elementsInEachRow];
            }
        }

        UpdateFrisbeesLockedAndPickedStatusOnly();

        // Points the projection array at the new models, because the old ones were destroyed.
        for (int row = 0; row < grids.Length; row++)
        {
            for (int w = 0; w < elementsInEachRow; w++)
            {
                int index = w + row * elementsInEachRow;
                gridsOfItems3D[row, w] = frisbees[index].transform;
            }
        }
    }

    void SetupGrid()
    {
        GameObject tempObject = new GameObject("Parent3D");
        parent3D = tempObject.transform;
        parent3D.parent = UIController.instance.cameraUI3D.transform;
        tempObject.layer = (int)Layer.UI3D;

        GameObject tempOverLayObject = NGUITools.AddChild(UIController.instance.overlayAnchor.gameObject);
        tempOverLayObject.name = "OverlayPanel";
        overlayPanel = tempOverLayObject.AddComponent<UIPanel>();

        overlayGridGO = new GameObject[grids.Length];
        overlayGrid = new UIGrid[grids.Length];

        for (int row = 0; row < grids.Length; row++)
        {
            overlayGridGO[row] = NGUITools.AddChild(tempOverLayObject);
            overlayGridGO[row].name = row + " overlayGrid";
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


        gridsOfItems = new Transform[grids.Length, elementsInEachRow];
        gridsOfItems3D = new Transform[grids.Length, elementsInEachRow];
    }

    /// <summary>
    /// Index of the last model chosen through the random property; it is -1 before any choice.
    /// </summary>
    int lastSpinn = -1;
    /// <summary>
    /// Motion components of the current models, in slot order; UpdateFrisbees rebuilds this list.
    /// </summary>
    List<MotionForMenuElements> elements = new List<MotionForMenuElements>();
    List<float> overWritesForY = new List<float>();


    void LateUpdate()
    {
        if (syncFromTransform == null)
        {
            Debug.LogWarning("syncFromTransform == null", this);
            return;
        }

        syncToTransform.position = syncFromTransform.position;

        // Runs once, on the first LateUpdate after Init.
        if (hasSetIndividual3DItemsPosition == false)
        {
            hasSetIndividual3DItemsPosition = true;

            float xPos = 0;

            for (int row = 0; row < grids.Length; row++)
            {
                //loop first and second row
                for (int w = 0; w < elementsInEachRow; w++)
                {
                    //this code positions the 3drobject to the same position on the screen as its screen counterpart.
                    Vector3 screenPos = UIController.instance.cameraUIMain.WorldToScreenPoint(gridsOfItems[row, w].position);
                    screenPos.z = UIController.instance.cameraUI3D.WorldToScreenPoint(gridsOfItems3D[row, w].position).z;

                    Vector3 worldPos = UIController.instance.cameraUI3D.ScreenToWorldPoint(screenPos);
                    // Each row is shifted so its first model sits at world x 0, while the others
                    // keep their projected spacing. If column 0 projects to x -1.2, every model in
                    // that row gets +1.2.
                    if (w == 0)
                    {
                        xPos = (-worldPos.x);
                    }
                    worldPos.x += xPos;
                    gridsOfItems3D[row, w].position = worldPos + yOffset3DElements * Vector3.up;
                }

                // Records each row's first 2D item y once and assigns it to that row's five motion
                // components. UpdateFrisbees reuses these values for later models.
                if (overWritesForY.Count < grids.Length)
                {
                    overWritesForY.Add(gridsOfItems[row, 0].position.y);
                    for (int i = 0; i < elementsInEachRow; i++)
                    {
                        elements[row * elementsInEachRow + i].overWriteY = overWritesForY[row];
                    }
                }
            }
        }

        // Every frame, the 3D parent follows the main panel's projected position at the parent's
        // own depth, so the models move with scrolling.
        Vector3 panelPosition = UIController.instance.cameraUIMain.WorldToScreenPoint(mainPanel.transform.position);
        panelPosition.z = UIController.instance.cameraUI3D.WorldToScreenPoint(parent3D.position).z;

        Vector3 parent3DPosition = UIController.instance.cameraUI3D.ScreenToWorldPoint(panelPosition);
        parent3D.transform.position = parent3DPosition;
    }
}

using UnityEngine;
using System;
using System.Collections.Generic;

public class CoinShopScreen : UIScreen {
	static private float MODEL3D_SCALE = 0.4f;

	protected int maxElementsInGrid;
	public float yOffset3DElements;
	public GameObject prefabItem;
	public GameObject prefabItemOverlay;
	
	public UIPanel mainPanel; // CoinShopTab - panel
	public UIGrid grid;
	protected Transform[] items; // The 2d panel that contains the coin choices
	
	protected Transform parent3D;
	protected Transform[] items3D;
	protected bool hasSetIndividual3DItemsPosition;
	
	protected UIPanel overlayPanel; // Will just contain a big dark overlay
	protected UIPanel syncFromPanel; // CoinShopTab - panel
	protected UIPanel syncToPanel; // overlayPanel
	protected Transform syncFromTransform; // syncFromPanel.transform
	protected Transform syncToTransform; // syncToPanel.transform
	
	protected bool inited;

	protected GameObject overlayGridGO;
	protected UIGrid overlayGrid;
	
	public UILabel title;

	private List<UICoinChoiceHelper> uiCoinShopHelpers = new List<UICoinChoiceHelper>();
	
	//------------------------------------------------------------------------------
	public override void Init()
	{
		base.Init();
		
		UIUtility.AdjustClipWidthToFullScreenWidth(mainPanel);
		
		title.text = Strings.Get( StringID.SCREEN_BUY_COINS_TITLE );
		
		// Sized for every in-app profile plus every earner profile, so items and items3D always
		// have room for all slots even when some earners are skipped; skipped slots stay null
		// until Align3DObjects compacts them.
		maxElementsInGrid = InAppData.inAppData.Count + EarnCurrencyData.profiles.Length;
		
		// Camera seems to be too close on iPad.. so i have to correct it (0.4545f)
		yOffset3DElements = 0.45f;   // 0.45f seems about right
		// 0.45 * 0.8333333 is about 0.375 on iPad; the same factor scales the models below.
		if (DeviceInfo.isIPad())
			yOffset3DElements *= Globals.MODELDOWNSCALEFORIPAD;
		
		SetupGrid();

		BackButtonLoader backButtonLoader = gameObject.GetComponent<BackButtonLoader>();
		if(backButtonLoader == null) {
			backButtonLoader = gameObject.AddComponent<BackButtonLoader>();
		}
		backButtonLoader.LoadBackButton(gameObject);
		
		items = new Transform[maxElementsInGrid];
		items3D = new Transform[maxElementsInGrid];
		
		// The three factories share one running index and must run in this order: slot 0 is the
		// earner at profile 0, then in-app packs, then earners from profile 1 on. RefreshEarners
		// later reads uiCoinShopHelpers[0], so the first helper added must exist.
		int lastInsertedItemIndex = -1;
		lastInsertedItemIndex = CreateAdColonyEarner(lastInsertedItemIndex);
		lastInsertedItemIndex = CreateInAppItems(lastInsertedItemIndex);
		lastInsertedItemIndex = CreateEarners(lastInsertedItemIndex);
		
		grid.Reposition();
		
		// Reset panel position.
		if (mainPanel.GetComponent<UIDraggablePanel>() != null)
		{
			mainPanel.GetComponent<UIDraggablePanel>().ResetPosition();
		}
		else
		{
			// Init center pos
			mainPanel.cachedTransform.localPosition = new Vector3(-GetPanelClip(), mainPanel.cachedTransform.localPosition.y, mainPanel.cachedTransform.localPosition.z);
			mainPanel.clipRange = new Vector4(GetPanelClip(), mainPanel.clipRange.y, mainPanel.clipRange.z, mainPanel.clipRange.w);
		}
		
		inited = true;
	}
	
	float GetPanelClip()
	{
		// Half the span between the first and last cell centres, e.g. cellWidth 200 with 5 items
		// gives 200 * 4 * 0.5 = 400, which centres the row in the clip.
		return grid.cellWidth * (maxElementsInGrid-1) * 0.5f; // width of a grid cell * number of items, and divided by 2	
	}
	
	//------------------------------------------------------------------------------
	public override void Show()
	{
		base.Show();
		
		InAppManager.instance.RequestProductInfoIfNeeded();
		NGUITools.SetActive(parent3D.gameObject, true);
		NGUITools.SetActive(overlayPanel.gameObject, true);
		
		StarCounter.instance.Show(StarCounter.Mode.StarCoins, true, false);
		
		RefreshInApps();
		RefreshEarners();
	}
	
	//------------------------------------------------------------------------------
	public override void Hide()
	{
		base.Hide();
		
		NGUITools.SetActive(parent3D.gameObject, false);
		NGUITools.SetActive(overlayPanel.gameObject, false);
	}
	
	/// <summary>
	/// UI Element Factory.
	/// </summary>
	private int CreateInAppItems( int lastInsertedItemIndex )
	{
		int itemIndex = lastInsertedItemIndex;
		
		string fileRoot = "gui3d/inapp/";
		
		// Create In app Items
		foreach(KeyValuePair<string, InAppProfile> kvp in InAppData.inAppData){
			itemIndex++;
			
			// UI
			GameObject UIinstance = NGUITools.AddChild(grid.gameObject, prefabItem);
			items[itemIndex] = UIinstance.transform;
			UIinstance.name = (itemIndex.ToString() + "inapp" + kvp.Value.amountOfCoins);
			
			// 3D
			string fullName = fileRoot + kvp.Value.modelName;
			GameObject gameObjectToLoadFromDisk = Resources.Load(fullName) as GameObject;
			
			GameObject model3DInstance = NGUITools.AddChild(parent3D.gameObject, gameObjectToLoadFromDisk);
			items3D[itemIndex] = model3DInstance.transform;
			model3DInstance.transform.localScale = (Vector3.one * CoinShopScreen.MODEL3D_SCALE);
			// Camera is slighly closer on iPad, so...
			if (DeviceInfo.isIPad())
				model3DInstance.transform.localScale *= Globals.MODELDOWNSCALEFORIPAD;
			
			model3DInstance.transform.localPosition = new Vector3(0, 0, Globals.OBJECT3D_Z_MENU);
			
			// Create Overlay
			GameObject overlayInstance = NGUITools.AddChild(overlayGrid.gameObject, prefabItemOverlay);
			UICoinChoiceOverlayHelper overlayHelper = overlayInstance.GetComponent<UICoinChoiceOverlayHelper>();
			UICoinChoiceHelper coinChoiceHelper = UIinstance.GetComponent<UICoinChoiceHelper>();
				
			uiCoinShopHelpers.Add(coinChoiceHelper);
			
			if (itemIndex == 0)
			{
				coinChoiceHelper.InitCoinChoice(kvp.Key, overlayHelper, true, false); // initAsFirstChoice
			}
			else
			{
				coinChoiceHelper.InitCoinChoice(kvp.Key, overlayHelper);
			}
		}
		
		return itemIndex;		
	}
	
	/// <summary>
	/// UI Element Factory.
	/// </summary>
	private int CreateAdColonyEarner( int lastInsertedItemIndex )
	{
		int itemIndex = lastInsertedItemIndex;
		// Profile 0 is handled here alone; CreateEarners skips i == 0 so it is never created
		// twice.
		const int idForAdColony = 0; // Current Magic number, just for AdColony earner..
		itemIndex ++;
		
		string fileRoot = "gui3d/inapp/";
		
		EarnCurrencyData.EarnCurrencyProfile earnerProfile = EarnCurrencyData.profiles[idForAdColony];
		// If the Earner shouldn't show in GUI, then don't create an instance, just abort
		if (!EarnCurrencyData.ShouldShowInGUI(earnerProfile.id))
		{
			// The index is still advanced on skip, so this slot stays null in items and items3D
			// and is removed by Align3DObjects.
			return itemIndex;
		}
		
		// UI
		GameObject UIinstance = NGUITools.AddChild(grid.gameObject, prefabItem);
		items[itemIndex] = UIinstance.transform;
		UIinstance.name = (itemIndex.ToString() + Strings.Get(earnerProfile.title));
		
		// 3D
		string fullName = fileRoot + earnerProfile.modelName;
		GameObject gameObjectToLoadFromDisk = Resources.Load(fullName) as GameObject;
		
		GameObject model3DInstance = NGUITools.AddChild(parent3D.gameObject, gameObjectToLoadFromDisk);
		model3DInstance.name = itemIndex.ToString() + Strings.Get(earnerProfile.title);
		items3D[itemIndex] = model3DInstance.transform;
		model3DInstance.transform.localScale = (Vector3.one * CoinShopScreen.MODEL3D_SCALE);
		// Camera is slighly closer on iPad, so...
		if (DeviceInfo.isIPad())
			model3DInstance.transform.localScale *= Globals.MODELDOWNSCALEFORIPAD;

		items3D[itemIndex].localPosition = new Vector3(0, 0, Globals.OBJECT3D_Z_MENU);
		
		// Create Overlay
		GameObject overlayInstance = NGUITools.AddChild(overlayGrid.gameObject, prefabItemOverlay);
		UICoinChoiceOverlayHelper overlayHelper = overlayInstance.GetComponent<UICoinChoiceOverlayHelper>();
		UICoinChoiceHelper coinChoiceHelper = UIinstance.GetComponent<UICoinChoiceHelper>();
		
		uiCoinShopHelpers.Add(coinChoiceHelper);
		
		// Passes the profile index, not the slot index; RefreshEarners looks the profile up by
		// earnerProfileIndex.
		coinChoiceHelper.InitCoinEarn(idForAdColony, overlayHelper, true, true);
		
		return itemIndex;
	}
	
	/// <summary>
	/// UI Element Factory.
	/// </summary>
	private int CreateEarners( int lastInsertedItemIndex )
	{
		int itemIndex = lastInsertedItemIndex;
		string fileRoot = "gui3d/inapp/";
		
		for( int i=0;i<EarnCurrencyData.profiles.Length;i++ )
		{
			// Skip first, as its currently AdColony..
			if (i == 0)
				continue;
			
			// Advanced before the visibility check so hidden earners leave a null slot, keeping
			// array positions in step with grid creation order.
			itemIndex++;
			
			EarnCurrencyData.EarnCurrencyProfile earnerProfile = EarnCurrencyData.profiles[i];
			
			// If the Earner shouldn't show in GUI, then don't create an instance, just continue.
			if (!EarnCurrencyData.ShouldShowInGUI(earnerProfile.id))
			{
				continue;
			}
			
			// UI
			GameObject UIinstance = NGUITools.AddChild(grid.gameObject, prefabItem);
			items[itemIndex] = UIinstance.transform;
			UIinstance.name = (itemIndex.ToString() + Strings.Get(earnerProfile.title));
			
			// 3D
			string fullName = fileRoot + earnerProfile.modelName;
			GameObject gameObjectToLoadFromDisk = Resources.Load(fullName) as GameObject;
			
			GameObject model3DInstance = NGUITools.AddChild(parent3D.gameObject, gameObjectToLoadFromDisk);
			model3DInstance.name = itemIndex.ToString() + Strings.Get(earnerProfile.title);
			items3D[itemIndex] = model3DInstance.transform;
			// Earner models use scale 1 while in-app and profile-0 models use MODEL3D_SCALE.
			model3DInstance.transform.localScale = Vector3.one;
			// Camera is slighly closer on iPad, so...
			if (DeviceInfo.isIPad())
				model3DInstance.transform.localScale *= Globals.MODELDOWNSCALEFORIPAD;
			
			items3D[itemIndex].localPosition = new Vector3(0, 0, Globals.OBJECT3D_Z_MENU);
			
			// Create Overlay
			GameObject overlayInstance = NGUITools.AddChild(overlayGrid.gameObject, prefabItemOverlay);
			UICoinChoiceOverlayHelper overlayHelper = overlayInstance.GetComponent<UICoinChoiceOverlayHelper>();
			UICoinChoiceHelper coinChoiceHelper = UIinstance.GetComponent<UICoinChoiceHelper>();

			uiCoinShopHelpers.Add(coinChoiceHelper);
			
			coinChoiceHelper.InitCoinEarn(i, overlayHelper, true, true);			
		}
		
		return itemIndex;		
	}
	
	/// <summary>
	/// UI Element Updater.
	/// </summary>
	private void RefreshInApps()
	{
		foreach (UICoinChoiceHelper coinChoiceHelper in uiCoinShopHelpers)
		{
			coinChoiceHelper.RefreshCoinChoice();
		}
	}
	
	/// <summary>
	/// UI Element Updater.
	/// </summary>
	private void RefreshEarners()
	{
		foreach (UICoinChoiceHelper coinChoiceHelper in uiCoinShopHelpers)
		{
			if (coinChoiceHelper.coinType != UICoinChoiceHelper.CoinType.earner)
				continue;

			EarnCurrencyData.EarnCurrencyProfile profile = EarnCurrencyData.profiles[coinChoiceHelper.earnerProfileIndex];
			
			// If the Earner shouldn't show in GUI, then hide
			if (!EarnCurrencyData.ShouldShowInGUI(profile.id))
			{
				coinChoiceHelper.SetActive(false);
				continue;
			}
		}
		
		Align3DObjects();
		
		grid.Reposition();
		// Indexes the first helper, so this needs at least one coin choice to have been created.
		uiCoinShopHelpers[0].RepositionOverlayParentNow();
		
		mainPanel.Refresh();
		if (mainPanel.GetComponent<UIDraggablePanel>() != null)
			mainPanel.GetComponent<UIDraggablePanel>().RestrictWithinBounds(false);
	}
	
	private void Align3DObjects()
	{
		// Circumstances... UIItems might be missing, because of earners not being shown.
		// Move all items left, to align items in grid.
		// Reestablish what 3DObject it should be looking for.
		List<int> elementsToRemoveIndices = new List<int>();
		
		for (int i=0;i<items.Length;i++)
		{
			// Null slots come from skipped earners; inactive ones from earners hidden by
			// RefreshEarners.
			if ((items[i] == null) || !items[i].gameObject.active)
			{
				elementsToRemoveIndices.Add( i );
				continue;
			}
		}

		// Each removed slot shifts every later model one cell left, so models after two removed
		// slots move two cells.
		foreach(int indexToDelete in elementsToRemoveIndices)
		{
			// shift all objects over on line
			MoveAll3DObjectsLeft( indexToDelete );
		}			
		
		// Compacted arrays keep the surviving items in their original order, so items[i] and
		// items3D[i] stay paired.
		Transform[] newItems = new Transform[items.Length - elementsToRemoveIndices.Count];
		Transform[] newItems3D = new Transform[items3D.Length - elementsToRemoveIndices.Count];
		
		int newIndex = 0;
		for (int i=0;i<items.Length;i++)
		{
			if( !elementsToRemoveIndices.Contains(i) )
			{
				newItems[newIndex] = items[i];
				newItems3D[newIndex] = items3D[i];
				++newIndex;
			}
		}
		
		foreach(int indexToDelete in elementsToRemoveIndices)
		{
			if( items[indexToDelete] != null )
			{
				// The helper sits on the slot's UI item, so it leaves the list with that item.
				uiCoinShopHelpers.Remove( items[indexToDelete].GetComponent<UICoinChoiceHelper>() );
				GameObject.Destroy( items[indexToDelete].gameObject );
			}
			
			if( items3D[indexToDelete] != null )
			{
				GameObject.Destroy( items3D[indexToDelete].gameObject );
			}
		}
		
		items = newItems;
		items3D = newItems3D;
	}
	
	private void MoveAll3DObjectsLeft( int slotIndex )
	{
		// Until LateUpdate has placed the models they all sit at one spot, and it places them from
		// the compacted arrays, so there is nothing to shift; only then can a slot be null.
		if (!hasSetIndividual3DItemsPosition)
			return;
		
		// Cell spacing is read from the first two placed models, so at least two entries in
		// items3D are needed.
		float shiftBy = items3D[0].localPosition.x - items3D[1].localPosition.x;
		
		for (int i=slotIndex+1; i<items3D.Length;i++)
		{
			if( items3D[i] != null )
				items3D[i].localPosition += (Vector3.right * shiftBy);
		}
	}
	
	//------------------------------------------------------------------------------
	/// <summary>
	/// 3D setup
	/// </summary>
	private void SetupGrid()
	{
		GameObject g = new GameObject("Parent3D");
		parent3D = g.transform;
		parent3D.parent = UIController.instance.cameraUI3D.transform;
		
		// The 3D parent is put on the layer of the 3D UI camera.
		g.layer = Layers.MENU;
		
		//
		// THE DARK OVERLAY
		//
		GameObject panelOverlay = NGUITools.AddChild(UIController.instance.overlayAnchor.gameObject);
		panelOverlay.name = "Coinshop overlay";
		overlayPanel = panelOverlay.AddComponent<UIPanel>();

		overlayGridGO = NGUITools.AddChild(panelOverlay);
		overlayGridGO.name = "Coinshop overlayGrid";
		overlayGrid = overlayGridGO.AddComponent<UIGrid>();
		
		// The overlay grid copies the main grid's layout so each overlay cell lines up with its
		// coin choice.
		overlayGrid.arrangement = grid.arrangement;
		overlayGrid.cellWidth = grid.cellWidth;
		overlayGrid.cellHeight = grid.cellHeight;
		overlayGrid.maxPerLine = grid.maxPerLine;
		overlayGrid.sorted = grid.sorted;
		
		overlayGridGO.transform.localPosition = Vector3.zero;

		if (DeviceInfo.isIPad())
		{
			// Text was completely blurry on iPad, so this is to make it as sharp as possible.
			mainPanel.clipRange = new Vector4(mainPanel.clipRange.x, mainPanel.clipRange.y, 512, 384 );
		}
		
		syncFromPanel = mainPanel;
		syncToPanel = overlayPanel;

		syncFromTransform = syncFromPanel.cachedTransform;
		syncToTransform = syncToPanel.cachedTransform;
	}
	
	/// <summary>
	/// Basically syncs the 3D Objects offset, to what the 2D elements are doing.
	/// Note: I use 'overlayPanel', 'overlayGrid' to move 3d items at the right time.
	/// </summary>
	private void LateUpdate()
	{
		if (syncFromTransform == null)
		{
			Debug.LogWarning("syncFromTransform == null");
			return;
		}

		// The overlay panel follows the main panel every frame so overlays scroll with the coin
		// choices.
		syncToTransform.position = syncFromTransform.position;
		
		// Models are placed once, after the grid has finished repositioning, by projecting each 2D
		// item through the main UI camera into the 3D camera at the model's own depth.
		if (!hasSetIndividual3DItemsPosition && !grid.repositionNow)
		{
			hasSetIndividual3DItemsPosition = true;
			
			// When camera's closer on iPad a value has to be applied, to center object correctly.
			float shiftXCoordinateHack = 0;

			// Set individual items node position
			for (int i=0;i<items.Length;i++)
			{
				Vector3 pointInScreenSpace = UIController.instance.cameraUIMain.WorldToScreenPoint (items[i].position);
				// The model keeps its depth from the 3D camera while only x and y follow the 2D
				// item.
				pointInScreenSpace.z = UIController.instance.cameraUI3D.WorldToScreenPoint(items3D[i].position).z;
				Vector3 selectedModel3DIconWorldPoint = UIController.instance.cameraUI3D.ScreenToWorldPoint (pointInScreenSpace);
				
				selectedModel3DIconWorldPoint.x += shiftXCoordinateHack;
				
				items3D[i].position = selectedModel3DIconWorldPoint + (yOffset3DElements * Vector3.up);
			}
		}
		
		// Sync parent position to item position.
		Vector3 target = UIController.instance.cameraUIMain.WorldToScreenPoint (mainPanel.transform.position);
		// The parent keeps its own depth and tracks the panel, so all models move with scrolling
		// after their one-time placement.
		target.z = UIController.instance.cameraUI3D.WorldToScreenPoint(parent3D.position).z;;
		Vector3 worldPoint = UIController.instance.cameraUI3D.ScreenToWorldPoint (target);
		parent3D.transform.position = worldPoint;
	}
	
	//------------------------------------------------------------------------------
	public void BackClicked()
	{
		UIController.instance.PopScreen();
	}
	
	//------------------------------------------------------
	public override void HandleHardwareBackButtonPressed()
	{
		BackClicked();
	}
	
	//------------------------------------------------------------------------------
	public void EarnCoinClicked(int sendProfileIndex)
	{
		Debug.Log ("EarnCoinClicked - test");
		Debug.Log( "EarnCoinClicked - test");

		EarnCurrencyData.Trigger(sendProfileIndex);
		
		// Re-checks visibility after a trigger so an earner that should no longer show is hidden
		// and the row compacts.
		RefreshEarners();
	}

	/// <summary>
	/// Touch Event
	/// </summary>
	public void InAppClicked(string key)
	{
		Debug.Log (key + " clicked");
		
		UISoundController.Play (UISoundController.Sound.ButtonDefault);
		
		UIController.instance.ShowInAppInProgress ();
		InAppManager.instance.BuyInAppNow (key);
	}
}

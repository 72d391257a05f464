/*
 * Shows one 3D model per world over a scrolling NGUI grid, with an overlay grid above it, and
 * opens the next screen when a world is chosen. Init sizes rows by the world count, builds
 * Parent3D and the overlay, and creates the items. LateUpdate keeps the overlay and Parent3D
 * aligned with the main panel, and it places the models once, after the grid has finished
 * repositioning. WorldClicked sends the player to the level list, the gift unlock screen or the
 * world unlock screen.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Handles WorldSelection
/// </summary>
public class WorldSelectionScreen : UIScreen
{
	
	private bool _canScroll = true;
	public bool canScroll
	{
		get
		{
			return _canScroll;	
		}
		set
		{
			_canScroll = value;
		}
	}
	
	[SerializeField]
	private UILabel title;
	
	public UIGrid[] grids = new UIGrid[0];
	
	[System.NonSerialized]
	public int elementsInEachRow; //to be changed on sub classes
	
	[System.NonSerialized]
	public Vector3 scaleFor3DModels; //to be changed on sub classes
	/// <summary>
	/// This value is added to each world's own Y offset when the models are placed in LateUpdate.
	/// </summary>
	public float yOffset3DElements; //to be changed on sub classes
	
	public GameObject prefabItem; //to be changed on sub classes
	public GameObject prefabItemOverlay; //to be changed on sub classes
	
	public UIPanel mainPanel;
	
	protected UIDraggablePanel mainDragPanel;
	
	protected Transform[,] gridsOfItems;
	protected Transform parent3D;
	protected Transform[,] gridsOfItems3D;
	
	protected bool hasSetIndividual3DItemsPosition = false;
	/// <summary>
	/// Cleared in Init when the main panel has no UIDraggablePanel, which turns off the drag checks
	/// and uses fixed centring instead.
	/// </summary>
	protected bool hasDragPanel = true;
	
	protected UIPanel overlayPanel; //to be changed on sub classes
	protected UIPanel syncFromPanel; //to be changed on sub classes
	protected UIPanel syncToPanel; //to be changed on sub classes
	protected Transform syncFromTransform;
	protected Transform syncToTransform;
	
	protected bool inited = false;
	protected GameObject[] overlayGridGO;
	protected UIGrid[] overlayGrid;
	List<UIWorldHelper> worldHelpers = new List<UIWorldHelper>();
	
	public override void Init ()
	{
		base.Init();

		UIUtility.AdjustClipWidthToFullScreenWidth(mainPanel);
		title.text = Strings.Get(StringID.SCREEN_WORLD_TITLE);
		// Each row holds one item per world, and SetupGrid sizes its arrays from this value.
		elementsInEachRow = GameData.GetWorldCount(); //number of 3D models
		scaleFor3DModels = Vector3.one*1.125f;
		if(DeviceInfo.isIPad())
		{
			// 1.125 * 5/6 comes to about 0.9375 on iPad.
			scaleFor3DModels *= Globals.MODELDOWNSCALEFORIPAD; //Upscaled in V1.2
		}
		
		mainDragPanel = mainPanel.GetComponent<UIDraggablePanel>();
		
		if(mainDragPanel == null)
		{
			hasDragPanel = false;
		}
		
		// SetupGrid must run before CreateItems, which fills the arrays and overlay grids created
		// there.
		SetupGrid();
		inited = true;
				
		CreateItems();
		
		for(int i = 0; i < grids.Length; i++)
		{
			// compansate for ugly ngui anchor reposition logic. This makes reposition happen now, and not next frame
			grids[i].Reposition();
		}
		
		if(hasDragPanel)
		{	
			mainDragPanel.ResetPosition();
		}
		else
		{
			// Without a drag panel, the panel shifts left by half a row's span and the clip centre
			// shifts right by the same amount.
			mainPanel.cachedTransform.localPosition = new Vector3(-GetPanelClip(), mainPanel.cachedTransform.localPosition.y, mainPanel.cachedTransform.localPosition.z);
			mainPanel.clipRange = new Vector4(GetPanelClip(), mainPanel.clipRange.y, mainPanel.clipRange.z, mainPanel.clipRange.w);
		}
		
		BackButtonLoader backButtonLoader = gameObject.GetComponent<BackButtonLoader>();
		if(backButtonLoader == null)
		{
			backButtonLoader = gameObject.AddComponent<BackButtonLoader>();
		}
		backButtonLoader.LoadBackButton(gameObject);
	}
	
	/// <summary>
	/// Half the span from the first cell to the last; for example, a cell width of 100 with 4
	/// worlds gives 150.
	/// </summary>
	float GetPanelClip()
	{
		return grids[0].cellWidth*(elementsInEachRow-1)*0.5f;	
	}
	
	/// <summary>
	/// The column number is used as the world index for the name, the model and the helper, so
	/// every row shows the same worlds in order.
	/// </summary>
	void CreateItems ()
	{
		for(int component = 0; component < grids.Length; component++)
		{
			for(int columns = 0; columns < elementsInEachRow; columns++)
			{
				GameObject item = NGUITools.AddChild(grids[component].gameObject, prefabItem);
				gridsOfItems[component,columns] = item.transform;
				item.name = "" + columns + Strings.Get(GameData.GetWorldName(columns)) + "";
				
				GameObject worldModelPrefab = Resources.Load(GameData.WORLD_MENU_MODEL_DIR + GameData.GetWorldMenuModelName(columns)) as GameObject;
				GameObject gameObject3D = GameObject.Instantiate(worldModelPrefab) as GameObject;
				
				gameObject3D.layer = Layers.MENU;

				gameObject3D.transform.localEulerAngles = Vector3.zero;
				gridsOfItems3D[component,columns] = gameObject3D.transform;
				gridsOfItems3D[component,columns].parent = parent3D;
				gridsOfItems3D[component,columns].localPosition = new Vector3(0f, 0f, Globals.OBJECT3D_Z_MENU); //set closer to the camera than the other 3D elements
				gridsOfItems3D[component,columns].localScale = scaleFor3DModels;

				
				GameObject gameObject3DOverlay = NGUITools.AddChild(overlayGrid[component].gameObject, prefabItemOverlay);
				UIWorldHelper helper = item.GetComponent<UIWorldHelper>();
				helper.InitWorld(columns, gameObject3DOverlay.GetComponent<UIWorldOverlayHelper>());
				
				worldHelpers.Add(helper);
			}
		}
	}
	
	public override void Show ()
	{
		base.Show();
		
		NGUITools.SetActive(parent3D.gameObject, true);
		NGUITools.SetActive(overlayPanel.gameObject, true);

		
		StarCounter.instance.Show(StarCounter.Mode.StarCoins, true, false);
		
		// Every helper is refreshed on each Show, so world states changed elsewhere appear on
		// return.
		foreach(UIWorldHelper helper in worldHelpers)
		{
			helper.RefreshWorld();
		}
	}
	
	public override void Hide ()
	{
		base.Hide ();
		
		NGUITools.SetActive(parent3D.gameObject, false);
		NGUITools.SetActive(overlayPanel.gameObject, false);
	}
	
	/// <summary>
	/// Parent3D sits under the 3D camera and the overlay under the overlay anchor, so they are
	/// removed here by hand.
	/// </summary>
	void OnDestroy()
	{
		if(parent3D != null)
			Destroy(parent3D.gameObject);
		
		if(overlayPanel != null)
			Destroy(overlayPanel.gameObject);
	}
	
	private void SetupGrid ()
	{
		//Create parent3D to hold elements for UIController's camera
		GameObject parent = new GameObject("Parent3D");
		parent3D = parent.transform;
		parent3D.parent = UIController.instance.cameraUI3D.transform;

		//Set specific layer for all 3d objects shown in shop. That means that they will only be rendered in this camera!
		parent.layer = Layers.MENU;
		
		
		//Create overlayPanel in UIController's overlayAnchor
		GameObject overlayPanelGameObject = NGUITools.AddChild(UIController.instance.overlayAnchor.gameObject);
		overlayPanelGameObject.name = "OverlayPanel";
		overlayPanel = overlayPanelGameObject.AddComponent<UIPanel>();
		
		overlayGridGO = new GameObject[grids.Length];
		overlayGrid = new UIGrid[grids.Length];
		
		//Set up overlay grids for each component
		for(int i = 0; i < grids.Length; i++)
		{
			overlayGridGO[i] = NGUITools.AddChild(overlayPanelGameObject);
			overlayGridGO[i].name = i + " overlayGrid";
			overlayGrid[i] = overlayGridGO[i].AddComponent<UIGrid>();
			
			overlayGrid[i].arrangement = grids[i].arrangement;
			overlayGrid[i].cellWidth = grids[i].cellWidth;
			overlayGrid[i].cellHeight = grids[i].cellHeight;
			overlayGrid[i].maxPerLine = grids[i].maxPerLine;
			overlayGrid[i].sorted = grids[i].sorted;
			
			overlayGridGO[i].transform.localPosition = grids[i].transform.localPosition;
		}
		
		//Change dragpanel clip region if ipad
		if(DeviceInfo.isIPad())
		{
			// On iPad, the clip size is set to 512 by 384 while its centre is kept.
			mainPanel.clipRange = new Vector4(mainPanel.clipRange.x, mainPanel.clipRange.y, 512f, 384f);
		}
		
		
		syncFromPanel = mainPanel;
		syncToPanel = overlayPanel;
		syncFromTransform = syncFromPanel.cachedTransform;
		syncToTransform = syncToPanel.cachedTransform;
		gridsOfItems = new Transform[grids.Length,elementsInEachRow];
		gridsOfItems3D = new Transform[grids.Length,elementsInEachRow];
		
	}
	
	void LateUpdate()
	{
		//Set if DragPanel is enabled or disabled 
		if(hasDragPanel && mainDragPanel.enabled != canScroll)
		{
			mainDragPanel.enabled = canScroll;	
		}
		
		if(syncFromTransform == null)
		{
			Debug.LogWarning("syncFromTransform == null");
			return;
		}
		
		//Sync mainPanel and overlayPanel
		syncToTransform.position = syncFromTransform.position;
		

		// Waits until the first grid no longer has a reposition pending, so the cell positions
		// read below are final.
		if(hasSetIndividual3DItemsPosition == false && grids[0].repositionNow == false)
		{
			hasSetIndividual3DItemsPosition = true;
			for(int component = 0; component < grids.Length; component++)
			{
				for(int columns = 0; columns < elementsInEachRow; columns++)
				{
					//Sync each item
					int worldIndex = columns + component*elementsInEachRow;
					
					//Grid item screenpos
					Vector3 screenPos = UIController.instance.cameraUIMain.WorldToScreenPoint(gridsOfItems[component,columns].position);
					screenPos.z = UIController.instance.cameraUI3D.WorldToScreenPoint(gridsOfItems3D[component,columns].position).z;
					
					//Set 3DItem to equivalent screenpos as gridItem
					Vector3 worldPos = UIController.instance.cameraUI3D.ScreenToWorldPoint(screenPos);
					// On iPad, the vertical offset is scaled by the same factor as the models.
					if(DeviceInfo.isIPad())
					{
						gridsOfItems3D[component,columns].position = worldPos + (GameData.GetWorldYOffset(worldIndex) + yOffset3DElements)*Vector3.up*Globals.MODELDOWNSCALEFORIPAD ; // upscaled for v1.2
					}
					else
					{
						gridsOfItems3D[component,columns].position = worldPos + (GameData.GetWorldYOffset(worldIndex) + yOffset3DElements)*Vector3.up;
					}
				}
			}
		}	

		Vector3 mainPanelScreenPos = UIController.instance.cameraUIMain.WorldToScreenPoint(mainPanel.transform.position);
		// The screen point keeps the main camera's depth value, and then z is replaced by
		// Parent3D's own z, so only x and y follow the panel.
		Vector3 mainPanelWorldPos = UIController.instance.cameraUI3D.ScreenToWorldPoint(mainPanelScreenPos);
		mainPanelWorldPos.z = parent3D.transform.position.z;
		parent3D.transform.position = mainPanelWorldPos;
	}
	
	public void BackClicked()
	{
		UIController.instance.PopScreen();
	}
	
	public override void HandleHardwareBackButtonPressed ()
	{
		BackClicked();
	}
	
	public void WorldClicked(GameObject sender) 
	{
		Debug.Log("World clicked: " + sender.GetComponent<UIWorldHelper>().GetWorldIndex());
		int worldIndex = sender.GetComponent<UIWorldHelper>().GetWorldIndex();
		
		WorldClicked(worldIndex);
	}
	
	/// <summary>
	/// The gift world depends only on its first level: if that level is locked, the gift unlock
	/// screen opens, otherwise the level list opens. Other worlds open the level list if they are
	/// unlocked and the unlock screen if not.
	/// </summary>
	public void WorldClicked (int worldIndex)
	{
		if(worldIndex == GetGiftWorldIndex())
		{
			if(PlayerData.instance.levelStatus[GetGiftWorldIndex(), 0] == LevelStatus.Locked)
			{
				UIController.instance.PushScreen("giftlevelunlock");
			}
			else
			{
				PlayerData.instance.currentWorldIndex = worldIndex;
				UIController.instance.PushScreen("levelselection");	
			}
			
		}
		else if(PlayerData.instance.levelStatus.IsWorldUnlocked(worldIndex))
		{
			PlayerData.instance.currentWorldIndex = worldIndex;
			UIController.instance.PushScreen("levelselection");	
		}
		else
		{
			UIController.instance.PushUnlockWorldScreen(worldIndex);
		}
	}
	
	int GetGiftWorldIndex()
	{
		// Only the first entry of the gift world list counts here.
		return GameData.GetGiftWorlds()[0];
	}
}

using System.Collections.Generic;
using UnityEngine;

// This class takes care of setting up the Backpack Trophies screen.
public class BackPackTrophies : UIScreen
{
	private const float SCALEFOR3DMODELS = 0.5f;
	private const float YOFFSET3DELEMENTS = 0.13f;
	
	[SerializeField]
	private UILabel title;

	// Number of trophies per UI grid.
	[System.NonSerialized] 
	public int elementsInEachRow;

	// Prefab items and overlay items.
	public GameObject prefabItem;
	public GameObject prefabItemOverlay;
	
	// BackPackTrophies screen's UIPanel.
	public UIPanel mainPanel;
	
	// An array of UIGrids containing the trophies.
	public UIGrid[] grids = new UIGrid[0];

	// Transform of the different UI stuff.
	protected Transform[,] gridsOfItems;
	protected Transform parent3D;
	protected Transform[,] gridsOfItems3D;

	// Used to set the correct position of the UI trophies.
	protected bool hasSetIndividual3DItemsPosition;

	// Used to set the correct position of the UI trophies.
	protected UIPanel overlayPanel;
	protected UIPanel syncFromPanel;
	protected UIPanel syncToPanel;
	protected Transform syncFromTransform;
	protected Transform syncToTransform;
	protected bool inited;

	// Overlay grid containing the information about the trophies.
	protected GameObject[] overlayGridGO;
	protected UIGrid[] overlayGrid;
	protected bool hasDragPanel = true;

	// The last trophy to spin.
	private int lastSpinn = -1;
	
	// A list of all trophies MotionForMenuElements.
	private List<MotionForMenuElements> elements = new List<MotionForMenuElements>();
	
	// Initializes screens.
	public override void Init()
	{
		base.Init();

		title.text = Strings.Get(StringID.BACKPACK_TAB_TROPHIES);

		// Calculate how many trophies per grid.
		elementsInEachRow = TrophyData.collectionCount / grids.Length;
		
		// Must run before CreateItems, which fills the arrays SetupGrid allocates at
		// elementsInEachRow wide.
		SetupGrid();

		// No need to check if this part has been initialized, since it can only happen once per instance.
		inited = true;
		
		CreateItems();

		for (int i = 0; i < grids.Length; i++)
		{
			grids[i].Reposition();
		}

		// Update the clip of the screen's panel.
		mainPanel.cachedTransform.localPosition = new Vector3(-GetPanelClip(),
		                                                      mainPanel.cachedTransform.localPosition.y,
		                                                      mainPanel.cachedTransform.localPosition.z);

		mainPanel.clipRange = new Vector4(GetPanelClip(),
		                                  mainPanel.clipRange.y,
		                                  mainPanel.clipRange.z,
		                                  mainPanel.clipRange.w);

		// Load the back button.
		BackButtonLoader backButtonLoader = gameObject.GetComponent<BackButtonLoader>();

		if (backButtonLoader == null)
		{
			backButtonLoader = gameObject.AddComponent<BackButtonLoader>();
		}

		backButtonLoader.LoadBackButton(gameObject);
	}

	// The requested panel clip.
	private float GetPanelClip()
	{
		// Half the distance between the first and last cell centres, with the panel shifted left
		// by the same amount.
		return grids[0].cellWidth * (elementsInEachRow - 1) * 0.5f;
	}

	private int random
	{
		get
		{
			return lastSpinn;
		}
		
		set
		{
			if (value == lastSpinn)
			{
				// A repeated value advances to the next element and wraps. With an empty elements
				// list, this divides by zero.
				lastSpinn = (value + 1) % elements.Count;
			}
			else
			{
				lastSpinn = value;
			}
		}
	}

	// Creates the trophies.
	private void CreateItems()
	{
		for (int i = 0; i < grids.Length; i++)
		{
			for (int j = 0; j < elementsInEachRow; j++)
			{
				// Make trophies children to the grids.
				GameObject itemGO = NGUITools.AddChild(grids[i].gameObject, prefabItem);
				gridsOfItems[i, j] = itemGO.transform;
				itemGO.name = j.ToString();

				// Set up the 3D trophies.
				GameObject model = TrophyData.CreateUITrophy(TrophyData.GetCollectionRepresentative(j + (i * elementsInEachRow)));
				// Adds a 180 degree yaw onto the model's existing rotation. Unlike frisbees,
				// trophies get no tilt.
				model.transform.localEulerAngles += Vector3.up * 180;
				gridsOfItems3D[i, j] = model.transform;
				gridsOfItems3D[i, j].parent = parent3D;
				// This z = 1 sets the depth that LateUpdate uses when it projects the cell into
				// cameraUI3D.
				gridsOfItems3D[i, j].localPosition = new Vector3(0, 0, Globals.OBJECT3D_Z_MENU);
				gridsOfItems3D[i, j].localScale *= SCALEFOR3DMODELS;

				// Initializes the overlay.
				GameObject overlayItemGO = NGUITools.AddChild(overlayGrid[i].gameObject, prefabItemOverlay);
				
				MotionForMenuElements motionTrophies = gridsOfItems3D[i, j].GetComponent<MotionForMenuElements>();
				
				if (motionTrophies == null)
				{
					motionTrophies = gridsOfItems3D[i, j].gameObject.AddComponent<MotionForMenuElements>();
					// Only components created here are registered, so an existing
					// MotionForMenuElements never gets the spin settings.
					elements.Add(motionTrophies);
				}
				else
				{
					Debug.LogWarning("allready a script on it");
				}

				// The same flat collection index as the model. For example, grid 1, item 3 with 5
				// per grid gives 8.
				itemGO.GetComponent<UITrophiesHelper>().Init(j + (i * elementsInEachRow), overlayItemGO.GetComponent<UITrophiesOverlayHelper>());
			}
		}
	}

	// Show screens.
	public override void Show()
	{
		base.Show();
		
		// These objects are parented outside this screen, so showing and hiding must toggle them
		// explicitly.
		NGUITools.SetActive(parent3D.gameObject, true);
		NGUITools.SetActive(overlayPanel.gameObject, true);
		
		StarCounter.instance.Show(StarCounter.Mode.StarCoins, true, false);

		UITrophiesHelper[] trophiesHelpers = GetComponentsInChildren<UITrophiesHelper>();
		
		foreach (UITrophiesHelper helper in trophiesHelpers)
		{
			helper.RefreshTrophies();
		}
	}

	// Hide screens.
	public override void Hide()
	{
		base.Hide();

		NGUITools.SetActive(parent3D.gameObject, false);
		NGUITools.SetActive(overlayPanel.gameObject, false);
	}

	// OnDestroy function.
	private void OnDestroy()
	{
		// parent3D hangs under cameraUI3D and the overlay under overlayAnchor, so neither is
		// destroyed along with this screen.
		if (parent3D != null)
			Destroy(parent3D.gameObject);
		if (overlayPanel != null)
			Destroy(overlayPanel.gameObject);
	}

	// Navigation.
	public void TrophyCollection(GameObject sender)
	{
		UIController.instance.PushBrowserTrophies(sender.GetComponent<UITrophiesHelper>().GetCollection());
	}

	// Navigation.
	public void BackClicked()
	{
		UIController.instance.PopScreen();
	}

	// Overriding Android back button behaviour.
	public override void HandleHardwareBackButtonPressed()
	{
		BackClicked();
	}

	// Initializes the grids.
	private void SetupGrid()
	{
		GameObject parent3DGO = new GameObject("Parent3D");
		parent3D = parent3DGO.transform;
		parent3D.parent = UIController.instance.cameraUI3D.transform;
		// The layer is not passed on to the models parented under this object later.
		parent3DGO.layer = Layers.MENU;

		GameObject go = NGUITools.AddChild(UIController.instance.overlayAnchor.gameObject);
		go.name = "OverlayPanel";
		overlayPanel = go.AddComponent<UIPanel>();

		overlayGridGO = new GameObject[grids.Length];
		overlayGrid = new UIGrid[grids.Length];

		for (int i = 0; i < grids.Length; i++)
		{
			overlayGridGO[i] = NGUITools.AddChild(go);
			overlayGridGO[i].name = i + " overlayGrid";
			overlayGrid[i] = overlayGridGO[i].AddComponent<UIGrid>();

			overlayGrid[i].arrangement = grids[i].arrangement;
			overlayGrid[i].cellWidth = grids[i].cellWidth;
			overlayGrid[i].cellHeight = grids[i].cellHeight;
			overlayGrid[i].maxPerLine = grids[i].maxPerLine;
			overlayGrid[i].sorted = grids[i].sorted;

			// The overlay grids mirror the main grids so overlay items land on the matching cells.
			overlayGridGO[i].transform.localPosition = grids[i].transform.localPosition;
		}

		// iPads have a different resolution.
		if (DeviceInfo.isIPad())
		{
			// This overrides the clip size on iPad. Init later sets only the clip x.
			mainPanel.clipRange = new Vector4(mainPanel.clipRange.x, mainPanel.clipRange.y, 512f, 384f);
		}

		// Sets the panels.
		syncFromPanel = mainPanel;
		syncToPanel = overlayPanel;
		syncFromTransform = syncFromPanel.cachedTransform;
		syncToTransform = syncToPanel.cachedTransform;
		
		gridsOfItems = new Transform[grids.Length, elementsInEachRow];
		gridsOfItems3D = new Transform[grids.Length, elementsInEachRow];
	}

	// Moves the trophies.
	private void LateUpdate()
	{
		if (syncFromTransform == null)
		{
			Debug.LogWarning("syncFromTransform == null");
			return;
		}

		syncToTransform.position = syncFromTransform.position;

		// Sets the visible 3d trophies.
		if (hasSetIndividual3DItemsPosition == false && !grids[0].repositionNow)
		{
			hasSetIndividual3DItemsPosition = true;

			for (int i = 0; i < grids.Length; i++)
			{
				for (int j = 0; j < elementsInEachRow; j++)
				{
					Vector3 pointInScreenSpace = UIController.instance.cameraUIMain.WorldToScreenPoint(gridsOfItems[i, j].position);
					pointInScreenSpace.z = UIController.instance.cameraUI3D.WorldToScreenPoint(gridsOfItems3D[i, j].position).z;
					Vector3 pointInWorldSpace = UIController.instance.cameraUI3D.ScreenToWorldPoint(pointInScreenSpace);
					
					if (DeviceInfo.isIPad())
					{
						// The lift is the model's scaled height offset plus 0.13. On iPad the
						// whole lift is scaled to 5/6. For example, a scale of 0.5 and an offset
						// of 0.2 give (0.1 + 0.13) * 5/6 ≈ 0.19.
						gridsOfItems3D[i, j].position = pointInWorldSpace + (gridsOfItems3D[i, j].localScale.y * TrophyData.GetTrophyYOffSet(TrophyData.GetCollectionRepresentative(j + (i * elementsInEachRow))) + YOFFSET3DELEMENTS) * Vector3.up * Globals.MODELDOWNSCALEFORIPAD;
					}
					else
					{
						gridsOfItems3D[i, j].position = pointInWorldSpace + (gridsOfItems3D[i, j].localScale.y * TrophyData.GetTrophyYOffSet(TrophyData.GetCollectionRepresentative(j + (i * elementsInEachRow))) + YOFFSET3DELEMENTS) * Vector3.up;
					}
				}
			}
			
			// Sets so the trophies spin.
			foreach (MotionForMenuElements motionForTrophies in elements)
			{
				motionForTrophies.amountPositionX = 0.01f;
				// Trophies spin continuously about their own forward axis.
				motionForTrophies.ongoingSpinnSpeed = Globals.TROPHYMENUROTATIONSPEED;
				motionForTrophies.ongoingSpinnAxis = motionForTrophies.transform.forward;
			}
		}

		// Makes sure the UI sprites are on top.
		Vector3 screenSpace = UIController.instance.cameraUIMain.WorldToScreenPoint(mainPanel.transform.position);
		// parent3D keeps its depth and tracks the main panel's screen position, so the models
		// scroll with it.
		screenSpace.z = UIController.instance.cameraUI3D.WorldToScreenPoint(parent3D.position).z;
		Vector3 worldSpace = UIController.instance.cameraUI3D.ScreenToWorldPoint(screenSpace);
		parent3D.transform.position = worldSpace;
	}
}

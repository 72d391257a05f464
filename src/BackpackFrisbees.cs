using System.Collections.Generic;
using UnityEngine;

// This script controls the behaviour of the BackpackFrisbeesScreen.
public class BackPackFrisbees : UIScreen
{
	private const float SCALEFOR3DMODELS = 1.25f;
	private const float YOFFSET3DELEMENTS = 0.13f;
	
	[SerializeField]
	private UILabel title;

	// Number of frisbees per grid.
	[System.NonSerialized] 
	public int elementsInEachRow;
	
	// Game objects that will be instantiated.
	public GameObject prefabItem;
	public GameObject prefabItemOverlay;
	
	// BackPackFrisbeeScreen's panel.
	public UIPanel mainPanel;
	
	// A grid containing the frisbees.
	public UIGrid[] grids = new UIGrid[0];

	// Variables used for setting the frisbees. 
	protected Transform[,] gridsOfItems;
	protected Transform parent3D;
	protected Transform[,] gridsOfItems3D;
	
	// True if the grid's frisbees have been placed correctly.
	protected bool hasSetIndividual3DItemsPosition;

	// Variables used for setting the frisbees. 
	protected UIPanel overlayPanel;
	protected UIPanel syncFromPanel;
	protected UIPanel syncToPanel;
	protected Transform syncFromTransform;
	protected Transform syncToTransform;
	protected bool inited;

	// Grid show text of frisbees.
	protected GameObject[] overlayGridGO;
	protected UIGrid[] overlayGrid;

	// The last frisbee to spin.
	private int lastSpinn = -1;
	
	// A list of all frisbee's MotionForMenuElements.
	private List<MotionForMenuElements> elements = new List<MotionForMenuElements>();

	// Setup screens.
	public override void Init()
	{
		base.Init();

		title.text = Strings.Get(StringID.BACKPACK_TAB_FRISBEES);

		// Calculate how many frisbees per grid.
		elementsInEachRow = FrisbeeData.collectionCount / grids.Length;
		
		// Must run before CreateItems, which writes into gridsOfItems, gridsOfItems3D and
		// overlayGrid, all allocated here with elementsInEachRow as their width.
		SetupGrid();

		// No need to check if we are initialized because it can only happen once.
		inited = true;
		
		CreateItems();

		for (int i = 0; i < grids.Length; i++)
		{
			grids[i].Reposition();
		}

		// Sets the panel's clip.
		mainPanel.cachedTransform.localPosition = new Vector3(-GetPanelClip(),
		                                                      mainPanel.cachedTransform.localPosition.y,
		                                                      mainPanel.cachedTransform.localPosition.z);

		// Sets the panel's clip.
		mainPanel.clipRange = new Vector4(GetPanelClip(),
		                                  mainPanel.clipRange.y,
		                                  mainPanel.clipRange.z,
		                                  mainPanel.clipRange.w);

		// Sets the back button.
		BackButtonLoader backButtonLoader = gameObject.GetComponent<BackButtonLoader>();

		if (backButtonLoader == null)
		{
			backButtonLoader = gameObject.AddComponent<BackButtonLoader>();
		}

		backButtonLoader.LoadBackButton(gameObject);
	}

	// Returns the panel's clip.
	private float GetPanelClip()
	{
		// Half the span from the first to the last cell centre. For example, a cellWidth of 200
		// with 5 items per grid gives 200 * 4 * 0.5 = 400. Only grids[0] is measured, so every
		// grid is assumed to share its cell width.
		return grids[0].cellWidth * (elementsInEachRow - 1) * 0.5f;
	}

	// Property used for deciding which frisbees to spin.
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
				// A repeated value moves on to the next element and wraps, so the same index never
				// comes up twice in a row. With no elements, the modulo throws
				// DivideByZeroException.
				lastSpinn = (value + 1) % elements.Count;
			}
			else
			{
				lastSpinn = value;
			}
		}
	}

	// Sets up the frisbees.
	private void CreateItems()
	{
		for (int i = 0; i < grids.Length; i++)
		{
			for (int j = 0; j < elementsInEachRow; j++)
			{
				// Sets UI frisbee as child to their grids.
				GameObject itemGO = NGUITools.AddChild(grids[i].gameObject, prefabItem);
				gridsOfItems[i, j] = itemGO.transform;
				itemGO.name = j.ToString();

				// Sets the 3D frisbees.
				GameObject model = FrisbeeData.CreateFrisbeeForMenu(FrisbeeData.GetCollectionRepresentative(j + (i * elementsInEachRow)));
				// The tilt and the 180 degree yaw are added onto the model's existing rotation
				// rather than replacing it.
				model.transform.localEulerAngles += Vector3.right * FrisbeeData.GetFrisbeeMenuTilt(FrisbeeData.GetCollectionRepresentative(j + (i * elementsInEachRow))) + Vector3.up * 180;
				gridsOfItems3D[i, j] = model.transform;
				gridsOfItems3D[i, j].parent = parent3D;
				// z = 1 places the model one unit in front of cameraUI3D. LateUpdate later reads
				// this z as the depth when it projects the grid cell.
				gridsOfItems3D[i, j].localPosition = new Vector3(0, 0, Globals.OBJECT3D_Z_MENU);
				gridsOfItems3D[i, j].localScale *= SCALEFOR3DMODELS;

				// Sets up the frisbees in overlay.
				GameObject overlayItemGO = NGUITools.AddChild(overlayGrid[i].gameObject, prefabItemOverlay);
				
				// Sets the frisbees to spin.
				MotionForMenuElements motionFrisbees = gridsOfItems3D[i, j].GetComponent<MotionForMenuElements>();
				
				if (motionFrisbees == null)
				{
					motionFrisbees = gridsOfItems3D[i, j].gameObject.AddComponent<MotionForMenuElements>();
					// Only newly added components go into elements, so a model whose prefab
					// already carries MotionForMenuElements never gets the spin settings from
					// LateUpdate.
					elements.Add(motionFrisbees);
				}
				else
				{
					Debug.LogWarning("allready a script on it");
				}

				// The flat index j + i * elementsInEachRow is the same collection index used for
				// the model. For example, grid 1, item 2 with 5 per grid gives 7.
				itemGO.GetComponent<UIFrisbeesHelper>().Init(j + (i * elementsInEachRow), overlayItemGO.GetComponent<UIFrisbeesOverlayHelper>());
			}
		}
	}

	// Show screens.
	public override void Show()
	{
		base.Show();
		
		// parent3D and overlayPanel live under other parents, not under this screen, so they have
		// to be toggled here along with it.
		NGUITools.SetActive(parent3D.gameObject, true);
		NGUITools.SetActive(overlayPanel.gameObject, true);
		
		StarCounter.instance.Show(StarCounter.Mode.StarCoins, true, false);

		// Sets all UI frisbees.
		UIFrisbeesHelper[] frisbeesHelpers = GetComponentsInChildren<UIFrisbeesHelper>();
		
		foreach (UIFrisbeesHelper helper in frisbeesHelpers)
		{
			helper.RefreshFrisbees();
		}
	}

	// Hide screens.
	public override void Hide()
	{
		base.Hide();

		NGUITools.SetActive(parent3D.gameObject, false);
		NGUITools.SetActive(overlayPanel.gameObject, false);
	}

	// Destroy function.
	private void OnDestroy()
	{
		// Both objects sit outside this screen's hierarchy, so they are not destroyed with it
		// unless destroyed explicitly.
		if (parent3D != null)
			Destroy(parent3D.gameObject);
		if (overlayPanel != null)
			Destroy(overlayPanel.gameObject);
	}

	// Navigation.
	public void FrisbeeCollection(GameObject sender)
	{
		UIController.instance.PushBuyFrisbees(sender.GetComponent<UIFrisbeesHelper>().GetIndex());
	}

	// Back button callback.
	public void BackClicked()
	{
		UIController.instance.PopScreen();
	}

	// Overrides default behaviour of Android's back button.
	public override void HandleHardwareBackButtonPressed()
	{
		BackClicked();
	}

	// Sets up the grid items.
	private void SetupGrid()
	{
		// Sets up the grids.
		GameObject parent3DGO = new GameObject("Parent3D");
		parent3D = parent3DGO.transform;
		parent3D.parent = UIController.instance.cameraUI3D.transform;
		// The 3D parent is put on the layer cameraUI3D renders. Children
		// created later do not inherit this layer.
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

			// The overlay grids copy the layout and position of the main grids, so each overlay
			// item lines up with its cell once both are repositioned.
			overlayGridGO[i].transform.localPosition = grids[i].transform.localPosition;
		}

		// All ipad have different screen size.
		if (DeviceInfo.isIPad())
		{
			// This overrides the clip size set in the scene. It runs before Init sets the clip x,
			// which then keeps this size.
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

	// LateUpdate function.
	private void LateUpdate()
	{
		if (syncFromTransform == null)
		{
			Debug.LogWarning("syncFromTransform == null");
			return;
		}

		syncToTransform.position = syncFromTransform.position;

		// Sets the correct position of the frisbees.
		if (hasSetIndividual3DItemsPosition == false && !grids[0].repositionNow)
		{
			hasSetIndividual3DItemsPosition = true;

			for (int i = 0; i < grids.Length; i++)
			{
				for (int j = 0; j < elementsInEachRow; j++)
				{
					// This maps the UI cell's screen point into cameraUI3D space at the model's
					// own depth, so the 3D model is drawn over the 2D cell.
					Vector3 pointInScreenSpace = UIController.instance.cameraUIMain.WorldToScreenPoint(gridsOfItems[i, j].position);
					pointInScreenSpace.z = UIController.instance.cameraUI3D.WorldToScreenPoint(gridsOfItems3D[i, j].position).z;
					Vector3 pointInWorldSpace = UIController.instance.cameraUI3D.ScreenToWorldPoint(pointInScreenSpace);
					
					// iPad have a different screen aspect ratio.
					if (DeviceInfo.isIPad())
					{
						// The vertical offset is scaled to 5/6 on iPad, 0.13 * 5/6 ≈ 0.108, to
						// fit the different aspect ratio.
						gridsOfItems3D[i, j].position = pointInWorldSpace + YOFFSET3DELEMENTS * Vector3.up * Globals.MODELDOWNSCALEFORIPAD;
					}
					else
					{
						gridsOfItems3D[i, j].position = pointInWorldSpace + YOFFSET3DELEMENTS * Vector3.up;
					}
				}
			}
			
			// Sets the spin.
			foreach (MotionForMenuElements motionForFrisbees in elements)
			{
				motionForFrisbees.amountPositionX = 0.01f;
				// Frisbees get no continuous spin (speed 0). Their axis is each model's local up,
				// taken after the tilt has been applied.
				motionForFrisbees.ongoingSpinnSpeed = Globals.FRISBEEMENUROTATIONSPEED;
				motionForFrisbees.ongoingSpinnAxis = motionForFrisbees.transform.up;
			}
		}

		// Keep 3D frisbees on top and moves with panels.
		Vector3 screenSpace = UIController.instance.cameraUIMain.WorldToScreenPoint(mainPanel.transform.position);
		// parent3D keeps its depth and follows the main panel's screen position, so the models
		// scroll with the panel.
		screenSpace.z = UIController.instance.cameraUI3D.WorldToScreenPoint(parent3D.position).z;
		Vector3 worldSpace = UIController.instance.cameraUI3D.ScreenToWorldPoint(screenSpace);
		parent3D.transform.position = worldSpace;
	}
}

/*
 * Scrollable NGUI grid of COUNT items. Each item is paired with a 3D model drawn by the 3D UI
 * camera and with an item in a second overlay grid. Init builds the 3D holder, an overlay panel
 * and grid that copy the main panel's clipping and layout, a UISyncPanels link from main to
 * overlay, and all three sets of items. Show limits the 3D camera to the clip area and Hide
 * restores it to full screen. LateUpdate places each model over its grid cell once and then moves
 * the holder with the panel every frame.
 */
using UnityEngine;

public class Test3DScreen : UIScreen 
{
	private const int COUNT = 40;

	#region INSPECTOR FIELDS
	public GameObject prefabItem;
	public GameObject[] prefabItem3D = new GameObject[0];
	public GameObject prefabItemOverlay;
	public UIPanel mainPanel;
	public UIDraggablePanel mainDragPanel;
	public UIGrid mainGrid;
	#endregion // INSPECTOR FIELDS

	#region MEMBERS
	private Transform[] items;

	private Transform parent3D;
	private Transform[] items3D;
	private bool hasSetIndividual3DItemsPosition = false;

	private UIPanel overlayPanel;
	#endregion // MEMBERS

	#region UIScreen IMPLEMENTATION

	public override void Init()
	{
		base.Init();

		GameObject parent = new GameObject("Parent3D");
		parent3D = parent.transform;
		parent3D.parent = UIController.instance.cameraUI3D.transform;

		GameObject overlayObject = NGUITools.AddChild(UIController.instance.overlayAnchor.gameObject);
		overlayObject.name = "OverlayPanel";
		overlayPanel = overlayObject.AddComponent<UIPanel>();
		overlayPanel.clipping = mainPanel.clipping;
		
		UIGrid overlayGrid = overlayObject.AddComponent<UIGrid>();
		overlayGrid.arrangement = mainGrid.arrangement;
		overlayGrid.cellWidth = mainGrid.cellWidth;
		overlayGrid.cellHeight = mainGrid.cellHeight;
		overlayGrid.maxPerLine = mainGrid.maxPerLine;
		overlayGrid.sorted = mainGrid.sorted;

		UISyncPanels syncPanels = mainPanel.gameObject.AddComponent<UISyncPanels>();
		syncPanels.fromPanel = mainPanel;
		syncPanels.toPanel = overlayPanel;

		items = new Transform[COUNT];
		items3D = new Transform[COUNT];
		
		for (int i = 0; i < COUNT; i++)
		{
			items[i] = NGUITools.AddChild(mainGrid.gameObject, prefabItem).transform;

			// Models cycle through the prefab list, so with three prefabs item 4 uses prefab 1. An
			// empty list makes the modulo throw DivideByZeroException.
			GameObject item3D  = (GameObject)Instantiate(prefabItem3D[i % prefabItem3D.Length]);
			item3D.layer = Layers.MENU;
			items3D[i] = item3D.transform;
			items3D[i].parent = parent3D;
			items3D[i].localPosition = new Vector3(0, 0, Globals.OBJECT3D_Z_MENU);
			items3D[i].localEulerAngles = new Vector3(220, 0, 0);
			items3D[i].localScale = new Vector3(1.5f, 1.5f, 1.5f);

			NGUITools.AddChild(overlayGrid.gameObject, prefabItemOverlay);
		}
	}


	public override void Show()
	{
		base.Show();
		
		parent3D.gameObject.SetActiveRecursively(true);
		overlayPanel.gameObject.SetActiveRecursively(true);
		// NGUI's clipRange z and w are the clip width and height, so the rect is centred. A 1024
		// by 768 screen with an 800 by 600 clip gives a rect at (112, 84) of size 800 by 600.
		UIController.instance.cameraUI3D.pixelRect = new Rect(
			 (Screen.width - mainPanel.clipRange.z)/2,
			 (Screen.height - mainPanel.clipRange.w)/2,
			 mainPanel.clipRange.z,
			 mainPanel.clipRange.w
		);
	}

	public override void Hide()
	{
		base.Hide();
		
		parent3D.gameObject.SetActiveRecursively(false);
		overlayPanel.gameObject.SetActiveRecursively(false);
		// rect is in normalized viewport units, unlike pixelRect in Show, so (0, 0, 1, 1) is the
		// whole screen.
		UIController.instance.cameraUI3D.rect = new Rect(0, 0, 1, 1);
	}

	#endregion // UIScreen IMPLEMENTATION
	
	#region POSITION 3D OBJECTS
	private void LateUpdate()
	{
		// Position the 3D items in world space with X and Y from their corresponding grid
		// items. We need to wait with it and make sure the items have been repositioned.
		if(hasSetIndividual3DItemsPosition == false && mainGrid.repositionNow == false)
		{
			// Set first so the placement runs only once; afterwards the models follow the panel
			// through their parent.
			hasSetIndividual3DItemsPosition = true;
			for(int i = 0; i < COUNT; i++)
			{
				// The screen position comes from the main UI camera, and only the depth is taken
				// from the model's current distance to the 3D camera, so unprojecting keeps that
				// depth.
				Vector3 originalItemScreenPosition = UIController.instance.cameraUIMain.WorldToScreenPoint(items[i].position);
				originalItemScreenPosition.z = UIController.instance.cameraUI3D.WorldToScreenPoint(items3D[i].position).z;
				Vector3 newItemWordPosition = UIController.instance.cameraUI3D.ScreenToWorldPoint(originalItemScreenPosition);
				items3D[i].position = newItemWordPosition;
			}
		}
		
		// Place the parent gameObject for the 3D items so that its coordinate system has the
		// same position and orientation as the NGUI panel.
		Vector3 originalPanelScreenPosition = UIController.instance.cameraUIMain.WorldToScreenPoint(mainPanel.transform.position);
		originalPanelScreenPosition.z = UIController.instance.cameraUI3D.WorldToScreenPoint(parent3D.position).z;
		Vector3 newPanelWordPosition = UIController.instance.cameraUI3D.ScreenToWorldPoint(originalPanelScreenPosition);
		parent3D.transform.position = newPanelWordPosition;
	}
	#endregion // POSITION 3D OBJECTS
}

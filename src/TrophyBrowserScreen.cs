/*
 * Shows the trophies of one collection as 3D models that sit over a scrolling NGUI grid, with a
 * matching overlay grid drawn above them. Init builds a Parent3D node under the 3D UI camera and
 * an overlay panel, then fills both grids and the models. Previous, Next and Setup change the
 * collection, and UpdateTrophies then swaps every model while keeping each one's spin phase. Every
 * LateUpdate, the overlay panel and Parent3D are moved to follow the main panel, and on the first
 * frame each model is placed over its grid cell.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrophyBrowserScreen : UIScreen
{
	private int _collection = 0;
	private int collection
	{
		set
		{
			// Wraps the value into 0..5, so -1 becomes 5 and 6 becomes 0. A value below -6 (for
			// example -7 gives -1 % 6 = -1) is clamped to 0.
			_collection = Mathf.Clamp(((value + 6) % 6), 0, 5); 
		}
		get
		{
			return _collection;
		}
	}
	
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
	
	public UIGrid[] grids = new UIGrid[0];
	
	public UILabel Title;
	
	[System.NonSerialized]
	public int elementsInEachRow; //to be changed on sub classes
	
	public GameObject prefabItem; //to be changed on sub classes
	public GameObject prefabItemOverlay; //to be changed on sub classes
	
	public UIPanel mainPanel;
	
	/// <summary>
	/// Both arrays are indexed [grid, column]: gridsOfItems holds the UI cells and gridsOfItems3D
	/// the 3D models placed over them.
	/// </summary>
	protected Transform[,] gridsOfItems;
	protected Transform parent3D;
	protected Transform[,] gridsOfItems3D;
	
	protected bool hasSetIndividual3DItemsPosition = false;
	
	protected UIPanel overlayPanel; //to be changed on sub classes
	protected UIPanel syncFromPanel; //to be changed on sub classes
	protected UIPanel syncToPanel; //to be changed on sub classes
	protected Transform syncFromTransform;
	protected Transform syncToTransform;
	
	protected bool inited = false;
	
	/// <summary>
	/// Slot index is column + grid*elementsInEachRow, so grids.Length times elementsInEachRow must
	/// stay within these 10 slots.
	/// </summary>
	GameObject[] browserTrophies = new GameObject[10];
	GameObject[] browserTrophyHelpers = new GameObject[10];
	protected GameObject[] overlayGridGO;
	protected UIGrid[] overlayGrid;
	
	
	/// <summary>
	/// Indexed by collection*10 + slot; each entry caches the first non-locked material a slot
	/// showed, so it can be restored after the locked material was used.
	/// </summary>
	private Material[] unlockMaterial;
	
	private float[] animationTime;
	
	int lastSpinn = -1;
	int random
	{
		// Setting the same value twice moves on to the next index modulo elements.Count, so the
		// result differs from the previous one.
		set
		{
			if(value == lastSpinn)
				lastSpinn = (value + 1) % elements.Count;

			else
				lastSpinn = value;
		}
		get
		{
			return lastSpinn;
		}
		
	}
	
	const float SCALEFOR3DMODELS = 0.33f;
	const float YOFFSET3DELEMENTS = 0f;
	
	/// <summary>
	/// Rebuilt by UpdateTrophies in slot order; LateUpdate and the animation-time copy both index
	/// it by slot.
	/// </summary>
	List<MotionForMenuElements> elements = new List<MotionForMenuElements>();
	/// <summary>
	/// Holds one world Y per grid row, taken once in LateUpdate from the row's first cell.
	/// </summary>
	List<float> overWritesForY = new List<float>();
	
	public override void Init ()
	{
		base.Init ();
		// Init order matters: elementsInEachRow sizes the arrays made in SetupGrid, and
		// CreateItems needs those arrays, parent3D and overlayGrid to exist.
		unlockMaterial = new Material[TrophyData.trophyCount];
		
		elementsInEachRow = 5; //to be changed on sub classes;
	
		canScroll = false;
		
		SetupGrid();
		inited = true;
		
		CreateItems();
		
		for(int i = 0; i < grids.Length; i++)
		{
			grids[i].repositionNow = true;
		}

		// Moves the panel left by half a row's span and moves the clip centre right by the same
		// amount, so the clip lines up with the middle of the row.
		mainPanel.cachedTransform.localPosition = new Vector3(-GetPanelClip(), mainPanel.cachedTransform.localPosition.y, mainPanel.cachedTransform.localPosition.z);
		mainPanel.clipRange = new Vector4(GetPanelClip(), mainPanel.clipRange.y, mainPanel.clipRange.z, mainPanel.clipRange.w);
		
		
		BackButtonLoader backButtonLoader = gameObject.GetComponent<BackButtonLoader>();
		if(backButtonLoader == null)
		{
			backButtonLoader = gameObject.AddComponent<BackButtonLoader>();
		}
		backButtonLoader.LoadBackButton(gameObject);
	}
	
	/// <summary>
	/// Half the distance from the first cell to the last; cellWidth 100 with 5 per row gives
	/// 100*4*0.5 = 200.
	/// </summary>
	float GetPanelClip()
	{
		return grids[0].cellWidth*(elementsInEachRow-1)*0.5f;	
	}
	
	public override void Show ()
	{
		base.Show ();
		
		StarCounter.instance.Show(StarCounter.Mode.StarCoins, true, false);
	}
	
	public override void Hide ()
	{
		base.Hide ();
		
		// Parent3D and the overlay live under UIController objects, not under this screen, so they
		// are switched off here and on again in Setup.
		NGUITools.SetActive(parent3D.gameObject, false);
		NGUITools.SetActive(overlayPanel.gameObject, false);
	}
	
	/// <summary>
	/// These objects are parented outside this screen, so destroying the screen would not remove
	/// them.
	/// </summary>
	void OnDestroy()
	{
		if(parent3D != null)
			Destroy(parent3D.gameObject);
		
		if(overlayPanel != null)
			Destroy(overlayPanel.gameObject);
	}
	
	/// <summary>
	/// The value goes through the wrapping setter, so an index out of 0..5 is wrapped or clamped
	/// before the title and models are loaded.
	/// </summary>
	public void Setup (int sendCollection)
	{
		collection = sendCollection;
		
		NGUITools.SetActive(parent3D.gameObject, true);
		NGUITools.SetActive(overlayPanel.gameObject, true);
		UpdateTitle();
		UpdateTrophies();
	}

	/// <summary>
	/// Fills each slot with a UI cell, a 3D trophy under Parent3D and an overlay item, and hands
	/// the overlay helper to the cell's UIBrowserTrophyHelper.
	/// </summary>
	void CreateItems ()
	{
		for(int component = 0; component < grids.Length; component++)
		{
			for(int columns = 0; columns < elementsInEachRow; columns++)
			{
				int trophyIndex = columns + component*elementsInEachRow;
				
				browserTrophyHelpers[trophyIndex] = NGUITools.AddChild(grids[component].gameObject, prefabItem);
				gridsOfItems[component, columns] = browserTrophyHelpers[trophyIndex].transform;
				browserTrophyHelpers[trophyIndex].name = "" + columns + "";
				
				GameObject gameObjectModel = TrophyData.CreateUITrophy(TrophyData.GetCollectionTrophy(_collection,trophyIndex));
				browserTrophies[trophyIndex] = gameObjectModel;
				
				gridsOfItems3D[component, columns] = gameObjectModel.transform;
				gridsOfItems3D[component, columns].parent = parent3D;
	
				//Set layer of each child as well, since we need to use shader compatible with only nondeformable objects
				Transform[] allChildTransforms = browserTrophies[trophyIndex].GetComponentsInChildren<Transform>();
				foreach(Transform trans in allChildTransforms)
				{
					// Layers.MENU is the layer the 3D UI camera shows. Every child is set to it, so
					// the whole model renders in that camera.
					trans.gameObject.layer = Layers.MENU;
				}

				gridsOfItems3D[component, columns].localPosition = new Vector3(0f, 0f, Globals.OBJECT3D_Z_MENU); //set closer to the camera than the other 3D elements
				
				// Only a newly added motion component goes into elements, so a model that already
				// had one leaves that list shorter than the slot count.
				MotionForMenuElements newMotion = gridsOfItems3D[component,columns].GetComponent<MotionForMenuElements>();
				if(newMotion == null)
				{
					newMotion = gridsOfItems3D[component,columns].gameObject.AddComponent<MotionForMenuElements>();
					elements.Add(newMotion);
				}
				else
				{
					Debug.LogWarning("allready a script on it");
				}
				
				GameObject gameObjectOverlay = NGUITools.AddChild(overlayGrid[component].gameObject, prefabItemOverlay);


				browserTrophyHelpers[trophyIndex].GetComponent<UIBrowserTrophyHelper>().Init(_collection, trophyIndex, gameObjectOverlay.GetComponent<UIBrowserTrophyOverlayHelper>());
			}
		}
	}
	
	/// <summary>
	/// Saves each model's aniTime before the models are replaced. OverwriteAnimationTime then
	/// writes the times back in the same order, so the spin continues, but only if elements is at
	/// least as long afterwards.
	/// </summary>
	void StoreAnimationTime()
	{
		animationTime = new float[elements.Count];
		
		for(int i = 0; i < elements.Count; i++)
		{
			animationTime[i] = elements[i].aniTime;
		}
	}
	
	void OverwriteAnimationTime()
	{
		for(int i = 0; i < animationTime.Length; i++)
		{
			elements[i].aniTime = animationTime[i];
		}
		
	}
	
	public void Previous()
	{
		StoreAnimationTime();	
		// Going below 0 wraps to the last collection, and Next wraps 5 back to 0.
		collection--;
		UpdateTitle();
		UpdateTrophies();
		OverwriteAnimationTime();
		
		mainPanel.Refresh();
	}
	
	public void Next()
	{
		StoreAnimationTime();
		collection++;
		UpdateTitle();
		UpdateTrophies();
		OverwriteAnimationTime();
		
		mainPanel.Refresh();

	}
	
	public void BackClicked()
	{
		UIController.instance.PopScreen();
	}
	
	public override void HandleHardwareBackButtonPressed ()
	{
		BackClicked();
	}
	
	void UpdateTitle()
	{
		Title.text = TrophyData.GetCollectionName(collection);
	}
	
	/// <summary>
	/// Replaces each slot's model with the current collection's trophy in the same spot. It then
	/// sets the locked or unlocked material, resets the motion settings and points gridsOfItems3D
	/// at the new transforms.
	/// </summary>
	void UpdateTrophies()
	{
		elements.Clear();
		
		for(int i = 0; i < 10; i++)
		{
			//if the trophy is already gone we just stop updating
			if(browserTrophies[i] == null)
			{
				// Returning here also skips the helper refresh and the gridsOfItems3D reset below.
				return;
			}
			
			GameObject gameObjectModel = TrophyData.CreateUITrophy(TrophyData.GetCollectionTrophy(_collection,i));

			// The old model is turned to the fixed menu angle first, and the new one copies that
			// rotation.
			browserTrophies[i].transform.eulerAngles = Vector3.up*180 + Vector3.right*270;
			gameObjectModel.transform.rotation = browserTrophies[i].transform.rotation;
			
			gameObjectModel.transform.parent = browserTrophies[i].transform.parent;
			gameObjectModel.transform.position = browserTrophies[i].transform.position;
			gameObjectModel.layer = browserTrophies[i].layer;
			
			
			// The old model is destroyed after its transform values have been copied, so nothing
			// refers to it afterwards.
			Destroy(browserTrophies[i]);
			
			browserTrophies[i] = gameObjectModel;
			
			// Only fills an empty cache entry, so the first unlocked look seen for a slot is the
			// one kept.
			if(unlockMaterial[_collection*10+i] == null)
			{
				if(browserTrophies[i].renderer.material != Resources.Load("materials/locked_trophy") as Material)
				{
					unlockMaterial[_collection*10+i] = browserTrophies[i].renderer.material;
				}
			}
			
			if(PlayerData.instance.trophyStatus[TrophyData.GetCollectionTrophy(_collection,i)] == TrophyStatus.Locked)
			{
				Material tempMat = Resources.Load("materials/locked_trophy") as Material;
				if(tempMat == null)
				{
					Debug.LogError("on material found");	
				}
				
				gameObjectModel.renderer.material = tempMat;
			}
			else
			{
				// Restores the cached material; it stays null if the slot has never been seen
				// unlocked.
				if(gameObjectModel.renderer.material != unlockMaterial[_collection*10+i])
				{
					gameObjectModel.renderer.material = unlockMaterial[_collection*10+i];
				}
			}
			
			MotionForMenuElements motion = gameObjectModel.GetComponent<MotionForMenuElements>();
			if(motion == null)
			{
				motion = gameObjectModel.AddComponent<MotionForMenuElements>();
			}
			else
			{
				Debug.LogWarning("Already a script on frisbee", this);
			}
			
			elements.Add(motion);
			
			
			motion.ongoingSpinnAxis = motion.transform.forward;
			motion.ongoingSpinnSpeed = Globals.TROPHYMENUROTATIONSPEED;
			motion.amountPositionX = 0.01f;
			
			// Multiplies the model's own scale, so it is applied once to each newly created model.
			motion.transform.localScale *= SCALEFOR3DMODELS;
			
			// calculate how far from the ground the model should raise
			motion.offSetY = motion.transformCached.localScale.y*TrophyData.GetTrophyYOffSet(TrophyData.GetCollectionTrophy(_collection,i));

			// Only after LateUpdate has stored every row's Y; slot 7 with 5 per row reads row 1.
			if(overWritesForY.Count == grids.Length)
			{
				motion.overWriteY = overWritesForY[i/elementsInEachRow];
			}
			
		}
		
		for(int i = 0; i < browserTrophyHelpers.Length; i++)
		{
			if(browserTrophyHelpers[i] != null)
			browserTrophyHelpers[i].GetComponent<UIBrowserTrophyHelper>().RefreshTrophy(_collection, i);	
		}
		
		//reset positons
		for(int component = 0; component < grids.Length; component++)
		{
			for(int columns = 0; columns < elementsInEachRow; columns++)
			{
				// Points the placement array at the new models, since the old transforms were
				// destroyed.
				gridsOfItems3D[component,columns] = browserTrophies[columns + component*elementsInEachRow].transform;
				
				
			}
		}
	}
	
	/// <summary>
	/// Must run before CreateItems, which fills the arrays sized at the end of this method.
	/// </summary>
	void SetupGrid ()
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
			
			// Copies the grid's layout so each overlay item lands on the same spot as its
			// main-grid cell.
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
			mainPanel.clipRange = new Vector4(mainPanel.clipRange.x, mainPanel.clipRange.y, 512f, 384f);
		}
		
		
		syncFromPanel = mainPanel;
		syncToPanel = overlayPanel;
		syncFromTransform = syncFromPanel.cachedTransform;
		syncToTransform = syncToPanel.cachedTransform;
		// The array sizes depend on elementsInEachRow, so it must be set before this point.
		gridsOfItems = new Transform[grids.Length,elementsInEachRow];
		gridsOfItems3D = new Transform[grids.Length,elementsInEachRow];
	}
	
	/// <summary>
	/// Runs every frame: it keeps the overlay and Parent3D aligned with the main panel, and once it
	/// places each model over its cell.
	/// </summary>
	void LateUpdate()
	{	
		if(syncFromTransform == null)
		{
			Debug.LogWarning("syncFromTransform == null", this);
			return;
		}
		
		//Sync mainPanel and overlayPanel
		syncToTransform.position = syncFromTransform.position;
		
		
		// The placement happens only once; later movement comes from moving Parent3D.
		if(hasSetIndividual3DItemsPosition == false)
		{
			hasSetIndividual3DItemsPosition = true;
			
			float firstItemsXpos = 0.0f;
			
			for(int component = 0; component < grids.Length; component++)
			{
				for(int columns = 0; columns < elementsInEachRow; columns++)
				{
					//Sync each item
					int trophyIndex = component*elementsInEachRow + columns;
					
					//Grid item screenpos
					Vector3 screenPos = UIController.instance.cameraUIMain.WorldToScreenPoint(gridsOfItems[component,columns].position);
					 
					// Keeps the model's current depth from the 3D camera, so only its screen x and
					// y are matched to the cell.
					screenPos.z = UIController.instance.cameraUI3D.WorldToScreenPoint(gridsOfItems3D[component,columns].position).z;
					
					//Set 3DItem to equivalent screenpos as gridItem
					Vector3 worldPos = UIController.instance.cameraUI3D.ScreenToWorldPoint(screenPos);
					
					if(columns == 0)
					{
						// Shifts the row so its first model sits at world x 0; first -1.2 and
						// second -0.6 become 0 and 0.6.
						firstItemsXpos = worldPos.x*-1;
					}
					
					worldPos.x += firstItemsXpos;
					
					gridsOfItems3D[component,columns].position = worldPos + (gridsOfItems3D[component,columns].localScale.y*TrophyData.GetTrophyYOffSet(((TrophyID)(trophyIndex + 10*_collection))))*Vector3.up;
				}

		
				// Records each row's Y once, until there is one entry per grid, and applies it to
				// that row's motion components.
				if(overWritesForY.Count < grids.Length)
				{				
					Debug.Log("overwrite set to " + gridsOfItems[component,0].position.y);
					overWritesForY.Add(gridsOfItems[component,0].position.y);	
				
					for(int column = 0; column < elementsInEachRow; column++)
					{
						//Sync each item
						int trophyIndex = component*elementsInEachRow + column;
						elements[trophyIndex].overWriteY = overWritesForY[component];
					}
				}	
			}	
		}
		

		// Projects the panel's screen position at Parent3D's current depth, so the whole 3D set
		// moves with the panel.
		Vector3 mainPanelScreenPos = UIController.instance.cameraUIMain.WorldToScreenPoint(mainPanel.transform.position);
		
		mainPanelScreenPos.z = UIController.instance.cameraUI3D.WorldToScreenPoint(parent3D.position).z;
		
		Vector3 mainPanelWorldPos = UIController.instance.cameraUI3D.ScreenToWorldPoint(mainPanelScreenPos);

		parent3D.transform.position = mainPanelWorldPos;

		
	}
}

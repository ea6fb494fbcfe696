using System;
using UnityEngine;

[Serializable]
public class QuickselectScrollDrawer
{
	// Dynamic category ID
	[NonSerialized] public static int categoryID = 0;
	// Have any objects been spawned?
	[NonSerialized] public static bool anObjectsAlreadyBeenSpawned;
	// Case-by-case referencing
	[NonSerialized] public static GameObject lastSpawnedObject;
	// Array of all objects spawned
	[NonSerialized] public static GameObject[] spawnedObjects;
	
	public string tier1Tag = "xml";
	public int tier1ID;
	
	public string tier2Tag = "ui";
	public int tier2ID;
	
	public string tier3Tag = "quickselect";
	public int tier3ID;
	
	public string tier5Tag = "item";
	public int tier6ID;
	
	
	// Scroll bar position
	[NonSerialized] public static Vector2 uiQuickselectDrawerScrollView = Vector2.zero;
	// Max screen width in world
	[NonSerialized] public static Vector3 maxScreenCoordinates;
	// The initial world point at which to spawn
	[NonSerialized] public static Vector3 spawnWorldPoint;

	// The background white plate of the UI
	public GameObject uiQuickselectPlateBGObject;
	// The (x,y), width, and height of the background
	public Rect quickselectBGGOPI;
	// The prefab of the background for the UI
	public GameObject backgroundPlate;
	// The Doll's script
	public Doll doll;
	// The right wing of the UI
	public GameObject rightWing;
	// The left wing of the UI
	public GameObject leftWing;
	// The background of the quickselect Drawer canvas
	public GameObject quickselectBGGO;
	// The Gleam overtop the background plate of the UI
	public GameObject gleamyTopLayerObject;

	/// <summary>
	/// Needs a scene object named "Controller" that carries a Doll. It must run before
	/// HideUIObjects or ShowUIObjects, which use the objects made here.
	/// </summary>
	public virtual void InstantiateUIBGObjects ()
	{
		
		// Reference the Doll script
		doll = (Doll)GameObject.Find("Controller").GetComponent(typeof(Doll));
		
		// Initialize world variables
		maxScreenCoordinates = Utilities.GetMaxScreenCoordinates ();
		//Initialize current variables
		Vector3 bgWhiteScreenCenter = new Vector3();
		
		// The index of the "launchpad" item is reused below as the tier-5 index when reading its
		// prefab name.
		int currentTier5Count = XMLLoad.GetTier5ID(tier1Tag, tier1ID, tier2Tag, tier2ID, "art", 0, "bg", 0, tier5Tag, "launchpad");
		// Get's the center coordinates of the launchpad object
		bgWhiteScreenCenter = Utilities.GetObjectCenterFromUpperRight(maxScreenCoordinates, 2.4f, 1.7f);

		//Initialize white plate BG.
		backgroundPlate = (GameObject)Resources.Load(XMLLoad.GetTier6Value(tier1Tag, tier1ID, tier2Tag, tier2ID, "art", 0, "bg", 0, tier5Tag, currentTier5Count, "prefabname", 0) as string, typeof(GameObject));

		// The plate and the gleam come from the same prefab at the same centre. The gleam is then
		// raised 10 units and given its own texture.
		uiQuickselectPlateBGObject = UnityEngine.Object.Instantiate(backgroundPlate, 
		                                         bgWhiteScreenCenter, 
		                                         Quaternion.identity) as GameObject;
		
		uiQuickselectPlateBGObject.name = "Quickselect Launchpad";

		//Initialize Gleam overtop white plate BG.
		gleamyTopLayerObject = UnityEngine.Object.Instantiate(backgroundPlate, 
		                                              bgWhiteScreenCenter, 
		                                              Quaternion.identity) as GameObject;

		// Reading renderer.material below gives the gleam its own copy of the material, so
		// swapping its texture leaves the plate's texture unchanged.
		gleamyTopLayerObject.name = "Quickselect Launchpad Gleam";

		// Set layer above
		gleamyTopLayerObject.transform.position = new Vector3(
			gleamyTopLayerObject.transform.position.x, 
			gleamyTopLayerObject.transform.position.y + 10,
			gleamyTopLayerObject.transform.position.z
			);
		
		// Apply Gleam to the above layer
		gleamyTopLayerObject.renderer.material.mainTexture = (Texture)Resources.Load("03500_assets_ui_launchpadGleam", typeof(Texture));

	}
	
	public virtual void HideUIObjects ()
	{
		uiQuickselectPlateBGObject.SetActive(false);
		gleamyTopLayerObject.SetActive(false);

		// Try to hide last spawned object
		try {
			// If nothing has been spawned yet, lastSpawnedObject is null and the exception is
			// swallowed, so hiding still works.
			lastSpawnedObject.SetActive( false );
		} catch (Exception e) { } 
	}
	
	public virtual void ShowUIObjects ()
	{
		uiQuickselectPlateBGObject.SetActive(true);
		gleamyTopLayerObject.SetActive(true);

		try {
			lastSpawnedObject.SetActive( true );
		} catch (Exception e) { }
	}
	
	// Returns categoryID for processing.
	public virtual int CreateQuickselectCategoryButtons ()
	{
		// Initialize original dimensions
		float origWidth = 50;
		float origHeight = 50;
		// On a 720 px tall screen the list starts 134.64 px down.
		Vector2 buttonOrigin = new Vector2 ( 0, (Screen.height * 0.187f) );
		
		// Dynamically scale category buttons in a cascade drop down list
		int buttonWidth = Utilities.ScaleToHeight(origWidth);
		int buttonHeight = Utilities.ScaleToHeight(origHeight);
		// The step equals the button height, so buttons stack with no gap and the i-th one starts
		// at i * buttonHeight.
		int stepAmount = (int)(buttonHeight * 1f); //Cascades step 1:1,
		
		// Begin Button List Group (Includes five hardcoded magic numbers)
		GUI.BeginGroup (new Rect (buttonOrigin.x, buttonOrigin.y, buttonWidth, buttonHeight * 7.5f));
		
		int buttonY = 0;
		
		// Adds a button for each category in the XML:
		for(int i = 0; i < XMLLoad.GetTier4IDCount(tier1Tag, tier1ID, tier2Tag, tier2ID, tier3Tag, tier3ID, "category"); i++)
		{
			// The group is 7.5 button heights tall and clips what it holds. The first seven
			// buttons show fully, the eighth is cut in half, and any later ones are hidden.
			buttonY = i * stepAmount;
			if( GUI.Button(new Rect(0, buttonY, buttonWidth, buttonHeight),(Texture)Resources.Load((XMLLoad.GetTier6Value(tier1Tag, tier1ID, tier2Tag, tier2ID, tier3Tag, tier3ID, "category", i, "attributes", 0, "iconname", tier6ID) as string), typeof(Texture))) )
				categoryID = i;
		}
		
		// End Button List Group
		GUI.EndGroup();
		
		// Returns the last clicked category, or the earlier value when nothing was clicked during
		// this call.
		return categoryID;
	}
	
	public virtual void CreateQuickselectBG ()
	{
		
		// Scale the pixel inset to match the device.
		Vector4 temp = Utilities.GetGuiTextureCoordinatesOfScreen ();
		
		// A null or destroyed cached reference throws here, and the catch looks the object up by
		// tag and retries. If no object has that tag, the retry throws out of the method.
		try{//Try to scale background button.
			// scale texture
			quickselectBGGO.guiTexture.pixelInset = quickselectBGGOPI;
		}catch ( Exception e ){
			
			// If the background hasn't been found, look it up by its tag.
			quickselectBGGO = GameObject.FindGameObjectWithTag("ui_quickselect_background_gt");
			
			quickselectBGGO.guiTexture.pixelInset = quickselectBGGOPI;
		}
	}
	
	// Initializes Quickselect UI BG.
	public virtual void CreateQuickselectBG ( Color bgColor )
	{
		// Runs first so that quickselectBGGO is resolved before its colour is set.
		CreateQuickselectBG();
		quickselectBGGO.guiTexture.color = bgColor;
	}

}

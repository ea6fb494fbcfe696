/*
 * Collects the game's helper routines: string and path parsing, mapping a 1280×720 design layout
 * onto the real screen, spawning prefabs and reading colours, UV tiles and positions from the XML
 * data through XMLLoad, audio playback, immediate-mode GUI pop-ups, and screen capture. Audio
 * helpers share state through scene object names, reusing an instance named prefab + "(Clone)" or
 * creating one. The pop-up methods must run inside OnGUI. They compute their layout into fields,
 * stash the text in u_ fields, and hand a callback to GUI.Window. That callback reads those fields
 * and reports clicks through the static u_popUpVisible and u_popUpValue.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Utilities
{
	/// <summary>
	/// fileInfo must be enumerable or the cast throws InvalidCastException. Each item is matched
	/// through its ToString(), and an empty stringPattern matches every item because IndexOf("")
	/// returns 0.
	/// </summary>
	public virtual int GetResourcesCount(object fileInfo, string stringPattern)
	{

	string filePath;
	int returnCount = 0;
	
	foreach(object filePathStuff in (System.Collections.IEnumerable)fileInfo)
	{
	filePath = filePathStuff.ToString();
	if(filePath.IndexOf(stringPattern) != -1 ){returnCount++;}
	}
	return returnCount;
	}
	
	/// <summary>
	/// Shared by every instance. The pop-up callbacks set it to false when any pop-up button is
	/// clicked.
	/// </summary>
	public static bool u_popUpVisible = true; 
	/// <summary>
	/// Uses String.IndexOf(string), which is culture-sensitive. An empty pattern always yields
	/// true.
	/// </summary>
	public virtual bool Contains(string string2Check, string pattern2LookFor)
	{
		return string2Check.IndexOf(pattern2LookFor) != -1;
	}
	
	/// <summary>
	/// Returns only the first space-separated word of SystemInfo.operatingSystem. For example, a
	/// string that starts "Windows " gives "Windows", which is the value ParseOperatingSystemPath
	/// tests for.
	/// </summary>
	public static string DetermineOperatingSystem()
	{
		string operatingSystemName = SystemInfo.operatingSystem;

		string[] oSIDString = operatingSystemName.Split(' ');
		string oSID = oSIDString[0];
		
		return oSID;
	}
	
	public static string oSID;
	
	/// <summary>
	/// Only the exact value "Windows" selects the backslash separator; any other oSID splits on
	/// '/'. For example, "C:\\art\\hat.png" with "Windows" gives "hat.png". A Windows path written
	/// with forward slashes comes back whole.
	/// </summary>
	public virtual string ParseOperatingSystemPath(string oSID, string stringToBeEdited)
	{
		string fileName = null;
		if(oSID  ==  "Windows")
		{
			fileName = GetFileNameFromPath("\\", stringToBeEdited);
			return fileName;
		}
		else
		{
			fileName = GetFileNameFromPath("/", stringToBeEdited);
			return fileName;
		}
		
	}
	
	/// <summary>
	/// Only the first character of delimiter is used. The last segment is returned, so a path
	/// ending in the delimiter yields "", and a path without it is returned unchanged.
	/// </summary>
	public virtual string GetFileNameFromPath(string delimiter, string stringToBeEdited)
	{
		string[] fileNameArray = stringToBeEdited.Split(delimiter[0]);
		// Logs on every call, including from ParseOperatingSystemPath.
		Debug.Log("test" + fileNameArray.GetType());
		string fileName = fileNameArray[fileNameArray.Length -1];
		return fileName;
	}
	
	/// <summary>
	/// Removes only the text after the last dot. "a.b.png" gives "a.b", a name with no dot is
	/// returned as is, and ".png" splits to ["", "png"] and gives "".
	/// </summary>
	public virtual string StripExtension(string fileNameWithExtension)
	{
		string[] fileNameArray = fileNameWithExtension.Split('.');
		string fileName = fileNameArray.Length > 1 ? string.Join(".", fileNameArray, 0, fileNameArray.Length - 1) : fileNameArray[0];
		
		return fileName;
	}
	
	/// <summary>
	/// Maps an x value from the 1280-wide design onto the current width without rounding. On a
	/// 1920-wide screen the factor is 1.5, so 100 becomes 150.
	/// </summary>
	public virtual float OffsetCoordinateByScaledWidth(float coordinate)
	{
	float designWidth = 1280f;
		float screenOffset = (float)Screen.width / designWidth * coordinate;
	return screenOffset;
	}
	
	/// <summary>
	/// Height counterpart of the width mapping, against a 720 design height. On a 480-high screen,
	/// 360 becomes 240.
	/// </summary>
	public static float OffsetCoordinateByScaledHeight(float coordinate)
	{
	float designHeight = 720f;
	float screenOffset = (float)Screen.height / designHeight * coordinate;
	return screenOffset;
	}
	
	/// <summary>
	/// Same mapping as OffsetCoordinateByScaledWidth, but floored to a whole pixel. At width 1024
	/// the factor is 0.8, so 101 gives 80.8, which floors to 80.
	/// </summary>
	public virtual int ScaleToWidth(float coordinate)
	{
	 
	 float designWidth = 1280f;
	 int  scaledCoordinate = Mathf.FloorToInt((float)Screen.width / designWidth * coordinate);
	return scaledCoordinate;
	}
	
	/// <summary>
	/// Floors like ScaleToWidth. At height 480, 100 gives 66.67, which floors to 66.
	/// </summary>
	public static int ScaleToHeight(float coordinate)
	{
	 float designHeight = 720f;
	 int  scaledCoordinate = Mathf.FloorToInt((float)Screen.height / designHeight * coordinate);
	return scaledCoordinate;
	}
	
	/// <summary>
	/// Scales down only. When the screen is at most designHeight tall, the value shrinks
	/// proportionally: 512 at height 480 with designHeight 720 gives 341.33. On taller screens the
	/// value is returned unchanged, so pop-ups never grow beyond their design size.
	/// </summary>
	public static float ScaleToHeightCapped(float coordinate, float designHeight)
	{
	 float scaledCoordinate;
 
	 if(Screen.height<=designHeight)
	 {
	 	scaledCoordinate = (float)Screen.height / designHeight * coordinate;
	 }
	 else
	 {
	 	scaledCoordinate = coordinate;
	 }
	return scaledCoordinate;
	}
	
	
	
	
	
	/// <summary>
	/// Converts an x position from the 1280×720 design into screen pixels while keeping the
	/// design's aspect ratio. The value is scaled by screenHeight/720, then shifted by half the
	/// difference between the scaled design width and the real width. That keeps the design centred
	/// with letterbox-style margins.
	/// </summary>
	public virtual float LockedCoordinate(float coordinate)
	{
	float offset;
	int screenWidth = Screen.width;
	 int screenHeight = Screen.height;
	  Debug.Log("coordinate to convert is " + coordinate);
	 Debug.Log("screenWidth is " + screenWidth);
	 float designWidth = 1280f;
	 float designHeight = 720f;
	 float convertedCoordinate;
	 // Both operands become float, so this is a real division. For example, 576/720 = 0.8.
	 float scaleFactor = screenHeight / designHeight;
	 Debug.Log("scaleFactor is " + scaleFactor);
	 // Rounded to whole pixels. At height 576, 1280 × 0.8 = 1024.
	 float scaledDesignWidth = Mathf.RoundToInt(designWidth * scaleFactor);
	 Debug.Log("scaledDesignWidth is " + scaledDesignWidth);
	 // At exactly 720 high the factor is 1, so the coordinate is only shifted. On a 960×720 screen
	 // the offset is (1280−960)/2 = 160, and the design centre 640 lands at 480, the screen
	 // centre.
	 if (designHeight == screenHeight)
	 {
	 	if(designWidth>screenWidth)
	 	{
	 		
	 		offset = (designWidth - screenWidth) / 2;
	 		convertedCoordinate = coordinate - offset;
		 }
		 else
		 {
		 	offset = (screenWidth - designWidth) / 2;
	 		convertedCoordinate = coordinate + offset;
		 }
	 }
	 else if(designHeight>screenHeight)
	 {
	 	if(scaledDesignWidth>screenWidth)
	 	{
	 		offset = (scaledDesignWidth - screenWidth) / 2;
	 		convertedCoordinate = coordinate * scaleFactor - offset;
		 }
		 else
		 {
		 	offset = (screenWidth - scaledDesignWidth) / 2;
	 		convertedCoordinate = coordinate * scaleFactor + offset;
		 }
	 }
	 else if(scaledDesignWidth>screenWidth)
	 {
	 	offset = (scaledDesignWidth - screenWidth) / 2;
	 		convertedCoordinate = coordinate * scaleFactor - offset;
	 }
	 else
	 {
	 	offset = (screenWidth - scaledDesignWidth) / 2;
	 		convertedCoordinate = coordinate * scaleFactor + offset;
	 }
	return convertedCoordinate;
	}
	
	/// <summary>
	/// Returns the screen half-extents with signs as (half height, −half height, half width, −half
	/// width). On 1280×720 this is (360, −360, 640, −640).
	/// </summary>
	public static Vector4 GetGuiTextureCoordinatesOfScreen()
	{
	
	Vector4 vect4 = new Vector4();
	
	
	
	vect4.x = Screen.height * .5f;
	vect4.y = (Screen.height * .5f)*(-1);
	vect4.z = Screen.width * .5f;
	vect4.w = (Screen.width * .5f)*-1;
	
	
	
	return vect4;
	
	}
	
	/// <summary>
	/// Maps a design-space point to the real screen, then into the world. The z component passes
	/// through both steps unchanged and serves as the distance from the camera.
	/// </summary>
	public virtual Vector3 ConvertGUIPointToWorldPoint(Vector3 coordinateToConvert)
	{
		Vector3 scaledCoordinates = ScaleScreenCoordinates(coordinateToConvert);
		Vector3 worldPoint = ConvertGUICoordinatestoWorldSpace(scaledCoordinates);
		return worldPoint;
	}
	
	public virtual Vector3 ScaleScreenCoordinates(Vector3 coordinateToScale)
	{
	// x goes through the width mapping and y through the height mapping, and neither is rounded.
	Vector3 scaledCoordinates = new Vector3(OffsetCoordinateByScaledWidth(coordinateToScale.x), OffsetCoordinateByScaledHeight(coordinateToScale.y), coordinateToScale.z);
	return scaledCoordinates;
	}
	
	/// <summary>
	/// Projects the top-right screen pixel into the world at 15 units in front of the main camera.
	/// </summary>
	public static Vector3 GetMaxScreenCoordinates()
	{
	
	 
	Vector3 maxScreenCoordinates = new Vector3(Screen.width, Screen.height, 15);
	Debug.Log("maxScreenCoordinates");
	Debug.Log(maxScreenCoordinates);
	Vector3 worldPoints = ConvertGUICoordinatestoWorldSpace(maxScreenCoordinates);
	return worldPoints;
	
	}
	
	/// <summary>
	/// Uses Camera.main, the first enabled camera tagged MainCamera. z must be the distance in
	/// front of the camera, or the result collapses to the camera position.
	/// </summary>
	public static Vector3 ConvertGUICoordinatestoWorldSpace(Vector3 coordinateToConvert)
	{
	Vector3 convertedCoordinate = Camera.main.ScreenToWorldPoint(coordinateToConvert);
	return convertedCoordinate;
	}
	
	/// <summary>
	/// Moves half the width back along x and half the height back along z; y is untouched. The
	/// object's height is therefore measured along the world z axis.
	/// </summary>
	public static Vector3 GetObjectCenterFromUpperRight(Vector3 coordinate, float objectWidth, float objectHeight)
	{
	
	Vector3 centeredPoint = new Vector3(coordinate.x - (objectWidth * .5f), coordinate.y, coordinate.z - (objectHeight * .5f));
	return centeredPoint;
	}
	
	/// <summary>
	/// x and z offsets are subtracted and the y offset is added. For example, (5,0,5) with offsets
	/// (1,2,1) gives (4,2,4).
	/// </summary>
	public static Vector3 GetSpawnPoint(Vector3 coordinate, float offsetX, float offsetY, float offsetZ)
	{
	
	Vector3 spawnPoint = new Vector3(coordinate.x - offsetX, coordinate.y + offsetY, coordinate.z - offsetZ);
	return spawnPoint;
	}
	/// <summary>
	/// Created lazily on the first static CreateSpawnedObject call, and pruned by
	/// DestroyLastSpawnedObject. The instance overload that takes a hashtable does not add to it.
	/// </summary>
	static public UnityScript.Lang.Array spawnedObjects;
	
	
	/// <summary>
	/// Looks up the "prefabname" value under the five tag/ID pairs and loads that path from
	/// Resources. It instantiates the result unrotated at spawnWorldPoint and records it in
	/// spawnedObjects. The `as string` cast gives null if the XML value is not a string.
	/// </summary>
	public static GameObject CreateSpawnedObject(string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag, int tier4ID, string tier5Tag, int tier5ID, Vector3 spawnWorldPoint)
	{
	
	GameObject spawnedItem = (GameObject)GameObject.Instantiate(Resources.Load((XMLLoad.GetTier6Value(tier1Tag, tier1ID, tier2Tag, tier2ID, tier3Tag, tier3ID, tier4Tag, tier4ID, tier5Tag, tier5ID, "prefabname", 0) as string), typeof(GameObject)), spawnWorldPoint, Quaternion.identity);
	if (spawnedObjects != null)
	{
		spawnedObjects.Push(spawnedItem);
	} else
	{
		spawnedObjects = new UnityScript.Lang.Array();
		spawnedObjects.Push(spawnedItem);
	}
	return spawnedItem;
	}
	
	/// <summary>
	/// Same prefab lookup and instantiation, but it reads the given hashtable and does not record
	/// the object in spawnedObjects.
	/// </summary>
	public virtual GameObject CreateSpawnedObject(System.Collections.Hashtable xmlhashtable, string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag, int tier4ID, string tier5Tag, int tier5ID, Vector3 spawnWorldPoint)
	{
	GameObject spawnedItem = (GameObject)GameObject.Instantiate(Resources.Load((XMLLoad.GetTier6Value(xmlhashtable, tier1Tag, tier1ID, tier2Tag, tier2ID, tier3Tag, tier3ID, tier4Tag, tier4ID, tier5Tag, tier5ID, "prefabname", 0) as string), typeof(GameObject)), spawnWorldPoint, Quaternion.identity);
	return spawnedItem;
	}
	
	/// <summary>
	/// Removes the object from the shared list before destroying it, so the list does not keep a
	/// reference to a destroyed object. A null argument does nothing.
	/// </summary>
	public static void DestroyLastSpawnedObject(GameObject lastSpawnedObject, Vector3 spawnWorldPoint)
	{
	
	if (lastSpawnedObject != null) {
		if (spawnedObjects != null)
		{
			spawnedObjects.Remove(lastSpawnedObject);
		}
		Object.Destroy(lastSpawnedObject);
	}
	}
		
	/// <summary>
	/// Only a tier6Tag of "pos" reads data; any other tag returns (0,0). The "posx" and "posy"
	/// strings are parsed with the invariant culture, so "1.5" parses the same on every device
	/// locale. A missing or non-numeric value throws.
	/// </summary>
	public virtual Vector2 GetCategoryPosition(System.Collections.Hashtable xmlHashtable, string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag, int tier4ID, string tier5Tag, int tier5ID, string tier6Tag, int Tier6ID) 
	{
	
	float coordinate1 = 0.0F;
	float coordinate2 = 0.0F;
	Vector2 returnVector = new Vector2();
	Vector2 failedVector = new Vector2();
	if(tier6Tag == "pos") {
		coordinate1 = float.Parse((string)XMLLoad.GetTier6Value(xmlHashtable, tier1Tag, tier1ID, tier2Tag, tier2ID, tier3Tag, tier3ID, tier4Tag, tier4ID, tier5Tag, tier5ID, "posx", 0), System.Globalization.CultureInfo.InvariantCulture);
		Boo.Lang.Builtins.print("coordinate 1" + coordinate1);
		coordinate2 = float.Parse((string)XMLLoad.GetTier6Value(xmlHashtable, tier1Tag, tier1ID, tier2Tag, tier2ID, tier3Tag, tier3ID, tier4Tag, tier4ID, tier5Tag, tier5ID, "posy", 0), System.Globalization.CultureInfo.InvariantCulture);
        Boo.Lang.Builtins.print("coordinate 2" + coordinate2);  
		returnVector = new Vector2(coordinate1, coordinate2);		
		return returnVector;
	}
	else {
		return failedVector;
	}
	}
	
	
		
	/// <summary>
	/// Returns an array of three entries in the order color1, color2, primary. Each entry is a
	/// string, or null where the XML value is not a string. The data source is left to XMLLoad,
	/// whereas the next overload reads a given hashtable.
	/// </summary>
	public static UnityScript.Lang.Array GetItemColor(string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag, int tier4ID, string tier5Tag, int tier5ID)
	{
	
	
	string color1 = XMLLoad.GetTier6Value(tier1Tag, tier1ID, tier2Tag, tier2ID, tier3Tag, tier3ID, tier4Tag, tier4ID, tier5Tag, tier5ID, "color1", 0) as string;
	
	string color2 = XMLLoad.GetTier6Value(tier1Tag, tier1ID, tier2Tag, tier2ID, tier3Tag, tier3ID, tier4Tag, tier4ID, tier5Tag, tier5ID, "color2", 0) as string;
	
	string primary = XMLLoad.GetTier6Value(tier1Tag, tier1ID, tier2Tag, tier2ID, tier3Tag, tier3ID, tier4Tag, tier4ID, tier5Tag, tier5ID, "primary", 0) as string;
	
	
	return new UnityScript.Lang.Array(new object[] {color1, color2, primary});
	}
	
	public virtual UnityScript.Lang.Array GetItemColor(System.Collections.Hashtable xmlHashtable, string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag, int tier4ID, string tier5Tag, int tier5ID)
	{
	
	
	string color1 = XMLLoad.GetTier6Value(xmlHashtable, tier1Tag, tier1ID, tier2Tag, tier2ID, tier3Tag, tier3ID, tier4Tag, tier4ID, tier5Tag, tier5ID, "color1", 0) as string;
	
	string color2 = XMLLoad.GetTier6Value(xmlHashtable, tier1Tag, tier1ID, tier2Tag, tier2ID, tier3Tag, tier3ID, tier4Tag, tier4ID, tier5Tag, tier5ID, "color2", 0) as string;
	
	string primary = XMLLoad.GetTier6Value(xmlHashtable, tier1Tag, tier1ID, tier2Tag, tier2ID, tier3Tag, tier3ID, tier4Tag, tier4ID, tier5Tag, tier5ID, "primary", 0) as string;
	
	
	return new UnityScript.Lang.Array(new object[] {color1, color2, primary});
	}
	
	/// <summary>
	/// Reads "uvtilex" and "uvtiley" as invariant-culture floats. The (string) cast throws if a
	/// value is not a string, and float.Parse throws on null or malformed text.
	/// </summary>
	public static Vector2 GetItemUVTile(string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag, int tier4ID, string tier5Tag, int tier5ID)
	{
	
	Vector2 uvTile = new Vector2(float.Parse((string)XMLLoad.GetTier6Value(tier1Tag, tier1ID, tier2Tag, tier2ID, tier3Tag, tier3ID, tier4Tag, tier4ID, tier5Tag, tier5ID, "uvtilex", 0), System.Globalization.CultureInfo.InvariantCulture), float.Parse((string)XMLLoad.GetTier6Value(tier1Tag, tier1ID, tier2Tag, tier2ID, tier3Tag, tier3ID, tier4Tag, tier4ID, tier5Tag, tier5ID, "uvtiley", 0), System.Globalization.CultureInfo.InvariantCulture));
	
	
	return uvTile;
	
	}
	
	public virtual Vector2 GetItemUVTile(System.Collections.Hashtable xmlHashtable, string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag, int tier4ID, string tier5Tag, int tier5ID)
	{
	
	Vector2 uvTile = new Vector2(float.Parse((string)XMLLoad.GetTier6Value(xmlHashtable, tier1Tag, tier1ID, tier2Tag, tier2ID, tier3Tag, tier3ID, tier4Tag, tier4ID, tier5Tag, tier5ID, "uvtilex", 0), System.Globalization.CultureInfo.InvariantCulture), float.Parse((string)XMLLoad.GetTier6Value(xmlHashtable, tier1Tag, tier1ID, tier2Tag, tier2ID, tier3Tag, tier3ID, tier4Tag, tier4ID, tier5Tag, tier5ID, "uvtiley", 0), System.Globalization.CultureInfo.InvariantCulture));
	
	
	return uvTile;
	
	}
	
	/// <summary>
	/// Resolves the swatch's index by name under xml/ui/colorpicker/swatch, then reads its red,
	/// green and blue values. Unity's Color works in 0–1 channels and this constructor sets alpha
	/// to 1, so stored values are expected in that range.
	/// </summary>
	public virtual Color GetSwatchColor(System.Collections.Hashtable xmlHashtable, string swatchName)
	{
	int id = XMLLoad.GetTier4ID(xmlHashtable, "xml", 0, "ui", 0, "colorpicker", 0, "swatch", swatchName);
	Color newColor = new Color(float.Parse(XMLLoad.GetTier5Value(xmlHashtable, "xml", 0, "ui", 0, "colorpicker", 0, "swatch", id, "red", 0) as string, System.Globalization.CultureInfo.InvariantCulture), float.Parse(XMLLoad.GetTier5Value(xmlHashtable, "xml", 0, "ui", 0, "colorpicker", 0, "swatch", id, "green", 0) as string, System.Globalization.CultureInfo.InvariantCulture), float.Parse(XMLLoad.GetTier5Value(xmlHashtable, "xml", 0, "ui", 0, "colorpicker", 0, "swatch", id, "blue", 0) as string, System.Globalization.CultureInfo.InvariantCulture));
	return newColor;
	}
	
	/// <summary>
	/// Returns the index of the largest value, not the value itself. Elements must be strings
	/// holding integers; any other element becomes null through `as string`, and int.Parse then
	/// throws. The strict &gt; keeps the first of equal maxima, so ["3","7","7"] gives 1.
	/// </summary>
	public virtual int ArrayMax(UnityScript.Lang.Array arr)
	{
	
			int maxIndex;  //indexed for position of the largest value
	
		
	    if(arr.length == 0)//if the array is empty return -1
	    {
	    	return -1;
	    }
	    else//otherwise initialize    	
	    	{

		    	maxIndex = 0;  //start with the base (first) index of the array 
		        int maxValue = int.Parse(arr[0] as string);
		        
		        //look at the rest of the array, looking for a bigger value. 
		        for (int i = 1; i < arr.length; i++)
		        {
		            if(int.Parse(arr[i] as string) > maxValue)
		            {
		                maxValue = int.Parse(arr[i] as string);
		                maxIndex = i;
		            }       
		        }
		        return maxIndex;
	    	}
    }
	
	/// <summary>
	/// Returns false only for NotReachable; carrier data, local network and any other state all
	/// count as connected.
	/// </summary>
	public virtual bool CheckInternetConnection()
	{
	if(Application.internetReachability == NetworkReachability.NotReachable)
	{
		return false;
	}
	else if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
	{
		return true;
	}
	else if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
	{
		return true;
	}
	else
	{
		return true;
	}
	}
	
	
		
	/// <summary>
	/// Picks a font resource "Fonts/&lt;font&gt; &lt;size&gt;" from the fixed size list. On shorter
	/// screens it steps down the list: three steps at heights up to 360, two up to 480, and one up
	/// to 600. For example, size 24 (index 6) on a 480-high screen gives index 4, so the result is
	/// "Fonts/&lt;font&gt; 16".
	/// </summary>
	public virtual string AdjustableFont(string font, int size)
	{
	string adjustedFontName= null;
	int adjustedSizeIndex = 0;
	// Positions 0–11 are filled in ascending order below. The step-downs rely on that order to
	// pick smaller sizes.
	UnityScript.Lang.Array fontSizes = new UnityScript.Lang.Array(12);
	fontSizes[0] = 8;
	fontSizes[1] = 9;
	fontSizes[2] = 10;
	fontSizes[3] = 12;
	fontSizes[4] = 16;
	fontSizes[5] = 20;
	fontSizes[6] = 24;
	fontSizes[7] = 28;
	fontSizes[8] = 32;
	fontSizes[9] = 36;
	fontSizes[10] = 42;
	fontSizes[11] = 48;
	
	// Finds the list position of the requested size. A size not in the list leaves the index at 0.
	for(int i = 0; i < fontSizes.length; ++i)
	{
	if(size == (int)fontSizes[i])
	{
	adjustedSizeIndex = i;
	break;
	}
	}
	
	if(Screen.height<= 360)
	{
	adjustedFontName = (("Fonts/" + font) + " ") + fontSizes[adjustedSizeIndex - 3];
	}
	else if(Screen.height<= 480 && Screen.height > 360)
	{
	adjustedFontName = (("Fonts/" + font) + " ") + fontSizes[adjustedSizeIndex - 2];
	}
	else if(Screen.height<= 600 && Screen.height > 480)
	{
	adjustedFontName = (("Fonts/" + font) + " ") + fontSizes[adjustedSizeIndex - 1];
	}
	else if(Screen.height > 600)
	{
	adjustedFontName = (("Fonts/" + font) + " ") + fontSizes[adjustedSizeIndex];
	}
	return adjustedFontName;
	
	}
	
	
	
	/// <summary>
	/// Instantiates the prefab at (0,2,0), turns it 90° about x, and puts the Resources texture at
	/// path burstImage into _MainTex of the first Renderer found on it or its children.
	/// </summary>
	public static GameObject CreateBurst(GameObject prefab, string burstImage )
	{
	Vector3 burstSpawn = new Vector3(0, 2, 0);
	prefab = GameObject.Instantiate(prefab, burstSpawn, Quaternion.identity) as GameObject;
	
	prefab.transform.eulerAngles = new Vector3(90, 0, 0);
	((Renderer)prefab.GetComponentInChildren(typeof(Renderer))).material.SetTexture("_MainTex", (Texture)Resources.Load(burstImage, typeof(Texture)));
	return prefab;
	}
	
	
	/// <summary>
	/// After instantiation, the scene object named "burstBone" found by GameObject.Find gets a
	/// BurstPrompt component, a trigger MeshCollider using burstMesh, and burstImage as its
	/// texture. Then the "open" clip plays on the new instance's Animation component.
	/// GameObject.Find returns the first active match, so with several bursts in the scene the
	/// setup may land on an earlier one.
	/// </summary>
	public static GameObject CreateBurstPrompt(GameObject prefab, Texture burstImage, Mesh burstMesh, Vector3 spawnPoint, Vector3 spawnRotation)
	{
	
	prefab = GameObject.Instantiate(prefab, spawnPoint, Quaternion.identity) as GameObject;
	
	prefab.transform.eulerAngles = spawnRotation;
	GameObject.Find("burstBone").AddComponent(typeof(BurstPrompt));
	MeshCollider destroyBurst = (MeshCollider)(GameObject.Find("burstBone").AddComponent("MeshCollider"));
	destroyBurst.isTrigger = true;
	destroyBurst.sharedMesh = burstMesh;
	((Renderer)GameObject.Find("burstBone").GetComponent(typeof(Renderer))).material.SetTexture ("_MainTex", burstImage);
	prefab.animation.Play("open");
	return prefab;
	}
	
	
	/// <summary>
	/// A static coroutine: this class is not a MonoBehaviour, so a caller must pass the enumerator
	/// to StartCoroutine. It waits 0.95 seconds of scaled time before destroying the object.
	/// </summary>
	public static System.Collections.IEnumerator DestroyBurst(GameObject prefab)
	{
	yield return new WaitForSeconds(0.95F);
	
	// The object may already have been destroyed during the wait. Unity's overloaded == reports
	// destroyed objects as null, so this check skips them.
	if (prefab != null)
			GameObject.Destroy (prefab);
	}
	
	
	/// <summary>
	/// Reuses the scene object named prefab + "(Clone)", the name Unity gives an instantiated copy.
	/// Otherwise it loads the prefab from Resources and instantiates its AudioSource, which clones
	/// the whole GameObject under that name. Later calls therefore find and reuse that one source.
	/// </summary>
	public static void PlaySound(AudioClip myClip, string prefab, float audioVolume)
	{
	
	string nameOfObjectToPlay = prefab + "(Clone)";
	AudioSource sound = null;
	
	if (GameObject.Find (nameOfObjectToPlay) != null) { 
		  sound = (AudioSource) GameObject.Find(nameOfObjectToPlay).GetComponent(typeof(AudioSource));
		 }
	else {
		   sound = (AudioSource) GameObject.Instantiate(((GameObject)Resources.Load(prefab, typeof(GameObject))).GetComponent(typeof(AudioSource)));
		 }
	
	// A pan level of 0 plays the clip as 2D sound, so it is heard the same wherever the listener
	// is.
	sound.panLevel = 0;
	sound.loop = false;
	sound.clip = myClip;
	sound.Play();
	}
	
	
	/// <summary>
	/// Same find-or-create lookup as PlaySound, but it applies audioVolume and loops, so the clip
	/// keeps playing until StopLoopSound is called with the same prefab name.
	/// </summary>
	public static void PlayLoopSound(AudioClip myClip, string prefab, float audioVolume)
	{
	
	string nameOfObjectToPlay = prefab + "(Clone)";
	AudioSource sound = null;
	
	if ( GameObject.Find (nameOfObjectToPlay) != null) { 
	  sound = (AudioSource) GameObject.Find(nameOfObjectToPlay).GetComponent(typeof(AudioSource));
	}
	else {
	  sound = (AudioSource) GameObject.Instantiate(((GameObject)Resources.Load(prefab, typeof(GameObject))).GetComponent(typeof(AudioSource)));
	}
	sound.volume = audioVolume;
	sound.panLevel = 0;
	sound.loop = true;
	
	sound.clip = myClip;
	
	sound.Play();
	}
	
	/// <summary>
	/// Does nothing when no clone exists or it is silent, so it is harmless to call repeatedly.
	/// </summary>
	public static void StopLoopSound(string prefab)
	{
	
	string nameOfObjectToPlay = prefab + "(Clone)";
	AudioSource sound = null;

	if ( GameObject.Find (nameOfObjectToPlay) != null) { 
 	sound = (AudioSource) GameObject.Find(nameOfObjectToPlay).GetComponent(typeof(AudioSource));
	}
	
	
	if ( sound != null && sound.isPlaying)
	{
	sound.Stop();
	}
	}
	
	/// <summary>
	/// Destroys any existing clone and always creates a fresh source. Destroy takes effect at the
	/// end of the frame, so for that frame two objects can share the clone name. The new source is
	/// marked DontDestroyOnLoad, so the music survives scene changes.
	/// </summary>
	public static void PlayLoopMusic(AudioClip myClip, string prefab, float audioVolume)
	{
	
	string nameOfObjectToPlay = prefab + "(Clone)";
	AudioSource sound = null;
	AudioSource sound2 = null;
	
	if ( GameObject.Find (nameOfObjectToPlay) != null) { 
 	sound = (AudioSource) GameObject.Find(nameOfObjectToPlay).GetComponent(typeof(AudioSource));
	Object.Destroy(GameObject.Find( nameOfObjectToPlay ));
	Debug.Log("the music died");
	}
	sound2 = (AudioSource) GameObject.Instantiate(((GameObject)Resources.Load(prefab, typeof(GameObject))).GetComponent(typeof(AudioSource)));
	if (sound2.isPlaying == false) {
	 sound2.volume = audioVolume;
	 sound2.panLevel = 0;
	 sound2.loop = true;
	 sound2.clip = myClip;
	 sound2.Play();
	 }
	 
	 Object.DontDestroyOnLoad( sound2.gameObject );
	}
	
	/// <summary>
	/// Expects the full scene name including "(Clone)". If no such object exists, it strips
	/// "(Clone)" to get the Resources path and instantiates a silent copy, so the object exists for
	/// a later UnmuteSound.
	/// </summary>
	public static void MuteSound(string prefab)
	{
	
	AudioSource sound = null;

	if ( GameObject.Find (prefab) != null) { 
	 sound = (AudioSource) GameObject.Find(prefab).GetComponent(typeof(AudioSource));
	 sound.volume = 0;
	}
	else {
	 sound = (AudioSource) GameObject.Instantiate(((GameObject)Resources.Load(prefab.Replace("(Clone)", string.Empty), typeof(GameObject))).GetComponent(typeof(AudioSource)));
	 sound.volume = 0;
	}
	
	}
	
	/// <summary>
	/// Acts only on an existing object; unlike MuteSound, a missing one is not created.
	/// </summary>
	public static void UnmuteSound(string prefab, float audioVolume)
	{
	
	AudioSource sound = null;

	if ( GameObject.Find (prefab) != null) { 
	 sound = (AudioSource) GameObject.Find(prefab).GetComponent(typeof(AudioSource));
	 sound.volume = audioVolume;
	}
	}
	
	/// <summary>
	/// Returns the clip length in seconds. It returns 0 when the object, its AudioSource or its
	/// clip is missing.
	/// </summary>
	public static float GetSoundLength(string prefab)
	{
	
	AudioSource sound;
	
		if ( GameObject.Find (prefab) != null) { 
		sound = (AudioSource) GameObject.Find(prefab).GetComponent(typeof(AudioSource));
		
		// The (object) casts compare plain references and bypass Unity's overloaded null check.
		return (object)sound != null ? (float) (((object)sound.clip != null) ? sound.clip.length : 0) : (float) 0.0;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Result of the last pop-up click: the window ID alone for cancel, or with "a" or "b"
	/// appended. Window 3 gives "3", "3a" or "3b".
	/// </summary>
	public static string u_popUpValue;
	
	/// <summary>
	/// Copies of the pop-up arguments. The GUI.Window callbacks receive only a window ID, so the
	/// header, body and button images reach them through these fields.
	/// </summary>
	private Rect u_popUpWindowRect;
	private int u_windowID;
	private Rect u_popUpHeaderTextBox;
	private string u_popUpHeader;
	private GUIStyle u_popUpHeaderTextBoxStyle;
	
	private Rect u_popUpBodyTextBox;
	private string u_popUpBody;
	private GUIStyle u_popUpBodyTextBoxStyle;
	
	private string u_aButtonImageName;
	private string u_bButtonImageName;
	
	/// <summary>
	/// Scratch value holding the last rounded pop-up or button size.
	/// </summary>
	public int temp;
	private int designHeight;
	private Rect popUpWindowRect;
	private Rect cancelButton;
	private Vector2 cancelButtonSize;
	private Vector2 cancelButtonCoordinates;
	private string aButtonImageName;
	private Rect aButton;
	private Vector2 aButtonSize;
	private Vector2 aButtonCoordinates;
	private string bButtonImageName;
	private Rect bButton;
	private Vector2 bButtonSize;
	private Vector2 bButtonCoordinates;
	private Vector2 popUpSize;
	private Vector2 popUpCoordinates;
	private Rect popUpHeaderTextBox;
	private Vector2 popUpHeaderTextBoxSize;
	private Vector2 popUpHeaderTextBoxCoordinates;
	private Color popUpHeaderTextBoxColor;
	private GUIStyle popUpHeaderTextBoxStyle;
	private Rect popUpBodyTextBox;
	private Vector2 popUpBodyTextBoxSize;
	private Vector2 popUpBodyTextBoxCoordinates;
	private Color popUpBodyTextBoxColor;
	private GUIStyle popUpBodyTextBoxStyle;
	
	
	/// <summary>
	/// Must be called from OnGUI on every frame the pop-up should show; it rebuilds the whole
	/// layout each call. Passing false skips drawing and returns an empty Rect. The window is
	/// square, 512 at 720 high and smaller on shorter screens, and centred horizontally by
	/// LockedCoordinate and vertically by ScaleToHeight.
	/// </summary>
	public virtual Rect PopUpMedium(
	bool popUpVisible,
	int windowID,
	string popUpHeader,
	string popUpBody	
	) 
	{
	if (popUpVisible == true) {
			
	int designHeight = 720;
	temp = Mathf.RoundToInt(ScaleToHeightCapped(512,designHeight));
	popUpSize = new Vector2(temp,temp);
	// On 1280×720: x = 640 − 256 = 384 and y = 360 − 256 = 104.
	popUpCoordinates = new Vector2((LockedCoordinate(1280/2) - (popUpSize.x/ 2)), (ScaleToHeight(360) - (popUpSize.y/2)));
	popUpWindowRect = new Rect(popUpCoordinates.x, popUpCoordinates.y, popUpSize.x, popUpSize.y);
	
	
	
	popUpHeaderTextBoxSize = new Vector2(ScaleToHeightCapped(400, designHeight), ScaleToHeightCapped(85, designHeight));
	popUpHeaderTextBoxCoordinates = new Vector2 (ScaleToHeightCapped(255,designHeight), ScaleToHeightCapped(150,designHeight));
	// Text boxes are placed by their centre, in window-local coordinates. At full size the header
	// centre (255,150) with size 400×85 gives Rect(55, 107.5, 400, 85).
	popUpHeaderTextBox = new Rect(popUpHeaderTextBoxCoordinates.x-(popUpHeaderTextBoxSize.x/2), popUpHeaderTextBoxCoordinates.y-(popUpHeaderTextBoxSize.y/2), popUpHeaderTextBoxSize.x, popUpHeaderTextBoxSize.y);
	
	popUpBodyTextBoxSize = new Vector2(ScaleToHeightCapped(450, designHeight), ScaleToHeightCapped(150, designHeight));
	popUpBodyTextBoxCoordinates = new Vector2 (ScaleToHeightCapped(255,designHeight), ScaleToHeightCapped(300,designHeight));
	popUpBodyTextBox = new Rect(popUpBodyTextBoxCoordinates.x-(popUpBodyTextBoxSize.x/2), popUpBodyTextBoxCoordinates.y-(popUpBodyTextBoxSize.y/2), popUpBodyTextBoxSize.x, popUpBodyTextBoxSize.y);
	temp = Mathf.RoundToInt(ScaleToHeightCapped(64, designHeight));
	cancelButtonSize = new Vector2(temp, temp);
	cancelButtonCoordinates = new Vector2(ScaleToHeightCapped(439,designHeight), ScaleToHeightCapped(95,designHeight));
	cancelButton = new Rect(cancelButtonCoordinates.x, cancelButtonCoordinates.y, cancelButtonSize.x, cancelButtonSize.y);	

	
	popUpHeaderTextBoxColor   = new Color(0.0f, 0.0f, 0.0f, 1f);
	// The header Rect was already built above, so this size does not change it.
	popUpHeaderTextBoxSize = new Vector2(120, 60);
	popUpHeaderTextBoxStyle = new GUIStyle();
	popUpHeaderTextBoxStyle.normal.textColor = popUpHeaderTextBoxColor;
	popUpHeaderTextBoxStyle.alignment = TextAnchor.MiddleCenter;
	popUpHeaderTextBoxStyle.font = (Font)Resources.Load(AdjustableFont("Poke My Voodoo", 24), typeof (Font));
	
	popUpBodyTextBoxColor   = new Color(0.0f, 0.0f, 0.0f, 1f);
	popUpBodyTextBoxSize = new Vector2(120, 60);
	popUpBodyTextBoxStyle = new GUIStyle();
	popUpBodyTextBoxStyle.normal.textColor = popUpBodyTextBoxColor;
	popUpBodyTextBoxStyle.alignment = TextAnchor.UpperLeft;
	popUpBodyTextBoxStyle.wordWrap = true;
	popUpBodyTextBoxStyle.font = (Font)Resources.Load(AdjustableFont("Poke My Voodoo", 16) , typeof(Font));	
	u_popUpVisible = popUpVisible;
	u_windowID = windowID;
	u_popUpHeader = popUpHeader;
	u_popUpBody = popUpBody;
	
	// The texture is the window background and the header style is the window style.
	// PopUpMediumWindow draws the contents from the fields set just above.
	Rect rect = GUI.Window(windowID, popUpWindowRect, PopUpMediumWindow, (Texture)(Resources.Load(("art_background_popupMedium_tx"), typeof(Texture))), popUpHeaderTextBoxStyle);
	
	return rect;
	}
	return default(Rect);
	}
	
	
	/// <summary>
	/// Draws the header and body from the stored fields. The cancel button hides the pop-up and
	/// reports the bare window ID in u_popUpValue.
	/// </summary>
	public virtual void PopUpMediumWindow(int windowID)
	{
	
	

	GUI.Label(popUpHeaderTextBox, u_popUpHeader, popUpHeaderTextBoxStyle);
	
	GUI.Label(popUpBodyTextBox, u_popUpBody, popUpBodyTextBoxStyle);
	
	
	if (GUI.Button(cancelButton, (Texture)(Resources.Load(("ui_button_cancel_tx"), typeof(Texture))))) {
		
		u_popUpVisible = false;
		u_popUpValue = u_windowID + "";
		// Shows an Android toast through the Etcetera plugin on each cancel click.
		EtceteraAndroid.showToast ("I am registering the button click", true);
	}
	}
	
	
	/// <summary>
	/// Same layout as PopUpMedium plus two buttons, a and b, of cancel-button size placed side by
	/// side at design y 360. The button textures come from Resources paths passed by the caller.
	/// </summary>
	public virtual Rect PopUpMediumYesNo(
	bool popUpVisible,
	int windowID,
	string popUpHeader,
	string popUpBody,
	string aButtonImageName,
	string bButtonImageName
	) 
	{
	if(popUpVisible == true) {
			
	int designHeight = 720;
	temp = Mathf.RoundToInt(ScaleToHeightCapped(512,designHeight));
	popUpSize = new Vector2(temp,temp);
	
	popUpCoordinates = new Vector2((LockedCoordinate(1280/2) - (popUpSize.x/ 2)), (ScaleToHeight(360) - (popUpSize.y/2)));
	popUpWindowRect = new Rect(popUpCoordinates.x, popUpCoordinates.y, popUpSize.x, popUpSize.y);
	
	popUpHeaderTextBoxSize = new Vector2(ScaleToHeightCapped(400, designHeight), ScaleToHeightCapped(85, designHeight));
	popUpHeaderTextBoxCoordinates = new Vector2 (ScaleToHeightCapped(255,designHeight), ScaleToHeightCapped(150,designHeight));
	popUpHeaderTextBox = new Rect(popUpHeaderTextBoxCoordinates.x-(popUpHeaderTextBoxSize.x/2), popUpHeaderTextBoxCoordinates.y-(popUpHeaderTextBoxSize.y/2), popUpHeaderTextBoxSize.x, popUpHeaderTextBoxSize.y);
	
	popUpBodyTextBoxSize = new Vector2(ScaleToHeightCapped(450, designHeight), ScaleToHeightCapped(150, designHeight));
	popUpBodyTextBoxCoordinates = new Vector2 (ScaleToHeightCapped(255,designHeight), ScaleToHeightCapped(300,designHeight));
	popUpBodyTextBox = new Rect(popUpBodyTextBoxCoordinates.x-(popUpBodyTextBoxSize.x/2), popUpBodyTextBoxCoordinates.y-(popUpBodyTextBoxSize.y/2), popUpBodyTextBoxSize.x, popUpBodyTextBoxSize.y);
	temp = Mathf.RoundToInt(ScaleToHeightCapped(64,designHeight));
	cancelButtonSize = new Vector2(temp, temp);
	cancelButtonCoordinates = new Vector2(ScaleToHeightCapped(439,designHeight), ScaleToHeightCapped(95,designHeight));
	cancelButton = new Rect(cancelButtonCoordinates.x, cancelButtonCoordinates.y, cancelButtonSize.x, cancelButtonSize.y);	

	// Reuses temp, which still holds the rounded cancel-button size, so all three buttons are the
	// same size.
	aButtonSize = new Vector2(temp, temp);
	aButtonCoordinates = new Vector2(ScaleToHeightCapped(150,designHeight), ScaleToHeightCapped(360,designHeight));
	aButton = new Rect(aButtonCoordinates.x, aButtonCoordinates.y, aButtonSize.x, aButtonSize.y);	

	bButtonSize = new Vector2(temp, temp);
	bButtonCoordinates = new Vector2(ScaleToHeightCapped(315,designHeight), ScaleToHeightCapped(360,designHeight));
	bButton = new Rect(bButtonCoordinates.x, bButtonCoordinates.y, bButtonSize.x, bButtonSize.y);	

	
	popUpHeaderTextBoxColor   = new Color(0.0f, 0.0f, 0.0f, 1f);
	popUpHeaderTextBoxSize = new Vector2(120, 60);
	popUpHeaderTextBoxStyle = new GUIStyle();
	popUpHeaderTextBoxStyle.normal.textColor = popUpHeaderTextBoxColor;
	popUpHeaderTextBoxStyle.alignment = TextAnchor.MiddleCenter;
	popUpHeaderTextBoxStyle.font = (Font)Resources.Load(AdjustableFont("Poke My Voodoo", 24), typeof (Font));
	
	popUpBodyTextBoxColor   = new Color(0.0f, 0.0f, 0.0f, 1f);
	popUpBodyTextBoxSize = new Vector2(120, 60);
	popUpBodyTextBoxStyle = new GUIStyle();
	popUpBodyTextBoxStyle.normal.textColor = popUpBodyTextBoxColor;
	popUpBodyTextBoxStyle.alignment = TextAnchor.UpperLeft;
	popUpBodyTextBoxStyle.wordWrap = true;
	popUpBodyTextBoxStyle.font = (Font)Resources.Load(AdjustableFont("Poke My Voodoo", 16) , typeof(Font));	

	u_popUpVisible = popUpVisible;
	u_windowID = windowID;
	u_popUpHeader = popUpHeader;
	u_popUpBody = popUpBody;
	u_aButtonImageName = aButtonImageName;
	u_bButtonImageName = bButtonImageName;
	Rect rect = GUI.Window(windowID, popUpWindowRect, PopUpMediumYesNoWindow, (Texture)(Resources.Load(("art_background_popupMedium_tx"), typeof(Texture))), popUpHeaderTextBoxStyle);
	
	return rect;
	}
	return default(Rect);
	}
	
	
	/// <summary>
	/// Each button hides the pop-up and writes its own result. If two buttons register in one pass,
	/// the later check wins, in the order cancel, a, b.
	/// </summary>
	public virtual void PopUpMediumYesNoWindow( int windowID )
	{
	
	GUI.Label(popUpHeaderTextBox, u_popUpHeader, popUpHeaderTextBoxStyle);
	
	GUI.Label(popUpBodyTextBox, u_popUpBody, popUpBodyTextBoxStyle);
	
	
	if (GUI.Button(cancelButton, (Texture)(Resources.Load(("ui_button_cancel_tx"), typeof(Texture))))) {
		
		u_popUpVisible = false;
		u_popUpValue = u_windowID + "";
	}
	if (GUI.Button(aButton, (Texture)(Resources.Load((u_aButtonImageName), typeof(Texture))))) {
		u_popUpVisible = false;
		u_popUpValue = u_windowID + "a";
	}
	if (GUI.Button(bButton, (Texture)(Resources.Load((u_bButtonImageName), typeof(Texture))))) {
		
		u_popUpVisible = false;
		u_popUpValue = u_windowID + "b";
	}
	}
	
	/// <summary>
	/// ReadPixels copies from the active render target into a screen-sized RGB texture. The frame
	/// must already be rendered, for example after WaitForEndOfFrame.
	/// </summary>
	public virtual Texture2D GrabScreenTexture2D()
	{
	Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
	tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
	return tex;
	}
	
	public virtual byte[] EncodePNG(Texture2D texture)
	{
	return texture.EncodeToPNG();
	}
	
	/// <summary>
	/// imageFormat is appended directly, so it must include the dot: "shot" + ".png" gives
	/// persistentDataPath/shot.png. The file is written first and then handed to the Android
	/// gallery with the title imageName + " from Unity". The result is only logged and the method
	/// always returns null.
	/// </summary>
	public virtual string SaveToGallery(byte[] bytes, string imageName, string imageFormat)
	{
	
	
		string path = System.IO.Path.Combine( Application.persistentDataPath, imageName+imageFormat );
		System.IO.File.WriteAllBytes( path, bytes );
		
		bool didSave = EtceteraAndroid.saveImageToGallery( path, imageName + " from Unity" );
		
		Debug.Log( "did save to gallery: " + didSave );

	return null;
	}
	
	public virtual byte[] EncodeJPG(Texture2D texture)
	{
	
	// Encodes at quality 75. The loop spins on isDone, so the call blocks until the encoder
	// finishes.
	JPGEncoder jpgEncoder = new JPGEncoder(texture, 75f);
	while(jpgEncoder.isDone == false){}
        return jpgEncoder.GetBytes(); 
	
	}
	
	/// <summary>
	/// Logs a non-null error; a null error means success, and result is ignored.
	/// </summary>
	public virtual void CompletionHandler(string error, object result)
	{
		if( error != null )
			Debug.LogError( error );
	}
	
	

}

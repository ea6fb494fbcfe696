/*
 * Static and instance helpers for a Unity scene. They split file names and operating-system paths,
 * scale coordinates laid out for a 1024x768 reference screen to the current screen, and convert
 * them to world space through the main camera. Further helpers spawn and destroy prefabs named in
 * data that XMLLoad returns, and read colours, UV tiles, positions and swatches from that same
 * data. Spawned objects from the static overload are tracked in the shared spawnedObjects array,
 * which DestroyLastSpawnedObject later prunes. Numeric values are parsed with the invariant
 * culture, so "1.5" reads the same on every locale.
 */
using UnityEngine;
using System.Collections; 

[System.Serializable]
public class Utilities_backup
{
    [System.NonSerialized]
    public static string  oSID; //OperatingSystemID
    [System.NonSerialized]
    public static UnityScript.Lang.Array spawnedObjects; //hold any spawned objects

    #region XML Utilities (need to evaluate) 
        /// <summary>
        /// Counts the elements of fileInfo whose ToString() contains stringPattern. If fileInfo is
        /// not an IEnumerable, the cast gives null and the foreach throws a NullReferenceException.
        /// </summary>
        public virtual int GetResourcesCount(object  fileInfo,   string  stringPattern  ) {
            string tempString = null;		
            int tempCount = 0;	
            
            var current5  = fileInfo as IEnumerable;
            
            foreach (var current6 in current5)
            {
                tempString = current6.ToString(); 
                // IndexOf returns -1 only when the pattern is absent, so any other position,
                // including 0, counts as a match.
                if (tempString.IndexOf(stringPattern)!=-1)
                    tempCount++;
            }
            
            return tempCount;
        }
        
        /// <summary>
        /// Reports whether pattern2LookFor appears anywhere in string2Check. An empty pattern gives
        /// index 0 and therefore true, and a null string2Check throws.
        /// </summary>
        public virtual bool Contains(string string2Check, string pattern2LookFor)
        {	
            bool tempResult;
            if( string2Check.IndexOf(pattern2LookFor) == -1)						
                tempResult = false;			
            else
                tempResult = true;
          
            return tempResult;
        }
            
        
        /// <summary>
        /// Returns the first space-separated word of SystemInfo.operatingSystem.
        /// ParseOperatingSystemPath compares that word against "Windows".
        /// </summary>
        public static  string  DetermineOperatingSystem() {
            string OperatingSystem = null;
    
            OperatingSystem = ""+SystemInfo.operatingSystem;
            string[] splitOperatingSystem = OperatingSystem.Split(' ');
            // This local shadows the static oSID field, so the value is only returned.
            var oSID = splitOperatingSystem[0] as string;
            
            return oSID;
        }
        
        /// <summary>
        /// Only an exact match on "Windows" selects the backslash separator; every other value uses
        /// '/'. For example, ("Windows", @"C:\Data\items.xml") gives "items.xml".
        /// </summary>
        public virtual  string  ParseOperatingSystemPath(string oSID,string  stringToBeEdited) {	

            string tempString = null;  
            
            if(oSID == "Windows")
            {
                tempString = GetFileNameFromPath(@"\", stringToBeEdited);
                return tempString;
            }
            else
            {
                tempString = GetFileNameFromPath(@"/", stringToBeEdited);
                return tempString;
            }
        }

        /// <summary>
        /// Only the first character of delimiter is used for splitting, and the text after the last
        /// occurrence is returned. A path with no delimiter comes back whole.
        /// </summary>
        public virtual string GetFileNameFromPath(string delimiter, string stringToBeEdited)
        {
            string[] splitArray = null;
                        
            splitArray = stringToBeEdited.Split(delimiter[0]);
                        
            Debug.Log("test" + splitArray.GetType());
            
            string tempString = null;
            // Split always returns at least one element, so the last index is never negative.
            tempString = splitArray[splitArray.Length - 1];
            return tempString;            
        }
    
        /// <summary>
        /// Removes only the final extension: "icon.large.png" becomes "icon.large", a name without
        /// a dot is returned unchanged, and "file." becomes "file".
        /// </summary>
        public virtual  string  StripExtension(string  fileNameWithExtension) {
            string[] fileNamesplitarray = null;    
            
            fileNamesplitarray = (fileNameWithExtension).Split('.');
            
            string tempString = null;
            // Joining every piece except the last restores any inner dots that Split removed.
            tempString = fileNamesplitarray.Length > 1 ? string.Join(".", fileNamesplitarray, 0, fileNamesplitarray.Length - 1) : fileNamesplitarray[0];
            return tempString;
        }
    #endregion
        
    #region ScreenSpace to WorldSpace conversion utilities
        /// <summary>
        /// Scales an x value laid out for a 1024-wide screen to the current Screen.width and floors
        /// it. At 1920 wide, 100 gives 1.875 * 100 = 187.5, which floors to 187.
        /// </summary>
        public virtual  int ScaleToWidth(float coordinate) {
            float tempDefaultWidth = (1024);

            return Mathf.FloorToInt((Screen.width/tempDefaultWidth) * (coordinate));
        }
        
        /// <summary>
        /// The same as ScaleToWidth but against a reference height of 768. At 1080 high, 100 gives
        /// 1.40625 * 100 = 140.625, which floors to 140.
        /// </summary>
        public static  int ScaleToHeight(float coordinate) {
            float tempDefaultHeight = (768);		
            
            return Mathf.FloorToInt((Screen.height/tempDefaultHeight) * (coordinate));
        }
        
        /// <summary>
        /// Packs half-screen extents around a centred origin into x (upper), y (lower), z (right)
        /// and w (left). A 1920x1080 screen gives (540, -540, 960, -960).
        /// </summary>
        public static  Vector4 GetGuiTextureCoordinatesOfScreen() {
            
            Vector4 tempVector = new Vector4();
                        
            tempVector.x = ( ( (Screen.height) * 0.5f ) ); //upper
            tempVector.y = ( ( (Screen.height) * 0.5f ) * -1 ); //lower
            tempVector.z = ( ( Screen.width  * 0.5f )	 ); //right
            tempVector.w = ( ( Screen.width  * 0.5f )  * -1 );	//left
            
            return tempVector;
        }
        
        /// <summary>
        /// Two steps: x and y are scaled from the reference resolution, then the scaled point is
        /// projected with the main camera. The z value passes through unscaled and serves as the
        /// depth from the camera.
        /// </summary>
        public virtual  Vector3 ConvertGUIPointToWorldPoint(Vector3 coordinateToConvert) {
                                     
            //get coordinate modified for screen
            var v3ScaledScreenCoordinates = new Vector3();
            v3ScaledScreenCoordinates = ScaleScreenCoordinates(coordinateToConvert);
            
            var v3ConvertedCoordinates = new Vector3();
            v3ConvertedCoordinates = ConvertGUICoordinatestoWorldSpace(v3ScaledScreenCoordinates);
            
            return v3ConvertedCoordinates;
        }
    
        public virtual  Vector3 ScaleScreenCoordinates(Vector3 coordinateToScale) {
            //sample coordinate: 	vector3( 20.0 , 20.0 , 20.0)
    
            var v3ScaledScreenCoordinates = new Vector3();
            // The axes are scaled separately, so on a screen whose aspect differs from 4:3 the
            // horizontal and vertical factors differ.
            v3ScaledScreenCoordinates = new Vector3(ScaleToWidth(coordinateToScale.x),ScaleToHeight(coordinateToScale.y),coordinateToScale.z);
            
            return v3ScaledScreenCoordinates;
        }
    
        /// <summary>
        /// Projects the top-right screen corner into the world at a fixed depth of 15 units in
        /// front of the main camera.
        /// </summary>
        public static  Vector3 GetMaxScreenCoordinates() {
    
            var vScreenSize = new Vector3();
            vScreenSize = new Vector3((Screen.width), (Screen.height), (15));
            
            var vScreenCoordinates = new Vector3();
            vScreenCoordinates = ConvertGUICoordinatestoWorldSpace(vScreenSize);
        
            return vScreenCoordinates;
        }
    
        /// <summary>
        /// Camera.main finds the camera tagged MainCamera. When no such camera exists it is null
        /// and this call throws.
        /// </summary>
        public static  Vector3 ConvertGUICoordinatestoWorldSpace(Vector3 coordinateToConvert) {
            
            var vScreenCoordinates = new Vector3();
            vScreenCoordinates = Camera.main.ScreenToWorldPoint(coordinateToConvert);
            
            return vScreenCoordinates;
        }

        /// <summary>
        /// Subtracts half the width from x and half the height from z, leaving y as it is. The
        /// object's height therefore runs along the world z axis. For example, (10, 0, 10) with
        /// width 4 and height 2 gives (8, 0, 9).
        /// </summary>
        public static  Vector3 GetObjectCenterFromUpperRight(Vector3 coordinate, float objectWidth, float objectHeight) {
            
            var calcCoordinate = new Vector3();
            calcCoordinate = new Vector3((coordinate.x - (objectWidth * 0.5f)),  coordinate.y ,  (coordinate.z - (objectHeight * 0.5f)) );
            
            return calcCoordinate;
        }
    
        /// <summary>
        /// Subtracts offsetX and offsetZ but adds offsetY. For example, (5, 0, 5) with offsets (1,
        /// 2, 1) gives (4, 2, 4).
        /// </summary>
        public static  Vector3 GetSpawnPoint(Vector3 coordinate, float offsetX, float offsetY, float offsetZ) {
            //offsets as needed for prefab
            var rc = new Vector3();
            rc = new Vector3((coordinate.x - offsetX), (coordinate.y + offsetY), (coordinate.z - offsetZ));
            
            return rc;
        }
    #endregion
    
    #region Object Management Utilities
        //creates a spawned object (spawning)
        public static GameObject CreateSpawnedObject(string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag, int tier4ID, string tier5Tag, int tier5ID, Vector3  spawnWorldPoint) {
    
            GameObject go = null;
            // The "prefabname" value read from the data is the path passed to Resources.Load. The
            // loaded prefab is instantiated at spawnWorldPoint with no rotation.
            go = (GameObject) Object.Instantiate(Resources.Load(XMLLoad.GetTier6Value(tier1Tag,tier1ID,tier2Tag,tier2ID,tier3Tag,tier3ID,tier4Tag,tier4ID,tier5Tag,tier5ID,"prefabname",0) as string, typeof(GameObject)), spawnWorldPoint, Quaternion.identity);

            // The shared array is created on the first spawn, and every spawn through this
            // overload is pushed onto it.
            if (spawnedObjects != null)
                spawnedObjects.Push( go);
            else{
                spawnedObjects = new UnityScript.Lang.Array();
                spawnedObjects.Push(go);
            }
            
            return go;
        }

        /// <summary>
        /// Works like the static overload but reads from the given hashtable, and the object it
        /// creates is not added to spawnedObjects.
        /// </summary>
        public virtual GameObject  CreateSpawnedObject(Hashtable xmlhashtable,string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag, int tier4ID, string tier5Tag, int tier5ID, Vector3  spawnWorldPoint) {
                        
            GameObject go = null;
            go = (GameObject) Object.Instantiate(Resources.Load(XMLLoad.GetTier6Value(xmlhashtable,tier1Tag,tier1ID,tier2Tag,tier2ID,tier3Tag,tier3ID,tier4Tag,tier4ID,tier5Tag,tier5ID,"prefabname",0) as string, typeof(GameObject)), spawnWorldPoint, Quaternion.identity);

            return go;
        }
    
        //destroys the spawned object 
        public static  void DestroyLastSpawnedObject(GameObject lastSpawnedObject, Vector3 spawnWorldPoint) {
            // A null argument does nothing. Otherwise the object is removed from the tracking
            // array, if one exists, before it is destroyed, and Unity carries out the Destroy at
            // the end of the frame.
            if(lastSpawnedObject != null)
            {
                if (spawnedObjects != null)
                    spawnedObjects.Remove(lastSpawnedObject);//remove last object from array
                UnityEngine.Object.Destroy(lastSpawnedObject);// remove object from game
            }
        }
    #endregion
        
    #region GUI to Object Adapter Utilities
        
        // convert a guitextures position to a spawn point	
        public virtual Vector2 GetCategoryPosition  (Hashtable xmlHashtable, string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag, int tier4ID, string tier5Tag, int tier5ID, string tier6Tag, int Tier6ID) {
            
            float tempx = 0;
            float tempy = 0;
            var vPosition = new Vector2();
            
            // Only the "pos" tag reads coordinates. Any other tag returns the default Vector2,
            // which is (0, 0).
            if(tier6Tag == "pos")
            {
                // float.Parse throws when the looked-up value is missing or not numeric, so the
                // data must hold both posx and posy.
                tempx = float.Parse(XMLLoad.GetTier6Value(xmlHashtable,tier1Tag,tier1ID,tier2Tag,tier2ID,tier3Tag,tier3ID,tier4Tag,tier4ID,tier5Tag,tier5ID,"posx",0) as string, System.Globalization.CultureInfo.InvariantCulture);
                Boo.Lang.Builtins.print ("coordinate 1" + tempx);
                
                tempy = float.Parse(XMLLoad.GetTier6Value(xmlHashtable,tier1Tag,tier1ID,tier2Tag,tier2ID,tier3Tag,tier3ID,tier4Tag,tier4ID,tier5Tag,tier5ID,"posy",0) as string, System.Globalization.CultureInfo.InvariantCulture);
                Boo.Lang.Builtins.print("coordinate 2" + tempy);
                
                vPosition = new Vector2(tempx, tempy);
                
                return vPosition;
                
            }

            return vPosition;
        }
    #endregion
    
    #region Item Visual Properties
        /// <summary>
        /// Returns the raw strings for color1, color2 and primary in that order. Nothing is parsed
        /// here, so a missing entry stays null in its slot.
        /// </summary>
        public static  UnityScript.Lang.Array GetItemColor(string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag, int tier4ID, string tier5Tag, int tier5ID) {
            string lhsColor = null;
            lhsColor =  XMLLoad.GetTier6Value(tier1Tag,tier1ID,tier2Tag,tier2ID,tier3Tag,tier3ID,tier4Tag,tier4ID,tier5Tag,tier5ID,"color1",0) as string;
            
            string rhsColor = null;
            rhsColor = XMLLoad.GetTier6Value(tier1Tag,tier1ID,tier2Tag,tier2ID,tier3Tag,tier3ID,tier4Tag,tier4ID,tier5Tag,tier5ID,"color2",0) as string;        
            
             string primary = null;
            primary = XMLLoad.GetTier6Value(tier1Tag,tier1ID,tier2Tag,tier2ID,tier3Tag,tier3ID,tier4Tag,tier4ID,tier5Tag,tier5ID,"primary",0) as string;		
            
            return new UnityScript.Lang.Array(new object[] { lhsColor, rhsColor, primary });
        }
        
        /// <summary>
        /// This overload performs the same three lookups against the supplied hashtable rather than
        /// the one XMLLoad uses by default.
        /// </summary>
        public virtual  UnityScript.Lang.Array GetItemColor(Hashtable xmlHashtable,string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag, int tier4ID, string tier5Tag, int tier5ID) {
            
            string lhsColor = null;
            lhsColor = XMLLoad.GetTier6Value(xmlHashtable,tier1Tag,tier1ID,tier2Tag,tier2ID,tier3Tag,tier3ID,tier4Tag,tier4ID,tier5Tag,tier5ID,"color1",0) as string;
            
            string rhsColor = null;
            rhsColor = XMLLoad.GetTier6Value(xmlHashtable,tier1Tag,tier1ID,tier2Tag,tier2ID,tier3Tag,tier3ID,tier4Tag,tier4ID,tier5Tag,tier5ID,"color2",0) as string;        
            
            string primary = null;
            primary = XMLLoad.GetTier6Value(xmlHashtable,tier1Tag,tier1ID,tier2Tag,tier2ID,tier3Tag,tier3ID,tier4Tag,tier4ID,tier5Tag,tier5ID,"primary",0) as string;		
            
            return new UnityScript.Lang.Array(new object[] { lhsColor, rhsColor, primary });
            
        }
        
        /// <summary>
        /// Builds the UV tile from the uvtilex and uvtiley values. Both must parse as floats, or
        /// float.Parse throws.
        /// </summary>
        public static  Vector2 GetItemUVTile(string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag, int tier4ID, string tier5Tag, int tier5ID) {
        
            var vUVTile = new Vector2();
            vUVTile = new Vector2(      
                                    float.Parse(XMLLoad.GetTier6Value(tier1Tag,tier1ID,tier2Tag,tier2ID,tier3Tag,tier3ID,tier4Tag,tier4ID,tier5Tag,tier5ID,"uvtilex",0) as string, System.Globalization.CultureInfo.InvariantCulture),        
                                    float.Parse(XMLLoad.GetTier6Value(tier1Tag,tier1ID,tier2Tag,tier2ID,tier3Tag,tier3ID,tier4Tag,tier4ID,tier5Tag,tier5ID,"uvtiley",0) as string, System.Globalization.CultureInfo.InvariantCulture)
                                );
            
            return vUVTile;
        }
        
        /// <summary>
        /// This overload reads the same uvtilex and uvtiley values from the supplied hashtable.
        /// </summary>
        public virtual  Vector2 GetItemUVTile(Hashtable xmlHashtable,string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag, int tier4ID, string tier5Tag, int tier5ID) {        

            var vUVTile = new Vector2();
            vUVTile = new Vector2(      
                                    float.Parse(XMLLoad.GetTier6Value(xmlHashtable,tier1Tag,tier1ID,tier2Tag,tier2ID,tier3Tag,tier3ID,tier4Tag,tier4ID,tier5Tag,tier5ID,"uvtilex",0) as string, System.Globalization.CultureInfo.InvariantCulture),        
                                    float.Parse(XMLLoad.GetTier6Value(xmlHashtable,tier1Tag,tier1ID,tier2Tag,tier2ID,tier3Tag,tier3ID,tier4Tag,tier4ID,tier5Tag,tier5ID,"uvtiley",0) as string, System.Globalization.CultureInfo.InvariantCulture)
                                );
            
            return vUVTile;
        }
        
        public virtual  Color GetSwatchColor(Hashtable xmlHashtable, string swatchName) {
            // First finds the index of the swatch whose key matches swatchName under
            // xml/ui/colorpicker. That index then selects which swatch's red, green and blue
            // values are read.
            int tempSwatchCounter = XMLLoad.GetTier4ID(xmlHashtable, "xml",0,"ui",0,"colorpicker",0,"swatch",(System.Object)swatchName);
            
            // Unity's three-argument Color constructor sets alpha to 1.
            Color tempSwatchColor = new Color( 
                            float.Parse(XMLLoad.GetTier5Value(xmlHashtable,"xml",0,"ui",0,"colorpicker",0,"swatch",tempSwatchCounter,"red",0) as string, System.Globalization.CultureInfo.InvariantCulture),
                            float.Parse(XMLLoad.GetTier5Value(xmlHashtable,"xml",0,"ui",0,"colorpicker",0,"swatch",tempSwatchCounter,"green",0) as string, System.Globalization.CultureInfo.InvariantCulture),
                            float.Parse(XMLLoad.GetTier5Value(xmlHashtable,"xml",0,"ui",0,"colorpicker",0,"swatch",tempSwatchCounter,"blue",0) as string, System.Globalization.CultureInfo.InvariantCulture)
                            );
			
            return tempSwatchColor;
        }
    #endregion
    
    #region Array Utilities
        /// <summary>
        /// Returns the index of the largest element, not the value itself, and returns -1 for an
        /// empty array. Each element must be a string holding an integer, or int.Parse throws.
        /// </summary>
        public virtual int ArrayMax(UnityScript.Lang.Array arr) {
            if (arr.length == 0)
                return -1;

            int maxIndex = 0;
            int maxValue = int.Parse(arr[0] as string);

            for (int i = 1; i < arr.length; i++)
            {
                // The strict greater-than keeps the first of any tied maxima, so ["3", "7", "7"]
                // returns 1.
                if (int.Parse(arr[i] as string) > maxValue)
                {
                    maxValue = int.Parse(arr[i] as string);
                    maxIndex = i;
                }
            }

            return maxIndex;
        }
    #endregion
}

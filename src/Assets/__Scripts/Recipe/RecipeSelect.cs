/*
 * Builds a horizontally scrolling recipe picker. Awake loads the uiInit XML, counts its recipe
 * entries and loads one button texture per recipe. Start sizes the buttons and label from the
 * screen. OnGUI draws the label and a scroll view with one tall button per recipe. Picking a
 * recipe stores its index under the RecipeID PlayerPrefs key and loads the Cooking scene once the
 * click sound has played.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RecipeSelect : MonoBehaviour {

	public Utilities u;

	public GameObject bgImage;
	public int numRecipes;
	public Texture[] buttonTextures;
	public float screenWidth;
	public float screenHeight;
	public float designHeight;
	public float borderScreenRatio;
	public float numVisibleRecipes;
	public int buttonWidth;
	public int temp;
	public Vector2 labelSize;
	public Vector2 labelCoordinates;
	public GUIStyle labelGUIStyle;
	public Color labelGUIStyleColor;
	public Vector2 scrollPosition;

	public float audioVolume;
	public AudioClip uiClickAudio;
		
	public RecipeSelect ()
	{
		// Leaves a border of 10% of the screen width on each side, with three recipe buttons
		// filling the remaining 80%.
		borderScreenRatio = 0.1f;
		numVisibleRecipes = 3.0f;
		scrollPosition = Vector2.zero;
	}

	public virtual void Awake ()
	{		
		XMLLoad.LoadXMLHashtable("uiInit"); 
		
		numRecipes = XMLLoad.GetTier3IDCount("xml", 0, "ui", 0, "recipe");
			
		// Loading Texture Arrays
		buttonTextures = new Texture[numRecipes];
		
		for (int i=0; i<numRecipes; i++){
			// Texture i comes from recipe i's buttonTexture value, so buttonTextures stays
			// index-aligned with the RecipeID saved on click.
			buttonTextures[i] = (Texture)Resources.Load(XMLLoad.GetTier4Value("xml", 0, "ui", 0, "recipe", i, "buttonTexture", 0) as string, typeof(Texture));
		}
		
		bgImage = GameObject.Find("Background Image");
		bgImage.guiTexture.texture = (Texture)Resources.Load("background_recipeSelection_tx") as Texture2D;
	}
	
	public virtual void Start ()
	{
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		designHeight = 720f;
		
		// Audio initialization
		audioVolume = 1.0f;
		uiClickAudio = (AudioClip)Resources.Load("Audio/ui_click", typeof(AudioClip));
		
		
		// At 1280 pixels wide: 1280 * (1 - 0.2) / 3 = 341.33, rounded to 341.
		buttonWidth = Mathf.RoundToInt(screenWidth * (1 - (borderScreenRatio * 2)) / numVisibleRecipes);
		
		temp = Mathf.RoundToInt(Utilities.ScaleToHeightCapped(64, designHeight));
		labelSize = new Vector2(Screen.width, temp);
		labelCoordinates = new Vector2(Utilities.ScaleToHeight(640) - (labelSize.x / 2), Utilities.ScaleToHeight(585) - (labelSize.y /2));
		
		labelGUIStyleColor = new Color(1.0f, 1.0f, 1.0f, 0.8f);
		labelGUIStyle = new GUIStyle();
		labelGUIStyle.alignment = TextAnchor.MiddleCenter;
		labelGUIStyle.normal.textColor = labelGUIStyleColor;
		labelGUIStyle.font = (Font)Resources.Load(u.AdjustableFont("LaoUI", 32), typeof(Font));
	}
	
	public virtual void OnGUI ()
	{
		GUI.skin = Resources.Load("GUISkin-old") as GUISkin;	
		
		// Label
		GUI.Label(new Rect(Screen.width/2.0f - labelSize.x/2.0f, labelCoordinates.y, labelSize.x, labelSize.y), "Please select your recipe.", labelGUIStyle);
		
		// The view is exactly numVisibleRecipes buttons wide (3 × 341 = 1023 px at 1280 wide),
		// while the content rect spans every recipe, so with more than three recipes it scrolls
		// horizontally. It starts a quarter of the way down and fills the lower three quarters.
		scrollPosition = GUI.BeginScrollView(
			new Rect(
				Mathf.RoundToInt(screenWidth * borderScreenRatio),
				Mathf.RoundToInt(screenHeight/4), 
				buttonWidth * numVisibleRecipes, 
				Mathf.RoundToInt(screenHeight * 3/4)),
			scrollPosition, new Rect(0, 0, buttonWidth * numRecipes, Mathf.RoundToInt(screenHeight * 3/4)));
		
		for (int i=0; i<numRecipes; i++){
			if ( GUI.Button(new Rect(buttonWidth*i, 0, buttonWidth, Mathf.RoundToInt(screenHeight*3/4)),buttonTextures[i])) {
				// The index is saved before the coroutine starts, so the Cooking scene can read it
				// when it loads after the sound.
				PlayerPrefs.SetInt("RecipeID", i);
				StartCoroutine(PlaySoundLoadLevel(uiClickAudio, audioVolume, "Cooking"));
			}
		}
		
		GUI.EndScrollView();
		
	}

	public virtual IEnumerator PlaySoundLoadLevel ( AudioClip myClip, float audioVolume, string level )
	{
		Utilities.PlaySound( myClip , "audioSource1_pf", audioVolume);
		yield return new WaitForSeconds (myClip.length);
		Application.LoadLevel(level);
	}
	/// <summary>
	/// Calls EtceteraAndroid.showWebView with the page name only when deviceOS is exactly
	/// "android"; any other value goes to Application.OpenURL.
	/// </summary>
	public virtual IEnumerator PlaySoundLoadURL ( AudioClip myClip, float audioVolume, string pageName, string url, string deviceOS)
	{
		Utilities.PlaySound( myClip , "audioSource1_pf", audioVolume);
		yield return new WaitForSeconds (myClip.length);
		if( deviceOS == "android")
			EtceteraAndroid.showWebView ( pageName, url );
		else
			Application.OpenURL(url);
	}
}

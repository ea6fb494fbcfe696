using UnityEngine;
using System.Collections;

[System.Serializable]
public class SoyPals : MonoBehaviour {	
	
	/// <summary>
	/// Must be assigned before Start runs, since LockedCoordinate is called on it.
	/// </summary>
	public Utilities u;
	
	public string hash;
	public string version;
	public string deviceOS;
	public int iteration;
	
	public int temp;
	public bool backButton;
	public Vector2 backButtonSize;
	public Vector2 backButtonCoordinates;
	public GameObject titleObject;
	public Vector2 titleSize;
	public GameObject bgImage;
	public bool copyright;
	public Vector2 copyrightSize;
	public Vector2 copyrightCoordinates;
	
	public Vector2 soyPalsAppButtonSize;
	public Vector2 soyPalsAppButtonCoordinates;
	
	public float audioVolume;
	public AudioClip uiClickAudio;
	
	public SoyPals (){}

	public virtual void Start ()
	{
		PlayerPrefs.SetString("Level", Application.loadedLevelName);
		version = "full";
		deviceOS = "android";
		hash = "hashcode";

		bgImage = GameObject.Find("Background Image");
		
		float designHeight = 720f;
		float screenW = Screen.width;
		float screenH = Screen.height;
		// Uses the same aspect rule as the other menu screens: below 16:9 the x scale becomes
		// 1.7777778 / scrRatio, otherwise x is set to 1 and y is multiplied by scrRatio /
		// 1.7777778.
		float scrRatio = screenW / screenH;
		
		// Background scaling
		if ((1.7777778f / scrRatio) >= 1) {
			float widthRatio = 1.7777778f / scrRatio;
			Vector3 myV3 = bgImage.transform.localScale;
			myV3.x = widthRatio;
			bgImage.transform.localScale = myV3;
		} else {
			float bgScaleX = 1;
			Vector3 myV3 = bgImage.transform.localScale;
			myV3.x = bgScaleX;
			bgImage.transform.localScale = myV3;
			float heightRatio = bgImage.transform.localScale.y * (scrRatio / 1.7777778f);
			myV3 = bgImage.transform.localScale;
			myV3.y = heightRatio;
			bgImage.transform.localScale = myV3;
		}
		
		audioVolume = 1.0f;
		uiClickAudio = (AudioClip)Resources.Load("Audio/ui_click", typeof(AudioClip));

		temp = Mathf.RoundToInt(Utilities.ScaleToHeight(200));
		copyrightSize = new Vector2(temp, temp/2);
		copyrightCoordinates = new Vector2(u.LockedCoordinate(275) - (copyrightSize.x/2), Utilities.ScaleToHeight(730) - (copyrightSize.y/2));

		copyrightSize = new Vector2(temp, temp/2);
		copyrightCoordinates = new Vector2(u.LockedCoordinate(665) - (copyrightSize.x/2), Utilities.ScaleToHeight(730) - (copyrightSize.y/2));

		temp = Mathf.RoundToInt(Utilities.ScaleToHeight(64));
		// The back button is a square twice the rounded 64-unit size, shifted 5% of its width past
		// the left edge (a negative x) and centred on design y 42.
		backButtonSize = new Vector2(temp * 2, temp * 2);
		backButtonCoordinates = new Vector2(backButtonSize.x * -0.05f, Utilities.ScaleToHeight(42) - (backButtonSize.y/2));

		temp = Mathf.RoundToInt(Utilities.ScaleToHeight(100));
		soyPalsAppButtonSize = new Vector2(temp, temp);
		// The store button is a square of side s placed 1.2s in from the right edge. Its y is
		// derived from its width: 0.7s - s/2 = 0.2s, so at s = 100 pixels it sits 20 pixels below
		// the top.
		soyPalsAppButtonCoordinates = new Vector2(screenW - (soyPalsAppButtonSize.x * 1.2f), (soyPalsAppButtonSize.x * 0.7f) - (soyPalsAppButtonSize.y/2));
	}
	
	public virtual void OnGUI ()
	{
		GUI.skin = Resources.Load("GUISkin") as GUISkin;

		if( GUI.Button(new Rect((int)soyPalsAppButtonCoordinates.x, (int)soyPalsAppButtonCoordinates.y, soyPalsAppButtonSize.x, soyPalsAppButtonSize.y),(Texture)Resources.Load("ui_button_appstore_tx", typeof(Texture)))){
			// The literal "android" selects the web-view branch of PlaySoundLoadURL, whatever the
			// deviceOS field holds.
			StartCoroutine(PlaySoundLoadURL( uiClickAudio , audioVolume, "Soy Pals App", "https://play.google.com/store/apps/details?id=com.examplestudio.soypals", "android"));
		}

		// Drawn as a button only to show the image; its click result is ignored.
		GUI.Button(new Rect((int)copyrightCoordinates.x, (int)copyrightCoordinates.y, copyrightSize.x, copyrightSize.y),(Texture)Resources.Load("art_copyright_brinovo_tx", typeof(Texture)));
		if( GUI.Button(new Rect(backButtonCoordinates.x, backButtonCoordinates.y, backButtonSize.x, backButtonSize.y),(Texture)Resources.Load("ui_back_tx", typeof(Texture)))){
			StartCoroutine(PlaySoundLoadLevel( uiClickAudio , audioVolume, "splashScreen"));
		}

	}
	
	/// <summary>
	/// The wait of myClip.length seconds lets the click sound play before the scene load.
	/// </summary>
	public virtual IEnumerator PlaySoundLoadLevel ( AudioClip myClip, float audioVolume, string level )
	{
		Utilities.PlaySound( myClip , "audioSource1_pf", audioVolume);
		yield return new WaitForSeconds (myClip.length);
		Application.LoadLevel(level);
	}
	/// <summary>
	/// Takes deviceOS as a parameter, so the caller decides between EtceteraAndroid.showWebView
	/// (exactly "android") and Application.OpenURL.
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

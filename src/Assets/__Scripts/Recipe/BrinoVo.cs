/*
 * Lays out and draws a credits-style screen with Unity's immediate-mode GUI. Start runs once: it
 * stores the current scene name in PlayerPrefs, stretches the background object to the screen's
 * aspect ratio, and computes every image's size and position from the screen height. OnGUI then
 * reads those fields on each GUI event to draw image buttons. The website and back buttons start a
 * coroutine that plays the click sound, waits for the clip's length, then opens the page or loads
 * the scene. The three social buttons play the sound and open their page at once.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BrinoVo : MonoBehaviour {	
	
	public Doll d;
	/// <summary>
	/// Must be assigned before Start runs, because LockedCoordinate is called on this instance
	/// while the other layout helpers are called statically.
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
	
	public Vector2 talmefenTitleSize;
	public Vector2 talmefenTitleCoordinates;
	public Vector2 talmefenHeaderSize;
	public Vector2 talmefenHeaderCoordinates;
	public Vector2 talmefenWebsiteButtonSize;
	public Vector2 talmefenWebsiteButtonCoordinates;
	public Vector2 talmefenCopyrightSize;
	public Vector2 talmefenCopyrightCoordinates;
	public Vector2 talmefenFacebookButtonSize;
	public Vector2 talmefenFacebookButtonCoordinates;
	public Vector2 talmefenTwitterButtonSize;
	public Vector2 talmefenTwitterButtonCoordinates;
	public Vector2 talmefenLinkedInButtonSize;
	public Vector2 talmefenLinkedInButtonCoordinates;
	
	public float audioVolume;
	public AudioClip uiClickAudio;
	
	public BrinoVo (){}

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
		// scrRatio is width over height; comparing it with 1.7777778 (16:9) decides which
		// background axis gets stretched, and an exact 16:9 screen takes the first branch with x
		// scale 1.
		float scrRatio = screenW / screenH;
		
		// Background scaling
		if ((1.7777778f / scrRatio) >= 1) {
			// Screens narrower than 16:9 widen the background on x; at 1280x960, scrRatio is
			// 1.3333 and the x scale becomes 1.7777778 / 1.3333 = 1.3333.
			float widthRatio = 1.7777778f / scrRatio;
			Vector3 myV3 = bgImage.transform.localScale;
			myV3.x = widthRatio;
			bgImage.transform.localScale = myV3;
		} else {
			// Wider screens keep x at 1 and instead multiply the existing y scale by scrRatio /
			// 1.7777778; at 2560x1080 (ratio 2.370) y grows by about 1.333.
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
		uiClickAudio = (AudioClip)Resources.Load("Audio/clothes", typeof(AudioClip));

		// temp is scratch: each block rounds a height-scaled design size to whole pixels, derives
		// one or more sizes from it, and the next block overwrites it.
		temp = Mathf.RoundToInt(Utilities.OffsetCoordinateByScaledHeight(200));
		copyrightSize = new Vector2(temp, temp/2);
		copyrightCoordinates = new Vector2(u.LockedCoordinate(275) - (copyrightSize.x/2), Utilities.OffsetCoordinateByScaledHeight(730) - (copyrightSize.y/2));

		talmefenCopyrightSize = new Vector2(temp, temp/2);
		talmefenCopyrightCoordinates = new Vector2(u.LockedCoordinate(665) - (talmefenCopyrightSize.x/2), Utilities.OffsetCoordinateByScaledHeight(730) - (talmefenCopyrightSize.y/2));

		temp = Mathf.RoundToInt(Utilities.OffsetCoordinateByScaledHeight(32));
		// The back button is twice as wide as tall, sits one eighth of its width in from the left
		// edge, and is centred vertically on design y 20.
		backButtonSize = new Vector2(temp * 2, temp);
		backButtonCoordinates = new Vector2(backButtonSize.x * 0.125f, Utilities.OffsetCoordinateByScaledHeight(20) - (backButtonSize.y/2));

		temp = Mathf.RoundToInt(Utilities.OffsetCoordinateByScaledHeight(600));
		talmefenTitleSize = new Vector2(temp, temp/2);
		// Title and header are left-anchored at locked x 200 rather than centred; only their y
		// (225 and 578) is centred. The header is 16 times as wide as it is tall.
		talmefenTitleCoordinates = new Vector2(u.LockedCoordinate(200), Utilities.OffsetCoordinateByScaledHeight(225) - (talmefenTitleSize.y/2));

		temp = Mathf.RoundToInt(Utilities.OffsetCoordinateByScaledHeight(32));
		talmefenHeaderSize = new Vector2(temp * 16, temp);
		talmefenHeaderCoordinates = new Vector2(u.LockedCoordinate(200), Utilities.OffsetCoordinateByScaledHeight(578) - (talmefenHeaderSize.y/2));
		
		temp = Mathf.RoundToInt(Utilities.OffsetCoordinateByScaledHeight(800));
		talmefenWebsiteButtonSize = new Vector2(temp, temp/2);
		// The website button is centred on locked x 1100 and design y 390.
		talmefenWebsiteButtonCoordinates = new Vector2(u.LockedCoordinate(1100) - (talmefenWebsiteButtonSize.x/2), Utilities.OffsetCoordinateByScaledHeight(390) - (talmefenWebsiteButtonSize.y/2));
		
		temp = Mathf.RoundToInt(Utilities.OffsetCoordinateByScaledHeight(32));
		talmefenFacebookButtonSize = new Vector2(temp, temp);
		// The three social icons share one square size s and sit 4.5s, 3s and 1.5s in from the
		// right screen edge, leaving s/2 between neighbours and s/2 at the edge; with s = 40 their
		// x values are W-180, W-120 and W-60.
		talmefenFacebookButtonCoordinates = new Vector2(screenW-(talmefenFacebookButtonSize.x*4.5f), Utilities.OffsetCoordinateByScaledHeight(22) - (talmefenFacebookButtonSize.y/2));

		talmefenLinkedInButtonSize = new Vector2(temp, temp);
		talmefenLinkedInButtonCoordinates = new Vector2(screenW-(talmefenLinkedInButtonSize.x*3), Utilities.OffsetCoordinateByScaledHeight(22) - (talmefenLinkedInButtonSize.y/2));

		talmefenTwitterButtonSize = new Vector2(temp, temp);
		talmefenTwitterButtonCoordinates = new Vector2(screenW-(talmefenTwitterButtonSize.x*1.5f), Utilities.OffsetCoordinateByScaledHeight(22) - (talmefenTwitterButtonSize.y/2));
	}
	
	public virtual void OnGUI ()
	{
		// The skin is loaded by name on every GUI event and styles all the buttons drawn after it.
		GUI.skin = Resources.Load("GUISkin") as GUISkin;
		
		// Buttons whose return value is ignored only display their texture; clicking them does
		// nothing.
		GUI.Button(new Rect((int)copyrightCoordinates.x, (int)copyrightCoordinates.y, copyrightSize.x, copyrightSize.y),(Texture)Resources.Load("art_copyright_pmv_tx", typeof(Texture)));

		GUI.Button(new Rect((int)talmefenTitleCoordinates.x, (int)talmefenTitleCoordinates.y, talmefenTitleSize.x, talmefenTitleSize.y),(Texture)Resources.Load("art_title_talmefen_tx", typeof(Texture)));
		GUI.Button(new Rect((int)talmefenHeaderCoordinates.x, (int)talmefenHeaderCoordinates.y, talmefenHeaderSize.x, talmefenHeaderSize.y),(Texture)Resources.Load("art_header_talmefen_tx", typeof(Texture)));

		if( GUI.Button(new Rect((int)talmefenWebsiteButtonCoordinates.x, (int)talmefenWebsiteButtonCoordinates.y, talmefenWebsiteButtonSize.x, talmefenWebsiteButtonSize.y),(Texture)Resources.Load("ui_button_talmefen_tx", typeof(Texture)))){
			// The page opens through the coroutine, so the click sound plays for its full length
			// first; the social buttons below open their page in the same frame instead.
			StartCoroutine(playSoundLoadURL(uiClickAudio, audioVolume, "http://www.studio.example"));
		}
		if( GUI.Button(new Rect((int)talmefenFacebookButtonCoordinates.x, (int)talmefenFacebookButtonCoordinates.y, talmefenFacebookButtonSize.x, talmefenFacebookButtonSize.y),(Texture)Resources.Load("ui_button_ghfacebook_tx", typeof(Texture)))){
			Utilities.PlaySound( uiClickAudio , "audioSource1_pf", audioVolume);
			Application.OpenURL("http://www.facebook.com/examplestudio");
		}
		if( GUI.Button(new Rect((int)talmefenLinkedInButtonCoordinates.x, (int)talmefenLinkedInButtonCoordinates.y, talmefenLinkedInButtonSize.x, talmefenLinkedInButtonSize.y),(Texture)Resources.Load("ui_button_ghlinkedin_tx", typeof(Texture)))){
			Utilities.PlaySound( uiClickAudio , "audioSource1_pf", audioVolume);
			Application.OpenURL("http://www.linkedin.com/company/examplestudio");
		}
		if( GUI.Button(new Rect((int)talmefenTwitterButtonCoordinates.x, (int)talmefenTwitterButtonCoordinates.y, talmefenTwitterButtonSize.x, talmefenTwitterButtonSize.y),(Texture)Resources.Load("ui_button_ghtwitter_tx", typeof(Texture)))){
			Utilities.PlaySound( uiClickAudio , "audioSource1_pf", audioVolume);
			Application.OpenURL("http://www.twitter.com/examplestudio");
		}
		GUI.Button(new Rect((int)talmefenCopyrightCoordinates.x, (int)talmefenCopyrightCoordinates.y, talmefenCopyrightSize.x, talmefenCopyrightSize.y),(Texture)Resources.Load("art_copyright_talmefen_tx", typeof(Texture)));

		if( GUI.Button(new Rect(backButtonCoordinates.x, backButtonCoordinates.y, backButtonSize.x, backButtonSize.y),(Texture)Resources.Load("ui_button_backgh_tx", typeof(Texture)))){
			StartCoroutine(playSoundLoadLevel(uiClickAudio, audioVolume, "splashScreen"));
		}
	}
	
	/// <summary>
	/// Plays the clip through audioSource1_pf, suspends for the clip's length in seconds, then
	/// loads the named scene, so the scene changes only after the sound has had time to play.
	/// </summary>
	public virtual IEnumerator playSoundLoadLevel ( AudioClip myClip, float audioVolume, string level )
	{
		Utilities.PlaySound( myClip , "audioSource1_pf", audioVolume);
		yield return new WaitForSeconds (myClip.length);
		Application.LoadLevel(level);
	}
	/// <summary>
	/// Follows the same sequence as playSoundLoadLevel, but ends by handing the URL to
	/// Application.OpenURL.
	/// </summary>
	public virtual IEnumerator playSoundLoadURL ( AudioClip myClip, float audioVolume, string url )
	{
		Utilities.PlaySound( myClip , "audioSource1_pf", audioVolume);
		yield return new WaitForSeconds (myClip.length);
			Application.OpenURL(url);
	}
}

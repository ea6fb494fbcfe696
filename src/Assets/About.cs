using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[Serializable]
public class About : MonoBehaviour {

	public Doll d;
	public Utilities u;
	public string hash, version, deviceOS;
	public int iteration, temp;
	public bool backButton;
	public Vector2 backButtonSize, backButtonCoordinates;
	public GameObject titleObject;
	public Vector2 titleSize;
	public GameObject bgImage;
	public bool copyright;
	public Vector2 copyrightSize, copyrightCoordinates;
	public string creditsText;
	public Vector2 creditsScrollPosition;
	public Vector2 creditsTextSize, creditsTextCoordinates;
	public bool creditsHeader;
	public Vector2 creditsHeaderSize, creditsHeaderCoordinates;
	public string privacyPolicyText;
	public Vector2 privacyPolicyScrollPosition;
	public Vector2 privacyPolicyTextSize, privacyPolicyCoordinates;
	public bool privacyPolicyHeader;
	public Vector2 privacyPolicyHeaderSize, privacyPolicyHeaderCoordinates;
	public string legalText;
	public Vector2 legalScrollPosition;
	public Vector2 legalTextSize, legalTextCoordinates;
	public bool legalHeader;
	public Vector2 legalHeaderSize, legalHeaderCoordinates;
	public float audioVolume;
	public AudioClip uiClickAudio;

	/// <summary>
	/// Values saved on the scene object replace these constructor defaults after construction.
	/// </summary>
	public About() {
		// Set each text item's scroll position to the '0,0' coordinates.
		creditsText = "Executive Producers\nAlice Morgan\nBeth Carlson\nCarol R. Hayes\n\nCreated at Talmefen Studios, Maple Grove, USA\n\nProducers\nDana Whitfield\nEvan Hayes\n\nProduction Coordinator\nFiona Lane-Porter\n\nLead Programmer\nGavin Shaw\n\nAdditional Programming\nEvan Hayes\n\nGame Designers\nDana Whitfield\nGavin Shaw\n\nIllustrators\nHenry Lee Dalton\nIan Marsh Cole\n\nBookkeeper\nJack Whitfield";
		creditsScrollPosition = Vector2.zero;
		privacyPolicyText = "Click here to review the privacy policy.\n\nSubject to change without notice.";
		privacyPolicyScrollPosition = Vector2.zero;
		legalText = "Click here to review the terms of use.\n\nSubject to change without notice.";
		legalScrollPosition = Vector2.zero;
	}

	public void Start () {
		// Save the current scene so that subsequent scenes will know which one we came from, so they can return if needed.
		PlayerPrefs.SetString("Level", Application.loadedLevelName);

		// Set up the version and device OS, which are included in the tracking hash code.
		version = "full";
		deviceOS = "android";
		iteration = 0;

		// Create a hash for one-click tracking.
		hash = "hashcode";

		// Create a GUIScaled full screen background image.
		bgImage = GameObject.Find("Background Image");
		float defaultUnityAspectRatio = 16.0f / 9.0f;
		float deviceAspectRatio = (float) Screen.width / Screen.height;
		// Takes this branch when the screen is 16:9 or narrower. A 16:10 screen gives 1.778 / 1.6
		// = 1.111 as the horizontal scale.
		if (!((defaultUnityAspectRatio / deviceAspectRatio) < 1.0f)) {
			// Scale it horizontally if its aspect ratio is less than 16x9 (a 4x3 device will be scaled exactly 33.3%).
			float widthRatio = defaultUnityAspectRatio / deviceAspectRatio;
			Vector3 tempVector3 = bgImage.transform.localScale;
			tempVector3.x = widthRatio;
			bgImage.transform.localScale = tempVector3;
		} else {
			// Attach the image to the left side of the screen.
			Vector3 tempVector3 = bgImage.transform.localScale;
			tempVector3.x = 1;
			bgImage.transform.localScale = tempVector3;
			// Scale it vertically if its aspect ratio is greater than 16x9.
			float heightRatio = bgImage.transform.localScale.y * (deviceAspectRatio / defaultUnityAspectRatio);
			tempVector3 = bgImage.transform.localScale;
			tempVector3.y = heightRatio;
			bgImage.transform.localScale = tempVector3;
		}

		audioVolume = 1.0f;
		uiClickAudio = (AudioClip) Resources.Load("Audio/ui_click", typeof(AudioClip));

		// Calculate some sizes based on constants scaled to the current screen.
		temp = Mathf.RoundToInt(Utilities.OffsetCoordinateByScaledHeight(200));
		// temp is an int, so temp / 2 truncates. For example, 201 gives a height of 100.
		copyrightSize = new Vector2(temp, temp / 2);
		copyrightCoordinates = new Vector2(u.LockedCoordinate(275) - copyrightSize.x / 2, Utilities.OffsetCoordinateByScaledHeight(730) - copyrightSize.y / 2);

		// Calculate the 'back' button size and coordinates based on constants scaled to the current screen.
		temp = Utilities.ScaleToHeight(64);
		backButtonSize = new Vector2(temp * 2, temp * 2);
		// A negative x pushes 5% of the button past the left screen edge.
		backButtonCoordinates = new Vector2(backButtonSize.x * -0.05f, Utilities.ScaleToHeight(42) - backButtonSize.y / 2);

		// Create a game object for the title image based on constants scaled to the current screen.
		temp = Mathf.RoundToInt(Utilities.OffsetCoordinateByScaledHeight(800));
		titleSize = new Vector2(temp, temp / 2);
		titleObject = new GameObject("titleObject", typeof(GUITexture));
		// The x and y values are viewport fractions (0 to 1). The z value orders this texture
		// against other GUI textures.
		titleObject.transform.position = new Vector3(0.275f, 0.9f, 0.7f);
		// With a zero scale, the GUITexture's on-screen size comes only from pixelInset, which is
		// set below.
		titleObject.transform.localScale = Vector3.zero;
		titleObject.guiTexture.texture = (Texture) Resources.Load("art_title_soyPalsKitchen_tx", typeof(Texture));
		titleObject.layer = 8;

		// Position the title image; adjust the image's pivot to its center, so it will be scaled in the center of the screen.
		temp = Mathf.RoundToInt(Utilities.OffsetCoordinateByScaledHeight(380));
		titleSize = new Vector2(temp, temp / 2);
		// The inset is centred on the transform position, so the image is centred on the 0.275 and
		// 0.9 viewport point.
		titleObject.transform.guiTexture.pixelInset = new Rect(-1 * (titleSize.x * 0.5f), -1 * (titleSize.y * 0.5f), titleSize.x, titleSize.y);

		// Define the size and coordinates for each panel's header based on the screen's scaling.
		temp = Mathf.RoundToInt(Utilities.OffsetCoordinateByScaledHeight(48));
		creditsHeaderSize = new Vector2(temp * 4, temp * 4);
		creditsHeaderCoordinates = new Vector2(u.LockedCoordinate(125), Utilities.OffsetCoordinateByScaledHeight(130) - temp * 1.5f);

		privacyPolicyHeaderSize = new Vector2(temp * 8, temp * 8);
		privacyPolicyHeaderCoordinates = new Vector2(u.LockedCoordinate(540), Utilities.OffsetCoordinateByScaledHeight(130) - temp * 3.5f);

		legalHeaderSize = new Vector2(temp * 8, temp * 8);
		legalHeaderCoordinates = new Vector2(u.LockedCoordinate(635), Utilities.OffsetCoordinateByScaledHeight(395) - temp * 3.5f);

		// Define the size and coordinates for each panel's text area based on the screen's scaling.
		creditsTextSize = new Vector2(Mathf.RoundToInt(Utilities.OffsetCoordinateByScaledHeight(425)), Mathf.RoundToInt(Utilities.OffsetCoordinateByScaledHeight(410)));
		creditsTextCoordinates = new Vector2(u.LockedCoordinate(415) - creditsTextSize.x / 2, Utilities.OffsetCoordinateByScaledHeight(410) - creditsTextSize.y / 2);

		privacyPolicyTextSize = new Vector2(Mathf.RoundToInt(Utilities.OffsetCoordinateByScaledHeight(425)), Mathf.RoundToInt(Utilities.OffsetCoordinateByScaledHeight(160)));
		privacyPolicyCoordinates = new Vector2(u.LockedCoordinate(882) - privacyPolicyTextSize.x / 2, Utilities.OffsetCoordinateByScaledHeight(284) - privacyPolicyTextSize.y / 2);

		legalTextSize = new Vector2(Mathf.RoundToInt(Utilities.OffsetCoordinateByScaledHeight(425)), Mathf.RoundToInt(Utilities.OffsetCoordinateByScaledHeight(160)));
		legalTextCoordinates = new Vector2(u.LockedCoordinate(882) - legalTextSize.x / 2, Utilities.OffsetCoordinateByScaledHeight(547) - legalTextSize.y / 2);
	}

	// Draw interface.
	public void OnGUI() {
		// Apply a custom GUISkin to the interface.
		GUI.skin = Resources.Load("ui_GUISkin") as GUISkin;

		GUI.Label(new Rect((int) copyrightCoordinates.x, (int) copyrightCoordinates.y, copyrightSize.x, copyrightSize.y), (Texture) Resources.Load("art_copyright_brinoVo_tx", typeof(Texture)));

		GUI.Label(new Rect((int) creditsHeaderCoordinates.x, (int) creditsHeaderCoordinates.y, creditsHeaderSize.x, creditsHeaderSize.y), (Texture) Resources.Load("art_header_credits_tx", typeof(Texture)));
		GUILayout.BeginArea(new Rect(creditsTextCoordinates.x, creditsTextCoordinates.y, creditsTextSize.x, creditsTextSize.y));
		// The returned position is stored back each frame so the scroll offset persists between
		// GUI events.
		creditsScrollPosition = GUILayout.BeginScrollView(creditsScrollPosition, GUILayout.ExpandHeight(false));
		// The label width follows the background's horizontal scale, minus the scrollbar width and
		// one pixel, so the text wraps beside the scrollbar. Changing the scale code in Start
		// changes this width.
		GUILayout.Label(creditsText, GUILayout.ExpandHeight(true), GUILayout.Width(Screen.width * 0.24f * bgImage.guiTexture.transform.localScale.x - GUI.skin.verticalScrollbar.fixedWidth - 1));
		GUILayout.EndScrollView();
		GUILayout.EndArea();

		GUI.Label(new Rect((int) privacyPolicyHeaderCoordinates.x, (int) privacyPolicyHeaderCoordinates.y, privacyPolicyHeaderSize.x, privacyPolicyHeaderSize.y), (Texture) Resources.Load("art_header_privacypolicy_tx", typeof(Texture)));
		GUILayout.BeginArea(new Rect(privacyPolicyCoordinates.x, privacyPolicyCoordinates.y, privacyPolicyTextSize.x, privacyPolicyTextSize.y));
		if (GUILayout.Button(privacyPolicyText)) {
			Application.OpenURL("http://www.studio.example/soypalskitchen_privacypolicy.php");
		}
		GUILayout.EndArea();

		GUI.Label(new Rect((int) legalHeaderCoordinates.x, (int) legalHeaderCoordinates.y, legalHeaderSize.x, legalHeaderSize.y), (Texture) Resources.Load("art_header_termsofuse_tx", typeof(Texture)));
		GUILayout.BeginArea(new Rect(legalTextCoordinates.x, legalTextCoordinates.y, legalTextSize.x, legalTextSize.y));
		if (GUILayout.Button(legalText)) {
			Application.OpenURL("http://www.studio.example/soypalskitchen_termsofuse.php");
		}
		GUILayout.EndArea();

		if (GUI.Button (new Rect(backButtonCoordinates.x, backButtonCoordinates.y, backButtonSize.x, backButtonSize.y), (Texture) Resources.Load ("ui_back_tx", typeof(Texture)))) {
			StartCoroutine(this.PlaySoundLoadLevel(uiClickAudio, audioVolume, "splashScreen"));
		}
	}

	// Play the click sound and delay loading the next level so the sound has time to play.
	public IEnumerator PlaySoundLoadLevel(AudioClip myClip, float audioVolume, string level) {
		Utilities.PlaySound(myClip, "audioSource1_pf", audioVolume);
		// The wait lasts the clip's length, so uiClickAudio must have loaded. A null clip throws
		// here and the level never loads.
		yield return new WaitForSeconds(myClip.length);
		Application.LoadLevel(level);
	}

	// Play the click sound and delay opening the URL so the sound has time to play.
	public IEnumerator PlaySoundLoadURL(AudioClip myClip, float audioVolume, string url) {
		Utilities.PlaySound(myClip, "audioSource1_pf", audioVolume);
		yield return new WaitForSeconds(myClip.length);
		Application.OpenURL(url);
	}
}

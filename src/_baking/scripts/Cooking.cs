/*
 * Runs a step-by-step baking scene. Start reads the recipe chosen in PlayerPrefs through XMLLoad
 * into step task strings, a deduplicated ingredient table with textures, and measuring-device
 * textures with their allowed quantities, then starts NextStep after two seconds. NextStep waits
 * for the previous step's animation, advances currentStep, swaps the background behind a scrolling
 * blur, and shows or parks each prop by moving it to x=0 or x=100 according to the task string. On
 * "add" steps OnGUI draws an ingredient and measure menu: a correct pick calls NextStep again,
 * while a wrong one plays FeedbackBurst. Pour and Interstitial script sprite-sheet animations, and
 * Pour starts NextStep itself when done; after the last step the "eating" level loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All scene state lives in these public fields, which several coroutines can read and write while
/// they run at the same time. donePouring, doBlurNow and moveMixerFollow act as hand-off flags
/// between Update, NextStep and Pour.
/// </summary>
[System.Serializable]
public class Cooking : MonoBehaviour
	{
	/// <summary>
	/// Captured once in Start, so a resolution change later in the scene is not picked up by the
	/// blur or background scaling.
	/// </summary>
	public	float		screenWidth;
	public	float		screenHeight;
	/// <summary>
	/// Width divided by height, for example 1920/1080 = 1.778. It scales the blur quad and divides
	/// the blur scroll speed.
	/// </summary>
	public	float		screenRatio;
	/// <summary>
	/// Multiplier in Blur: each frame the blur texture offset grows by deltaTime / screenRatio *
	/// blurSpeed.
	/// </summary>
	public	float		blurSpeed = 20;
	/// <summary>
	/// Equals stepTasks.Length. NextStep loads the "eating" level when currentStep reaches this
	/// count.
	/// </summary>
	public	int			numSteps;
	/// <summary>
	/// One task keyword per step, such as "add", "mix", "pour" or "temperature_a_b". NextStep
	/// matches whole words with Equals and the dial forms with Contains plus a split on '_'.
	/// </summary>
	public	string[]	stepTasks;
	/// <summary>
	/// -1 means no step has started, so the first NextStep call skips waiting on a previous step
	/// and increments to 0.
	/// </summary>
	public	int			currentStep = -1;

	/// <summary>
	/// Switches OnGUI between the step UI and the scrolling full-recipe text. The recipe icon
	/// button sets it and the full-screen button clears it.
	/// </summary>
	public	bool		showingFullRecipe = false;
	public	GameObject	backgroundImage;
	public	GameObject	backgroundImage2;
	/// <summary>
	/// Stays parked at x equal to its own x scale. Update moves it to x=0 only while doBlurNow is
	/// set.
	/// </summary>
	public	GameObject	blurImage;
	public	Vector2		scrollPosition = Vector2.zero;
	/// <summary>
	/// Set by NextStep while the background texture is swapped and cleared at the end of NextStep;
	/// Update checks it every frame.
	/// </summary>
	public	bool		doBlurNow = false;
	public	GameObject	interstitialImage;

	public	int			recipeID;
	/// <summary>
	/// Maps ingredient name to its XML ingredient ID. Names repeated across steps overwrite the
	/// same key, so each name appears once.
	/// </summary>
	public	Hashtable	ingredientList;
	public	string		fullRecipeText;
	public	int			numIngredients;
	public	int			numUniqueIngredients;
	/// <summary>
	/// Filled in Hashtable enumeration order, not recipe order. targetIngredientNum and the
	/// ingredient buttons index this array, so only the name match in NextStep links a recipe
	/// ingredient to its slot.
	/// </summary>
	public	Texture2D[]	ingredientTextures;
	public	int			numMeasuringDevices;
	public	Texture2D[]	measuringDevices;
	/// <summary>
	/// Keyed by boxed device index j, with a string[] of that device's quantity values as strings;
	/// OnGUI parses them as invariant-culture floats when comparing.
	/// </summary>
	public	Hashtable	measurementQuantities;
	public	Vector2		ingredientScrollView = Vector2.zero;
	public	Vector2		measuringDeviceScrollView = Vector2.zero;
	public	GameObject	dial;
	public	bool		showingMenu = false;
	/// <summary>
	/// Text drawn in the instruction panel; replaced by the current step's XML "text" at the end of
	/// NextStep.
	/// </summary>
	public	string		instructions = "The recipe instructions go here.";

	/// <summary>
	/// Menu selection state. measuringDeviceSelected switches the right-hand column from device
	/// buttons to quantity buttons, and targetIngredientSelected means the correct ingredient was
	/// clicked.
	/// </summary>
	public	bool		measuringDeviceSelected = false;
	/// <summary>
	/// Expected answers for the current "add" step, read in NextStep from the step's first
	/// ingredient: its name, its unit (the name "unit" means counted items) and its amount as a
	/// string.
	/// </summary>
	public	string		targetIngredient;
	public	int			targetIngredientNum;
	public	bool		targetIngredientSelected = false;
	public	string		targetMeasuringDevice;
	public	string		targetMeasurementAmount;
	/// <summary>
	/// Raised by one for each finished "add" step and capped at 3 by Mathf.Min.
	/// </summary>
	public	int			bowlLevel;

	/// <summary>
	/// When true, OnGUI shows a large button that advances to the next step and then clears this
	/// flag.
	/// </summary>
	public	bool		placeholderButton = false;

	/// <summary>
	/// Art names parallel to burstAudioChoices by index; Interstitial uses one random index for
	/// both, so the sound and the art match.
	/// </summary>
	public	string[]	burstChoices;
	public	GameObject	prefab;
	public	IngredientManagement	bowlIngredients;

	public	float		audioVolume;
	/// <summary>
	/// Start fades the background music from musicVolumeIn (set to audioVolume, 1.0) down to
	/// musicVolumeOut (0.3).
	/// </summary>
	public	float		musicVolumeIn,
						musicVolumeOut;
	public	AudioClip	blurAudio;
	public	AudioClip[]	burstFeedbackAudio;
	public	AudioClip[]	burstAudioChoices;
	public	AudioClip	interstitialAudio;
	public	AudioClip	sprayAudio;
	public	AudioClip	mixerAudio;
	public	AudioClip	uiClickAudio;

	/// <summary>
	/// Gate that lets only one Pour body run at a time. Pour waits while it is false, clears it at
	/// entry and sets it again only after its cleanup.
	/// </summary>
	public	bool		donePouring = true;

	public	GameObject	mixerFollow;
	/// <summary>
	/// While true, Update slides mixerFollow right toward x=4 and clears the flag on arrival; Pour
	/// in the separateEggs case sets it and polls for that.
	/// </summary>
	public	bool		moveMixerFollow;

	/// <summary>
	/// Index into measuringDevices, or -1 when the item is counted ("unit") rather than measured
	/// with a device.
	/// </summary>
	public	int			selectedMeasuringDeviceNum;
	public	bool		anyMeasuringDeviceSelected;

	/// <summary>
	/// Loads "uiInit" into XMLLoad here because Unity runs Awake before Start, and Start
	/// immediately reads recipe values from it. bowlIngredients is only assigned when a bowlFront
	/// object exists.
	/// </summary>
	public void Awake()
		{
		XMLLoad.LoadXMLHashtable("uiInit");
		if (GameObject.Find("bowlFront") != null) bowlIngredients = (GameObject.Find("bowlFront").GetComponent(typeof(IngredientManagement))) as IngredientManagement;
		}
	
	// Use this for initialization
	public IEnumerator Start()
		{
		// Start is a coroutine: it does all loading at once, shows "START THE RECIPE NOW!" for two
		// seconds, and then hands off to NextStep.
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		
		screenRatio = screenWidth/screenHeight;
		backgroundImage = GameObject.Find("Background Image");
		
		// Fallback when the scene has no "Background Image": it builds a GUITexture object on
		// layer 8 at viewport centre (0.5, 0.5) with the kitchen texture, so later scaling and
		// texture swaps always have a target.
		if (backgroundImage == null) {
			backgroundImage = new GameObject();
			backgroundImage.name = "Background Image, take 2";
			backgroundImage.layer=8;
			backgroundImage.AddComponent(typeof(GUITexture));
			backgroundImage.transform.localPosition = new Vector3(0.5f, 0.5f, 0.5f);
			backgroundImage.guiTexture.texture = (Texture)Resources.Load("background_kitchenAll_tx", typeof(Texture));
			}

		// Second background, used for the full recipe view; OnGUI switches its layer between 8 and
		// 0 and assigns its texture.
		backgroundImage2 = GameObject.Find("Background Image - Recipe");
		
		audioVolume = 1.0f;
		mixerAudio = (AudioClip)Resources.Load("Audio/mixer", typeof(AudioClip));
		
		musicVolumeIn = audioVolume;
		musicVolumeOut = 0.3f;
		
		blurAudio = (AudioClip)Resources.Load("Audio/swoosh", typeof(AudioClip));
		interstitialAudio = (AudioClip)Resources.Load("Audio/chimes", typeof(AudioClip));
		sprayAudio = (AudioClip)Resources.Load("Audio/spray", typeof(AudioClip));
		uiClickAudio = (AudioClip)Resources.Load("Audio/ui_click", typeof(AudioClip));
		// Five horn clips; FeedbackBurst picks one at random for wrong-answer feedback.
		burstFeedbackAudio = new AudioClip[5];
		burstFeedbackAudio[0] = (AudioClip)Resources.Load("Audio/burst_whistle", typeof(AudioClip));
		burstFeedbackAudio[1] = (AudioClip)Resources.Load("Audio/burst_clownhorn", typeof(AudioClip));
		burstFeedbackAudio[2] = (AudioClip)Resources.Load("Audio/burst_fireenginehorn", typeof(AudioClip));
		burstFeedbackAudio[3] = (AudioClip)Resources.Load("Audio/burst_foghorn", typeof(AudioClip));
		burstFeedbackAudio[4] = (AudioClip)Resources.Load("Audio/burst_motorcyclehorn", typeof(AudioClip));

		// Indices 0 to 7 line up with burstChoices. Interstitial draws its index from
		// burstChoices.Length (8), so only these eight slots are read.
		burstAudioChoices = new AudioClip[9];
		burstAudioChoices[0] = (AudioClip)Resources.Load("Audio/burst_awesome", typeof(AudioClip));
		burstAudioChoices[1] = (AudioClip)Resources.Load("Audio/burst_greatjob", typeof(AudioClip));
		burstAudioChoices[2] = (AudioClip)Resources.Load("Audio/burst_hotstuff", typeof(AudioClip));
		burstAudioChoices[3] = (AudioClip)Resources.Load("Audio/burst_nowyourecooking", typeof(AudioClip));
		burstAudioChoices[4] = (AudioClip)Resources.Load("Audio/burst_spectacular", typeof(AudioClip));
		burstAudioChoices[5] = (AudioClip)Resources.Load("Audio/burst_verycool", typeof(AudioClip));
		burstAudioChoices[6] = (AudioClip)Resources.Load("Audio/burst_waytogo", typeof(AudioClip));
		burstAudioChoices[7] = (AudioClip)Resources.Load("Audio/burst_yes", typeof(AudioClip));

		// "(Clone)" is the suffix Unity gives instantiated prefabs, so this finds an existing
		// music source. The fade only starts when its volume is not already at musicVolumeOut, so
		// re-entering the scene does not fade again from full volume.
		if (GameObject.Find("audioSource3_pf(Clone)") != null) {
			AudioSource myAudio3 = (AudioSource)GameObject.Find("audioSource3_pf(Clone)").GetComponent(typeof(AudioSource));
			if (myAudio3.volume != musicVolumeOut) StartCoroutine(FadeMusic("audioSource3_pf(Clone)", musicVolumeIn, musicVolumeOut, 0.5f));
			}
		
		burstChoices = new [] {
			"art_burst_awesome_tx", 
			"art_burst_greatjob_tx", 
			"art_burst_hotstuff_tx", 
			"art_burst_nowyourecooking_tx", 
			"art_burst_spectacular_tx", 
			"art_burst_verycool_tx",
			"art_burst_waytogo_tx",
			"art_burst_yes_tx"
			}; 
		
		// The blur quad is stretched to screenRatio*10 wide and 10 deep, then parked at x equal to
		// its width, the same position Update returns it to. On a 16:9 screen both values are
		// 17.78.
		blurImage = GameObject.Find("Blur");
		blurImage.transform.localScale = new Vector3(screenRatio*10, blurImage.transform.localScale.y, blurImage.transform.localScale.z);
		blurImage.transform.localScale = new Vector3(blurImage.transform.localScale.x, blurImage.transform.localScale.y, 10);
		blurImage.transform.position = new Vector3(blurImage.transform.localScale.x, blurImage.transform.position.y, blurImage.transform.position.z);
		
		// The interstitial quad gets a fixed 5 by 10 scale and is parked at the blur's x scale.
		// Interstitial moves it to x=0 while playing and back here afterwards.
		interstitialImage = GameObject.Find("Interstitial");
		interstitialImage.transform.localScale = new Vector3(5, interstitialImage.transform.localScale.y, interstitialImage.transform.localScale.z);
		interstitialImage.transform.localScale = new Vector3(interstitialImage.transform.localScale.x, interstitialImage.transform.localScale.y, 10);
		interstitialImage.transform.position = new Vector3(blurImage.transform.localScale.x, interstitialImage.transform.position.y, interstitialImage.transform.position.z);
		
		// Fits the background to the 16:9 reference ratio 1.7777778. On a narrower 4:3 screen
		// (1.333) x becomes 1.778/1.333 = 1.333. On a wider 21:9 screen (2.333) the quotient 0.762
		// is below 1, so x stays 1 and y is multiplied by 2.333/1.778 = 1.3125.
		if (1.7777778f/screenRatio>=1) backgroundImage.transform.localScale = new Vector3(1.7777778f/screenRatio, backgroundImage.transform.localScale.y, backgroundImage.transform.localScale.z);
		else {
			backgroundImage.transform.localScale = new Vector3(1, backgroundImage.transform.localScale.y, backgroundImage.transform.localScale.z);
			backgroundImage.transform.localScale = new Vector3(backgroundImage.transform.localScale.x, backgroundImage.transform.localScale.y*(screenRatio/1.7777778f), backgroundImage.transform.localScale.z);
			}
		
		// Unity's PlayerPrefs.GetInt returns 0 when the key is absent, so without a stored choice
		// the first recipe is used.
		recipeID = PlayerPrefs.GetInt ("RecipeID");
		fullRecipeText = XMLLoad.GetTier4Value("xml", 0, "ui", 0, "recipe", recipeID, "fullText", 0) as string;
		
		int ingredientID;
		
		numSteps = XMLLoad.GetTier4IDCount ("xml", 0, "ui", 0, "recipe", recipeID, "step");
		stepTasks = new string[numSteps];
		
		ingredientList = new Hashtable ();
		
		// stepTasks is filled before the try block, so every step keeps its task even when reading
		// its ingredients fails.
		for (int stepNum=0; stepNum<numSteps; stepNum++) {
			stepTasks[stepNum] = XMLLoad.GetTier5Value ("xml", 0, "ui", 0, "recipe", recipeID, "step", stepNum, "task", 0) as string;
			// Any exception while reading this step's ingredients is swallowed, so that step adds
			// nothing further to ingredientList.
			try {
				numIngredients = XMLLoad.GetTier5IDCount ("xml", 0, "ui", 0, "recipe", recipeID, "step", stepNum, "ingredient");
				
				for (int ingredientNum=0; ingredientNum<numIngredients; ingredientNum++) {
					string ingred = XMLLoad.GetTier6Value ("xml", 0, "ui", 0, "recipe", recipeID, "step", stepNum, "ingredient", ingredientNum, "name", 0) as string;
					ingredientID = XMLLoad.GetTier3ID ("xml", 0, "ui", 0, "ingredient", ingred);
					// The key re-reads the same name as ingred, so a name used in several steps
					// stays one entry holding its ID.
					ingredientList[XMLLoad.GetTier6Value ("xml", 0, "ui", 0, "recipe", recipeID, "step", stepNum, "ingredient", ingredientNum, "name", 0) as string] = ingredientID;
					}
				}
			catch {
				}
			}
			
		// Arrays are sized from the deduplicated count; a recipe with no readable ingredients
		// gives empty arrays and an empty ingredient strip.
		numUniqueIngredients = ingredientList.Count;
		ingredientTextures = new Texture2D[numUniqueIngredients];
		
		int temp=0;
		// Each ingredient ID looks up its "texture" path in XML, and Resources.Load finds the
		// asset; the array position is only the enumeration position.
		IDictionaryEnumerator i = ingredientList.GetEnumerator ();
		while (i.MoveNext()) {
			ingredientTextures[temp] = (Texture2D)(Resources.Load((XMLLoad.GetTier4Value ("xml", 0, "ui", 0, "ingredient", System.Convert.ToInt32 (i.Value), "texture", 0) as string), typeof(Texture2D)));
			
			temp++;
			}
			
		// Every device defined in the XML is loaded, not only those this recipe uses, so the
		// device menu always lists the full set.
		numMeasuringDevices = XMLLoad.GetTier3IDCount("xml", 0, "ui", 0, "measuringDevice");
		measuringDevices = new Texture2D[numMeasuringDevices];
		
		string measuringDevice = null;
		measurementQuantities = new Hashtable();
		
		for (int j=0; j<numMeasuringDevices; j++) {
			measuringDevice = XMLLoad.GetTier4Value("xml", 0, "ui", 0, "measuringDevice", j, "texture", 0) as string;
			measuringDevices[j] = (Texture2D)(Resources.Load(measuringDevice, typeof(Texture2D)));
			// Each device has its own number of "qty" entries; the strings are stored raw and
			// compared later as floats.
			int qty = XMLLoad.GetTier4IDCount("xml", 0, "ui", 0, "measuringDevice", j, "qty");
			measurementQuantities[j] = new string[qty];
			for (int k=0; k<qty; k++) ((string[])measurementQuantities[j])[k] = XMLLoad.GetTier5Value("xml", 0, "ui", 0, "measuringDevice", j, "qty", k, "value", 0) as string;
			}
		
		// Resets the background to the kitchen texture. NextStep compares each step's background
		// name against the current texture name, so this sets the baseline for the first blur
		// decision.
		backgroundImage.guiTexture.texture = (Texture)Resources.Load("background_kitchenAll_tx", typeof(Texture));
		
		instructions = ("START THE RECIPE NOW!");
		// Two-second pause showing the start message before step 0 begins.
		yield return new WaitForSeconds (2);
		StartCoroutine (NextStep ());
		}

	/// <summary>
	/// Update drives the two frame-based motions that coroutines only flag: the blur overlay and
	/// the mixerFollow slide.
	/// </summary>
	public void Update()
		{
		// PlaySound is called on every frame the flag is set, not once per blur.
		if (doBlurNow) {
			Utilities.PlaySound(blurAudio, "audioSource4_pf", audioVolume);
			
			// Moving the quad to x=0 puts it over the scene while Blur scrolls its texture; the
			// else branch parks it again once NextStep clears the flag.
			blurImage.transform.position = new Vector3(0, blurImage.transform.position.y, blurImage.transform.position.z);
			Blur();
			}
		else blurImage.transform.position = new Vector3(blurImage.transform.localScale.x, blurImage.transform.position.y, blurImage.transform.position.z);
			
		if (moveMixerFollow) {
			// Lerp from x to x+4 with t = deltaTime adds 4*deltaTime, so it moves 4 units per
			// second, clamped at 4. Starting from x=-2 it arrives in about 1.5 s, and the flag
			// then drops to false.
			mixerFollow.transform.position = new Vector3(Mathf.Min(4, Mathf.Lerp(mixerFollow.transform.position.x, mixerFollow.transform.position.x+4, Time.deltaTime)), mixerFollow.transform.position.y, mixerFollow.transform.position.z);
			moveMixerFollow = (mixerFollow.transform.position.x<4);
			}
		}
	
	/// <summary>
	/// NextStep is started from Start, from OnGUI after a correct answer, from the placeholder
	/// button and from the end of Pour. Each call first waits for the previous step's visuals, then
	/// sets up every prop for the new step.
	/// </summary>
	public IEnumerator NextStep()
		{
		// The wait only applies from the second step on, since currentStep is -1 before the first
		// call.
		if (currentStep!=-1) {
			// A finished "add" step raises the bowl level and starts Interstitial, which runs in
			// parallel. NextStep waits a fixed time close to that animation: for eggs 1.6 + 2.66 s
			// per egg (2 eggs gives 6.92 s), otherwise 2.95 s. int.Parse expects the egg amount to
			// be a whole number.
			if (stepTasks[currentStep].Equals("add")) {
				
				bowlLevel = Mathf.Min(3, bowlLevel+1);
				
				StartCoroutine(Interstitial());

				if (targetIngredient == "eggs") {
					yield return new WaitForSeconds(1.6f+(2.66f*int.Parse(targetMeasurementAmount)));
					}
				else {
					yield return new WaitForSeconds(2.95f);
					}
				}
			
			else if (stepTasks[currentStep].Equals("beat") || stepTasks[currentStep].Equals("mix") || stepTasks[currentStep].Equals("stir")) {
				// For mixing steps, this polls the bowlFront animator every 0.25 s and only
				// advances once its animating flag turns false.
				while (((AnimatedTextureUV)(GameObject.Find("bowlFront").GetComponent(typeof(AnimatedTextureUV)))).animating == true) {
					yield return new WaitForSeconds(0.25f);
					}
				}
			}
		
		currentStep++;
		
		// Past the last step the "eating" level loads and the coroutine stops, so none of the
		// setup below runs with an out-of-range step.
		if (currentStep == numSteps) {
			Application.LoadLevel("eating");
			yield break;
			}
		else {
			// The XML value v becomes the texture name "background_v_tx", which is compared with
			// the loaded texture's name.
			string	backgroundTexture = ("background_"+(XMLLoad.GetTier5Value ("xml", 0, "ui", 0, "recipe", recipeID, "step", currentStep, "backgroundTexture", 0) as string)+"_tx");
			
			// A blur covers any background change, and "pour" steps always blur. Yielding one
			// frame lets Update move the blur in front before the texture is swapped. The blur
			// stays until doBlurNow is cleared at the end of this method.
			if ((backgroundTexture!=backgroundImage.guiTexture.texture.name) || (stepTasks[currentStep].Equals("pour"))) {
				doBlurNow = true;
				yield return null;
				backgroundImage.guiTexture.texture = (Texture)Resources.Load(backgroundTexture, typeof(Texture));
				}
			// This 0.25 s pause runs whether or not a blur happened.
			yield return new WaitForSeconds(0.25f);
			}
		
		Dial	dialScript = null;
		
		// Temperature tasks split on '_'. With two parts, the second is a key into the Dial
		// temperature table, except "broil", which sets a range from broilMin to broilMax. With
		// three parts, the range runs between two keys; any other count only logs. Both dial
		// pieces are reset to rotation 0 and x=0, and dial is left pointing at dialTop, whose Dial
		// receives the targets.
		if (stepTasks[currentStep].Contains("temperature")) {
			dial = GameObject.Find("dialBottom");
			dial.transform.eulerAngles = new Vector3(0, 0, 0);
			dial.transform.position = new Vector3(0, dial.transform.position.y, dial.transform.position.z);
			dial = GameObject.Find("dialTop");
			dial.transform.eulerAngles = new Vector3(0, 0, 0);
			dial.transform.position = new Vector3(0, dial.transform.position.y, dial.transform.position.z);
			
			dialScript = (Dial)dial.GetComponent(typeof(Dial));
			
			string[]	values = stepTasks[currentStep].Split('_');
			if (values.Length == 2) {
				if (values[1] == "broil") dialScript.SetTargetRange(System.Convert.ToSingle(dialScript.temperature["broilMin"]), System.Convert.ToSingle(dialScript.temperature["broilMax"]));
				else dialScript.SetTargetValue(System.Convert.ToSingle(dialScript.temperature[values[1]]));
				}
			else if (values.Length == 3) dialScript.SetTargetRange(System.Convert.ToSingle(dialScript.temperature[values[1]]), System.Convert.ToSingle(dialScript.temperature[values[2]]));
			else Debug.Log("Danger, Danger Will Robinson!");
			
			// The Dial gets its object's screen position from the main camera, computed after it
			// was moved to x=0.
			dialScript.screenPointPosition = Camera.main.WorldToScreenPoint(dial.transform.position);
			}
		else {
			// x=100 is the parking position used for every prop the current step does not use.
			dial = GameObject.Find("dialBottom");
			dial.transform.position = new Vector3(100, dial.transform.position.y, dial.transform.position.z);
			dial = GameObject.Find("dialTop");
			dial.transform.position = new Vector3(100, dial.transform.position.y, dial.transform.position.z);
			}
			
		// Timer tasks map each number n to angle 360 - 4.5*n, parsed in invariant culture.
		// "time_20" targets 270, and "time_10_15" targets the range 315 to 292.5; timerDial, the
		// last object found, receives the targets.
		if (stepTasks[currentStep].Contains("time")) {
			dial = GameObject.Find("timerBody");
			dial.transform.eulerAngles = new Vector3(0, 0, 0);
			dial.transform.position = new Vector3(0, dial.transform.position.y, dial.transform.position.z);
			dial = GameObject.Find("timerDial");
			dial.transform.eulerAngles = new Vector3(0, 0, 0);
			dial.transform.position = new Vector3(0, dial.transform.position.y, dial.transform.position.z);
			
			dialScript = (Dial)dial.GetComponent(typeof(Dial));
			
			string[]	values = stepTasks[currentStep].Split('_');
			if (values.Length == 2) dialScript.SetTargetValue(360-(4.5f*float.Parse(values[1], System.Globalization.CultureInfo.InvariantCulture)));
			else if (values.Length == 3) dialScript.SetTargetRange(360-(4.5f*float.Parse(values[1], System.Globalization.CultureInfo.InvariantCulture)), 360-(4.5f*float.Parse(values[2], System.Globalization.CultureInfo.InvariantCulture)));
			else Debug.Log("Danger, Danger Will Robinson!");
			
			dialScript.screenPointPosition = Camera.main.WorldToScreenPoint(dial.transform.position);
			}
		else {
			dial = GameObject.Find("timerBody");
			dial.transform.position = new Vector3(100, dial.transform.position.y, dial.transform.position.z);
			dial = GameObject.Find("timerDial");
			dial.transform.position = new Vector3(100, dial.transform.position.y, dial.transform.position.z);
			}
			
		// "add" steps open the menu and reset the ingredient choice, so each add step starts with
		// nothing selected.
		if (stepTasks[currentStep].Equals("add")) {
			showingMenu = true;
			targetIngredient = XMLLoad.GetTier6Value("xml", 0, "ui", 0, "recipe", recipeID, "step", currentStep, "ingredient", 0, "name", 0) as string;
			targetIngredientSelected = false;
			
			int	ingredientID = XMLLoad.GetTier3ID("xml", 0, "ui", 0, "ingredient", targetIngredient);
			string	ingredientTexture = XMLLoad.GetTier4Value("xml", 0, "ui", 0, "ingredient", ingredientID, "texture", 0) as string;
			// The loaded texture's asset name must equal the ingredient's XML texture string for a
			// match. If nothing matches, targetIngredientNum keeps its value from an earlier step.
			for (int k=0; k<ingredientTextures.Length; k++) {
				if (ingredientTextures[k].name == ingredientTexture) targetIngredientNum = k;
				}
			
			targetMeasuringDevice = XMLLoad.GetTier6Value("xml", 0, "ui", 0, "recipe", recipeID, "step", currentStep, "ingredient", 0, "quantityUnit", 0) as string;
			targetMeasurementAmount = XMLLoad.GetTier6Value("xml", 0, "ui", 0, "recipe", recipeID, "step", currentStep, "ingredient", 0, "quantityNumber", 0) as string;
			}
		else {
			showingMenu = false;
			}
			
		// Mixing steps start the mixer loop and fade it in to 1.0 over 1/2 s (speed 2). The mixer
		// Dial gets a target of Screen.width*Screen.height/100, so 1920x1080 gives 20736.
		// mixerFollow is placed at x=2, z=2.5.
		if (stepTasks[currentStep].Equals("beat") || stepTasks[currentStep].Equals("mix") || stepTasks[currentStep].Equals("stir")) {
			Utilities.PlayLoopSound(mixerAudio, "audioSource2_pf", audioVolume);
			StartCoroutine(FadeInLoop(1.0f, 2));
			
			dial = GameObject.Find("mixer");
			dial.transform.eulerAngles = new Vector3(0, 0, 0);
			dial.transform.position = new Vector3(0, dial.transform.position.y, dial.transform.position.z);
				
			dialScript = (Dial)dial.GetComponent(typeof(Dial));
			
			dialScript.stirring = true;
			dialScript.SetTargetValue(Screen.width*Screen.height/100f);
			dialScript.screenPointPosition = Camera.main.WorldToScreenPoint(dial.transform.position);
			
			dial = GameObject.Find("mixerFollow");
			dial.transform.eulerAngles = new Vector3(0, 0, 0);
			dial.transform.position = new Vector3(2, dial.transform.position.y, dial.transform.position.z);
			dial.transform.position = new Vector3(dial.transform.position.x, dial.transform.position.y, 2.5f);
			}
		else {
			// The fade-out also runs on steps that never played the mixer; FadeOutLoop does
			// nothing when the audio source object is missing.
			StartCoroutine(FadeOutLoop(2.0f));
			
			dial = GameObject.Find("mixer");
			dial.transform.position = new Vector3(100, dial.transform.position.y, dial.transform.position.z);
			dial = GameObject.Find("mixerFollow");
			dial.transform.position = new Vector3(100, dial.transform.position.y, dial.transform.position.z);
			}
		
		// Spray and spread share the spray Dial. "spread" shows a spatula at scale 5, while
		// "spray" shows a can turned -60 degrees on y at scale 7.5. The prop is shown at scale 8,
		// z=0, with material 2 made fully transparent, and all three prop textures come from the
		// step's prop0 to prop2 entries.
		if (stepTasks[currentStep].Equals("spray") || stepTasks[currentStep].Equals("spread")) {
			dial = GameObject.Find("spray");
			dial.transform.eulerAngles = new Vector3(0, 0, 0);
			dial.transform.position = new Vector3(0, dial.transform.position.y, dial.transform.position.z);
				
			dialScript = (Dial)dial.GetComponent(typeof(Dial));
			
			dialScript.spraying = true;
			dialScript.SetTargetValue(Screen.width*Screen.height/100f);
			dialScript.screenPointPosition = Camera.main.WorldToScreenPoint(dial.transform.position);
			
			dial = GameObject.Find("sprayFollow");
			dial.transform.position = new Vector3(2, dial.transform.position.y, dial.transform.position.z);
			dial.transform.position = new Vector3(dial.transform.position.x, dial.transform.position.y, 2.5f);
			
			if (stepTasks[currentStep].Equals("spread")) {
				dial.transform.eulerAngles = new Vector3(0, 0, 0);
				dial.renderer.materials[0].SetTexture("_MainTex", (Texture)Resources.Load("props_spatula_tx", typeof(Texture)));
				dial.renderer.materials[1].SetTexture("_MainTex", (Texture)Resources.Load("transparentPixel", typeof(Texture)));
				dial.transform.localScale = new Vector3(5, dial.transform.localScale.y, dial.transform.localScale.z);
				dial.transform.localScale = new Vector3(dial.transform.localScale.x, dial.transform.localScale.y, 5);
				}
			else {
				dial.transform.eulerAngles = new Vector3(0, -60, 0);
				dial.renderer.materials[0].SetTexture("_MainTex", (Texture)Resources.Load("props_cookingspraycan_tx", typeof(Texture)));
				dial.transform.localScale = new Vector3(7.5f, dial.transform.localScale.y, dial.transform.localScale.z);
				dial.transform.localScale = new Vector3(dial.transform.localScale.x, dial.transform.localScale.y, 7.5f);
				}
			
			dial = GameObject.Find("prop");
			dial.transform.position = new Vector3(0, dial.transform.position.y, dial.transform.position.z);
			dial.transform.localScale = new Vector3(8, dial.transform.localScale.y, dial.transform.localScale.z);
			dial.transform.localScale = new Vector3(dial.transform.localScale.x, dial.transform.localScale.y, 8);
			dial.transform.position = new Vector3(dial.transform.position.x, dial.transform.position.y, 0);
			dial.renderer.materials[2].color = new Color(dial.renderer.materials[2].color.r, dial.renderer.materials[2].color.g, dial.renderer.materials[2].color.b, 0);
			
			if (stepTasks[currentStep].Equals("spread")) {
				dial.renderer.materials[0].SetTexture("_MainTex", (Texture)Resources.Load((XMLLoad.GetTier5Value("xml", 0, "ui", 0, "recipe", recipeID, "step", currentStep, "prop0", 0) as string), typeof(Texture)));
				dial.renderer.materials[1].SetTexture("_MainTex", (Texture)Resources.Load((XMLLoad.GetTier5Value("xml", 0, "ui", 0, "recipe", recipeID, "step", currentStep, "prop1", 0) as string), typeof(Texture)));
				dial.renderer.materials[2].SetTexture("_MainTex", (Texture)Resources.Load((XMLLoad.GetTier5Value("xml", 0, "ui", 0, "recipe", recipeID, "step", currentStep, "prop2", 0) as string), typeof(Texture)));
				}
			else {
				dial.renderer.materials[0].SetTexture("_MainTex", (Texture)Resources.Load((XMLLoad.GetTier5Value("xml", 0, "ui", 0, "recipe", recipeID, "step", currentStep, "prop0", 0) as string), typeof(Texture)));
				dial.renderer.materials[1].SetTexture("_MainTex", (Texture)Resources.Load((XMLLoad.GetTier5Value("xml", 0, "ui", 0, "recipe", recipeID, "step", currentStep, "prop1", 0) as string), typeof(Texture)));
				dial.renderer.materials[2].SetTexture("_MainTex", (Texture)Resources.Load((XMLLoad.GetTier5Value("xml", 0, "ui", 0, "recipe", recipeID, "step", currentStep, "prop2", 0) as string), typeof(Texture)));
				}
			}
		else {
			// The prop is parked here, but the sprinkle/add-multiple branch below can bring it
			// back to x=0 on the same call.
			dial = GameObject.Find("spray");
			dial.transform.position = new Vector3(100, dial.transform.position.y, dial.transform.position.z);
			dial = GameObject.Find("sprayFollow");
			dial.transform.position = new Vector3(100, dial.transform.position.y, dial.transform.position.z);
			dial = GameObject.Find("prop");
			dial.transform.position = new Vector3(100, dial.transform.position.y, dial.transform.position.z);
			}
		
		// "remove" steps texture the tray from prop0 and prop1, bring it to x=0, z=-1, and start
		// the tray Dial's removal before giving it its screen position.
		if (stepTasks[currentStep].Equals("remove")) {
			dial = GameObject.Find("tray");
			dial.renderer.materials[0].SetTexture("_MainTex", (Texture)Resources.Load((XMLLoad.GetTier5Value("xml", 0, "ui", 0, "recipe", recipeID, "step", currentStep, "prop0", 0) as string), typeof(Texture)));
			dial.renderer.materials[1].SetTexture("_MainTex", (Texture)Resources.Load((XMLLoad.GetTier5Value("xml", 0, "ui", 0, "recipe", recipeID, "step", currentStep, "prop1", 0) as string), typeof(Texture)));
			dial.transform.eulerAngles = new Vector3(0, 0, 0);
			dial.transform.position = new Vector3(0, dial.transform.position.y, dial.transform.position.z);
			dial.transform.position = new Vector3(dial.transform.position.x, dial.transform.position.y, -1);
			
			dialScript = (Dial)dial.GetComponent(typeof(Dial));
			
			dialScript.removing = true;
			dialScript.StartRemoval();
			dialScript.screenPointPosition = Camera.main.WorldToScreenPoint(dial.transform.position);
			}
		else {
			dial = GameObject.Find("tray");
			dial.transform.position = new Vector3(100, dial.transform.position.y, dial.transform.position.z);
			}
		
		// The bowl is shown for every step that puts something into it or mixes it, including
		// "eggYolk", whose pour targets it.
		if (stepTasks[currentStep].Equals("add") || stepTasks[currentStep].Equals("beat") || stepTasks[currentStep].Equals("mix") || stepTasks[currentStep].Equals("stir") || stepTasks[currentStep].Equals("eggYolk")) {
			dial = GameObject.Find("bowlFront");
			dial.transform.eulerAngles = new Vector3(0, 0, 0);
			dial.transform.position = new Vector3(0, dial.transform.position.y, dial.transform.position.z);
			dial = GameObject.Find("bowlBack");
			dial.transform.eulerAngles = new Vector3(0, 0, 0);
			dial.transform.position = new Vector3(0, dial.transform.position.y, dial.transform.position.z);
			}
		else {
			dial = GameObject.Find("bowlFront");
			dial.transform.position = new Vector3(100, dial.transform.position.y, dial.transform.position.z);
			dial = GameObject.Find("bowlBack");
			dial.transform.position = new Vector3(100, dial.transform.position.y, dial.transform.position.z);
			}
		
		// Pour runs in parallel and calls NextStep itself when finished, so this call continues
		// straight to its own end. Other steps restore mixerFollow's mixer textures, which Pour
		// replaces while it runs.
		if (stepTasks[currentStep].Equals("pour") || stepTasks[currentStep].Equals("eggYolk") || stepTasks[currentStep].Equals("separateEggs")) StartCoroutine (Pour());
		else {
			dial = GameObject.Find("mixerFollow");
			dial.renderer.materials[0].SetTexture("_MainTex", (Texture)Resources.Load("props_mixer_noBlades_tx", typeof(Texture)));
			dial.renderer.materials[1].SetTexture("_MainTex", (Texture)Resources.Load("style0001_mixerBlades_bladesOnly_color01_sprite.0000", typeof(Texture)));
			}
		
		
		// Sprinkle-type steps show the prop, enable its AddMultiple with bounds 1.0, and load
		// prop0 and prop1 as textures and prop2 as the texture it adds. Both GetComponent calls
		// return the same component.
		if (stepTasks[currentStep].Equals("sprinkle") || stepTasks[currentStep].Equals("add multiple")) {
			dial = GameObject.Find("prop");
			dial.transform.position = new Vector3(0, dial.transform.position.y, dial.transform.position.z);
			
			AddMultiple prop = (AddMultiple)(dial.GetComponent(typeof(AddMultiple)));
			prop.canAdd = true;
			prop.SetBounds(1.0f);
			
			dial.renderer.materials[0].SetTexture("_MainTex", (Texture)Resources.Load (XMLLoad.GetTier5Value("xml", 0, "ui", 0, "recipe", recipeID, "step", currentStep, "prop0", 0) as string, typeof(Texture)));
			dial.renderer.materials[1].SetTexture("_MainTex", (Texture)Resources.Load (XMLLoad.GetTier5Value("xml", 0, "ui", 0, "recipe", recipeID, "step", currentStep, "prop1", 0) as string, typeof(Texture)));
			
			AddMultiple script = (AddMultiple)dial.GetComponent(typeof(AddMultiple));
			script.addMultipleTexture = (Texture)(Resources.Load (XMLLoad.GetTier5Value("xml", 0, "ui", 0, "recipe", recipeID, "step", currentStep, "prop2", 0) as string, typeof(Texture)));
			}
		else {
			// Adding is turned off on every other step. The prop stays in place for spray, spread
			// and pour because those steps use it.
			dial = GameObject.Find("prop");
			
			AddMultiple prop = (AddMultiple)(dial.GetComponent(typeof(AddMultiple)));
			prop.canAdd = false;
			
			if (!stepTasks[currentStep].Equals("spray") && !stepTasks[currentStep].Equals("spread") && !stepTasks[currentStep].Equals("pour")) {
				dial.transform.position = new Vector3(100, dial.transform.position.y, dial.transform.position.z);
			}
			}

		// Clearing the flag lets Update park the blur, after all props for the new step are
		// placed.
		doBlurNow = false;
		instructions = (XMLLoad.GetTier5Value ("xml", 0, "ui", 0, "recipe", recipeID, "step", currentStep, "text", 0) as string);
		}
	
	/// <summary>
	/// Pour plays the pour for "pour", "eggYolk" and "separateEggs" steps using mixerFollow as the
	/// pouring vessel and the "prop" object as the target. It then starts NextStep and restores
	/// mixerFollow and the target animators to their idle state.
	/// </summary>
	public IEnumerator Pour()
		{
		while (!donePouring) yield return new WaitForSeconds(0.1f);
		// Claims the gate right after waiting on it, so a second Pour started by the next step
		// waits until this one finishes its cleanup.
		donePouring = false;
		
		// mixerFollow becomes the pouring bowl at (0, 1.5, 2) with scale 4 by 8; the cleanup at
		// the end sets it back to 5 by 5.
		mixerFollow = GameObject.Find("mixerFollow");
		mixerFollow.transform.eulerAngles = new Vector3(0, 0, 0);
		
		mixerFollow.transform.position = new Vector3(0, mixerFollow.transform.position.y, mixerFollow.transform.position.z);
		mixerFollow.transform.position = new Vector3(mixerFollow.transform.position.x, 1.5f, mixerFollow.transform.position.z);
		mixerFollow.transform.position = new Vector3(mixerFollow.transform.position.x, mixerFollow.transform.position.y, 2);
		mixerFollow.transform.localScale = new Vector3(4, mixerFollow.transform.localScale.y, mixerFollow.transform.localScale.z);
		mixerFollow.transform.localScale = new Vector3(mixerFollow.transform.localScale.x, mixerFollow.transform.localScale.y, 8);
		
		// Adding on the target prop is switched off so it cannot receive items during the pour.
		GameObject pouringInto = GameObject.Find("prop");
		((AddMultiple)pouringInto.GetComponent(typeof(AddMultiple))).canAdd = false;
		
		GameObject pouringInto2 = null;
		
		// mixerFollow must carry at least two AnimatedTextureUV components. The one whose
		// materialIndexNumber is 0 drives the bowl sheet and the other drives the pour layer,
		// whatever their component order.
		Component[] scripts = mixerFollow.GetComponents(typeof(AnimatedTextureUV));
		AnimatedTextureUV bowl = scripts[0] as AnimatedTextureUV;
		AnimatedTextureUV pour = scripts[1] as AnimatedTextureUV;
		if ((scripts[0] as AnimatedTextureUV).materialIndexNumber != 0) {
			bowl = scripts[1] as AnimatedTextureUV;
			pour = scripts[0] as AnimatedTextureUV;
			}
		
		// Separating eggs moves the pouring object to x=-2 and builds two bowls from clones of the
		// prop. Each clone's material 0 shows the left half and material 2 the right half of a
		// two-part bowl sheet (offset 0 or 0.5, scale 0.5).
		if (stepTasks[currentStep].Equals("separateEggs")) {
			mixerFollow.transform.position = new Vector3(mixerFollow.transform.position.x, mixerFollow.transform.position.y, 1);
			mixerFollow.transform.localScale = new Vector3(4, mixerFollow.transform.localScale.y, mixerFollow.transform.localScale.z);
			mixerFollow.transform.localScale = new Vector3(mixerFollow.transform.localScale.x, mixerFollow.transform.localScale.y, 8);
			mixerFollow.transform.position = new Vector3(-2, mixerFollow.transform.position.y, mixerFollow.transform.position.z);
			
			// The clone drops its AddMultiple so only the original prop can add items.
			pouringInto = (GameObject)Instantiate(pouringInto, new Vector3(-2, 0, 1), pouringInto.transform.rotation);
			Destroy((AddMultiple)pouringInto.GetComponent(typeof(AddMultiple)));
			
			pouringInto.transform.localScale = mixerFollow.transform.localScale;
			pouringInto.renderer.materials[0].SetTexture("_MainTex", (Texture)Resources.Load("props_bowl_twoParts_tx", typeof(Texture)));
			pouringInto.renderer.materials[0].SetTextureOffset("_MainTex", Vector2.zero);
			pouringInto.renderer.materials[0].SetTextureScale("_MainTex", new Vector2(0.5f, 1));
			pouringInto.renderer.materials[1].SetTexture("_MainTex", (Texture)Resources.Load("transparentPixel", typeof(Texture)));
			pouringInto.renderer.materials[2].SetTexture("_MainTex", (Texture)Resources.Load("props_bowl_twoParts_tx", typeof(Texture)));
			pouringInto.renderer.materials[2].SetTextureOffset("_MainTex", new Vector2(0.5f, 0));
			pouringInto.renderer.materials[2].SetTextureScale("_MainTex", new Vector2(0.5f, 1));
			pouringInto.renderer.materials[2].color = new Color(pouringInto.renderer.materials[2].color.r, pouringInto.renderer.materials[2].color.g, pouringInto.renderer.materials[2].color.b, 1.0f);
			
			// Unity's Destroy is deferred to the end of the frame, so the first clone still
			// carries AddMultiple when it is copied here, and the second clone needs its own
			// Destroy.
			pouringInto2 = (GameObject)Instantiate(pouringInto, new Vector3(4, 0, 1), pouringInto.transform.rotation);
			Destroy((AddMultiple)pouringInto2.GetComponent(typeof(AddMultiple)));
			
			mixerFollow.renderer.materials[0].SetTexture("_MainTex", (Texture)Resources.Load("style0012_front_eggYolk_once_full_sprite.0000"));
			mixerFollow.renderer.materials[1].SetTexture("_MainTex", (Texture)Resources.Load("transparentPixel"));
			
			// The 39-frame yolk sheet on a 4 by 2 grid is set up and drawn for one frame, then cut
			// to 1 frame for a 2-second hold. It is then restored to 39 frames with a stop limit
			// of 1 at 12 fps.
			bowl.totalNumberOfFrames = 39;
			bowl.SetTileX(4);
			bowl.SetTileY(2);
			bowl.ResetToStart();
			bowl.SetSprite();
			
			yield return new WaitForEndOfFrame();
			
			bowl.totalNumberOfFrames = 1;
			
			yield return new WaitForSeconds(2.0f);
			
			bowl.totalNumberOfFrames = 39;
			bowl.stopBeforeHowManyLoops = 1;
			bowl.framesPerSecond = 12;
			bowl.ResetToStart();
			bowl.SetSprite();
			
			// 14.5/12, about 1.21 s, waits until roughly frame 14.5. The yolk then shows in the
			// first bowl: offset (0, 0.5) with scale (0.25, 0.5) picks one cell of the goop sheet,
			// and the second bowl's layer is cleared.
			yield return new WaitForSeconds(14.5f / bowl.framesPerSecond);
			
			pouringInto.renderer.materials[1].SetTexture("_MainTex", (Texture)Resources.Load("style0001_front_goopLow_cycle_color1_sprite.0000", typeof(Texture)));
			pouringInto.renderer.materials[1].SetTextureOffset("_MainTex", new Vector2(0, 0.5f));
			pouringInto.renderer.materials[1].SetTextureScale("_MainTex", new Vector2(0.25f, 0.5f));
			
			pouringInto2.renderer.materials[1].SetTexture("_MainTex", (Texture)Resources.Load("transparentPixel", typeof(Texture)));

			yield return new WaitForSeconds(15 / bowl.framesPerSecond);
			
			// The bowl animation pauses while Update slides mixerFollow from x=-2 toward x=4, and
			// this loop polls until the slide ends.
			moveMixerFollow = true;
			
			bowl.paused = true;
			while (moveMixerFollow) yield return new WaitForSeconds(1 / bowl.framesPerSecond);
			bowl.paused = false;	

			// Waits out the remaining frames after 29.5 and then 2 s more before removing the
			// first bowl clone. After that Destroy, Unity's null comparison treats the object as
			// null, so the reset block after NextStep is skipped for this path.
			yield return new WaitForSeconds((bowl.totalNumberOfFrames - 29.5f) / bowl.framesPerSecond);
			
			yield return new WaitForSeconds(2.0f);
			Destroy(pouringInto);
			}
		else {
			// For "pour" the target prop moves to the origin with the step's prop0 and prop1
			// textures, and both the target's fill layer and the pouring layer take the bowl's
			// goop color from IngredientManagement. For "eggYolk" only the pouring layer is
			// tinted, with the egg yolk's XML color times grey.
			if (!stepTasks[currentStep].Equals("eggYolk")) {
				pouringInto.transform.position = Vector3.zero;
				
				pouringInto.renderer.materials[0].SetTexture("_MainTex", (Texture)Resources.Load((XMLLoad.GetTier5Value("xml", 0, "ui", 0, "recipe", recipeID, "step", currentStep, "prop0", 0) as string), typeof(Texture)));
				pouringInto.renderer.materials[1].SetTexture("_MainTex", (Texture)Resources.Load((XMLLoad.GetTier5Value("xml", 0, "ui", 0, "recipe", recipeID, "step", currentStep, "prop1", 0) as string), typeof(Texture)));
				
				pouringInto.renderer.materials[2].SetTexture("_MainTex", (Texture)Resources.Load("transparentPixel", typeof(Texture)));
				pouringInto.renderer.materials[2].SetColor("_MainTex", Color.black);
				
				pouringInto.renderer.materials[2].SetColor("_Emission", (GameObject.Find("bowlFront").GetComponent(typeof(IngredientManagement)) as IngredientManagement).GetGoopColor());
				mixerFollow.renderer.materials[1].SetColor("_Emission", (GameObject.Find("bowlFront").GetComponent(typeof(IngredientManagement)) as IngredientManagement).GetGoopColor());
				}
			else mixerFollow.renderer.materials[1].SetColor("_Emission", Color.grey*new Color (float.Parse(XMLLoad.GetTier5Value ("xml", 0, "ui", 0, "ingredient", (XMLLoad.GetTier3ID("xml", 0, "ui", 0, "ingredient", "eggYolk")), "color", 0, "red", 0) as string, System.Globalization.CultureInfo.InvariantCulture), float.Parse (XMLLoad.GetTier5Value ("xml", 0, "ui", 0, "ingredient", (XMLLoad.GetTier3ID("xml", 0, "ui", 0, "ingredient", "eggYolk")), "color", 0, "green", 0) as string, System.Globalization.CultureInfo.InvariantCulture), float.Parse (XMLLoad.GetTier5Value ("xml", 0, "ui", 0, "ingredient", (XMLLoad.GetTier3ID("xml", 0, "ui", 0, "ingredient", "eggYolk")), "color", 0, "blue", 0) as string, System.Globalization.CultureInfo.InvariantCulture)));
			
			// Both bowl and pour layers use 5-frame sheets on a 4 by 2 grid: one frame is drawn,
			// then held at 1 frame for 2 s, then played once from the start.
			mixerFollow.renderer.materials[0].SetTexture("_MainTex", (Texture)Resources.Load("props_bowlPour_once_full_sprite"));
			mixerFollow.renderer.materials[1].SetTexture("_MainTex", (Texture)Resources.Load("style0001_front_goopPourBowl_easein_color1_sprite.0000"));
		
			bowl.uvAnimationTileX = 4;
			bowl.uvAnimationTileY = 2;
			bowl.totalNumberOfFrames = 5;
			bowl.ResetToStart();
			
			pour.uvAnimationTileX = 4;
			pour.uvAnimationTileY = 2;
			pour.totalNumberOfFrames = 5;
			pour.ResetToStart();
			
			bowl.SetSprite();
			pour.SetSprite();
			
			yield return new WaitForEndOfFrame();
			
			bowl.totalNumberOfFrames = 1;
			pour.totalNumberOfFrames = 1;
			
			yield return new WaitForSeconds(2.0f);
			
			bowl.totalNumberOfFrames = 5;
			pour.totalNumberOfFrames = 5;
			
			bowl.stopBeforeHowManyLoops = 1;
			pour.stopBeforeHowManyLoops = 1;
			
			bowl.ResetToStart();
			pour.ResetToStart();

			bowl.SetSprite();
			pour.SetSprite();
			
			// Waits the length of the 5-frame ease-in at the bowl's frame rate.
			yield return new WaitForSeconds(bowl.totalNumberOfFrames / bowl.framesPerSecond);
			
			// The pour layer switches to its 3-frame cycle sheet and raises its loop limit by 2,
			// so the stream keeps running while the target fills.
			mixerFollow.renderer.materials[1].SetTexture("_MainTex", (Texture)Resources.Load("style0001_front_goopPourBowl_cycle_color1_sprite.0000"));
			
			pour.totalNumberOfFrames = 3;
			pour.stopBeforeHowManyLoops += 2;

			yield return new WaitForSeconds((pour.totalNumberOfFrames / pour.framesPerSecond)*1.0f);
			
			// The target's fill layer becomes opaque and its own animator plays a 2 by 2, 4-frame
			// sheet once at 2 fps. It is reset on both sides of a frame boundary so it starts from
			// frame 0.
			pouringInto.renderer.materials[2].color = new Color(pouringInto.renderer.materials[2].color.r, pouringInto.renderer.materials[2].color.g, pouringInto.renderer.materials[2].color.b, 1.0f);
			
			AnimatedTextureUV pourIntoAnim = (AnimatedTextureUV)pouringInto.GetComponent (typeof (AnimatedTextureUV));
			pourIntoAnim.uvAnimationTileX = 2;
			pourIntoAnim.uvAnimationTileY = 2;
			pourIntoAnim.totalNumberOfFrames = 4;
			
			pourIntoAnim.framesPerSecond = 2;
			pourIntoAnim.stopBeforeHowManyLoops = 1;
			pourIntoAnim.SetSprite();
		
			pourIntoAnim.ResetToStart();
			
			yield return new WaitForEndOfFrame();
			
			pourIntoAnim.ResetToStart();

			// For "pour" the fill layer takes the step's prop2 texture once the fill has begun;
			// for "eggYolk" it is left unchanged.
			if (!stepTasks[currentStep].Equals("eggYolk")) {
				pouringInto.renderer.materials[2].SetTexture("_MainTex", (Texture)Resources.Load((XMLLoad.GetTier5Value("xml", 0, "ui", 0, "recipe", recipeID, "step", currentStep, "prop2", 0) as string), typeof(Texture)));
				}
			
			yield return new WaitForSeconds((pour.totalNumberOfFrames / pour.framesPerSecond)*2.0f);

			// The bowl plays its sheet in reverse while the pour layer plays the 5-frame ease-out
			// once, tilting the bowl back.
			bowl.runInReverse = true;
			
			mixerFollow.renderer.materials[1].SetTexture("_MainTex", (Texture)Resources.Load("style0001_front_goopPourBowl_easeout_color1_sprite.0000"));
			
			pour.totalNumberOfFrames = 5;
			pour.stopBeforeHowManyLoops = 1;
			
			bowl.ResetToStart();
			pour.ResetToStart();
			
			bowl.SetSprite();
			pour.SetSprite();
			
			yield return new WaitForSeconds((bowl.totalNumberOfFrames / bowl.framesPerSecond)/2);
			
			// The egg yolk ingredient is added halfway through the ease-out, and the remaining
			// waits let the animation finish.
			if (stepTasks[currentStep].Equals("eggYolk")) (GameObject.Find("bowlFront").GetComponent(typeof(IngredientManagement)) as IngredientManagement).AddIngredient(XMLLoad.GetTier3ID("xml", 0, "ui", 0, "ingredient", "eggYolk"));
			yield return new WaitForSeconds((bowl.totalNumberOfFrames / bowl.framesPerSecond)/2);		
			
			yield return new WaitForSeconds((bowl.totalNumberOfFrames / bowl.framesPerSecond)*2.0f);		
			}
		
		// The next step starts before this cleanup. donePouring stays false until the end, so a
		// following pour step waits for the reset below.
		StartCoroutine(NextStep());
		
		yield return new WaitForSeconds(0.25f);
		
		// The target's animator goes back to a single frame, so it no longer plays the fill sheet.
		if (pouringInto != null) {
			AnimatedTextureUV pourIntoAnim = (AnimatedTextureUV)pouringInto.GetComponent(typeof(AnimatedTextureUV));
			pourIntoAnim.uvAnimationTileX = 1;
			pourIntoAnim.uvAnimationTileY = 1;
			pourIntoAnim.totalNumberOfFrames = 1;
			
			pourIntoAnim.SetSprite();
			pourIntoAnim.ResetToStart();
			}
		
		if (pouringInto2 != null) Destroy(pouringInto2);
		
		// Puts mixerFollow back into its mixer look: 5 by 5 scale, mixer textures at offset 0 and
		// scale 1, a single forward frame, loop limits -1 and grey emission. NextStep's mixing and
		// non-pour branches rely on this.
		mixerFollow.transform.localScale = new Vector3(5, mixerFollow.transform.localScale.y, mixerFollow.transform.localScale.z);
		mixerFollow.transform.localScale = new Vector3(mixerFollow.transform.localScale.x, mixerFollow.transform.localScale.y, 5);
	
		mixerFollow.renderer.materials[0].SetTexture("_MainTex", (Texture)Resources.Load("props_mixer_noBlades_tx"));
		mixerFollow.renderer.materials[0].SetTextureOffset("_MainTex", Vector2.zero);
		mixerFollow.renderer.materials[0].SetTextureScale("_MainTex", Vector2.one);
		bowl.uvAnimationTileX = 1;
		bowl.uvAnimationTileY = 1;
		bowl.totalNumberOfFrames = 1;
		
		bowl.runInReverse = false;
		
		bowl.stopAfterHowManyLoops = -1;
		bowl.stopBeforeHowManyLoops = -1;
		
		bowl.ResetToStart();
		
		mixerFollow.renderer.materials[1].SetTexture("_MainTex", (Texture)Resources.Load("style0001_mixerBlades_bladesOnly_color01_sprite.0000"));
		mixerFollow.renderer.materials[1].SetColor("_Emission", Color.grey);
		
		// The pour animator goes back to a 2 by 2, 4-frame sheet with its loop limit at -1.
		pour.uvAnimationTileX = 2;
		pour.uvAnimationTileY = 2;
		pour.totalNumberOfFrames = 4;
		
		pour.stopBeforeHowManyLoops = -1;
		
		pour.ResetToStart();
		
		donePouring = true;
		}

	/// <summary>
	/// Called each frame from Update while the blur is shown. At 60 fps on a 16:9 screen with speed
	/// 20, the offset moves 0.01667 / 1.778 * 20 = 0.1875 per frame. Dividing by screenRatio
	/// offsets the quad's width of screenRatio*10, so with the texture scale unchanged the apparent
	/// speed is the same on any aspect ratio.
	/// </summary>
	public void Blur()
		{
		blurImage.renderer.material.mainTextureOffset = new Vector2(blurImage.renderer.material.mainTextureOffset.x + Time.deltaTime/screenRatio*blurSpeed, blurImage.renderer.material.mainTextureOffset.y);
		}
	
	/// <summary>
	/// Interstitial plays the add animation for the ingredient just measured, then shows a praise
	/// burst and adds the ingredient to the bowl. It runs alongside NextStep, which waits a fixed
	/// time instead of joining it.
	/// </summary>
	public IEnumerator Interstitial()
		{
		// The interstitial object must carry at least three AnimatedTextureUV components; they are
		// used by index 0, 1 and 2 alongside materials 0, 1 and 2.
		Component[] scripts = interstitialImage.GetComponents(typeof(AnimatedTextureUV));
		
		interstitialImage.transform.position = new Vector3(0, interstitialImage.transform.position.y, interstitialImage.transform.position.z);
		
		int ingredientID = XMLLoad.GetTier3ID ("xml", 0, "ui", 0, "ingredient", targetIngredient);
		string ingredientType = XMLLoad.GetTier4Value ("xml", 0, "ui", 0, "ingredient", ingredientID, "type", 0) as string;
		string measuringDevice = null;
		// The quad sits at z=2 for paste ingredients or when the bowl already holds powder or
		// granular ingredients, and at z=1 otherwise.
		if (ingredientType.Equals("paste") || ((IngredientManagement)GameObject.Find("bowlFront").GetComponent(typeof(IngredientManagement))).hasPowderOrGranular) interstitialImage.transform.position = new Vector3(interstitialImage.transform.position.x, interstitialImage.transform.position.y, 2);
		else interstitialImage.transform.position = new Vector3(interstitialImage.transform.position.x, interstitialImage.transform.position.y, 1);
		
		// -1 means the item was counted, so the device name becomes "unit"; otherwise the name
		// comes from the XML device list.
		if (selectedMeasuringDeviceNum == -1) measuringDevice = "unit";
		else measuringDevice = XMLLoad.GetTier3Name ("xml", 0, "ui", 0, "measuringDevice", selectedMeasuringDeviceNum);
		
		// Paste or counted items use a whole-item sheet: eggs use 16 frames per egg (3 eggs gives
		// 48) and recalculate the sheet size, and other items load their own customAddSpriteSheet
		// from XML.
		if (ingredientType.Equals("paste") || measuringDevice.Equals("unit")) {
			if (targetIngredient == "eggs") {
				interstitialImage.renderer.materials[0].SetTexture("_MainTex", (Texture)Resources.Load("style0011_front_eggsWholeAdd_once_full_sprite.0000"));
				interstitialImage.renderer.materials[1].SetTexture("_MainTex", (Texture)Resources.Load("transparentPixel"));
				interstitialImage.renderer.materials[2].SetTexture("_MainTex", (Texture)Resources.Load("transparentPixel"));

				((AnimatedTextureUV)scripts[0]).totalNumberOfFrames = 16 * int.Parse (targetMeasurementAmount);
				((AnimatedTextureUV)scripts[0]).RecalculateSpriteSheetSize();
				}
			else {
				interstitialImage.renderer.materials[0].SetTexture("_MainTex", (Texture)(Resources.Load((XMLLoad.GetTier4Value ("xml", 0, "ui", 0, "ingredient", ingredientID, "customAddSpriteSheet", 0) as string))));
				interstitialImage.renderer.materials[1].SetTexture("_MainTex", (Texture)Resources.Load("transparentPixel"));
				interstitialImage.renderer.materials[2].SetTexture("_MainTex", (Texture)Resources.Load("transparentPixel"));
				}
			}
		else {
			// The ingredient color is read as three invariant-culture float strings. Multiplying
			// by Color.grey (0.5, 0.5, 0.5, 1) halves each channel, so (1, 0.8, 0.2) becomes (0.5,
			// 0.4, 0.1).
			Color ingredientColor = new Color (float.Parse (XMLLoad.GetTier5Value ("xml", 0, "ui", 0, "ingredient", ingredientID, "color", 0, "red", 0) as string, System.Globalization.CultureInfo.InvariantCulture), float.Parse (XMLLoad.GetTier5Value ("xml", 0, "ui", 0, "ingredient", ingredientID, "color", 0, "green", 0) as string, System.Globalization.CultureInfo.InvariantCulture), float.Parse (XMLLoad.GetTier5Value ("xml", 0, "ui", 0, "ingredient", ingredientID, "color", 0, "blue", 0) as string, System.Globalization.CultureInfo.InvariantCulture));
			
			// The cup animation is chosen by ingredient type. "fluid" uses the wet pour; "powder"
			// uses the dry pour; "granular" adds a granular layer on material 2; any other type
			// uses a chunk layer.
			if (measuringDevice.Equals("cup")) {
				if (ingredientType.Equals("fluid")) {
					interstitialImage.renderer.materials[0].SetTexture("_MainTex", (Texture)Resources.Load("props_cupWetPour_once_full_sprite.0000"));
					
					interstitialImage.renderer.materials[1].SetTexture("_MainTex", (Texture)Resources.Load("style0001_front_goopPourCupWet_once_color1_sprite.0000"));
					interstitialImage.renderer.materials[1].SetColor("_Emission", ingredientColor*Color.grey);

					interstitialImage.renderer.materials[2].SetTexture("_MainTex", (Texture)Resources.Load("transparentPixel"));
					}
				else if (ingredientType.Equals("powder")) {
					interstitialImage.renderer.materials[0].SetTexture("_MainTex", (Texture)Resources.Load("props_cupDryPour_once_full_sprite.0000"));
					
					interstitialImage.renderer.materials[1].SetTexture("_MainTex", (Texture)Resources.Load("style0000_front_powderPourCupDry_once_color1_sprite.0000"));
					interstitialImage.renderer.materials[1].SetColor("_Emission", ingredientColor*Color.grey);

					interstitialImage.renderer.materials[2].SetTexture("_MainTex", (Texture)Resources.Load("transparentPixel"));
					}
				else if (ingredientType.Equals("granular")) {
					interstitialImage.renderer.materials[0].SetTexture("_MainTex", (Texture)Resources.Load("props_cupDryPour_once_full_sprite.0000"));
					
					interstitialImage.renderer.materials[1].SetTexture("_MainTex", (Texture)Resources.Load("style0000_front_powderPourCupDry_once_color1_sprite.0000"));
					interstitialImage.renderer.materials[1].SetColor("_Emission", ingredientColor*Color.grey);

					interstitialImage.renderer.materials[2].SetTexture("_MainTex", (Texture)Resources.Load("style0002_front_granularPourCupDry_once_color1_sprite.0000"));
					interstitialImage.renderer.materials[2].SetColor("_Emission", ingredientColor*Color.grey);
					}
				else {
					interstitialImage.renderer.materials[0].SetTexture("_MainTex", (Texture)Resources.Load("props_cupDryPour_once_full_sprite.0000"));
					
					interstitialImage.renderer.materials[1].SetTexture("_MainTex", (Texture)Resources.Load("style0003_front_chunk1PourCupDry_once_color1_sprite.0000"));
					interstitialImage.renderer.materials[1].SetColor("_Emission", ingredientColor*Color.grey);

					interstitialImage.renderer.materials[2].SetTexture("_MainTex", (Texture)Resources.Load("transparentPixel"));
					}
				}
			
			// The teaspoon has a fluid layer and a powder layer, and any other type adds a
			// granular layer on material 2. Devices other than cup and teaspoon set no textures
			// here, so the materials keep what they last held.
			if (measuringDevice.Equals("teaspoon")) {
				interstitialImage.renderer.materials[0].SetTexture("_MainTex", (Texture)Resources.Load("props_teaspoonPour_once_full_sprite.0000"));
				
				if (ingredientType.Equals("fluid")) {
					interstitialImage.renderer.materials[1].SetTexture("_MainTex", (Texture)Resources.Load("style0001_front_goopPourTeaspoon_once_color1_sprite.0000"));
					interstitialImage.renderer.materials[1].SetColor("_Emission", ingredientColor*Color.grey);
					
					interstitialImage.renderer.materials[2].SetTexture("_MainTex", (Texture)Resources.Load("transparentPixel"));
					}
				else if (ingredientType.Equals("powder")) {
					interstitialImage.renderer.materials[1].SetTexture("_MainTex", (Texture)Resources.Load("style0000_front_powderPourTeaspoon_once_color1_sprite.0000"));
					interstitialImage.renderer.materials[1].SetColor("_Emission", ingredientColor*Color.grey);
					
					interstitialImage.renderer.materials[2].SetTexture("_MainTex", (Texture)Resources.Load("transparentPixel"));
					}
				else {
					interstitialImage.renderer.materials[1].SetTexture("_MainTex", (Texture)Resources.Load("style0000_front_powderPourTeaspoon_once_color1_sprite.0000"));
					interstitialImage.renderer.materials[1].SetColor("_Emission", ingredientColor*Color.grey);
					
					interstitialImage.renderer.materials[2].SetTexture("_MainTex", (Texture)Resources.Load("style0002_front_granularPourTeaspoon_once_color_sprite.0000"));
					interstitialImage.renderer.materials[2].SetColor("_Emission", ingredientColor*Color.grey);
					}
				}
			}

		((AnimatedTextureUV)scripts[0]).ResetToStart();
		((AnimatedTextureUV)scripts[0]).SetSprite();
		((AnimatedTextureUV)scripts[0]).totalNumberOfFrames = 1;
		((AnimatedTextureUV)scripts[0]).stopBeforeHowManyLoops = 1;
		
		((AnimatedTextureUV)scripts[1]).ResetToStart();
		((AnimatedTextureUV)scripts[1]).SetSprite();
		((AnimatedTextureUV)scripts[1]).totalNumberOfFrames = 1;
		((AnimatedTextureUV)scripts[1]).stopBeforeHowManyLoops = 1;
		
		((AnimatedTextureUV)scripts[2]).ResetToStart();
		((AnimatedTextureUV)scripts[2]).SetSprite();
		((AnimatedTextureUV)scripts[2]).totalNumberOfFrames = 1;
		((AnimatedTextureUV)scripts[2]).stopBeforeHowManyLoops = 1;
		
		// All three layers were reset, drawn once, held at 1 frame with a stop limit of 1, and are
		// shown still for this half second. Their real frame counts are then restored (16 per egg
		// or 8), reset on both sides of a frame, and played for layer 0's length.
		yield return new WaitForSeconds(0.5f);
		
		if (targetIngredient == "eggs") ((AnimatedTextureUV)scripts[0]).totalNumberOfFrames = 16 * int.Parse (targetMeasurementAmount);
		else ((AnimatedTextureUV)scripts[0]).totalNumberOfFrames = 8;
		((AnimatedTextureUV)scripts[1]).totalNumberOfFrames = 8;
		((AnimatedTextureUV)scripts[2]).totalNumberOfFrames = 8;
		
		((AnimatedTextureUV)scripts[0]).ResetToStart();
		((AnimatedTextureUV)scripts[1]).ResetToStart();
		((AnimatedTextureUV)scripts[2]).ResetToStart();

		yield return null;
		
		((AnimatedTextureUV)scripts[0]).ResetToStart();
		((AnimatedTextureUV)scripts[1]).ResetToStart();
		((AnimatedTextureUV)scripts[2]).ResetToStart();

		yield return new WaitForSeconds(((AnimatedTextureUV)scripts[0]).totalNumberOfFrames / ((AnimatedTextureUV)scripts[0]).framesPerSecond);
		
		// Layers 1 and 2 are cleared after the pour, leaving only the base prop frame.
		interstitialImage.renderer.materials[1].SetTexture("_MainTex", (Texture)Resources.Load("transparentPixel"));
		interstitialImage.renderer.materials[2].SetTexture("_MainTex", (Texture)Resources.Load("transparentPixel"));
		
		yield return new WaitForSeconds(0.5f);
		
		int burstCurrent;
		GameObject burst = null;
		
		// Soy flour and eggs get their own burst and sound. Any other ingredient gets a random
		// index from 0 to 7 used for both the clip and the art.
		if (targetIngredient == "soy flour") {
			Utilities.PlaySound((AudioClip)Resources.Load("Audio/burst_proteinboost", typeof(AudioClip)), "audioSource1_pf", audioVolume);
			burst = Utilities.CreateBurst(prefab, "art_burst_proteinBoost_tx");
			}
		else if (targetIngredient == "eggs") {
			Utilities.PlaySound((AudioClip)Resources.Load("Audio/burst_eggcellent", typeof(AudioClip)), "audioSource1_pf", audioVolume);
			burst = Utilities.CreateBurst(prefab, "art_burst_eggcelent_tx");
			}
		else {
			burstCurrent = UnityEngine.Random.Range(0, burstChoices.Length);
			Utilities.PlaySound(burstAudioChoices[burstCurrent], "audioSource1_pf", audioVolume);
			burst = Utilities.CreateBurst(prefab, burstChoices[burstCurrent]);
			}
		
		// The ingredient reaches the bowl's IngredientManagement 0.45 s after the burst appears;
		// the quad is then parked and the burst removed half a second later.
		yield return new WaitForSeconds(0.45f);
		(GameObject.Find("bowlFront").GetComponent(typeof(IngredientManagement)) as IngredientManagement).AddIngredient(ingredientID);
					
		interstitialImage.transform.position = new Vector3(blurImage.transform.localScale.x, interstitialImage.transform.position.y, interstitialImage.transform.position.z);
		
		yield return new WaitForSeconds(0.5f);
		if (burst != null) Destroy(burst);
		}

	/// <summary>
	/// FeedbackBurst plays a random horn and a short-lived burst for a wrong menu choice.
	/// </summary>
	public IEnumerator FeedbackBurst(int ingredientTexture, bool targetIngredientSelected, int measuringDeviceTexture, bool measuringDeviceSelected, float quantity)
		{
		int burstCurrent = UnityEngine.Random.Range(0, burstFeedbackAudio.Length);
		
		string burstTexture = null;
		
		// A wrong ingredient turns the clicked texture name into a burst name: "ingredients_X_tx"
		// becomes "art_burst_X_tx". Otherwise "wrongAmount" is used when a device index other than
		// -1 is given, a device is selected and quantity is not -1; in any other case the burst
		// name stays null. Menu callers pass ingredientTextures.Length as the index, which is only
		// read when targetIngredientSelected is false, and those calls run only when it is true.
		if (!targetIngredientSelected) burstTexture = ingredientTextures[ingredientTexture].name.Replace("ingredients", "art_burst");
		else if (measuringDeviceTexture != -1 && measuringDeviceSelected && !quantity.Equals(-1)) burstTexture = "art_burst_wrongAmount_tx";
		
		Utilities.PlaySound(burstFeedbackAudio[burstCurrent], "audioSource1_pf", audioVolume);
		GameObject burst = Utilities.CreateBurst(prefab, burstTexture);
		
		yield return new WaitForSeconds(0.95f);
		if (burst != null) Destroy(burst);
		}
	
	/// <summary>
	/// Unity can call OnGUI several times per frame, so the skin and textures are loaded and every
	/// control drawn on each call. Clicks change the selection fields and start NextStep or
	/// FeedbackBurst.
	/// </summary>
	public void OnGUI()
		{
		GUI.skin = (GUISkin)(Resources.Load("GUISkin", typeof(GUISkin)));
		
		if (!showingFullRecipe) {
			if (placeholderButton) {
				// Reading stepTasks[currentStep] here assumes a step is running, which holds once
				// Start has called NextStep.
				if (GUI.Button (new Rect(Screen.width*0.25f, Screen.height*0.25f, Screen.width*0.5f, Screen.height*0.5f), "Placeholder button for "+stepTasks[currentStep] +" task.")) {
					StartCoroutine(NextStep ());
					placeholderButton = false;
					}
				}
	
			GUI.Label(new Rect(-8, -37, 256, 256), (Texture)Resources.Load("ui_recipeInstruction_tx", typeof(Texture)));
			GUI.Label(new Rect(20, 24, 200, 180), instructions);
			
			// mySize is the recipe icon size; it anchors the icon at the bottom-left corner,
			// shifted down by ScaleToHeight(15), and sets the top edge of the measuring column.
			int mySize = Utilities.ScaleToHeight(128);
			
			if(GUI.Button(new Rect(0, Screen.height - mySize + Utilities.ScaleToHeight(15), mySize, mySize), (Texture)Resources.Load("ui_recipeIcon_tx", typeof(Texture)))) {
				Utilities.PlaySound(uiClickAudio, "audioSource1_pf", audioVolume);
				showingFullRecipe = true;
				}
			
			// In the menu layout the ingredient strip runs along the bottom starting right of the
			// icon, and the measuring column sits at the right edge starting mySize from the top.
			if (showingMenu) {
				int		fluidSize = Utilities.ScaleToHeight (80);
				int		tempPrefabSize = Utilities.ScaleToHeight(80);
				float	fluidScrollWidth = numUniqueIngredients * fluidSize;
				float	fluidScrollHeight = tempPrefabSize;

				int		measuringDeviceSize = Utilities.ScaleToHeight(128);
				int		thingWidth = 0;
				int		thingHeight = measuringDeviceSize;
				float	thingScrollHeight = 0;
				int		measuringScrollX = (int)(measuringDeviceSize + GUI.skin.verticalScrollbar.fixedWidth + 1);

				// Once a device or counted item is chosen, the column is at least 100 px wide with
				// rows half that tall: 6 rows for counted items, otherwise one per quantity.
				// Without a choice, device rows are fluidSize tall and spaced 1.5 apart, so the
				// height is n + (n-1)/2 rows; 4 devices at 80 px give 80 * 5.5 = 440.
				if (measuringDeviceSelected) {
					measuringDeviceSize = Mathf.Max (100, Utilities.ScaleToHeight(128));
					thingWidth = measuringDeviceSize/2;
					thingHeight = measuringDeviceSize;
					measuringScrollX = (int)(measuringDeviceSize + GUI.skin.verticalScrollbar.fixedWidth + 1);
					if (targetMeasuringDevice == "unit" && targetIngredientSelected) thingScrollHeight = thingWidth*6;
					else thingScrollHeight = thingWidth*((string[])measurementQuantities[selectedMeasuringDeviceNum]).Length;
					}
				else {
					thingWidth = fluidSize;
					thingScrollHeight = thingWidth*(numMeasuringDevices+(numMeasuringDevices-1)/2f);
					}
				
				Vector2 measuringOrigin;
				// The visible column height is capped to the space below the top mySize band, and
				// the scroll view handles the rest.
				float	measuringScrollViewY = Mathf.Min(thingScrollHeight, Screen.height - mySize - 1);
				measuringOrigin = new Vector2(Screen.width-measuringScrollX, mySize);
				
				#region Ingredients
				Vector2 fluidOrigin;
				// The strip is no wider than the space between the icon and the measuring column,
				// so it scrolls when the ingredients overflow.
				int		ingredientScrollWidth = (int)Mathf.Min (fluidScrollWidth,
															Screen.width - mySize
															- (measuringScrollX) - GUI.skin.verticalScrollbar.fixedWidth - 1);
				float	ingredientScrollHeight = tempPrefabSize + GUI.skin.horizontalScrollbar.fixedHeight + 1;
				
				fluidOrigin = new Vector2(mySize, Screen.height - ingredientScrollHeight);

				ingredientScrollView = GUI.BeginScrollView (new Rect (fluidOrigin.x, fluidOrigin.y, ingredientScrollWidth, ingredientScrollHeight), ingredientScrollView, new Rect (0, 0, fluidScrollWidth, fluidScrollHeight));
				Vector2 fluidItemOrigin = Vector2.zero;
				for (int i=0; i<ingredientTextures.Length; i++) {
					fluidItemOrigin.x = i*fluidSize;
					// Any ingredient click plays a click. The correct slot marks the ingredient
					// selected; any other slot clears it and plays feedback. A correct counted
					// item skips the device list and goes straight to the count buttons with
					// selectedMeasuringDeviceNum -1.
					if(GUI.Button (new Rect (fluidItemOrigin.x, fluidItemOrigin.y, fluidSize, tempPrefabSize), ingredientTextures[i] as Texture)) {
						Utilities.PlaySound(uiClickAudio, "audioSource1_pf", audioVolume);
						
						anyMeasuringDeviceSelected = true;
						if (targetIngredientNum == i) targetIngredientSelected = true;
						else {
							targetIngredientSelected = false;
							StartCoroutine(FeedbackBurst(i, targetIngredientSelected, -1, false, -1));
							}
						
						if (targetMeasuringDevice == "unit" && targetIngredientSelected) {
							measuringDeviceSelected = true;
							selectedMeasuringDeviceNum = -1;
							}
						else measuringDeviceSelected = false;
						}
					}
				
				GUI.EndScrollView ();
				#endregion

				#region Measuring Devices
				// The measuring column is drawn only after the correct ingredient is chosen, so a
				// wrong pick hides it again.
				if (targetIngredientSelected) {
					measuringDeviceScrollView = GUI.BeginScrollView(new Rect (measuringOrigin.x, measuringOrigin.y, measuringScrollX, measuringScrollViewY), measuringDeviceScrollView, new Rect (0, 0, thingHeight, thingScrollHeight));
					Vector2	measuringDeviceOrigin = Vector2.zero;
						Texture selfTexture = (Texture)Resources.Load("transparentPixel", typeof(Texture));
						
						// Choosing a device stores its index and switches the column to that
						// device's quantity buttons on the next draw.
						if (!measuringDeviceSelected) {
							for (int i=0; i<measuringDevices.Length; i++) {
								measuringDeviceOrigin.y = i * thingWidth*1.5f;
								if(GUI.Button (new Rect (measuringDeviceOrigin.x, measuringDeviceOrigin.y, measuringDeviceSize, thingWidth), measuringDevices[i] as Texture)) {
									Utilities.PlaySound(uiClickAudio, "audioSource1_pf", audioVolume);
									
									selectedMeasuringDeviceNum = i;
									measuringDeviceSelected = true;
									}
								}
							}
						else if (targetMeasuringDevice == "unit" && targetIngredientSelected) {
							selfTexture = ingredientTextures[targetIngredientNum] as Texture;
							for (int i=1; i<7; i++) {
								measuringDeviceOrigin.y = (i-1)*thingWidth;
								if (GUI.Button (new Rect (measuringDeviceOrigin.x, measuringDeviceOrigin.y, measuringDeviceSize, thingWidth), i.ToString ())) {
									Utilities.PlaySound(uiClickAudio, "audioSource1_pf", audioVolume);
									
									if (int.Parse(targetMeasurementAmount)==i && targetIngredientSelected && selectedMeasuringDeviceNum==-1) {
										measuringDeviceSelected = false;
										targetIngredientSelected = false;
										StartCoroutine(NextStep());
										}
									else {
										StartCoroutine(FeedbackBurst(ingredientTextures.Length, targetIngredientSelected, 1, measuringDeviceSelected, i));
										}
									}
								}
							}
						else {
							// Each quantity button's label is the XML "text", while the check
							// compares the stored value as a float. The answer is right only when
							// the value equals targetMeasurementAmount and the chosen device's
							// name equals targetMeasuringDevice, for example device "cup" and
							// "0.5" against expected "cup" and "0.5".
							selfTexture = measuringDevices[selectedMeasuringDeviceNum] as Texture;
							for (int i=0; i<((string[])measurementQuantities[selectedMeasuringDeviceNum]).Length; i++) {
								measuringDeviceOrigin.y = i * thingWidth;
								if (GUI.Button (new Rect (measuringDeviceOrigin.x, measuringDeviceOrigin.y, measuringDeviceSize, thingWidth), XMLLoad.GetTier5Value ("xml", 0, "ui", 0, "measuringDevice", selectedMeasuringDeviceNum, "qty", i, "text", 0) as string)) {
									Utilities.PlaySound (uiClickAudio, "audioSource1_pf", audioVolume);

									if (float.Parse (targetMeasurementAmount, System.Globalization.CultureInfo.InvariantCulture) == float.Parse (((string[])measurementQuantities [selectedMeasuringDeviceNum]) [i], System.Globalization.CultureInfo.InvariantCulture)
									&& targetIngredientSelected && targetMeasuringDevice == XMLLoad.GetTier3Name ("xml", 0, "ui", 0, "measuringDevice", selectedMeasuringDeviceNum)) {
											measuringDeviceSelected = false;
											targetIngredientSelected = false;
											StartCoroutine (NextStep ());
											}

										else StartCoroutine(FeedbackBurst(ingredientTextures.Length, targetIngredientSelected, selectedMeasuringDeviceNum, measuringDeviceSelected, float.Parse (((string[])measurementQuantities [selectedMeasuringDeviceNum]) [i], System.Globalization.CultureInfo.InvariantCulture)));
										}
									}
							}
					GUI.EndScrollView();
					// The top-right button shows the current selection: a transparent pixel, the
					// counted ingredient, or the chosen device.
					GUI.Button (new Rect (Screen.width - mySize, 0, mySize, mySize), selfTexture);
					}
				}
			#endregion
			
			// The recipe background goes back to layer 8 whenever the step view is drawn; the full
			// recipe view moves it to layer 0.
			backgroundImage2.layer=8;
			}
		
		else {
			// The full recipe view sets the recipe's texture and shows fullRecipeText in a scroll
			// area 20 px from the left, 10% from the top and 80% of the screen tall. A transparent
			// full-screen button closes the view on any click outside the scroll area's controls.
			backgroundImage2.guiTexture.texture = (Texture)Resources.Load((XMLLoad.GetTier4Value ("xml", 0, "ui", 0, "recipe", recipeID, "recipeTexture", 0) as string), typeof(Texture));
			backgroundImage2.layer=0;
			
			GUILayout.BeginArea (new Rect (20, Screen.height*0.1f, Screen.width - 220, Screen.height*0.8f));
			scrollPosition = GUILayout.BeginScrollView (scrollPosition, GUILayout.ExpandHeight(false), GUILayout.Width (Screen.width-220-GUI.skin.verticalScrollbar.fixedWidth-1));
				GUILayout.Label (fullRecipeText, GUILayout.ExpandHeight(true), GUILayout.ExpandWidth(false));
			GUILayout.EndScrollView ();
			GUILayout.EndArea ();
			
			if (GUI.Button(new Rect(0, 0, Screen.width, Screen.height), string.Empty)) {
				Utilities.PlaySound(uiClickAudio, "audioSource1_pf", audioVolume);
				showingFullRecipe = false;
				}
			}
		}

	/// <summary>
	/// The audioVolume parameter hides the field of the same name. The volume rises from 0 to it
	/// over 1/speed seconds, one step per frame; speed 2 takes 0.5 s. Mathf.Lerp clamps its
	/// parameter, so the last step lands exactly on the target.
	/// </summary>
	public IEnumerator FadeInLoop(float audioVolume, float speed)
		{
		AudioSource myAudio2 = null;
		if (GameObject.Find("audioSource2_pf(Clone)") != null) myAudio2 = (AudioSource)GameObject.Find("audioSource2_pf(Clone)").GetComponent(typeof(AudioSource));
		
		float timeParam = 0;
		while (timeParam < 1) {
			timeParam += Time.deltaTime*speed;
			myAudio2.volume = Mathf.Lerp(0.0f, audioVolume, timeParam);
			yield return new WaitForEndOfFrame();
			}
		}
	
	/// <summary>
	/// Fades the mixer loop from its current volume to 0 over 1/speed seconds and then stops it;
	/// when no mixer source object exists nothing happens.
	/// </summary>
	public IEnumerator FadeOutLoop(float speed)
		{
		AudioSource myAudio2 = null;
		float audioVolume = 0.0f;
		
		if (GameObject.Find("audioSource2_pf(Clone)") != null) {
			myAudio2 = (AudioSource)GameObject.Find("audioSource2_pf(Clone)").GetComponent(typeof(AudioSource));
			audioVolume = myAudio2.volume;
			
			float timeParam = 0;
			while (timeParam < 1) {
				timeParam += Time.deltaTime*speed;
				myAudio2.volume = Mathf.Lerp(audioVolume, 0.0f, timeParam);
				yield return new WaitForEndOfFrame();
				}
			myAudio2.Stop();
			
			}
		}
		
	/// <summary>
	/// Moves the named source's volume from musicVolume1 to musicVolume2 over 1/speed seconds;
	/// Start's call with speed 0.5 takes 2 s to go from 1.0 to 0.3.
	/// </summary>
	public IEnumerator FadeMusic(string prefabName, float musicVolume1, float musicVolume2, float speed)
		{
		AudioSource myAudio3 = null;
		if (GameObject.Find(prefabName) != null) myAudio3 = (AudioSource)GameObject.Find(prefabName).GetComponent(typeof(AudioSource));
		
		float timeParam = 0;
		while (timeParam < 1) {
			timeParam += Time.deltaTime*speed;
			myAudio3.volume = Mathf.Lerp(musicVolume1, musicVolume2, timeParam);
			yield return new WaitForEndOfFrame();
			}
		}
}

using UnityEngine;
using System.Collections;

public class Dial : MonoBehaviour
{
	public GameObject controller;
	public Cooking cookingScript;
	
	public int speed = 1;
	public float friction = 10;
	public float lerpSpeed = 10;
	
	// Used for mouse control
	public float xDeg = 0.0f;
	public float yDeg = 0.0f;
	public Quaternion fromRotation;
	public float toRotationY;
	public Quaternion toRotation;
	public Vector3 mousePosition;
	public Vector2 screenPointPosition;
	public float lookAngle; 
	public float targetValue = 0;
	public float targetValueMin;
	public float targetValueMax;
	public bool closeEnough = false;
	public Hashtable temperature;
	
	public float totalTurned = 0;
	public bool stirring = false;
	
	public GameObject mixerFollow;
	
	public int totalDistanceTraveled = 0;
	public float totalTimeMouseDown = 0;
	
	public bool spraying = false;
	
	public GameObject sprayFollow;
	
	public float scaleMultiplier = 1;
	public float horizonLine = 4;
	
	public bool removing = false;
	
	public bool canAdvance = true;
	
	public bool fillerButton = false;
	
	public float audioVolume;
	
	// used to play a random audio burst sound effect
	public AudioClip[] burstFeedbackAudio;
	
	public GameObject prop;
	
	public void Awake()
	{
		temperature = new Hashtable();
		
		// Keys are strings, so lookups must use the string form, such as "350", not a number.
		temperature["0"] = 0f;
		temperature["200"] = 104.1f;
		temperature["225"] = 113.8f;
		temperature["250"] = 125f;
		temperature["275"] = 134.9f;
		temperature["300"] = 145.8f;
		temperature["325"] = 157.4f;
		temperature["350"] = 169.1f;
		temperature["375"] = 180.7f;
		temperature["400"] = 191.9f;
		temperature["425"] = 204.4f;
		temperature["450"] = 216.9f;
		temperature["475"] = 228.6f;
		temperature["500"] = 240.7f;
		temperature["525"] = 255.3f;
		temperature["broilMin"] = 268.2f;
		temperature["broilMax"] = 301.4f;
	}
	
	// Use this for initialization
	public void Start ()
	{
		controller = GameObject.Find("Controller");
		// A "Controller" object carrying a Cooking component must exist at Start.
		cookingScript = (Cooking)controller.GetComponent(typeof(Cooking));
		mixerFollow = GameObject.Find("mixerFollow");
		sprayFollow = GameObject.Find("sprayFollow");
		prop = GameObject.Find("prop");
		audioVolume = 1;
		
		burstFeedbackAudio = new AudioClip[5];
		burstFeedbackAudio[0] = (AudioClip) Resources.Load("Audio/burst_whistle", typeof(AudioClip));
		burstFeedbackAudio[1] = (AudioClip) Resources.Load("Audio/burst_clownhorn", typeof(AudioClip));
		burstFeedbackAudio[2] = (AudioClip) Resources.Load("Audio/burst_fireenginehorn", typeof(AudioClip));
		burstFeedbackAudio[3] = (AudioClip) Resources.Load("Audio/burst_foghorn", typeof(AudioClip));
		burstFeedbackAudio[4] = (AudioClip) Resources.Load("Audio/burst_motorcyclehorn", typeof(AudioClip));
	}
	
	// Called by Cooking.cs
	public void StartRemoval()
	{
		if (removing)
		{
			// Scale z as object moves back in space
			float calculatedScale = Mathf.Max(1, (horizonLine - this.transform.position.z) * scaleMultiplier);
			
			Vector3 scale = this.transform.localScale;
			scale.z = calculatedScale;
			this.transform.localScale = scale;
			
			scale = this.transform.localScale;
			scale.x = this.transform.localScale.z;
			this.transform.localScale = scale;
		}
	}
	
	// Called by Cooking.cs or Steps.cs
	public void SetTargetValue(float newTargetValue)
	{
		targetValue = newTargetValue;
		// Accepts within 4.5 degrees either side. For example, a target of 125 gives a band from
		// 120.5 to 129.5.
		targetValueMin = targetValue - 4.5f;
		targetValueMax = targetValue + 4.5f;
	}
	
	// Called by Cooking.cs or Steps.cs
	public void SetTargetRange(float newTargetMin, float newTargetMax)
	{
		// Argument order does not matter. For example, (200, 150) gives 145.5 to 204.5, with a
		// midpoint of 175.
		targetValueMin = Mathf.Min(newTargetMin, newTargetMax) - 4.5f;
		targetValueMax = Mathf.Max(newTargetMin, newTargetMax) + 4.5f;
		targetValue = (targetValueMin + targetValueMax)/2;
	}
	
    // When player drags dial
    public void OnMouseDrag ()
    {
		// if user can make any action at all
		if (canAdvance)
		{
	    	// Used as a secondary counter for checking spraying and stirring tasks
			totalTimeMouseDown += Time.deltaTime;
			
			// Mouse position on the current frame
	    	if (mousePosition != Vector3.zero)
	        	totalDistanceTraveled = (int)(totalDistanceTraveled + (Mathf.Abs(Input.mousePosition.y - mousePosition.y) + 
	        		Mathf.Abs(Input.mousePosition.x - mousePosition.x)));
			// OnMouseDown zeroes mousePosition, so the first frame of a drag adds no distance.
			mousePosition = Input.mousePosition;
	    
	    	// Mouse position on screen is a 2D Vec 
	        float currentAngle = Mathf.Atan2(mousePosition.x - screenPointPosition.x, 
	        	mousePosition.y - screenPointPosition.y) * 180.0f/Mathf.PI;
			
			// Mathf.Atan2(x, y) returns , signed measure of the angle from the ray starting in the 
			// origin, ending at the point (x, y) on the unit circle, starting from the points (0, 1).
			// Atan2 returns values in the range ]-180, 180] starting from the unit circle going counter clockwise
			// -90  90
			//  ^   |   v
			//  |   |   |
			// 180 -0- 0
			//  |   |   |
			//  v   |   ^
			//  90 -90-180
			
			// Means that when we cross a transition point, the lookAngle will suddenly change from -180 to
			// 180 or the other way around, so this is used to prevent that
		
			if (lookAngle >= 90 && currentAngle <= -90)
				totalTurned += Mathf.Abs(360 + currentAngle - lookAngle);
			else if (lookAngle <= -90 && currentAngle >= 90)
				totalTurned += Mathf.Abs(currentAngle - (360 + lookAngle));
			else
				totalTurned += Mathf.Abs(currentAngle - lookAngle);
			
			// Sets the latest look angle to the current angle
			lookAngle = currentAngle;
			
			// Lerp function takes care of applying rotation on each frame
	    	fromRotation = this.transform.rotation;
	    	// Rotation is about the Y axis only. While removing, the dial is not turned.
	    	toRotation = Quaternion.Euler(0, lookAngle, 0);
			
			if (!removing)
	    		this.transform.rotation = Quaternion.Lerp(fromRotation, toRotation, Time.deltaTime * lerpSpeed);
			
			// Means that we have reached the step's target value
			if (transform.eulerAngles.y > targetValueMin && transform.eulerAngles.y < targetValueMax)
	        	closeEnough = true;
			else
				closeEnough = false;
		
			// If we are stirring, animate the mixer object (that looks like the spoon) with the mouse
			if (stirring)
			{
				mixerFollow.transform.position = Vector3.Lerp(mixerFollow.transform.position, 
					Camera.main.ScreenToWorldPoint(new Vector3(mousePosition.x, 
					mousePosition.y, 15)), Time.deltaTime * lerpSpeed*2.25f);
				
				// Limit the mouse position so the mixer doesn't go above the bowl and doesn't 
				// go off screen to the left
				float z = Mathf.Max(mixerFollow.transform.position.z, 
					GameObject.Find("bowlFront").transform.position.z - 1.3f);
				Vector3 position = mixerFollow.transform.position;
				position.z = z;
				mixerFollow.transform.position = position;
				
				// Clamps the mixer's x to the range 0 to 3.3.
				float x = Mathf.Min(3.3f, (mixerFollow.transform.position.x));
				position = mixerFollow.transform.position;
				position.x = x;
				mixerFollow.transform.position = position;
				
				x = Mathf.Max(0, mixerFollow.transform.position.x);
				position = mixerFollow.transform.position;
				position.x = x;
				mixerFollow.transform.position = position;
			}
			
			// If we are spraying, animate the spray object (that looks like the bottle) with the mouse
			if (spraying)
			{
				sprayFollow.transform.position = Vector3.Lerp(sprayFollow.transform.position, 
					Camera.main.ScreenToWorldPoint(new Vector3(mousePosition.x, 
					mousePosition.y, 14.5f)), Time.deltaTime * lerpSpeed*2.25f);
				
				// Set the transparency proportional to how close the amount the user has sprayed
				// is to the target value
				float opacity = totalDistanceTraveled / targetValue;
				// The prop's renderer must have at least three materials.
				Color color = prop.renderer.materials[2].color;
				color.a = opacity;
				prop.renderer.materials[2].color = color;
			}
			
			// If removing
			if (removing)
			{
				// Want the box to follow the mouse position
				float z = Mathf.Min(-1, Camera.main.ScreenToWorldPoint(mousePosition).z + renderer.bounds.extents.z/2);
				Vector3 position = transform.position;
				position.z = z;
				transform.position = position;
				
				// Scale z as object moves back in space
				float calculatedScale = Mathf.Max(1, (horizonLine - this.transform.position.z) * scaleMultiplier);
			
				Vector3 scale = this.transform.localScale;
				scale.z = calculatedScale;
				this.transform.localScale = scale;
			
				scale = this.transform.localScale;
				scale.x = this.transform.localScale.z;
				this.transform.localScale = scale;
			}
		}
    }
	
	// Called when the user's mouse is initially pressed down
	public void OnMouseDown()
	{
		// A new drag starts here, not where the last one ended
		mousePosition = Vector3.zero;
		
		// Animate the spray bottle object, turning the opacity from transparent to opaque
		// to simulate the spraying action
		if (spraying && !cookingScript.stepTasks[cookingScript.currentStep].Equals("spread"))
		{
			sprayFollow.renderer.materials[1].SetTexture("_MainTex", 
				(Texture) Resources.Load("props_cookingspray_sprite.0000", typeof(Texture)));
			
			Utilities.UnmuteSound("audioSource2_pf(Clone)", audioVolume);
			Utilities.PlayLoopSound((AudioClip) Resources.Load("Audio/spray", typeof(AudioClip)), "audioSource2_pf", 1);
		}
		
		// Create an instance of the stir action under the Ingredient Manager in the scene
		if (stirring)
			GameObject.Find("bowlFront").GetComponent<IngredientManagement>().StartCoroutine_Auto(GameObject.Find("bowlFront").GetComponent<IngredientManagement>().Stir());
	}
	
	// Called when the user's mouse is released
	public IEnumerator OnMouseUp()
	{
		// Revert object back to normal
		if (spraying && !this.cookingScript.stepTasks[this.cookingScript.currentStep].Equals("spread"))
		{
			sprayFollow.renderer.materials[1].SetTexture("_MainTex", 
				(Texture) Resources.Load("transparentPixel", typeof(Texture)));
			
			Utilities.MuteSound("audioSource2_pf(Clone)");
		}
		
		// The integer form of Random.Range excludes the upper bound, so this is always a valid
		// index.
		int burstCurrent = Random.Range(0, burstFeedbackAudio.Length);
		// If user reached their desired value, transition to the next step
		if (closeEnough && !stirring)
		{
			// These locals hide the fields of the same name and are looked up again on every
			// release.
			GameObject controller = GameObject.Find("Controller");
			Cooking cookingScript = (Cooking)controller.GetComponent(typeof(Cooking));
			
			if (cookingScript.stepTasks[cookingScript.currentStep].Contains("temperature"))
				Utilities.PlaySound((AudioClip) Resources.Load("Audio/grillstart", typeof(AudioClip)), "audioSource1_pf", audioVolume);
			else if (cookingScript.stepTasks[cookingScript.currentStep].Contains("time"))
			{
				fillerButton = true;
				Utilities.PlaySound((AudioClip) Resources.Load("Audio/timer", typeof(AudioClip)), "audioSource1_pf", audioVolume);
				// NextStep starts only after the timer sound's length has passed, while the
				// full-screen button blocks input.
				yield return new WaitForSeconds(Utilities.GetSoundLength("audioSource1_pf(Clone)"));
				fillerButton = false;
			}
			
			// canAdvance stops a second NextStep until Reset sets it true again.
			if (canAdvance)
			{
				// NextStep runs as a coroutine on the Cooking component, so it is not stopped when
				// this object's coroutines are.
				cookingScript.StartCoroutine_Auto(cookingScript.NextStep());
				canAdvance = false;
			}
			
			StartCoroutine_Auto(Reset());
		}
		// Otherwise burst(flash red?) to indicate that they didn't reach it in time and reset
		else  if (!stirring && !spraying && !removing)
			Utilities.PlaySound(burstFeedbackAudio[burstCurrent], "audioSource1_pf", audioVolume);
	}
	
	// Display GUI element when fillerButton is enabled (to block user for xyz amount of time)
	public void OnGUI ()
	{
		GUI.skin = (GUISkin) Resources.Load("GUISkin", typeof(GUISkin));
		
		// An empty full-screen button swallows every click while fillerButton is set.
		if (fillerButton && GUI.Button (new Rect (0,0, Screen.width, Screen.height), ""))
		{}
	}
	
	public void Update()
	{
		// Simulate mouse handling for iPad
		if (Input.touchCount > 0)
		{
			// Only the first touch drives the dial. A hit must land within 100 units of the
			// camera.
			Touch touch = Input.touches[0];
			Ray ray = Camera.main.ScreenPointToRay(touch.position);
			RaycastHit hit = new RaycastHit();
			
			if (touch.phase == TouchPhase.Began)
			{
				if (collider.Raycast(ray, out hit, 100))
					OnMouseDown();
			}
			else if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
			{
				if (collider.Raycast(ray, out hit, 100))
					OnMouseDrag();
			}
			else if (touch.phase == TouchPhase.Ended)
			{
				if (collider.Raycast(ray, out hit, 100))
					StartCoroutine_Auto(OnMouseUp());
			}
		}
		
		// If stirring and reached a target value
		if (stirring && totalDistanceTraveled > targetValue)
		{
			// Mute the audio
			Utilities.MuteSound("audioSource1_pf(Clone)");
			
			// Reset
			StartCoroutine_Auto(Reset());
			
			// Advance the step
			if (canAdvance)
			{
				cookingScript.StartCoroutine_Auto(cookingScript.NextStep());
				canAdvance = false;
			}
			
			// Make IngredientManager stop the stir animation
			GameObject.Find("bowlFront").GetComponent<IngredientManagement>().StartCoroutine_Auto(GameObject.Find("bowlFront").GetComponent<IngredientManagement>().StopStir());
			
			// Wait for the audio to end, and then unmute
			StartCoroutine_Auto(UnmuteAfterSound("audioSource1_pf(Clone)"));
		}
		// if spraying and reached as target value
		else if (spraying && totalDistanceTraveled > targetValue)
		{
			// Mute the audio
			Utilities.MuteSound("audioSource1_pf(Clone)");
			
			// Reset
			StartCoroutine_Auto(Reset());
			
			// Advance the step
			if (canAdvance)
			{
				cookingScript.StartCoroutine_Auto(cookingScript.NextStep());
				canAdvance = false;
			}
			
			// Wait for the audio to end, and then unmute
			StartCoroutine_Auto(UnmuteAfterSound("audioSource1_pf(Clone)"));
		}
		
		// if removing and passed a certain threshold
		if (removing && transform.position.z >= -renderer.bounds.extents.z*0.75f)
		{
			// Mute the audio
			Utilities.MuteSound("audioSource1_pf(Clone)");
			
			// Reset
			StartCoroutine_Auto(Reset());
			
			// Object to get off the screen after it's removed
			Vector3 position = transform.position;
			// x of 100 moves the object out of view instead of destroying it.
			position.x = 100;
			transform.position = position;
			
			// Advance the step
			if (canAdvance)
			{
				cookingScript.StartCoroutine_Auto(cookingScript.NextStep());
				canAdvance = false;
			}
			
			// Wait for the audio to end, and then unmute
			StartCoroutine_Auto(UnmuteAfterSound("audioSource1_pf(Clone)"));
		}
	}
	
	public IEnumerator Reset()
	{
		stirring = false;
		spraying = false;
		removing = false;
		
		totalTurned = 0;
		totalDistanceTraveled = 0;
		// Leaves a band from -4.5 to 4.5, so closeEnough can still be true at rest.
		SetTargetValue(0);
		
		// canAdvance stays false for this half second, so drags are ignored and no step can
		// advance.
		yield return new WaitForSeconds(.5f);
		
		transform.eulerAngles = new Vector3(0, 0, 0);
		
		canAdvance = true;
	}
	
	public IEnumerator UnmuteAfterSound(string prefab)
	{
		// Wait for the audio to end, and then unmute
		float clipLength = Utilities.GetSoundLength(prefab);
		// Waits one second beyond the clip's length before unmuting.
		yield return new WaitForSeconds(clipLength + 1);
		
		// Unmute the audio
		Utilities.UnmuteSound(prefab, audioVolume);
	}
}

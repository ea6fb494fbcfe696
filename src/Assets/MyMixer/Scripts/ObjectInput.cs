/*
 * Lets the player drag this rigidbody across a horizontal plane with the mouse or the first touch.
 * OnMouseDown raises the object, saves its gravity and rotation settings and turns gravity off;
 * FixedUpdate then steps the body toward the pointer, and OnMouseUp restores the saved settings
 * and lowers it again. Releasing it while inside an "eating" trigger destroys it. Start applies
 * the same held setup as a press but leaves canMove false, so nothing moves until a press.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(Rigidbody))]
[Serializable]
public class ObjectInput : MonoBehaviour {

	/// <summary>
	/// Field initializers run before this body, so the array gets soundActionNumber's default
	/// length of 8.
	/// </summary>
	public ObjectInput()
	{
		soundActionArray=new AudioClip[soundActionNumber];
	}

	public virtual void  playSound ( AudioClip myClip  )
	{
		audio.volume=audioVolume;
		audio.clip= myClip;
		audio.Play ();
	}
	
	/// <summary>
	/// Splits the GameObject name on underscores and returns the piece at fieldID; for "item_red_2"
	/// and 1 it gives "red". fieldID must unbox to int, and an index past the pieces throws.
	/// </summary>
	public virtual string GetPrefabInfo(object fieldID){
		string name = gameObject.name;
		string[] split = name.Split(new char[]{'_'});
		
		return split[(int)fieldID];
	}
	
	public virtual void  PopulateItemSoundActionArray (int tier4ID, int tier5ID, int soundActionNumber){
		string soundDir = null;
		//from this, select only the files without the ~ in it
		string filesThatMeetDir = null;


		for (int i = 0; i < soundActionNumber; i++){
			soundDir = "soundaction"+i;
		}	
	}

	
	//define audio clip array
	public int soundActionNumber=8;
	public AudioClip[] soundActionArray;
	
	public int normalCollisionCount=1;
	
	public float moveLimit = 0.5f;
	public  float collisionMoveFactor = 0.01f;
	public  float addHeightWhenClicked;
	public  bool freezeRotationOnDrag = true;
	
	public  Camera cam;
	
	
	private Rigidbody myRigidbody;
	private Transform myTransform;
	private bool canMove = false;
	private float yPos;
	private bool gravitySetting = false;
	private bool freezeRotationSetting = true;
	/// <summary>
	/// Squared so FixedUpdate can compare against sqrMagnitude without a square root.
	/// </summary>
	private float sqrMoveLimit;
	/// <summary>
	/// Raised and lowered by OnCollisionEnter and OnCollisionExit; above normalCollisionCount,
	/// moves shrink to collisionMoveFactor.
	/// </summary>
	private int collisionCount = 0;
	private Transform camTransform;
	private object trashAreaScale;
	private object trashAreaWidth;
	private object trashAreaHeight;
	private Vector3 screenSpace;
	private Vector3 mouseDownPosition;
	private int mouseMovementTreshold = 10;
	
	public Vector3 mousePos;
	
	public bool multiframeObject = false;
	int currentFrame = 0;
	float uIndex;
	float vIndex;
	public float audioVolume=1f;
	
	bool newSpell = true;
	public bool isColliding=false;
	

	/// <summary>
	/// isColliding is read by OnMouseUp to decide whether the release destroys the object.
	/// </summary>
	public virtual void  OnTriggerEnter ( Collider other  )
	{
		if (other.tag == "eating")
			isColliding = true;
	}

	public virtual void  OnTriggerExit ( Collider other  )
	{
		if (other.tag == "eating")
			isColliding = false;
	}
	
	/// <summary>
	/// Plays the clip at currentFrame, which is already 1 after Start, so soundActionArray needs at
	/// least two entries.
	/// </summary>
	public virtual void  UpdateSpell (){
		Vector2 offset = new Vector2(uIndex,vIndex);

		renderer.material.SetTextureOffset("_MainTex", offset);

		MonoBehaviour.print("trying to play the sound Action "+currentFrame);
		
		playSound(soundActionArray[currentFrame]);
	}
	
	public virtual void  Start (){
		//advance the current frame by 1
		currentFrame++;
		

		
		myRigidbody = rigidbody;
		myTransform = transform;		
		if (!cam)
			cam = Camera.main;
		camTransform = cam.transform;
		sqrMoveLimit = moveLimit * moveLimit;
		canMove = false;

		myTransform.Translate (Vector3.up * addHeightWhenClicked);
		gravitySetting = myRigidbody.useGravity;
		freezeRotationSetting = myRigidbody.freezeRotation;
		myRigidbody.useGravity = false;
		myRigidbody.freezeRotation = freezeRotationOnDrag;
		yPos = myTransform.position.y;
		screenSpace = Camera.main.WorldToScreenPoint(transform.position);
		mouseDownPosition = screenSpace;
		
	}

	public virtual void  OnMouseDown (){
		canMove = true;
		myTransform.Translate (Vector3.up * addHeightWhenClicked);
		if (myRigidbody.useGravity || myRigidbody.freezeRotation != freezeRotationOnDrag) { // not still held as Start left it: keep Start's settings
			gravitySetting = myRigidbody.useGravity;
			freezeRotationSetting = myRigidbody.freezeRotation;
		}
		myRigidbody.useGravity = false;
		myRigidbody.freezeRotation = freezeRotationOnDrag;
		yPos = myTransform.position.y;
		
		screenSpace = Camera.main.WorldToScreenPoint(transform.position);
		mouseDownPosition = screenSpace;
	}
	
	
	public virtual void  OnMouseUp()
	{
		if (isColliding == true) // check every time the mobile is clicked on or released
			Destroy(gameObject); // destroy it if it is under the bublble
		
		canMove = false;
		// Restores the settings saved by Start or the last press.
		myRigidbody.useGravity = gravitySetting;
		myRigidbody.freezeRotation = freezeRotationSetting;
		// With gravity still off, lowers the object by addHeightWhenClicked from the held height
		// yPos.
		if (!myRigidbody.useGravity)
			myTransform.position = new Vector3(myTransform.position.x, yPos - addHeightWhenClicked, myTransform.position.z);
		
		screenSpace = Camera.main.WorldToScreenPoint(transform.position);
	}

	public virtual void  Update ()
	{
		if (Input.touchCount > 0) {
			
			Touch touch = Input.touches [0];
			Ray ray = Camera.main.ScreenPointToRay (touch.position);
			RaycastHit hit = new RaycastHit ();
			
			// Touches reuse the mouse handlers, but only when the ray hits this collider within
			// 100 units.
			if (touch.phase == TouchPhase.Began && collider.Raycast (ray, out hit, 100)) { // start dragging when touched
				OnMouseDown();
			}
			
			if (touch.phase == TouchPhase.Ended  && collider.Raycast (ray, out hit, 100)) { // stop draggin after the touch ends
				OnMouseUp();
			}
		}			
	}

	public virtual void  FixedUpdate (){
		if (!canMove) return;
		myRigidbody.velocity = Vector3.zero;
		myRigidbody.angularVelocity = Vector3.zero;
		Vector3 target;
		// Pins the height to yPos every step so the drag stays on one plane.
		myTransform.position = new Vector3(myTransform.position.x, yPos, myTransform.position.z);

		if(Input.touchCount>0){
			mousePos = Input.touches[0].position;
		} else{
			mousePos = Input.mousePosition;
		}

		// The depth is the camera height minus the object height, which puts the point at the
		// object's height when the camera looks straight down. Subtracting the position leaves the
		// offset still to travel.
		target = cam.ScreenToWorldPoint(new Vector3(mousePos.x,mousePos.y,
                                                   camTransform.position.y - myTransform.position.y)) 
                                                   - myTransform.position;
		target.y = 0;
		// With moveLimit 0.5 (square 0.25), a 2-unit offset is cut to 0.5 per step. With two
		// contacts and normalCollisionCount 1, it is cut to 0.01 instead.
		if (collisionCount > normalCollisionCount) {
			target = target.normalized * collisionMoveFactor;
		} else if (target.sqrMagnitude > sqrMoveLimit) {
			target = target.normalized * moveLimit;
		}
		myRigidbody.MovePosition(myRigidbody.position + target);
	}
	public virtual void  OnCollisionEnter (){
		collisionCount++;
	}

	public virtual void  OnCollisionExit (){
		collisionCount--;
	}
}

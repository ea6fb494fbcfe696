/*
 * Makes this object act as a button that closes its enclosing panel and opens the recipeSelect
 * scene, responding to mouse clicks and to the first touch alike. Start and OnMouseDown switch off
 * the rigidbody's gravity. OnMouseUp plays a click sound, runs the close animation on the
 * grandparent object, waits half a second, then destroys that object and loads the scene. Update
 * routes touches into these same handlers.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(Rigidbody))]
public class BurstPrompt : MonoBehaviour
{
    public int soundActionNumber = 8;

	private Rigidbody myRigidbody;
	private bool gravitySetting;
    public float audioVolume = 1.0f;
    public bool isColliding = false;
    public AudioClip uiClickAudio;

	public virtual void PlaySound(AudioClip myClip)
	{
        audio.volume = audioVolume;
		audio.clip = myClip;
		audio.Play();
	}
     
	public virtual void Start()
	{
	    myRigidbody = rigidbody;
		gravitySetting = myRigidbody.useGravity;
		myRigidbody.useGravity = false;
	}

	public virtual void OnMouseDown()
	{
		gravitySetting = myRigidbody.useGravity;
		myRigidbody.useGravity = false;
	}

	public virtual IEnumerator OnMouseUp()
	{
        uiClickAudio = ((AudioClip)(Resources.Load("Audio/ui_click", typeof(AudioClip))));
        Utilities.PlaySound(uiClickAudio,"audioSource1_pf",audioVolume);
        GameObject objectParent = GameObject.Find(transform.parent.name);
        GameObject objectGrandParent = GameObject.Find(objectParent.transform.parent.name);
        objectGrandParent.animation.Play("close");
        yield return new WaitForSeconds(0.5f);
        UnityEngine.Object.Destroy(objectGrandParent);
        Application.LoadLevel("recipeSelect");
    }

    public virtual void Update()
    {
        if (Input.touchCount > 0)
        {
            Touch t = Input.touches[0];
            Ray ray  = Camera.main.ScreenPointToRay(t.position);
            RaycastHit hit  = new RaycastHit();
            // A touch counts only if the ray from its screen point hits this object's own collider
            // within 100 units.
            if (t.phase == TouchPhase.Began && collider.Raycast(ray,out hit,100)) { OnMouseDown(); }
            if (t.phase == TouchPhase.Ended && collider.Raycast(ray,out hit,100)) { StartCoroutine(OnMouseUp()); }
        }
    }
}

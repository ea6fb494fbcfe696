/*
 * Lets the player drop a set number of flat textured pieces onto a zone of this object by clicking
 * or touching it. Start loads the sounds, and SetBounds shrinks the renderer's bounds into the
 * drop zone. Each click in OnMouseDown either reuses a piece found by the name built from the
 * running count or builds a new plane. It then places the piece under the pointer and keeps it
 * only if the piece lies fully inside the zone. When the count reaches totalToAdd, the
 * Controller's Cooking step advances after a short wait and the count resets, so later rounds find
 * their pieces again by name.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class AddMultiple : MonoBehaviour
{
	public bool canAdd;
	public float audioVolume;
	public AudioClip[] audioChoices;
	public AudioClip exclamationAudio;
	/// <summary>
	/// Drop zone in world space built by SetBounds; a piece is kept only when both the min and max
	/// corners of its renderer bounds lie inside it.
	/// </summary>
	public Bounds target;
	public Texture addMultipleTexture;
	public int totalToAdd;
	/// <summary>
	/// Pieces kept in the current round; it also forms the name suffix, so after a reset the next
	/// lookup is for Added Item0.
	/// </summary>
	public int totalAdded;

	public AddMultiple ()
	{
		totalToAdd = 6;
	}

	public virtual void Start ()
	{
		audioVolume = 1f;
		audioChoices = new AudioClip[5];
		audioChoices[0] = (AudioClip)UnityEngine.Resources.Load("Audio/chomp1",typeof(AudioClip));
		audioChoices[1] = (AudioClip)UnityEngine.Resources.Load("Audio/chomp2",typeof(AudioClip));
		audioChoices[2] = (AudioClip)UnityEngine.Resources.Load("Audio/chomp3",typeof(AudioClip));
		audioChoices[3] = (AudioClip)UnityEngine.Resources.Load("Audio/chomp4",typeof(AudioClip));
		audioChoices[4] = (AudioClip)UnityEngine.Resources.Load("Audio/chomp5",typeof(AudioClip));
		exclamationAudio = (AudioClip)UnityEngine.Resources.Load("Audio/burst_foghorn",typeof(AudioClip));
		canAdd = true;
		SetBounds(0.5f);
	}

	/// <summary>
	/// Takes the renderer's world bounds and makes them 40 units tall, so the Contains checks
	/// depend mainly on x and z. It then scales the z depth by heightModifier / 2 while keeping the
	/// low-z edge fixed: with z running 0 to 10 and a modifier of 0.5, the extent drops from 5 to
	/// 1.25 and the center moves to 1.25, giving z 0 to 2.5.
	/// </summary>
	public virtual void SetBounds (float heightModifier)
	{
		target = this.renderer.bounds;
		Vector3 targetExtents = target.extents;
		targetExtents.y = 20f;
		target.extents = targetExtents;
		// Read before the z extent changes so the recentering below can pin the zone to the
		// original low-z edge.
		float minZ = target.min.z;
		targetExtents = target.extents;
		targetExtents.z = target.extents.z * heightModifier * 0.5f;
		target.extents = targetExtents;
		Vector3 center = target.center;
		center.z = minZ + target.extents.z;
		target.center = center;
	}

	public virtual IEnumerator OnMouseDown ()
	{
		if ( canAdd )
		{
			// A piece with this name already exists from an earlier round, so it is brought back
			// instead of building a new one.
			if ( GameObject.Find("Added Item" + totalAdded) != null )
			{
				GameObject newParent = GameObject.Find("prop");
				GameObject currentAddedItem = GameObject.Find("Added Item" + totalAdded);
				Vector3 scaleRatio = Vector3.zero;
				// Ratio of the prop's scale to the current parent's scale, read before
				// reparenting, used to rescale the piece for its new parent.
				scaleRatio.x = newParent.transform.localScale.x / currentAddedItem.transform.parent.localScale.x;
				scaleRatio.z = newParent.transform.localScale.z / currentAddedItem.transform.parent.localScale.z;
				currentAddedItem.transform.parent = newParent.transform;
				Vector3 localScale = currentAddedItem.transform.localScale;
				localScale.x = currentAddedItem.transform.localScale.x * scaleRatio.x;
				currentAddedItem.transform.localScale = localScale;
				localScale = currentAddedItem.transform.localScale;
				// Depth is taken from the new width, not the old depth, and divided by 1.5.
				localScale.z = currentAddedItem.transform.localScale.x * scaleRatio.z / 1.5f;
				currentAddedItem.transform.localScale = localScale;
				currentAddedItem.transform.eulerAngles = new Vector3(0f, UnityEngine.Random.Range(-7.5f,7.5f), 0f);
				// The height is forced to 0.5 right after, so every piece sits at the same level
				// whatever depth ScreenToWorldPoint gives.
				currentAddedItem.transform.position = UnityEngine.Camera.main.ScreenToWorldPoint(UnityEngine.Input.mousePosition);
				Vector3 position = currentAddedItem.transform.position;
				position.y = 0.5f;
				currentAddedItem.transform.position = position;
				// Also rejects clicks during the half-second wait below, while totalAdded still
				// equals totalToAdd. A rejected reused piece is parked at (100, 100, 100) rather
				// than destroyed, so it can still be found by name.
				if (! target.Contains(currentAddedItem.renderer.bounds.min) || ! target.Contains(currentAddedItem.renderer.bounds.max) || totalAdded >= totalToAdd)
				{
					currentAddedItem.transform.position = new Vector3(100f, 100f, 100f);
				}
				else
				{
					int burstCurrent = UnityEngine.Random.Range(0,audioChoices.Length);
					Utilities.PlaySound(audioChoices[burstCurrent],"audioSource1_pf",audioVolume);
					currentAddedItem.transform.parent = GameObject.Find("prop").transform;
					totalAdded++;
					if ( totalAdded >= totalToAdd )
					{
						// The count is reset only after the wait and after NextStep starts, so
						// clicks in between fall into the rejection branch.
						yield return new WaitForSeconds (0.5f);
						GameObject.Find("Controller").GetComponent<Cooking>().StartCoroutine(GameObject.Find("Controller").GetComponent<Cooking>().NextStep());
						totalAdded = 0;
					}
				}
			}
			else
			{
				// Its collider is removed so raycasts and clicks do not hit the piece itself.
				GameObject addedItem = GameObject.CreatePrimitive(PrimitiveType.Plane);
				addedItem.name = "Added Item" + totalAdded;
				Destroy(addedItem.collider);
				addedItem.GetComponent<MeshFilter>().mesh = (Mesh)UnityEngine.Resources.Load("Plane1x1W1L1HC",typeof(Mesh));
				addedItem.transform.position = UnityEngine.Camera.main.ScreenToWorldPoint(UnityEngine.Input.mousePosition);
				// Random width of 0.75 to 1.25, with depth within 10% of it; a width of 1.0 gives
				// a depth of 0.9 to 1.1.
				float itemSize = UnityEngine.Random.Range(0.75f, 1.25f);
				addedItem.transform.localScale = new Vector3(itemSize, 1f, itemSize * UnityEngine.Random.Range(0.9f,1.1f));
				if (addMultipleTexture != null)
				{
					addedItem.renderer.material.mainTexture = addMultipleTexture;
				}
				addedItem.renderer.material.shader = Shader.Find("Transparent/VertexLit");
				if ( addMultipleTexture != null && addMultipleTexture.name.Equals("props_panNuts_10x15x2inch_tx") )
				{
					// For this one texture the emission comes from the red, green and blue values
					// of the chopped soy nuts ingredient in the loaded XML. They are parsed with
					// the invariant culture and darkened by multiplying with grey.
					int ingredientID = XMLLoad.GetTier3ID("xml",0,"ui",0,"ingredient","chopped soy nuts");
					Color ingredientColor = new Color(float.Parse(XMLLoad.GetTier5Value("xml",0,"ui",0,"ingredient",ingredientID,"color",0,"red",0) as string, System.Globalization.CultureInfo.InvariantCulture),float.Parse(XMLLoad.GetTier5Value("xml",0,"ui",0,"ingredient",ingredientID,"color",0,"green",0) as string, System.Globalization.CultureInfo.InvariantCulture),float.Parse(XMLLoad.GetTier5Value("xml",0,"ui",0,"ingredient",ingredientID,"color",0,"blue",0) as string, System.Globalization.CultureInfo.InvariantCulture));
					addedItem.renderer.material.SetColor("_Emission",ingredientColor * Color.grey);
				}
				else
				{
					// Otherwise the piece gets one goop-colored material plus one per bowl chunk,
					// taken from bowlFront's materials from baseChunkID on. With baseChunkID 3 and
					// numChunks 2, slots 1 and 2 take bowl materials 3 and 4 and textures named
					// style0003…chunk1 and style0004…chunk2.
					Material[] tempMats = new Material[1 + GameObject.Find("bowlFront").GetComponent<IngredientManagement>().numChunks];
					tempMats[0] = addedItem.renderer.material;
					tempMats[0].SetColor("_Emission",GameObject.Find("bowlFront").GetComponent<IngredientManagement>().GetGoopColor());
					for ( int newMat = 1; newMat < tempMats.Length; newMat++ )
					{
						tempMats[newMat] = GameObject.Find("bowlFront").renderer.materials[newMat + GameObject.Find("bowlFront").GetComponent<IngredientManagement>().baseChunkID - 1];
						tempMats[newMat].mainTexture = UnityEngine.Resources.Load("style" + (newMat + GameObject.Find("bowlFront").GetComponent<IngredientManagement>().baseChunkID - 1).ToString().PadLeft(4,'0') + "_front_chunk" + newMat + "CookieSheet_still_color1_sprite.0000",typeof(Texture)) as Texture;
						// Offset and scale are reset so the whole loaded image shows, replacing
						// any sprite-sheet tiling on these materials.
						tempMats[newMat].SetTextureOffset("_MainTex", Vector2.zero);
						tempMats[newMat].SetTextureScale("_MainTex", Vector2.one);
					}
					addedItem.renderer.materials = tempMats;
				}
				// renderer.material now refers to the first slot, so only that material gets black
				// base and specular colors.
				addedItem.renderer.material.SetColor("_Color",Color.black);
				addedItem.renderer.material.SetColor("_SpecColor",Color.black);
				addedItem.transform.eulerAngles = new Vector3(0f, UnityEngine.Random.Range(-7.5f,7.5f), 0f);
				Vector3 position = addedItem.transform.position;
				position.y = 0.5f;
				addedItem.transform.position = position;
				// A rejected new piece is destroyed, which frees its name, so the next click
				// builds a piece again.
				if (! target.Contains(addedItem.renderer.bounds.min) || ! target.Contains(addedItem.renderer.bounds.max) || totalAdded >= totalToAdd )
				{
					Destroy(addedItem);
				}
				else
				{
					int burstCurrent = UnityEngine.Random.Range(0,audioChoices.Length);
					Utilities.PlaySound(audioChoices[burstCurrent],"audioSource1_pf",audioVolume);
					addedItem.transform.parent = GameObject.Find("prop").transform;
					totalAdded++;
					if ( totalAdded >= totalToAdd )
					{
						yield return new WaitForSeconds (0.5f);
						GameObject.Find("Controller").GetComponent<Cooking>().StartCoroutine(GameObject.Find("Controller").GetComponent<Cooking>().NextStep());
						// Once the round ends, each piece moves from the prop to the tray, keeps
						// its local position and is rescaled by the tray-to-prop ratio. That ratio
						// is read from Added Item0's parent before any piece moves.
						GameObject newParent = GameObject.Find("tray");
						Vector3 scaleRatio = Vector3.zero;
						scaleRatio.x = newParent.transform.localScale.x / GameObject.Find("Added Item0").transform.parent.localScale.x;
						scaleRatio.z = newParent.transform.localScale.z / GameObject.Find("Added Item0").transform.parent.localScale.z;
						for ( int i = 0; i < totalAdded; i++ )
						{
							GameObject currentAddedItem = GameObject.Find("Added Item" + i);
							Vector3 displacement = currentAddedItem.transform.localPosition;
							currentAddedItem.transform.parent = newParent.transform;
							currentAddedItem.transform.localPosition = displacement;
							Vector3 localScale = currentAddedItem.transform.localScale;
							localScale.x = currentAddedItem.transform.localScale.x * scaleRatio.x;
							currentAddedItem.transform.localScale = localScale;
							localScale = currentAddedItem.transform.localScale;
							// As in the reuse branch, depth comes from the new width, here halved.
							localScale.z = currentAddedItem.transform.localScale.x * scaleRatio.z / 2f;
							currentAddedItem.transform.localScale = localScale;
						}
						totalAdded = 0;
					}
				}
			}
		}
		else
		{
			Debug.Log("Couldn't add; Now we can. How did we get here?");
		}
	}

	/// <summary>
	/// Starts OnMouseDown as a coroutine when the first touch begins over this object's collider
	/// within 100 units, so a touch places pieces the way a click does.
	/// </summary>
	public virtual void Update ()
	{
		if ( UnityEngine.Input.touchCount > 0 )
		{
			Touch touch = UnityEngine.Input.touches[0];
			Ray ray = UnityEngine.Camera.main.ScreenPointToRay(touch.position);
			RaycastHit hit;
			if ( touch.phase == TouchPhase.Began && collider.Raycast(ray, out hit, 100f) )
			{
				StartCoroutine(OnMouseDown());
			}
		}
	}
}

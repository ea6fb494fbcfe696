/*
 * Runs a screen where the player bites food off a plate. Start loads the chomp sounds and the
 * current recipe's food texture. It then captures the screen twice, once with the food hidden and
 * once with it shown, and counts the pixels close to a fixed color each time. Mouse clicks, and
 * touches that hit this object's collider, stamp a bite mark and play a random chomp. After the
 * tenth bite the food is hidden, biting stops, an exclamation is moved into place with a sound,
 * and the splash screen loads.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Eating : MonoBehaviour
{
    public GameObject food;

    public float targetRatio;

    public int emptyPlateNearTargetColorCount;

    public int fullPlateNearTargetColorCount;

    public int targetNearTargetColorCount;

    public bool canBite;

    public float audioVolume;

    public AudioClip[] biteAudioChoices;

    public AudioClip exclamationAudio;

    public int totalAdded;

    public Eating()
    {
        // A ratio of 0.5 puts the target count halfway between the full-plate and empty-plate
        // counts.
        targetRatio = 0.5f;
    }

    public virtual System.Collections.IEnumerator Start()
    {
        audioVolume = 1f;
        biteAudioChoices = new AudioClip[5];
        biteAudioChoices[0] = (AudioClip)Resources.Load("Audio/chomp1", typeof(AudioClip));
        biteAudioChoices[1] = (AudioClip)Resources.Load("Audio/chomp2", typeof(AudioClip));
        biteAudioChoices[2] = (AudioClip)Resources.Load("Audio/chomp3", typeof(AudioClip));
        biteAudioChoices[3] = (AudioClip)Resources.Load("Audio/chomp4", typeof(AudioClip));
        biteAudioChoices[4] = (AudioClip)Resources.Load("Audio/chomp5", typeof(AudioClip));
        exclamationAudio = (AudioClip)Resources.Load("Audio/burst_yum", typeof(AudioClip));
        food = GameObject.Find("Background Image - Food");
        // The texture path is looked up under the RecipeID stored in PlayerPrefs.
        food.GetComponent<GUITexture>().texture = (Texture)Resources.Load(
            XMLLoad.GetTier4Value("xml", 0, "ui", 0, "recipe",
                PlayerPrefs.GetInt("RecipeID"), "foodTexture", 0) as string, typeof(Texture));
        // Hidden first so the first capture counts the empty plate.
        food.active = false;
        // ReadPixels copies from the screen, so it waits until the frame has finished rendering.
        yield return new WaitForEndOfFrame();
        var width = Screen.width;
        var height = Screen.height;
        // One screen-sized RGB24 texture without mipmaps is reused for both captures.
        var texture = new Texture2D(width, height, TextureFormat.RGB24, false);
        texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        yield return null;
        texture.Apply();
        Color[] imageArray = texture.GetPixels();
        var nearTargetColorCount = 0;
        foreach (Color pixel in imageArray)
        {
            // Color converts to Vector4 with alpha included, but both colors have alpha 1, so only
            // RGB counts here and the 0.01 tolerance is very tight.
            if (Vector4.Distance(pixel, new Color(0.7137f, 0.8745f, 0.9647f)) < 0.01f)
            {
                nearTargetColorCount++;
            }
        }
        emptyPlateNearTargetColorCount = nearTargetColorCount;
        food.active = true;
        yield return new WaitForEndOfFrame();
        texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        yield return null;
        texture.Apply();
        imageArray = texture.GetPixels();
        nearTargetColorCount = 0;
        foreach (Color pixel in imageArray)
        {
            if (Vector4.Distance(pixel, new Color(0.7137f, 0.8745f, 0.9647f)) < 0.01f)
            {
                nearTargetColorCount++;
            }
        }
        fullPlateNearTargetColorCount = nearTargetColorCount;
        // For example, with 1000 pixels on the empty plate, 200 on the full plate and a ratio of
        // 0.5: 200 + 800 × 0.5 = 600, truncated to an int.
        targetNearTargetColorCount = (int)
            (fullPlateNearTargetColorCount
                + (emptyPlateNearTargetColorCount - fullPlateNearTargetColorCount)*targetRatio);
        // Bites are ignored until both captures have finished.
        canBite = true;
    }

    public virtual System.Collections.IEnumerator OnMouseDown()
    {
        if(canBite)
        {
            // The int overload of Range excludes its upper bound, so this gives 0 to 4.
            var burstCurrent = UnityEngine.Random.Range(0, biteAudioChoices.Length);
            Utilities.PlaySound(biteAudioChoices[burstCurrent], "audioSource1_pf", audioVolume);
            GameObject newBite = GameObject.CreatePrimitive(PrimitiveType.Cube);
            newBite.name = "Bite Mark";
            // Without this, the mark's cube collider could take later clicks aimed at the food.
            UnityEngine.Object.Destroy(newBite.collider);
            newBite.GetComponent<MeshFilter>().mesh = (Mesh)Resources.Load("Plane1x1W1L1HC", typeof(Mesh));
            newBite.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            float biteSize = UnityEngine.Random.Range(1f, 2f);
            // Width is 1 to 2, and depth stays within 10% of the width.
            newBite.transform.localScale = new Vector3(biteSize, 1, biteSize*UnityEngine.Random.Range(0.9f, 1.1f));
            newBite.renderer.material.mainTexture = (Texture)Resources.Load(
                "ui_blueBite_plateScreen_tx",
                typeof(Texture));
            newBite.renderer.material.shader = Shader.Find("Unlit/Transparent");
            Vector3 bitePosition = newBite.transform.position;
            // Flattening y puts every mark on the y = 0 plane, whatever depth ScreenToWorldPoint
            // returned.
            bitePosition.y = 0;
            newBite.transform.position = bitePosition;
            totalAdded++;
            // The tenth bite ends the screen, and canBite stays false from here on, so later
            // clicks do nothing.
            if (totalAdded > 9)
            {
                food.active = false;
                canBite = false;
                Utilities.PlaySound(exclamationAudio, "audioSource1_pf", audioVolume);
                Vector3 exclamationPosition = GameObject.Find("Exclamation").transform.position;
                // Only x changes; y and z keep their scene values.
                exclamationPosition.x = 0.5f;
                GameObject.Find("Exclamation").transform.position = exclamationPosition;
                yield return new WaitForSeconds(3.5f);
                Application.LoadLevel("splashScreen");
            }
        }
    }

    public virtual void Update()
    {
        // Only the first touch counts, and only in its Began phase when the ray hits this object's
        // collider within 100 units. OnMouseDown is an iterator, so it must be started as a
        // coroutine to run.
        if(Input.touchCount>0)
        {
            var touch=Input.touches[0];
            var ray=Camera.main.ScreenPointToRay(touch.position);
            RaycastHit hit=default(RaycastHit);
            if(touch.phase==TouchPhase.Began&&collider.Raycast(ray,out hit,100))
            {
                StartCoroutine(OnMouseDown());
            }
        }
    }
}

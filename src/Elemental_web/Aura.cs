/*
 * Adds and removes an aura layer on every renderer under the scene object named Doll, except those
 * tagged right wing or left wing. CreateAura puts a new unlit transparent material with a loaded
 * texture at slot 0 and moves the existing materials up one slot. DestroyAura drops slot 0, so it
 * should only follow a CreateAura call.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Aura : MonoBehaviour
{
	public virtual void CreateAura()
	{
        foreach (Renderer child in GameObject.Find("Doll").GetComponentsInChildren(typeof(Renderer)))
        {
            if ((child.tag != "right wing") && (child.tag != "left wing"))
            {
                Material[] newMats = null;
                newMats = new Material[child.materials.Length + 1];
                for (var i = 0; (i < child.materials.Length); i++)
                {
                    // Originals shift up by one, e.g. 2 materials end at slots 1 and 2 of a 3-slot
                    // array.
                    newMats[(i + 1)] = child.materials[i];
                }
                newMats[0] = new Material(Shader.Find("Unlit/Transparent"));
                newMats[0].SetTexture("_MainTex", ((Texture)(Resources.Load("background_gaga_v007", typeof(Texture)))));
                child.materials = newMats;
            }
        }
    }

    public virtual void DestroyAura()
    {
        foreach (Renderer child in GameObject.Find("Doll").GetComponentsInChildren(typeof(Renderer)))
        {
            if ((child.tag != "right wing") && (child.tag != "left wing"))
            {
                Material[] newMats = null;
                newMats = new Material[child.materials.Length - 1];
                for (var i = 1; (i < child.materials.Length); i++)
                {
                    newMats[(i - 1)] = child.materials[i];
                }
                child.materials = newMats;
            }
        }
    }
}

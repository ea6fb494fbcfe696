/*
 * Plays a sprite-sheet animation by moving a material's texture offset and scale. Update turns
 * elapsed time into a frame index, lets it step at most one frame forward, counts loops and
 * applies pause and loop limits. SetSprite then maps that index to a grid cell. When there are
 * more frames than one sheet holds, Update also swaps in the texture whose numbered suffix matches
 * the sheet. indexOffset is the shared value that pausing, skipping and ResetToStart shift to
 * steer the timeline.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimatedTextureUV : MonoBehaviour
{
	public int uvAnimationTileX;
	public int uvAnimationTileY;
	public float framesPerSecond;
	public bool animating;
	public int totalNumberOfFrames;
	public int spriteSheetSize;
	public int materialIndexNumber;
	public int index;
	public int lastIndex;
	public int loopCount;
	public float indexOffset;
	public int stopAfterHowManyLoops;
	public int stopBeforeHowManyLoops;
	public bool runInReverse;
	public bool paused;
	public float pausedIndex;
	public bool multipleSpriteSheets;
	public int currentSpriteSheet;
	public string oldSpriteSuffix;
	public bool debug;

	/// <summary>
	/// Seconds for one pass through all frames; the defaults give 24 / 12 = 2.
	/// </summary>
	public float spriteLength
	{
		get { return totalNumberOfFrames / framesPerSecond; }
	}

	public AnimatedTextureUV ()
	{
		uvAnimationTileX = 24;
		uvAnimationTileY = 1;
		framesPerSecond = 12f;
		animating = true;
		totalNumberOfFrames = 24;
		spriteSheetSize = 24;
		stopAfterHowManyLoops = -1;
		stopBeforeHowManyLoops = -1;
	}

	public virtual void Update ()
	{
		if ( stopBeforeHowManyLoops > -1 && loopCount >= stopBeforeHowManyLoops - 1 && lastIndex == totalNumberOfFrames - 1 )
		{
			animating = false;
		}
		else
		{
			if ( paused )
			{
				// Zero marks that the paused position has not been captured yet. While paused,
				// indexOffset keeps moving so that position holds, and play resumes from it.
				if ( pausedIndex == 0 )
				{
					pausedIndex = Time.time * framesPerSecond - indexOffset;
				}
				indexOffset = Time.time * framesPerSecond - pausedIndex;
			}
			else
			{
				pausedIndex = 0;
				if ( totalNumberOfFrames > 1 && ( stopAfterHowManyLoops < 0 || loopCount < stopAfterHowManyLoops ) )
				{
					animating = true;
					index = (int)(Time.time * framesPerSecond - indexOffset);
					index = index % totalNumberOfFrames;
					if ( debug )
					{
						Debug.Log(index);
						Debug.Log(" " + lastIndex);
					}
					// A stall can make the time-based index jump ahead, so it is held to one frame
					// forward and indexOffset is rebased; lastIndex 3 with a computed 7 gives 4.
					if ( index >= lastIndex + 2 )
					{
						index = lastIndex + 1;
						index = index % totalNumberOfFrames;
						indexOffset = Time.time * framesPerSecond - index;
					}
					// A backward index is held at lastIndex, except 0, which is the wrap after the
					// last frame.
					if ( index < lastIndex && index != 0 )
					{
						index = lastIndex;
						index = index % totalNumberOfFrames;
						indexOffset = Time.time * framesPerSecond - index;
					}
					if ( index == 0 && lastIndex == totalNumberOfFrames - 1 )
					{
						loopCount++;
					}
					lastIndex = index;
					// Reverse play flips only the drawn frame; lastIndex stays in forward order,
					// so stepping and loop counting are unchanged.
					if ( runInReverse )
					{
						index = totalNumberOfFrames - index - 1;
					}
					SetSprite();
					if ( multipleSpriteSheets )
					{
						// Frame 30 with 24 frames per sheet falls on sheet 1. The texture name
						// must end in a dot and a number such as .0001, which is parsed and
						// replaced when it differs.
						currentSpriteSheet = index / spriteSheetSize;
						oldSpriteSuffix = this.renderer.materials[materialIndexNumber].mainTexture.name.Substring(this.renderer.materials[materialIndexNumber].mainTexture.name.LastIndexOf('.'));
						if ( currentSpriteSheet != int.Parse(oldSpriteSuffix.Substring(1)) )
						{
							this.renderer.materials[materialIndexNumber].SetTexture("_MainTex",UnityEngine.Resources.Load(this.renderer.materials[materialIndexNumber].mainTexture.name.Replace(oldSpriteSuffix,"." + currentSpriteSheet.ToString().PadLeft(4,'0')),typeof(Texture)) as Texture);
						}
					}
				}
				else
				{
					animating = false;
				}
			}
		}
	}

	public virtual void ResetToStart ()
	{
		indexOffset = -Time.time * framesPerSecond;
		index = 0;
		lastIndex = 0;
		loopCount = 0;
		if ( multipleSpriteSheets )
		{
			if ( ! this.renderer.materials[materialIndexNumber].mainTexture.name.Contains(".") )
			{
				multipleSpriteSheets = false;
			}
			else
			{
				this.renderer.materials[materialIndexNumber].SetTexture("_MainTex",UnityEngine.Resources.Load(this.renderer.materials[materialIndexNumber].mainTexture.name.Replace(this.renderer.materials[materialIndexNumber].mainTexture.name.Substring(this.renderer.materials[materialIndexNumber].mainTexture.name.LastIndexOf('.')),".0000"),typeof(Texture)) as Texture);
			}
		}
	}

	public virtual void SetSprite ()
	{
		// Cells run left to right from the top row. With 24 by 1 tiles, frame 5 gets scale (1/24,
		// 1) and offset (5/24, 0).
		Vector2 size = new Vector2(1f / uvAnimationTileX,1f / uvAnimationTileY);
		int column = index % uvAnimationTileX;
		int row = index / uvAnimationTileX;
		Vector2 offset = new Vector2(column * size.x,1f - size.y - row * size.y);
		// The indexed material is used only when the renderer has several materials and the index
		// is not 0; otherwise the main material is used.
		if ( this.renderer.materials.Length > 1 && materialIndexNumber != 0 )
		{
			this.renderer.materials[materialIndexNumber].SetTextureOffset("_MainTex",offset);
			this.renderer.materials[materialIndexNumber].SetTextureScale("_MainTex",size);
		}
		else
		{
			this.renderer.material.SetTextureOffset("_MainTex",offset);
			this.renderer.material.SetTextureScale("_MainTex",size);
		}
	}

	public virtual void SetTileX (int newValue)
	{
		uvAnimationTileX = newValue;
		RecalculateSpriteSheetSize();
	}

	public virtual void SetTileY (int newValue)
	{
		uvAnimationTileY = newValue;
		RecalculateSpriteSheetSize();
	}

	public virtual void RecalculateSpriteSheetSize ()
	{
		// 6 by 4 tiles hold 24 frames, so an animation of 48 frames needs more than one sheet.
		spriteSheetSize = uvAnimationTileX * uvAnimationTileY;
		multipleSpriteSheets = totalNumberOfFrames > spriteSheetSize;
	}
}

// Sprite animation (AnimatedTextureUV): frames on the material's tiles, loops, stops, pause, reverse, sprite sheets, reset.
using UnityEngine;
using Xunit;

public class AnimatedTextureUVTests
{
	// A sprite of `frames` frames on tiles x by y at 10 fps: one sprite frame per 0.1 s engine frame.
	static AnimatedTextureUV Sprite(int frames, int x, int y, int materials = 1, int material = 0, string texture = "walk")
	{
		// Scenes.Start resets the host, so each sprite begins in a fresh world with no state from
		// an earlier test.
		Example.Scenes.Start("splashScreen");
		GameObject go = Example.Scenes.Obj("sprite", Vector3.zero, Vector3.one, materials, typeof(AnimatedTextureUV));
		// The texture is set on the chosen material before the component is configured; a name
		// like "walk.0000" leads the component to page through several sheets.
		go.renderer.materials[material].mainTexture = (Texture)Resources.Load(texture, typeof(Texture));
		AnimatedTextureUV a = go.GetComponent<AnimatedTextureUV>();
		a.framesPerSecond = 10;
		a.totalNumberOfFrames = frames;
		a.materialIndexNumber = material;
		a.SetTileX(x);
		a.SetTileY(y);
		return a;
	}

	/// <summary>
	/// Returns the fractional part, with a small tolerance so that a value a hair below a whole
	/// number wraps to about 0 rather than about 1; -0.5 gives 0.5.
	/// </summary>
	static float Wrap(float v) { return v - (float)System.Math.Floor(v + 1e-5); }
	static Material Mat(AnimatedTextureUV a, int i = 0) { return a.renderer.materials[i]; }

	// The material shows tile `frame` of its sheet (offsets taken modulo 1, as a repeating texture reads them).
	static void Shows(Material m, int frame, int x, int y)
	{
		frame %= x * y;
		Vector2 off = m.GetTextureOffset("_MainTex"), scale = m.GetTextureScale("_MainTex");
		// The column is frame % x and the row is frame / x, counted down from the top. Frame 6 on
		// 4 by 2 gives column 2 (offset 0.5) and row 1 (offset 1 - 2/2 = 0).
		Assert.Equal((frame % x) / (float)x, Wrap(off.x), 4);
		Assert.Equal(1 - (frame / x + 1) / (float)y, Wrap(off.y), 4);
		Assert.Equal(1f / x, scale.x, 5);
		Assert.Equal(1f / y, scale.y, 5);
	}

	[Fact]
	public void PlaysItsFramesOnTheMaterialOneLoopPerSpriteLength()
	{
		AnimatedTextureUV a = Sprite(8, 4, 2);
		// spriteLength / frameStep engine frames make one loop, rounded by the + 0.5. With 8
		// frames that is k = 1..8, and the eighth shows tile 8 % 8 = 0.
		for (int k = 1; k <= a.spriteLength / Host.frameStep + 0.5f; k++)
		{
			Host.Frame();
			Shows(Mat(a), k, 4, 2);
		}
		Assert.Equal(1, a.loopCount);
		Assert.True(a.animating);
	}

	[Fact]
	public void SetSpritePutsTheIndexOnItsTileOfTheChosenMaterial()
	{
		AnimatedTextureUV a = Sprite(8, 4, 2, 3, 2);
		a.index = 6;
		a.SetSprite();
		Assert.Equal(new Vector2(0.5f, 0f), Mat(a, 2).GetTextureOffset("_MainTex"));
		Assert.Equal(new Vector2(0.25f, 0.5f), Mat(a, 2).GetTextureScale("_MainTex"));
		Assert.Equal(Vector2.zero, Mat(a, 0).GetTextureOffset("_MainTex"));
		Assert.Equal(Vector2.one, Mat(a, 0).GetTextureScale("_MainTex"));

		a = Sprite(9, 3, 3, 1, 0);
		a.materialIndexNumber = 1; // a single material takes the sprite whatever the number
		a.index = 5;
		a.SetSprite();
		// Index 5 on 3 by 3: column 2 gives 2/3, and row 1 gives 1 - 2/3 = 1/3.
		Assert.Equal(2 / 3f, Mat(a).GetTextureOffset("_MainTex").x, 5);
		Assert.Equal(1 / 3f, Mat(a).GetTextureOffset("_MainTex").y, 5);
	}

	[Fact]
	public void CountsLoopsAndStopsOnTheFirstFrameAfterThatMany()
	{
		AnimatedTextureUV a = Sprite(4, 4, 1);
		a.stopAfterHowManyLoops = 2;
		Host.Frames(4);
		Assert.Equal(1, a.loopCount);
		// At 4 engine frames a loop, the eighth frame ends the second loop on tile 0. The three
		// frames after that leave it there.
		Host.Frames(4);
		Assert.Equal(2, a.loopCount);
		Shows(Mat(a), 0, 4, 1);
		Host.Frames(3);
		Shows(Mat(a), 0, 4, 1);
		Assert.Equal(2, a.loopCount);
		Assert.False(a.animating);
	}

	[Fact]
	public void StopsOnTheLastFrameBeforeThatManyLoopsUntilResetToStart()
	{
		AnimatedTextureUV a = Sprite(4, 4, 1);
		a.stopBeforeHowManyLoops = 2;
		// Frames 1-3 show tiles 1-3, frame 4 wraps to tile 0 and counts a loop, and frames 5-7
		// reach tile 3, where the sprite holds before the second loop would end.
		Host.Frames(7);
		Shows(Mat(a), 3, 4, 1);
		Host.Frames(3);
		Shows(Mat(a), 3, 4, 1);
		Assert.Equal(1, a.loopCount);
		Assert.False(a.animating);

		a.ResetToStart();
		Assert.Equal(0, a.loopCount);
		Host.Frame();
		Shows(Mat(a), 1, 4, 1);
		Assert.True(a.animating);
	}

	[Fact]
	public void PauseHoldsTheFrameAndEachResumeGoesOnFromIt()
	{
		AnimatedTextureUV a = Sprite(6, 3, 2);
		// Only the frames run while unpaused move the sprite: 1 + 1 + 1 + 1 + 2 = 6, one full
		// loop, so it ends on tile 0 with one loop counted.
		int[] pauses = { 1, 3 };
		int shown = 0;
		foreach (int at in pauses)
		{
			Host.Frames(at - shown);
			a.paused = true;
			Host.Frames(3);
			Shows(Mat(a), at, 3, 2);
			a.paused = false;
			Host.Frame();
			Shows(Mat(a), at + 1, 3, 2);
			shown = at + 1;
		}
		Host.Frames(2);
		Shows(Mat(a), 0, 3, 2);
		Assert.Equal(1, a.loopCount);
	}

	[Fact]
	public void RunsInReverseAndStillCountsLoops()
	{
		AnimatedTextureUV a = Sprite(4, 4, 1);
		a.runInReverse = true;
		// The tile expected after each frame; the step from tile 0 back round to tile 3 falls
		// within these five frames, and one loop is counted.
		int[] want = { 2, 1, 0, 3, 2 };
		for (int k = 0; k < want.Length; k++)
		{
			Host.Frame();
			Shows(Mat(a), want[k], 4, 1);
		}
		Assert.Equal(1, a.loopCount);
	}

	[Fact]
	public void FramesPastTheSheetSizeLoadTheNextSheetOfTheChosenMaterial()
	{
		// Eight frames at 4 tiles a sheet make two sheets on material 1. The fourth frame loads
		// walk.0001 at tile 0, and the eighth returns to walk.0000 and counts the loop. Material 0
		// keeps the transparentPixel texture that Scenes.Obj gave it.
		AnimatedTextureUV a = Sprite(8, 2, 2, 2, 1, "walk.0000");
		Assert.True(a.multipleSpriteSheets);
		Host.Frames(3);
		Assert.Equal("walk.0000", Mat(a, 1).mainTexture.name);
		Host.Frame();
		Assert.Equal("walk.0001", Mat(a, 1).mainTexture.name);
		Shows(Mat(a, 1), 0, 2, 2);
		Host.Frames(3);
		Shows(Mat(a, 1), 3, 2, 2);
		Host.Frame();
		Assert.Equal("walk.0000", Mat(a, 1).mainTexture.name);
		Assert.Equal(1, a.loopCount);
		Assert.Equal("transparentPixel", Mat(a, 0).mainTexture.name);
	}

	[Fact]
	public void ResetToStartGoesBackToTheFirstSheetOrDropsSheetsForANameWithoutADot()
	{
		AnimatedTextureUV a = Sprite(8, 2, 2, 1, 0, "walk.0000");
		// 13 = 8 + 5 frames, so the index sits among frames 4-7, on the second sheet.
		Host.Frames(13);
		Assert.Equal("walk.0001", Mat(a).mainTexture.name);
		a.ResetToStart();
		Assert.Equal("walk.0000", Mat(a).mainTexture.name);
		Assert.Equal(0, a.loopCount);
		Host.Frame();
		Shows(Mat(a), 1, 2, 2);

		// With a texture name that has no dot, ResetToStart turns multiple sheets off, and the
		// index runs to 5 with the texture left unchanged.
		Mat(a).mainTexture = (Texture)Resources.Load("walk", typeof(Texture));
		a.ResetToStart();
		Assert.False(a.multipleSpriteSheets);
		Host.Frames(5);
		Assert.Equal("walk", Mat(a).mainTexture.name);
		Assert.Equal(5, a.index);
	}
}

// The doll, the aura and the draggable item (ObjectInput): through the example's doll scene.
using Example;
using UnityEngine;
using Xunit;

public class DollTests
{
	/// <summary>
	/// A fresh doll scene, returning its controller component.
	/// </summary>
	static Doll Doll() { Scenes.Start("doll"); return GameObject.Find("Controller").GetComponent<Doll>(); }
	static Material[] Mats(string part) { return GameObject.Find(part).renderer.materials; }

	[Fact]
	public void DollAnimatesItsCelsAndPlaysTheQueuedActionsInTurn()
	{
		Doll doll = Doll();
		Commands.Run("frames 11"); // 1.1 s at 24 fps: frame 26, the second cel of "neutral"
		Assert.Equal(1, doll.frameID);
		// Of the four arguments only "wave" and "neutral" are non-empty.
		doll.QueueActions("wave", "", null, "neutral");
		Commands.Run("frames 14"); // "neutral" (56 frames) ends at 2.33 s
		Assert.Equal("wave", doll.action);
		Assert.Equal(3, doll.frameID); // wave01
		doll.AdjustEmotion(1);
		doll.AdjustKarma(1);
		// After +1 to both, the mood table entry for (emotion, karma) is "elation".
		Assert.Equal("elation", doll.moods[new Vector2(doll.moodEmotion, doll.moodKarma)]);
	}

	[Fact]
	public void EmotionClampsAsItGoesAndKarmaClampsTheSumOfItsPositivesAndNegatives()
	{
		Doll doll = Doll();
		// Emotion goes 0.7, then 1.4 clamped to 1, then 0.5. Karma ends at 0.7 + 0.7 - 0.5 = 0.9,
		// so the first 0.7 step over 1 was not lost.
		foreach (float change in new[] { 0.7f, 0.7f, -0.5f })
		{
			doll.AdjustEmotion(change);
			doll.AdjustKarma(change);
		}
		Assert.Equal(0.5, doll.moodEmotion, 3);
		Assert.Equal(0.9, doll.moodKarma, 3);
		doll.AdjustEmotion(-9);
		// -9 takes each of them far below the range, and both clamp to -1.
		doll.AdjustKarma(-9);
		Assert.Equal(-1, doll.moodEmotion);
		Assert.Equal(-1, doll.moodKarma);
	}

	// "neutral": neutral01, neutral02, neutral01, neutral03 (cels 0, 1, 0, 2) for 24, 4, 24, 4 frames.
	[Theory]
	[InlineData(24, 1)]
	[InlineData(52, 2)]
	public void AnimateShowsTheCelWhoseDurationHoldsTheFrame(int frame, int cel)
	{
		Doll doll = Doll();
		// neutral01 covers frames 0-23, so frame 24 is neutral02 (cel 1); 52 = 24 + 4 + 24 is the
		// start of neutral03 (cel 2).
		doll.Animate(frame);
		Assert.Equal(cel, doll.frameID);
	}

	[Fact]
	public void AQueuedActionStartsWhenTheCycleComesRound()
	{
		Doll doll = Doll();
		doll.QueueActions("", "wave", null, "neutral");
		// Two of the four arguments are non-empty, and the queue holds two entries.
		Assert.Equal(2, doll.queuedActions.length);
		doll.Animate(30);
		Assert.Equal("neutral", doll.action);
		// The neutral cycle is 56 frames long, so frame 57 is frame 1 of the next cycle, where the
		// queued wave starts.
		doll.Animate(57); // frame 1 of the next cycle
		Assert.Equal("wave", doll.action);
		doll.Animate(60);
		// Frame 60 is 3 frames after the change, which is still wave01 (cel 3).
		Assert.Equal(3, doll.frameID); // wave01, counted from the change
	}

	[Fact]
	public void CreateAuraPutsTheAuraFirstOnTheDollAndDestroyAuraTakesItOff()
	{
		Scenes.Start("doll");
		Material body = Mats("Body")[0];
		Commands.Run("send Doll CreateAura");
		Material[] m = Mats("Body");
		Assert.Equal("Unlit/Transparent", m[0].shader.name);
		Assert.Equal("background_gaga_v007", m[0].mainTexture.name);
		// The aura material goes in front, and the body's own material moves to index 1.
		Assert.Same(body, m[1]);
		Assert.Equal(2, Mats("Head").Length);
		Commands.Run("send Doll DestroyAura");
		Assert.Equal(new[] { body }, Mats("Body"));
	}

	[Fact]
	public void TheWingsKeepTheirOwnMaterialThroughCreateAndDestroyAura()
	{
		Scenes.Start("doll");
		Material left = Mats("Left Wing")[0], right = Mats("Right Wing")[0];
		foreach (string message in new[] { "CreateAura", "DestroyAura" })
		{
			Commands.Run("send Doll " + message);
			Assert.Equal(new[] { left }, Mats("Left Wing"));
			Assert.Equal(new[] { right }, Mats("Right Wing"));
		}
	}

	// Screen (640 + 72x, 360) is the world point (x, 0, 0): the item is at x = 3, the area at -3.
	[Fact]
	public void AnItemDraggedOverTheEatingAreaAndReleasedIsEaten()
	{
		Scenes.Start("doll");
		GameObject counter = GameObject.CreatePrimitive(PrimitiveType.Cube); // another trigger, left on the way in
		counter.transform.position = new Vector3(-1, 0, 0);
		counter.collider.isTrigger = true;
		Commands.Run("frames 1");
		Commands.Run("mouse Item down 856 360");
		Commands.Run("mouse Item drag 424 360");
		// At 0.5 a physics step, the 6 units from x 3 to x -3 take 12 steps.
		Commands.Run("frames 12");
		// On its way to the area the item passes the counter, a trigger at x -1 that is not tagged
		// "eating".
		Assert.Equal(-3, GameObject.Find("Item").transform.position.x, 3);
		Commands.Run("mouse Item up 424 360");
		Assert.Null(GameObject.Find("Item"));
	}

	[Fact]
	public void DraggingMovesAtMostMoveLimitAPhysicsStepAndReleasingSetsTheItemDown()
	{
		Scenes.Start("doll");
		GameObject item = GameObject.Find("Item");
		item.GetComponent<ObjectInput>().addHeightWhenClicked = 1;
		item.rigidbody.useGravity = false; // no gravity to set it down: the release does
		Commands.Run("frames 1");
		float y = item.transform.position.y;
		Commands.Run("mouse Item down 856 360");
		Assert.Equal(y + 1, item.transform.position.y);
		Commands.Run("mouse Item drag 424 360");
		Commands.Run("frames 2");
		Assert.Equal(2, item.transform.position.x, 3); // 0.5 a step toward the far mouse
		Commands.Run("mouse Item drag 766 360");
		Commands.Run("frames 1");
		// Screen x 766 is world x (766 - 640) / 72 = 1.75, within 0.5 of 2, so the item goes
		// straight there.
		Assert.Equal(1.75, item.transform.position.x, 2); // within reach: onto the mouse
		Commands.Run("mouse Item up 424 360");
		Assert.Equal(y, item.transform.position.y);
		Assert.NotNull(GameObject.Find("Item"));
	}

	[Fact]
	public void TheFirstReleaseGivesBackTheGravityAndRotationThatStartTookAway()
	{
		Scenes.Start("doll");
		Rigidbody body = GameObject.Find("Item").rigidbody;
		Commands.Run("frames 1");
		// One frame has run, so the item's start-up code has already turned gravity off.
		Assert.False(body.useGravity);
		Commands.Run("mouse Item down 856 360");
		Commands.Run("mouse Item up 856 360");
		Assert.True(body.useGravity);
		Assert.False(body.freezeRotation);
	}
}

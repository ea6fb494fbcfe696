/*
 * Plays the Cooking scene through the example host: recipeSelect is started, a recipe button is
 * clicked, and the tests then feed mouse and click commands through Commands.Run and engine frames
 * through Host. They read the results back from the Cooking controller found by name, the XML data
 * through XMLLoad, the last GUI pass and Host.log. DoStep gives the right input for whichever step
 * the controller shows, and WaitForStep runs frames until the next step is waiting for input.
 * CookTo chains these to reach a step of a given kind; the tests then give wrong input there to
 * check the bursts, and that the step does not move on until the right input comes.
 */
using System;
using System.Collections;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

// The Cooking scene, driven as a player drives it: clicks on the GUI, drags of the dials and props, frames.
public class CookingTests
{
	static Cooking cooking { get { return (Cooking)GameObject.Find("Controller").GetComponent(typeof(Cooking)); } }
	/// <summary>
	/// The kind of the current step, such as "add", "mix" or a "temperature…" or "time…" prefix,
	/// which DoStep switches on.
	/// </summary>
	static string task { get { return cooking.stepTasks[cooking.currentStep]; } }

	// The recipe chosen, the Cooking level loaded and run until its first step waits for the player.
	static void Start(int recipe)
	{
		Scenes.Start("recipeSelect");
		Host.Frames(1);
		// The click lands 10 px inside the recipe's button: x is 140 for recipe 0 and 481 for
		// recipe 1, at y 400.
		Commands.Run("click " + (130 + 341 * recipe + 10) + " 400");
		Host.Frames(3);
		Assert.Equal("Cooking", Application.loadedLevelName);
		WaitForStep(0);
	}

	static void WaitForStep(int step)
	{
		// Runs at most 600 frames. It stops early once the level is no longer Cooking (after the
		// last step it changes to eating), or once the step is reached with neither the blur nor
		// the start banner showing. The 4 extra frames follow only if the level is still Cooking.
		for (int i = 0; i < 600 && Application.loadedLevelName == "Cooking" && ( cooking.currentStep < step || cooking.doBlurNow || cooking.instructions == "START THE RECIPE NOW!"); i++) Host.Frame();
		if (Application.loadedLevelName == "Cooking") Host.Frames(4);
	}

	// Where the mouse goes to turn a dial to the angle (degrees, as the Dial measures it) around its centre.
	static Vector3 AtAngle(string dial, float angle)
	{
		Vector3 c = Camera.main.WorldToScreenPoint(GameObject.Find(dial).transform.position);
		// Angles run clockwise from straight up, 200 px out: 0° is above the centre and 90° gives
		// (c.x + 200, c.y).
		return new Vector3(c.x + 200 * (float)Math.Sin(angle * Math.PI / 180), c.y + 200 * (float)Math.Cos(angle * Math.PI / 180), 0);
	}

	static void Drag(string name, params Vector3[] points)
	{
		// Down at the first point, then a drag and one frame at every point, the first point
		// included, then up at the last point with no frame after it.
		Commands.Run("mouse " + name + " down " + points[0].x + " " + points[0].y);
		foreach (Vector3 p in points) { Commands.Run("mouse " + name + " drag " + p.x + " " + p.y); Host.Frame(); }
		Vector3 last = points[points.Length - 1];
		Commands.Run("mouse " + name + " up " + last.x + " " + last.y);
	}

	static float Target(string kind)
	{
		Dial d = (Dial)GameObject.Find(kind).GetComponent(typeof(Dial));
		return d.targetValue;
	}

	// The player's input for the step shown: the right answer each time.
	static void DoStep()
	{
		int step = cooking.currentStep;
		string t = task;
		if (t.StartsWith("temperature")) Drag("dialTop", AtAngle("dialTop", Target("dialTop")));
		else if (t.StartsWith("time")) Drag("timerDial", AtAngle("timerDial", Target("timerDial") - 360));
		else if (t == "add")
		{
			Cooking c = cooking;
			// The ingredient's row is found by name, and its texture name is the label that
			// ScreenTests.Click presses.
			int ingredient = XMLLoad.GetTier3ID("xml", 0, "ui", 0, "ingredient", c.targetIngredient);
			string texture = XMLLoad.GetTier4Value("xml", 0, "ui", 0, "ingredient", ingredient, "texture", 0) as string;
			ScreenTests.Click(texture, 2);
			// For a "unit" device the amount itself is the button. Otherwise the device's texture
			// is clicked, then the qty entry whose value equals the target amount; First throws if
			// no entry matches.
			if (c.targetMeasuringDevice == "unit") ScreenTests.Click(c.targetMeasurementAmount, 2);
			else
			{
				int device = XMLLoad.GetTier3ID("xml", 0, "ui", 0, "measuringDevice", c.targetMeasuringDevice);
				ScreenTests.Click(XMLLoad.GetTier4Value("xml", 0, "ui", 0, "measuringDevice", device, "texture", 0) as string, 2);
				int qty = Enumerable.Range(0, XMLLoad.GetTier4IDCount("xml", 0, "ui", 0, "measuringDevice", device, "qty"))
					.First(q => float.Parse(XMLLoad.GetTier5Value("xml", 0, "ui", 0, "measuringDevice", device, "qty", q, "value", 0) as string) == float.Parse(c.targetMeasurementAmount));
				string text = XMLLoad.GetTier5Value("xml", 0, "ui", 0, "measuringDevice", device, "qty", qty, "text", 0) as string;
				ScreenTests.Click(text, 2);
			}
		}
		else if (t == "beat" || t == "mix" || t == "stir") Drag("mixer", Enumerable.Range(0, 12).Select(i => new Vector3(i % 2 == 0 ? 100 : 1200, 300, 0)).ToArray());
		else if (t == "spray" || t == "spread") Drag("spray", Enumerable.Range(0, 12).Select(i => new Vector3(i % 2 == 0 ? 100 : 1200, 300, 0)).ToArray());
		else if (t == "remove") Drag("tray", new Vector3(640, 0, 0));
		else if (t == "sprinkle" || t == "add multiple")
			for (int i = 0; i < 6; i++) { Commands.Run("mouse prop down " + (560 + 30 * i) + " 220"); Host.Frames(2); }
		WaitForStep(step + 1);
	}

	// Cooks the recipe, the right way, up to the first step of the given kind.
	static void CookTo(int recipe, string kind)
	{
		Start(recipe);
		while (task != kind) DoStep();
	}

	static bool Burst(string texture)
	{
		GameObject burst = GameObject.Find("burst(Clone)");
		// Instantiated prefabs are named with "(Clone)"; the texture is read from the first
		// renderer found in the burst.
		return burst != null && ((Renderer)burst.GetComponentInChildren(typeof(Renderer))).material.mainTexture.name == texture;
	}

	static bool BurstSound(int from)
	{
		// Only log entries from index from onward count, so sounds from earlier steps are not
		// matched.
		return Host.log.Skip(from).Any(l => new[] { "whistle", "clownhorn", "fireenginehorn", "foghorn", "motorcyclehorn" }.Any(b => l.StartsWith("sound: burst_" + b)));
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	public void EachRecipeCooksThroughToEating(int recipe)
	{
		Start(recipe);
		int steps = cooking.numSteps;
		// The loop also ends if the level changes early, and the final assert then catches that.
		for (int i = 0; i < steps && Application.loadedLevelName == "Cooking"; i++)
		{
			Assert.Equal(i, cooking.currentStep);
			// The first label with text in the last GUI pass must be the step's text from the XML.
			Assert.Equal(XMLLoad.GetTier5Value("xml", 0, "ui", 0, "recipe", recipe, "step", i, "text", 0), GUI.lastPass.First(c => c.kind == "label" && c.text != null).text);
			DoStep();
		}
		Assert.DoesNotContain(Host.log, l => l.StartsWith("exception"));
		Assert.Equal("eating", Application.loadedLevelName);
	}

	[Fact]
	public void TemperatureDialReleasedOffTargetBurstsAndStays()
	{
		Start(0);
		// Log entries before this point are left out of the burst-sound check.
		int mark = Host.log.Count;
		Drag("dialTop", AtAngle("dialTop", 90));
		WaitForStep(1);
		Assert.Equal(0, cooking.currentStep);
		Assert.True(BurstSound(mark));
		// Only the second point holds the dial, because the release takes no frame; this shows an
		// answer 4.2° off the target is still accepted.
		Drag("dialTop", AtAngle("dialTop", Target("dialTop")), AtAngle("dialTop", Target("dialTop") + 4.2f)); // the dial points at the mouse, near the range's edge
		WaitForStep(1);
		Assert.Equal(1, cooking.currentStep);
		Assert.Contains("sound: grillstart on audioSource1_pf(Clone)", Host.log);
	}

	[Fact]
	public void TimerDialTurnedToTheTimeGoesOn()
	{
		CookTo(1, "time_30");
		int step = cooking.currentStep;
		// For time_30 the target is 360 - 4.5 × 30 = 225°.
		Assert.Equal(360 - 4.5f * 30, Target("timerDial"));
		Drag("timerDial", AtAngle("timerDial", 0));
		WaitForStep(step + 1);
		Assert.Equal(step, cooking.currentStep);
		Drag("timerDial", AtAngle("timerDial", Target("timerDial") - 360));
		WaitForStep(step + 1);
		Assert.Equal(step + 1, cooking.currentStep);
		Assert.Contains(Host.log, l => l.StartsWith("sound: timer"));
	}

	[Fact]
	public void AddBurstsTheWrongIngredientAndTheWrongAmountThenAddsToTheBowl()
	{
		CookTo(0, "add");
		Assert.Equal("soy flour", cooking.targetIngredient);
		// Sugar is not the target ingredient, so its burst art is shown.
		ScreenTests.Click("ingredients_sugar_tx", 2);
		Assert.True(Burst("art_burst_sugar_tx"));
		// The burst runs its course before the next click.
		Host.Frames(12);
		ScreenTests.Click("ingredients_soyFlour_tx", 2);
		// The right ingredient and device 0, but qty 0 is the wrong amount: a burst, and the step
		// stays at 2 until qty 2 is clicked.
		ScreenTests.Click(XMLLoad.GetTier4Value("xml", 0, "ui", 0, "measuringDevice", 0, "texture", 0) as string, 2);
		ScreenTests.Click(XMLLoad.GetTier5Value("xml", 0, "ui", 0, "measuringDevice", 0, "qty", 0, "text", 0) as string, 2);
		Assert.True(Burst("art_burst_wrongAmount_tx"));
		Assert.Equal(2, cooking.currentStep);
		Host.Frames(12);
		ScreenTests.Click(XMLLoad.GetTier5Value("xml", 0, "ui", 0, "measuringDevice", 0, "qty", 2, "text", 0) as string, 2);
		WaitForStep(3);
		Assert.Equal(3, cooking.currentStep);
		Material[] bowl = GameObject.Find("bowlFront").renderer.materials;
		Assert.Equal("style0000_front_powderLow_still_color1_sprite.0000", bowl[0].mainTexture.name);
		DoStep();
		// The second addition raises the level to 2: the first ingredient's layer on material 0
		// moves to "Mid" and the new one takes material 1.
		Assert.Equal(2, cooking.bowlLevel);
		Assert.Equal("style0000_front_powderMid_still_color1_sprite.0000", bowl[0].mainTexture.name);
		Assert.Equal("style0002_front_granularMid_still_color1_sprite.0000", bowl[1].mainTexture.name);
	}

	[Fact]
	public void GoopColourIsTheMeanOfTheFluidsAdded()
	{
		CookTo(1, "eggYolk");
		// Only DoStep runs under the comma locale, so the game's number parsing is tested there,
		// while this test's own float.Parse calls run outside it.
		ScreenTests.OnACommaLocale(() => { while (task != "mix") DoStep(); });
		Color sum = new Color(0, 0, 0, 0);
		foreach (string name in new[] { "eggYolk", "soy milk", "vanilla" })
		{
			int id = XMLLoad.GetTier3ID("xml", 0, "ui", 0, "ingredient", name);
			sum += new Color(float.Parse(XMLLoad.GetTier5Value("xml", 0, "ui", 0, "ingredient", id, "color", 0, "red", 0) as string),
				float.Parse(XMLLoad.GetTier5Value("xml", 0, "ui", 0, "ingredient", id, "color", 0, "green", 0) as string),
				float.Parse(XMLLoad.GetTier5Value("xml", 0, "ui", 0, "ingredient", id, "color", 0, "blue", 0) as string));
		}
		// The expected colour is the mean of the three fluids times grey, compared with the
		// emission colour of the bowl's material 2, the stir sprite's material in the scene.
		Color expected = sum / 3 * Color.grey, goop = GameObject.Find("bowlFront").renderer.materials[2].GetColor("_Emission");
		Assert.Equal(expected.r, goop.r, 4);
		Assert.Equal(expected.g, goop.g, 4);
		Assert.Equal(expected.b, goop.b, 4);
	}

	[Fact]
	public void MixerDraggedFarEnoughRunsTheStirThenGoesOn()
	{
		CookTo(1, "mix");
		int step = cooking.currentStep;
		// A short stroke starts the 16-frame stir but does not finish the step; the full DoStep
		// does, and the sprite goes back to 1 frame.
		Drag("mixer", new Vector3(600, 300, 0), new Vector3(700, 300, 0), new Vector3(600, 300, 0));
		AnimatedTextureUV stir = (AnimatedTextureUV)GameObject.Find("bowlFront").GetComponent(typeof(AnimatedTextureUV));
		Assert.Equal(16, stir.totalNumberOfFrames);
		WaitForStep(step + 1);
		Assert.Equal(step, cooking.currentStep);
		DoStep();
		Assert.Equal(step + 1, cooking.currentStep);
		Assert.Equal(1, stir.totalNumberOfFrames);
	}

	[Fact]
	public void SprayDraggedFarEnoughGoesOn()
	{
		CookTo(0, "spray");
		Drag("spray", new Vector3(600, 300, 0), new Vector3(1000, 300, 0));
		Color sprayed = GameObject.Find("prop").renderer.materials[2].color;
		// Part of a stroke leaves the sprayed layer partly see-through.
		Assert.True(sprayed.a > 0 && sprayed.a < 1);
		for (int i = 0; i < 10; i++) Drag("spray", new Vector3(i % 2 == 0 ? 100 : 1200, 300, 0)); // taps far apart: no stroke, nothing sprayed
		WaitForStep(2);
		Assert.Equal(1, cooking.currentStep);
		DoStep();
		Assert.Equal(2, cooking.currentStep);
	}

	[Fact]
	public void TrayPulledPastItsThresholdEndsTheRecipe()
	{
		CookTo(1, "remove");
		// Pulling to y 330 is not far enough; DoStep's pull to y 0 finishes the step and loads
		// eating.
		Drag("tray", new Vector3(640, 330, 0));
		WaitForStep(cooking.currentStep + 1);
		Assert.Equal("Cooking", Application.loadedLevelName);
		DoStep();
		Assert.Equal("eating", Application.loadedLevelName);
	}

	[Fact]
	public void SprinkleTakesClicksInsideThePropOnly()
	{
		CookTo(1, "sprinkle");
		int step = cooking.currentStep;
		// y 600 lies outside the prop, so no item is added.
		Commands.Run("mouse prop down 640 600");
		Host.Frames(2);
		Assert.Null(GameObject.Find("Added Item0"));
		GameObject.Find("prop").GetComponent<AddMultiple>().addMultipleTexture = null; // a step whose art is missing
		DoStep();
		Assert.Equal(step + 1, cooking.currentStep);
		// Each of the six added items ends up as a child of the tray.
		Assert.Equal(6, Enumerable.Range(0, 6).Count(i => GameObject.Find("Added Item" + i).transform.parent.name == "tray"));
	}

	[Fact]
	public void RecipeIconShowsTheFullRecipeUntilAClick()
	{
		Start(0);
		ScreenTests.Click("ui_recipeIcon_tx", 2);
		Assert.Contains(GUI.lastPass, c => c.text == cooking.fullRecipeText);
		// A click anywhere, here away from the icon, closes the full recipe.
		Commands.Run("click 900 100");
		Host.Frames(2);
		Assert.False(cooking.showingFullRecipe);
		Assert.DoesNotContain(GUI.lastPass, c => c.text == cooking.fullRecipeText);
	}
}

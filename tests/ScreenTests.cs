// Recipe selection, eating, about, the studio page and the Soy Pals page: through the example's scenes and commands.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class ScreenTests
{
	/// <summary>
	/// Custard is the click at the centre of the second recipe button, which selects recipe 1.
	/// Plate is a press on the object named Plate, which the eating tests count as one bite.
	/// </summary>
	const string Custard = "click 640 400", Plate = "mouse Plate down 640 360";

	// Runs the commands and returns what the stand-in printed meanwhile.
	internal static List<string> Run(params string[] lines)
	{
		// Host.log keeps the lines from earlier commands, so its length is taken first. With 12
		// lines already logged and 2 added, Skip(12) returns only those 2.
		int n = Host.log.Count;
		foreach (string line in lines) Commands.Run(line);
		return Host.log.Skip(n).ToList();
	}

	// The click at the centre of the last pass's button showing that texture or starting with that text.
	static string ButtonCentre(string textureOrText)
	{
		// A texture must match exactly but a label only by its start, so long labels can be found
		// by their opening words. A null text is read as empty so that texture-only buttons don't
		// throw in StartsWith. First throws if no button in the last pass matches.
		Rect r = GUI.lastPass.First(c => c.kind == "button" && (c.texture == textureOrText || (c.text ?? "").StartsWith(textureOrText))).rect;
		// The invariant culture keeps a dot in the command even inside OnACommaLocale. For a rect
		// at x 600 with width 81, this writes "click 640.5 …" and not "640,5".
		return string.Format(CultureInfo.InvariantCulture, "click {0} {1}", r.x + r.width / 2, r.y + r.height / 2);
	}

	// Runs the steps where the decimal separator is a comma, as on a German phone.
	internal static void OnACommaLocale(System.Action steps)
	{
		CultureInfo was = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		// The finally block restores the culture even when an assertion inside throws, so later
		// tests don't run with comma decimals.
		try { steps(); } finally { CultureInfo.CurrentCulture = was; }
	}

	/// <summary>
	/// The three frames by default give the click time to log its sound and any level load. Callers
	/// that need only the GUI result pass 1.
	/// </summary>
	internal static List<string> Click(string textureOrText, int frames = 3) { return Run(ButtonCentre(textureOrText), "frames " + frames); }

	// How many active objects bear the name (each found is renamed "counted": call it last).
	internal static int Count(string name)
	{
		int n = 0;
		// Renaming each match is what lets Find move on to the next object; without it, the loop
		// would find the same object forever. Afterwards the counted objects no longer bear the
		// name, so a second Count of it returns 0.
		for (GameObject g; (g = GameObject.Find(name)) != null; n++) g.name = "counted";
		return n;
	}

	/// <summary>
	/// Each bite is a press followed by one frame, and the logs of all bites are joined in order.
	/// </summary>
	static List<string> Bites(int count) { return Enumerable.Range(0, count).SelectMany(i => Run(Plate, "frames 1")).ToList(); }

	// The eating scene once the second recipe has been chosen (ready to bite after 5 frames, not yet after 3).
	static void Eating(int frames = 5)
	{
		Scenes.Start("recipeSelect");
		// Two frames start the selection screen, the Custard click stores recipe 1 and gets three
		// frames, and then eating is loaded directly.
		Run("frames 2", Custard, "frames 3", "load eating", "frames " + frames);
	}

	[Fact]
	public void RecipeSelect_ShowsOneButtonARecipeAndTheSecondStoresItsIdAndLoadsCooking()
	{
		Scenes.Start("recipeSelect");
		Run("frames 2");
		Assert.Contains(GUI.lastPass, c => c.kind == "label" && c.text == "Please select your recipe.");
		Assert.Equal(new[] { "ui_recipeButton_soyNutBrownies_tx", "ui_recipeButton_broiledSoyCustard_tx" },
			GUI.lastPass.Where(c => c.kind == "button").Select(c => c.texture));
		// The click first plays the click sound and then loads Cooking. The stored RecipeID of 1
		// is the index of the second button.
		Assert.Equal(new[] { "sound: ui_click on audioSource1_pf(Clone)", "level: Cooking" }, Run(Custard, "frames 3"));
		Assert.Equal(1, PlayerPrefs.GetInt("RecipeID"));
	}

	[Fact]
	public void RecipeSelect_AClickOffTheButtonsDoesNothing()
	{
		Scenes.Start("recipeSelect");
		Run("frames 2");
		// The point 1000,400 lies on neither button, so no sound is logged and no level is loaded.
		Assert.Empty(Run("click 1000 400", "frames 3"));
	}

	[Fact]
	public void Eating_TenBitesOnTheChosenFoodEndTheMealAndLoadTheSplashScreen()
	{
		Eating();
		// The food image follows the RecipeID stored by the selection click.
		Assert.Equal("food_broiledSoyCustard_tx", GameObject.Find("Background Image - Food").guiTexture.texture.name);
		List<string> log = Bites(9);
		Assert.NotNull(GameObject.Find("Background Image - Food"));
		// After nine bites the food is still shown and Exclamation remains at x 100. The tenth
		// bite removes the food and moves it to 0.5.
		Assert.Equal(100f, GameObject.Find("Exclamation").transform.position.x);
		log.AddRange(Bites(1));
		Assert.Equal(10, log.Count(l => l.StartsWith("sound: chomp")));
		Assert.Equal("sound: burst_yum on audioSource1_pf(Clone)", log.Last());
		Assert.Null(GameObject.Find("Background Image - Food"));
		Assert.Equal(0.5f, GameObject.Find("Exclamation").transform.position.x);
		// Count renames what it finds, so it comes after every Find on Bite Mark.
		Assert.Equal(10, Count("Bite Mark"));
		Assert.Empty(Run("frames 33"));
		// The splash screen is loaded on the 34th frame after the last bite and not before.
		Assert.Equal(new[] { "level: splashScreen" }, Run("frames 1"));
	}

	[Fact]
	public void Eating_BitesCountOnlyFromCanBiteToTheTenth()
	{
		Eating(3);
		Assert.False(GameObject.Find("Plate").GetComponent<Eating>().canBite);
		// At three frames the plate can't be bitten yet, so a press logs nothing.
		Assert.Empty(Run(Plate, "frames 3"));
		Bites(10);
		// An eleventh press after ten bites logs nothing. Ten bite marks remain, so the early
		// press was not counted either.
		Assert.Empty(Run(Plate, "frames 1"));
		Assert.Equal(10, Count("Bite Mark"));
	}

	[Fact]
	public void About_AboutOpensThePolicyAndTermsAndGoesBack()
	{
		Scenes.Start("about");
		Run("frames 2");
		// Each of these pages stores its own scene name under "Level".
		Assert.Equal("about", PlayerPrefs.GetString("Level"));
		// The link buttons are found by their label text and open an address without a click
		// sound. The back button plays the click and then loads the splash screen.
		Assert.Equal(new[] { "open url: http://www.studio.example/soypalskitchen_privacypolicy.php" }, Click("Click here to review the privacy policy."));
		Assert.Equal(new[] { "open url: http://www.studio.example/soypalskitchen_termsofuse.php" }, Click("Click here to review the terms of use."));
		Assert.Equal(new[] { "sound: ui_click on audioSource1_pf(Clone)", "level: splashScreen" }, Click("ui_back_tx"));
	}

	[Fact]
	public void StudioPage_StudioPageOpensEachAddressAndGoesBack()
	{
		Scenes.Start("brinoVo");
		Run("frames 2");
		Assert.Equal("brinoVo", PlayerPrefs.GetString("Level"));
		string[] buttons = { "ui_button_talmefen_tx", "ui_button_ghfacebook_tx", "ui_button_ghlinkedin_tx", "ui_button_ghtwitter_tx" };
		string[] urls = { "http://www.studio.example", "http://www.facebook.com/examplestudio", "http://www.linkedin.com/company/examplestudio", "http://www.twitter.com/examplestudio" };
		// Buttons and addresses are paired by index, and each button plays the clothes sound
		// before opening its address.
		for (int i = 0; i < buttons.Length; i++)
			Assert.Equal(new[] { "sound: clothes on audioSource1_pf(Clone)", "open url: " + urls[i] }, Click(buttons[i]));
		Assert.Equal(new[] { "sound: clothes on audioSource1_pf(Clone)", "level: splashScreen" }, Click("ui_button_backgh_tx"));
	}

	[Fact]
	public void SoyPalsPage_SoyPalsPageShowsTheStoreInTheWebViewAndGoesBack()
	{
		Scenes.Start("soyPals");
		Run("frames 2");
		Assert.Equal("soyPals", PlayerPrefs.GetString("Level"));
		// The store button opens its page in the web view under a title instead of opening an
		// address.
		Assert.Equal(new[] { "sound: ui_click on audioSource1_pf(Clone)", "web view: Soy Pals App https://play.google.com/store/apps/details?id=com.examplestudio.soypals" },
			Click("ui_button_appstore_tx"));
		Assert.Equal(new[] { "sound: ui_click on audioSource1_pf(Clone)", "level: splashScreen" }, Click("ui_back_tx"));
	}
}

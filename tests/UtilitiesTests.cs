// The calls that the game's scripts make, with what they hand in.
using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

/// <summary>
/// GuiCaller calls the draw action from OnGUI, so a test can run immediate-mode GUI code inside a
/// frame. Set draw before the next frame, or OnGUI throws on the null action.
/// </summary>
public class GuiCaller : MonoBehaviour
{
	public Action draw;
	void OnGUI() { draw(); }
}

public class UtilitiesTests
{
	readonly Utilities u = new Utilities();
	const string X = "xml", UI = "ui", Q = "quickselect", C = "category", I = "item";

	/// <summary>
	/// Each call adds another caller object, and that caller goes on drawing on later frames. The
	/// one frame run here fills GUI.lastPass.
	/// </summary>
	static void Gui(Action draw) { new GameObject("gui").AddComponent<GuiCaller>().draw = draw; Commands.Run("frames 1"); }

	static AudioSource Source(string name) { return GameObject.Find(name).GetComponent<AudioSource>(); }

	[Fact]
	public void BurstPromptOpensAndAClickClosesItAndLoadsRecipeSelect()
	{
		Scenes.Start("splashScreen");
		GameObject prompt = new GameObject("prompt", typeof(Animation)), armature = new GameObject("Armature");
		armature.transform.parent = prompt.transform;
		// The burst bone sits under an Armature child of the prompt, which is where
		// CreateBurstPrompt finds it. The test checks that the bone gets the BurstPrompt
		// component, a trigger collider using the given mesh, and the texture.
		Scenes.Obj("burstBone", Vector3.zero, Vector3.one, 1).transform.parent = armature.transform;
		Texture tex = new Texture2D(2, 2) { name = "art_prompt_tx" };
		Mesh mesh = new Mesh();
		GameObject shown = Utilities.CreateBurstPrompt(Host.MakePrefab(prompt), tex, mesh, new Vector3(0, 2, 0), new Vector3(90, 0, 0));
		GameObject bone = GameObject.Find("burstBone");
		Assert.NotNull(bone.GetComponent<BurstPrompt>());
		Assert.True(bone.GetComponent<MeshCollider>().isTrigger && bone.GetComponent<MeshCollider>().sharedMesh == mesh);
		Assert.Same(tex, bone.renderer.material.mainTexture);
		Assert.Equal(new[] { "open" }, shown.animation.played);
		// Releasing the mouse on the bone plays the click sound and then the close animation.
		List<string> log = ScreenTests.Run("mouse burstBone up 640 360", "frames 4");
		Assert.Contains("sound: ui_click on audioSource1_pf(Clone)", log);
		Assert.Equal("close", shown.animation.played.Last());
		// Unity's overloaded == is used instead of Assert.NotNull, because a destroyed object only
		// compares equal to null that way. Its C# reference stays non-null.
		Assert.True(shown != null);
		Assert.Contains("level: recipeSelect", ScreenTests.Run("frames 1")); // 0.5 s after the click
		Assert.True(shown == null);
	}

	[Fact]
	public void QuickselectDrawerPlacesTheLaunchpadDrawsACategoryButtonEachAndColoursTheBackground()
	{
		Scenes.Start("doll");
		QuickselectScrollDrawer drawer = new QuickselectScrollDrawer();
		drawer.InstantiateUIBGObjects();
		Transform pad = GameObject.Find("Quickselect Launchpad").transform, gleam = GameObject.Find("Quickselect Launchpad Gleam").transform;
		// The gleam is placed 10 units above the launchpad.
		Assert.Equal(pad.position + new Vector3(0, 10, 0), gleam.position);
		Assert.Equal("03500_assets_ui_launchpadGleam", gleam.renderer.material.mainTexture.name);
		int chosen = -1;
		Gui(() => chosen = drawer.CreateQuickselectCategoryButtons());
		// One button is drawn for each category, in order. The method returns the index of the
		// clicked one, so aprons gives 1.
		Assert.Equal(new[] { "ui_quickselect_hats_tx", "ui_quickselect_aprons_tx" }, GUI.lastPass.Select(c => c.texture));
		ScreenTests.Click("ui_quickselect_aprons_tx", 1);
		Assert.Equal(1, chosen);
		drawer.HideUIObjects();
		Assert.Null(GameObject.Find("Quickselect Launchpad"));
		Assert.Null(GameObject.Find("Quickselect Launchpad Gleam"));
		// HideUIObjects removes the placed instances, but the backgroundPlate object stays active.
		Assert.True(drawer.backgroundPlate.activeInHierarchy); // the prefab they came from stays as it is
		drawer.ShowUIObjects();
		Assert.NotNull(GameObject.Find("Quickselect Launchpad"));
		Assert.NotNull(GameObject.Find("Quickselect Launchpad Gleam"));
		// CreateQuickselectBG finds this GUITexture by its tag. It applies quickselectBGGOPI as
		// the pixel inset and the given colour.
		GUITexture bg = new GameObject("bg", typeof(GUITexture)) { tag = "ui_quickselect_background_gt" }.guiTexture;
		drawer.quickselectBGGOPI = new Rect(0, 0, 300, 720);
		drawer.CreateQuickselectBG(Color.white);
		Assert.Equal(new Rect(0, 0, 300, 720), bg.pixelInset);
		Assert.Equal(Color.white, bg.color);
	}

	[Fact]
	public void PopUpMediumShowsItsWindowUntilCancelHidesIt()
	{
		Scenes.Start("splashScreen");
		Utilities.u_popUpVisible = true;
		// The lambda rereads the static flag on every frame, so the window disappears on the frame
		// after a button clears it.
		Gui(() => u.PopUpMedium(Utilities.u_popUpVisible, 7, "Saved", "In the gallery."));
		Assert.Contains(GUI.lastPass, c => c.kind == "window" && c.texture == "art_background_popupMedium_tx");
		ScreenTests.Click("ui_button_cancel_tx", 1);
		// Cancel stores the window id as text, "7" here, and shows a toast.
		Assert.Equal("7", Utilities.u_popUpValue);
		Assert.Contains(Host.log, l => l.StartsWith("toast: "));
		Commands.Run("frames 1");
		Assert.Empty(GUI.lastPass);
	}

	[Theory]
	[InlineData("ui_button_cancel_tx", "3")]
	[InlineData("ui_yes_tx", "3a")]
	[InlineData("ui_no_tx", "3b")]
	public void PopUpMediumYesNoGivesTheWindowIdAndTheButton(string button, string value)
	{
		Scenes.Start("splashScreen");
		Utilities.u_popUpVisible = true;
		Gui(() => u.PopUpMediumYesNo(Utilities.u_popUpVisible, 3, "Share?", "", "ui_yes_tx", "ui_no_tx"));
		ScreenTests.Click(button, 1);
		// Cancel gives the bare id, yes appends "a" and no appends "b". Each of them clears the
		// visibility flag.
		Assert.Equal(value, Utilities.u_popUpValue);
		Assert.False(Utilities.u_popUpVisible);
	}

	[Fact]
	public void LoopSoundsMuteStopAndTheMusicIsReplacedAndKeptAcrossLevels()
	{
		Scenes.Start("splashScreen");
		AudioClip clip = new AudioClip { name = "mixer", length = 2 };
		Utilities.PlayLoopSound(clip, "audioSource2_pf", 0.5f);
		// Play instantiates the prefab, so the source is looked up under its clone name, while
		// StopLoopSound takes the prefab name.
		AudioSource loop = Source("audioSource2_pf(Clone)");
		Assert.True(loop.isPlaying && loop.loop && loop.volume == 0.5f);
		Utilities.MuteSound("audioSource2_pf(Clone)");
		Assert.Equal(0, loop.volume);
		Utilities.UnmuteSound("audioSource2_pf(Clone)", 0.5f);
		Assert.Equal(0.5f, loop.volume);
		// The length reported is the length of the clip set on that source, 2 here.
		Assert.Equal(2, Utilities.GetSoundLength("audioSource2_pf(Clone)"));
		Utilities.StopLoopSound("audioSource2_pf");
		Assert.False(loop.isPlaying);
		Utilities.PlayLoopMusic(clip, "audioSource3_pf", 1);
		AudioSource first = Source("audioSource3_pf(Clone)");
		Utilities.PlayLoopMusic(new AudioClip { name = "song" }, "audioSource3_pf", 1);
		ScreenTests.Run("load splashScreen", "frames 1");
		// After the level load, the first music source and the loop source are destroyed. A music
		// source playing the replacement clip survives.
		Assert.True(first == null && loop == null);
		AudioSource music = Source("audioSource3_pf(Clone)");
		Assert.True(music.isPlaying && music.clip.name == "song");
	}

	[Fact]
	public void PlaySoundReusesOneSourceOfThePrefab()
	{
		Scenes.Start("splashScreen");
		Utilities.PlaySound(new AudioClip { name = "a" }, "audioSource1_pf", 1);
		Utilities.PlaySound(new AudioClip { name = "b" }, "audioSource1_pf", 1);
		// Two sounds on the same prefab share one clone, but each of them is still logged.
		Assert.Equal(1, ScreenTests.Count("audioSource1_pf(Clone)"));
		Assert.Equal(2, Host.log.Count(l => l.EndsWith(" on audioSource1_pf(Clone)")));
	}

	[Fact]
	public void LayoutHelpersScaleDesignCoordinatesToTheScreenAndTheWorld()
	{
		Scenes.Start("splashScreen");
		Screen.width = 1920;
		Screen.height = 1080;
		// The design is 1280 × 720, so at 1920 × 1080 both scales are 1.5: 640 becomes 960 and 360
		// becomes 540.
		Assert.Equal(960, u.ScaleToWidth(640));
		Assert.Equal(540, Utilities.ScaleToHeight(360));
		Assert.Equal(512, Utilities.ScaleToHeightCapped(512, 720));
		Assert.Equal(new Vector4(540, -540, 960, -960), Utilities.GetGuiTextureCoordinatesOfScreen());
		Vector3 corner = Utilities.GetMaxScreenCoordinates(); // the camera is 15 above the ground and 10 high
		// A view 10 high has a half-height of 5, and 5 × 1920 / 1080 = 80/9 gives the half-width
		// at ground level.
		Assert.Equal(new Vector3(80 / 9f, 0, 5), corner);
		// The design's top-right point at a depth of 15 maps onto that same world corner.
		Assert.Equal(corner, u.ConvertGUIPointToWorldPoint(new Vector3(1280, 720, 15)));
		// The centre lies half the width (1.2) left of the corner and half the height (0.85) below
		// it: 5 − 0.85 = 4.15.
		Assert.Equal(new Vector3(corner.x - 1.2f, 0, 4.15f), Utilities.GetObjectCenterFromUpperRight(corner, 2.4f, 1.7f));
	}

	// The design (1280 x 720) scaled to the screen's height and centred across its width.
	[Theory]
	[InlineData(1024, 720, -28)]
	[InlineData(1440, 720, 180)]
	[InlineData(800, 540, -5)]
	[InlineData(1280, 540, 235)]
	[InlineData(1600, 1080, -10)]
	[InlineData(2560, 1080, 470)]
	public void LockedCoordinateScalesToTheHeightAndCentresTheDesign(int width, int height, float x)
	{
		Scenes.Start("splashScreen");
		Screen.width = width;
		Screen.height = height;
		// The worked rows: at 1024 × 720 the scale is 1 and the 1280 design is offset by (1024 −
		// 1280) / 2 = −128, so 100 becomes −28. At 800 × 540 the scale is 0.75, so 75 + (800 −
		// 960) / 2 = −5.
		Assert.Equal(x, u.LockedCoordinate(100), 3);
	}

	[Theory]
	[InlineData(360, 12)]
	[InlineData(480, 16)]
	[InlineData(600, 20)]
	[InlineData(601, 24)]
	public void AdjustableFontTakesASmallerSizeEachHeightBand(int height, int size)
	{
		Scenes.Start("splashScreen");
		Screen.height = height;
		// The result is "Fonts/" plus the name and a size. Heights above 600 keep the base size of
		// 24, while lower bands get 20, 16 and 12.
		Assert.Equal("Fonts/LaoUI " + size, u.AdjustableFont("LaoUI", 24));
	}

	[Fact]
	public void ItemDataComesFromTheQuickselectItemsAndSpawnedItemsAndBurstsComeAndGo()
	{
		Scenes.Start("doll");
		System.Collections.Hashtable xml = XMLLoad.ReadXMLIntoHashTable("uiInit");
		// The colour collection is cast to objects so its entries can be joined into one string.
		Assert.Equal("blue white color2", string.Join(" ", Utilities.GetItemColor(X, 0, UI, 0, Q, 0, C, 0, I, 1).Cast<object>()));
		// Under de-DE a dot is not the decimal separator, yet these values from the XML must still
		// read as 0.25, 0.5 and 2.2.
		ScreenTests.OnACommaLocale(() =>
		{
			Assert.Equal(new Vector2(0.25f, 0), Utilities.GetItemUVTile(X, 0, UI, 0, Q, 0, C, 0, I, 1));
			Assert.Equal(new Vector2(0, 0.5f), u.GetItemUVTile(xml, X, 0, UI, 0, Q, 0, C, 1, I, 0));
			Assert.Equal(new Vector2(0.5f, 2.2f), u.GetCategoryPosition(xml, X, 0, UI, 0, Q, 0, C, 0, I, 1, "pos", 0));
			Assert.Equal(new Vector2(0.5f, 2.2f), new Utilities_backup().GetCategoryPosition(xml, X, 0, UI, 0, Q, 0, C, 0, I, 1, "pos", 0));
			Assert.Equal(new Color(1, 0.6f, 0.8f), u.GetSwatchColor(xml, "pink"));
		});
		Host.RegisterPrefab("item_hat01_pf", new GameObject("item_hat01_pf"));
		GameObject older = new Utilities_backup().CreateSpawnedObject(xml, X, 0, UI, 0, Q, 0, C, 0, I, 0, Vector3.zero);
		Utilities_backup.DestroyLastSpawnedObject(older, Vector3.zero); // before any static spawn made the older copy's list
		Assert.True(older == null);
		GameObject hat = Utilities.CreateSpawnedObject(X, 0, UI, 0, Q, 0, C, 0, I, 0, new Vector3(1, 2, 3));
		Assert.Equal(new Vector3(1, 2, 3), GameObject.Find("item_hat01_pf(Clone)").transform.position);
		// ReferenceEquals compares the raw references, so the check below really finds the object
		// gone from the list. Unity's == would make a destroyed entry look like null.
		Assert.Contains(Utilities.spawnedObjects.Cast<object>(), o => ReferenceEquals(o, hat));
		Utilities.DestroyLastSpawnedObject(hat, Vector3.zero);
		Assert.True(hat == null);
		Assert.DoesNotContain(Utilities.spawnedObjects.Cast<object>(), o => ReferenceEquals(o, hat));
		GameObject prefab = new GameObject("burst");
		Scenes.Obj("burstImage", Vector3.zero, Vector3.one, 1).transform.parent = prefab.transform;
		GameObject burst = Utilities.CreateBurst(Host.MakePrefab(prefab), "art_burst_yum_tx");
		Assert.Equal("art_burst_yum_tx", GameObject.Find("burstImage").renderer.material.mainTexture.name);
		// DestroyBurst is a coroutine and needs a MonoBehaviour to run it, so the scene's Doll
		// controller starts it.
		GameObject.Find("Controller").GetComponent<Doll>().StartCoroutine(Utilities.DestroyBurst(burst));
		Commands.Run("frames 9");
		Assert.True(burst != null);
		Commands.Run("frames 1"); // 0.95 s
		Assert.True(burst == null);
	}

	[Fact]
	public void GetCategoryPositionGivesZeroForATagOtherThanPos()
	{
		Scenes.Start("doll");
		// Only the tag "pos" yields a position, so "posx" gives the zero vector.
		Assert.Equal(Vector2.zero, u.GetCategoryPosition(XMLLoad.ReadXMLIntoHashTable("uiInit"), X, 0, UI, 0, Q, 0, C, 0, I, 1, "posx", 0));
	}

	[Fact]
	public void PathAndTextUtilitiesFindTheFileNameTheCountAndTheLargest()
	{
		Scenes.Start("splashScreen");
		// Path.Combine uses the running system's separator, which is the one the detected system
		// name tells the parser to split on.
		Assert.Equal("photo.png", u.ParseOperatingSystemPath(Utilities.DetermineOperatingSystem(), System.IO.Path.Combine("pics", "photo.png")));
		Assert.Equal("photo.png", u.ParseOperatingSystemPath("Windows", @"C:\pics\photo.png"));
		// Only the last extension is removed.
		Assert.Equal("my.photo", u.StripExtension("my.photo.png"));
		Assert.True(u.Contains("ui_yes_tx", "_tx"));
		Assert.False(u.Contains("ui_yes", "_tx"));
		Assert.Equal(2, u.GetResourcesCount(new[] { "a_tx.png", "b.png", "c_tx.png" }, "_tx"));
		// ArrayMax returns the index of the largest entry, comparing the entries as numbers. "12"
		// at index 1 wins, though "9" would be larger as text.
		Assert.Equal(1, u.ArrayMax(new UnityScript.Lang.Array("3", "12", "9")));
	}

	[Fact]
	public void ArrayMaxOfAnEmptyArrayIsMinusOne()
	{
		Scenes.Start("splashScreen");
		// An empty array has no largest entry, so the result is −1.
		Assert.Equal(-1, u.ArrayMax(new UnityScript.Lang.Array()));
	}

	[Theory]
	[InlineData(NetworkReachability.NotReachable, false)]
	[InlineData(NetworkReachability.ReachableViaCarrierDataNetwork, true)]
	[InlineData(NetworkReachability.ReachableViaLocalAreaNetwork, true)]
	public void CheckInternetConnectionIsFalseOnlyWhenNotReachable(NetworkReachability reachability, bool connected)
	{
		Scenes.Start("splashScreen");
		Application.internetReachability = reachability;
		Assert.Equal(connected, u.CheckInternetConnection());
	}
}

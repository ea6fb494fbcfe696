// The scenes that Unity would load, built in code: each holds the objects that its scripts find by name,
// with the inspector values that they need. Prefabs that the scripts load from Resources are registered here.
using System;
using System.Collections;
using UnityEngine;

namespace Example
{
	public static class Scenes
	{
		public static readonly string[] names = { "splashScreen", "recipeSelect", "Cooking", "eating", "about", "brinoVo", "soyPals", "doll" };

		// A fresh world at 1280 x 720, with the prefabs registered and the level loaded.
		public static void Start(string level)
		{
			Host.Reset();
			Screen.width = 1280;
			Screen.height = 720;
			Host.sceneBuilder = Build;
			for (int i = 1; i <= 4; i++) Host.RegisterPrefab("audioSource" + i + "_pf", new GameObject("audioSource" + i + "_pf", typeof(AudioSource)));
			Hashtable data = XMLLoad.ReadXMLIntoHashTable("uiInit");
			int launchpad = XMLLoad.GetTier5ID(data, "xml", 0, "ui", 0, "art", 0, "bg", 0, "item", "launchpad");
			string launchpadPrefab = XMLLoad.GetTier6Value(data, "xml", 0, "ui", 0, "art", 0, "bg", 0, "item", launchpad, "prefabname", 0) as string;
			Host.RegisterPrefab(launchpadPrefab, Obj(launchpadPrefab, Vector3.zero, Vector3.one, 1));
			Host.LoadLevel(level);
		}

		public static void Build(string level)
		{
			if (Array.IndexOf(names, level) < 0) { Host.Print("no scene named " + level); return; }
			new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" }.transform.position = new Vector3(0, 15, 0);
			switch (level)
			{
				case "recipeSelect": Page(typeof(RecipeSelect)); break;
				case "about": Page(typeof(About)); break;
				case "brinoVo": Page(typeof(BrinoVo)); break;
				case "soyPals": Page(typeof(SoyPals)); break;
				case "Cooking": Cooking(); break;
				case "eating": Eating(); break;
				case "doll": Doll(); break;
			}
		}

		// An object with a mesh (a unit quad), a renderer of n materials showing nothing yet, and the scripts given.
		public static GameObject Obj(string name, Vector3 position, Vector3 scale, int materials, params Type[] scripts)
		{
			GameObject go = new GameObject(name);
			go.transform.position = position;
			go.transform.localScale = scale;
			go.AddComponent<MeshFilter>().mesh = new Mesh { name = "Plane1x1W1L1HC" };
			Material[] mats = new Material[materials];
			for (int i = 0; i < materials; i++)
			{
				mats[i] = new Material(Shader.Find("Transparent/VertexLit"));
				mats[i].mainTexture = (Texture)Resources.Load("transparentPixel", typeof(Texture));
			}
			go.AddComponent<Renderer>().materials = mats;
			foreach (Type t in scripts) go.AddComponent(t);
			return go;
		}

		static void Page(Type script)
		{
			new GameObject("Background Image", typeof(GUITexture));
			new GameObject("Controller").AddComponent(script);
		}

		static AnimatedTextureUV Sprite(GameObject go, int material, int tilesX, int tilesY, int frames)
		{
			AnimatedTextureUV a = go.AddComponent<AnimatedTextureUV>();
			a.materialIndexNumber = material;
			a.uvAnimationTileX = tilesX;
			a.uvAnimationTileY = tilesY;
			a.spriteSheetSize = tilesX * tilesY;
			a.totalNumberOfFrames = frames;
			return a;
		}

		static void Cooking()
		{
			new GameObject("Background Image", typeof(GUITexture));
			new GameObject("Background Image - Recipe", typeof(GUITexture));
			Obj("Blur", new Vector3(0, 5, 0), Vector3.one, 1);
			GameObject interstitial = Obj("Interstitial", new Vector3(0, 4, 0), Vector3.one, 3);
			for (int i = 0; i < 3; i++) Sprite(interstitial, i, 4, 2, 1);
			Obj("bowlBack", new Vector3(0, -1, 0), new Vector3(5, 1, 5), 1);
			GameObject bowl = Obj("bowlFront", new Vector3(0, 1, 0), new Vector3(5, 1, 5), 12, typeof(IngredientManagement));
			// Slower than the engine's frames, so that no sprite frame (nor the loop's end, which Stir waits for) is skipped.
			Sprite(bowl, 2, 4, 4, 1).framesPerSecond = 8;
			Obj("dialBottom", Vector3.zero, new Vector3(4, 1, 4), 1);
			Obj("dialTop", new Vector3(0, 1, 0), new Vector3(4, 1, 4), 1, typeof(Dial));
			Obj("timerBody", Vector3.zero, new Vector3(4, 1, 4), 1);
			Obj("timerDial", new Vector3(0, 1, 0), new Vector3(4, 1, 4), 1, typeof(Dial));
			Obj("mixer", new Vector3(0, 2, 0), new Vector3(8, 1, 8), 1, typeof(Dial));
			GameObject mixerFollow = Obj("mixerFollow", new Vector3(100, 3, 0), new Vector3(5, 1, 5), 2);
			Sprite(mixerFollow, 0, 1, 1, 1);
			Sprite(mixerFollow, 1, 2, 2, 4);
			Obj("spray", new Vector3(0, 2, 0), new Vector3(8, 1, 8), 1, typeof(Dial));
			Obj("sprayFollow", new Vector3(100, 3, 0), new Vector3(5, 1, 5), 2);
			GameObject prop = Obj("prop", new Vector3(100, 0, 0), new Vector3(8, 1, 8), 3, typeof(AddMultiple));
			Sprite(prop, 2, 1, 1, 1);
			// Pulled toward the player, the tray grows (scaleMultiplier) past the threshold that Dial checks.
			Dial tray = (Dial)Obj("tray", new Vector3(100, 1, -1), Vector3.one, 2, typeof(Dial)).GetComponent(typeof(Dial));
			tray.horizonLine = -1;
			tray.scaleMultiplier = 4;
			GameObject burst = new GameObject("burst");
			Obj("burstImage", Vector3.zero, new Vector3(6, 1, 6), 1).transform.parent = burst.transform;
			Cooking cooking = new GameObject("Controller").AddComponent<Cooking>();
			cooking.prefab = Host.MakePrefab(burst);
		}

		static void Eating()
		{
			new GameObject("Background Image - Food", typeof(GUITexture));
			Obj("Exclamation", new Vector3(100, 2, 0), new Vector3(4, 1, 4), 1);
			Obj("Plate", Vector3.zero, new Vector3(9, 1, 9), 1, typeof(BoxCollider), typeof(Eating));
		}

		// The dress-up game's data is loaded by its own start-up, which is not part of these scripts: the scene does it.
		static void Doll()
		{
			XMLLoad.LoadXMLHashtable("uiInit");
			new GameObject("Controller").AddComponent<Doll>();
			GameObject doll = new GameObject("Doll");
			doll.AddComponent<Aura>();
			foreach (string part in new[] { "Body", "Head", "Right Wing", "Left Wing" })
			{
				GameObject child = Obj(part, Vector3.zero, Vector3.one, 1);
				child.transform.parent = doll.transform;
				if (part.EndsWith("Wing")) child.tag = part.ToLower();
			}
			GameObject item = GameObject.CreatePrimitive(PrimitiveType.Cube);
			item.name = "Item";
			item.transform.position = new Vector3(3, 0, 0);
			item.AddComponent<ObjectInput>();
			GameObject area = Obj("Eating Area", new Vector3(-3, 0, 0), new Vector3(2, 1, 2), 1, typeof(BoxCollider));
			area.tag = "eating";
			area.collider.isTrigger = true;
		}
	}
}

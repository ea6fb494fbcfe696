using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class IngredientManagement : MonoBehaviour {
	
	public bool hasChunks;
	public bool hasPowderOrGranular;
	public bool hasFluidOrGoop;
	
	
	//variables we should store locally
	public UnityScript.Lang.Array goopColorArray;
	public UnityScript.Lang.Array newGoopArray;
	
	/// <summary>
	/// Awake runs before Start and before any AddIngredient call, so the level table exists by the
	/// time texture names are built.
	/// </summary>
	public virtual void Awake(){
		goopColorArray= new UnityScript.Lang.Array();
		newGoopArray= new UnityScript.Lang.Array();
		bowlLevelTable= new Hashtable();
		bowlLevelTable.Add(1, "Low");
		bowlLevelTable.Add(2, "Mid");
		bowlLevelTable.Add(3, "High");
	}

	public virtual void Start(){
		// Requires an object named "bowlFront" with a Renderer on it or on one of its children.
		bowlProp = GameObject.Find("bowlFront");
		ingredients = bowlProp.GetComponentInChildren(typeof(Renderer)) as Renderer;
		ingredientMaterials = ingredients.materials;
	}
	
	public int bowlLevel;
	public Hashtable bowlLevelTable;

	
	public GameObject bowlProp;
	public Renderer ingredients;
	public Material[] ingredientMaterials;

	public virtual void AddIngredient( int ingredientID ){

		string ingredientType = (XMLLoad.GetTier4Value("xml",0,"ui",0,"ingredient",ingredientID,"type",0) as string);
		// InvariantCulture makes "0.5" parse the same on machines whose locale uses a decimal
		// comma.
		Color toColor = new Color(float.Parse(XMLLoad.GetTier5Value("xml",0,"ui",0,"ingredient",ingredientID,"color",0,"red",0) as string, System.Globalization.CultureInfo.InvariantCulture),float.Parse(XMLLoad.GetTier5Value("xml",0,"ui",0,"ingredient",ingredientID,"color",0,"green",0) as string, System.Globalization.CultureInfo.InvariantCulture),float.Parse(XMLLoad.GetTier5Value("xml",0,"ui",0,"ingredient",ingredientID,"color",0,"blue",0) as string, System.Globalization.CultureInfo.InvariantCulture));



			

		if (bowlLevel!=3){
			// At level 0 nothing is renamed, because bowlLevelTable has no key 0. The first
			// ingredient only raises the level to 1.
			if (bowlLevel!=0){
				for(int i=0;i<ingredientMaterials.Length;i++){ //change which bowl the mixture sits in
					try
					{
						// Swaps the current level word for the next one in the texture name, e.g.
						// at bowlLevel 1 "goopLow_cycle" becomes "goopMid_cycle". The names must
						// contain the exact words from bowlLevelTable. A failed load is only
						// logged, and the loop goes on to the next material.
						ingredientMaterials[i].mainTexture=(Texture)Resources.Load(ingredientMaterials[i].mainTexture.name.Replace((bowlLevelTable[bowlLevel] as string),(bowlLevelTable[bowlLevel+1] as string)), typeof(Texture));
					}
				 	catch(Exception e)
					{
						Debug.Log("failed at "+ingredientMaterials[i].mainTexture);
						Debug.Log((ingredientMaterials[i].mainTexture).name);
						Debug.Log(bowlLevelTable[bowlLevel] as string);
						Debug.Log(bowlLevelTable[bowlLevel+1] as string);
						Debug.Log("trying to use "+(ingredientMaterials[i].mainTexture.name.Replace((bowlLevelTable[bowlLevel] as string),(bowlLevelTable[bowlLevel+1] as string))));
					}
				}
			}

			
			// Assigning the array back pushes the changed materials to the renderer.
			ingredients.materials=ingredientMaterials;
			
			// The level is raised after the renaming, so the type branches below already build
			// names with the new level. It never goes past 3.
			bowlLevel++;
		}
		
		//change the texture of an ingredient based onwhich bowl it goes into
		
		//normal behaviour. treat raw, powder and granular properly
		if (ingredientType.Equals("powder")){
				ingredientMaterials[powderID].SetTexture("_MainTex",(Texture)Resources.Load("style0000_front_powder"+(bowlLevelTable[bowlLevel] as string)+"_still_color1_sprite.0000",typeof(Texture)));
				ingredientMaterials[powderID].SetColor("_Emission",toColor*Color.grey);
			
				// Powder hides the granular layer behind a single transparent pixel.
				ingredientMaterials[granularID].SetTexture("_MainTex",(Texture)Resources.Load("transparentPixel",typeof(Texture)));
				
				newGoopArray.Add(toColor);
			
				hasPowderOrGranular=true;
			
				// Powder added after fluid switches the goop layer to its mask sprite.
				if (hasFluidOrGoop){//if we've added fluid or goop already, this has a colored base now
				ingredientMaterials[goopID].SetTexture("_MainTex",(Texture)Resources.Load("style0001_mask_goop"+(bowlLevelTable[bowlLevel] as string)+"_cycle_color1_sprite.0000",typeof(Texture)));
			}

			if (hasChunks){
				//change all chunk sprites
				for (int i=0; i<numChunks;i++){
					// The slot index is padded to four digits: slot 3 with i=0 loads
					// "style0003_front_chunk1_still_color1_sprite.0000".
					ingredientMaterials[baseChunkID+i].SetTexture("_MainTex",(Texture)Resources.Load("style"+(baseChunkID+i).ToString().PadLeft(4, '0')+"_front_chunk"+(i+1)+"_still_color1_sprite.0000",typeof(Texture)));
					
					//overwrites any per-frame animations for a generic texture offset
					renderer.materials[baseChunkID+i].SetTextureOffset("_MainTex",Vector2.zero);
					renderer.materials[baseChunkID+i].SetTextureScale("_MainTex",Vector2.one);
				}
			}
		}//could theoretically have crumbly stuff (e.g. brownsugar), but keep it as powder to make things easier
		else if (ingredientType.Equals("granular")){
			//identical to powder just with extra material changes
		
				ingredientMaterials[powderID].SetTexture("_MainTex",(Texture)Resources.Load("style0000_front_powder"+(bowlLevelTable[bowlLevel] as string)+"_still_color1_sprite.0000",typeof(Texture)));
				ingredientMaterials[powderID].SetColor("_Emission",toColor*Color.grey);
			
				ingredientMaterials[granularID].SetTexture("_MainTex",(Texture)Resources.Load("style0002_front_granular"+(bowlLevelTable[bowlLevel] as string)+"_still_color1_sprite.0000",typeof(Texture)));
				ingredientMaterials[granularID].SetColor("_Emission",toColor*Color.grey);
				
				newGoopArray.Add(toColor);
			
				hasPowderOrGranular=true;
			
				if (hasFluidOrGoop){//if we've added fluid or goop already, this has a colored base now
				ingredientMaterials[goopID].SetTexture("_MainTex",(Texture)Resources.Load("style0001_mask_goop"+(bowlLevelTable[bowlLevel] as string)+"_cycle_color1_sprite.0000",typeof(Texture)));
			}

			if (hasChunks){
				//change all chunk sprites
				for (int i=0; i<numChunks;i++){
					ingredientMaterials[baseChunkID+i].SetTexture("_MainTex",(Texture)Resources.Load("style"+(baseChunkID+i).ToString().PadLeft(4, '0')+"_front_chunk"+(i+1)+"_still_color1_sprite.0000",typeof(Texture)));
					
					//overwrites any per-frame animations for a generic texture offset
					renderer.materials[baseChunkID+i].SetTextureOffset("_MainTex",Vector2.zero);
					renderer.materials[baseChunkID+i].SetTextureScale("_MainTex",Vector2.one);
				}
			}
		}else if (ingredientType.Equals("paste")){
			//look at custom path from xml input and instantiate texture from there
			//instantiate texture instead of appending because it's always going to be some sort of fruit, or maybe chocolate
			
			if ((XMLLoad.GetTier3Name("xml",0,"ui",0,"ingredient",ingredientID) as string).Equals("eggs")){
				// Each egg takes its own paste slot and adds its color once. The sprites load as
				// the custom path plus "0", "1" and so on, up to the target amount parsed as an
				// int.
				int num=int.Parse(((Cooking)GameObject.Find("Controller").GetComponent(typeof(Cooking)))
				.targetMeasurementAmount);
				for (int i=0; i<num; i++){
					ingredientMaterials[basePasteID+numPastes].SetTexture("_MainTex",(Texture)Resources.Load((XMLLoad.GetTier4Value("xml",0,"ui",0,"ingredient",ingredientID,"customAddPasteSprite",0) as string)+(i).ToString(),typeof(Texture)));
					
					newGoopArray.Add(toColor);
					numPastes++;
				}
				
			}else{
				ingredientMaterials[basePasteID+numPastes].SetTexture("_MainTex",(Texture)Resources.Load((XMLLoad.GetTier4Value("xml",0,"ui",0,"ingredient",ingredientID,"customAddPasteSprite",0) as string),typeof(Texture)));
				
				newGoopArray.Add(toColor);
				numPastes++;
			}
		}else if (ingredientType.Equals("fluid")){
			
			newGoopArray.Add(toColor);
			
			
			UpdateGoopColor();
				
			hasFluidOrGoop=true;
			
			if (hasPowderOrGranular){//if we've added powder, goop has a gradient now
				ingredientMaterials[goopID].SetTexture("_MainTex",(Texture)Resources.Load("style0001_mask_goop"+(bowlLevelTable[bowlLevel] as string)+"_cycle_color1_sprite.0000",typeof(Texture)));
			}else{//otherwise, I think it should be a single sprite covering the entire surface
				ingredientMaterials[goopID].SetTexture("_MainTex",(Texture)Resources.Load("style0001_front_goop"+(bowlLevelTable[bowlLevel] as string)+"_cycle_color1_sprite.0000",typeof(Texture)));
			}
		}else{
			// Any type other than powder, granular, paste or fluid is treated as a chunk.
			hasChunks=true;
			if (hasPowderOrGranular){
				// Chunk slots start at baseChunkID and run below basePasteID, so with the defaults
				// they are 3 to 8.
				ingredientMaterials[baseChunkID+numChunks].SetTexture("_MainTex",(Texture)Resources.Load("style"+(baseChunkID+numChunks).ToString().PadLeft(4, '0')+"_front_chunk"+(numChunks+1)+"_still_color1_sprite.0000",typeof(Texture)));
				
				//overwrites any per-frame animations for a generic texture offset
				renderer.materials[baseChunkID+numChunks].SetTextureOffset("_MainTex",Vector2.zero);
				renderer.materials[baseChunkID+numChunks].SetTextureScale("_MainTex",Vector2.one);
			}else{
				ingredientMaterials[baseChunkID+numChunks].SetTexture("_MainTex",(Texture)Resources.Load("style"+(baseChunkID+numChunks).ToString().PadLeft(4, '0')+"_front_chunk"+(numChunks+1)+(bowlLevelTable[bowlLevel] as string)+"_cycle_color1_sprite.0000",typeof(Texture)));
				
				//set the texture UV so that it goes from 0.5 to 0.75 to only show the chunk part of the sprite. only works for the front bowl
				renderer.materials[baseChunkID+numChunks].SetTextureOffset("_MainTex",new Vector2(0,0.5f));
				renderer.materials[baseChunkID+numChunks].SetTextureScale("_MainTex",new Vector2(0.25f,0.5f));
			}
			
			//tinting ingredient chunks with the color of the object
			ingredientMaterials[baseChunkID+numChunks].SetColor ("_Emission", toColor*Color.grey);
			
			numChunks++;
		}
		
		ingredients.materials=ingredientMaterials;
		
	}
	
	//sweet sweet indices
	public int powderID=0;
	public int granularID=1;
	public int goopID=2;
	public int baseChunkID=3;

	public int basePasteID=9;

	public int numChunks=0;
	public int numPastes=0;
	
	public virtual IEnumerator Stir() {
		Component[] allComponents = bowlProp.GetComponents(typeof(AnimatedTextureUV));
		AnimatedTextureUV[] goopTextureAni = new AnimatedTextureUV[allComponents.Length];
		for (int i = 0; i < goopTextureAni.Length; i++) {
		    goopTextureAni[i] = (allComponents[i] as AnimatedTextureUV);
		}

		if (hasPowderOrGranular){
			ingredientMaterials[goopID].SetTexture("_MainTex",(Texture)Resources.Load("style0001_mask_goop"+(bowlLevelTable[bowlLevel] as string)+"_cycle_color1_sprite.0000",typeof(Texture)));
		}else{//otherwise, I think it should be a single sprite covering the entire surface
			ingredientMaterials[goopID].SetTexture("_MainTex",(Texture)Resources.Load("style0001_front_goop"+(bowlLevelTable[bowlLevel] as string)+"_cycle_color1_sprite.0000",typeof(Texture)));
		}


		for (int i = 0; i < numChunks; i++) {
				//overwrites any per-frame animations for a generic texture offset
				
				ingredientMaterials[baseChunkID+i].SetTexture("_MainTex",(Texture)Resources.Load("style"+(baseChunkID+i).ToString().PadLeft(4, '0')+"_front_chunk"+(i+1)+(bowlLevelTable[bowlLevel] as string)+"_cycle_color1_sprite.0000",typeof(Texture)));
				
				//set the texture UV so that it goes from 0.5 to 0.75 to only show the chunk part of the sprite. only works for the front bowl
				ingredientMaterials[baseChunkID+i].SetTextureOffset("_MainTex",new Vector2(0,0.5f));
				ingredientMaterials[baseChunkID+i].SetTextureScale("_MainTex",new Vector2(0.25f,0.5f));

		}

		UpdateGoopColor();








		hasFluidOrGoop=true;

		for (int i = 0; i < goopTextureAni.Length; i++) {
		    //recalculate to the right # of frames
		    goopTextureAni[i].totalNumberOfFrames=16;
		    // Only sprites named with the ".0000" suffix pass this check; "transparentPixel" does
		    // not.
		    if (ingredientMaterials[goopTextureAni[i].materialIndexNumber].GetTexture("_MainTex").name.Contains(".00")){
		    	goopTextureAni[i].RecalculateSpriteSheetSize();
		   	}
		   	goopTextureAni[i].ResetToStart();
		}


		
		// Requires at least one AnimatedTextureUV on bowlProp, because the first one sets the
		// timing here and below.
		yield return new WaitForSeconds(goopTextureAni[0].spriteLength);
		
		
		
		// After stirring, powder counts as mixed in, so a later fluid gets the full-surface goop
		// sprite.
		hasPowderOrGranular=false;

		ingredientMaterials[goopID].SetTexture("_MainTex",(Texture)Resources.Load("style0001_front_goop"+(bowlLevelTable[bowlLevel] as string)+"_cycle_color1_sprite.0000",typeof(Texture)));
		ingredientMaterials[powderID].SetTexture("_MainTex",(Texture)Resources.Load("transparentPixel",typeof(Texture)));
		ingredientMaterials[granularID].SetTexture("_MainTex",(Texture)Resources.Load("transparentPixel",typeof(Texture)));
		
		// Clears the paste slots from the highest one down and ends with numPastes at 0, so the
		// next paste reuses basePasteID.
		while(numPastes>0){
			ingredientMaterials[basePasteID+numPastes-1].SetTexture("_MainTex",(Texture)Resources.Load("transparentPixel",typeof(Texture)));
			numPastes--;
		}


		while(goopTextureAni[0].animating){
		    yield return new WaitForSeconds(0.25f);
	    }
	    
	    for (int i = 0; i < goopTextureAni.Length; i++) {
	    	//recalcualte to the right # of frames
	    	goopTextureAni[i].ResetToStart();
		    goopTextureAni[i].SetSprite();
		    
		    goopTextureAni[i].totalNumberOfFrames=1;
		    
		}

	    
		
		yield return null;
	}
	
	public virtual IEnumerator StopStir() {
		Component[] allComponents = bowlProp.GetComponents(typeof(AnimatedTextureUV));
		AnimatedTextureUV[] goopTextureAni = new AnimatedTextureUV[allComponents.Length];
		for (int i = 0; i < goopTextureAni.Length; i++) {
		    goopTextureAni[i] = (allComponents[i] as AnimatedTextureUV);
		}

		for (int i = 0; i < goopTextureAni.Length; i++) {
			//make it finish stirring animations but not keep going
		    goopTextureAni[i].stopAfterHowManyLoops=goopTextureAni[i].loopCount+1;

		    
		}

		while(goopTextureAni[0].animating){
		    yield return new WaitForSeconds(0.25f);
	    }
	    
	    for (int i = 0; i < goopTextureAni.Length; i++) {
	    	//recalcualte to the right # of frames
	    	goopTextureAni[i].ResetToStart();
		    goopTextureAni[i].SetSprite();
		    
		    goopTextureAni[i].totalNumberOfFrames=1;
		    goopTextureAni[i].stopAfterHowManyLoops=-1;
		    
		}

	    
		
		yield return null;
	}

	
	public virtual void UpdateGoopColor(){
		// This copies the reference, so both fields then name the same list.
		goopColorArray=newGoopArray;
		
		Color toReturn = new Color();
		Color curr = new Color();
		
		// Averages every collected color, including the alpha. Red (1,0,0) and blue (0,0,1) give
		// (0.5,0,0.5). An empty list leaves an all-zero color.
		for (int i=0;i<goopColorArray.length;i++){
			curr=(Color)goopColorArray[i];
			toReturn+=(curr/(float)goopColorArray.length);
		}
		
		
		// Color.grey halves the RGB values: (0.5,0,0.5) becomes (0.25,0,0.25).
		ingredientMaterials[goopID].SetColor ("_Emission",toReturn*Color.grey);
	}
	
	public virtual Color GetGoopColor(){
		try{
			// Falls back to grey on any exception, for example when Start has not yet filled
			// ingredientMaterials.
			return ingredientMaterials[goopID].GetColor ("_Emission");
		}catch(Exception e){
				return Color.grey;
		}
			
	}
}

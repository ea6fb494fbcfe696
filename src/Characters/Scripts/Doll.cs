using UnityEngine;
using System.Collections;

public class Doll : MonoBehaviour
{
	private float moodEmotionPositive;
	private float moodEmotionNegative;
	private float moodKarmaPositive;
	private float moodKarmaNegative;
	
	public float moodEmotion;
	public float moodKarma;
	
	public Hashtable moods;
	public string currentMood = "neutral";
	public string action = "neutral";
	
	public bool actionChanged;
	public int largestFramePlayed;
	
	public UnityScript.Lang.Array queuedActions;
	
	public int frameRate = 24;
	
	// Used to determine the frame number
	public int frameNumber = 0;
	public int frameOffset = 0;
	public int frameID = -1;
	public int oldFrameID = -1;
	
	public void Awake()
	{
		moods = new Hashtable();
		
	    // Keys are Vector2 grid points from -1 to 1, so lookups need exact whole-number vectors.
	    moods[new Vector2(-1, 1)] = "devious";
	    moods[new Vector2(-1, 0)] = "contempt";
	    moods[new Vector2(-1, -1)] = "sneer";
	    moods[new Vector2(0, 1)] = "smile";
	    moods[new Vector2(0, 0)] = "neutral";
	    moods[new Vector2(0, -1)] = "frown";
	    moods[new Vector2(1, 1)] = "elation";
	    moods[new Vector2(1, 0)] = "pleasant";
	    moods[new Vector2(1, -1)] = "crying";
		
		queuedActions = new UnityScript.Lang.Array();
	}
	
	public void Update()
	{
		// For example, 2.5 seconds at 24 frames per second gives frame 60.
		frameNumber = (int) (Time.time * frameRate);
		Animate(frameNumber);
	}
	
	public void AdjustEmotion(float change)
	{
		moodEmotion = Mathf.Clamp(moodEmotion + change, -1, 1);
	}
	
	public void AdjustKarma(float change)
	{
		// If it's positive then add to the positives
		if (change > 0)
			moodKarmaPositive += change;
		else
			moodKarmaNegative += change;
		
		// Sum the totals
		moodKarma = Mathf.Clamp(moodKarmaPositive+moodKarmaNegative, -1, 1);
	}
	
	public void QueueActions(string attack, string decay, string sustain, string release)
	{
		// Null or empty phases are skipped, and the rest keep their order.
		if (attack != "" && attack != null)
			queuedActions.Push(attack);
		if (decay != "" && decay != null)
			queuedActions.Push(decay);
		if (sustain != "" && sustain != null)
			queuedActions.Push(sustain);
		if (release != "" && release != null)
			queuedActions.Push(release);
	}
	
	public void Animate(int frame)
	{
		// Read from XML - character 0 only atm
		int selectedAction = XMLLoad.GetTier3ID("xml", 0,"char",0,"action",action);
		
		// If it doesn't exist ignore
		if (selectedAction == -1)
			return;
		
		// Load up the cycle cells
		string[] cycleCels = (XMLLoad.GetTier4Value("xml",0,"char",0,"action",selectedAction,"cycleCels",0) as string).Split(',');
		
		// Load up the durations
		string duration = XMLLoad.GetTier4Value("xml",0,"char",0,"action",selectedAction,"duration",0) as string;
		string[] intDurations = duration.Split(',');
		
		// Cumulative end frames. For example, durations "2,3,4" give 2, 5 and 9, with 9 total
		// frames.
		int[] frameSum = new int[intDurations.Length];
		int totalFrames = 0;
		
		for (int i = 0; i < frameSum.Length; i++)
		{
			totalFrames += int.Parse(intDurations[i]);
			if (i == 0)
				frameSum[i] = int.Parse(intDurations[i]);
			else
				frameSum[i] = frameSum[i-1] + int.Parse(intDurations[i]);
		}
		
		// Actual frame to display is the frame number (depending on action) + frame offset
		if (actionChanged)
		{
			// Offsets the global frame so a new action starts at its first cel.
			frameOffset = -frame;
			actionChanged = false;
			largestFramePlayed = 0;
		}
		
		// Modulus caps the frame number where it needs to be
		frame = (frame + frameOffset) % totalFrames;
		
		// This means it's reached the start, so we should shift it off the list
		if (frame < frameSum[0] && largestFramePlayed > 0 && queuedActions.length > 1)
		{
			// Shift off an element of the queued action and set the action to it
			// Write a flag that the action has changed
			action = queuedActions.Shift() as string;
			actionChanged = true;
		}
		else
		{
			// Loop through elements to find the first bucket that the frame falls in to
			for (int i = 0; i < frameSum.Length; i++)
			{
				// The frame is always below the last sum, so a cel is always found.
				if (frame < frameSum[i])
				{
					frameID = XMLLoad.GetTier3ID("xml", 0, "char", 0, "cel", cycleCels[i]);
					largestFramePlayed = i;
					break;
				}
			}
			
			if (frameID != oldFrameID)
				oldFrameID = frameID;
		}
	}
}

/*
 * Parses an XML text asset from Unity Resources into a Hashtable tree, then reads, writes, counts
 * and searches nodes in it at fixed depths. A path is given as pairs of a tag and an index. Each
 * tag picks an XMLNodeList from the current Hashtable or XMLNode, and each index picks one XMLNode
 * from that list, down to the tier the method is named for. Overloads that take no Hashtable
 * forward to the explicit ones, passing the static xmlHashtable, so LoadXMLHashtable must run
 * before them; hashtableIsLoaded reports whether it has. Content lives under the "_text" key and
 * names under "@name", and the setters change the tree in place, so later reads on the same
 * Hashtable see the new values.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class XMLLoad {
	[System.NonSerialized]
	private static Hashtable xmlHashtable;

	public static bool hashtableIsLoaded () {
		// Checks only for a non-null reference, so a table that parsed to no entries still counts
		// as loaded.
		return xmlHashtable != null;
	}

	// Tested on hashtable with xml with only one tag of each kind, may not work on those with more tags of the same type
	public static Hashtable ReadXMLIntoHashTable (string filePath) {
		XMLParser xmlParser = new XMLParser ();
		// Resources.Load takes a path relative to a Resources folder without its extension, and
		// for a TextAsset ToString gives the file text, which the parser turns into the root
		// Hashtable. If nothing is found at the path, Load returns null and ToString throws
		// NullReferenceException before any parsing happens.
		Hashtable hashtable = xmlParser.Parse (Resources.Load (filePath).ToString ());
		return hashtable;
	}

	//sets the xmlHashtable
	public static void LoadXMLHashtable (string filePath) {
		// Parses the file again on every call, so loading a second file drops the first tree along
		// with any values written to it by the Set methods.
		xmlHashtable = ReadXMLIntoHashTable (filePath);
	}

	//Gets the @name of the tag 3 node
	public static string GetTier3Name(string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID) {
		// Forwards the static table. In the overload below, the parameter of the same name hides
		// the static field, so that overload reads only the table it is passed.
		return GetTier3Name (xmlHashtable, tier1Tag, tier1ID, tier2Tag, tier2ID, tier3Tag, tier3ID);
	}
	public static string GetTier3Name(Hashtable xmlHashtable, string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID) {
		string str = null;
		// Each step casts with as, so a missing tag key gives null rather than an exception, and
		// the next indexer then throws NullReferenceException; no step here is guarded. For
		// example, tags "a",0,"b",1,"c",2 take the first a node, its second b child, then that b's
		// third c child.
		XMLNodeList tier1 = (xmlHashtable [tier1Tag] as XMLNodeList);
		XMLNode tier1List = (tier1 [tier1ID] as XMLNode);
		XMLNodeList tier2 = (tier1List [tier2Tag] as XMLNodeList);
		XMLNode tier2List = (tier2 [tier2ID] as XMLNode);
		XMLNodeList tier3 = (tier2List [tier3Tag] as XMLNodeList);
		XMLNode tier3List = (tier3 [tier3ID] as XMLNode);
		// A "@name" value that is not a string becomes null through the as cast instead of
		// throwing.
		str = (tier3List ["@name"] as string);
		return str;
	}


	//Gets the @name of the tag 4 node
	public static string GetTier4Name(string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag, int tier4ID) {
		// Forwards the static table to the explicit overload, which walks one tier deeper than
		// GetTier3Name and has the same unguarded steps.
		return GetTier4Name (xmlHashtable, tier1Tag, tier1ID, tier2Tag, tier2ID, tier3Tag, tier3ID, tier4Tag, tier4ID);
	}
	public static string GetTier4Name(Hashtable xmlHashtable, string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag, int tier4ID) {
		string str = null;
		XMLNodeList tier1 = (xmlHashtable [tier1Tag] as XMLNodeList);
		XMLNode tier1List = (tier1 [tier1ID] as XMLNode);
		XMLNodeList tier2 = (tier1List [tier2Tag] as XMLNodeList);
		XMLNode tier2List = (tier2 [tier2ID] as XMLNode);
		XMLNodeList tier3 = (tier2List [tier3Tag] as XMLNodeList);
		XMLNode tier3List = (tier3 [tier3ID] as XMLNode);
		XMLNodeList tier4 = (tier3List [tier4Tag] as XMLNodeList);
		XMLNode tier4List = (tier4 [tier4ID] as XMLNode);
		str = (tier4List ["@name"] as string);
		return str;
	}

	//Gets the @name of the tag 5 node
	public static string GetTier5Name(Hashtable xmlHashtable, string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag, int tier4ID, string tier5Tag, int tier5ID) {
		// This getter has only the explicit-table form, unlike the tier 3 and tier 4 name getters,
		// so callers must pass the Hashtable themselves.
		string str = null;
		XMLNodeList tier1 = (xmlHashtable [tier1Tag] as XMLNodeList);
		XMLNode tier1List = (tier1 [tier1ID] as XMLNode);
		XMLNodeList tier2 = (tier1List [tier2Tag] as XMLNodeList);
		XMLNode tier2List = (tier2 [tier2ID] as XMLNode);
		XMLNodeList tier3 = (tier2List [tier3Tag] as XMLNodeList);
		XMLNode tier3List = (tier3 [tier3ID] as XMLNode);
		XMLNodeList tier4 = (tier3List [tier4Tag] as XMLNodeList);
		XMLNode tier4List = (tier4 [tier4ID] as XMLNode);
		XMLNodeList tier5 = (tier4List [tier5Tag] as XMLNodeList);
		XMLNode tier5List = (tier5 [tier5ID] as XMLNode);
		str = (tier5List ["@name"] as string);
		return str;
	}

	//Gets the ID of the tag 3 node with a certain @name, -1 if none matches
	public static int GetTier3ID(string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, object tier3Value) {
		return GetTier3ID(xmlHashtable, tier1Tag, tier1ID, tier2Tag, tier2ID, tier3Tag, tier3Value);
	}
	public static int GetTier3ID(Hashtable xmlHashtable, string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, object tier3Value) {
		string str = null;
		// The count walks the same path without a try, so a broken tier 1 or tier 2 step throws
		// from here before the loop starts. The try below covers only failures at a single index.
		int count = GetTier3IDCount(xmlHashtable, tier1Tag, tier1ID, tier2Tag, tier2ID, tier3Tag);
		
		// Rebuilds the whole path on every pass, so searching n siblings does n full walks. The
		// first match returns, so with duplicate names the lowest index wins.
		for (int i = 0; i < count; i++) {
			try {
				XMLNodeList tier1 = (xmlHashtable [tier1Tag] as XMLNodeList);
				XMLNode tier1List = (tier1 [tier1ID] as XMLNode);
				XMLNodeList tier2 = (tier1List [tier2Tag] as XMLNodeList);
				XMLNode tier2List = (tier2 [tier2ID] as XMLNode);
				XMLNodeList tier3 = (tier2List [tier3Tag] as XMLNodeList);
				XMLNode tier3List = (tier3 [i] as XMLNode);
				str = (tier3List ["@name"] as string);
				// object.Equals is true when both sides are null, so a null search value returns
				// the first child whose name is missing or not a string. A value that is not a
				// string, such as an int, never matches. Example: children named "x", "y", "y"
				// searched for "y" return 1.
				if (object.Equals (str, tier3Value)) {
					return i;
				}
			} catch (System.Exception ex) {
				continue;
			}
		}
		// -1 means no child matched, and it is also the result when count is 0.
		return -1;
	}

	//Gets the ID of the tag 4 node with a certain @name, -1 if none matches
	public static int GetTier4ID(string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag, object tier4Value) {
		return GetTier4ID (xmlHashtable, tier1Tag, tier1ID, tier2Tag, tier2ID, tier3Tag, tier3ID, tier4Tag, tier4Value);
	}
	public static int GetTier4ID(Hashtable xmlHashtable, string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag, object tier4Value) {
		string str = null;
		// Same search as GetTier3ID one tier deeper. The count call is unguarded, so a broken path
		// throws here instead of returning -1.
		int count = GetTier4IDCount(xmlHashtable, tier1Tag, tier1ID, tier2Tag, tier2ID, tier3Tag, tier3ID, tier4Tag);
		
		for (int i = 0; i < count; i++) {
			try {
				XMLNodeList tier1 = (xmlHashtable [tier1Tag] as XMLNodeList);
				XMLNode tier1List = (tier1 [tier1ID] as XMLNode);
				XMLNodeList tier2 = (tier1List [tier2Tag] as XMLNodeList);
				XMLNode tier2List = (tier2 [tier2ID] as XMLNode);
				XMLNodeList tier3 = (tier2List [tier3Tag] as XMLNodeList);
				XMLNode tier3List = (tier3 [tier3ID] as XMLNode);
				XMLNodeList tier4 = (tier3List [tier4Tag] as XMLNodeList);
				// Only the last index varies with i; every outer step uses the fixed IDs passed
				// in.
				XMLNode tier4List = (tier4 [i] as XMLNode);
				str = (tier4List ["@name"] as string);
				if (object.Equals (str, tier4Value)) {
					return i;
				}
			} catch (System.Exception ex) {
				continue;
			}
		}
		return -1;
	}

	//Gets the ID of the tag 5 node with a certain @name, -1 if none matches
	public static int GetTier5ID(string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag, int tier4ID, string tier5Tag, object tier5Value) {
		return GetTier5ID (xmlHashtable, tier1Tag, tier1ID, tier2Tag, tier2ID, tier3Tag, tier3ID, tier4Tag, tier4ID, tier5Tag, tier5Value);
	}
	public static int GetTier5ID(Hashtable xmlHashtable, string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag, int tier4ID, string tier5Tag, object tier5Value) {
		string str = null;
		// GetTier5IDCount returns 0 at any null step instead of throwing, so unlike the tier 3 and
		// tier 4 searches, a missing path ends here with -1.
		int count = GetTier5IDCount(xmlHashtable, tier1Tag, tier1ID, tier2Tag, tier2ID, tier3Tag, tier3ID, tier4Tag, tier4ID, tier5Tag);
		
		for (int i = 0; i < count; i++) {
			try {
				XMLNodeList tier1 = (xmlHashtable [tier1Tag] as XMLNodeList);
				XMLNode tier1List = (tier1 [tier1ID] as XMLNode);
				XMLNodeList tier2 = (tier1List [tier2Tag] as XMLNodeList);
				XMLNode tier2List = (tier2 [tier2ID] as XMLNode);
				XMLNodeList tier3 = (tier2List [tier3Tag] as XMLNodeList);
				XMLNode tier3List = (tier3 [tier3ID] as XMLNode);
				XMLNodeList tier4 = (tier3List [tier4Tag] as XMLNodeList);
				XMLNode tier4List = (tier4 [tier4ID] as XMLNode);
				XMLNodeList tier5 = (tier4List [tier5Tag] as XMLNodeList);
				XMLNode tier5List = (tier5 [i] as XMLNode);
				str = (tier5List ["@name"] as string);
				if (object.Equals (str, tier5Value)) {
					return i;
				}
			} catch (System.Exception ex) {
				continue;
			}
		}
		return -1;
	}

	//Counts the number of _parent with below arguments
	public static int GetTier1TagCount(Hashtable xmlHashtable) {
		// Counts every key in the root table, not the nodes listed under any one tag;
		// GetTier1IDCount gives that.
		return xmlHashtable.Count;
	}

	//Counts the number of _parent with below arguments
	public static int GetTier2TagCount(Hashtable xmlHashtable, string tier1Tag, int tier1ID) {
		XMLNodeList tier1 = (xmlHashtable [tier1Tag] as XMLNodeList);
		XMLNode tier1List = (tier1 [tier1ID] as XMLNode);
		// Returns the Count of the selected node itself rather than the length of one child tag's
		// list. The TagCount methods are numbered one tier above the node they measure, so this
		// tier 2 method stops at a tier 1 node.
		return tier1List.Count;
	}

	//Counts the number of _parent with below arguments
	public static int GetTier3TagCount(Hashtable xmlHashtable, string tier1Tag, int tier1ID, string tier2Tag, int tier2ID) {
		XMLNodeList tier1 = (xmlHashtable [tier1Tag] as XMLNodeList);
		XMLNode tier1List = (tier1 [tier1ID] as XMLNode);
		XMLNodeList tier2 = (tier1List [tier2Tag] as XMLNodeList);
		XMLNode tier2List = (tier2 [tier2ID] as XMLNode);
		// Same pattern: stops at the tier 2 node and returns that node's own Count.
		return tier2List.Count;
	}

	//Counts the number of _parent with below arguments
	public static int GetTier4TagCount(Hashtable xmlHashtable, string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID) {
		XMLNodeList tier1 = (xmlHashtable [tier1Tag] as XMLNodeList);
		XMLNode tier1List = (tier1 [tier1ID] as XMLNode);
		XMLNodeList tier2 = (tier1List [tier2Tag] as XMLNodeList);
		XMLNode tier2List = (tier2 [tier2ID] as XMLNode);
		XMLNodeList tier3 = (tier2List [tier3Tag] as XMLNodeList);
		XMLNode tier3List = (tier3 [tier3ID] as XMLNode);
		// Stops at the tier 3 node and returns its own Count, with every step unguarded.
		return tier3List.Count;
	}

	//Counts the number of _parent with below arguments
	public static int GetTier5TagCount(Hashtable xmlHashtable, string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag, int tier4ID) {
		XMLNodeList tier1 = (xmlHashtable [tier1Tag] as XMLNodeList);
		XMLNode tier1List = (tier1 [tier1ID] as XMLNode);
		XMLNodeList tier2 = (tier1List [tier2Tag] as XMLNodeList);
		XMLNode tier2List = (tier2 [tier2ID] as XMLNode);
		XMLNodeList tier3 = (tier2List [tier3Tag] as XMLNodeList);
		XMLNode tier3List = (tier3 [tier3ID] as XMLNode);
		XMLNodeList tier4 = (tier3List [tier4Tag] as XMLNodeList);
		XMLNode tier4List = (tier4 [tier4ID] as XMLNode);
		// Stops at the tier 4 node and returns its own Count.
		return tier4List.Count;
	}

	//Counts the number of _parent with below arguments
	public static int GetTier6TagCount(Hashtable xmlHashtable, string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag, int tier4ID, string tier5Tag, int tier5ID) {
		XMLNodeList tier1 = (xmlHashtable [tier1Tag] as XMLNodeList);
		XMLNode tier1List = (tier1 [tier1ID] as XMLNode);
		XMLNodeList tier2 = (tier1List [tier2Tag] as XMLNodeList);
		XMLNode tier2List = (tier2 [tier2ID] as XMLNode);
		XMLNodeList tier3 = (tier2List [tier3Tag] as XMLNodeList);
		XMLNode tier3List = (tier3 [tier3ID] as XMLNode);
		XMLNodeList tier4 = (tier3List [tier4Tag] as XMLNodeList);
		XMLNode tier4List = (tier4 [tier4ID] as XMLNode);
		XMLNodeList tier5 = (tier4List [tier5Tag] as XMLNodeList);
		XMLNode tier5List = (tier5 [tier5ID] as XMLNode);
		// Despite the tier 6 name, this stops at the tier 5 node and returns that node's Count.
		return tier5List.Count;
	}

	//Counts the number of _text with below arguments
	public static int GetTier1IDCount(Hashtable xmlHashtable, string tier1Tag) {
		// Length of the list under one root tag, so valid tier1ID values run from 0 to Count-1. An
		// unknown tag makes the cast null, and .Count then throws NullReferenceException.
		return (xmlHashtable [tier1Tag] as XMLNodeList).Count;
	}

	//Counts the number of _text with below arguments
	public static int GetTier2IDCount(Hashtable xmlHashtable, string tier1Tag, int tier1ID, string tier2Tag) {
		XMLNodeList tier1 = (xmlHashtable [tier1Tag] as XMLNodeList);
		XMLNode tier1List = (tier1 [tier1ID] as XMLNode);
		XMLNodeList tier2 = (tier1List [tier2Tag] as XMLNodeList);
		// Gives the bound for tier2ID under the chosen tier 1 node.
		return tier2.Count;
	}

	//Counts the number of _text with below arguments
	public static int GetTier3IDCount(string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag) {
		return GetTier3IDCount(xmlHashtable, tier1Tag, tier1ID, tier2Tag, tier2ID, tier3Tag);
	}
	public static int GetTier3IDCount(Hashtable xmlHashtable, string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag) {
		XMLNodeList tier1 = (xmlHashtable [tier1Tag] as XMLNodeList);
		XMLNode tier1List = (tier1 [tier1ID] as XMLNode);
		XMLNodeList tier2 = (tier1List [tier2Tag] as XMLNodeList);
		XMLNode tier2List = (tier2 [tier2ID] as XMLNode);
		XMLNodeList tier3 = (tier2List [tier3Tag] as XMLNodeList);
		// This is the loop bound for GetTier3ID, so the indices that search tries run from 0 to
		// this value minus 1.
		return tier3.Count;
	}

	//Counts the number of _text with below arguments
	public static int GetTier4IDCount(string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag) {
		return GetTier4IDCount(xmlHashtable, tier1Tag, tier1ID, tier2Tag, tier2ID, tier3Tag, tier3ID, tier4Tag);
	}
	public static int GetTier4IDCount(Hashtable xmlHashtable, string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag) {
		XMLNodeList tier1 = (xmlHashtable [tier1Tag] as XMLNodeList);
		XMLNode tier1List = (tier1 [tier1ID] as XMLNode);
		XMLNodeList tier2 = (tier1List [tier2Tag] as XMLNodeList);
		XMLNode tier2List = (tier2 [tier2ID] as XMLNode);
		XMLNodeList tier3 = (tier2List [tier3Tag] as XMLNodeList);
		XMLNode tier3List = (tier3 [tier3ID] as XMLNode);
		XMLNodeList tier4 = (tier3List [tier4Tag] as XMLNodeList);
		// Loop bound for GetTier4ID. Unlike GetTier5IDCount it has no null checks, so a bad path
		// throws.
		return tier4.Count;
	}

	//Counts the number of _text with below arguments, 0 if the path does not exist
	public static int GetTier5IDCount(string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag, int tier4ID, string tier5Tag) {
		return GetTier5IDCount(xmlHashtable, tier1Tag, tier1ID, tier2Tag, tier2ID, tier3Tag, tier3ID, tier4Tag, tier4ID, tier5Tag);
	}
	public static int GetTier5IDCount(Hashtable xmlHashtable, string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag, int tier4ID, string tier5Tag) {
		// Every step is null-checked and returns 0, so callers can probe for a branch that may be
		// missing. A broken path and an existing but empty list both give 0, so the two cannot be
		// told apart.
		XMLNodeList tier1 = (xmlHashtable [tier1Tag] as XMLNodeList);
		if (tier1 == null) {
			return 0;
		}
		XMLNode tier1List = (tier1 [tier1ID] as XMLNode);
		if (tier1List == null) {
			return 0;
		}
		XMLNodeList tier2 = (tier1List [tier2Tag] as XMLNodeList);
		if (tier2 == null) {
			return 0;
		}
		XMLNode tier2List = (tier2 [tier2ID] as XMLNode);
		if (tier2List == null) {
			return 0;
		}
		XMLNodeList tier3 = (tier2List [tier3Tag] as XMLNodeList);
		if (tier3 == null) {
			return 0;
		}
		XMLNode tier3List = (tier3 [tier3ID] as XMLNode);
		if (tier3List == null) {
			return 0;
		}
		XMLNodeList tier4 = (tier3List [tier4Tag] as XMLNodeList);
		if (tier4 == null) {
			return 0;
		}
		XMLNode tier4List = (tier4 [tier4ID] as XMLNode);
		if (tier4List == null) {
			return 0;
		}
		XMLNodeList tier5 = (tier4List [tier5Tag] as XMLNodeList);
		if (tier5 == null) {
			return 0;
		}
		return tier5.Count;
	}

	//Counts the number of _text with below arguments
	public static int GetTier6IDCount(Hashtable xmlHashtable, string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag, int tier4ID, string tier5Tag, int tier5ID, string tier6Tag) {
		XMLNodeList tier1 = (xmlHashtable [tier1Tag] as XMLNodeList);
		XMLNode tier1List = (tier1 [tier1ID] as XMLNode);
		XMLNodeList tier2 = (tier1List [tier2Tag] as XMLNodeList);
		XMLNode tier2List = (tier2 [tier2ID] as XMLNode);
		XMLNodeList tier3 = (tier2List [tier3Tag] as XMLNodeList);
		XMLNode tier3List = (tier3 [tier3ID] as XMLNode);
		XMLNodeList tier4 = (tier3List [tier4Tag] as XMLNodeList);
		XMLNode tier4List = (tier4 [tier4ID] as XMLNode);
		XMLNodeList tier5 = (tier4List [tier5Tag] as XMLNodeList);
		XMLNode tier5List = (tier5 [tier5ID] as XMLNode);
		XMLNodeList tier6 = (tier5List [tier6Tag] as XMLNodeList);
		// Unguarded, like every ID count except tier 5.
		return tier6.Count;
	}

	//Gets the value of a tier 1 _text
	public static object GetTier1Value(Hashtable xmlHashtable, string tier1Tag, int tier1ID) {
		object str = null;
		XMLNodeList tier1 = (xmlHashtable [tier1Tag] as XMLNodeList);
		XMLNode tier1List = (tier1 [tier1ID] as XMLNode);
		// The "_text" entry is returned uncast as object, so the caller picks the type to convert
		// it to.
		str = tier1List ["_text"];
		return str;
	}

	//Gets the value of a tier 2 _text
	public static object GetTier2Value(Hashtable xmlHashtable, string tier1Tag, int tier1ID, string tier2Tag, int tier2ID) {
		object str = null;
		XMLNodeList tier1 = (xmlHashtable [tier1Tag] as XMLNodeList);
		XMLNode tier1List = (tier1 [tier1ID] as XMLNode);
		XMLNodeList tier2 = (tier1List [tier2Tag] as XMLNodeList);
		XMLNode tier2List = (tier2 [tier2ID] as XMLNode);
		str = tier2List ["_text"];
		return str;
	}



	//Gets the value of a tier 3 _text
	public static object GetTier3Value(string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID) {
		// Forwards the static table to the explicit overload below.
		return GetTier3Value (xmlHashtable, tier1Tag, tier1ID, tier2Tag, tier2ID, tier3Tag, tier3ID);
	}
	public static object GetTier3Value(Hashtable xmlHashtable, string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID) {
		object str = null;
		XMLNodeList tier1 = (xmlHashtable [tier1Tag] as XMLNodeList);
		XMLNode tier1List = (tier1 [tier1ID] as XMLNode);
		XMLNodeList tier2 = (tier1List [tier2Tag] as XMLNodeList);
		XMLNode tier2List = (tier2 [tier2ID] as XMLNode);
		XMLNodeList tier3 = (tier2List [tier3Tag] as XMLNodeList);
		XMLNode tier3List = (tier3 [tier3ID] as XMLNode);
		str = tier3List ["_text"];
		return str;
	}

	//Gets the value of a tier 4 _text
	public static object GetTier4Value(string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag, int tier4ID) {
		// Forwards the static table to the explicit tier 4 overload.
		return GetTier4Value (xmlHashtable, tier1Tag, tier1ID, tier2Tag, tier2ID, tier3Tag, tier3ID, tier4Tag, tier4ID);
	}
	public static object GetTier4Value(Hashtable xmlHashtable, string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag, int tier4ID) {
		object str = null;
		XMLNodeList tier1 = (xmlHashtable [tier1Tag] as XMLNodeList);
		XMLNode tier1List = (tier1 [tier1ID] as XMLNode);
		XMLNodeList tier2 = (tier1List [tier2Tag] as XMLNodeList);
		XMLNode tier2List = (tier2 [tier2ID] as XMLNode);
		XMLNodeList tier3 = (tier2List [tier3Tag] as XMLNodeList);
		XMLNode tier3List = (tier3 [tier3ID] as XMLNode);
		XMLNodeList tier4 = (tier3List [tier4Tag] as XMLNodeList);
		XMLNode tier4List = (tier4 [tier4ID] as XMLNode);
		str = tier4List ["_text"];
		return str;
	}

	//Gets the value of a tier 5 _text
	public static object GetTier5Value(string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag, int tier4ID, string tier5Tag, int tier5ID) {
		// Forwards the static table to the explicit tier 5 overload.
		return GetTier5Value(xmlHashtable, tier1Tag, tier1ID, tier2Tag, tier2ID, tier3Tag, tier3ID, tier4Tag, tier4ID, tier5Tag, tier5ID);
	}
	public static object GetTier5Value(Hashtable xmlHashtable, string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag, int tier4ID, string tier5Tag, int tier5ID) {
		object str = null;
		XMLNodeList tier1 = (xmlHashtable [tier1Tag] as XMLNodeList);
		XMLNode tier1List = (tier1 [tier1ID] as XMLNode);
		XMLNodeList tier2 = (tier1List [tier2Tag] as XMLNodeList);
		XMLNode tier2List = (tier2 [tier2ID] as XMLNode);
		XMLNodeList tier3 = (tier2List [tier3Tag] as XMLNodeList);
		XMLNode tier3List = (tier3 [tier3ID] as XMLNode);
		XMLNodeList tier4 = (tier3List [tier4Tag] as XMLNodeList);
		XMLNode tier4List = (tier4 [tier4ID] as XMLNode);
		XMLNodeList tier5 = (tier4List [tier5Tag] as XMLNodeList);
		XMLNode tier5List = (tier5 [tier5ID] as XMLNode);
		str = tier5List ["_text"];
		return str;
	}

	//Gets the value of a tier 6 _text
	public static object GetTier6Value(string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag, int tier4ID, string tier5Tag, int tier5ID, string tier6Tag, int tier6ID) {
		return GetTier6Value(xmlHashtable, tier1Tag, tier1ID, tier2Tag, tier2ID, tier3Tag, tier3ID, tier4Tag, tier4ID, tier5Tag, tier5ID, tier6Tag, tier6ID);
	}
	public static object GetTier6Value(Hashtable xmlHashtable, string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag, int tier4ID, string tier5Tag, int tier5ID, string tier6Tag, int tier6ID) {
		// The whole twelve-step walk sits in a try, so a null at any step is caught here instead
		// of reaching the caller.
		try{
			object str = null;
			XMLNodeList tier1 = (xmlHashtable [tier1Tag] as XMLNodeList);
			XMLNode tier1List = (tier1 [tier1ID] as XMLNode);
			XMLNodeList tier2 = (tier1List [tier2Tag] as XMLNodeList);
			XMLNode tier2List = (tier2 [tier2ID] as XMLNode);
			XMLNodeList tier3 = (tier2List [tier3Tag] as XMLNodeList);
			XMLNode tier3List = (tier3 [tier3ID] as XMLNode);
			XMLNodeList tier4 = (tier3List [tier4Tag] as XMLNodeList);
			XMLNode tier4List = (tier4 [tier4ID] as XMLNode);
			XMLNodeList tier5 = (tier4List [tier5Tag] as XMLNodeList);
			XMLNode tier5List = (tier5 [tier5ID] as XMLNode);
			XMLNodeList tier6 = (tier5List [tier6Tag] as XMLNodeList);
			XMLNode tier6List = (tier6 [tier6ID] as XMLNode);
			str = tier6List ["_text"];
			return str;
		} catch (System.Exception ex) {
			// Compares the exact type, so only a plain NullReferenceException is logged and turned
			// into null. Any other exception, including a subclass of it or an index error, takes
			// the rethrow branch.
			if (ex.GetType () == typeof(System.NullReferenceException)) {
				// Logs the twelve path arguments in order, one Debug.Log call each, which shows
				// the path that failed.
				Debug.Log (tier1Tag);
				Debug.Log (tier1ID);
				Debug.Log (tier2Tag);
				Debug.Log (tier2ID);
				Debug.Log (tier3Tag);
				Debug.Log (tier3ID);
				Debug.Log (tier4Tag);
				Debug.Log (tier4ID);
				Debug.Log (tier5Tag);
				Debug.Log (tier5ID);
				Debug.Log (tier6Tag);
				Debug.Log (tier6ID);
				// To callers, this null looks the same as a node whose "_text" is itself null.
				return null;
			} else {
				throw ex;
			}
		}
	}
	//Sets the value of a tier 1 _text
	public static void SetTier1Value(Hashtable xmlHashtable, string tier1Tag, int tier1ID, object valueString) {
		XMLNodeList tier1 = (xmlHashtable [tier1Tag] as XMLNodeList);
		XMLNode tier1List = (tier1 [tier1ID] as XMLNode);
		// Writes into the node inside the shared tree, so every later read on this Hashtable sees
		// the new value; nothing here writes it back to the asset file.
		tier1List ["_text"] = valueString;
	}

	//Sets the value of a tier 2 _text
	public static void SetTier2Value(Hashtable xmlHashtable, string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, object valueString) {
		XMLNodeList tier1 = (xmlHashtable [tier1Tag] as XMLNodeList);
		XMLNode tier1List = (tier1 [tier1ID] as XMLNode);
		XMLNodeList tier2 = (tier1List [tier2Tag] as XMLNodeList);
		XMLNode tier2List = (tier2 [tier2ID] as XMLNode);
		// Same in-place write one tier deeper. If any step on the path is missing, it throws
		// NullReferenceException before anything is written.
		tier2List ["_text"] = valueString;
	}

	//Sets the value of a tier 3 _text
	public static void SetTier3Value(Hashtable xmlHashtable, string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, object valueString) {
		XMLNodeList tier1 = (xmlHashtable [tier1Tag] as XMLNodeList);
		XMLNode tier1List = (tier1 [tier1ID] as XMLNode);
		XMLNodeList tier2 = (tier1List [tier2Tag] as XMLNodeList);
		XMLNode tier2List = (tier2 [tier2ID] as XMLNode);
		XMLNodeList tier3 = (tier2List [tier3Tag] as XMLNodeList);
		XMLNode tier3List = (tier3 [tier3ID] as XMLNode);
		// The node is located exactly as GetTier3Value locates it, so the same path arguments read
		// back the value written here.
		tier3List ["_text"] = valueString;
	}

	//Sets the value of a tier 4 _text
	public static void SetTier4Value(Hashtable xmlHashtable, string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag, int tier4ID, object valueString) {
		XMLNodeList tier1 = (xmlHashtable [tier1Tag] as XMLNodeList);
		XMLNode tier1List = (tier1 [tier1ID] as XMLNode);
		XMLNodeList tier2 = (tier1List [tier2Tag] as XMLNodeList);
		XMLNode tier2List = (tier2 [tier2ID] as XMLNode);
		XMLNodeList tier3 = (tier2List [tier3Tag] as XMLNodeList);
		XMLNode tier3List = (tier3 [tier3ID] as XMLNode);
		XMLNodeList tier4 = (tier3List [tier4Tag] as XMLNodeList);
		XMLNode tier4List = (tier4 [tier4ID] as XMLNode);
		// Pairs with GetTier4Value: the same path arguments read back what is written here.
		tier4List ["_text"] = valueString;
	}

	//Sets the value of a tier 5 _text
	public static void SetTier5Value(Hashtable xmlHashtable, string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag, int tier4ID, string tier5Tag, int tier5ID, object valueString) {
		XMLNodeList tier1 = (xmlHashtable [tier1Tag] as XMLNodeList);
		XMLNode tier1List = (tier1 [tier1ID] as XMLNode);
		XMLNodeList tier2 = (tier1List [tier2Tag] as XMLNodeList);
		XMLNode tier2List = (tier2 [tier2ID] as XMLNode);
		XMLNodeList tier3 = (tier2List [tier3Tag] as XMLNodeList);
		XMLNode tier3List = (tier3 [tier3ID] as XMLNode);
		XMLNodeList tier4 = (tier3List [tier4Tag] as XMLNodeList);
		XMLNode tier4List = (tier4 [tier4ID] as XMLNode);
		XMLNodeList tier5 = (tier4List [tier5Tag] as XMLNodeList);
		XMLNode tier5List = (tier5 [tier5ID] as XMLNode);
		// Pairs with GetTier5Value over the same path arguments.
		tier5List ["_text"] = valueString;
	}

	//Sets the value of a tier 6 _text
	public static void SetTier6Value(Hashtable xmlHashtable, string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag, int tier4ID, string tier5Tag, int tier5ID, string tier6Tag, int tier6ID, object valueString) {
		XMLNodeList tier1 = (xmlHashtable [tier1Tag] as XMLNodeList);
		XMLNode tier1List = (tier1 [tier1ID] as XMLNode);
		XMLNodeList tier2 = (tier1List [tier2Tag] as XMLNodeList);
		XMLNode tier2List = (tier2 [tier2ID] as XMLNode);
		XMLNodeList tier3 = (tier2List [tier3Tag] as XMLNodeList);
		XMLNode tier3List = (tier3 [tier3ID] as XMLNode);
		XMLNodeList tier4 = (tier3List [tier4Tag] as XMLNodeList);
		XMLNode tier4List = (tier4 [tier4ID] as XMLNode);
		XMLNodeList tier5 = (tier4List [tier5Tag] as XMLNodeList);
		XMLNode tier5List = (tier5 [tier5ID] as XMLNode);
		XMLNodeList tier6 = (tier5List [tier6Tag] as XMLNodeList);
		XMLNode tier6List = (tier6 [tier6ID] as XMLNode);
		// Unlike GetTier6Value, this tier 6 write has no try, so a broken path throws to the
		// caller.
		tier6List ["_text"] = valueString;
	}

	//Sets the value of a tier 4 name
	public static void SetTier4Name(Hashtable xmlHashtable, string tier1Tag, int tier1ID, string tier2Tag, int tier2ID, string tier3Tag, int tier3ID, string tier4Tag, int tier4ID, object valueString) {
		XMLNodeList tier1 = (xmlHashtable [tier1Tag] as XMLNodeList);
		XMLNode tier1List = (tier1 [tier1ID] as XMLNode);
		XMLNodeList tier2 = (tier1List [tier2Tag] as XMLNodeList);
		XMLNode tier2List = (tier2 [tier2ID] as XMLNode);
		XMLNodeList tier3 = (tier2List [tier3Tag] as XMLNodeList);
		XMLNode tier3List = (tier3 [tier3ID] as XMLNode);
		XMLNodeList tier4 = (tier3List [tier4Tag] as XMLNodeList);
		XMLNode tier4List = (tier4 [tier4ID] as XMLNode);
		// This is the only setter for "@name". Afterwards, GetTier4ID must search for the new
		// name, and the old one gives -1 unless a sibling still has it. If valueString is not a
		// string, GetTier4Name returns null for this node, because of its as cast.
		tier4List ["@name"] = valueString;
	}

}

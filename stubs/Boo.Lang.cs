// Stand-in for Boo's runtime (Boo.Lang): no registry serves it. Only what the scripts call.
using System;
using System.Collections;

namespace Boo.Lang
{
	// Boo's hash: a plain Hashtable.
	[Serializable]
	public class Hash : Hashtable
	{
	}

	public static class Builtins
	{
		public static void print(object message)
		{
			UnityEngine.Debug.Log(message);
		}
	}
}

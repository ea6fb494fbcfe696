// Stand-in for UnityScript's runtime (UnityScript.Lang): no registry serves it. Only what the scripts call.
using System;
using System.Collections;

namespace UnityScript.Lang
{
	// UnityScript's growable array.
	[Serializable]
	public class Array : CollectionBase
	{
		public Array()
		{
		}

		// An array of n nulls.
		public Array(int length)
		{
			this.length = length;
		}

		public Array(params object[] items)
		{
			foreach (object item in items) List.Add(item);
		}

		public int length
		{
			get { return Count; }
			set
			{
				while (Count > value) List.RemoveAt(Count - 1);
				while (Count < value) List.Add(null);
			}
		}

		public object this[int index]
		{
			get { return List[index]; }
			set { List[index] = value; }
		}

		public int Add(object value)
		{
			return List.Add(value);
		}

		public int Push(object value)
		{
			List.Add(value);
			return Count;
		}

		// UnityScript's arrays hold nulls.
		protected override void OnValidate(object value)
		{
		}

		public object Shift()
		{
			object first = List[0];
			List.RemoveAt(0);
			return first;
		}

		public void Remove(object value)
		{
			List.Remove(value);
		}
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string value)
		{
			return int.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}

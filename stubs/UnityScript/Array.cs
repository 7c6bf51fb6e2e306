// Stand-in for UnityScript.Lang.Array, UnityScript's dynamic array (the UnityScript runtime is not here).
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array : IEnumerable
	{
		readonly List<object> items = new List<object>();

		public Array() { }

		// Returns the new length.
		public int Add(object value)
		{
			items.Add(value);
			return items.Count;
		}

		// Setting a larger length pads with nulls; a smaller one drops the items past it.
		public int length
		{
			get { return items.Count; }
			set
			{
				if (value < items.Count) items.RemoveRange(value, items.Count - value);
				while (items.Count < value) items.Add(null);
			}
		}

		// Removes and returns the last item; null when empty.
		public object Pop()
		{
			if (items.Count == 0) return null;
			object last = items[items.Count - 1];
			items.RemoveAt(items.Count - 1);
			return last;
		}

		public object this[int index]
		{
			get { return items[index]; }
			set { items[index] = value; }
		}

		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
	}
}

// Stand-in for UnityScript.Lang.UnityRuntimeServices, which decompiled UnityScript loops and coroutines call (the UnityScript runtime is not here).
using System;
using System.Collections;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		// Has no items: a coroutine that returns it ends at once.
		public static readonly IEnumerator EmptyEnumerator = new NoItems();

		// An IEnumerable's enumerator (a Transform enumerates its children), an enumerator as it is, null as no items.
		public static IEnumerator GetEnumerator(object obj)
		{
			if (obj == null) return EmptyEnumerator;
			var enumerable = obj as IEnumerable;
			if (enumerable != null) return enumerable.GetEnumerator();
			var enumerator = obj as IEnumerator;
			if (enumerator != null) return enumerator;
			throw new ArgumentException("Cannot iterate over an object of type " + obj.GetType().FullName + ".");
		}

		// UnityScript writes a changed loop variable back into the collection here; the only callers loop over a
		// Transform's children and pass back the child unchanged, and children cannot be replaced, so nothing to do.
		public static void Update(IEnumerator e, object newValue) { }

		class NoItems : IEnumerator
		{
			public object Current { get { throw new InvalidOperationException("The enumerator has no items."); } }
			public bool MoveNext() { return false; }
			public void Reset() { }
		}
	}
}

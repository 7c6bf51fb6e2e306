// Stand-in for Boo.Lang.Hash, the UnityScript compiler runtime's hashtable (the runtime is not here).
using System.Collections;

namespace Boo.Lang
{
	public class Hash : Hashtable
	{
		public Hash() { }
	}
}

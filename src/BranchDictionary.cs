/*
 * Dictionary of Branch values keyed by integer, with no members of its own.
 */
using System.Collections.Generic;

namespace Solvelin.Ace.UI
{
	public class BranchDictionary : Dictionary<int, Branch>
	{
	}

}

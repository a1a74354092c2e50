// Namespaces the chart files import but take no type from (declaring one twice elsewhere is harmless).
namespace AceControls.Properties { }

namespace CoreObjects { }
namespace aief.mef { }
namespace aiefarm.Helper { }
namespace Solvelin.Ace.Commands { }
namespace Solvelin.Ace.Data { }
namespace Solvelin.Ace.Database { }
namespace Solvelin.Ace.Sources.Csv { }

namespace Solvelin.Ace.UI.Alerts { }
namespace Solvelin.Ace.UI.Analysis { }
namespace Solvelin.Ace.UI.Charts { }
namespace Solvelin.Ace.UI.Components { }
namespace Solvelin.Ace.UI.Controls { }
namespace Solvelin.Ace.UI.Dialog { }
namespace Solvelin.Ace.UI.Dialogs { }
namespace Solvelin.Ace.Util.TypeConveter { }
namespace Solvelin.GlobalRes.Core { }
namespace Solvelin.GlobalRes.Staff { }
namespace Solvelin.Ace.Sql
{
	// Chart.4 aliases Aocs to this nested class and uses nothing of it.
	public class AceSqlManager { public static class Statics { } }
}
namespace Solvelin.Ace.SqlDb
{
	/// <summary>The core client seen as the item-information source (Chart.3 casts CoreClient to it).</summary>
	public interface ICoreBase
	{
		Aoc.Core.ItemInfo GetItemInfo(object item, string context = "");
	}
}

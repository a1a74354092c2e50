// Namespaces the chart files import but take no type from (declaring one twice elsewhere is harmless).
// ICoreBase (Chart.DataAndStudies casts the control's core client to it) is the core client's interface under another name.
global using ICoreBase = Aoc.CoreClient.ICoreClient;

namespace AceControls.Properties { }
namespace CoreObjects { }
namespace aief.mef { }
namespace aiefarm.Helper { }
namespace Solvelin.Ace.Commands { }
namespace Solvelin.Ace.Data { }
namespace Solvelin.Ace.Database { }
namespace Solvelin.Ace.Sources.Csv { }
namespace Solvelin.Ace.SqlDb { }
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
	// Chart.SkinAndSettings aliases Aocs to this nested class and uses nothing of it.
	public class AceSqlManager { public static class Statics { } }
}

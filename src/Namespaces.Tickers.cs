// Namespaces that the ticker, fields-graph and trades files import but take no type from.
namespace MzGraphX { }
namespace MzGraphXLib.Drawing { }
namespace AssemblyIndependent { }
namespace AceBase { }
namespace Solvelin.Ace.Core { }
namespace Solvelin.Ace.Labtrader { }
namespace Solvelin.Ace.ControlHelpers { }
namespace Solvelin.Ace.UI.SuperAnalyst { }
namespace Solvelin.Ace.Add { }
namespace Solvelin.W.UI { }
namespace Solvelin.W.Add { }
namespace TryOnTools { }

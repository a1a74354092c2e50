// Namespaces of the Mzi family that first-commit files import and take no type from.
namespace Mzi.AceBase { }
namespace Mzi.ClientBase.Entities { }
namespace Mzi.Controls { }
namespace Mzi.Core { }
namespace Mzi.Environment { }
namespace Mzi.Events { }
namespace Mzi.ExternalData.StockExchangeData.Calculations { }
namespace Mzi.Forms { }

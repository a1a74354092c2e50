// Namespaces the order editors (OrderTypeEditControl, SecurityEditControl) import and take no type from.
namespace Js2.Framework { }
namespace AceControls3 { }

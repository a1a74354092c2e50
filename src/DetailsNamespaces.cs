// Namespaces that only the security-details files (LTRTDetails*, LTRTBook, ...) import and take no type from;
// the TASE variant LTRTDetailsContinuous.Designer.cs imports most of them.
namespace TASE.ClientLib.AFManagers { }
namespace TASE.CommLib.ManagerControls { }
namespace TASE.CommLib.Messages.Serializables { }
namespace TASE.CommLib.Objects { }
namespace AFCommon.MZI { }
namespace AFManagers { }
namespace AFObjects { }
namespace AceCommon { }
namespace AceLib { }
namespace AceObjects.Options { }
namespace AceObjects.Services { }
namespace AceObjects.SliderBar { }
namespace AceControls.Services { }
namespace AceUIControlsManager { }
namespace MzWindows { }
namespace VisualControls { }
namespace Skin.NET { }
namespace Easy.Communications.Messages { }

/*
 * Lists the two directions a base line can be drawn in, Horizontal = 0 and Vertical = 1, each
 * tagged with an embedded image resource and a display name.
 */
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml.Serialization;

using Aoc;
using Aoc.Core;
using Solvelin.Ace;

namespace Solvelin.Ace.UI
{
    public enum BaseLineDisplay
    {
        [AceObjectImageAttribute("Solvelin.Ace.UI.FieldsGraph.Resources.HorizonalBaseLine.png;AceControls")]
        [EnumDisplayName("אופקי")] Horizontal = 0,
        [AceObjectImageAttribute("Solvelin.Ace.UI.FieldsGraph.Resources.VerticalBaseLine.png;AceControls")]
        [EnumDisplayName("אנכי")] Vertical = 1
    }
}

/*
 * Enums for which security data to show and which validity period to use, plus a selection event
 * delegate.
 */
using System;

namespace Solvelin.Ace.UI
{
    public enum SecuritiesDataKind
    {
        /// <summary>
        /// All three data kinds name the same image string, so they share one icon.
        /// </summary>
        [EnumDisplayName("פרטים")]
        [AceObjectImage("Solvelin.Ace.UI.SuperAnalyst.Resources.sana.png;AceControls")]
        Details,
        [AceObjectImage("Solvelin.Ace.UI.SuperAnalyst.Resources.sana.png;AceControls")]
        [EnumDisplayName("שערים")]
        Rates,
        [AceObjectImage("Solvelin.Ace.UI.SuperAnalyst.Resources.sana.png;AceControls")]
        [EnumDisplayName("תשואות")]
        Yields,
    }

    public enum Validity
    {
        [AceObjectImage("")]
        [EnumDisplayName("נוכחי")]
        Current,
        [AceObjectImage("")]
        [EnumDisplayName("נוכחי + היסטורי")]
        CurrentAndHistorical,
        [EnumDisplayName("היסטורי")]
        [AceObjectImage("")]
        Historical
    }

    /// <summary>
    /// Uses plain EventArgs, so handlers get no detail on which security was chosen.
    /// </summary>
    public delegate void SecuritySelectedHandler(object sender, EventArgs e);
}

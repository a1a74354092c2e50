/*
 * Declares shared UI delegates, enums for currency, company search flags, bond kinds, corporate
 * control kinds, direction and tree node state, plus a callback interface that receives a
 * DataTable and an error string from a query.
 */
using System;
using System.Data;
using System.Windows.Forms;

using Janus.Windows.GridEX;

using Aoc;
using Solvelin.Ace;

namespace Solvelin.Ace.UI
{
    public delegate void AccountSelectedHandler(object sender, EventArgs e);
    public delegate void OrderTypeChangedHandler(object sender, EventArgs e);

    public enum Currency
    {
        NIS,
        USD,
        SLD,
        CAD
    }

    /// <summary>
    /// SearchFullName and Default are aliases of SearchName (2), so combining them adds no bits;
    /// All = 65535 sets the low 16 bits, covering CaseSensitive and SearchName.
    /// </summary>
    [Flags]
    public enum CompanySearchOptions
    {
        None = 0,
        CaseSensitive = 1,
        SearchName = 2,
        SearchFullName = SearchName,
        Default = SearchName,
        All = 65535
    }

    public enum BondItemKind
    {
        Galil,
        Glboa,
        Gilon,
        Kfir,
        Shahar,
        Makam,
        Other,
        None
    }

    public enum CorpControlType
    {
        Undefined,
        Assets,
        Background,
        Business,
        CompanyHoldings,
        CompanySelector,
        EntityDetails,
        FinancialReport,
        IPHoldings,
        IPSummary,
        LocationAndOther,
        Message,
        Messages,
        Positions,
        Recommendations,
        Securities,
        SeniorPositions,
        Summary
    }

    /// <summary>
    /// Vertical is 0 here, while BaseLineDisplay.Vertical is 1, so the two enums cannot be cast
    /// into each other.
    /// </summary>
    public enum Direction
    {
        Vertical,
        Horizontal
    }

    public enum NodePosition
    {
        Leaf,
        Close,
        Open
    }

    public interface ILanralinDayQueryClient
    {
        void DataReceived(DataTable dt, string err);
    }
}

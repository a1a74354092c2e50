/*
 * Declares a five-level choice of label content for chart points and two interfaces: a callback
 * for receiving cluster updates from a helper, and a chart data manager contract that exposes an
 * active flag and an item list with add, remove, clear and dispose.
 */
using Aoc.Core;
using Aoc.CoreClient;

namespace Solvelin.Ace.UI
{
    /// <summary>
    /// Values grow from None = 0 to AllInfo = 4, each with its own image and display name.
    /// </summary>
    public enum LabelDataInfo
    {
        [AceObjectImage("Solvelin.Ace.UI.FieldsGraph.Resources.NoneLabel.png;AceControls")]
        [EnumDisplayName("ללא")]
        None = 0,
        [AceObjectImage("Solvelin.Ace.UI.FieldsGraph.Resources.name.png;AceControls")]
        [EnumDisplayName("שם")]
        Name = 1,
        [AceObjectImage("Solvelin.Ace.UI.FieldsGraph.Resources.nameX.png;AceControls")]
        [EnumDisplayName("שם וערך ציר X")]
        NameAxisX = 2,
        [AceObjectImage("Solvelin.Ace.UI.FieldsGraph.Resources.nameY.png;AceControls")]
        [EnumDisplayName("שם וערך ציר Y")]
        NameAxisY = 3,
        [AceObjectImage("Solvelin.Ace.UI.FieldsGraph.Resources.all.png;AceControls")]
        [EnumDisplayName("הכל")]
        AllInfo = 4
    }

    public interface IFieldGraphHelperUser
    {
        void OnInnerHelperClusterUpdate(ClusterUpdates updates);
    }

    public interface IChartDataManager
    {
        EasyChartDataManager DataManager { get; }

        bool Active { get; set; }

        ItemInfoList ItemsList { get; }

        void AddItem(ItemInfo item);

        /// <summary>
        /// Returns a bool, so the caller learns whether the item was present and removed.
        /// </summary>
        bool RemoveItem(ItemInfo item);

        void ClearItems();

        void Dispose();
    }
}

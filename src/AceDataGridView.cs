/*
 * Extends the WinForms DataGridView with double buffering, absorbs InvalidOperationException
 * during mouse-up handling, and stops double-clicks on row dividers from auto-sizing rows; it also
 * holds a per-column table of pixel width adjustments that the owner replaces as a whole.
 */
using System.Windows.Forms;
using System;

namespace Solvelin.Ace.UI
{
    public class AceDataGridView : DataGridView
    {
        public AceDataGridView()
        {
            DoubleBuffered = true;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Only InvalidOperationException from the base mouse-up processing is swallowed; any
            // other exception still propagates to the caller.
            try
            {
                base.OnMouseUp(e);
            }
            catch (InvalidOperationException)
            {
            }
        }

        protected override void OnRowDividerDoubleClick(DataGridViewRowDividerDoubleClickEventArgs e)
        {
            // Setting Handled before calling the base tells DataGridView to skip its automatic row
            // resize, so the double-click raises the event without changing row heights.
            e.Handled = true;
            base.OnRowDividerDoubleClick(e);
        }

        /// <summary>The pixel adjustment the owner keeps per column index (a user's width beyond whole characters).</summary>
        public System.Collections.Generic.Dictionary<int, int> ColumnWidthAdjustments { get; private set; } = new System.Collections.Generic.Dictionary<int, int>();

        public void UpdateColumnWidthAdjustments(System.Collections.Generic.Dictionary<int, int> adjustments)
        {
            // A new dictionary is built from the argument, so later edits to the caller's
            // dictionary do not reach this grid.
            ColumnWidthAdjustments = new System.Collections.Generic.Dictionary<int, int>(adjustments);
        }
    }
}

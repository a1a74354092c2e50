/*
 * Provides toolbar combo boxes and property-grid converters for picking an option view's
 * OptionBranch and OptionType values, plus a stripped-down grid with its own horizontal scroll
 * bar. Each combo reads and writes one property of an IMziControl through reflection and follows
 * that control's PropertyChanged event. On every fill, each combo copies its items as strings into
 * a static array in OptionGlobalList, and the matching converter offers that array as the only
 * allowed values, so property editors show whatever the latest fill produced. The option-type list
 * depends on the chosen branch, so it is rebuilt whenever the control reports a property change.
 */
using System;
using System.Linq;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Web;
using System.Windows.Forms;
using Aoc.Core;
using Janus.Windows.GridEX;
using AceBase = Solvelin.Ace.UI.AcePageBase;
using fastJSON;
using PromoteToolStrip = Mzi.PromoteToolStrip;
using Aoc.CoreClient;
using System.ComponentModel;
using System.Reflection;
using Mzi;
using Aoc.CoreObjects;

namespace Solvelin.Ace.UI
{
    /// <summary>
    /// Drop-down list bound to one property of an IMziControl, filled with the base-asset names
    /// from CoreClient; each fill also publishes the names for OptionBranchConverter.
    /// </summary>
    public class AceToolStripOptionBranchCombo : ToolStripComboBox
    {
        IMziControl m_MziControl;
        PropertyInfo m_PropertyInfo;

        /// <summary>
        /// The list is filled before SelectedIndexChanged is hooked, so selecting the control's
        /// current value during construction does not write that value back to the control.
        /// </summary>
        public AceToolStripOptionBranchCombo(IMziControl c, PropertyInfo pi)
        {
            m_MziControl = c;
            m_PropertyInfo = pi;
            DropDownStyle = ComboBoxStyle.DropDownList;
            FillCombo();
            ComboBox.SelectedIndexChanged += new EventHandler(ComboBox_SelectedIndexChanged);
            ComboBox.DropDown += new EventHandler(ComboBox_DropDown);
            SetCurrentValue();

            m_MziControl.PropertyChanged += m_MziControl_PropertyChanged;
        }

        /// <summary>
        /// Refills on every drop-down so assets that became available later appear without
        /// recreating the combo.
        /// </summary>
        void ComboBox_DropDown(object sender, EventArgs e)
        {
            FillCombo();
        }

        /// <summary>
        /// The value is read from the sender's property named OptionBranch, not through
        /// m_PropertyInfo. Moving the selection raises SelectedIndexChanged, which writes back only
        /// when the value differs.
        /// </summary>
        void m_MziControl_PropertyChanged(object sender, EventArgs e)
        {
            PropertyInfo piExpireTime = sender.GetType().GetProperty("OptionBranch");
            Trace.Assert(piExpireTime != null, "Need to have a property OptionBranch");
            object curVal = piExpireTime.GetValue(sender, null);
            if (ComboBox.SelectedItem != curVal)
            {
                ComboBox.SelectedItem = curVal;
            }
        }

        /// <summary>
        /// Writes the user's pick to the bound property, skipping the set when the property already
        /// holds an equal value, for example after m_MziControl_PropertyChanged has just moved the
        /// selection.
        /// </summary>
        void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            object item = ComboBox.SelectedItem;
            object curItem = m_PropertyInfo.GetValue(m_MziControl, null);
            if (curItem == null || !curItem.Equals(item))
            {
                m_PropertyInfo.SetValue(m_MziControl, item, null);
            }
        }

        /// <summary>
        /// The ComboBox check guards the calls made during construction, before the hosted control
        /// is assumed present.
        /// </summary>
        void SetCurrentValue()
        {
            if (ComboBox == null)
            {
                return;
            }
            object item = m_PropertyInfo.GetValue(m_MziControl, null);
            ComboBox.SelectedItem = item;
        }

        /// <summary>
        /// Clearing the items drops the selection, so SetCurrentValue restores it from the control.
        /// The static array is replaced, not appended to, so the converter lists exactly the items
        /// of the last fill.
        /// </summary>
        void FillCombo()
        {
            Items.Clear();
            foreach (var item in CoreClient.Instance.GetAvailableBaseAssetsNames())
            {
                Items.Add(item);
            }
            SetCurrentValue();
            {
                int i = 0;
                OptionGlobalList.optionBranchList = new string[this.Items.Count];
                foreach (var item in Items)
                {
                    OptionGlobalList.optionBranchList[i] = item.ToString();
                    i += 1;
                }
            }
        }

    }


    /// <summary>
    /// Makes a property editor offer only the branch names last published by
    /// AceToolStripOptionBranchCombo; the list is null until such a combo has filled.
    /// </summary>
    public class OptionBranchConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(OptionGlobalList.optionBranchList);
        }
    }

    /// <summary>
    /// Same binding pattern for the option type. The items are five fixed labels followed by the
    /// expiration dates of the control's current branch, and they are published for
    /// OptionTypeConverter.
    /// </summary>
    public class AceToolStripOptionTypeCombo : ToolStripComboBox
    {
        IMziControl m_MziControl;
        PropertyInfo m_PropertyInfo;

        public AceToolStripOptionTypeCombo(IMziControl c, PropertyInfo pi)
        {
            m_MziControl = c;
            m_PropertyInfo = pi;
            DropDownStyle = ComboBoxStyle.DropDownList;
            // Passing false keeps the initial build from writing a selection into the control.
            FillCombo(false);
            ComboBox.SelectedIndexChanged += new EventHandler(ComboBox_SelectedIndexChanged);
            SetCurrentValue();

            m_MziControl.PropertyChanged += m_MziControl_PropertyChanged;
        }

        /// <summary>
        /// The list is rebuilt after every property change, because a new branch brings different
        /// expiration dates. The count check avoids selecting into an empty list.
        /// </summary>
        void m_MziControl_PropertyChanged(object sender, EventArgs e)
        {
            Trace.Assert(sender != null, "sender should not be null");
            PropertyInfo piExpireType = sender.GetType().GetProperty("OptionType");
            Trace.Assert(piExpireType != null, "Need to have a property OptionType");
            object curVal = piExpireType.GetValue(sender, null);
            if (ComboBox.SelectedItem != curVal)
            {
                if (ComboBox.Items.Count > 0)
                {
                    ComboBox.SelectedItem = curVal;
                }
            }
            FillCombo(false);
        }

        void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            object item = ComboBox.SelectedItem;
            object curItem = m_PropertyInfo.GetValue(m_MziControl, null);
            if (curItem == null || !curItem.Equals(item))
            {
                m_PropertyInfo.SetValue(m_MziControl, item, null);
            }
        }

        void SetCurrentValue()
        {
            if (ComboBox == null)
            {
                return;
            }
            object item = m_PropertyInfo.GetValue(m_MziControl, null);
            ComboBox.SelectedItem = item;
        }

        /// <summary>
        /// Remembers the selected text, rebuilds the items and restores that text only if it still
        /// exists. For example, a date that the new branch lacks leaves nothing selected.
        /// </summary>
        void FillCombo(bool copySelectedToControl)
        {
            string curSelected = string.Empty;
            if (SelectedItem != null)
            {
                curSelected = SelectedItem.ToString();
            }
            Items.Clear();
            Items.Add("הכל");
            Items.Add("שבועיות");
            Items.Add("קצרות חודשיות");
            Items.Add("קצרות");
            Items.Add("ארוכות");


            // The branch is found by property name. If the control has no OptionBranch property,
            // only the five fixed labels are offered.
            PropertyInfo piExpireTime = m_MziControl.GetType().GetProperty("OptionBranch");
            if (piExpireTime != null)
            {
                // Dates are added as ToShortDateString text, so the list entries, and any value
                // picked from them, depend on the current culture's date format.
                var expirationDates = OptMaofGrid.GetAvailableExpirations(piExpireTime.GetValue(m_MziControl, null) as string);
                foreach (DateTime dt in expirationDates)
                {
                    Items.Add(dt.ToShortDateString());
                }
            }

            if (Items.Contains(curSelected))
            {
                SelectedItem = curSelected;
            }
            {
                int i = 0;
                OptionGlobalList.optionTypeList = new string[this.Items.Count];
                foreach (var item in Items)
                {
                    OptionGlobalList.optionTypeList[i] = item.ToString();
                    i += 1;
                }
                // Both calls in this file pass false, so a fill never writes the selection back to
                // the control here.
                if (copySelectedToControl)
                {
                    m_PropertyInfo.SetValue(m_MziControl, ComboBox.SelectedItem, null);
                }
            }
        }
    }

    /// <summary>
    /// Process-wide lists shared by all combos and converters: with several combos of one kind, the
    /// most recent fill decides what every converter offers.
    /// </summary>
    class OptionGlobalList
    {

        internal static string[] optionTypeList = null;
        internal static string[] optionBranchList = null;
    }

    public class OptionTypeConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(OptionGlobalList.optionTypeList);

        }
    }

    /// <summary>
    /// Grid with sorting, grouping, totals, double-click and key-up handling switched off. A docked
    /// HScrollBar drives the horizontal offset in place of the grid's own scrolling.
    /// </summary>
    [MziControl(false)]
    public class FastGridSimple : FastGrid
    {
        HScrollBar m_HScrollBar = null;

        public FastGridSimple()
        {
            SuspendLayout();

            DataGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            DataGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            DataGrid.ColumnHeadersHeight = 30;
            DataGrid.RowHeadersVisible = false;
            // The built-in horizontal bar is removed; m_HScrollBar sets HorizontalScrollingOffset
            // instead.
            DataGrid.ScrollBars = ScrollBars.Vertical;
            AllowSort = false;
            Grouping = Aoc.Core.GridGrouping.None;
            ShowTotals = GrandTotal = false;
            // The chain's grids show the options they are given, never the account's holdings.
            ContextClusterType = Solvelin.Web.ContextClusterType.None;

            // The grid is docked to the top with its height set to the control's height minus the
            // bar's height, leaving a bottom strip for the bar. FastGridSimple_SizeChanged repeats
            // this height calculation on every resize.
            DataGrid.Dock = DockStyle.Top;
            m_HScrollBar = new HScrollBar();
            m_HScrollBar.Dock = DockStyle.Bottom;
            m_HScrollBar.Size = new Size(Width, 21);
            m_HScrollBar.RightToLeft = DataGrid.RightToLeft;
            Controls.Add(m_HScrollBar);

            DataGrid.Width = Width;
            DataGrid.Height = Height - m_HScrollBar.Height;

            ResumeLayout(false);

            // Any change to the column set, a column's width or its state, and the grid becoming
            // visible, all recompute the scroll range in AdjustHScroller.
            SizeChanged += new EventHandler(FastGridSimple_SizeChanged);
            m_HScrollBar.ValueChanged += new EventHandler(HScrollBar_ValueChanged);
            DataGrid.Columns.CollectionChanged += new CollectionChangeEventHandler(Columns_CollectionChanged);
            DataGrid.ColumnWidthChanged += new DataGridViewColumnEventHandler(DataGrid_ColumnWidthChanged);
            DataGrid.ColumnStateChanged += new DataGridViewColumnStateChangedEventHandler(DataGrid_ColumnStateChanged);
            DataGrid.RightToLeftChanged += new EventHandler(DataGrid_RightToLeftChanged);
            DataGrid.VisibleChanged += new EventHandler(DataGrid_VisibleChanged);
        }

        /// <summary>
        /// Left empty so no cluster update bounds are set for this grid.
        /// </summary>
        protected override void SetClusterUpdatesBounds()
        {
        }

        /// <summary>
        /// Builds a new DataObject holding only FieldInfoList, FieldInfo, Context and data keyed by
        /// this grid's own type; the other formats are not copied. Key state, position and effects
        /// are taken from the original arguments.
        /// </summary>
        DragEventArgs ConvertDragArgs(DragEventArgs e)
        {
            DataObject dataObj = new DataObject();
            if (e.Data.GetDataPresent(typeof(FieldInfoList)))
            {
                dataObj.SetData(e.Data.GetData(typeof(FieldInfoList)) as FieldInfoList);
            }
            if (e.Data.GetDataPresent(typeof(Aoc.Core.FieldInfo)))
            {
                dataObj.SetData(e.Data.GetData(typeof(Aoc.Core.FieldInfo)) as Aoc.Core.FieldInfo);
            }
            if (e.Data.GetDataPresent(typeof(Context)))
            {
                dataObj.SetData(e.Data.GetData(typeof(Context)) as Context);
            }
            if (e.Data.GetDataPresent(this.GetType()))
            {
                dataObj.SetData(this.GetType(), e.Data.GetData(this.GetType()));
            }
            return new DragEventArgs(dataObj, e.KeyState, e.X, e.Y, e.AllowedEffect, e.Effect);
        }

        /// <summary>
        /// Double-click does nothing by default; an owner that wants the base behaviour calls
        /// DefaultHandleDoubleClick.
        /// </summary>
        protected override void HandleDoubleClick(object sender, EventArgs e)
        {
        }

        public void DefaultHandleDoubleClick()
        {
            base.HandleDoubleClick(this, EventArgs.Empty); ;
        }

        /// <summary>
        /// The base handler works on the converted copy, so its chosen effect is copied back to the
        /// original arguments for the drag feedback to show it.
        /// </summary>
        protected override void HandleDragOver(object sender, DragEventArgs e)
        {
            DragEventArgs args = ConvertDragArgs(e);
            base.HandleDragOver(sender, args);
            e.Effect = args.Effect;
        }

        protected override void HandleDragDrop(object sender, DragEventArgs e)
        {
            DragEventArgs args = ConvertDragArgs(e);
            base.HandleDragDrop(sender, args);
            e.Effect = args.Effect;
        }

        /// <summary>
        /// Internal entry points let other classes in this assembly forward drag events to this
        /// grid.
        /// </summary>
        internal void InternalHandleDragOver(object sender, DragEventArgs e)
        {
            HandleDragOver(sender, e);
        }

        internal void InternalHandleDragDrop(object sender, DragEventArgs e)
        {
            HandleDragDrop(sender, e);
 
        }

        void DataGrid_ColumnStateChanged(object sender, DataGridViewColumnStateChangedEventArgs e)
        {
            AdjustHScroller();
        }

        /// <summary>
        /// The range is recomputed only when the grid becomes visible, not when it is hidden.
        /// </summary>
        void DataGrid_VisibleChanged(object sender, EventArgs e)
        {
            if (!DataGrid.Visible)
            {
                return;
            }
            AdjustHScroller();
        }

        void DataGrid_RightToLeftChanged(object sender, EventArgs e)
        {
            m_HScrollBar.RightToLeft = DataGrid.RightToLeft;
        }

        void DataGrid_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            AdjustHScroller();
        }

        void Columns_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            AdjustHScroller();
        }

        /// <summary>
        /// The bar's value is used directly as the pixel offset of the scrollable columns.
        /// </summary>
        void HScrollBar_ValueChanged(object sender, EventArgs e)
        {
            DataGrid.HorizontalScrollingOffset = m_HScrollBar.Value;
        }

        void FastGridSimple_SizeChanged(object sender, EventArgs e)
        {
            DataGrid.Height = Height - m_HScrollBar.Height;
            AdjustHScroller();
        }

        /// <summary>
        /// Maximum is the total width of the visible, non-frozen columns and LargeChange is the
        /// width left to show them. For example, 900 px of visible columns with 100 px frozen gives
        /// Maximum 800; a 503 px display rectangle gives 503 − 100 − 3 = 400, so LargeChange is 400
        /// and the value can reach 800 − 400 + 1 = 401.
        /// </summary>
        void AdjustHScroller()
        {
            m_HScrollBar.Minimum = 0;
            m_HScrollBar.SmallChange = 1;
            int frozenWidth = DataGrid.Columns.GetColumnsWidth(DataGridViewElementStates.Frozen); ;
            int columnWidth = DataGrid.Columns.GetColumnsWidth(DataGridViewElementStates.Visible) - frozenWidth;
            m_HScrollBar.Maximum = columnWidth;
            int displayWidth = DataGrid.DisplayRectangle.Width - frozenWidth - 3;
            if (DataGrid.RowHeadersVisible)
            {
                displayWidth -= DataGrid.RowHeadersWidth;
            }
            // The 5 px floor keeps LargeChange positive when the grid is very narrow or the frozen
            // columns fill it.
            if (displayWidth < 5)
            {
                displayWidth = 5;
            }

            // When every scrollable column fits, LargeChange is clamped to their total width and
            // the bar is disabled.
            if (displayWidth > columnWidth)
            {
                displayWidth = columnWidth;
                m_HScrollBar.Enabled = false;
            }
            else if (!m_HScrollBar.Enabled)
            {
                m_HScrollBar.Enabled = true;
            }
            m_HScrollBar.LargeChange = displayWidth;
        }

        /// <summary>
        /// No settings are loaded from the element; the result is the base active status.
        /// </summary>
        protected override bool InternalLoadFromElement()
        {
            return base.ActiveStatus;
        }

        /// <summary>
        /// After the base activation, the first activation sets the row headers, grouping and
        /// frozen columns back to this grid's fixed values.
        /// </summary>
        protected override void OnControlActivate(bool firstTime)
        {
            base.OnControlActivate(firstTime);
            if (firstTime)
            {
                DataGrid.RowHeadersVisible = false;
                Grouping = Aoc.Core.GridGrouping.None;
                FrozenColumnsCount = 0;
            }
        }

        /// <summary>
        /// Accepts Field, FieldInfo, FieldInfoList and Context drops; any other data is refused.
        /// </summary>
        public override bool CanAcceptDragDrop(IDataObject data)
        {
            if (data.GetDataPresent(typeof(Field)))
            {
                return true;
            }
            if (data.GetDataPresent(typeof(Aoc.Core.FieldInfo)))
            {
                return true;
            }
            if (data.GetDataPresent(typeof(FieldInfoList)))
            {
                return true;
            }
            if (data.GetDataPresent(typeof(Context)))
            {
                return true;
            }
            return false;
        }

        public event EventHandler ContextChanged;
        public EventHandler ItemsChanged;

        /// <summary>
        /// ContextChanged is raised after the base setter has stored the new context.
        /// </summary>
        public override Context Context
        {
            get
            {
                return base.Context;
            }
            set
            {
                base.Context = value;
                if (ContextChanged != null)
                {
                    ContextChanged(this, EventArgs.Empty);
                }
            }
        }

        public override string Caption
        {
            get
            {
                return this.Text;
            }
        }

        /// <summary>
        /// If the AceBar reports that an invoke is required, this call reposts itself with
        /// BeginInvoke and returns, so the base handling and ItemsChanged run on that bar's thread.
        /// With no AceBar, both run on the caller's thread.
        /// </summary>
        public override void OnClusterItemsChanged()
        {
            XMziBar mziBar = MziGui.Application.AceBar;
            if (mziBar != null)
            {
                if (mziBar.InvokeRequired)
                {
                    Action act = () => OnClusterItemsChanged();
                    mziBar.BeginInvoke(act);
                    return;
                }
            } 
            
            base.OnClusterItemsChanged();

            if (ItemsChanged != null)
            {
                ItemsChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Key-up is ignored.
        /// </summary>
        protected override void HandleKeyUp(object sender, KeyEventArgs e)
        {
        }
    }
}

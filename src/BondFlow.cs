/*
 * Shows a bond's cash-flow schedule in a read-only grid and exports it to Excel. The active bond
 * in the control's cluster is resolved into m_Item, and the last-trade and listed-capital fields
 * are added to the cluster so their latest values can be read. Item changes, cluster updates and
 * parameter-tree refreshes only raise m_NeedSetData. The GUI timer sees that flag and rebuilds the
 * table: it asks CoreClient for the flow text, parses it into BondIntegrateFlowRec rows, and
 * refills the one list that the BindingSource shows.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Aoc;
using Aoc.Core;
using Aoc.CoreClient;
using Aoc.Controls;
using Aoc.MziTrans;
using Solvelin.Ace.UI;
using Solvelin.Ace.UI.Charter;
using Solvelin.Ace.UI.XForex;
using Solvelin.Ace.Util;
using Solvelin.Ace;
using Solvelin.Ace.UI.ToolControls.StrategyTesterPanel;


namespace Solvelin.Ace.UI
{
    [AceBridge(AceBridgeType.General)]
    [MziControl("תזרים אגח", "תזרים אגח", "__Bondrelated.png", MziControlUsage.Everywhere, "הרחבות אגח")]
    [NeededTool("Solvelin.Ace.UI.ParamChooser")]
    [NeededTool("Solvelin.Ace.UI.ItemChooser")]
    [System.ComponentModel.TypeConverter(typeof(MziControlTypeConverter))] // Required for databinding
    public class BondFlow : AceRTControlBase, IParamTreeListener
    {
        /// <summary>
        /// Bond whose flow is shown. It is null when the cluster is empty or has no active item,
        /// and SetData then clears the grid.
        /// </summary>
        private ItemInfo m_Item = null;

        private FieldInfo m_LastTrade = null;
        private FieldInfo m_Cpital = null;

        /// <summary>
        /// The single list bound through bindingSource1. It is never replaced, only cleared and
        /// refilled, so the binding and ExportToExcel always see the same instance.
        /// </summary>
        private List<Aoc.Core.BondIntegrateFlowRec> m_DataList = new List<BondIntegrateFlowRec>();

        /// <summary>
        /// Dirty flag: many callbacks set it, and only SetData(list) clears it. It is volatile, so
        /// a write on one thread is seen by the timer handler on another.
        /// </summary>
        private volatile bool m_NeedSetData = false;

        public BondFlow()
        {
            InitializeComponent();
            // Puts the hint label over the grid. It stays there until OnClusterItemsChanged hides
            // it once a bond is resolved.
            label1.BringToFront();

            // Only the designer's columns show, each bound by DataPropertyName to a
            // BondIntegrateFlowRec property.
            m_Grid1.AutoGenerateColumns = false;
            this.AutoScroll = true;

            bindingSource1.DataSource = m_DataList;
            m_Grid1.DataSource = bindingSource1;

            IsSingleItem = true;
            ItemType = ItemType.Bond;
            TimerInterval = 500;

            Cluster.HeadersOption.Add("none");
            Cluster.HeadersOption.Add("nototal");

            // Paired with UnRegisterUser in Dispose. Until then the helper can call
            // RefreshParamsTree on this control.
            ParamTreeHelper.Instance.RegisterUser(this);
        }

        private void InitFields()
        {
            InitField(ref m_LastTrade, "last_known");
            InitField(ref m_Cpital, "listed_capital");
        }

        /// <summary>
        /// Looks up a field by symbol and adds it to the cluster only when it exists and has a
        /// non-empty FullSymbol. Otherwise the ref still receives whatever GetFieldInfo returned,
        /// possibly null.
        /// </summary>
        private void InitField(ref FieldInfo field, string symbol)
        {
            field = this.CoreClient.GetFieldInfo(symbol, "");
            if (field != null && field.FullSymbol != "")
            {
                field.Width = 20;
                Cluster.AddField(field);
            }
        }

        public override void MenuClick(string component, string cmd, string parm)
        {
            switch (cmd)
            {
                case "ExportToExcel":
                    // Export goes to the external target unless parm carries a part that parses as
                    // a boolean.
                    bool external = true;
                    string FullFirst = null;
                    string FullSecond = parm;

                    // Check if contained ","
                    if (!string.IsNullOrEmpty(parm) && FullSecond == (rx)",")
                    {
                        FullSecond = rx.Pre;
                        FullFirst = rx.Post;
                    }

                    // An empty or non-boolean first part, for example "yes", falls back to
                    // external = true.
                    if (string.IsNullOrEmpty(FullFirst) || !Boolean.TryParse(FullFirst, out external))
                    {
                        external = true;
                    }

                    // Any value other than exactly "Snapshot", including null, selects the HotFull
                    // export.
                    FastGrid.ExportMode exportModeX = FullSecond == "Snapshot" ? FastGrid.ExportMode.Snapshot : FastGrid.ExportMode.HotFull;

                    ExportToExcel(exportModeX, external);

                    break;
                default:
                    base.MenuClick(component, cmd, parm);
                    break;
            }
        }

        protected override void OnSkinChanged()
        {
            DrawStyle style = GetDrawStyle();
            // Each grid region takes its colours and font from a named draw style of the current
            // skin.
            m_Grid1.BackgroundColor = style.BackColor;
            m_Grid1.ForeColor = style.ForeColor;
            m_Grid1.Font = style.Font;

            // Data grid
            DrawStyle style2 = GetDrawStyle("Data");
            m_Grid1.DefaultCellStyle.BackColor = style2.BackColor;
            m_Grid1.DefaultCellStyle.ForeColor = style2.ForeColor;
            m_Grid1.DefaultCellStyle.Font = style2.Font;

            DrawStyle style3 = GetDrawStyle("Data2");
            m_Grid1.AlternatingRowsDefaultCellStyle.BackColor = style3.BackColor;
            m_Grid1.AlternatingRowsDefaultCellStyle.ForeColor = style3.ForeColor;
            m_Grid1.AlternatingRowsDefaultCellStyle.Font = style3.Font;

            DrawStyle style1 = GetDrawStyle("ColumnHeader");
            m_Grid1.ColumnHeadersDefaultCellStyle.BackColor = style1.BackColor;
            m_Grid1.ColumnHeadersDefaultCellStyle.ForeColor = style1.ForeColor;
            m_Grid1.ColumnHeadersDefaultCellStyle.Font = style1.Font;

            style1 = GetDrawStyle("RowHeader");
            m_Grid1.RowHeadersDefaultCellStyle.BackColor = style1.BackColor;
            m_Grid1.RowHeadersDefaultCellStyle.ForeColor = style1.ForeColor;
            m_Grid1.RowHeadersDefaultCellStyle.Font = style1.Font;
            // Without this, the visual-styles renderer would ignore the header colours just set.
            m_Grid1.EnableHeadersVisualStyles = false;

            style1 = GetDrawStyle("GridLines");
            m_Grid1.GridColor = style1.BackColor;

            style1 = GetDrawStyle("SelectedCell");
            m_Grid1.DefaultCellStyle.SelectionBackColor = style1.BackColor;
            m_Grid1.DefaultCellStyle.SelectionForeColor = style1.ForeColor;

            style1 = GetDrawStyle("SelectedCell2");
            m_Grid1.AlternatingRowsDefaultCellStyle.SelectionForeColor = style1.ForeColor;
            m_Grid1.AlternatingRowsDefaultCellStyle.SelectionBackColor = style1.BackColor;

            // Grid-line borders are applied after the skin, so the option setting wins over the
            // skin defaults.
            UpdateGrodLinesStatus();

            base.OnSkinChanged();
        }

        /// <summary>
        /// Column headers keep a single border either way. Only row headers and cells lose their
        /// borders when grid lines are off.
        /// </summary>
        private void UpdateGrodLinesStatus()
        {
            if (AceBase.ApplicationOptions.ShowGridLines())
            {
                m_Grid1.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
                m_Grid1.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
                m_Grid1.CellBorderStyle = DataGridViewCellBorderStyle.Single;
                return;
            }

            m_Grid1.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            m_Grid1.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            m_Grid1.CellBorderStyle = DataGridViewCellBorderStyle.None;
        }

        protected override bool HandleOptionPropertyChanged(string name, object value)
        {
            // If the base class rejects the change, it is passed on unhandled.
            if (!base.HandleOptionPropertyChanged(name, value))
            {
                return false;
            }

            if (name == "GridLines")
            {
                UpdateGrodLinesStatus();
            }

            return true;
        }

        protected override void OnControlActivate(bool firstTime)
        {
            base.OnControlActivate(firstTime);
            if (firstTime)
            {
                // The price and capital fields are registered once, before the first SetData reads
                // them.
                InitFields();
            }

            SetData();
        }

        /// <summary>
        /// Can arrive off the UI thread. When the application bar needs an invoke, the method
        /// re-queues itself there with BeginInvoke and returns, so the rest always runs on that
        /// thread.
        /// </summary>
        public override void OnClusterItemsChanged()
        {
            base.OnClusterItemsChanged();
            if (IsDisposed)
            {
                return;
            }

            try
            {
                XMziBar bar = MziGui.Application.AceBar;
                if (bar != null && bar.InvokeRequired)
                {
                    Action action = new Action(() =>
                                                 {
                                                     OnClusterItemsChanged();
                                                 });
                    bar.BeginInvoke(action);
                    return;
                }
            }
            catch
            {
                // Any failure while checking the invoke state drops this notification silently.
                return;
            }

            UpdateMainItem();

            // m_Item is refreshed even when hidden or inactive, but the reload is only requested
            // while the control is shown and active.
            if (!this.Visible || !ActiveStatus || m_Item == null)
            {
                return;
            }

            label1.Visible = false;

            m_NeedSetData = true;
        }

        protected override void HandleGuiTimer(object sender, EventArgs e)
        {
            base.HandleGuiTimer(sender, e);
            if (m_NeedSetData)
            {
                SetData();
            }
        }

        public override void OnClusterUpdate(ClusterUpdates updates)
        {
            base.OnClusterUpdate(updates);

            // A negative row count, no cells, or zero cells means there are no values to act on.
            if (updates.RowsCount < 0 || updates.Cells == null || updates.Cells.Count == 0)
            {
                return;
            }

            if (m_Item == null)
            {
                return;
            }

            m_NeedSetData = true;
        }

        private void UpdateMainItem()
        {
            using (TimedLock.Lock(this))
            {
                // Cleared first, so an empty cluster or no active item leaves it null.
                m_Item = null;
                if (Cluster == null || Cluster.Elements.Count == 0)
                {
                    return;
                }

                Item activeItem = GetActiveItem();
                if (activeItem != null)
                {
                    m_Item = CoreClient.GetItemInfo(activeItem.Symbol, "");
                }
            }
        }

        private void SetData()
        {
            if (IsDisposed)
            {
                return;
            }

            // With no bond the grid is emptied through SetData(null). That call also clears the
            // flag when the control is active.
            if (m_Item == null)
            {
                SetData(null);

                return;
            }

            // Returns with m_NeedSetData still set, so the timer retries once the control is
            // visible and active again.
            if (!this.Visible || !ActiveStatus)
            {
                return;
            }

            // Missing or unparsable values arrive as NaN and are still passed to GetIntegrateFlow.
            double price = GetDoubleValue(m_Item, m_LastTrade);
            double capital = GetDoubleValue(m_Item, m_Cpital);

            string s = CoreClient.GetIntegrateFlow(m_Item.Symbol, price, capital);

            SetData(ParseFlow(s));
        }

        /// <summary>
        /// Each newline-separated line becomes one record. If any line fails FromString, the whole
        /// result is null, so SetData shows an empty table rather than a partial one. For example,
        /// "a\nb" yields two records only if both lines parse.
        /// </summary>
        private List<BondIntegrateFlowRec> ParseFlow(String s)
        {
            List<BondIntegrateFlowRec> list = new List<BondIntegrateFlowRec>();

            String[] sa = System.Text.RegularExpressions.Regex.Split(s, "\\n");

            for (int i = 0; i < sa.Length; i++)
            {
                BondIntegrateFlowRec rec = new BondIntegrateFlowRec();
                if (!rec.FromString(sa[i]))
                {
                    return null;
                }
                list.Add(rec);
            }
            return list;
        }

        private void SetData(List<BondIntegrateFlowRec> flow)
        {
            // While inactive nothing is cleared, and the flag stays set for a later tick.
            if (!ActiveStatus)
            {
                return;
            }

            // Cleared before the refill, so a request raised during the refill triggers another
            // pass.
            m_NeedSetData = false;

            using (TimedLock.Lock(this))
            {
                // Refilled in place under the lock, because the BindingSource and export hold this
                // same list.
                m_DataList.Clear();
                if (flow != null)
                {

                    for (int i = 0; i < flow.Count; i++)
                    {
                        m_DataList.Add(flow[i]);
                    }
                }

                // false: the record type is unchanged, so only the row values are re-read.
                bindingSource1.ResetBindings(false);
            }
        }

        private double GetDoubleValue(Item item, Field field)
        {
            if (Cluster == null)
            {
                return double.NaN;
            }

            // Reads the cluster's last value as text. A null cluster or value gives NaN.
            string s = Cluster.GetLastUpdatedValue(item, field);
            if (s == null)
            {
                return double.NaN;
            }

            // The percent sign is dropped without scaling, so "3.5%" becomes 3.5, not 0.035.
            s = s.Replace("%", "");

            double x;
            return double.TryParse(s, out x) ? x : double.NaN;
        }

        /// <summary>
        /// Any parameter-tree refresh, full or not, just schedules a recompute on the next timer
        /// tick.
        /// </summary>
        public void RefreshParamsTree(bool totalrefresh)
        {
            m_NeedSetData = true;
        }


        /// <summary>
        /// Built once and reused. Later calls only swap in a freshly loaded image.
        /// </summary>
        private AceSimpleCommand m_ExportCommand;

        public override List<ICommand> GetCurrentCommands(object caller)
        {
            List<ICommand> commands = base.GetCurrentCommands(caller);

            if (!ActiveStatus)
            {
                return commands;
            }

            // The export button is offered only for a null caller, and only while the control is
            // active.
            if (caller == null)
            {
                Image bm = ImageLoader.Load("Solvelin.Ace.UI.Resources.excel.png;Mzi");

                if (m_ExportCommand == null)
                {
                    m_ExportCommand = new AceSimpleCommand(null, bm, null, string.Empty);
                    m_ExportCommand.ToolbarName = "כללי";
                    // Four sub-commands cover hot and snapshot exports, first internal (false) and
                    // then external (true) after the separator. Each carries the "ExportToExcel"
                    // command with its mode and flag.
                    m_ExportCommand.AddSubCommand(new AceSimpleCommand("יצוא חם", null, this, "ExportToExcel", FastGrid.ExportMode.HotFull, false));
                    m_ExportCommand.AddSubCommand(new AceSimpleCommand("תמונת מצב", null, this, "ExportToExcel", FastGrid.ExportMode.Snapshot, false));
                    m_ExportCommand.AddSubCommand(AceSeparatorCommand.Instance);
                    m_ExportCommand.AddSubCommand(new AceSimpleCommand("יצוא חם חיצוני", null, this, "ExportToExcel", FastGrid.ExportMode.HotFull, true));
                    m_ExportCommand.AddSubCommand(new AceSimpleCommand("תמונת מצב חיצוני", null, this, "ExportToExcel", FastGrid.ExportMode.Snapshot, true));
                }
                else
                {
                    m_ExportCommand.Image = bm;
                }
                commands.Add(m_ExportCommand);
            }

            return commands;
        }

        public void ExportToExcel(FastGrid.ExportMode exportMode, bool external)
        {
            BondFlowDragData dragData = new BondFlowDragData();

            dragData.ItemCluster = Cluster;
            // Passes the live bound list, not a copy, so a later refill changes what the export
            // sees.
            dragData.Flow = m_DataList;

            // Column captions, bound property names and formats are sent in grid order, so the
            // export mirrors the visible table.
            for (int i = 0; i < m_Grid1.Columns.Count; i++)
            {
                DataGridViewColumn column = m_Grid1.Columns[i];
                BondFlowDragData.FieldsDetails fd = new BondFlowDragData.FieldsDetails();
                fd.Caption = column.HeaderText;
                fd.Id = column.DataPropertyName;
                fd.format = column.DefaultCellStyle.Format;

                dragData.FieldsDetailsList.Add(fd);
            }

            DataObject dataObject = new DataObject(this);
            dataObject.SetData(typeof(Control), this);
            dataObject.SetData(dragData);

            DragDropEffects allowedEffect = DragDropEffects.None;

            // Snapshot is signalled twice: the drag data gets OnlyData, and the event's effect
            // becomes Scroll. A hot export leaves the effect as None.
            if (exportMode == FastGrid.ExportMode.Snapshot)
            {
                allowedEffect = DragDropEffects.Scroll;
                dragData.OnlyData = true;
            }

            // Synthetic drag event for ExcelExport: no key state, position 0,0, all effects
            // allowed, and the chosen effect last.
            DragEventArgs args = new DragEventArgs(dataObject, 0, 0, 0, DragDropEffects.All, allowedEffect);

            ExportToExcelAction exportToExcelAction = external ? ExportToExcelAction.External : ExportToExcelAction.Internal;

            AceBase.ExcelExport(MziMesh.GetMesh(this), args, exportToExcelAction);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Unregistering lets the helper's instance stop holding and calling this control.
            if (disposing)
            {
                ParamTreeHelper.Instance.UnRegisterUser(this);
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Filled, read-only, right-to-left grid with full-row selection. It is added before
        /// label1, which BringToFront then keeps on top.
        /// </summary>
        private DataGridView m_Grid1;
        /// <summary>
        /// Hint text shown while no bond has been resolved.
        /// </summary>
        private Label label1;
        private BindingSource bindingSource1;
        private DataGridViewTextBoxColumn RowNum;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn9;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn10;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn11;
        /// <summary>
        /// These thirteen columns, from RowNumber to InflationFactor, are the ones added to
        /// m_Grid1. They set both the display order and the export field order.
        /// </summary>
        private DataGridViewTextBoxColumn RowNumber;
        private DataGridViewTextBoxColumn Date;
        private DataGridViewTextBoxColumn DateX;
        /// <summary>
        /// Percentage columns use "#0.00%", which multiplies by 100, so a stored 0.05 shows as
        /// 5.00%.
        /// </summary>
        private DataGridViewTextBoxColumn Redemption;
        private DataGridViewTextBoxColumn Coupon;
        private DataGridViewTextBoxColumn ReceiptReal;
        private DataGridViewTextBoxColumn RedemptionReceiptNominal;
        private DataGridViewTextBoxColumn CouponReceiptNominal;
        private DataGridViewTextBoxColumn ReceiptNominal;
        private DataGridViewTextBoxColumn RedemptionNet;
        private DataGridViewTextBoxColumn TaxedCouponNet;
        private DataGridViewTextBoxColumn ReceiptRealNet;
        /// <summary>
        /// Shown with four decimals ("#0.0000"), so 1.02345 displays as 1.0235.
        /// </summary>
        private DataGridViewTextBoxColumn InflationFactor;

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle16 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle17 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle18 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle19 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle20 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle21 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle22 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle23 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle24 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle25 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle26 = new System.Windows.Forms.DataGridViewCellStyle();
            this.m_Grid1 = new System.Windows.Forms.DataGridView();
            this.label1 = new System.Windows.Forms.Label();
            this.bindingSource1 = new System.Windows.Forms.BindingSource(this.components);
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn10 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn11 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RowNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Date = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DateX = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Redemption = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Coupon = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ReceiptReal = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RedemptionReceiptNominal = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CouponReceiptNominal = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ReceiptNominal = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RedemptionNet = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TaxedCouponNet = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ReceiptRealNet = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.InflationFactor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.m_Grid1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
            this.SuspendLayout();
            // 
            // m_Grid1
            // 
            this.m_Grid1.AllowUserToAddRows = false;
            this.m_Grid1.AllowUserToDeleteRows = false;
            this.m_Grid1.AllowUserToResizeRows = false;
            this.m_Grid1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.m_Grid1.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.m_Grid1.BackgroundColor = System.Drawing.SystemColors.Control;
            this.m_Grid1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_Grid1.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.m_Grid1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.m_Grid1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_Grid1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.RowNumber,
            this.Date,
            this.DateX,
            this.Redemption,
            this.Coupon,
            this.ReceiptReal,
            this.RedemptionReceiptNominal,
            this.CouponReceiptNominal,
            this.ReceiptNominal,
            this.RedemptionNet,
            this.TaxedCouponNet,
            this.ReceiptRealNet,
            this.InflationFactor});
            this.m_Grid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Grid1.EnableHeadersVisualStyles = false;
            this.m_Grid1.Location = new System.Drawing.Point(0, 0);
            this.m_Grid1.Name = "m_Grid1";
            this.m_Grid1.ReadOnly = true;
            this.m_Grid1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.m_Grid1.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.m_Grid1.RowHeadersVisible = false;
            this.m_Grid1.RowHeadersWidth = 23;
            dataGridViewCellStyle2.NullValue = null;
            this.m_Grid1.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.m_Grid1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.m_Grid1.Size = new System.Drawing.Size(648, 292);
            this.m_Grid1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(648, 292);
            this.label1.TabIndex = 1;
            this.label1.Text = "גרור איגרת חוב לכאן";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.dataGridViewTextBoxColumn1.DataPropertyName = "RowNumber";
            dataGridViewCellStyle3.Format = "N0";
            dataGridViewCellStyle3.NullValue = null;
            this.dataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridViewTextBoxColumn1.Frozen = true;
            this.dataGridViewTextBoxColumn1.HeaderText = "";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Width = 30;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.dataGridViewTextBoxColumn2.DataPropertyName = "CouponDate";
            dataGridViewCellStyle4.Format = "d";
            dataGridViewCellStyle4.NullValue = null;
            this.dataGridViewTextBoxColumn2.DefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridViewTextBoxColumn2.Frozen = true;
            this.dataGridViewTextBoxColumn2.HeaderText = "תאריך";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Width = 80;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.dataGridViewTextBoxColumn3.DataPropertyName = "Redemption";
            dataGridViewCellStyle5.Format = "#0.00%";
            dataGridViewCellStyle5.NullValue = null;
            this.dataGridViewTextBoxColumn3.DefaultCellStyle = dataGridViewCellStyle5;
            this.dataGridViewTextBoxColumn3.HeaderText = "פידיון ברוטו";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.Width = 60;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.dataGridViewTextBoxColumn4.DataPropertyName = "Coupon";
            dataGridViewCellStyle6.Format = "#0.00%";
            this.dataGridViewTextBoxColumn4.DefaultCellStyle = dataGridViewCellStyle6;
            this.dataGridViewTextBoxColumn4.HeaderText = "קופון ברוטו";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.Width = 60;
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.dataGridViewTextBoxColumn5.DataPropertyName = "RealReceipt";
            dataGridViewCellStyle7.Format = "N2";
            dataGridViewCellStyle7.NullValue = null;
            this.dataGridViewTextBoxColumn5.DefaultCellStyle = dataGridViewCellStyle7;
            this.dataGridViewTextBoxColumn5.HeaderText = "תקבול ריאלי ברוטו";
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.Width = 60;
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.dataGridViewTextBoxColumn6.DataPropertyName = "NominalReceipt";
            dataGridViewCellStyle8.Format = "N0";
            dataGridViewCellStyle8.NullValue = null;
            this.dataGridViewTextBoxColumn6.DefaultCellStyle = dataGridViewCellStyle8;
            this.dataGridViewTextBoxColumn6.HeaderText = "תקבול נומינלי בשח";
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.Width = 87;
            // 
            // dataGridViewTextBoxColumn7
            // 
            this.dataGridViewTextBoxColumn7.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.dataGridViewTextBoxColumn7.DataPropertyName = "RedemptionNet";
            dataGridViewCellStyle9.Format = "#0.00%";
            dataGridViewCellStyle9.NullValue = null;
            this.dataGridViewTextBoxColumn7.DefaultCellStyle = dataGridViewCellStyle9;
            this.dataGridViewTextBoxColumn7.HeaderText = "פידיון נטו";
            this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            this.dataGridViewTextBoxColumn7.Width = 60;
            // 
            // dataGridViewTextBoxColumn8
            // 
            this.dataGridViewTextBoxColumn8.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.dataGridViewTextBoxColumn8.DataPropertyName = "TaxedCouponNet";
            dataGridViewCellStyle10.Format = "#0.00%";
            dataGridViewCellStyle10.NullValue = null;
            this.dataGridViewTextBoxColumn8.DefaultCellStyle = dataGridViewCellStyle10;
            this.dataGridViewTextBoxColumn8.HeaderText = "קופון נטו";
            this.dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
            this.dataGridViewTextBoxColumn8.Width = 60;
            // 
            // dataGridViewTextBoxColumn9
            // 
            this.dataGridViewTextBoxColumn9.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.dataGridViewTextBoxColumn9.DataPropertyName = "RealReceiptNet";
            dataGridViewCellStyle11.Format = "N2";
            dataGridViewCellStyle11.NullValue = null;
            this.dataGridViewTextBoxColumn9.DefaultCellStyle = dataGridViewCellStyle11;
            this.dataGridViewTextBoxColumn9.HeaderText = "תקבול ריאלי נטו";
            this.dataGridViewTextBoxColumn9.Name = "dataGridViewTextBoxColumn9";
            this.dataGridViewTextBoxColumn9.Width = 60;
            // 
            // dataGridViewTextBoxColumn10
            // 
            this.dataGridViewTextBoxColumn10.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.dataGridViewTextBoxColumn10.DataPropertyName = "InflationFactor";
            dataGridViewCellStyle12.Format = "#0.0000";
            dataGridViewCellStyle12.NullValue = null;
            this.dataGridViewTextBoxColumn10.DefaultCellStyle = dataGridViewCellStyle12;
            this.dataGridViewTextBoxColumn10.HeaderText = "גורם הצמדה עתידי";
            this.dataGridViewTextBoxColumn10.Name = "dataGridViewTextBoxColumn10";
            this.dataGridViewTextBoxColumn10.Width = 60;
            // 
            // dataGridViewTextBoxColumn11
            // 
            this.dataGridViewTextBoxColumn11.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.dataGridViewTextBoxColumn11.DataPropertyName = "InflationFactor";
            dataGridViewCellStyle13.Format = "#0.0000";
            dataGridViewCellStyle13.NullValue = null;
            this.dataGridViewTextBoxColumn11.DefaultCellStyle = dataGridViewCellStyle13;
            this.dataGridViewTextBoxColumn11.HeaderText = "גורם הצמדה עתידי";
            this.dataGridViewTextBoxColumn11.Name = "dataGridViewTextBoxColumn11";
            this.dataGridViewTextBoxColumn11.Width = 60;
            // 
            // RowNumber
            // 
            this.RowNumber.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.RowNumber.DataPropertyName = "RowNumber";
            dataGridViewCellStyle14.Format = "N0";
            dataGridViewCellStyle14.NullValue = null;
            this.RowNumber.DefaultCellStyle = dataGridViewCellStyle14;
            this.RowNumber.Frozen = true;
            this.RowNumber.HeaderText = "";
            this.RowNumber.Name = "RowNumber";
            this.RowNumber.ReadOnly = true;
            this.RowNumber.Width = 30;
            // 
            // Date
            // 
            this.Date.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Date.DataPropertyName = "CouponDate";
            dataGridViewCellStyle15.Format = "d";
            dataGridViewCellStyle15.NullValue = null;
            this.Date.DefaultCellStyle = dataGridViewCellStyle15;
            this.Date.Frozen = true;
            this.Date.HeaderText = "תאריך תשלום";
            this.Date.Name = "Date";
            this.Date.ReadOnly = true;
            this.Date.Width = 80;
            // 
            // DateX
            // 
            this.DateX.DataPropertyName = "CouponXDate";
            dataGridViewCellStyle16.Format = "d";
            dataGridViewCellStyle16.NullValue = null;
            this.DateX.DefaultCellStyle = dataGridViewCellStyle16;
            this.DateX.HeaderText = "תאריך אקס";
            this.DateX.Name = "DateX";
            this.DateX.ReadOnly = true;
            this.DateX.Width = 82;
            // 
            // Redemption
            // 
            this.Redemption.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Redemption.DataPropertyName = "Redemption";
            dataGridViewCellStyle17.Format = "#0.00%";
            dataGridViewCellStyle17.NullValue = null;
            this.Redemption.DefaultCellStyle = dataGridViewCellStyle17;
            this.Redemption.HeaderText = "פידיון ברוטו";
            this.Redemption.Name = "Redemption";
            this.Redemption.ReadOnly = true;
            this.Redemption.Width = 60;
            // 
            // Coupon
            // 
            this.Coupon.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Coupon.DataPropertyName = "Coupon";
            dataGridViewCellStyle18.Format = "#0.00%";
            this.Coupon.DefaultCellStyle = dataGridViewCellStyle18;
            this.Coupon.HeaderText = "קופון ברוטו";
            this.Coupon.Name = "Coupon";
            this.Coupon.ReadOnly = true;
            this.Coupon.Width = 60;
            // 
            // ReceiptReal
            // 
            this.ReceiptReal.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ReceiptReal.DataPropertyName = "RealReceipt";
            dataGridViewCellStyle19.Format = "N2";
            dataGridViewCellStyle19.NullValue = null;
            this.ReceiptReal.DefaultCellStyle = dataGridViewCellStyle19;
            this.ReceiptReal.HeaderText = "תקבול ריאלי ברוטו";
            this.ReceiptReal.Name = "ReceiptReal";
            this.ReceiptReal.ReadOnly = true;
            this.ReceiptReal.Width = 60;
            // 
            // RedemptionReceiptNominal
            // 
            this.RedemptionReceiptNominal.DataPropertyName = "RedemptionNominalReceipt";
            dataGridViewCellStyle20.Format = "N0";
            this.RedemptionReceiptNominal.DefaultCellStyle = dataGridViewCellStyle20;
            this.RedemptionReceiptNominal.HeaderText = "פדיון נומינלי בשח";
            this.RedemptionReceiptNominal.Name = "RedemptionReceiptNominal";
            this.RedemptionReceiptNominal.ReadOnly = true;
            this.RedemptionReceiptNominal.Width = 88;
            // 
            // CouponReceiptNominal
            // 
            this.CouponReceiptNominal.DataPropertyName = "CouponNominalReceipt";
            dataGridViewCellStyle21.Format = "N0";
            this.CouponReceiptNominal.DefaultCellStyle = dataGridViewCellStyle21;
            this.CouponReceiptNominal.HeaderText = "ריבית נומינלית בשח";
            this.CouponReceiptNominal.Name = "CouponReceiptNominal";
            this.CouponReceiptNominal.ReadOnly = true;
            this.CouponReceiptNominal.Width = 95;
            // 
            // ReceiptNominal
            // 
            this.ReceiptNominal.DataPropertyName = "NominalReceipt";
            dataGridViewCellStyle22.Format = "N0";
            dataGridViewCellStyle22.NullValue = null;
            this.ReceiptNominal.DefaultCellStyle = dataGridViewCellStyle22;
            this.ReceiptNominal.HeaderText = "תקבול נומינלי בשח";
            this.ReceiptNominal.Name = "ReceiptNominal";
            this.ReceiptNominal.ReadOnly = true;
            this.ReceiptNominal.Width = 88;
            // 
            // RedemptionNet
            // 
            this.RedemptionNet.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.RedemptionNet.DataPropertyName = "RedemptionNet";
            dataGridViewCellStyle23.Format = "#0.00%";
            dataGridViewCellStyle23.NullValue = null;
            this.RedemptionNet.DefaultCellStyle = dataGridViewCellStyle23;
            this.RedemptionNet.HeaderText = "פידיון נטו";
            this.RedemptionNet.Name = "RedemptionNet";
            this.RedemptionNet.ReadOnly = true;
            this.RedemptionNet.Width = 60;
            // 
            // TaxedCouponNet
            // 
            this.TaxedCouponNet.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.TaxedCouponNet.DataPropertyName = "TaxedCouponNet";
            dataGridViewCellStyle24.Format = "#0.00%";
            dataGridViewCellStyle24.NullValue = null;
            this.TaxedCouponNet.DefaultCellStyle = dataGridViewCellStyle24;
            this.TaxedCouponNet.HeaderText = "קופון נטו";
            this.TaxedCouponNet.Name = "TaxedCouponNet";
            this.TaxedCouponNet.ReadOnly = true;
            this.TaxedCouponNet.Width = 60;
            // 
            // ReceiptRealNet
            // 
            this.ReceiptRealNet.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ReceiptRealNet.DataPropertyName = "RealReceiptNet";
            dataGridViewCellStyle25.Format = "N2";
            dataGridViewCellStyle25.NullValue = null;
            this.ReceiptRealNet.DefaultCellStyle = dataGridViewCellStyle25;
            this.ReceiptRealNet.HeaderText = "תקבול ריאלי נטו";
            this.ReceiptRealNet.Name = "ReceiptRealNet";
            this.ReceiptRealNet.ReadOnly = true;
            this.ReceiptRealNet.Width = 60;
            // 
            // InflationFactor
            // 
            this.InflationFactor.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.InflationFactor.DataPropertyName = "InflationFactor";
            dataGridViewCellStyle26.Format = "#0.0000";
            dataGridViewCellStyle26.NullValue = null;
            this.InflationFactor.DefaultCellStyle = dataGridViewCellStyle26;
            this.InflationFactor.HeaderText = "גורם הצמדה עתידי";
            this.InflationFactor.Name = "InflationFactor";
            this.InflationFactor.ReadOnly = true;
            this.InflationFactor.Width = 60;
            // 
            // BondFlow
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.m_Grid1);
            this.Controls.Add(this.label1);
            this.Name = "BondFlow";
            this.Size = new System.Drawing.Size(648, 292);
            ((System.ComponentModel.ISupportInitialize)(this.m_Grid1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #endregion
    }
}

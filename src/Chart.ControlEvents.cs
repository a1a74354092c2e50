/*
 * Handles the chart control's user input, cluster changes, base-rate reference line and file
 * export. Cluster and chooser changes rebuild the item list and set m_NeedSetBaseRate;
 * SetBaseRatesView later consumes that flag, fills per-item base rates in the studies manager and
 * sets the chart's RefValue, which HandleChartNativePaint draws as a dashed line. Mouse-wheel,
 * arrow-key and bar-move handlers shift the visible bars and then save the view through the period
 * manager. Drag-and-drop places studies into chart areas or new areas according to the hit-test
 * under the cursor. Exports write a bitmap or CSV text after the user picks a path outside the
 * system folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using Aoc;
using Aoc.Core;
using Aoc.CoreClient;
using Easychart.Finance;
using Easychart.Finance.Win;
using Easychart.Finance.Objects;

using Solvelin.Ace.Util;
using Solvelin.Ace.UI.Analysis;

namespace Solvelin.Ace.UI
{
    /// <summary>
    /// Represents a chart control, with access to external formulas and drawing tools
    /// </summary>
    public partial class Chart : AceRTControlBase,IAocHistUpdatee
    {
        #region Private Methods

        private void SetClusterFields()
        {
            // The base field is looked up once and cached, so every later call reuses the same
            // FieldInfo instance.
            if (m_BaseField == null) m_BaseField = CoreClient.GetFieldInfo("base");
            // The cluster is reset to hold only the base field, so any fields inserted or chosen
            // elsewhere are dropped again.
            Cluster.Columns.Clear();
            Cluster.Columns.Add(m_BaseField);
            Cluster.HeadersOption.Clear();
            Cluster.HeadersOption.Add("none");
            Cluster.HeadersOption.Add("nototal");
        }

        #endregion
        #region ChartType

        public event EventHandler ChartModeChanged;
        protected void OnChartModeChanged(object sender, EventArgs e)
        {
            // The delegate is null while no handler is attached, so the check avoids a
            // NullReferenceException.
            if (ChartModeChanged != null) ChartModeChanged(sender, e);
        }

        #endregion
        #region Public members
        public override void OnClusterItemsChanged()
        {
            base.OnClusterItemsChanged();
            // A disposed control must not touch its cluster or child controls, so later
            // notifications are ignored.
            if (IsDisposed) return;
            try
            {
                var aceBar = MziGui.Application.AceBar;
                // When called off the UI thread, the whole method is queued onto the AceBar's
                // thread and re-entered there, so the code below only ever runs on the UI thread.
                if (aceBar != null && aceBar.InvokeRequired)
                {
                    aceBar.BeginInvoke(new Action(() =>
                                                  {
                                                      OnClusterItemsChanged();
                                                  }));
                    return;
                }
            }
            catch
            {
                // Any failure while reaching the application bar stops the update, leaving the
                // item list unchanged.
                return;
            }
            ItemList items = Cluster.GetItems();
            var nItems = new ItemInfoList();
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];
                ItemInfo itemInfo = CoreClient.GetItemInfo(item.Symbol);
                if (itemInfo == null)
                {
                    // Symbols unknown to the client still get an entry, with the symbol used for
                    // both constructor arguments, so the list keeps the same count and order as
                    // the cluster.
                    itemInfo = new ItemInfo(item.Symbol, item.Symbol);
                }
                nItems.Add(itemInfo);
            }
            ItemList = nItems;
            // Pens restored from a saved layout are applied once, after the items exist, and the
            // field is then cleared so later cluster changes keep the user's current pens.
            if (!String.IsNullOrEmpty(m_LayoutStudiesPens))
            {
                m_StudiesManager.StringToAreasPens(m_LayoutStudiesPens);
                m_Chart.AreasPens = m_StudiesManager.GetPens();
                m_LayoutStudiesPens = null;

            }
            // Only marks the base rates as stale; SetBaseRatesView does the work when it next
            // runs.
            NeedSetBaseRateView();
        }

        protected override void OnInsertFields(int index, FieldInfoList fieldInfoList)
        {
            SetClusterFields();
        }

        protected override void SetFieldChooserData(Field previousField, Field newField)
        {
            SetClusterFields();
        }

        protected override void DropCluster(String cluster)
        {
            try
            {
                // A cluster string that fails to parse is logged and ignored, so a bad drop leaves
                // the chart working.
                Cluster.Parse(cluster);
                SetClusterFields();
                // A fresh cluster id is requested after the fields are reset to the base field.
                Cluster.GetNewClusterId(true);
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, "Bad cluster dropped: " + cluster);
            }
        }

        #endregion
        #region Control Events
        private void m_Chart_AfterMoveChartXBars(object sender, EventArgs e)
        {
            // The view is saved before the period option changes, and the option becomes Auto
            // because a manually moved view no longer matches a preset period.
            m_ChartPeriodManager.SaveCurrentBarsView();
            ChartPeriodOption = ChartPeriodOption.Auto;
        }

        void m_Chart_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // Selection is refreshed on every mouse down; failures are logged only at verbose
                // level so a click never throws out of the handler.
                GetSelectedStudyDetails();
                OnSelectedStudyChanged(false);
            }
            catch (Exception ex)
            {
                Logger.WriteVerbose("Error: On mouse down: " + ex.Message);
            }
        }

        static FastOrder FastOrder
        {
            get { return Solvelin.Ace.UI.FastOrder.Instance; }
        }
        protected override void HandleDoubleClick(object sender, EventArgs e)
        {
            // Double-click ordering runs only when enabled, with a selected item and a last-used
            // account.
            if (!IsDoubleClickFastOrder) return;

            Item item = GetSelectedItem();
            if (item == null || String.IsNullOrEmpty(AceBase.LastAccountUsed)) return;
            var pnt = m_Chart.PointToClient(Cursor.Position);
            var hInfo = m_Chart.Chart.GetHitInfo(pnt.X, pnt.Y);
            // The hit-test must land on a formula with the cursor inside its data array, so the
            // rate read below is always in range.
            if (hInfo.Formula == null || hInfo.CursorPos < 0
                || hInfo.CursorPos >= hInfo.Data.Length)
                return;
            var rate = hInfo.Data[hInfo.CursorPos];
            Logger.WriteVerbose("Chart Doubleclick - Transmit Order");
            FastOrder.Context = new Context(AceBase.LastAccountUsed);
            // Holding Shift passes true as the last argument; a false result is only logged.
            if (
                !FastOrder.ApplyOrder(this, item, 0, (decimal)FixRateForOrder(item, rate), "", "",
                                      ModifierKeys == Keys.Shift))
                Logger.WriteVerbose("Chart - Transmit Order for {0} {1} fail", item.FullSymbol, FastOrder.Context.Symbol);
        }

        private double FixRateForOrder(Item item, double rate)
        {
            // NaN is returned as is, because formatting and parsing it would not give a usable
            // number.
            if (Double.IsNaN(rate)) return rate;
            var format = BursaTradePeriod.GetRecommendRateFormat(item, HistSqlDataKind.Close, rate);
            double fixedRate;
            // Rounds the rate by formatting it with the recommended format and parsing it back;
            // for a format of "0.00", 101.2349 becomes "101.23" and then 101.23. If the parse
            // fails the unrounded rate is returned.
            if (double.TryParse(rate.ToString(format), out fixedRate))
                return fixedRate;
            return rate;
        }


        void m_Chart_MouseWheel(object sender, MouseEventArgs e)
        {
            // Scroll direction follows the wheel sign: a delta of -120 with MouseWheelCandels of 5
            // gives -5 bars.
            int candels = Math.Sign(e.Delta) * MouseWheelCandels;
            // The mode passed on is 1 when neither or both are held, 0 for Control alone, and 2
            // for Alt alone.
            bool altKeyPress = ((ModifierKeys & System.Windows.Forms.Keys.Alt) != 0);
            bool ctrlKeyPress = ((ModifierKeys & System.Windows.Forms.Keys.Control) != 0);
            // Same mode rule as the keyboard handler, so Ctrl or Alt with the wheel behaves like
            // Ctrl or Alt with the arrow keys.
            int isLeftRightInvert = 1;
            if (ctrlKeyPress || altKeyPress)
            {
                if (altKeyPress != ctrlKeyPress)
                    isLeftRightInvert = ctrlKeyPress ? 0 : 2;
            }
            m_Chart.ChangeChartBarsView(isLeftRightInvert, candels);
            // The new bar range is saved so the period manager keeps what the user scrolled to.
            m_ChartPeriodManager.SaveCurrentBarsView();
        }

        void m_Chart_AfterMouseMove(object sender, MouseEventArgs e, FormulaHitInfo HitInfo)
        {
            ItemInfo item = MainItem;
            // Only the dividend study or the main study shows a tooltip; any other position clears
            // it below.
            if (item != null && HitInfo.Formula != null && (HitInfo.Formula.Name == StudiesManager.DividendStudyName || HitInfo.Formula.FormulaName == StudiesManager.MainStudyName))
            {
                var chartManager = m_HistManager as ChartHistoricalDataManager;
                if (chartManager == null)
                    return;
                DateTime start = m_Chart.Chart.IndexToDate(HitInfo.CursorPos);
                DateTime end = DateTime.MinValue;
                var cycle = m_Chart.CurrentDataCycle;
                // For bars longer than one day, the range runs from this bar's date to the day
                // before the next bar, so a dividend anywhere inside the bar is found. For daily
                // bars the end stays MinValue.
                if (cycle.CycleBase > DataCycleBase.DAY ||
                    (cycle.CycleBase == DataCycleBase.DAY && cycle.Repeat > 1))
                {

                    end = m_Chart.Chart.IndexToDate(HitInfo.CursorPos + 1);
                    end = end.AddDays(-1);
                }
                ChartPointInfo point = chartManager.GetItemRangeDateDividendInfo(item, start, end);
                if (point == null)
                    return;
                // The Hebrew text is a fixed prefix; the date and the close value from the
                // dividend point fill the placeholders.
                var tip = string.Format("דיבידנד : {0} {1}%'", point.Time.ToShortDateString(), point.Close);
                m_ToolTip.SetToolTip(m_Chart, tip);
                return;
            }
            // Clears any tooltip left from an earlier hover over a dividend.
            m_ToolTip.SetToolTip(m_Chart, String.Empty);
        }

        void m_ChartPeriodManager_DataChanged(object sender, EventArgs e)
        {
            try
            {
                // m_OnPeriodManagerDataChanged is true only while these updates run, and the
                // finally block clears it even when one of them throws.
                m_OnPeriodManagerDataChanged = true;
                UpdateChartPeriodOptionToolStrip();
                UpdateViewDateTimesValues();
                base.OnPropertyChanged();
            }
            finally
            {
                m_OnPeriodManagerDataChanged = false;
            }
        }

        void UpdateViewDateTimesValues()
        {
            // DateTime.MinValue marks an unset time, so the pickers are left alone until both ends
            // are known.
            if (m_ChartPeriodManager.ViewStartTime == DateTime.MinValue ||
                m_ChartPeriodManager.ViewEndTime == DateTime.MinValue)
                return;
            m_StartTimeToolStrip.Value = m_ChartPeriodManager.ViewStartTime;
            m_EndTimeToolStrip.Value = m_ChartPeriodManager.ViewEndTime;
        }

        private string HistSqlDataKindToHeb(HistSqlDataKind dk, ItemInfo itemi)
        {
            // Maps the displayed data kind to a Hebrew caption label; unlisted kinds give an empty
            // string, which the caption then omits.
            switch (dk)
            {
                case HistSqlDataKind.Unknown:
                    return "ס\"ת";
                case HistSqlDataKind.Change:
                    return "תשואה";
                case HistSqlDataKind.GovIntRate:
                    // GovIntRate gets a different label for the two bill index item types.
                    if (itemi != null && (itemi.ItemType == ItemType.BillsIndex || itemi.ItemType == ItemType.IndexBills))
                        return "ציפיות אינפלציה";
                    return "הפרש ממשלתי";
                case HistSqlDataKind.ClosedBasis:
                    return "שער מקור";
                case HistSqlDataKind.Duration:
                    return "מחמ";
                case HistSqlDataKind.SecurityMarketValue:
                    return "שווי שוק נייר";
                case HistSqlDataKind.PriceEarningsRatio:
                    return "מכפיל רווח";
                case HistSqlDataKind.Proportional:
                    return "מכפיל הון";
                case HistSqlDataKind.NAVx:
                    return "שער יחידה NAV";
                case HistSqlDataKind.DeemedRedeemRates:
                    return "שער פדיון";
                default:
                    return String.Empty;

            }
        }
        public override string Caption
        {
            get
            {
                // With no items the plain base caption is shown.
                if (ItemList == null || ItemList.Count == 0)
                    return base.Caption;
                #region Show display data kind
                string c = "";
                string display = HistSqlDataKindToHeb(DisplayedDataKind, MainItem);
                if (!String.IsNullOrEmpty(display))
                    c += "(" + display + ") ";
                #endregion
                // A non-Auto period adds its enum description and a slash, so the caption reads
                // like "(label) period/cycle - base caption".
                if (ChartPeriodOption != ChartPeriodOption.Auto)
                    c = c + Reflection.GetEnumValueDescription(ChartPeriodOption) + "/";
                c += DataCycleToolStrip.Text;
                // When nothing was added, the base caption is returned without a leading
                // separator.
                if (!String.IsNullOrEmpty(c)) return c + " - " + base.Caption;
                return base.Caption;
            }
        }

        protected override bool SetItemFromChooser(Item previousItem, Item newItem)
        {
            Item item = newItem;
            if (item == null)
                return false;
            // The current list is copied so it stays untouched until ReplaceItemCluster applies
            // the new one.
            ItemInfoList nList = new ItemInfoList();
            nList.AddRange(ItemList);
            ItemInfo itemInfo = CoreClient.GetItemInfo(newItem.Symbol);
            // Unknown symbols and chain items are refused, and the chooser gets false.
            if (itemInfo == null || itemInfo.IsChain)
                return false;
            if (previousItem == null)
            {
                nList.Add(itemInfo);
            }
            else
            {
                ItemInfo previousItemInfo = CoreClient.GetItemInfo(previousItem.Symbol);
                // The new item takes the previous item's position; if the previous item is not in
                // the list, the new one is appended.
                int i = nList.IndexOf(previousItemInfo);
                if (i > -1)
                    nList[i] = itemInfo;
                else nList.Add(itemInfo);
            }
            ReplaceItemCluster(nList);
            return true;
        }

        protected override void OnLockedChanged()
        {
            // Locking the control turns off user edits in the manager before the base class
            // reacts.
            if (m_Manager != null)
                m_Manager.AllowUserChanges = !Locked;
            base.OnLockedChanged();
        }

        void OnAfterInitialize()
        {
            // Drawing objects are loaded and the view reset before the cluster fields and cluster
            // id are set.
            LoadDrawObjectsXmlElements();
            if (m_ChartPeriodManager != null)
                m_ChartPeriodManager.ForceResetCurrentChartView();

            SetClusterFields();
            Cluster.GetNewClusterId(true);
        }

        protected override void HandleDragDrop(object sender, DragEventArgs e)
        {

            if (e.Data.GetDataPresent(typeof(List<StudyInfo>)))
            {
                var list = e.Data.GetData(typeof(List<StudyInfo>)) as List<StudyInfo>;
                // Only a drag of exactly one non-null study is accepted.
                if (list == null || list.Count != 1 || list[0] == null)
                    return;
                var formula = GetBaseStudy(list[0]);
                if (formula == null)
                    return;
                Point pnt = PointToClient(Cursor.Position);
                var hInfo = m_Chart.Chart.GetHitInfo(pnt.X, pnt.Y);
                int areaIndex = -1;
                if (hInfo.Area != null)
                    areaIndex = m_Chart.Chart.Areas.IndexOf(hInfo.Area);
                // Drops on a Y axis are ignored.
                if (hInfo.AxisY != null)
                    return;
                // Outside any area the study gets a new area at the end; on an area's X axis it
                // gets a new area right after that area; inside an area it joins that area.
                if (areaIndex < 0)
                {
                    m_StudiesManager.AddNewStudyArea(formula);
                    return;
                }
                else
                {

                    if (hInfo.AxisX == null)
                        m_StudiesManager.AddStudyToArea(areaIndex, formula);
                    else
                        m_StudiesManager.AddNewStudyArea(areaIndex + 1, formula);

                }
                // The dropped study becomes the selection, so it is highlighted at once.
                m_SelectedStudy = formula;
                OnSelectedStudyChanged(true);
                return;
            }
            base.HandleDragDrop(sender, e);
        }

        protected override void HandleDragOver(object sender, DragEventArgs e)
        {
            // These are the standard DragEventArgs.KeyState bits for the left mouse button, Shift,
            // Ctrl and Alt.
            const int leftButtonState = 1, shiftKeyState = 4, ctrlKeyState = 8, altKeyState = 32;
            if (Locked)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            if (e.Data.GetDataPresent(typeof(List<StudyInfo>)))
            {
                Point pnt = PointToClient(Cursor.Position);
                var hInfo = m_Chart.Chart.GetHitInfo(pnt.X, pnt.Y);
                int areaIndex = -1;
                if (hInfo.Area != null)
                    areaIndex = m_Chart.Chart.Areas.IndexOf(hInfo.Area);
                // The effect matches HandleDragDrop: None on a Y axis or outside areas, Copy on an
                // X axis where a new area is made, and Move inside an area.
                e.Effect = DragDropEffects.Move;
                if (areaIndex < 0 || hInfo.AxisY != null)
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }
                if (hInfo.AxisX != null)
                {
                    e.Effect = DragDropEffects.Copy;
                }
                return;
            }

            // With ten or more items, a cluster drag with the left button plus Shift or Ctrl, in
            // any mix with Alt, is refused; Alt alone or no modifier goes on to the base handler.
            if (ItemList != null && ItemList.Count >= 10 && IsDragDropClusterKind(e.Data) && (
            e.KeyState == (leftButtonState | ctrlKeyState) ||
            e.KeyState == (leftButtonState | shiftKeyState) ||
            e.KeyState == (leftButtonState | shiftKeyState | ctrlKeyState) ||
            e.KeyState == (leftButtonState | shiftKeyState | altKeyState) ||
            e.KeyState == (leftButtonState | ctrlKeyState | altKeyState) ||
            e.KeyState == (leftButtonState | shiftKeyState | ctrlKeyState | altKeyState)))
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            base.HandleDragOver(sender, e);
        }

        void m_Chart_ViewChanged(object sender, ViewChangedArgs e)
        {
            ShowControlSelectedStudy();
            // Each view change recomputes the first-bar reference value, so the percent baseline
            // follows scrolling.
            SetFirstBarBaseRateValue();
        }

        void m_Chart_StatisticClosed(object sender, EventArgs e)
        {
            // The hidden state is stored and published so saved properties match the closed
            // window.
            ShowStatisticWindowType = ShowStatisticType.Hide;
            OnPropertyChanged();
        }

        void m_Chart_OnSaveChartProperties(object sender, EventArgs e)
        {

            // Nothing is done when the chart's default formulas already match the studies manager.
            if (m_Chart.DefaultFormulas == m_StudiesManager.AreaStudiesToString()) return;
            m_StudiesManager.SetStudies(m_Chart.DefaultFormulas);
            bool clusterChanged = false;
            // Starts at 1 so the first entry in ItemList is never removed; i is decremented after
            // each removal because the next item shifts into that index.
            for (int i = 1; i < ItemList.Count; i++)
            {
                ItemInfo item = ItemList[i];
                if (!m_StudiesManager.ItemExist(0, item))
                {
                    // Removing the main item is logged as an exception but still carried out.
                    if (item == MainItem)
                        Logger.WriteException(new System.Exception("Chart: try to remove main item"));
                    RemoveItem(item);
                    i--;
                    clusterChanged = true;
                }
            }
            // The cluster is rebuilt only when at least one item was removed.
            if (clusterChanged)
                ReplaceItemCluster(ItemList);
            OnPropertyChanged();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {


            #region Localize Key bindings

            // The arrow keys move by the same number of bars as one wheel notch.
            int candels = MouseWheelCandels;

            bool shiftKeyPress = ((keyData & Keys.Shift) != 0);
            // The mode is 0 for Control alone, 2 for Alt alone and 1 otherwise.
            bool altKeyPress = ((keyData & Keys.Alt) != 0);
            bool ctrlKeyPress = ((keyData & Keys.Control) != 0);

            Logger.WriteLine("keydata={0} - {1},{2},{3},{4}, {5}", keyData, shiftKeyPress, altKeyPress, ctrlKeyPress, keyData & Keys.Right, (keyData & Keys.Right));
            bool recalculated = false;

            switch (keyData)
            {
                case Keys.Delete:
                    if (Locked)
                    {
                        System.Media.SystemSounds.Beep.Play();
                        return true;
                    }
                    DeleteSelectedStudy();
                    break;
                case Keys.Left:
                // These flag combinations have the same value as Keys.Left (1 + 4 + 32 = 37), so
                // each case means Left plus Shift, Control or Alt.
                case (Keys.LButton | Keys.MButton | Keys.Space | Keys.Shift):
                case (Keys.LButton | Keys.MButton | Keys.Space | Keys.Control):
                case (Keys.LButton | Keys.MButton | Keys.Space | Keys.Alt):
                    {
                        // With any modifier the bars shift using the same mode as the wheel, where
                        // Shift alone gives mode 1; a bare Left only moves the cursor one bar back
                        // and swallows the key.
                        if (ctrlKeyPress || altKeyPress || shiftKeyPress)
                        {
                            int isLeftRightInvert = 1;
                            if (altKeyPress != ctrlKeyPress)
                                isLeftRightInvert = ctrlKeyPress ? 0 : 2;
                            m_Chart.ChangeChartBarsView(isLeftRightInvert, candels);
                            recalculated = true;
                        }
                        else
                        {
                            m_Chart.AdjustCursorByPos(-1, 0);
                            return true;
                        }
                    }
                    break;
                case Keys.Right:
                // These combinations equal Keys.Right (1 + 2 + 4 + 32 = 39) plus a modifier.
                case (Keys.LButton | Keys.RButton | Keys.MButton | Keys.Space | Keys.Shift):
                case (Keys.LButton | Keys.RButton | Keys.MButton | Keys.Space | Keys.Control):
                case (Keys.LButton | Keys.RButton | Keys.MButton | Keys.Space | Keys.Alt):
                    {
                        if (ctrlKeyPress || altKeyPress || shiftKeyPress)
                        {
                            int isLeftRightInvert = 1;
                            if (altKeyPress != ctrlKeyPress)
                                isLeftRightInvert = ctrlKeyPress ? 0 : 2;
                            // The bar count is negated, so Right shifts the opposite way to Left.
                            m_Chart.ChangeChartBarsView(isLeftRightInvert, candels * -1);
                            recalculated = true;
                        }
                        else
                        {
                            m_Chart.AdjustCursorByPos(1, 0);
                            return true;
                        }
                    }
                    break;
            }//switch

            // A shifted view is saved and the key reported as handled; every other key goes to the
            // base class.
            if (recalculated)
            {
                m_ChartPeriodManager.SaveCurrentBarsView();
                return true;
            }
            #endregion

            return base.ProcessCmdKey(ref msg, keyData);
        }



        #endregion
        #region Overriding base public members

        public override Item GetActiveItem()
        {
            // With no pending item, the chart's selected item is preferred; otherwise the base
            // class decides.
            Item active = GetPendingItem();
            if (active == null)
            {
                Item selectedItem = GetSelectedItem();
                if (selectedItem != null)
                    return selectedItem;
            }
            return base.GetActiveItem();
        }


        public override object GetSyncValue(string kind)
        {
            // Item sync uses the base active item, so the chart's selection never drives other
            // linked controls.
            if (kind == Sync.kItem)
                return base.GetActiveItem();
            return base.GetSyncValue(kind);
        }

        #endregion
        #region refresh Base Rate view values
        private void NeedSetBaseRateView()
        {
            // Only sets the flag; the work happens in SetBaseRatesView.
            m_NeedSetBaseRate = true;
        }
        void SetBaseRatesView()
        {
            // The flag is cleared at once, so each NeedSetBaseRateView call leads to at most one
            // recomputation.
            if (!m_NeedSetBaseRate || MainItem == null) return;
            m_NeedSetBaseRate = false;
            bool skipped = false;
            var cycle = IsHistCycle;
            if (cycle)
            {
                if (!BaseRateIsFirstBar)
                {
                    try
                    {
                        // The base bar is the one just before the view start, clamped to 0; if the
                        // view starts at bar 10, the rate at bar 9 is used.
                        int index = m_Chart.Chart.DateToIndex(m_Chart.StartTime) - 1;
                        if (index < 0)
                            index = 0;
                        for (int i = 0; i < m_Chart.Chart.MainArea.FormulaDataArray.Count; i++)
                        {
                            FormulaData fd = m_Chart.Chart.MainArea.FormulaDataArray[i];
                            string formulaName = fd.ParentFormula.FormulaName.ToUpper();
                            // Only the main series and the item comparison series get base rates;
                            // the rest are skipped and counted as skipped.
                            if (!formulaName.Contains(StudiesManager.ItemCStudyName) &&
                                formulaName != "MAIN") { skipped = true; continue; }
                            
                            string symbol;
                            if (formulaName == "MAIN")
                                symbol = m_Chart.Symbol;
                            else
                                symbol = fd.ParentFormula.GetParam("StockCode");
                            double rate = 0;
                            // A stored rate is kept; a missing or NaN rate is taken from the base
                            // bar, or stays 0 when that bar is past the data.
                            if (!m_StudiesManager.TryGetItemBaseRate(symbol, out rate, cycle) || double.IsNaN(rate))
                            {
                                if (index < fd.Data.Length)
                                    rate = fd.Data[index];
                                m_StudiesManager.SetItemBaseRate(symbol, rate, cycle);
                            }
                        }
                    } catch { }
                }
                else m_StudiesManager.ResetBaseRates(cycle);
            }
            else
            {
                // Outside the historical cycle, rates come from each item's last base-field value
                // in the cluster.
                m_StudiesManager.ResetBaseRates(cycle);
                if (m_BaseField != null)
                {
                    for (int i = 0; i < m_ItemList.Count; i++)
                    {
                        Item item = new Item(m_ItemList[i].Symbol);
                        string value = Cluster.GetLastUpdatedValue(item, m_BaseField);
                        if (String.IsNullOrEmpty(value)) { skipped = true; continue; }
                        // A percent sign is stripped before parsing, so "2.5%" becomes 2.5; empty
                        // or unparsable values are skipped.
                        value = value.Replace("%", "");
                        double result;
                        if (!double.TryParse(value, out result)) { skipped = true; continue; }
                        m_StudiesManager.SetItemBaseRate(item, result, cycle);
                    }
                }
                else skipped=true;
            }
            double BaseRate = double.NaN;
            // In first-bar mode with a historical cycle the reference stays NaN here, and
            // SetFirstBarBaseRateValue sets it from the view instead.
            if (!BaseRateIsFirstBar || !cycle)
            if (!m_StudiesManager.TryGetItemBaseRate(new Item(MainItem.Symbol), out BaseRate, cycle))
            {
                skipped = true;
                BaseRate = double.NaN;
            }
            // RefValue is also what HandleChartNativePaint draws; NaN hides the base-rate line.
            m_Chart.Chart.RefValue = BaseRate;
            m_StudiesManager.UpdateMainAreaView(cycle);
            m_Chart.NeedRedraw();
            // The skipped flag only affects logging; whatever rates were found are still used.
            if (skipped) Logger.WriteVerbose("Fail to update items base rate - main={0}", MainItem == null ? "no item" : MainItem.Symbol);
        }
        #endregion
        #region update chart view
        private void SetFirstBarBaseRateValue()
        {
            double BaseRate = double.NaN;
            // When not shown as percent the reference is cleared to NaN; in percent mode it is
            // changed only in first-bar historical mode.
            if (ShowAsPercent)
            {
                if (!BaseRateIsFirstBar || !IsHistCycle) return;
                // The bar before the view start is used, clamped to 0, matching SetBaseRatesView.
                int index = m_Chart.Chart.DateToIndex(m_Chart.StartTime) - 1;
                if (index < 0)
                    index = 0;
                // If the first main formula's close data is too short, the reference becomes NaN
                // and no line is drawn.
                if (m_Chart.Chart.MainArea.Formulas[0].CLOSE.Length > index)
                    BaseRate = m_Chart.Chart.MainArea.Formulas[0].CLOSE[index];
            }
            m_Chart.Chart.RefValue = BaseRate;
        }

        private void HandleChartNativePaint(object sender, NativePaintArgs e)
        {
            // No line is drawn without a main item, with the base line turned off, or when the
            // main item has no data.
            if (MainItem == null || !m_ShowBaseRateLine || ChartDataManager.DataManager.IsEmpty(MainItem))
                return;
            try
            {
                double baseRate = m_Chart.Chart.RefValue;
                if (double.IsNaN(baseRate)) return;
                var pnt0 = m_Chart.Chart.GetPointAt(m_Chart.Chart.StartTime, baseRate);
                // The line starts at the left edge and, when an area exists, ends where the first
                // area's Y axis begins, so it never crosses the axis labels.
                pnt0.X = 0;
                var pnt1 = m_Chart.Chart.GetPointAt(m_Chart.Chart.EndTime, baseRate);
                if (m_Chart.Chart.Areas.Count > 0)
                    pnt1.X = m_Chart.Width - m_Chart.Chart.Areas[0].AxisY.Width;
                DrawStyle axisStyle = GetDrawStyle("BaseRate");
                using (var pen1 = new Pen(axisStyle.BackColor))
                {
                    pen1.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    e.Graphics.DrawLine(pen1, pnt0, pnt1);
                }
            }
            catch (Exception ex)
            {
                // Paint errors are logged and dropped so painting goes on.
                Logger.WriteVerbose("Chart.HandleChartNativePaint: " + ex.Message);
            }
        }
        #endregion
        #region export bitmap
        private string GetMainItemCaption()
        {
            // Null when there is no main item.
            string name = null;
            ItemInfo mainItem = this.MainItem;
            if (mainItem != null)
            {
                name = mainItem.Name;
            }
            return name;
        }

        /// <summary>
        /// Export To Bitmap
        /// </summary>
        public void ExportToBitmap()
        {
            //Start export flow
            SaveFileDialog dialog = new SaveFileDialog();
            // The suggested name is built from "chart" and the main item's name.
            dialog.DefaultExt = "bmp";
            dialog.Filter = "Object File(*.bmp)|*.bmp";
            string defaultFileName = FieldGraphHelper.GetDefaultFileName("chart", GetMainItemCaption(), ".bmp");
            dialog.FileName = defaultFileName;
            if (dialog.ShowDialog() != DialogResult.OK)
                return;
            else
            {
                defaultFileName = dialog.FileName;
                // Saving into the system folder is refused with a message naming the run
                // directory.
                if (AceFile.Instance.IsSysPath(defaultFileName))
                {
                    string msg = "לא ניתן לשמור קבצים למחיצת " + AceFile.Instance.RunDir;
                    AceMessageBox.Show(MziGui.Application.Caption, msg);
                    return;
                }
                System.Drawing.Bitmap result = m_Chart.Chart.GetMemBitmap();
                // A write failure is shown to the user and logged, and the file is not opened.
                if (!AceFile.Instance.TryWriteUserImage(null, result, defaultFileName))
                {
                    AceMessageBox.Show("גרף", "לא ניתן לכתוב לקובץ " + defaultFileName);
                    Logger.WriteError("Chart: fail to write file {0}", defaultFileName);
                    return;
                }
                // The saved file is opened with the program the shell associates with its
                // extension.
                System.Diagnostics.Process.Start(defaultFileName);
            }
        }
        public void CopyBitmapToClipboard()
        {
            // The same in-memory bitmap used for the file export is put on the clipboard.
            System.Windows.Forms.Clipboard.SetImage(m_Chart.Chart.GetMemBitmap());
        }
        public void ExportToExcel()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.DefaultExt = "csv";
            dialog.Filter = "Object File(*.csv)|*.csv";
            // The CSV export follows the same flow as ExportToBitmap, but writes text from
            // ChartExcelExportManager.
            string defaultFileName = FieldGraphHelper.GetDefaultFileName("chart", GetMainItemCaption(), ".csv");
            dialog.FileName = defaultFileName;
            if (dialog.ShowDialog() != DialogResult.OK)
                return;
            else
            {
                defaultFileName = dialog.FileName;
                if (AceFile.Instance.IsSysPath(defaultFileName))
                {
                    string msg = "לא ניתן לשמור קבצים למחיצת " + AceFile.Instance.RunDir;
                    AceMessageBox.Show(MziGui.Application.Caption, msg);
                    return;
                }
                ChartExcelExportManager excelManager = new ChartExcelExportManager(m_Chart);
                string contents = excelManager.GetChartDataText();
                // The text is written with Encoding.Default, the system's default code page on
                // .NET Framework.
                if (!AceFile.Instance.TryWriteUserFile(null, defaultFileName, contents, System.Text.Encoding.Default))
                {
                    AceMessageBox.Show("גרף", "לא ניתן לכתוב לקובץ " + defaultFileName);
                    Logger.WriteError("Chart: fail to write file {0}", defaultFileName);
                    return;
                }
                System.Diagnostics.Process.Start(defaultFileName);
            }
        }
        #endregion
        #region Resize logic
        protected override void OnSizeChanged(EventArgs e)
        {
            // The base class handles the resize first, then the chart's own resize handling runs.
            base.OnSizeChanged(e);
            HandleOnSizeChanged();
        }
        #endregion

    }
}

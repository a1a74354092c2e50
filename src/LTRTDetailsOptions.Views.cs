/*
 * Backs a details control for option and future instruments, showing live values through labels
 * that are each bound to a named field. InitializeRTLables looks those field descriptors up
 * through CoreClient. When the instrument changes, OnClusterChanged classifies it as Future, Call
 * or Put, and SetDisplay or DisplayViewPanel then show the matching panel. Whenever the view mode
 * changes, the SelectedViewMode setter and the two mode radio buttons stay in step, and
 * DisplayViewPanel hides every panel through CleanView before showing one. Scenario radio buttons
 * switch among four table layouts, and drag events are passed on to a parent AceRTControlBase.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using Solvelin.SDK;
using Infragistics.Win.UltraWinGrid;
using Aoc.Core;
using Aoc.Mz;
using Solvelin.Ace.UI.Dialogs;

namespace Solvelin.Ace.UI
{
    public partial class LTRTDetailsOptions : LTRTDetailsBase
    {
        /// <summary>
        /// This method is used to Initialize the fields of the RT labels
        /// </summary>
        public override void InitializeRTLables()
        {
            // The early return makes repeat calls cheap, but it depends on expiredDateRTLable
            // being the first label assigned. If GetFieldInfo returned null for "expiration_date",
            // the guard would not trip, and every descriptor would be looked up again on the next
            // call.
            if (expiredDateRTLable.Field != null)
                return;
            // Each label gets the descriptor that GetFieldInfo returns for a field name, always
            // passing an empty second argument. Several names ("Volume", "Value", "TradesCount",
            // "Bid", "Ask", "Base", "LastTrade", "margin_max") are bound to more than one label,
            // so the rate, put/call and future sections show the same value in separate controls.
            expiredDateRTLable.Field = CoreClient.GetFieldInfo("expiration_date", "");
            expiredDaysRTLable.Field = CoreClient.GetFieldInfo("DaysTillExp", "");
            minMoveRTLable.Field = CoreClient.GetFieldInfo("min_size_rezef", "");
            exMoveRTLable.Field = CoreClient.GetFieldInfo("max_size_rezef", "");
            openPositionRTLable.Field = CoreClient.GetFieldInfo("open_pos", "");
            diffPercentBeforeYesterdayRTLable.Field = CoreClient.GetFieldInfo("open_pos_pcg", "");
            updateTimeRTLable.Field = CoreClient.GetFieldInfo("UpdateTime", "");
            phaseRTLable.Field = CoreClient.GetFieldInfo("trade_status_stage", "");
            stateRTLable.Field = CoreClient.GetFieldInfo("trade_status_break", "");
            baseRTLable.Field = CoreClient.GetFieldInfo("Base", "");
            openRTLable.Field = CoreClient.GetFieldInfo("Open", "");
            volumeRTLable.Field = CoreClient.GetFieldInfo("Volume", "");
            exValRTLable.Field = CoreClient.GetFieldInfo("Value", "");
            dealsRTLable.Field = CoreClient.GetFieldInfo("TradesCount", "");
            highRTLable.Field = CoreClient.GetFieldInfo("High", "");
            lowRTLable.Field = CoreClient.GetFieldInfo("Low", "");
            last2RTLable.Field = CoreClient.GetFieldInfo("PrevPrevTrade", "");
            last1RTLable.Field = CoreClient.GetFieldInfo("PrevTrade", "");
            avgRTLable.Field = CoreClient.GetFieldInfo("average_rate", "");
            lastRTLable.Field = CoreClient.GetFieldInfo("LastTrade", "");
            jamboRTLable.Field = CoreClient.GetFieldInfo("jumbo", "");
            timeRTLable.Field = CoreClient.GetFieldInfo("LastTradeTime", "");
            openPercentRTLable.Field = CoreClient.GetFieldInfo("open_pcg", "");
            highPercentRTLable.Field = CoreClient.GetFieldInfo("high_pcg", "");
            lowPercentRTLable.Field = CoreClient.GetFieldInfo("low_pcg", "");
            last2PercentRTLable.Field = CoreClient.GetFieldInfo("last2_pcg", "");
            last1PercentRTLable.Field = CoreClient.GetFieldInfo("last1_pcg", "");
            avgPercentRTLable.Field = CoreClient.GetFieldInfo("average_rate_pcg", "");
            lastPercentRTLable.Field = CoreClient.GetFieldInfo("PercentChange", "");
            quantityRTLable.Field = CoreClient.GetFieldInfo("last_trans_size", "");
            buyRate1RTLable.Field = CoreClient.GetFieldInfo("Bid", "");
            buyRate2RTLable.Field = CoreClient.GetFieldInfo("Bid2", "");
            buyRate3RTLable.Field = CoreClient.GetFieldInfo("Bid3", "");
            sellRate1RTLable.Field = CoreClient.GetFieldInfo("Ask", "");
            sellRate2RTLable.Field = CoreClient.GetFieldInfo("Ask2", "");
            sellRate3RTLable.Field = CoreClient.GetFieldInfo("Ask3", "");
            sellQuantity1RTLable.Field = CoreClient.GetFieldInfo("AskQ", "");
            sellQuantity2RTLable.Field = CoreClient.GetFieldInfo("AskQ2", "");
            sellQuantity3RTLable.Field = CoreClient.GetFieldInfo("AskQ3", "");
            buyQuantity1RTLable.Field = CoreClient.GetFieldInfo("BidQ", "");
            buyQuantity2RTLable.Field = CoreClient.GetFieldInfo("BidQ2", "");
            buyQuantity3RTLable.Field = CoreClient.GetFieldInfo("BidQ3", "");
            volumeRTLable.Field = CoreClient.GetFieldInfo("Volume", "");
            exValRTLable.Field = CoreClient.GetFieldInfo("Value", "");
            dealsRTLable.Field = CoreClient.GetFieldInfo("TradesCount", "");
            baseRateRTLable.Field = CoreClient.GetFieldInfo("Base", "");
            lastRateRTLable.Field = CoreClient.GetFieldInfo("LastTrade", "");
            buyRateRTLable.Field = CoreClient.GetFieldInfo("Bid", "");
            sellRateRTLable.Field = CoreClient.GetFieldInfo("Ask", "");
            baseRateRTLable.Field = CoreClient.GetFieldInfo("Base", "");
            volumePutCallRTLable.Field = CoreClient.GetFieldInfo("Volume", "");
            dealsPutCallRTLable.Field = CoreClient.GetFieldInfo("TradesCount", "");
            returnPutCallRTLable.Field = CoreClient.GetFieldInfo("Value", "");
            bAndSValueRTLable.Field = CoreClient.GetFieldInfo("bs_price", "");
            diffRateBSRTLable.Field = CoreClient.GetFieldInfo("bs_price_diff", "");
            standardDevRTLable.Field = CoreClient.GetFieldInfo("iv", "");
            cpRateRTLable.Field = CoreClient.GetFieldInfo("cp_parity", "");
            collateralsRTLable.Field = CoreClient.GetFieldInfo("margin_max", "");
            omegaRTLable.Field = CoreClient.GetFieldInfo("Omega", "");
            deltaRTLable.Field = CoreClient.GetFieldInfo("Delta", "");
            gamaRTLable.Field = CoreClient.GetFieldInfo("Gamma", "");
            tetaRTLable.Field = CoreClient.GetFieldInfo("Theta", "");
            vegaRTLable.Field = CoreClient.GetFieldInfo("Vega", "");
            marketValueRTLable.Field = CoreClient.GetFieldInfo("last_known", "");
            maxCollateralsRTLable.Field = CoreClient.GetFieldInfo("margin_max", "");
            // The scenario labels are numbered to match the fields, so scenarioN is bound to
            // "MarginN" for N from 1 to 44. These four-dozen bindings are what the four scenario
            // table layouts switch between below.
            scenario1RTLable.Field = CoreClient.GetFieldInfo("Margin1", "");
            scenario2RTLable.Field = CoreClient.GetFieldInfo("Margin2", "");
            scenario3RTLable.Field = CoreClient.GetFieldInfo("Margin3", "");
            scenario4RTLable.Field = CoreClient.GetFieldInfo("Margin4", "");
            scenario5RTLable.Field = CoreClient.GetFieldInfo("Margin5", "");
            scenario6RTLable.Field = CoreClient.GetFieldInfo("Margin6", "");
            scenario7RTLable.Field = CoreClient.GetFieldInfo("Margin7", "");
            scenario8RTLable.Field = CoreClient.GetFieldInfo("Margin8", "");
            scenario9RTLable.Field = CoreClient.GetFieldInfo("Margin9", "");
            scenario10RTLable.Field = CoreClient.GetFieldInfo("Margin10", "");
            scenario11RTLable.Field = CoreClient.GetFieldInfo("Margin11", "");
            scenario12RTLable.Field = CoreClient.GetFieldInfo("Margin12", "");
            scenario13RTLable.Field = CoreClient.GetFieldInfo("Margin13", "");
            scenario14RTLable.Field = CoreClient.GetFieldInfo("Margin14", "");
            scenario15RTLable.Field = CoreClient.GetFieldInfo("Margin15", "");
            scenario16RTLable.Field = CoreClient.GetFieldInfo("Margin16", "");
            scenario17RTLable.Field = CoreClient.GetFieldInfo("Margin17", "");
            scenario18RTLable.Field = CoreClient.GetFieldInfo("Margin18", "");
            scenario19RTLable.Field = CoreClient.GetFieldInfo("Margin19", "");
            scenario20RTLable.Field = CoreClient.GetFieldInfo("Margin20", "");
            scenario21RTLable.Field = CoreClient.GetFieldInfo("Margin21", "");
            scenario22RTLable.Field = CoreClient.GetFieldInfo("Margin22", "");
            scenario23RTLable.Field = CoreClient.GetFieldInfo("Margin23", "");
            scenario24RTLable.Field = CoreClient.GetFieldInfo("Margin24", "");
            scenario25RTLable.Field = CoreClient.GetFieldInfo("Margin25", "");
            scenario26RTLable.Field = CoreClient.GetFieldInfo("Margin26", "");
            scenario27RTLable.Field = CoreClient.GetFieldInfo("Margin27", "");
            scenario28RTLable.Field = CoreClient.GetFieldInfo("Margin28", "");
            scenario29RTLable.Field = CoreClient.GetFieldInfo("Margin29", "");
            scenario30RTLable.Field = CoreClient.GetFieldInfo("Margin30", "");
            scenario31RTLable.Field = CoreClient.GetFieldInfo("Margin31", "");
            scenario32RTLable.Field = CoreClient.GetFieldInfo("Margin32", "");
            scenario33RTLable.Field = CoreClient.GetFieldInfo("Margin33", "");
            scenario34RTLable.Field = CoreClient.GetFieldInfo("Margin34", "");
            scenario35RTLable.Field = CoreClient.GetFieldInfo("Margin35", "");
            scenario36RTLable.Field = CoreClient.GetFieldInfo("Margin36", "");
            scenario37RTLable.Field = CoreClient.GetFieldInfo("Margin37", "");
            scenario38RTLable.Field = CoreClient.GetFieldInfo("Margin38", "");
            scenario39RTLable.Field = CoreClient.GetFieldInfo("Margin39", "");
            scenario40RTLable.Field = CoreClient.GetFieldInfo("Margin40", "");
            scenario41RTLable.Field = CoreClient.GetFieldInfo("Margin41", "");
            scenario42RTLable.Field = CoreClient.GetFieldInfo("Margin42", "");
            scenario43RTLable.Field = CoreClient.GetFieldInfo("Margin43", "");
            scenario44RTLable.Field = CoreClient.GetFieldInfo("Margin44", "");
            // The labels prefixed with f belong to the future calculated-data section. They reuse
            // the basic rate field names and add implied and Black-Scholes-style fields such as
            // "implied_interest" and "bs_price_gap_pcg".
            fHighRateRTLabel.Field = CoreClient.GetFieldInfo("High", "");
            fLowRateRTLabel.Field = CoreClient.GetFieldInfo("Low", "");
            fOpenRateRTLabel.Field = CoreClient.GetFieldInfo("Open", "");
            fLast2RateRTLabel.Field = CoreClient.GetFieldInfo("PrevPrevTrade", "");
            fLast1RateRTLabel.Field = CoreClient.GetFieldInfo("PrevTrade", "");
            fLastRateRTLabel.Field = CoreClient.GetFieldInfo("LastTrade", "");
            fBaseRateRTLabel.Field = CoreClient.GetFieldInfo("Base", "");
            fBuyRateRTLabel.Field = CoreClient.GetFieldInfo("Bid", "");
            fSellRateRTLabel.Field = CoreClient.GetFieldInfo("Ask", "");
            fVolumeRTLabel.Field = CoreClient.GetFieldInfo("Volume", "");
            fDealsRTLabel.Field = CoreClient.GetFieldInfo("TradesCount", "");
            fReturnRTLabel.Field = CoreClient.GetFieldInfo("Value", "");
            fCalcRateRTLabel.Field = CoreClient.GetFieldInfo("bs_price", "");
            fDiffBSRateRTLabel.Field = CoreClient.GetFieldInfo("bs_price_diff", "");
            fPrecentageRTLabel.Field = CoreClient.GetFieldInfo("bs_price_gap_pcg", "");
            fIntrestRTLabel.Field = CoreClient.GetFieldInfo("implied_interest", "");
            fExpectedIndexRTLabel.Field = CoreClient.GetFieldInfo("implied_underlying", "");
            fNeededIncreaseRTLabel.Field = CoreClient.GetFieldInfo("Delta", "");

        }
        /// <summary>
        /// Set the OptionType from the current item
        /// </summary>
        /// <param name="currentItem"></param>
        private void SetOptionType(ItemInfo currentItem)
        {
            // The "IsCall" descriptor is fetched lazily the first time it is needed and cached in
            // isCallField. Later calls reuse it, so the lookup happens at most once while the
            // lookup returns non-null.
            if (isCallField == null)
                isCallField = CoreClient.GetFieldInfo("IsCall", "");
            // Futures are recognised by item type alone, so the call/put field is never read for
            // them.
            if (currentItem.ItemType == ItemType.Future)
                optionType = OptionType.Future;
            else if ((string)CoreClient.GetData(currentItem, isCallField, null) == "True")
                optionType = OptionType.Call;
            else
                optionType = OptionType.Put;
        }
        /// <summary>
        /// Set the curentView on the actual control ViewPanel 
        /// </summary>
        private void SetDisplay()
        {
            // This only acts while the calculated-data mode is selected; in rate mode the panels
            // are left exactly as they are. It toggles just the two calculated panels and never
            // touches recentOptionPanel.
            if (calcDataRadioButton.Checked)
            {
                if (optionType == OptionType.Future)
                {
                    futureCalcDataPanel.Visible = true;
                    calculatedDataPutCallPanel.Visible = false;
                }
                else
                {
                    futureCalcDataPanel.Visible = false;
                    calculatedDataPutCallPanel.Visible = true;
                }
            }
        }
        /// <summary>
        /// This method is overriden from the base class.
        /// Used to reset the data when changing the Instrument
        /// </summary>
        protected override void OnClusterChanged()
        {
            // The base handler runs first, presumably updating m_Item, because the checks below
            // read m_Item afterwards.
            base.OnClusterChanged();
            if (m_Item == null)
                return;
            // Items that are neither options nor futures keep whatever optionType was set for the
            // previous instrument, and the panels are not refreshed.
            if (m_Item.ItemType == ItemType.Option || m_Item.ItemType == ItemType.Future)
            {
                SetOptionType(m_Item);
                SetDisplay();
            }

        }
        /// <summary>
        /// Open the relevent view panel, presenting the call/put/calculated radio button
        /// </summary>
        private void calcDataRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires both on the button being unchecked and on the one being
            // checked. The Checked test makes sure only the newly selected button pushes its mode
            // into SelectedViewMode.
            if (calcDataRadioButton.Checked)
                SelectedViewMode = ViewMode.Calculated;
        }
        /// <summary>
        /// Open the relevent view panel, presenting the call/put/recent radio button
        /// </summary>
        private void recentRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (recentRadioButton.Checked)
                SelectedViewMode = ViewMode.Rate;
        }
        /// <summary>
        /// Disply the Relevant panel according to what option is selected
        /// </summary>
        private void DisplayViewPanel()
        {
            // Hiding all three panels first guarantees that at most one is visible afterwards,
            // whatever was shown before.
            CleanView();
            switch (SelectedViewMode)
            {
                case ViewMode.Rate: recentOptionPanel.Visible = true;
                    break;
                case ViewMode.Calculated:
                    {
                        // If optionType is none of Call, Put or Future, the calculated mode leaves
                        // all three panels hidden.
                        if (optionType == OptionType.Call || optionType == OptionType.Put)
                            calculatedDataPutCallPanel.Visible = true;
                        else if (optionType == OptionType.Future)
                            futureCalcDataPanel.Visible = true;
                        break;
                    }
                // Any mode other than Rate or Calculated falls back to the recent-rates panel, so
                // the control is never blank in that case.
                default: recentOptionPanel.Visible = true;
                    break;

            }
        }
        /// <summary>
        /// This only hides the three view panels. The scenario table layouts keep their own
        /// visibility, which the scenario radio buttons manage.
        /// </summary>
        private void CleanView()
        {
            recentOptionPanel.Visible = false;
            futureCalcDataPanel.Visible = false;
            calculatedDataPutCallPanel.Visible = false;
            
        }

        /// <summary>
        /// Each of the four scenario handlers shows its own table layout and hides the other three,
        /// so exactly one group of scenarios is visible. The Checked guard ignores the event raised
        /// for the button that is losing its check.
        /// </summary>
        private void scenario37to44RadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            if (scenario37_44RadioBtn.Checked)
            {
                scenario37_44TableLayout.Visible = true;
                scenario25_36TableLayout.Visible = false;
                scenario1_12TableLayout.Visible = false;
                scenario13_24TableLayout.Visible = false;

            }
        }

        /// <summary>
        /// This shows the 25–36 layout and hides the rest, following the same one-visible rule as
        /// the other scenario handlers.
        /// </summary>
        private void scenario25to36RadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            if (scenario25_36RadioBtn.Checked)
            {
                scenario25_36TableLayout.Visible = true;
                scenario37_44TableLayout.Visible = false;
                scenario1_12TableLayout.Visible = false;
                scenario13_24TableLayout.Visible = false;
            }
        }

        /// <summary>
        /// This shows the 1–12 layout and hides the other three layouts.
        /// </summary>
        private void scenario1To12RadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            if (scenario1_12RadioBtn.Checked)
            {
                scenario1_12TableLayout.Visible = true;
                scenario37_44TableLayout.Visible = false;
                scenario25_36TableLayout.Visible = false;
                scenario13_24TableLayout.Visible = false;
            }
        }

        /// <summary>
        /// This shows the 13–24 layout and hides the other three layouts.
        /// </summary>
        private void scenario13To24RadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            if (scenario13_24RadioBtn.Checked)
            {
                scenario13_24TableLayout.Visible = true;
                scenario37_44TableLayout.Visible = false;
                scenario25_36TableLayout.Visible = false;
                scenario1_12TableLayout.Visible = false;

            }
        }

        #region Events
        /// <summary>
        /// Drag events are forwarded to the parent so that dragging over this child behaves like
        /// dragging over its container. If Parent is null or is not an AceRTControlBase, the event
        /// is dropped without any effect.
        /// </summary>
        private void LTRTDetailsOptions_DragOver(object sender, DragEventArgs e)
        {
            AceRTControlBase targetControl = Parent as AceRTControlBase;
            if (targetControl != null) DragEventsDispatcher.DispatchDragOver(this, targetControl, e);
        }

        /// <summary>
        /// DragLeave forwards in the same way, passing the plain EventArgs it receives through to
        /// the dispatcher.
        /// </summary>
        private void LTRTDetailsOptions_DragLeave(object sender, EventArgs e)
        {
            AceRTControlBase targetControl = Parent as AceRTControlBase;
            if (targetControl != null) DragEventsDispatcher.DispatchDragLeave(this, targetControl, e);
        }

        /// <summary>
        /// DragEnter is forwarded to the parent container, just as DragOver is, when that parent is
        /// an AceRTControlBase.
        /// </summary>
        private void LTRTDetailsOptions_DragEnter(object sender, DragEventArgs e)
        {
            AceRTControlBase targetControl = Parent as AceRTControlBase;
            if (targetControl != null) DragEventsDispatcher.DispatchDragEnter(this, targetControl, e);
        }

        /// <summary>
        /// The drop itself is handled by the parent through the dispatcher; this control takes no
        /// action of its own.
        /// </summary>
        private void LTRTDetailsOptions_DragDrop(object sender, DragEventArgs e)
        {
            AceRTControlBase targetControl = Parent as AceRTControlBase;
            if (targetControl != null) DragEventsDispatcher.DispatchDragDrop(this, targetControl, e);
        }
        #endregion
        /// <summary>
        /// This override keeps the mode radio buttons and the visible panel in step with the mode
        /// stored by the base class.
        /// </summary>
        public override ViewMode SelectedViewMode
        {
            get
            {
                return base.SelectedViewMode;
            }
            set
            {
                // The value is stored in the base first, and the checks below read it back through
                // the getter rather than using the incoming value.
                base.SelectedViewMode = value;
                if (SelectedViewMode == ViewMode.Rate)  
                {
                    // Checking a radio button from code raises its CheckedChanged handler, which
                    // sets this property again with the same mode. On that inner pass the button
                    // is already checked, so WinForms raises no further event and the recursion
                    // stops after one extra DisplayViewPanel. Modes other than Rate and Calculated
                    // leave both buttons unchanged.
                    recentRadioButton.Checked = true;
                }
                else if (SelectedViewMode == ViewMode.Calculated)  
                    calcDataRadioButton.Checked = true;
                // The panel is refreshed on every assignment, even when the mode is unchanged, so
                // an assignment can also be used to re-apply the display after optionType changes.
                DisplayViewPanel();
            }
        }
        /// <summary>
        /// The custom accessors store subscribers in the minimizeClickHandler delegate field.
        /// Whatever raises the event invokes that field, which stays null until someone subscribes.
        /// </summary>
        public event MinimizeClickHandler MinimizeClick
        {
            add { minimizeClickHandler += value; }
            remove { minimizeClickHandler -= value; }
        }
    }
}

/*
 * Binds real-time labels to named data fields, offers the view-mode radio buttons that fit the
 * current item's type, shows the panels for the chosen view mode, forwards drag events to the
 * parent, and raises a minimize event. When the cluster changes, OnClusterChanged caches the item
 * type and runs one of the Set*RadioButtons methods. Those methods may check recentRadioButton,
 * and its handler sets SelectedViewMode. DisplayViewPanel then hides every panel through CleanView
 * and shows the set that matches SelectedViewMode and itemType. Last, the note field's value
 * decides whether the note label and button appear, and how wide the label is.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Solvelin.Ace.Core.Ixnelix;
using Aoc.UI.Setup;
using Aoc.Core;
using Aoc.UI;
using Aoc.UI.Collections;
using Solvelin.Ace.Core;

namespace Solvelin.Ace.UI
{
	public partial class LTRTDetailsContinuous : LTRTDetailsBase
	{
		/// <summary>
		/// Looks up field info by name for every label, so each label knows which data field it
		/// shows. Several fields, such as LastTrade, PercentChange, BidQ and expiration_date, are
		/// bound to more than one label, because each view panel has its own label instances.
		/// </summary>
		public override void InitializeRTLables()
		{
			// Repeat calls return early once the first lookup has given phaseRTLable a field. If
			// the lookup for "trade_status_stage" comes back null, every lookup below runs again
			// on the next call.
			if (phaseRTLable.Field != null)
			{
				return;
			}

			phaseRTLable.Field = this.CoreClient.GetFieldInfo("trade_status_stage", "");
			stateRTLable.Field = this.CoreClient.GetFieldInfo("trade_status_break", "");
			updateTimeRTLable.Field = this.CoreClient.GetFieldInfo("UpdateTime", "");
			baseRTLable.Field = this.CoreClient.GetFieldInfo("Base", "");
			exRTLable.Field = this.CoreClient.GetFieldInfo("xcode", "");
			minMoveRTLable.Field = this.CoreClient.GetFieldInfo("min_size_rezef", "");
			exMoveRTLable.Field = this.CoreClient.GetFieldInfo("max_size_rezef", "");

			openMinRTLable.Field = this.CoreClient.GetFieldInfo("min_open_rate", "");
			openMaxRTLable.Field = this.CoreClient.GetFieldInfo("max_open_rate", "");

			openRTLable.Field = this.CoreClient.GetFieldInfo("Open", "");
			closeRTLable.Field = this.CoreClient.GetFieldInfo("Close", "");
			volumeRTLable.Field = this.CoreClient.GetFieldInfo("Volume", "");
			exValRTLable.Field = this.CoreClient.GetFieldInfo("Value", "");
			dealsRTLable.Field = this.CoreClient.GetFieldInfo("TradesCount", "");
			highRTLable.Field = this.CoreClient.GetFieldInfo("High", "");
			lowRTLable.Field = this.CoreClient.GetFieldInfo("Low", "");
			last2RTLable.Field = this.CoreClient.GetFieldInfo("PrevPrevTrade", "");
			last1RTLable.Field = this.CoreClient.GetFieldInfo("PrevTrade", "");
			avgRTLable.Field = this.CoreClient.GetFieldInfo("average_rate", "");
			lastRTLable.Field = this.CoreClient.GetFieldInfo("LastTrade", "");
			jamboRTLable.Field = this.CoreClient.GetFieldInfo("jumbo", "");
			timeRTLable.Field = this.CoreClient.GetFieldInfo("LastTradeTime", "");

			volOpenRTLable.Field = this.CoreClient.GetFieldInfo("open_vol", "");
			volCloseRTLable.Field = this.CoreClient.GetFieldInfo("close_vol", "");

			openPercentRTLable.Field = this.CoreClient.GetFieldInfo("open_pcg", "");
			closePercentRTLable.Field = this.CoreClient.GetFieldInfo("close_pcg", "");
			highPercentRTLable.Field = this.CoreClient.GetFieldInfo("high_pcg", "");
			lowPercentRTLable.Field = this.CoreClient.GetFieldInfo("low_pcg", "");
			last2PercentRTLable.Field = this.CoreClient.GetFieldInfo("last2_pcg", "");
			last1PercentRTLable.Field = this.CoreClient.GetFieldInfo("last1_pcg", "");
			avgPercentRTLable.Field = this.CoreClient.GetFieldInfo("average_rate_pcg", "");
			lastPercentRTLable.Field = this.CoreClient.GetFieldInfo("PercentChange", "");
			quantityRTLable.Field = this.CoreClient.GetFieldInfo("last_trans_size", "");

			buyRate1RTLable.Field = this.CoreClient.GetFieldInfo("Bid", "");
			buyRate2RTLable.Field = this.CoreClient.GetFieldInfo("Bid2", "");
			buyRate3RTLable.Field = this.CoreClient.GetFieldInfo("Bid3", "");
			sellRate1RTLable.Field = this.CoreClient.GetFieldInfo("Ask", "");
			sellRate2RTLable.Field = this.CoreClient.GetFieldInfo("Ask2", "");
			sellRate3RTLable.Field = this.CoreClient.GetFieldInfo("Ask3", "");

			sellQuantity1RTLable.Field = this.CoreClient.GetFieldInfo("AskQ", "");
			sellQuantity2RTLable.Field = this.CoreClient.GetFieldInfo("AskQ2", "");
			sellQuantity3RTLable.Field = this.CoreClient.GetFieldInfo("AskQ3", "");
			buyQuantity1RTLable.Field = this.CoreClient.GetFieldInfo("BidQ", "");
			buyQuantity2RTLable.Field = this.CoreClient.GetFieldInfo("BidQ2", "");
			buyQuantity3RTLable.Field = this.CoreClient.GetFieldInfo("BidQ3", "");

			percentSell1RTLable.Field = this.CoreClient.GetFieldInfo("ask_pcg", "");
			percentSell2RTLable.Field = this.CoreClient.GetFieldInfo("ask2_pcg", "");
			percentSell3RTLable.Field = this.CoreClient.GetFieldInfo("ask3_pcg", "");

			percentBuy1RTLable.Field = this.CoreClient.GetFieldInfo("bid_pcg", "");
			percentBuy2RTLable.Field = this.CoreClient.GetFieldInfo("bid2_pcg", "");
			percentBuy3RTLable.Field = this.CoreClient.GetFieldInfo("bid3_pcg", "");

			thousandSell1RTLable.Field = this.CoreClient.GetFieldInfo("askq_nis", "");
			thousandSell2RTLable.Field = this.CoreClient.GetFieldInfo("askq2_nis", "");
			thousandSell3RTLable.Field = this.CoreClient.GetFieldInfo("askq3_nis", "");
			thousandBuy1RTLable.Field = this.CoreClient.GetFieldInfo("bidq_nis", "");
			thousandBuy2RTLable.Field = this.CoreClient.GetFieldInfo("bidq2_nis", "");
			thousandBuy3RTLable.Field = this.CoreClient.GetFieldInfo("bidq3_nis", "");

			// The yield book's quantity labels use the same BidQ/AskQ fields as the recent book.
			// The yield book shows the same order quantities next to yield-based prices.
			yieldQuantityBuy1RTLable.Field = this.CoreClient.GetFieldInfo("BidQ", "");
			yieldQuantityBuy2RTLable.Field = this.CoreClient.GetFieldInfo("BidQ2", "");
			yieldQuantityBuy3RTLable.Field = this.CoreClient.GetFieldInfo("BidQ3", "");
			yieldQuantitySell1RTLable.Field = this.CoreClient.GetFieldInfo("AskQ", "");
			yieldQuantitySell2RTLable.Field = this.CoreClient.GetFieldInfo("AskQ2", "");
			yieldQuantitySell3RTLable.Field = this.CoreClient.GetFieldInfo("AskQ3", "");


			yieldBuy1RTLable.Field = this.CoreClient.GetFieldInfo("yield_bruto_bid", "");
			yieldBuy2RTLable.Field = this.CoreClient.GetFieldInfo("yield_bruto_bid2", "");
			yieldBuy3RTLable.Field = this.CoreClient.GetFieldInfo("yield_bruto_bid3", "");

			yieldSell1RTLable.Field = this.CoreClient.GetFieldInfo("yield_bruto_ask", "");
			yieldSell2RTLable.Field = this.CoreClient.GetFieldInfo("yield_bruto_ask2", "");
			yieldSell3RTLable.Field = this.CoreClient.GetFieldInfo("yield_bruto_ask3", "");

			// The market-maker yield book also reuses the BidQ/AskQ fields for its quantity
			// columns.
			yieldMkmBuyQuantity1RTLable.Field = this.CoreClient.GetFieldInfo("BidQ", "");
			yieldMkmBuyQuantity2RTLable.Field = this.CoreClient.GetFieldInfo("BidQ2", "");
			yieldMkmBuyQuantity3RTLable.Field = this.CoreClient.GetFieldInfo("BidQ3", "");

			yieldMkmSellQuantity1.Field = this.CoreClient.GetFieldInfo("AskQ", "");
			yieldMkmSellQuantity2.Field = this.CoreClient.GetFieldInfo("AskQ2", "");
			yieldMkmSellQuantity3.Field = this.CoreClient.GetFieldInfo("AskQ3", "");

			// Buy-side market-maker yield labels bind to field names ending in "_sell", and
			// sell-side ones to names ending in "_buy". Keep this pairing as it stands when
			// editing these lines.
			yieldMkmBuy1RTLable.Field = this.CoreClient.GetFieldInfo("yield_bruto_Bid_sell", "");
			yieldMkmBuy2RTLable.Field = this.CoreClient.GetFieldInfo("yield_bruto_Bid2_sell", "");
			yieldMkmBuy3RTLable.Field = this.CoreClient.GetFieldInfo("yield_bruto_Bid3_sell", "");

			yieldMkmSell1RTLable.Field = this.CoreClient.GetFieldInfo("yield_bruto_ask_buy", "");
			yieldMkmSell2RTLable.Field = this.CoreClient.GetFieldInfo("yield_bruto_ask2_buy", "");
			yieldMkmSell3RTLable.Field = this.CoreClient.GetFieldInfo("yield_bruto_ask3_buy", "");

			baseYieldBondRTLable.Field = this.CoreClient.GetFieldInfo("tase_yield_base", "");
			finalYieldBondRTLable.Field = this.CoreClient.GetFieldInfo("tase_yield_last", "");
			netYieldRTLable.Field = this.CoreClient.GetFieldInfo("yield_neto", "");
			grossYieldRTLable.Field = this.CoreClient.GetFieldInfo("yield_bruto", "");
			durationRTLable.Field = this.CoreClient.GetFieldInfo("duration_bruto", "");
			// Last trade, change, size and time are bound again here for the bond yield panel, and
			// again below for the market-maker yield panel. Each panel needs its own bound label,
			// because only one panel set is visible at a time.
			yieldLastRTLable.Field = this.CoreClient.GetFieldInfo("LastTrade", "");
			yieldLastPercentRTLable.Field = this.CoreClient.GetFieldInfo("PercentChange", "");
			yieldQuantityRTLable.Field = this.CoreClient.GetFieldInfo("last_trans_size", "");
			yieldTimeRTLable.Field = this.CoreClient.GetFieldInfo("LastTradeTime", "");

			baseYieldMkmRTLable.Field = this.CoreClient.GetFieldInfo("tase_yield_base", "");
			finalYieldMkmRTLable.Field = this.CoreClient.GetFieldInfo("tase_yield_last", "");
			CCDYieldRTLable.Field = this.CoreClient.GetFieldInfo("yield_deposit", "");
			effectiveYieldRTLable.Field = this.CoreClient.GetFieldInfo("yield_effective", "");
			commissionYieldRTLable.Field = this.CoreClient.GetFieldInfo("yield_commission", "");
			yieldMKMLastRTLable.Field = this.CoreClient.GetFieldInfo("LastTrade", "");
			yieldMkmLastPercentRTLable.Field = this.CoreClient.GetFieldInfo("PercentChange", "");
			yieldMkmQuantityRTLable.Field = this.CoreClient.GetFieldInfo("last_trans_size", "");
			yieldMkmTimeRTLable.Field = this.CoreClient.GetFieldInfo("LastTradeTime", "");


			baseYieldRTLable.Field = this.CoreClient.GetFieldInfo("tase_yield_base", "");
			finalYieldRTLable.Field = this.CoreClient.GetFieldInfo("tase_yield_last", "");
			// expiration_date feeds four labels on different panels: redemptionDateRTLable,
			// redemptionDate, expiredDateRTLable and ccRedemptionDateRTLabel.
			redemptionDateRTLable.Field = this.CoreClient.GetFieldInfo("expiration_date", "");
			redemptionDaysRTLable.Field = this.CoreClient.GetFieldInfo("days_2expiration", "");
			redemptionDate.Field = this.CoreClient.GetFieldInfo("expiration_date", "");
			ExcercisePriceRTLable.Field = this.CoreClient.GetFieldInfo("exercise_price_adjusted", "");
			indexLinkingRTLable.Field = this.CoreClient.GetFieldInfo("linked_asset", "");
			interestRTLable.Field = this.CoreClient.GetFieldInfo("interest_bs", "");
			standardDeviationRTLable.Field = this.CoreClient.GetFieldInfo("std_bs", "");
			expiredDateRTLable.Field = this.CoreClient.GetFieldInfo("expiration_date", "");
			bAndSValueRTLable.Field = this.CoreClient.GetFieldInfo("bs_price", "");
			naiveValueRTLable.Field = this.CoreClient.GetFieldInfo("naive_value", "");
			premiumRTLable.Field = this.CoreClient.GetFieldInfo("Premia", "");
			balanceYieldRTLable.Field = this.CoreClient.GetFieldInfo("balance_yield", "");
			omegaRTLable.Field = this.CoreClient.GetFieldInfo("Omega", "");
			deltaRTLable.Field = this.CoreClient.GetFieldInfo("Delta", "");
			gamaRTLable.Field = this.CoreClient.GetFieldInfo("Gamma", "");
			tetaRTLable.Field = this.CoreClient.GetFieldInfo("Theta", "");
			vegaRTLable.Field = this.CoreClient.GetFieldInfo("Vega", "");

			baseAssetNameRTLable.Field = this.CoreClient.GetFieldInfo("underlying_name", "");
			baseAssetRateRTLable.Field = this.CoreClient.GetFieldInfo("underlying_last_rate", "");
			baseAssetRateChangeRTLable.Field = this.CoreClient.GetFieldInfo("underlying_last_pcg", "");
			baseAssetReturnRTLable.Field = this.CoreClient.GetFieldInfo("underlying_turnover_nis", "");
			baseAssetSellRateRTLable.Field = this.CoreClient.GetFieldInfo("underlying_ask", "");
			baseAssetBuyRateRTLable.Field = this.CoreClient.GetFieldInfo("underlying_bid", "");
			
			ccConvRatioRTLabel.Field = this.CoreClient.GetFieldInfo("convert_ratio", "");
			ccLinkTypeRTLabel.Field = this.CoreClient.GetFieldInfo("bond_linked_asset", "");
			ccInterestRTLabel.Field = this.CoreClient.GetFieldInfo("coupon_annual", "");
			ccMaalotRTLabel.Field = this.CoreClient.GetFieldInfo("maalot_rating", "");
			ccExDateRTLabel.Field = this.CoreClient.GetFieldInfo("next_coupon_date", "");
			ccPrincipalDateRTLabel.Field = this.CoreClient.GetFieldInfo("next_principal_date", "");
			ccRedemptionDateRTLabel.Field = this.CoreClient.GetFieldInfo("expiration_date", "");
			ccGrossYieldRTLabel.Field = this.CoreClient.GetFieldInfo("yield_bruto", "");
			ccNetYieldRTLabel.Field = this.CoreClient.GetFieldInfo("yield_neto", "");
			ccDurationRTLabel.Field = this.CoreClient.GetFieldInfo("duration_bruto", "");
			ccPermiumTLabel.Field = this.CoreClient.GetFieldInfo("ConvertPremium", "");
			ccStdDevRTLabel.Field = this.CoreClient.GetFieldInfo("ConvertBaseIV", "");
			ccRedumptionYearsRTLabel.Field = this.CoreClient.GetFieldInfo("years_2expiration", "");
			ccBaseAssetNameRTLabel.Field = this.CoreClient.GetFieldInfo("ConvertBaseName", "");
			ccBaseAssetRateRTLabel.Field = this.CoreClient.GetFieldInfo("ConvertBaseRate", "");
			ccBaseAssetChangeRTLabel.Field = this.CoreClient.GetFieldInfo("underlying_last_pcg", "");
			ccBaseAssetBuyRTLabel.Field = this.CoreClient.GetFieldInfo("underlying_bid", "");
			ccBaseAssetSellRTLabel.Field = this.CoreClient.GetFieldInfo("underlying_ask", "");
			ccBaseAsseExValRTLabel.Field = this.CoreClient.GetFieldInfo("underlying_turnover_nis", "");

			// This label's field is read in OnClusterChanged to decide whether the note section is
			// shown.
			noteRtLabel.Field = this.CoreClient.GetFieldInfo("sec_note", "");
		}

		/// <summary>
		/// Bonds get the recent and yield choices. The yield button takes the percent button's
		/// place so no gap is left. A hidden radio button can still be Checked, so if the hidden
		/// percent or calc button held the selection, it falls back to recent.
		/// </summary>
		private void SetBondRadioButtons()
		{
			yieldRadioButton.Visible = true;
			// This Location change stays in place: no other method here restores it, so later
			// layouts start from wherever earlier calls left the buttons.
			yieldRadioButton.Location = percentRadioButton.Location;
			percentRadioButton.Visible = false;
			calcRadioButton.Visible = false;
			if (calcRadioButton.Checked || percentRadioButton.Checked)
			{
				recentRadioButton.Checked = true;
			}
		}

		/// <summary>
		/// Warrants get recent, percent and calculation. The calc button is moved to the yield
		/// button's current position, because yield is hidden. A checked, now hidden yield button
		/// gives way to recent.
		/// </summary>
		private void SetWarrantRadioButtons()
		{
			percentRadioButton.Visible = true;
			yieldRadioButton.Visible = false;
			calcRadioButton.Visible = true;
			calcRadioButton.Location = yieldRadioButton.Location;

			if (yieldRadioButton.Checked)
			{
				recentRadioButton.Checked = true;
			}
		}

		/// <summary>
		/// Used for every item type that OnClusterChanged does not match by name. Only recent and
		/// percent are offered, and a selection left on yield or calculation falls back to recent.
		/// </summary>
		private void SetStockRadioButtons()
		{
			percentRadioButton.Visible = true;
			yieldRadioButton.Visible = false;
			calcRadioButton.Visible = false;

			if (yieldRadioButton.Checked || calcRadioButton.Checked)
			{
				recentRadioButton.Checked = true;
			}
		}

		/// <summary>
		/// Market makers get recent, percent and yield. Only a checked calc button has to be reset,
		/// since it is the one that is hidden.
		/// </summary>
		private void SetMkmRadioButtons()
		{
			percentRadioButton.Visible = true;
			yieldRadioButton.Visible = true;
			calcRadioButton.Visible = false;

			if (calcRadioButton.Checked)
			{
				recentRadioButton.Checked = true;
			}
		}

		/// <summary>
		/// Convertible bonds show all three optional buttons, so no selection can be left on a
		/// hidden button and no reset is needed.
		/// </summary>
		private void SetConvBondRadioButtons()
		{
			percentRadioButton.Visible = true;
			yieldRadioButton.Visible = true;
			calcRadioButton.Visible = true;
		}

		/// <summary>
		/// Shows the panels for SelectedViewMode, with extras that depend on itemType. Recent adds
		/// the redemption panel for bonds, market makers and mutual funds, while percent adds it
		/// only for market makers. Yield chooses the market-maker panels or the bond panels and
		/// always adds the yield redemption panel. Calculation shows the warrant panel for warrants
		/// and the convertible bond panel for everything else. Any other mode shows the recent
		/// panels.
		/// </summary>
		private void DisplayViewPanel()
		{
			// Hiding everything first stops the previous mode's panels from staying visible under
			// the new ones.
			CleanView();

			switch (SelectedViewMode)
			{
				case ViewMode.Recent:
					{
						recentDataPanel.Visible = true;
						recentBookPanel.Visible = true;

						if (itemType == ItemType.Bond || itemType == ItemType.MarketMaker ||
							itemType == ItemType.MutualFund)
						{
							recentRedemptionPanel.Visible = true;
						}

						break;
					}

				case ViewMode.Precent:
					{
						recentDataPanel.Visible = true;
						percentBookPanel.Visible = true;

						if (itemType == ItemType.MarketMaker)
						{
							recentRedemptionPanel.Visible = true;
						}

						break;
					}

				case ViewMode.Yield:
					{
						if (itemType == ItemType.MarketMaker)
						{
							yieldMKMDataPanel.Visible = true;
							yieldMkmBookPanel.Visible = true;
						}
						else
						{
							yieldBondDataPanel.Visible = true;
							yieldBookPanel.Visible = true;
						}

						yieldRedemptionPanel.Visible = true;

						break;
					}

				// The radio setup methods show calcRadioButton only for warrants and convertible
				// bonds, so when the mode is chosen through the buttons, the else branch serves
				// convertible bonds.
				case ViewMode.Calculation:
					{
						if (itemType == ItemType.Warrant)
						{
							warrentCalcPanel.Visible = true;
						}
						else
						{
							convBondCalcPanel.Visible = true;
						}

						break;
					}

				default:
					{
						recentDataPanel.Visible = true;
						recentBookPanel.Visible = true;
						break;
					}
			}
		}

		/// <summary>
		/// Hides every panel that DisplayViewPanel can show. A new view panel has to be added both
		/// here and there, or it will stay visible after a mode change.
		/// </summary>
		private void CleanView()
		{
			recentDataPanel.Visible = false;
			recentBookPanel.Visible = false;
			recentRedemptionPanel.Visible = false;
			yieldRedemptionPanel.Visible = false;
			yieldBondDataPanel.Visible = false;
			yieldMKMDataPanel.Visible = false;
			yieldMkmBookPanel.Visible = false;
			percentBookPanel.Visible = false;
			yieldBookPanel.Visible = false;
			warrentCalcPanel.Visible = false;
			convBondCalcPanel.Visible = false;
		}

		/// <summary>
		/// CheckedChanged fires on the button that loses the check as well as on the one that gains
		/// it. The Checked test lets only the newly selected button set the mode. The three
		/// handlers below follow the same pattern.
		/// </summary>
		private void percentRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			if (percentRadioButton.Checked)
			{
				SelectedViewMode = ViewMode.Precent;
			}
		}

		private void recentRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			if (recentRadioButton.Checked)
			{
				SelectedViewMode = ViewMode.Recent;
			}
		}

		private void yieldRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			if (yieldRadioButton.Checked)
			{
				SelectedViewMode = ViewMode.Yield;
			}
		}

		private void calcRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			if (calcRadioButton.Checked)
			{
				SelectedViewMode = ViewMode.Calculation;
			}
		}

		/// <summary>
		/// Drag events are passed on only when the parent is an AceRTControlBase. With any other
		/// parent they are ignored. The three handlers below do the same for leave, enter and drop.
		/// </summary>
		private void RTDetailsContinuous_DragOver(object sender, DragEventArgs e)
		{
			if (Parent is AceRTControlBase)
			{
				DragEventsDispatcher.DispatchDragOver(this, (AceRTControlBase)Parent, e);
			}
		}

		private void RTDetailsContinuous_DragLeave(object sender, EventArgs e)
		{
			if (Parent is AceRTControlBase)
			{
				DragEventsDispatcher.DispatchDragLeave(this, (AceRTControlBase)Parent, e);
			}
		}

		private void RTDetailsContinuous_DragEnter(object sender, DragEventArgs e)
		{
			if (Parent is AceRTControlBase)
			{
				DragEventsDispatcher.DispatchDragEnter(this, (AceRTControlBase)Parent, e);
			}
		}

		private void RTDetailsContinuous_DragDrop(object sender, DragEventArgs e)
		{
			if (Parent is AceRTControlBase)
			{
				DragEventsDispatcher.DispatchDragDrop(this, (AceRTControlBase)Parent, e);
			}
		}

		/// <summary>
		/// Re-runs the item-dependent layout after the base class handles the cluster change. With
		/// no item, nothing here changes and the current layout stays.
		/// </summary>
		protected override void OnClusterChanged()
		{
			base.OnClusterChanged();
			if (m_Item == null)
				return;
			// itemType is cached here because DisplayViewPanel and both minimize handlers read it.
			itemType = m_Item.ItemType;
			// The note controls are hidden first and shown again only if the new item has a note
			// value. Without this, a previous item's note would stay visible.
			noteRtLabel.Visible = false;
			noteButton.Visible = false;
			switch (itemType)
			{
				case ItemType.MarketMaker:
					SetMkmRadioButtons();
					break;
				case ItemType.ConvertibleBond:
					SetConvBondRadioButtons();
					break;
				case ItemType.Bond:
					SetBondRadioButtons();
					break;
				case ItemType.Warrant:
					SetWarrantRadioButtons();
					break;
				default:
					SetStockRadioButtons();
					break;
			}
			// The panels are chosen after the radio setup, because that setup may have moved the
			// selection to recent.
			DisplayViewPanel();
			// The note is read through the field bound in InitializeRTLables. A null result leaves
			// the note section hidden.
			var noteValue = this.CoreClient.GetData(m_Item, noteRtLabel.Field, null);
				SetNoteSection(noteValue);
		}

		/// <summary>
		/// Shows the note controls for a non-null value. The label is sized to the measured text
		/// width, capped at MaxWidthNote, and its height is kept. For example, if MaxWidthNote were
		/// 250, text measuring 180 px gives a width of 180, and text measuring 400 px gives 250.
		/// </summary>
		void SetNoteSection(object noteValue)
		{
			if (noteValue != null)
			{
				noteRtLabel.Visible = true;
				noteButton.Visible = true;
				Size sizeOfNote = TextRenderer.MeasureText(noteValue.ToString(), noteRtLabel.Font);
				if (sizeOfNote.Width < MaxWidthNote)
				{
					noteRtLabel.Size = new Size(sizeOfNote.Width, noteRtLabel.Size.Height);
				}
				else
				{
					noteRtLabel.Size = new Size(MaxWidthNote, noteRtLabel.Size.Height);
				}
			}
		}

		/// <summary>
		/// Raised by both the click and the mouse-down handlers below. Its args carry the current
		/// view mode and whether a minimize should happen.
		/// </summary>
		public event MinimizeClickHandler MinimizeClick;

		/// <summary>
		/// A market maker in percent view reports doMinimize as false, and every other combination
		/// reports true. Without subscribers, nothing is raised.
		/// </summary>
		private void minimizeButton_Click(object sender, EventArgs e)
		{
			bool doMinimize = true;

			if (itemType == ItemType.MarketMaker && this.SelectedViewMode == ViewMode.Precent)
			{
				doMinimize = false;
			}

			if (MinimizeClick != null)
			{
				LTRTDetailsEventArgs eventArgs = new LTRTDetailsEventArgs(this.SelectedViewMode, doMinimize);
				MinimizeClick(sender, eventArgs);
			}
		}

		/// <summary>
		/// Works out the same doMinimize flag as the click handler. It also makes this control's
		/// splitter panel the active panel in its mesh. If both handlers are attached to the
		/// button, one click raises MinimizeClick twice, first from MouseDown and then from Click.
		/// </summary>
		private void minimizeButton_MouseDown(object sender, MouseEventArgs e)
		{
			bool doMinimize = true;

			if (itemType == ItemType.MarketMaker && this.SelectedViewMode == ViewMode.Precent)
			{
				doMinimize = false;
			}

			// Activation is skipped unless both the mesh and the splitter panel are found. It runs
			// before the event is raised, so the panel is already active when subscribers run.
			var mesh = IxnelixMesh.GetMesh(this);
			var panel = IxnelixSplitterPanel.GetIxnelixSplitterPanel(this);
			if (mesh != null && panel != null)
				mesh.ActivePanel = panel;
			if (MinimizeClick != null)
			{
				LTRTDetailsEventArgs eventArgs = new LTRTDetailsEventArgs(this.SelectedViewMode, doMinimize);
				MinimizeClick(sender, eventArgs);
			}
		}
	}
}

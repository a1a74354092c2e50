/*
 * Routes the chart's menu command strings to their handlers and exposes the state those menus and
 * the property grid read and write. MenuClick matches a command name and calls a handler or sets a
 * property; anything it does not match goes to the base control. The many boolean getters compare
 * one current setting, such as graph type, scale, period option or data cycle, against a fixed
 * value. The Saveable properties mostly forward to shared objects: m_Chart, m_ChartPeriodManager,
 * m_IntradayManager and m_StudiesManager. Their setters usually return early when nothing changed,
 * push the value into those objects, then raise OnPropertyChanged. A few layout values are only
 * parked in m_Layout fields.
 */
using System;
using System.Drawing;
using System.Xml;

using Aoc.Core;
using Aoc.Sources.Csv;
using Solvelin.Ace;
using Solvelin.Ace.Database;
using Solvelin.Ace.Sources.Csv;
using Solvelin.Ace.UI.Components;

using Easychart.Finance;
using Easychart.Finance.Objects;
using Easychart.Finance.Win;
using Aoc.CoreClient;

using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using CycleBase = Easychart.Finance.DataCycleBase;
using Solvelin.GlobalRes.Staff;
using Solvelin.GlobalRes.Core;
using System.ComponentModel;
using Solvelin.Ace.UI.Controls;
using System.Windows.Forms;

namespace Solvelin.Ace.UI
{
	public partial class Chart : AceRTControlBase, IAocHistUpdatee
	{
		#region Public Interface
		/// <summary>
		/// Matches cmd against exact, case-sensitive names; component and parm are not read in this
		/// method and reach the base only when no case matches. A command string that differs in
		/// spelling or casing from a case label falls through to base.MenuClick rather than failing
		/// here.
		/// </summary>
		public override void MenuClick(string component, string cmd, string parm)
		{
			switch (cmd)
			{
                case "SetSelectedAsMainItem":
					SetSelectedAsMainItem();
					break;
				case "AutoDataKindCommandClick":
					AutoDataKindCommandClick();
					break;
				case "FixedTimeCommandClick":
					FixedTimeCommandClick();
					break;
				case "FixedBarsNumberCommandClick":
					FixedBarsNumberCommandClick();
					break;
                
                case "ShowCrossCursorCommandClick":                  
                    ShowCrossCursorCommandClick();
                    break;
                case "DefaultGraphTypeCommandClick":
					break;
                case "LineGraphTypeCommandClick":
					LineGraphTypeCommandClick();
					break;
                // Both candle variants share one empty case, so these commands are consumed here
                // and never reach the base handler.
                case "LHCandleGraphTypeCommandClick":
                case "OLHCandleGraphTypeCommandClick":
					break;
                case "ShowBaseRateLineCommandClick":
					ShowBaseRateLineCommandClick();
					break;
				case "BaseRateIsFirstBarCommandClick":
					BaseRateIsFirstBarCommandClick();
					break;
				case "ShowTheoreticAutoCommandClick":
					ShowTheoreticAutoCommandClick();
					break;
				case "ShowTheoreticNoCommandClick":
					ShowTheoreticNoCommandClick();
					break;
				case "ShowTheoreticAllCommandClick":
					ShowTheoreticAllCommandClick();
					break;
				case "ShowDividendCommandClick":
					ShowDividendCommandClick();
					break;
				case "AShowOneAxisXCommandClick":
					AShowOneAxisXCommandClick();
					break;


				case "ScaleTypeNormalCommandClick":
					ScaleTypeNormalCommandClick();
					break;
				case "ScaleTypeLogCommandClick":
					ScaleTypeLogCommandClick();
					break;
				case "ScaleTypeSquareRootCommandClick":
					ScaleTypeSquareRootCommandClick();
					break;

				case "StickRenderTypeColumnCommandClick":
					StickRenderTypeColumnCommandClick();
					break;
				case "StickRenderTypeThickColumnCommandClick":
					StickRenderTypeThickColumnCommandClick();
					break;
				case "StickRenderTypeSingleLineCommandClick":
					StickRenderTypeSingleLineCommandClick();
					break;
				case "StickRenderTypeThickLineCommandClick":
					StickRenderTypeThickLineCommandClick();
					break;

                case "CandleGraphTypeCommandClick":
                    CandleGraphTypeCommandClick();
                    break;
                case "GraphColorEditorCommandClick":
                    GraphColorEditorCommandClick();
                    break;

				case "HourPeriodCommandClick":
					HourPeriodCommandClick();
					break;
				case "Hour2PeriodCommandClick":
					Hour2PeriodCommandClick();
					break;
				case "Hour4PeriodCommandClick":
					Hour4PeriodCommandClick();
					break;
				case "StartDayToNowPeriodCommandClick":
					StartDayToNowPeriodCommandClick();
					break;
				case "StartDayToTradeEndPeriodCommandClick":
					StartDayToTradeEndPeriodCommandClick();
					break;
				case "Days3PeriodCommandClick":
					Days3PeriodCommandClick();
					break;
				case "Days5PeriodCommandClick":
					Days5PeriodCommandClick();
					break;
				case "MonthPeriodCommandClick":
					MonthPeriodCommandClick();
					break;
				case "Month3PeriodCommandClick":
					Month3PeriodCommandClick();
					break;
				case "Month6PeriodCommandClick":
					Month6PeriodCommandClick();
					break;
				case "YearStartPeriodCommandClick":
					YearStartPeriodCommandClick();
					break;
				case "YearPeriodCommandClick":
					YearPeriodCommandClick();
					break;
				case "AllYearPeriodCommandClick":
					AllYearPeriodCommandClick();
					break;

				case "TickIntervalCommand":
					TickIntervalCommand();
					break;
				case "MinuteIntervalCommand":
					MinuteIntervalCommand();
					break;
				case "Minute5IntervalCommand":
					Minute5IntervalCommand();
					break;
				case "Minute10IntervalCommand":
					Minute10IntervalCommand();
					break;
				case "Minute15IntervalCommand":
					Minute15IntervalCommand();
					break;
				case "Minute30IntervalCommand":
					Minute30IntervalCommand();
					break;
				case "HourIntervalCommand":
					HourIntervalCommand();
					break;
				case "DayIntervalCommand":
					DayIntervalCommand();
					break;
				case "WeekIntervalCommand":
					WeekIntervalCommand();
					break;

				case "Week2IntervalCommand":
					Week2IntervalCommand();
					break;

				case "MonthIntervalCommand":
					MonthIntervalCommand();
					break;
				case "Month3IntervalCommand":
					Month3IntervalCommand();
					break;
				case "Month6IntervalCommand":
					Month6IntervalCommand();
					break;
				case "YearIntervalCommand":
					YearIntervalCommand();
					break;
				case "CustomIntervalCommand":
					CustomIntervalCommand();
					break;
				// The menu key has no Click suffix but still maps to StatisticWindowCommandClick,
				// so the command string and the handler name differ.
				case "StatisticWindowCommand":
					StatisticWindowCommandClick();
					break;
				case "ExcelExportCommandClick":
					ExcelExportCommandClick();
					break;
				case "ImageExportCommandClick":
					ImageExportCommandClick();
					break;
				case "CopyImageExportCommandClick":
					CopyImageExportCommandClick();
					break;

				case "OpenStudyChooserPanel":
					OpenStudyChooserPanel();
					break;

				case "OpenDrawToolsPanel":
					OpenDrawToolsPanel();
					break;

				case "HistDataKindAutoCommand":
					HistDataKindAutoCommand();
					break;
				case "HistDataKindYieldsCommand":
					HistDataKindYieldsCommand();
					break;
				case "HistDataKindRatesCommand":
					HistDataKindRatesCommand();
					break;
				case "HistDataKindSigmaCommand":
					HistDataKindSigmaCommand();
					break;
				case "HistDataKindOriginalRatesCommand":
					HistDataKindOriginalRatesCommand();
					break;
				case "HistDataKindDurationCommand":
					HistDataKindDurationCommand();
					break;
				case "HistDataKindHistSpreadCommand":
					HistDataKindHistSpreadCommand();
					break;
				case "HistDataKindMarketValueCommand":
					HistDataKindMarketValueCommand();
					break;
				case "HistDataKindPERatioCommand":
					HistDataKindPERatioCommand();
					break;
				case "HistDataKindPBVRatioCommand":
					HistDataKindPBVRatioCommand();
					break;
				case "HistDataKindNavCommand":
					HistDataKindNavCommand();
					break;
				case "HistDataKindRedemptionRateCommand":
					HistDataKindRedemptionRateCommand();
					break;
				case "AddGraphCommand":
					AddGraphCommand();
					break;
				case "ReplaceGraphCommand":
					ReplaceGraphCommand();
					break;
				case "DeleteSelectedStudy":
					DeleteSelectedStudy();
					break;
				case "DeleteSelectedItem":
					DeleteSelectedItem();
					break;


				// Transform commands assign MainAreaNormalTransform directly. IsProperty below
				// accepts the same five strings, so one key both sets a transform and tests
				// whether it is the current one.
				case "Transform_Default":
					MainAreaNormalTransform = MainTransformType.Default;
					break;
				case "Transform_Normal":
					MainAreaNormalTransform = MainTransformType.Normal;
					break;
				case "Transform_FirstDataOfView":
					MainAreaNormalTransform = MainTransformType.FirstDataOfView;
					break;
				case "Transform_PercentView":
					MainAreaNormalTransform = MainTransformType.PercentView;
					break;
				case "Transform_FullView":
					MainAreaNormalTransform = MainTransformType.FullView;
					break;

				// Unmatched commands are handed to the base control together with their original
				// component and parm.
				default:
					base.MenuClick(component, cmd, parm);
					break;
			}
		}

		#endregion

		#region Implementation
		/// <summary>
		/// True when GetSelectedItem returns any item; this getter does not check whether a study
		/// is selected.
		/// </summary>
		public bool AnySelectedItem
		{
			get
			{
				return (GetSelectedItem() != null);
			}
		}
		/// <summary>
		/// Returns an empty string rather than null when nothing is selected, so callers can show
		/// it directly.
		/// </summary>
		public string SelectedItemCaption
		{
			get
			{
				ItemInfo selectedItem = GetSelectedItem();
				return selectedItem == null ? "" : selectedItem.Name;
			}
		}
		/// <summary>
		/// When neither an item nor a study is selected, the main item becomes the candidate. The
		/// last remaining item is never deletable. Example: one item in ItemList and no selection
		/// gives item = MainItem with Count 1, so false; with two items the same path returns true.
		/// </summary>
		public override bool CanDeleteItem
		{
			get
			{
				var item = GetSelectedItem();

				if (item == null && m_SelectedStudy == null)
					item = MainItem;

				if (item == null)
					return false;

				if (item == MainItem && ItemList.Count == 1)
					return false;

				return true;
            }
        }

        /// <summary>
        /// A study is deletable only when AllowDelSelectedStudy agrees and item deletion is not
        /// possible, so an item takes precedence whenever both could apply. A selected study with
        /// no selected item makes CanDeleteItem false, which leaves this check to
        /// AllowDelSelectedStudy.
        /// </summary>
        public bool CanDeleteStudy
        {
            get
            {
                return AllowDelSelectedStudy() && !CanDeleteItem;
            }
        }

        /// <summary>
        /// Tests the cycle the chart engine currently uses (m_Chart.CurrentDataCycle), not the
        /// DataCycle property, so the two can disagree while a custom or auto cycle is in effect.
        /// </summary>
        public bool IsHistCycle
		{
			get
            {
                return ChartPeriodManager.IsHistCycle(this.m_Chart.CurrentDataCycle);
			}
		}

        /// <summary>
        /// The next three getters each compare ShowTheoreticPoints with one TheoreticPointDisplay
        /// value; at most one of them can be true at a time.
        /// </summary>
        public bool ShowTheoreticAuto
		{
			get
			{
				return ShowTheoreticPoints == TheoreticPointDisplay.Auto;
			}
		}

		public bool ShowTheoreticNone
		{
            get
            {
                return ShowTheoreticPoints == TheoreticPointDisplay.NoTheoretic;
            }
		}

		public bool ShowTheoreticAll
		{
            get
            {
                return ShowTheoreticPoints == TheoreticPointDisplay.All;
            }
        }

		public bool IsCandleGraphType
		{
			get
			{
				return GraphType == StockRenderType.CandleStick;
			}
		}


		public bool IsLineGraphType
		{
            get
            {
                return GraphType == StockRenderType.Curve;
            }
		}

		/// <summary>
		/// Scale checks read the ScaleType property. A value outside these three leaves all of them
		/// false.
		/// </summary>
		public bool IsScaleTypeNormal
		{
            get
            {
                return ScaleType == ScaleType.Normal;
            }
		}

		public bool IsScaleTypeLog
		{
            get
            {
                return ScaleType == ScaleType.Log;
            }
		}

		public bool IsScaleTypeSquareRoot
		{
            get
            {
                return ScaleType == ScaleType.SquareRoot;
            }
		}

		public bool IsStickRenderTypeColumn
		{
			get
			{
				return StickRenderType == StickRenderType.Column;
			}
		}

		public bool IsStickRenderTypeThickColumn
		{
			get
			{
				return StickRenderType == StickRenderType.ThickStickColumn;
			}
		}

		public bool IsStickRenderTypeSingleLine
		{
			get
			{
				return StickRenderType == StickRenderType.SingleLine;
			}
		}

		public bool IsStickRenderTypeThickLine
		{
			get
			{
				return StickRenderType == StickRenderType.ThickStickLine;
			}
		}
		/// <summary>
		/// Period checks read ChartPeriodOption, which reports Days5 while m_ChartPeriodManager is
		/// null. In that state IsDays5Period is true and the other period checks are false.
		/// </summary>
		public bool IsHourPeriod
		{
			get
			{
				return this.ChartPeriodOption == ChartPeriodOption.Hour;
			}
		}
		public bool IsHour2Period
		{
			get
			{
				return this.ChartPeriodOption == ChartPeriodOption.Hour2;
			}
		}
		public bool IsHour4Period
		{
			get
			{
				return this.ChartPeriodOption == ChartPeriodOption.Hour4;
			}
		}
		public bool IsStartDayToNowPeriod
		{
			get
			{
				return this.ChartPeriodOption == ChartPeriodOption.StartDayToNow;
			}
		}
		public bool IsStartDayToTradeEndPeriod
		{
			get
			{
				return this.ChartPeriodOption == ChartPeriodOption.StartDayToTradeEnd;
			}
		}
		public bool IsDays3Period
		{
			get
			{
				return this.ChartPeriodOption == ChartPeriodOption.Days3;
			}
		}
		public bool IsDays5Period
		{
			get
			{
				return this.ChartPeriodOption == ChartPeriodOption.Days5;
			}
		}
		public bool IsMonthPeriod
		{
			get
			{
				return this.ChartPeriodOption == ChartPeriodOption.Month;
			}
		}
		public bool IsMonth3Period
		{
			get
			{
				return this.ChartPeriodOption == ChartPeriodOption.Month3;
			}
		}
		public bool IsMonth6Period
		{
			get
			{
				return this.ChartPeriodOption == ChartPeriodOption.Month6;
			}
		}
		public bool IsYearStartPeriod
		{
			get
			{
				return this.ChartPeriodOption == ChartPeriodOption.YearStart;
			}
		}
		public bool IsYearPeriod
		{
			get
			{
				return this.ChartPeriodOption == ChartPeriodOption.Year;
			}
		}
		public bool IsAllYearPeriod
		{
			get
			{
				return this.ChartPeriodOption == ChartPeriodOption.AllYear;
			}
		}
		/// <summary>
		/// Interval checks compare the stored m_ChartDataCycle through DataCycle, not the engine's
		/// current cycle that IsHistCycle reads.
		/// </summary>
		public bool IsTickInterval
		{
			get
			{
				return DataCycle == ChartDataCycle.TICK;
			}
		}
		public bool IsMinuteInterval
		{
			get
			{
				return DataCycle == ChartDataCycle.MINUTE;
			}
		}
		public bool IsMinute5Interval
		{
			get
			{
				return DataCycle == ChartDataCycle.MINUTE5;
			}
		}
		public bool IsMinute10Interval
		{
			get
			{
				return DataCycle == ChartDataCycle.MINUTE10;
			}
		}
		public bool IsMinute15Interval
		{
			get
			{
				return DataCycle == ChartDataCycle.MINUTE15;
			}
		}
		public bool IsMinute30Interval
		{
			get
			{
				return DataCycle == ChartDataCycle.MINUTE30;
			}
		}
		public bool IsHourInterval
		{
			get
			{
				return DataCycle == ChartDataCycle.HOUR;
			}
		}

		public bool IsDayInterval
		{
			get
			{
				return DataCycle == ChartDataCycle.DAY;
			}
		}

		public bool IsWeekInterval
		{
			get
			{
				return DataCycle == ChartDataCycle.WEEK;
			}
		}

		public bool IsWeek2Interval
		{
			get
			{
				return DataCycle == ChartDataCycle.WEEK2;
			}
		}


		public bool IsMonthInterval
		{
			get
			{
				return DataCycle == ChartDataCycle.MONTH;
			}
		}

		public bool IsMonth3Interval
		{
			get
			{
				return DataCycle == ChartDataCycle.MONTH3;
			}
		}

		public bool IsMonth6Interval
		{
			get
			{
				return DataCycle == ChartDataCycle.MONTH6;
			}
		}


		public bool IsYearInterval
		{
			get
			{
				return DataCycle == ChartDataCycle.YEAR;
			}
		}


		public bool IsCustomInterval
		{
			get
			{
				return DataCycle == ChartDataCycle.Custom;
			}
		}

		/// <summary>
		/// Availability getters pass one ChartDataCycle each to IsIntervalAvailable and add no
		/// logic of their own.
		/// </summary>
		public bool IsAvailableTickInterval
		{
			get
			{
				return IsIntervalAvailable(ChartDataCycle.TICK);
			}
		}
		public bool IsAvailableMinuteInterval
		{
			get
			{
				return IsIntervalAvailable(ChartDataCycle.MINUTE);
			}
		}
		public bool IsAvailableMinute5Interval
		{
			get
			{
				return IsIntervalAvailable(ChartDataCycle.MINUTE5);
			}
		}
		public bool IsAvailableMinute10Interval
		{
			get
			{
				return IsIntervalAvailable(ChartDataCycle.MINUTE10);
			}
		}
		public bool IsAvailableMinute15Interval
		{
			get
			{
				return IsIntervalAvailable(ChartDataCycle.MINUTE15);
			}
		}
		public bool IsAvailableMinute30Interval
		{
			get
			{
				return IsIntervalAvailable(ChartDataCycle.MINUTE30);
			}
		}
		public bool IsAvailableHourInterval
		{
			get
			{
				return IsIntervalAvailable(ChartDataCycle.HOUR);
			}
		}

		public bool IsAvailableDayInterval
		{
			get
			{
				return IsIntervalAvailable(ChartDataCycle.DAY);
			}
		}

		public bool IsAvailableWeekInterval
		{
			get
			{
				return IsIntervalAvailable(ChartDataCycle.WEEK);
			}
		}

		public bool IsAvailableWeek2Interval
		{
			get
			{
				return IsIntervalAvailable(ChartDataCycle.WEEK2);
			}
		}

		public bool IsAvailableMonthInterval
		{
			get
			{
				return IsIntervalAvailable(ChartDataCycle.MONTH);
			}
		}

		public bool IsAvailableMonth3Interval
		{
			get
			{
				return IsIntervalAvailable(ChartDataCycle.MONTH3);
			}
		}

		public bool IsAvailableMonth6Interval
		{
			get
			{
				return IsIntervalAvailable(ChartDataCycle.MONTH6);
			}
		}


		public bool IsAvailableYearInterval
		{
			get
			{
				return IsIntervalAvailable(ChartDataCycle.YEAR);
			}
		}


		public bool IsAvailableCustomInterval
		{
			get
			{
				return IsIntervalAvailable(ChartDataCycle.Custom);
            }
        }

        /// <summary>
        /// A null ItemList counts as a single graph, so callers get true instead of an exception
        /// before items exist.
        /// </summary>
        public bool IsOneGraph
        {
            get
            {
                if (ItemList == null)
                    return true;

                return ItemList.Count <= 1;
            }
        }

        public bool IsShowStatistic
        {
			get
			{
                return ShowStatisticWindowType == ShowStatisticType.Show;
			}
		}

		/// <summary>
		/// Returns false for any key other than the five transform names, including null.
		/// </summary>
		public bool IsProperty(string s)
        {
			switch (s)
            {
				case "Transform_Default":
					return MainAreaNormalTransform == MainTransformType.Default;
				case "Transform_Normal":
					return MainAreaNormalTransform == MainTransformType.Normal;
				case "Transform_FirstDataOfView":
					return MainAreaNormalTransform == MainTransformType.FirstDataOfView;
				case "Transform_PercentView":
					return MainAreaNormalTransform == MainTransformType.PercentView;
				case "Transform_FullView":
					return MainAreaNormalTransform == MainTransformType.FullView;
			}
			return false;
		} 
		/// <summary>
		/// Stores the flag first, then recomputes the label format with GetPriceLabelFormat and
		/// assigns it to m_Chart, so the format is always rebuilt after the field holds the new
		/// value.
		/// </summary>
		[Solvelin.Ace.Saveable]
		[GlobalizedCategory("Properties")]
		[DefaultValue(false)]
		[GlobalizedDisplayName("הצג מידע מלא לגרף ראשי")]
		public bool FullPriceLabelFormat
		{
			get
			{
				return m_FullPriceLabelFormat;
			}
			set
			{
				if (value == m_FullPriceLabelFormat)
					return;
				m_FullPriceLabelFormat = value;
				m_Chart.PriceLabelFormat = GetPriceLabelFormat();
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// The getter reads CandleWidth, but the setter converts the width into a fraction of the
		/// column: ColumnPercent = value / ColumnWidth. Example: width 6 with ColumnWidth 10 gives
		/// 0.6. This setter does no clamping or equality check and always redraws.
		/// </summary>
		[GlobalizedCategory("Properties")]
		[Solvelin.Ace.Saveable]
		[GlobalizedDisplayName("רוחב בר")]
		public double CandleWidth
		{
			get
			{
				return m_Chart.Chart.CandleWidth;
			}
			set
			{
				double value2 = value;
				m_Chart.Chart.ColumnPercent = value2 / m_Chart.Chart.ColumnWidth;
				m_Chart.NeedRedraw();
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// The getter returns 0 while m_Chart is null. The setter dereferences m_Chart directly, so
		/// it expects the chart to exist.
		/// </summary>
		[GlobalizedCategory("Properties")]
		[Solvelin.Ace.Saveable]
		public double ColumnPercent
		{
			get
			{
				if (m_Chart != null)
					return m_Chart.Chart.ColumnPercent;
				return 0;
			}
			set
			{
				// The equality test compares the raw input with the stored fraction, so 60 passes
				// it even when the current value is 0.6, and the normalized value is then
				// reassigned.
				if (value == ColumnPercent)
					return;
				double value2 = value;
				// Values of 2 or more are read as percentages, then the result is clamped.
				// Examples: 60 gives 0.6; 150 gives 1.5, clamped to 1; 1.5 stays 1.5, clamped to
				// 1; 0.005 falls below 0.01 and becomes 0.05, not 0.01.
				if (value2 >= 2)
					value2 /= 100;
				if (value2 < .01)
					value2 = .05;
				else if (value2 > 1)
					value2 = 1;
				m_Chart.Chart.ColumnPercent = value2;
				m_Chart.NeedRedraw();
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Fixed bars and fixed-time columns are kept opposite: FixedTimeDataCycleColumn is set to
		/// !value. The manager, chart flag and toolstrip check are always synced. When ActiveStatus
		/// is false the setter stops there, with no view save, no toolbar refresh and no
		/// OnPropertyChanged.
		/// </summary>
		[Solvelin.Ace.Saveable]
		[GlobalizedCategory("Properties")]
		[GlobalizedDisplayName("בארים קבועים")]
		public bool FixedBarsNumber
		{
			get
			{
				return m_ChartPeriodManager.ShowFixedBarsNumber;
			}
			set
			{
				if (m_ChartPeriodManager.ShowFixedBarsNumber == value)
					return;
				m_ChartPeriodManager.ShowFixedBarsNumber = value;
				m_Chart.Chart.FixedTimeDataCycleColumn = !value;
				m_FixedBarsToolStrip.Checked = value;
				if (!ActiveStatus)
					return;
				// Saves the current bar view before the data cycle is reapplied. The cycle is
				// reapplied only for explicit periods, not Auto, and then the period buttons and
				// cycle list are rebuilt to match.
				m_ChartPeriodManager.SaveCurrentBarsView();
				if (this.ChartPeriodOption != ChartPeriodOption.Auto)
					SetDataCycle(DataCycle);
				SetPeriodToolbarButtons();
				SetDataCycleToolStripList();
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// The setter has no equality check of its own; every assignment goes through SetDataCycle
		/// with its second argument true.
		/// </summary>
		[Solvelin.Ace.Saveable]
		[GlobalizedCategory("Properties")]
		[GlobalizedDisplayName("גודל בר")]
		public ChartDataCycle DataCycle
		{
			get
			{
				return m_ChartDataCycle;
			}
			set
			{
				SetDataCycle(value, true);
			}
		}
		/// <summary>
		/// Only strings that DataCycle.TryParse accepts and whose base is below DAY are kept;
		/// anything else is silently ignored. The normalized ToString form is stored, so the early
		/// equality test compares the raw input with that form. An equivalent string written
		/// differently is reparsed and stored again.
		/// </summary>
		[GlobalizedCategory("Properties")]
		[Solvelin.Ace.Saveable]
		[GlobalizedDisplayName("גודל בר חריג, תוך יומי")]
		public string CustomIntradayDataCycle
		{
			get
			{
				return m_CustomIntradayDataCycle;
			}
			set
			{
				if (m_CustomIntradayDataCycle == value)
					return;
				Easychart.Finance.DataCycle dc;
				if (!Easychart.Finance.DataCycle.TryParse(value, out dc))
					return;
				if (dc.CycleBase >= CycleBase.DAY)
					return;
				m_CustomIntradayDataCycle = dc.ToString();
				UpdateCustomDataCycleToolStripCaption(m_CustomIntradayDataCycle, false);
				// When the chart is already on the custom cycle, it is reapplied so the new
				// definition takes effect at once.
				if (DataCycle == ChartDataCycle.Custom)
					SetDataCycle(ChartDataCycle.Custom);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Mirror of the intraday custom cycle, except that only cycles whose base is DAY or longer
		/// are accepted. Together the two properties cover every parseable cycle.
		/// </summary>
		[GlobalizedCategory("Properties")]
		[Solvelin.Ace.Saveable]
		[GlobalizedDisplayName("גודל בר חריג רב יומי ")]
		public string CustomHistDataCycle
		{
			get
			{
				return m_CustomHistDataCycle;
			}
			set
			{
				if (m_CustomHistDataCycle == value)
					return;
				Easychart.Finance.DataCycle dc;
				if (!Easychart.Finance.DataCycle.TryParse(value, out dc))
					return;
				if (dc.CycleBase < CycleBase.DAY)
					return;
				m_CustomHistDataCycle = dc.ToString();
				UpdateCustomDataCycleToolStripCaption(m_CustomHistDataCycle, true);
				if (DataCycle == ChartDataCycle.Custom)
					SetDataCycle(ChartDataCycle.Custom);
				OnPropertyChanged();
			}
		}



		/// <summary>
		/// Chooses which custom cycle string applies. Normally the period option decides; in Auto,
		/// the engine's current cycle decides through IsHistCycle. Example: period Auto with a
		/// daily engine cycle returns CustomHistDataCycle.
		/// </summary>
		string CustomDataCycle
		{
			get
			{
                bool isHistPeriod = ChartPeriodManager.IsHistPeriod(this.ChartPeriodOption);

                if (this.ChartPeriodOption == Solvelin.Ace.UI.ChartPeriodOption.Auto)
                    isHistPeriod = this.IsHistCycle;

                if (isHistPeriod)
					return CustomHistDataCycle;
				return CustomIntradayDataCycle;
			}
		}
		/// <summary>
		/// The data manager holds the value the getter reads. The toolstrip and the period manager
		/// are mirrors; the period manager is updated only when it exists. The data cycle is
		/// reapplied only for intraday cycles.
		/// </summary>
		[Solvelin.Ace.Saveable]
		[GlobalizedCategory("Properties")]
		public bool SymmetricalCompare
		{
            get
            {
				return m_IntradayManager.DataManager.SymmetricalCompare;
			}
			set
			{
				if (m_IntradayManager.DataManager.SymmetricalCompare == value)
					return;
				m_IntradayManager.DataManager.SymmetricalCompare = value;
				m_CompareToolStrip.Checked = value;
				if(m_ChartPeriodManager != null)
					m_ChartPeriodManager.SymmetricalCompare = value;
				if (IsHistCycle)
					return;
				SetDataCycle(m_ChartDataCycle);
			}
		}
		/// <summary>
		/// The getter falls back to Days5 when no period manager exists. The setter reads
		/// m_ChartPeriodManager without a null test and hands any changed value to SetPeriodOption.
		/// </summary>
		[Solvelin.Ace.Saveable]
		[GlobalizedCategory("Properties")]
		[GlobalizedDisplayName("תקופת גרף")]
		public ChartPeriodOption ChartPeriodOption
		{
			get
			{
				if (m_ChartPeriodManager == null)
					return Solvelin.Ace.UI.ChartPeriodOption.Days5;
				return m_ChartPeriodManager.ChartPeriodOption;
			}
			set
			{
				ChartPeriodOption periodOptions = value;
				if (periodOptions == m_ChartPeriodManager.ChartPeriodOption)
					return;
				SetPeriodOption(periodOptions);
			}
		}
		/// <summary>
		/// The new span is stored and applied only while the period option is Auto. In any other
		/// mode the assignment is dropped and not remembered.
		/// </summary>
		[Solvelin.Ace.Saveable]
		public TimeSpan AutoPeriod
		{
			get
			{
				return m_ChartPeriodManager.AutoPeriod;
			}
			set
			{
				if (m_ChartPeriodManager.AutoPeriod == value)
					return;
				if (ChartPeriodOption == ChartPeriodOption.Auto)
				{
					m_ChartPeriodManager.AutoPeriod = value;
					m_ChartPeriodManager.RefreshChartPeriod(true);
				}
			}
		}
		/// <summary>
		/// Unlike AutoPeriod, the bar count is always stored, but the chart period is refreshed
		/// only in Auto mode.
		/// </summary>
		[Solvelin.Ace.Saveable]
		public int TotalBars
		{
			get
			{
				return m_ChartPeriodManager.TotalBars;
			}
			set
			{
				if (m_ChartPeriodManager.TotalBars == value)
					return;
				m_ChartPeriodManager.TotalBars = value;
				if (ChartPeriodOption == ChartPeriodOption.Auto)
					m_ChartPeriodManager.RefreshChartPeriod();
			}
		}
		/// <summary>
		/// Pushes the setting to the managers before forcing a reset of the current view, so the
		/// reset rebuilds with the new theoretic-point mode.
		/// </summary>
		[GlobalizedCategory("Properties")]
		[Solvelin.Ace.Saveable]
		[GlobalizedDisplayName("הצג שערים תאורטים")]
		public TheoreticPointDisplay ShowTheoreticPoints
		{
			get
			{
				return m_ShowTheoreticPoints;
			}
			set
			{
				if (m_ShowTheoreticPoints == value)
					return;
				m_ShowTheoreticPoints = value;
				SetManagerTheoreticPointsProperty(m_ShowTheoreticPoints);
				m_ChartPeriodManager.ForceResetCurrentChartView();
			}
		}
		/// <summary>
		/// Stored only here; this setter applies nothing to the chart and just notifies on change.
		/// </summary>
		[Solvelin.Ace.Saveable]
		[GlobalizedDisplayName("בארים להזזה")]
		public int MouseWheelCandels
		{
			get
			{
				return m_MouseWheelCandels;
			}
			set
			{
				if (m_MouseWheelCandels == value)
					return;
				m_MouseWheelCandels = value;
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Not Saveable and has no equality check, so every assignment raises OnPropertyChanged
		/// even if the interval is unchanged.
		/// </summary>
		internal int PeriodUpdateInterval
		{
			get
			{
				return m_ChartPeriodManager.Interval;
			}
			set
			{
				m_ChartPeriodManager.Interval = value;
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Negative widths are ignored; zero is accepted. HandleOnSizeChanged runs after the field
		/// changes so the layout uses the new minimum.
		/// </summary>
		[GlobalizedCategory("Properties")]
		[Solvelin.Ace.Saveable]
		[GlobalizedDisplayName("רוחב מנימאלי")]
		public int ChartMinWidth
		{
			get
			{
				return m_ChartMinWidth;
			}
			set
			{
				if (value < 0)
					return;
				m_ChartMinWidth = value;
				HandleOnSizeChanged();
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Same rule as ChartMinWidth: negative values are dropped, and layout is redone after
		/// storing.
		/// </summary>
		[Solvelin.Ace.Saveable]
		[GlobalizedCategory("Properties")]
		[GlobalizedDisplayName("גובה מנימלי")]
		public int ChartMinHeight
		{
			get
			{
				return m_ChartMinHeight;
			}
			set
			{
				if (value < 0)
					return;
				m_ChartMinHeight = value;
				HandleOnSizeChanged();
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Plain pass-through to m_Chart; it is not Saveable and raises no change notification.
		/// </summary>
		public string AxisYFormat
		{
			get
			{
				return m_Chart.AxisYFormat;
			}
			set
			{
				m_Chart.AxisYFormat = value;
			}
		}
		public string AxisYPercentFormat
		{
			get
			{
				return m_Chart.AxisYPFormat;
			}
			set
			{
				m_Chart.AxisYPFormat = value;
			}
		}
		/// <summary>
		/// After storing the formulas in m_Chart, the studies are rebuilt from the value m_Chart
		/// now holds, not from the argument directly.
		/// </summary>
		[Solvelin.Ace.Saveable]
		public string DefaultFormulas
		{
			get
			{
				return m_Chart.DefaultFormulas;
			}
			set
			{
				if (m_Chart.DefaultFormulas == value)
					return;
				m_Chart.DefaultFormulas = value;
				m_StudiesManager.SetStudies(m_Chart.DefaultFormulas);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Asymmetric: the getter serializes the live study pens, while the setter only parks the
		/// string in m_LayoutStudiesPens. Reading right after a set returns the current pens, not
		/// the assigned text.
		/// </summary>
		[Solvelin.Ace.Saveable]
		public string StudiesPens
		{
			get
			{
				return m_StudiesManager.AreasPensToString();
			}
			set
			{
				m_LayoutStudiesPens = value;
			}
		}
		/// <summary>
		/// The getter locks m_Manager while reading its objects and returns an empty string when
		/// there are none.
		/// </summary>
		[Solvelin.Ace.Saveable]
		[SaveAsElement]
		public string ObjectsXmlElementsString
		{
			get
			{
				lock (m_Manager)
				{
					if (m_Manager.Objects.Count == 0)
						return string.Empty;
					return DrawObjectsSerializer.ObjectsToXml(m_Manager.Objects).OuterXml;
				}
			}
			// XmlResolver is null, so no external resources are fetched while parsing. A null or
			// empty value leaves the document empty, and DocumentElement stores null. Malformed
			// XML makes LoadXml throw before the field changes. The element is only parked in
			// m_LayoutObjectsXmlElements here.
			set
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				if (!string.IsNullOrEmpty(value))
					doc.LoadXml(value);
				m_LayoutObjectsXmlElements = doc.DocumentElement;
			}
		}
		/// <summary>
		/// The reference check skips identical instances. Null and empty dictionaries count as
		/// equivalent so that switching between them does not rebuild colors.
		/// </summary>
		[Solvelin.Ace.Saveable]
		public FormulaPenDictionary SpecialFormulaColors
		{
			get
			{
				return m_SpecialFormulaColors;
			}
			set
			{
				if (m_SpecialFormulaColors == value)
					return;
				if (IsEmptyFormulaPenDictionary(m_SpecialFormulaColors) && IsEmptyFormulaPenDictionary(value))
					return;
				SetSpecialFormulaColors(value);
			}
		}
		/// <summary>
		/// Null counts as empty, so callers need no separate null check.
		/// </summary>
		bool IsEmptyFormulaPenDictionary(FormulaPenDictionary d)
		{
			if (d == null)
				return true;
			return d.Count == 0;
		}
		/// <summary>
		/// Null is replaced by a new empty dictionary, so the field is never null after this call.
		/// Colors reach the skin and trigger a redraw only when m_FormulaSkin exists; otherwise the
		/// dictionary is just stored.
		/// </summary>
		void SetSpecialFormulaColors(FormulaPenDictionary d)
		{
			if (d == null)
				d = new FormulaPenDictionary();
			m_SpecialFormulaColors = d;

			if (m_FormulaSkin != null)
			{
				m_FormulaSkin.FormulaColors = m_SpecialFormulaColors.ToEasyChartColorDictionary();
				m_Chart.NeedRedraw();
			}
		}
		/// <summary>
		/// Plain stored flag with no notification; nothing in this file reads it.
		/// </summary>
		[Solvelin.Ace.Saveable]
		public bool ToolDrawColorDirty
		{
			get
			{
				return m_ToolDrawColorDirty;
			}
			set
			{
				m_ToolDrawColorDirty = value;
			}
		}
		/// <summary>
		/// Stored and announced only when the color changes; nothing here applies it to drawing
		/// tools.
		/// </summary>
		[Solvelin.Ace.Saveable]
		public Color ToolDrawColor
		{
			get
			{
				return m_ToolDrawColor;
			}
			set
			{
				if (m_ToolDrawColor == value)
					return;
				m_ToolDrawColor = value;
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Plain stored flag like ToolDrawColorDirty; assignments always overwrite and never
		/// notify.
		/// </summary>
		[Solvelin.Ace.Saveable]
		public bool ToolDrawWidthDirty
		{
			get
			{
				return m_ToolDrawWidthDirty;
			}
			set
			{
				m_ToolDrawWidthDirty = value;
			}
		}
		#endregion
	}
}

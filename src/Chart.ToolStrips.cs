/*
 * Builds the chart's toolbar and keeps it in step with the chart's state. It covers drop-downs for
 * render type, bar size (data cycle), period option and data kind, plus buttons for studies, zoom,
 * candle width, the statistic window, percent view and symmetric compare. Each Init method fills a
 * drop-down from a fixed list or an enum and tags every item with its value. The matching Update
 * method walks the items again to move the selected image and copy the caption to the button. Item
 * clicks only assign a property from the clicked item's Tag, and m_StockRenderTypeToIndex and
 * DataCycleToIndex map a value to its drop-down position, so each map is cleared and refilled
 * together with its items.
 */
using Solvelin.Ace.Util;
using Solvelin.Ace.Util.TypeConveter;
using Lanralin.AceMisc;
using Lanralin.AceMisc.UI;
using Lanralin.Binding;
using Aoc.Core;
using Aoc.CoreClient;
using Lanralin.FinancialMath;
using aiefarm.Helper;
using Easychart.Finance;
using Easychart.Finance.Functions;
using Easychart.Finance.MathLib.Packages;
using Easychart.Finance.Objects;
using Easychart.Finance.Win;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Janus.Windows.GridEX;
using Janus.Windows.UI.Tab;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using Solvelin.Ace;

namespace Solvelin.Ace.UI
{
	public partial class Chart : AceRTControlBase, ILanralinHistUpdatee
	{
		/// <summary>
		/// Applies an edit from one of the four parameter text boxes to the same-numbered parameter
		/// of the selected study. The sender is mapped to index 0-3, and an unknown sender or an
		/// index at or past the study's parameter count is ignored. Double parameters are parsed
		/// with the invariant culture and, when both bounds parse, checked against that inclusive
		/// range: with min 1 and max 100, 0 and 101 are rejected and 100 is accepted. Any exception
		/// is swallowed.
		/// </summary>
		private void DoUpdateSelectedStudyValues(object sender)
		{
			try
			{
				// While the boxes are being filled with a study's values, their change events must
				// not write back into the study.
				if (onParamsFirstSet)
					return;
				// With no study selected, the parameter boxes are re-laid out instead of applied.
				if(m_SelectedStudy == null)
				{
					SetStudyParamsControlsVisibility();
					return;
				}

				ToolStripTextBox txt = sender as ToolStripTextBox;
				int paramIndex = -1;
				if(txt == TxtParam1)
					paramIndex = 0;
				else if(txt == TxtParam2)
					paramIndex = 1;
				else if(txt == TxtParam3)
					paramIndex = 2;
				else if(txt == TxtParam4)
					paramIndex = 3;

				if(paramIndex < 0 || m_SelectedStudy.Params.Count <= paramIndex)
					return;

				FormulaParam fp = m_SelectedStudy.Params[paramIndex];
				// Text equal to the stored value means nothing changed, so there is no parse, no
				// range check and no menu refresh.
				if(txt.Text == fp.Value.ToString())
				{
					return;
				}

				if(fp.ParamType == FormulaParamType.Double)
				{
					double val;
					string errMsg = null;
					if(!double.TryParse(txt.Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out val))
					{
						errMsg = "ערך פרמטר לא חוקי, הכנס ערך מספרי";
					}
					else
					{
					 
						double minV, maxV;
						var mini = double.TryParse(fp.MinValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out minV);
						var maxi = double.TryParse(fp.MaxValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out maxV);

						// If either bound fails to parse, the range check is skipped entirely;
						// both must parse for it to apply.
						if (mini && maxi && (val < minV || val > maxV))
						{
							// The appended U+200E left-to-right mark keeps the numeric range in
							// order at the end of right-to-left text.
							errMsg = string.Format("ערך פרמטר מחוץ לתחום: {0}-{1}", minV, maxV) + "\u200E";
						}
					}
					if(!string.IsNullOrEmpty(errMsg))
					{
						AceMessageBox.Show("שגיאה", errMsg);
						return;
					}
				}

				
				// The box and the menu are refreshed only when SetParamValue returns true; on
				// false the box keeps the typed text.
				if(m_SelectedStudy.SetParamValue(paramIndex, txt.Text))
				{
					// Reads the value back from the study, so the box shows what the study holds
					// rather than the raw typed text.
					txt.Text = m_SelectedStudy.Params[paramIndex].Value;
					// Finds the study's menu entry by reference through its Tag and renames it to
					// show the new parameters; only the first match is updated.
					for(int i=0; i<this.StudyListControl.DropDownItems.Count; ++i)
					{
						ToolStripItem dtmu = StudyListControl.DropDownItems[i];
						if(dtmu.Tag == m_SelectedStudy)
						{
							dtmu.Text = m_SelectedStudy.StudyWithParamString();
							break;
						}
					}
				}
			}
			catch
			{
             
			}
		}

		private BaseStudy StudyInfoToBaseStudy(StudyInfo si)
		{
			return GetBaseStudy(si);

		}

		/// <summary>
		/// Builds a BaseStudy from a StudyInfo. It returns null for a null info, an empty
		/// StudyType, or a type whose construction sets IsError. For Ace studies it picks the item
		/// the study depends on and writes that item's symbol and name into the ITEM and CAP
		/// parameters. Pens come from a Clone of the info's pen list when one is present.
		/// </summary>
		private BaseStudy GetBaseStudy(StudyInfo si)
		{
			if (si == null)
				return null;

			if (string.IsNullOrEmpty(si.StudyType))
				return null;

			BaseStudy bs = new BaseStudy(si.StudyType);
			if(bs.IsError)
			{
				return null;
			}

			if(bs.IsAceStudy)
			{
				Item nItem = this.MainItem;
				int id = bs.DependOnItemAtIndex;
				// Item choice, in order: the ItemList entry at DependOnItemAtIndex when that index
				// is valid, then a new Item for a non-empty first parameter that differs from
				// MainItem's symbol, then MainItem. For example, index 1 with three items uses
				// ItemList[1], while -1 falls through to the parameter check.
				if (id >= 0 && this.ItemList.Count > id)
					nItem = ItemList[id];
				else if(bs.Params.Count > 0 && !string.IsNullOrEmpty(bs.Params[0].Value))
				{
					if((nItem.Symbol != bs.Params[0].Value))
						nItem = new Item(bs.Params[0].Value);
				}
				// nItem can be null here only when MainItem is null and neither other branch
				// replaced it; the ITEM and CAP parameters are then left as constructed.
				if(nItem != null)
				{
					string name = CoreClient.GetItemName(nItem.Symbol);
					FML.ItemC.AddSymbolName(nItem.Symbol, name);
					bs.SetParamValue("ITEM", nItem.Symbol);
					bs.SetParamValue("CAP", name);
				}
			}
			if (si.Pens != null)
			{
				bs.Pens = si.Pens.Clone() as PenMapperList;
			}

			return bs;
		}
		
		/// <summary>
		/// Places the converted study into an area chosen by si.OpenMode and makes it the selected
		/// study. Nothing is added while Locked or when conversion returns null. Modes that target
		/// an existing area fall back to AddNewStudyArea when that area does not exist yet. For
		/// example, InsertAtAreaAfterMain with only the main area (Count 1) creates a new area
		/// instead of indexing area 1.
		/// </summary>
		public void AddStudyToView(StudyInfo si)
		{
			BaseStudy bs = this.StudyInfoToBaseStudy(si);
			if(Locked || bs == null)
				return;

			switch(si.OpenMode)
			{
				case StudyOpenMode.MainArea:
				{
					if(m_StudiesManager.Count > 0)
					{
						m_StudiesManager[0].AddStudy(bs);
					}
					else
					{
						m_StudiesManager.AddNewStudyArea(bs);
					}
					break;
				}
				case StudyOpenMode.NewAreaAfterMain:
				{
					m_StudiesManager.AddNewStudyArea(1, bs);
					break;
				}
				case StudyOpenMode.InsertAtAreaAfterMain:
				{
					if(m_StudiesManager.Count > 1)
					{
						m_StudiesManager.AddStudyToArea(1, bs);
					}
					else
					{
						m_StudiesManager.AddNewStudyArea(bs);
					}
					break;
				}
				case StudyOpenMode.TnsertAtLastArea:
				{
					if(m_StudiesManager.Count > 0)
					{
						m_StudiesManager.AddStudyToArea(m_StudiesManager.Count-1, bs);
					}
					else
					{
						m_StudiesManager.AddNewStudyArea(bs);
					}
					break;
				}
				default:
				{
					m_StudiesManager.AddNewStudyArea(bs);
					break;
				}
			}
			// The selection changes only after placement, so OnSelectedStudyChanged runs with the
			// study already in an area.
			m_SelectedStudy = bs;
			OnSelectedStudyChanged(true);
		}

		
		private void InitDelStudyToolStrip()
		{
			DelStudyToolStrip.Image = GetImage("delete.png");
			m_SelectGraphColorToolStrip.Image = GetImage("SelectGraphColor.png");
		}
		private void DelStudyToolStrip_Click(object sender, EventArgs e)
		{
			DeleteSelectedStudy();
		}

		private void AddStudyToolStrip_Click(object sender, EventArgs e)
		{
			OpenStudyChooserPanel();
		}

		private void m_SelectGraphColorToolStrip_Click(object sender, EventArgs e)
		{
			GraphColorEditorCommandClick();
		}
		
		/// <summary>
		/// Sets up each toolbar section in turn, then the compare and zoom buttons. The compare
		/// button's check reflects SymmetricalCompare at the moment this runs.
		/// </summary>
		private void InitGraphDataToolBar()
		{
			InitGraphTypeToolStrip();
			SetDataCycleToolStripList();
			InitChartPeriodOptionToolStrip();
			InitCandleViewToolBar();
			InitStatisticWindowToolStrip();
			InitShowAsPercentToolStrip();
			InitFixedBarsToolStrip();
			InitAutoTemplateToolStrip();
			InitShowStudiesToolBar();
			InitDataKindToolStrip();

			m_CompareToolStrip.Checked = this.SymmetricalCompare;
			m_CompareToolStrip.Image = GetImage("symcompare.png");

			m_ZoomInTool.Image = GetImage("zoomin.png");
			m_ZoomOutTool.Image = GetImage("zoomout.png");
		
		}

		private void m_CompareToolStrip_Click(object sender, EventArgs e)
		{
			this.SymmetricalCompare = !SymmetricalCompare;
		}

		private void InitCandeWidthSpaceToolStrip()
		{
			
		}

		private void m_ZoomInTool_Click(object sender, EventArgs e)
		{
			MoveAxisX( true);
		}

		private void m_ZoomOutTool_Click(object sender, EventArgs e)
		{
			MoveAxisX( false);
		}

		/// <summary>
		/// Shifts the chart by 10% of the total bar count, at least one bar: a positive shift zooms
		/// in and a negative one zooms out. For example, 250 bars gives 25, and 7 bars gives 0.7,
		/// truncated to 0 and raised to 1. Zooming in is refused at one bar or fewer, while zooming
		/// out still moves by -1.
		/// </summary>
		private void MoveAxisX( bool closer)
		{
			int bars = m_Chart.Chart.GetTotalBars();
			if(bars <= 1 && closer)
				return;
			int move = (int)(bars * 0.1);
			if(move < 1)
				move = 1;
			if(!closer)
				move = -move;
			
			m_Chart.MoveChartLeftXBars(move);
		}

		
		/// <summary>
		/// Rebuilds the data-kind drop-down from the fixed list of twelve kinds, in that order, and
		/// tags each item with its kind. The current HistDataKind gets the check image and supplies
		/// the button's text and tooltip. The button is enabled only for historical cycles.
		/// </summary>
		private void InitDataKindToolStrip()
		{
			List<HistDataKindDisplay> displays = new List<HistDataKindDisplay>();
			displays.Add(HistDataKindDisplay.Auto);
			displays.Add(HistDataKindDisplay.Rates);
			displays.Add(HistDataKindDisplay.Yields);
			displays.Add(HistDataKindDisplay.HistSpread);
			displays.Add(HistDataKindDisplay.Duration);
			displays.Add(HistDataKindDisplay.OriginalRates);
			displays.Add(HistDataKindDisplay.Sigma);
			displays.Add(HistDataKindDisplay.MarketValue);
			displays.Add(HistDataKindDisplay.PERatio);
			displays.Add(HistDataKindDisplay.PBVRatio);
			displays.Add(HistDataKindDisplay.NavRate);
			displays.Add(HistDataKindDisplay.RedemptionRate);

			DataKindToolStrip.DropDownItems.Clear();

			DataKindToolStrip.Image = GetImage("VerticalBaseLine.png");
			Color fclr = DataKindToolStrip.ForeColor;
			Color bclr = DataKindToolStrip.BackColor;
			foreach(object obj in displays)
			{
				HistDataKindDisplay hdkd = (HistDataKindDisplay)obj;
				string str = DataKindToString(hdkd);
				ToolStripMenuItem itm = new ToolStripMenuItem(str);
				DataKindToolStrip.DropDownItems.Add(itm);
				itm.Tag = hdkd;
				if(hdkd == HistDataKind)
				{
					DataKindToolStrip.ToolTipText = "גרף " + itm.Text;
					DataKindToolStrip.Text = itm.Text;
					itm.Image = GetImage("Check.png");
				}
				else
				{
					itm.Image = null;
				}
				itm.ForeColor = fclr;
				// Items take the control's BackColor, while their fore colour comes from the
				// button.
				itm.BackColor = this.BackColor;
			}

			DataKindToolStrip.Enabled = IsHistCycle;
		}

		/// <summary>
		/// Maps each kind to its menu caption; any value not listed gets a shared fallback caption.
		/// </summary>
		private string DataKindToString( HistDataKindDisplay val)
		{
			switch(val)
			{
				case HistDataKindDisplay.Auto:
					return "אוטומטי";
				case HistDataKindDisplay.Duration:
					return "מחמ";
				case HistDataKindDisplay.HistSpread:
					return "הפרש ממשלתי/ציפיות אינפ";
				case HistDataKindDisplay.MarketValue:
					return "שווי שוק נייר";
				case HistDataKindDisplay.NavRate:
					return "שער יחידה NAV";
				case HistDataKindDisplay.OriginalRates:
					return "שער מקור";
				case HistDataKindDisplay.PBVRatio:
					return "מכפיל הון";
				case HistDataKindDisplay.PERatio:
					return "מכפיל רווח";
				case HistDataKindDisplay.RedemptionRate:
					return "שער פדיון";
				case HistDataKindDisplay.Rates:
					return "שער";
				case HistDataKindDisplay.Sigma:
					return "סטיית תקן";
				case HistDataKindDisplay.Yields:
					return "תשואה";
				default:
					return "לא ידוע";
			}
		}

		/// <summary>
		/// Moves the check mark to the current HistDataKind, building the menu first if it is
		/// empty. Every item must carry a HistDataKindDisplay Tag because the cast is unchecked.
		/// Kinds in the list are distinct, so at most one item is checked.
		/// </summary>
		private void UpdateDataKindToolStrip()
		{
			if(DataKindToolStrip.DropDownItems.Count == 0)
			{
				InitDataKindToolStrip();
			}
			for(int i =0; i<DataKindToolStrip.DropDownItems.Count; ++i)
			{
				ToolStripMenuItem itm = (ToolStripMenuItem)DataKindToolStrip.DropDownItems[i];
		
				HistDataKindDisplay hdkd = (HistDataKindDisplay)itm.Tag;
				if(hdkd == HistDataKind)
				{
					DataKindToolStrip.ToolTipText = "גרף " + itm.Text;
					DataKindToolStrip.Text = itm.Text;
					itm.Image = GetImage("Check.png");
				}
				else
				{
					itm.Image = null;
				}
			}
		}

		private void DataKindToolStrip_ButtonClick(object sender, EventArgs e)
		{
			DataKindToolStrip.ShowDropDown();
		}

		private void DataKindToolStrip_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			HistDataKind = (HistDataKindDisplay)e.ClickedItem.Tag;
		}

		
		#region

		/// <summary>
		/// Offers only line and candlestick. Each item's position is stored in
		/// m_StockRenderTypeToIndex so UpdateGraphTypeToolStrip can find it without scanning. The
		/// map is cleared together with the items so the stored positions stay valid.
		/// </summary>
		private void InitGraphTypeToolStrip()
		{
			List<StockRenderType> srts = new List<StockRenderType>();
			srts.Add(StockRenderType.line);
			srts.Add(StockRenderType.candlestick);
			GraphTypeToolStrip.DropDownItems.Clear();
			m_StockRenderTypeToIndex.Clear();
			Color fclr = GraphTypeToolStrip.ForeColor;
			foreach (object obj in srts)
			{
				StockRenderType srt = (StockRenderType) obj;
				string str = this.GraphTypeToString(srt);
				int index; 
				GraphTypeToolStrip.DropDownItems.Add(str);
				index = GraphTypeToolStrip.DropDownItems.Count - 1;
				m_StockRenderTypeToIndex.Add(srt, index);
				ToolStripItem current = GraphTypeToolStrip.DropDownItems[index];
				current.Tag = srt;
				current.Image = GraphTypeToImage(srt);
				current.ForeColor = fclr;
			}
			UpdateGraphTypeToolStrip();
		}

		/// <summary>
		/// Any type other than candlestick gets the line icon.
		/// </summary>
		private Image GraphTypeToImage(StockRenderType srt)
		{
			string imagename = "charttypeline.png";
			switch(srt)
			{
				case StockRenderType.candlestick:
					imagename = "charttypecandle.png";
					break;
				default:
					imagename = "charttypeline.png";
					break;
			}
			return GetImage(imagename);
		}
		/// <summary>
		/// Both captions share a common prefix; every type other than candlestick is labelled as
		/// line.
		/// </summary>
		private string GraphTypeToString(StockRenderType srt)
		{
			string str = "סוג גרף: ";
			switch (srt)
			{
				case  StockRenderType.candlestick:
					return str + "נר";
			}
			return str + "קו";
		}
		private void UpdateGraphTypeToolStrip()
		{
			int index;
			// A render type with no entry in an empty map builds the menu once. If it is still
			// missing, the toolbar is left unchanged.
			if(!m_StockRenderTypeToIndex.TryGetValue(GraphType, out index))
			{
				if(m_StockRenderTypeToIndex.Count > 0)
				{
					return;
				}
				// After this call the map holds two entries, so the UpdateGraphTypeToolStrip call
				// at the end of InitGraphTypeToolStrip cannot re-enter the init. A GraphType other
				// than line or candlestick makes both calls return without changes.
				InitGraphTypeToolStrip();
				if(!m_StockRenderTypeToIndex.TryGetValue(GraphType, out index))
				{
					return;
				}
			}
			if(index >= GraphTypeToolStrip.DropDownItems.Count)
			{
				return;
			}
			ToolStripItem item = GraphTypeToolStrip.DropDownItems[index];
			GraphTypeToolStrip.ToolTipText = item.Text;
			GraphTypeToolStrip.Text = item.Text;
			// The button gets a new Bitmap built from the item's image rather than the item's
			// Image object itself.
			GraphTypeToolStrip.Image = new Bitmap(item.Image);
		}

		private void GraphTypeToolStrip_ButtonClick(object sender, EventArgs e)
		{
			GraphTypeToolStrip.ShowDropDown();
		}

		private void GraphTypeToolStrip_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			this.GraphType = (StockRenderType)e.ClickedItem.Tag;
		}
		#endregion

		#region

		/// <summary>
		/// Builds an icon file name from the cycle. A selected cycle uses the same name with an
		/// underscore before the extension, so a selected DAY gives IntervalDay_.png. Cycles not
		/// listed fall back to the tick icon.
		/// </summary>
		private Image DataCycleToImage(ChartDataCycle cycle, bool selected = false)
		{
			string filename = "IntervalTick";
			switch (cycle)
			{
					case ChartDataCycle.TICK:
					filename = "IntervalTick";
					break;
					case ChartDataCycle.MINUTE:
					filename = "IntervalMin";
					break;
					case ChartDataCycle.MINUTE5:
					filename = "Interval5Min";
					break;
					case ChartDataCycle.MINUTE10:
					filename = "Interval10Min";
					break;
					case ChartDataCycle.MINUTE15:
					filename = "Interval15Min";
					break;
					case ChartDataCycle.MINUTE30:
					filename = "Interval30Min";
					break;
					case ChartDataCycle.HOUR:
					filename = "IntervalHour";
					break;
					case ChartDataCycle.DAY:
					filename = "IntervalDay";
					break;
					case ChartDataCycle.WEEK:
					filename = "IntervalWeek";
					break;
					case ChartDataCycle.WEEK2:
					filename = "Interval2Weeks";
					break;
					case ChartDataCycle.MONTH:
					filename = "IntervalMonth";
					break;
					case ChartDataCycle.MONTH3:
					filename = "Interval3Months";
					break;
					case ChartDataCycle.MONTH6:
					filename = "Interval6Months";
					break;
					case ChartDataCycle.YEAR:
						filename = "IntervalYear";
					break;
				case ChartDataCycle.Custom:
					filename = "IntervalHistUser";
					break;
			}
			if(selected)
			{
				filename += "_";
			}
			filename += ".png";
			return GetImage(filename);
		}

		/// <summary>
		/// Rebuilds the bar-size drop-down from every ChartDataCycle value, filtering only when
		/// ActiveStatus is set. With FixedBarsNumber, every cycle except Custom is listed.
		/// Otherwise Custom is always listed and the other cycles must match the period: under Auto
		/// by intraday or historical kind, and under any other option by
		/// ChartPeriodManager.IsCycleMatchPeriod. DataCycleToIndex records each listed cycle's
		/// position.
		/// </summary>
		private void SetDataCycleToolStripList(ChartPeriodOption op)
		{
			bool hist = IsHistCycle;
			Array arr = Enum.GetValues(typeof (ChartDataCycle));
			DataCycleToolStrip.DropDownItems.Clear();
			DataCycleToIndex.Clear();
			Color fclr = DataCycleToolStrip.ForeColor;
			foreach (object obj in arr)
			{
				ChartDataCycle cycle = (ChartDataCycle) obj;
				if (ActiveStatus)
				{
					if (FixedBarsNumber)
					{
						if (cycle == ChartDataCycle.Custom)
							continue;
					}
					else if (cycle != ChartDataCycle.Custom)
					{
						if (op == ChartPeriodOption.Auto)
						{
							// Relies on enum order: every value at or above DAY counts as
							// historical and is kept only when the view is historical.
							bool tickHist = cycle >= ChartDataCycle.DAY;
							if (tickHist != hist)
								continue;
						}
						else
						{
							if (!ChartPeriodManager.IsCycleMatchPeriod(op, cycle))
								continue;
						}
					}
				}

				string str = Reflection.GetEnumValueDescription(cycle);
			 
				DataCycleToolStrip.DropDownItems.Add(str);
				int index = DataCycleToolStrip.DropDownItems.Count - 1;
				DataCycleToIndex.Add(cycle, index);
				ToolStripItem current = DataCycleToolStrip.DropDownItems[index];
				current.Tag = cycle;
				current.Image = DataCycleToImage(cycle, (cycle == DataCycle));
				current.Text = str;
				current.ForeColor = fclr;
				// The Custom item shows the custom cycle text in brackets. It uses the historical
				// text when the period is historical (under Auto, when the current cycle is), and
				// the intraday text otherwise.
				if (cycle == ChartDataCycle.Custom)
				{
					string custText = CustomIntradayDataCycle;
					if (op == ChartPeriodOption.Auto)
					{
						if (hist)
							custText = CustomHistDataCycle;
					}
					else
					{
						if(ChartPeriodManager.IsHistPeriod(op))
						    custText = CustomHistDataCycle;
					}

					current.Text += string.Format("({0})", custText);
				}
				current.ImageAlign = this.DataCycleToolStrip.ImageAlign;
				current.AutoSize =this.DataCycleToolStrip.AutoSize;
				current.ImageScaling = this.DataCycleToolStrip.ImageScaling;
			}
			// The button caption and icon are refreshed from the rebuilt list.
			UpdateDataCycleToolStrip();
		}
		private void SetDataCycleToolStripList()
		{
			SetDataCycleToolStripList(this.ChartPeriodOption);
		}
		private void DataCycleToolStrip_ButtonClick(object sender, EventArgs e)
		{
			DataCycleToolStrip.ShowDropDown();
		}

		private void DataCycleToolStrip_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			DataCycle = (ChartDataCycle)e.ClickedItem.Tag;
		}
 

		/// <summary>
		/// Redraws each item's icon, giving the current DataCycle the selected variant, then copies
		/// that item's caption to the button. If DataCycle is not in the current list, the item
		/// icons still change but the button keeps its old caption and image.
		/// </summary>
		private void UpdateDataCycleToolStrip()
		{
			for(int i=0; i<DataCycleToolStrip.DropDownItems.Count; ++i)
			{
				ToolStripItem item = DataCycleToolStrip.DropDownItems[i];
				if(item.Tag != null)
				{
					ChartDataCycle cycle = (ChartDataCycle)item.Tag;
					item.Image = DataCycleToImage(cycle, (DataCycle == cycle));
				}
			}
			int index;
			if(!DataCycleToIndex.TryGetValue(DataCycle, out index))
			{
				return;
			}
			if(index >= DataCycleToolStrip.DropDownItems.Count)
			{
				return;
			}

			const string cap = "גודל בר: ";
			ToolStripItem item1 = DataCycleToolStrip.DropDownItems[index];
			string str = cap + item1.Text;
			DataCycleToolStrip.ToolTipText = str;
			DataCycleToolStrip.Text = item1.Text;
			bool isCust = m_ChartDataCycle == ChartDataCycle.Custom;
			// A Custom cycle whose custom value equals the intraday one shows a separate
			// user-intraday icon; any other case shows the selected icon of DataCycle.
			DataCycleToolStrip.Image = (isCust && (CustomDataCycle == CustomIntradayDataCycle)) ? new Bitmap(GetImage("IntervalDayUser_.png")) : DataCycleToImage(DataCycle, true);
		}

		/// <summary>
		/// Rewrites the Custom item's caption with a new custom cycle text, but only when the hist
		/// flag matches the current view kind. This stops an intraday value from relabelling a
		/// historical list and the reverse. Does nothing if Custom is not in the current list.
		/// </summary>
		private void UpdateCustomDataCycleToolStripCaption(string scycle, bool hist)
		{
			if (IsHistCycle != hist)
				return;

			int index = -1;
			if (!DataCycleToIndex.TryGetValue(ChartDataCycle.Custom, out index))
				return;
			if (index >= DataCycleToolStrip.DropDownItems.Count)
			{
				return;
			}
			string str = Reflection.GetEnumValueDescription(ChartDataCycle.Custom);
			ToolStripItem itm = DataCycleToolStrip.DropDownItems[index];
			itm.Text = string.Format("{0}({1})", str, scycle);
		}
 
		#endregion

		#region 选择框内容改变(ChartPeriodOptionToolStrip)
		/// <summary>
		/// Same underscore rule as the cycle icons. Auto maps to the user-period icon, and unlisted
		/// options use the all-period icon.
		/// </summary>
		private Image ChartPeriodOptionToImage(ChartPeriodOption option, bool selected = false)
		{
			string cpath = "PeriodAll";
			switch(option)
			{
				case ChartPeriodOption.Hour:
					cpath = "PeriodH";
					break;
				case ChartPeriodOption.Hour2:
					cpath = "Period2H";
					break;
				case ChartPeriodOption.Hour4:
					cpath = "Period4H";
					break;
				case ChartPeriodOption.StartDayToNow:
					cpath = "PeriodNow";
					break;
				case ChartPeriodOption.StartDayToTradeEnd:
					cpath = "PeriodD";
					break;
				case ChartPeriodOption.Days3:
					cpath = "Period3Days";
					break;
				case ChartPeriodOption.Days5:
					cpath = "Period5Days";
					break;
				case ChartPeriodOption.Month:
					cpath = "PeriodM";
					break;
				case ChartPeriodOption.Month3:
					cpath = "Period3M";
					break;
				case ChartPeriodOption.Month6:
					cpath = "Period6M";
					break;
				case ChartPeriodOption.YearStart:
					cpath = "PeriodSY";
					break;
				case ChartPeriodOption.Year:
					cpath = "PeriodY";
					break;
				case ChartPeriodOption.AllYear:
					cpath = "PeriodAll";
					break;
				case ChartPeriodOption.Auto:
					cpath = "PeriodUser";
					break;
				default:
					cpath = "PeriodAll";
					break;
			}
			if(selected)
			{
				cpath += "_";
			}
			return GetImage(cpath + ".png");
		}
		/// <summary>
		/// Lists every period option except Auto, with a separator added before Days3 and before
		/// Month. The button starts with the generic caption and the Auto icon.
		/// </summary>
		private void InitChartPeriodOptionToolStrip()
		{
			ChartPeriodOptionToolStrip.Text = "בחר תקופה";
			ChartPeriodOptionToolStrip.ToolTipText =  "בחר תקופה";
			ChartPeriodOptionToolStrip.Image = ChartPeriodOptionToImage(ChartPeriodOption.Auto);
			Array arr = Enum.GetValues(typeof(ChartPeriodOption));
			ChartPeriodOptionToolStrip.DropDownItems.Clear();
            Color fclr = ChartPeriodOptionToolStrip.ForeColor;
			foreach(object obj in arr)
			{
				ChartPeriodOption op = (ChartPeriodOption) obj;
				if (op == ChartPeriodOption.Auto)
					continue;
				if(op == ChartPeriodOption.Days3 || op == ChartPeriodOption.Month)
				{
					ToolStripSeparator sep = new ToolStripSeparator();
					ChartPeriodOptionToolStrip.DropDownItems.Add(sep);
				}
				ToolStripMenuItem menu = new ToolStripMenuItem();
				menu.Text = Reflection.GetEnumValueDescription(obj);
				menu.Tag = obj;
				menu.Image = ChartPeriodOptionToImage(op);
				menu.ImageAlign = this.ChartPeriodOptionToolStrip.ImageAlign;
				menu.AutoSize =this.ChartPeriodOptionToolStrip.AutoSize;
				menu.ImageScaling = this.ChartPeriodOptionToolStrip.ImageScaling;
				menu.ForeColor = fclr;
				ChartPeriodOptionToolStrip.DropDownItems.Add(menu);
			}
		}

		/// <summary>
		/// The recommended cycle is assigned while SuspendViewRefresh is true. The flag is cleared
		/// before ChartPeriodOption is set, so the period assignment comes last and runs with
		/// refresh enabled.
		/// </summary>
		private void ChartPeriodOptionToolStrip_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			ChartPeriodOption op = (ChartPeriodOption)e.ClickedItem.Tag;
			if (op != ChartPeriodOption.Auto)
			{
				m_ChartPeriodManager.SuspendViewRefresh = true;
				this.DataCycle = ChartPeriodManager.GetPeriodRecommendedCycle(op);
				m_ChartPeriodManager.SuspendViewRefresh = false;
				this.ChartPeriodOption = op;
			}
			e.ClickedItem.Select();
		}
		private void ChartPeriodOptionToolStrip_ButtonClick(object sender, EventArgs e)
		{
			ChartPeriodOptionToolStrip.ShowDropDown();
		}
		/// <summary>
		/// Resets the button to the generic caption every time and marks only the option equal to
		/// ChartPeriodOption with the selected icon. Separators carry no Tag and are skipped.
		/// </summary>
		private void UpdateChartPeriodOptionToolStrip()
		{
			UpdatePeriodToolBarView();
			ChartPeriodOptionToolStrip.Text = "בחר תקופה";
			ChartPeriodOptionToolStrip.ToolTipText = "בחר תקופה";
			for(int i=0; i<ChartPeriodOptionToolStrip.DropDownItems.Count; ++i)
			{
				ToolStripItem item = ChartPeriodOptionToolStrip.DropDownItems[i];
				if(item.Tag != null)
				{
					ChartPeriodOption cycle = (ChartPeriodOption)item.Tag;
					item.Image = ChartPeriodOptionToImage(cycle, cycle == ChartPeriodOption);
				}
			}
		}
		#endregion


		private void InitCandleViewToolBar()
		{
			InitViewButtonsProperties();
		}


		private void InitViewButtonsProperties()
		{
			m_ViewLeftButton.Image = GetImage("BarInView.png");
			m_ViewrightButton.Image = GetImage("BarOutView.png");

			// The date pickers' ValueChanged events are wired here, so the start and end handlers
			// run only after this initialisation.
			m_StartTimeToolStrip.DateTimePicker.ValueChanged += new EventHandler(m_StartTimeToolStrip_ValueChanged);
			m_EndTimeToolStrip.DateTimePicker.ValueChanged += new EventHandler(m_EndTimeToolStrip_ValueChanged);
		}
		/// <summary>
		/// Narrows candles by 10% of the current width, at least 1: width 30 becomes 27, and width
		/// 5 becomes 4 because 0.5 is raised to 1.
		/// </summary>
		private void m_ViewLeftButton_Click(object sender, EventArgs e)
		{
			double w = m_Chart.Chart.CandleWidth * 0.1;
			if(w < 1)
				w = 1;
			CandleWidth =  m_Chart.Chart.CandleWidth - w;
		}
		/// <summary>
		/// Widens candles by the same rule: width 30 becomes 33, and width 5 becomes 6.
		/// </summary>
		private void m_ViewrightButton_Click(object sender, EventArgs e)
		{
			double w = m_Chart.Chart.CandleWidth * 0.1;
			if(w < 1)
				w = 1;
			CandleWidth = m_Chart.Chart.CandleWidth + w;
		}
		#region 状态栏初始化（开始时间 结束时间 蜡烛宽度）
		/// <summary>
		/// A start later than the current view end is set back to the end, and the handler returns
		/// without applying it. Unless the change comes from the period manager itself
		/// (m_OnPeriodManagerDataChanged), a manual date first switches the bar-size list to the
		/// Year option's cycles and the cycle to DAY.
		/// </summary>
		private void m_StartTimeToolStrip_ValueChanged(object sender, EventArgs e)
		{
			if(m_StartTimeToolStrip.Value == m_ChartPeriodManager.ViewStartTime)
				return;
			if(m_StartTimeToolStrip.Value > m_ChartPeriodManager.ViewEndTime)
			{
				m_StartTimeToolStrip.Value = m_ChartPeriodManager.ViewEndTime;
				return;
			}
			DateTime newStkTime = m_StartTimeToolStrip.Value;
			if (!m_OnPeriodManagerDataChanged)
			{
				SetDataCycleToolStripList(ChartPeriodOption.Year);
				DataCycle = ChartDataCycle.DAY;
			}
			m_ChartPeriodManager.ViewStartTime = newStkTime;
		}

		/// <summary>
		/// An end earlier than the view start is raised to the start and, unlike the start handler,
		/// applied in the same call after the same DAY-cycle switch.
		/// </summary>
		private void m_EndTimeToolStrip_ValueChanged(object sender, EventArgs e)
		{
			if(m_ChartPeriodManager.ViewEndTime == m_EndTimeToolStrip.Value)
				return;
			if(m_EndTimeToolStrip.Value <  m_ChartPeriodManager.ViewStartTime)
			{
				m_EndTimeToolStrip.Value = m_ChartPeriodManager.ViewStartTime;
			}
			DateTime et = m_EndTimeToolStrip.Value;
			if (!m_OnPeriodManagerDataChanged)
			{
				SetDataCycleToolStripList(ChartPeriodOption.Year);
				DataCycle = ChartDataCycle.DAY;
			}
			m_ChartPeriodManager.ViewEndTime = et;
		}
		/// <summary>
		/// Hide and Show each have their own caption; every other value shares a third.
		/// </summary>
		private string StatisticShowToString(ShowStatisticType stt)
		{
			switch(stt)
			{
				case ShowStatisticType.Hide:
					return "הצג חלון מידע";
				case ShowStatisticType.Show:
					return "הסתר חלון מידע";
				default:
					return "חלון מידע אוטומטי";
			}
		}

		private void InitStatisticWindowToolStrip()
		{
			UpdateStatisticTypeToolStrip();
		}

		private void UpdateStatisticTypeToolStrip()
		{
			string deftext = StatisticShowToString(ShowStatisticWindowType);
			StatisticWindowShowToolStrip.Text = deftext;
			StatisticWindowShowToolStrip.ToolTipText = deftext;
			StatisticWindowShowToolStrip.Image = ShowStatisticTypeToImage(ShowStatisticWindowType);
		}

		private void StatisticWindowShowToolStrip_Click(object sender, EventArgs e)
		{
			StatisticWindowCommandClick();
		}

		/// <summary>
		/// Acts only after NeedUpdateStatisticWindowShow has requested it; the overload clears the
		/// request flag.
		/// </summary>
		private void UpdateStatisticWindowShow()
		{
			if (!m_NeedUpdateStatisticWindowShow)
				return;
			UpdateStatisticWindowShow(ShowStatisticWindowType);
		}

		/// <summary>
		/// Hide turns the window off. Any other type turns it on, updates the cursor position, and
		/// then keeps it on only if it fits: its width at most half the control's and its height
		/// less than the control's. For example, a 300-wide window in a 500-wide control fails
		/// because 250 &lt; 300, so it is hidden.
		/// </summary>
		private void UpdateStatisticWindowShow(ShowStatisticType stt)
		{
			switch(stt)
			{
				case ShowStatisticType.Hide:
				{
					m_Chart.ShowStatistic = false;
					break;
				}
				default:
				{
					m_Chart.ShowStatistic = true;
					m_Chart.ForceChangeCursorPos();
					m_Chart.ShowStatistic = (this.Width*0.5 >= this.m_Chart.StatisticWindow.Width)
						&& (this.Height > this.m_Chart.StatisticWindow.Height);
					break;
				}
			}
			// The button's check follows the window's actual visibility rather than the requested
			// type.
			StatisticWindowShowToolStrip.Checked = m_Chart.ShowStatistic;
			m_NeedUpdateStatisticWindowShow = false;
			UpdateStatisticTypeToolStrip();
			m_Chart.NeedRedraw();
		}

		private void NeedUpdateStatisticWindowShow()
		{
			m_NeedUpdateStatisticWindowShow = true;
		}

		/// <summary>
		/// Only Hide has its own icon; every other type uses the cursor-window icon.
		/// </summary>
		private Image ShowStatisticTypeToImage(ShowStatisticType stt)
		{
			string imagename = "cursorwindow.png";
			if(stt == ShowStatisticType.Hide)
			{
				imagename = "hcursorwindow.png";
			}
			
			return GetImage(imagename);
		}

		#endregion


		#region

		private void InitShowAsPercentToolStrip()
		{
			ShowAsPercentToolStrip.Checked = (ShowAsPercent);
			ShowAsPercentToolStrip.Image = GetImage("perc.png");
		}


		/// <summary>
		/// Removing the handler before adding it keeps exactly one subscription however often this
		/// runs.
		/// </summary>
		private void InitShowStudiesToolBar()
		{
			m_ShowStudiesToolBar.Image = GetImage("Analize.png");
			m_StudiesToolBar.PropertyChanged -= M_StudiesToolBar_PropertyChanged;
			m_StudiesToolBar.PropertyChanged += M_StudiesToolBar_PropertyChanged;
		}

		#endregion
	}
}

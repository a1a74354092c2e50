/*
 * Lets the user edit a chart skin against a live preview before applying it. The constructor
 * copies the caller's chart data and display settings onto an internal preview chart, `m_Chart`.
 * It then gets a skin named `m_SkinName`, cloned from the caller's skin when the names differ, and
 * puts that skin object into the property grid. Each grid edit is reapplied to the preview. OK
 * sets the caller's chart to the edited skin name, Default sets it to the default skin name, and
 * Cancel just closes.
 */
using System;
using System.Windows.Forms;
using Easychart.Finance.Win;
using Easychart.Finance;
using System.ComponentModel;
namespace Solvelin.Ace.UI
{
	#region ChartSkinEditor

	public class ChartSkinEditor : System.Windows.Forms.Form
	{
		/// <summary>
		/// The caller's chart. It only receives a skin name, on OK or Default; all previewing
		/// happens on `m_Chart`.
		/// </summary>
		private Easychart.Finance.Win.ChartWinControl m_ApplyChart;
		private string m_SkinName;
		#region "Class methods"
		public ChartSkinEditor(Easychart.Finance.Win.ChartWinControl chart, string skinName)
		{
			this.InitializeComponent();
			// With a null chart the form stays empty and `m_ApplyChart` stays null, and the OK and
			// Default handlers dereference it.
			if (chart == null)
			{
				return;
			}
			this.m_ApplyChart = chart;
			this.m_SkinName = skinName;

			// Order matters: `CloneChartProperties` sets `m_Chart.Skin` to `m_SkinName`, which
			// `BindSkinToGrid` then looks up by name.
			this.CloneChartProperties(chart);
			this.BindSkinToGrid(this.m_Chart);
		}

		private void CloneChartProperties(Easychart.Finance.Win.ChartWinControl chart)
		{
			this.m_Chart.HistoryDataManager = chart.HistoryDataManager;
			this.m_Chart.IntraDataManager = chart.IntraDataManager;
			this.m_Chart.Symbol = chart.Symbol;
			// Data managers and symbol are assigned first so the bind has a source; the cycle and
			// time range are copied after binding.
			this.m_Chart.TryImmediateBindData();
			// Data Cycle
			this.m_Chart.CurrentDataCycle = chart.CurrentDataCycle;
			this.m_Chart.EndTime = chart.EndTime;
			this.m_Chart.StartTime = chart.StartTime;
			// the rest of the content
			this.m_Chart.Chart.ThickBars = chart.Chart.ThickBars;
			this.m_Chart.MouseWheelMode = chart.MouseWheelMode;
			this.m_Chart.MouseZoomMode = chart.MouseZoomMode;
			// The returned skin is discarded; the call is made for its side effect of registering
			// a renamed clone, so the name set next can be found.
			GetEditSkin(chart.Skin, this.m_SkinName);
			this.m_Chart.Skin = this.m_SkinName;
		}

		/// <summary>
		/// Three cases: no base skin gives a new skin named `newName`; a base skin already named
		/// `newName` is returned as is; otherwise a clone renamed to `newName` is added. Example:
		/// base "A" and new "B" gives a registered copy of A called B.
		/// </summary>
		private FormulaSkin GetEditSkin(string baseSkin, string newName)
		{
			FormulaSkin skin = FormulaSkin.GetSkinByName(baseSkin);
			if (skin == null)
			{
				skin = new FormulaSkin(newName);
			}
			else if (skin.SkinName != newName)
			{
				skin = skin.Clone(newName);
				FormulaSkin.AddSkin(skin);
			}
			return skin;
		}

		private void BindSkinToGrid(Easychart.Finance.Win.ChartWinControl chart)
		{
			// `fs` is whatever the lookup returns, so the grid is empty if the name is not found.
			FormulaSkin fs = FormulaSkin.GetSkinByName(chart.Skin);
			this.m_PropertyGrid.SelectedObject = fs;
			this.m_PropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.m_PropertyGrid_PropertyValueChanged);
		}

		private void m_PropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// The grid changes the skin object in place; reapplying and redrawing shows each edit
			// on the preview immediately.
			this.m_Chart.ApplySkin((FormulaSkin)this.m_PropertyGrid.SelectedObject);
			this.m_Chart.NeedRedraw();
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// A new delegate for the same method and target compares equal, so this removes the
			// handler added in `BindSkinToGrid`.
			this.m_PropertyGrid.PropertyValueChanged -= new PropertyValueChangedEventHandler(this.m_PropertyGrid_PropertyValueChanged);
			base.OnClosing(e);
		}
		#endregion

		#region "Event methods"
		private void m_OkButton_Click(object sender, System.EventArgs e)
		{
			this.m_ApplyChart.Skin = this.m_SkinName;
			this.m_ApplyChart.NeedRedraw();
			this.Close();
		}

		private void m_CancelButton_Click(object sender, System.EventArgs e)
		{
            this.Close();
		}

		private void m_DefaultButton_Click(object sender, System.EventArgs e)
		{
			// `m_SkinName` is updated too, so `SkinName` reports the default name once the form
			// closes.
			this.m_SkinName = Chart.DefaultSkinName;
			this.m_ApplyChart.Skin = this.m_SkinName;
			this.m_ApplyChart.NeedRedraw();
			this.Close();
		}
		#endregion

		#region "Class events"
		/// <summary>
		/// Read after closing to learn which skin the caller's chart was given; after Cancel it
		/// still holds the constructor's name.
		/// </summary>
		public string SkinName
		{
			get { return m_SkinName;}
		}
		#endregion

		#region Windows Forms Designer Stuff

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.SplitContainer m_SplitContainer;
		private System.Windows.Forms.PropertyGrid m_PropertyGrid;
		private Easychart.Finance.Win.ChartWinControl m_Chart;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button m_CancelButton;
		private System.Windows.Forms.Button m_OkButton;
		private System.Windows.Forms.Button m_DefaultButton;
		protected override void Dispose( bool disposing )
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			Easychart.Finance.ExchangeHoliday exchangeHoliday1 = new Easychart.Finance.ExchangeHoliday();
			Easychart.Finance.ExchangeIntraday exchangeIntraday1 = new Easychart.Finance.ExchangeIntraday();
			this.m_SplitContainer = new System.Windows.Forms.SplitContainer();
			this.m_PropertyGrid = new System.Windows.Forms.PropertyGrid();
			this.panel1 = new System.Windows.Forms.Panel();
			this.m_OkButton = new System.Windows.Forms.Button();
			this.m_CancelButton = new System.Windows.Forms.Button();
			this.m_Chart = new Easychart.Finance.Win.ChartWinControl();
			this.m_DefaultButton = new System.Windows.Forms.Button();
			this.m_SplitContainer.Panel1.SuspendLayout();
			this.m_SplitContainer.Panel2.SuspendLayout();
			this.m_SplitContainer.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_SplitContainer
			// 
			this.m_SplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_SplitContainer.Location = new System.Drawing.Point(0, 0);
			this.m_SplitContainer.Name = "m_SplitContainer";
			// 
			// m_SplitContainer.Panel1
			// 
			this.m_SplitContainer.Panel1.Controls.Add(this.m_PropertyGrid);
			// 
			// m_SplitContainer.Panel2
			// 
			this.m_SplitContainer.Panel2.Controls.Add(this.m_Chart);
			this.m_SplitContainer.Size = new System.Drawing.Size(729, 503);
			this.m_SplitContainer.SplitterDistance = 243;
			this.m_SplitContainer.TabIndex = 0;
			// 
			// m_PropertyGrid
			// 
			this.m_PropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_PropertyGrid.Location = new System.Drawing.Point(0, 0);
			this.m_PropertyGrid.Name = "m_PropertyGrid";
			this.m_PropertyGrid.Size = new System.Drawing.Size(243, 503);
			this.m_PropertyGrid.TabIndex = 0;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.m_DefaultButton);
			this.panel1.Controls.Add(this.m_CancelButton);
			this.panel1.Controls.Add(this.m_OkButton);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 503);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(729, 41);
			this.panel1.TabIndex = 1;
			// 
			// m_OkButton
			// 
			this.m_OkButton.Location = new System.Drawing.Point(639, 3);
			this.m_OkButton.Name = "m_OkButton";
			this.m_OkButton.Size = new System.Drawing.Size(78, 26);
			this.m_OkButton.TabIndex = 0;
			this.m_OkButton.Text = "אישור";
			this.m_OkButton.UseVisualStyleBackColor = true;
			this.m_OkButton.Click += new System.EventHandler(this.m_OkButton_Click);
			// 
			// m_CancelButton
			// 
			this.m_CancelButton.Location = new System.Drawing.Point(555, 3);
			this.m_CancelButton.Name = "m_CancelButton";
			this.m_CancelButton.Size = new System.Drawing.Size(78, 26);
			this.m_CancelButton.TabIndex = 1;
			this.m_CancelButton.Text = "בטל";
			this.m_CancelButton.UseVisualStyleBackColor = true;
			this.m_CancelButton.Click += new System.EventHandler(this.m_CancelButton_Click);
			// 
			// m_Chart
			// 
			this.m_Chart.AxisYFormat = "";
			this.m_Chart.AxisYPFormat = "";
			this.m_Chart.BackColor = System.Drawing.Color.Transparent;
			this.m_Chart.CausesValidation = false;
			this.m_Chart.DefaultFormulas = "MAIN";
			this.m_Chart.Designing = false;
			this.m_Chart.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_Chart.EndTime = new System.DateTime(((long)(0)));
			this.m_Chart.ExchangeHoliday = exchangeHoliday1;
			this.m_Chart.FavoriteFormulas = "VOLMA;EXTEND.RSI;CCI;OBV;ATR;FastSTO;SlowSTO;ROC;TRIX;WR;AD;CMF;PPO;StochRSI;ULT" +
				";BBWidth;PVO";
			exchangeIntraday1.ExchangeHoliday = null;
			exchangeIntraday1.TimePeriods = new Easychart.Finance.TimePeriod[0];
			exchangeIntraday1.TimeZone = -4;
			this.m_Chart.IntradayInfo = exchangeIntraday1;
			this.m_Chart.Location = new System.Drawing.Point(0, 0);
			this.m_Chart.MaxPrice = 0;
			this.m_Chart.MinPrice = 0;
			this.m_Chart.MouseWheelCandels = 10;
			this.m_Chart.MouseWheelMode = Easychart.Finance.Win.MouseWheelMode.VisibleBars;
			this.m_Chart.Name = "m_Chart";
			this.m_Chart.NativeContextMenu = false;
			this.m_Chart.PriceLabelFormat = "{OPEN}:פתיחה {HIGH}:גבוה {LOW}:נמוך {CLOSE}:סגירה {D:yyyy-MM-dd HH:mm dddd}";
			this.m_Chart.ResetYAfterXChanged = false;
			this.m_Chart.ScaleType = Easychart.Finance.ScaleType.Linear;
			this.m_Chart.ShowAsPercent = false;
			this.m_Chart.ShowIndicatorValueTextInMain = true;
			this.m_Chart.ShowStatistic = false;
			this.m_Chart.Size = new System.Drawing.Size(482, 503);
			this.m_Chart.StartTime = new System.DateTime(((long)(0)));
			this.m_Chart.StatisticWindowChangeCaption = "Change";
			this.m_Chart.StatisticWindowCloseCaption = "Close";
			this.m_Chart.StatisticWindowCurrentCaption = "Current";
			this.m_Chart.StatisticWindowDateCaption = "Date";
			this.m_Chart.StatisticWindowHighCaption = "High";
			this.m_Chart.StatisticWindowItems = null;
			this.m_Chart.StatisticWindowLastCaption = "Last";
			this.m_Chart.StatisticWindowLowCaption = "Low";
			this.m_Chart.StatisticWindowNoValueCaption = "No value";
			this.m_Chart.StatisticWindowOpenCaption = "Open";
			this.m_Chart.StatisticWindowPercentCaption = "Percent";
			this.m_Chart.StatisticWindowSymbolCaption = "Symbol";
			this.m_Chart.StatisticWindowVolumeCaption = "Volume";
			this.m_Chart.StickRenderType = Easychart.Finance.StickRenderType.MinMax;
			this.m_Chart.StockBars = int.MaxValue;
			this.m_Chart.StockRenderType = Easychart.Finance.StockRenderType.StockOHLC;
			this.m_Chart.Symbol = "";
			this.m_Chart.TabIndex = 6;
			// 
			// m_DefaultButton
			// 
			this.m_DefaultButton.Location = new System.Drawing.Point(451, 3);
			this.m_DefaultButton.Name = "m_DefaultButton";
			this.m_DefaultButton.Size = new System.Drawing.Size(83, 26);
			this.m_DefaultButton.TabIndex = 2;
			this.m_DefaultButton.Text = "ברירת מחדל";
			this.m_DefaultButton.UseVisualStyleBackColor = true;
			this.m_DefaultButton.Click += new System.EventHandler(this.m_DefaultButton_Click);
			// 
			// ChartSkinEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(729, 544);
			this.Controls.Add(this.m_SplitContainer);
			this.Controls.Add(this.panel1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ChartSkinEditor";
			this.ShowInTaskbar = false;
			this.Text = "ChartSkinEditor";
			this.TopMost = true;
			this.m_SplitContainer.Panel1.ResumeLayout(false);
			this.m_SplitContainer.Panel2.ResumeLayout(false);
			this.m_SplitContainer.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
	#endregion
}

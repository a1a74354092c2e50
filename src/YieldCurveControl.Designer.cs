namespace Solvelin.Ace.UI
{
    partial class YieldCurveControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Solvelin.Ace.UI.YieldCurveControl));
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series2 = new System.Windows.Forms.DataVisualization.Charting.Series();
            this.aceToolBar1 = new Solvelin.Ace.AceToolBar();
            this.m_GraphNameListToolStrip = new System.Windows.Forms.ToolStripDropDownButton();
            this.m_DeleteGraphToolStrip = new System.Windows.Forms.ToolStripButton();
            this.m_FormulaToolStrip = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.m_YieldKindToolStrip = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_HistDateToolStrip = new System.Windows.Forms.ToolStripSplitButton();
            this.m_DisplayTradePoints = new System.Windows.Forms.ToolStripButton();
            this.m_ExcelExportToolStrip = new System.Windows.Forms.ToolStripButton();
            this.m_ShowLegendToolStrip = new System.Windows.Forms.ToolStripButton();
            this.m_HistDateTimeToolStrip = new Solvelin.Ace.UI.ToolStripDateTime();
            this.m_VolKindToolStrip = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.m_MinDaysToolStrip = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.m_DispIgnoreToolStrip = new System.Windows.Forms.ToolStripButton();
            this.m_CalcIgnoreToolStrip = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
            this.aceToolBar2 = new Solvelin.Ace.AceToolBar();
            this.m_AddHierarchyToolStrip = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_ReplaceHierarchyToolStrip = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_NssHierarchyToolStrip = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.m_Chart = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.aceToolBar1.SuspendLayout();
            this.aceToolBar2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_Chart)).BeginInit();
            this.SuspendLayout();
            // 
            // aceToolBar1
            // 
            this.aceToolBar1.Caption = "סרגל כלים לא ידוע";
            this.aceToolBar1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.aceToolBar1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_GraphNameListToolStrip,
            this.m_DeleteGraphToolStrip,
            this.m_FormulaToolStrip,
            this.toolStripSeparator4,
            this.m_YieldKindToolStrip,
            this.m_HistDateToolStrip,
            this.m_DisplayTradePoints,
            this.m_ExcelExportToolStrip,
            this.m_ShowLegendToolStrip});
            this.aceToolBar1.LayoutLocation = new System.Drawing.Point(0, 0);
            this.aceToolBar1.Location = new System.Drawing.Point(0, 25);
            this.aceToolBar1.Name = "aceToolBar1";
            this.aceToolBar1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.aceToolBar1.Size = new System.Drawing.Size(945, 25);
            this.aceToolBar1.TabIndex = 1;
            this.aceToolBar1.Text = "בחירת גרף";
            this.aceToolBar1.ToolBarLocation = new System.Drawing.Point(0, 25);
            // 
            // m_GraphNameListToolStrip
            // 
            this.m_GraphNameListToolStrip.AutoSize = false;
            this.m_GraphNameListToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_GraphNameListToolStrip.Name = "m_GraphNameListToolStrip";
            this.m_GraphNameListToolStrip.Size = new System.Drawing.Size(150, 22);
            this.m_GraphNameListToolStrip.Text = "לא נבחר גרף";
            this.m_GraphNameListToolStrip.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.m_GraphNameListToolStrip_DropDownItemClicked);
            // 
            // m_DeleteGraphToolStrip
            // 
            this.m_DeleteGraphToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_DeleteGraphToolStrip.Enabled = false;
            this.m_DeleteGraphToolStrip.Image = ((System.Drawing.Image)(resources.GetObject("m_DeleteGraphToolStrip.Image")));
            this.m_DeleteGraphToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_DeleteGraphToolStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_DeleteGraphToolStrip.Name = "m_DeleteGraphToolStrip";
            this.m_DeleteGraphToolStrip.Size = new System.Drawing.Size(23, 22);
            this.m_DeleteGraphToolStrip.Text = "מחק";
            this.m_DeleteGraphToolStrip.Click += new System.EventHandler(this.m_DeleteGraphToolStrip_Click);
            // 
            // m_FormulaToolStrip
            // 
            this.m_FormulaToolStrip.AutoSize = false;
            this.m_FormulaToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_FormulaToolStrip.Name = "m_FormulaToolStrip";
            this.m_FormulaToolStrip.Size = new System.Drawing.Size(150, 22);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // m_YieldKindToolStrip
            // 
            this.m_YieldKindToolStrip.AutoSize = false;
            this.m_YieldKindToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.m_YieldKindToolStrip.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem2,
            this.toolStripMenuItem3});
            this.m_YieldKindToolStrip.Image = ((System.Drawing.Image)(resources.GetObject("m_YieldKindToolStrip.Image")));
            this.m_YieldKindToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_YieldKindToolStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_YieldKindToolStrip.Name = "m_YieldKindToolStrip";
            this.m_YieldKindToolStrip.Size = new System.Drawing.Size(105, 22);
            this.m_YieldKindToolStrip.Text = "תשואה ברוטו";
            this.m_YieldKindToolStrip.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.m_YieldKindToolStrip_DropDownItemClicked);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItem2.Text = "ברוטו";
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItem3.Text = "נטו";
            // 
            // m_HistDateToolStrip
            // 
            this.m_HistDateToolStrip.AutoSize = false;
            this.m_HistDateToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_HistDateToolStrip.Name = "m_HistDateToolStrip";
            this.m_HistDateToolStrip.Size = new System.Drawing.Size(110, 22);
            this.m_HistDateToolStrip.Text = "עקום זמן אמת";
            this.m_HistDateToolStrip.ButtonClick += new System.EventHandler(this.m_HistDateToolStrip_ButtonClick);
            this.m_HistDateToolStrip.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.m_HistDateToolStrip_DropDownItemClicked);
            // 
            // m_DisplayTradePoints
            // 
            this.m_DisplayTradePoints.CheckOnClick = true;
            this.m_DisplayTradePoints.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_DisplayTradePoints.Image = ((System.Drawing.Image)(resources.GetObject("m_DisplayTradePoints.Image")));
            this.m_DisplayTradePoints.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_DisplayTradePoints.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_DisplayTradePoints.Name = "m_DisplayTradePoints";
            this.m_DisplayTradePoints.Size = new System.Drawing.Size(23, 22);
            this.m_DisplayTradePoints.Text = "הצג גרף שערי מסחר";
            this.m_DisplayTradePoints.CheckedChanged += new System.EventHandler(this.m_DisplayTradePoints_CheckedChanged);
            // 
            // m_ExcelExportToolStrip
            // 
            this.m_ExcelExportToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_ExcelExportToolStrip.Image = ((System.Drawing.Image)(resources.GetObject("m_ExcelExportToolStrip.Image")));
            this.m_ExcelExportToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_ExcelExportToolStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_ExcelExportToolStrip.Name = "m_ExcelExportToolStrip";
            this.m_ExcelExportToolStrip.Size = new System.Drawing.Size(23, 22);
            this.m_ExcelExportToolStrip.Text = "יצוא ל Excel";
            this.m_ExcelExportToolStrip.Click += new System.EventHandler(this.m_ExcelExportToolStrip_Click);
            // 
            // m_ShowLegendToolStrip
            // 
            this.m_ShowLegendToolStrip.Checked = true;
            this.m_ShowLegendToolStrip.CheckOnClick = true;
            this.m_ShowLegendToolStrip.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_ShowLegendToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_ShowLegendToolStrip.Image = ((System.Drawing.Image)(resources.GetObject("m_ShowLegendToolStrip.Image")));
            this.m_ShowLegendToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_ShowLegendToolStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_ShowLegendToolStrip.Name = "m_ShowLegendToolStrip";
            this.m_ShowLegendToolStrip.Size = new System.Drawing.Size(23, 22);
            this.m_ShowLegendToolStrip.Text = "מקרא";
            this.m_ShowLegendToolStrip.Click += new System.EventHandler(this.m_ShowLegendToolStrip_Click);
            // 
            // m_HistDateTimeToolStrip
            // 
            this.m_HistDateTimeToolStrip.Format = System.Windows.Forms.DateTimePickerFormat.Long;
            this.m_HistDateTimeToolStrip.Name = "m_HistDateTimeToolStrip";
            this.m_HistDateTimeToolStrip.Size = new System.Drawing.Size(200, 20);
            this.m_HistDateTimeToolStrip.Value = new System.DateTime(2016, 10, 27, 11, 43, 14, 883);
            // 
            // m_VolKindToolStrip
            // 
            this.m_VolKindToolStrip.AutoSize = false;
            this.m_VolKindToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.m_VolKindToolStrip.Image = ((System.Drawing.Image)(resources.GetObject("m_VolKindToolStrip.Image")));
            this.m_VolKindToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_VolKindToolStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_VolKindToolStrip.Name = "m_VolKindToolStrip";
            this.m_VolKindToolStrip.Size = new System.Drawing.Size(91, 22);
            this.m_VolKindToolStrip.Text = "מחזור אתמול";
            this.m_VolKindToolStrip.ToolTipText = "שקלל לפי מחזור";
            this.m_VolKindToolStrip.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.m_VolKindToolStrip_DropDownItemClicked);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(29, 22);
            this.toolStripLabel1.Text = "ימים";
            // 
            // m_MinDaysToolStrip
            // 
            this.m_MinDaysToolStrip.AutoSize = false;
            this.m_MinDaysToolStrip.Name = "m_MinDaysToolStrip";
            this.m_MinDaysToolStrip.Size = new System.Drawing.Size(40, 18);
            this.m_MinDaysToolStrip.Text = "0";
            this.m_MinDaysToolStrip.TextChanged += new System.EventHandler(this.m_MinDaysToolStrip_TextChanged);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(54, 22);
            this.toolStripLabel2.Text = "קצרות מ";
            // 
            // m_DispIgnoreToolStrip
            // 
            this.m_DispIgnoreToolStrip.CheckOnClick = true;
            this.m_DispIgnoreToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_DispIgnoreToolStrip.Image = ((System.Drawing.Image)(resources.GetObject("m_DispIgnoreToolStrip.Image")));
            this.m_DispIgnoreToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_DispIgnoreToolStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_DispIgnoreToolStrip.Name = "m_DispIgnoreToolStrip";
            this.m_DispIgnoreToolStrip.Size = new System.Drawing.Size(23, 22);
            this.m_DispIgnoreToolStrip.Text = "התעלם בהצגה";
            this.m_DispIgnoreToolStrip.CheckedChanged += new System.EventHandler(this.m_DispIgnoreToolStrip_CheckedChanged);
            // 
            // m_CalcIgnoreToolStrip
            // 
            this.m_CalcIgnoreToolStrip.CheckOnClick = true;
            this.m_CalcIgnoreToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_CalcIgnoreToolStrip.Image = ((System.Drawing.Image)(resources.GetObject("m_CalcIgnoreToolStrip.Image")));
            this.m_CalcIgnoreToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_CalcIgnoreToolStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_CalcIgnoreToolStrip.Name = "m_CalcIgnoreToolStrip";
            this.m_CalcIgnoreToolStrip.Size = new System.Drawing.Size(23, 22);
            this.m_CalcIgnoreToolStrip.Text = "התעלם בחישוב";
            this.m_CalcIgnoreToolStrip.CheckedChanged += new System.EventHandler(this.m_CalcIgnoreToolStrip_CheckedChanged);
            // 
            // toolStripLabel3
            // 
            this.toolStripLabel3.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripLabel3.Name = "toolStripLabel3";
            this.toolStripLabel3.Size = new System.Drawing.Size(64, 22);
            this.toolStripLabel3.Text = ":התעלם ב";
            // 
            // aceToolBar2
            // 
            this.aceToolBar2.Caption = "סרגל כלים לא ידוע";
            this.aceToolBar2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.aceToolBar2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_AddHierarchyToolStrip,
            this.toolStripSeparator1,
            this.m_ReplaceHierarchyToolStrip,
            this.toolStripSeparator2,
            this.m_NssHierarchyToolStrip,
            this.toolStripSeparator5,
            this.m_VolKindToolStrip,
            this.toolStripSeparator3,
            this.toolStripLabel1,
            this.m_MinDaysToolStrip,
            this.toolStripLabel2,
            this.m_DispIgnoreToolStrip,
            this.m_CalcIgnoreToolStrip,
            this.toolStripLabel3});
            this.aceToolBar2.LayoutLocation = new System.Drawing.Point(0, 0);
            this.aceToolBar2.Location = new System.Drawing.Point(0, 0);
            this.aceToolBar2.Name = "aceToolBar2";
            this.aceToolBar2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.aceToolBar2.Size = new System.Drawing.Size(945, 25);
            this.aceToolBar2.TabIndex = 2;
            this.aceToolBar2.Text = "הוספת גרף";
            this.aceToolBar2.ToolBarLocation = new System.Drawing.Point(0, 0);
            // 
            // m_AddHierarchyToolStrip
            // 
            this.m_AddHierarchyToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_AddHierarchyToolStrip.Name = "m_AddHierarchyToolStrip";
            this.m_AddHierarchyToolStrip.Size = new System.Drawing.Size(73, 22);
            this.m_AddHierarchyToolStrip.Text = "הוסף גרף";
            this.m_AddHierarchyToolStrip.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.m_AddHierarchyToolStrip_DropDownItemClicked);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // m_ReplaceHierarchyToolStrip
            // 
            this.m_ReplaceHierarchyToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_ReplaceHierarchyToolStrip.Name = "m_ReplaceHierarchyToolStrip";
            this.m_ReplaceHierarchyToolStrip.Size = new System.Drawing.Size(76, 22);
            this.m_ReplaceHierarchyToolStrip.Text = "החלף גרף";
            this.m_ReplaceHierarchyToolStrip.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.m_ReplaceHierarchyToolStrip_DropDownItemClicked);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // m_NssHierarchyToolStrip
            // 
            this.m_NssHierarchyToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_NssHierarchyToolStrip.Name = "m_NssHierarchyToolStrip";
            this.m_NssHierarchyToolStrip.Size = new System.Drawing.Size(59, 22);
            this.m_NssHierarchyToolStrip.Text = "NS גרף";
            this.m_NssHierarchyToolStrip.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.m_NssHierarchyToolStrip_DropDownItemClicked);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // m_Chart
            // 
            chartArea1.Area3DStyle.LightStyle = System.Windows.Forms.DataVisualization.Charting.LightStyle.Realistic;
            chartArea1.Name = "Default";
            this.m_Chart.ChartAreas.Add(chartArea1);
            this.m_Chart.Dock = System.Windows.Forms.DockStyle.Fill;
            legend1.Docking = System.Windows.Forms.DataVisualization.Charting.Docking.Bottom;
            legend1.Name = "Default";
            this.m_Chart.Legends.Add(legend1);
            this.m_Chart.Location = new System.Drawing.Point(0, 0);
            this.m_Chart.Name = "m_Chart";
            this.m_Chart.Palette = System.Windows.Forms.DataVisualization.Charting.ChartColorPalette.Pastel;
            series1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            series1.BorderWidth = 2;
            series1.ChartArea = "Default";
            series1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            series1.Legend = "Default";
            series1.Name = "Series1";
            series1.ShadowOffset = 1;
            series1.XValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.Double;
            series1.YValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.Double;
            series2.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            series2.BorderWidth = 2;
            series2.ChartArea = "Default";
            series2.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            series2.Legend = "Default";
            series2.Name = "Series2";
            series2.ShadowOffset = 1;
            series2.XValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.Double;
            series2.YValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.Double;
            this.m_Chart.Series.Add(series1);
            this.m_Chart.Series.Add(series2);
            this.m_Chart.Size = new System.Drawing.Size(945, 332);
            this.m_Chart.TabIndex = 4;
            this.m_Chart.Text = "chart1";
            this.m_Chart.GetToolTipText += new System.EventHandler<System.Windows.Forms.DataVisualization.Charting.ToolTipEventArgs>(this.m_Chart_GetToolTipText);
            this.m_Chart.SizeChanged += new System.EventHandler(this.m_Chart_SizeChanged);
            this.m_Chart.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Chart_MouseDown);
            // 
            // YieldCurveControl
            // 
            this.Controls.Add(this.m_Chart);
            this.Controls.Add(this.aceToolBar1);
            this.Controls.Add(this.aceToolBar2);
            this.Name = "YieldCurveControl";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.Size = new System.Drawing.Size(945, 332);
            this.aceToolBar1.ResumeLayout(false);
            this.aceToolBar1.PerformLayout();
            this.aceToolBar2.ResumeLayout(false);
            this.aceToolBar2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_Chart)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private AceToolBar aceToolBar1;
        private System.Windows.Forms.ToolStripDropDownButton m_VolKindToolStrip;
        private System.Windows.Forms.ToolStripDropDownButton m_YieldKindToolStrip;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripTextBox m_MinDaysToolStrip;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton m_DispIgnoreToolStrip;
        private System.Windows.Forms.ToolStripButton m_CalcIgnoreToolStrip;
        private System.Windows.Forms.ToolStripLabel toolStripLabel3;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.ToolStripDropDownButton m_GraphNameListToolStrip;
        private AceToolBar aceToolBar2;
        private System.Windows.Forms.ToolStripDropDownButton m_AddHierarchyToolStrip;
        private System.Windows.Forms.ToolStripDropDownButton m_ReplaceHierarchyToolStrip;
        private System.Windows.Forms.ToolStripDropDownButton m_NssHierarchyToolStrip;
        private System.Windows.Forms.ToolStripSplitButton m_HistDateToolStrip;
        private ToolStripDateTime m_HistDateTimeToolStrip;
        private System.Windows.Forms.ToolStripButton m_DeleteGraphToolStrip;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripLabel m_FormulaToolStrip;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.DataVisualization.Charting.Chart m_Chart;
        private System.Windows.Forms.ToolStripButton m_DisplayTradePoints;
        private System.Windows.Forms.ToolStripButton m_ExcelExportToolStrip;
        private System.Windows.Forms.ToolStripButton m_ShowLegendToolStrip;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;


    }
}

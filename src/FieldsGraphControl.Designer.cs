using System;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Drawing;
namespace Solvelin.Ace.UI
{
    partial class FieldsGraphControl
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
            components = new System.ComponentModel.Container();
            ChartArea chartArea = new ChartArea();
            Legend legend = new Legend();
            Series series = new Series();
            Title title = new Title();
            m_NoChartLabel = new System.Windows.Forms.Label();
            m_Chart = new System.Windows.Forms.DataVisualization.Charting.Chart();
            m_AxisYIcon = new System.Windows.Forms.PictureBox();
            m_AxisXIcon = new System.Windows.Forms.PictureBox();
            m_ToolTip = new System.Windows.Forms.ToolTip(components);
            ((System.ComponentModel.ISupportInitialize)(m_Chart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(m_AxisYIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(m_AxisXIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // m_NoChartLabel
            // 
            m_NoChartLabel.BackColor = Color.WhiteSmoke;
            m_NoChartLabel.Location = new System.Drawing.Point(180, 70);
            m_NoChartLabel.Name = "m_NoChartLabel";
            m_NoChartLabel.Size = new System.Drawing.Size(657, 232);
            m_NoChartLabel.TabIndex = 5;
            m_NoChartLabel.Text = "גרור לכאן ניירות";
            m_NoChartLabel.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // m_Chart
            // 
            chartArea.AxisY.ScaleView.Zoomable = false;
            chartArea.CursorX.IsUserSelectionEnabled = true;
            chartArea.Name = "Default";
            m_Chart.ChartAreas.Add(chartArea);
            m_Chart.Dock = DockStyle.Fill;
            legend.Name = "Default";
            m_Chart.Legends.Add(legend);
            m_Chart.Location = new System.Drawing.Point(0, 0);
            m_Chart.Name = "m_Chart";
            m_Chart.Palette = ChartColorPalette.Pastel;
            series.BorderColor = Color.FromArgb(64, 64, 64);
            series.ChartType = SeriesChartType.Point;
            series.LabelFormat = "D2";
            series.MarkerBorderColor = Color.FromArgb(64, 64, 64);
            series.Name = "Series1";
            series.ShadowOffset = 1;
            series.XValueType = ChartValueType.Double;
            series.YValuesPerPoint = 2;
            series.YValueType = ChartValueType.Double;
            m_Chart.Series.Add(series);
            m_Chart.Size = new System.Drawing.Size(711, 467);
            m_Chart.TabIndex = 0;
            m_Chart.Text = "chart1";
            title.ForeColor = Color.FromArgb(26, 59, 105);
            title.IsDockedInsideChartArea = false;
            title.Font = new Font("Trebuchet MS", 14.25F, FontStyle.Bold);
            title.ShadowColor = Color.FromArgb(32, 0, 0, 0);
            title.Visible = false;
            m_Chart.Titles.Add(title);
            m_Chart.MouseDoubleClick += m_Chart_MouseDoubleClick;
            m_Chart.MouseClick += m_Chart_MouseClick;
            m_Chart.MouseDown += m_Chart_MouseDown;
            m_Chart.PrePaint += m_Chart_PrePaint;
            m_Chart.GetToolTipText += m_Chart_GetToolTipText;
            m_Chart.KeyDown += m_Chart_KeyDown;
            // 
            // m_AxisYIcon
            //
            m_Chart.Controls.Add(m_AxisXIcon);
            m_Chart.Controls.Add(m_AxisYIcon);

            m_AxisYIcon.Location = new System.Drawing.Point(20, 10);
            m_AxisYIcon.Name = "m_AxisYIcon";
            m_AxisYIcon.Size = new Size(32, 32);
            m_AxisYIcon.TabIndex = 7;
            m_AxisYIcon.TabStop = false;
            m_AxisYIcon.Visible = false;
            m_AxisYIcon.MouseLeave += m_AxisIcon_MouseLeave;
            m_AxisYIcon.MouseClick += m_AxisIcon_MouseClick;
            m_AxisYIcon.MouseHover += m_AxisIcon_MouseHover;
            // 
            // m_AxisXIcon
            //
            m_AxisXIcon.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            m_AxisXIcon.Location = new System.Drawing.Point(675, 435);
            m_AxisXIcon.Name = "m_AxisXIcon";
            m_AxisXIcon.Size = new Size(32, 32);
            m_AxisXIcon.TabIndex = 6;
            m_AxisXIcon.TabStop = false;
            m_AxisXIcon.Visible = false;
            m_AxisXIcon.MouseLeave += m_AxisIcon_MouseLeave;
            m_AxisXIcon.MouseClick += m_AxisIcon_MouseClick;
            m_AxisXIcon.MouseHover += m_AxisIcon_MouseHover;
            // 
            // FieldsGraphControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(m_NoChartLabel);
            Controls.Add(m_Chart);
            Name = "FieldsGraphControl";
            RightToLeft = RightToLeft.No;
            Size = new System.Drawing.Size(711, 467);
            ((System.ComponentModel.ISupportInitialize)(m_Chart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(m_AxisYIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(m_AxisXIcon)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region windows field
        private Label m_NoChartLabel;
        private System.Windows.Forms.DataVisualization.Charting.Chart m_Chart;
        private PictureBox m_AxisXIcon;
        private PictureBox m_AxisYIcon;
        private ToolTip m_ToolTip;
        #endregion windows field
    }
}

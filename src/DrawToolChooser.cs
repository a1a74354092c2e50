/*
 * Side panel that hosts the drawing-tool panel and object property grid of whichever chart is
 * current on the page. It follows the current chart through two triggers: its own activation, and
 * the page's `ActiveControlChanged` event. `bindChart` moves the chart's `LockedChanged` and
 * `ChartObjectsInitialized` subscriptions from the old chart to the new one. `UpdateView` then
 * rebuilds the split container, either with the chart's own tool panel and grid or with a label
 * when no chart is current or the chart is locked. The chart-owned controls are detached again on
 * dispose so they outlive this panel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Easychart.Finance.Objects;

namespace Solvelin.Ace.UI
{
    [MziControl("כלי ציור", 
        "כלי ציור על גרף", "__DrawToolChooser.png", MziControlUsage.ChartsOnly),
    TypeConverter(typeof(MziControlTypeConverter)),
    ObjectBrowserUsage(ObjectBrowserUsage.Commands)]
    public class DrawToolChooser : AceRTControlBase
    {
        /// <summary>
        /// Label texts, for no chart and for a locked chart respectively.
        /// </summary>
        private static string m_NoneSelected = "לא נבחר גרף";
        private static string m_LockedSeleced = "נבחר גרף נעול";
        private ObjectManager m_Manager;
        private ObjectToolPanel m_ToolPanel;
        private PropertyGrid m_PropGrid;
        private ObjectTree m_ObjectTree;
        private SplitContainer splitContainer1;
        private Label m_EmptyLabel;
        private MziPage m_Page;
        private Chart m_ActiveChart;
        public DrawToolChooser()
        {
            InitializeComponent();
        }

        private void m_EmptyLabel_Click(object sender, EventArgs e)
        {
            // Only acts when no chart is bound; with a locked chart bound, clicking the label does
            // nothing.
            if (this.ActiveChart != null) return;
            ActiveChart = StudyChooser.GetCurrentChartControl(this);
        }

        public override string Caption
        {
            get { return string.Empty; }
        }

        public Chart ActiveChart
        {
            get { return m_ActiveChart; }
            set 
            {
                // Returning on the same chart avoids subscribing its events twice.
                if (m_ActiveChart == value) return;
                bindChart(value); 
                UpdateView(m_ActiveChart);
            }
        }

        private void bindChart(Chart newChart)
        {
            // Unsubscribe the old chart first so its events stop rebuilding this view.
            if (m_ActiveChart != null)
            {
                m_ActiveChart.LockedChanged -= new EventHandler(HandleChartLockedChanged);
                m_ActiveChart.ChartObjectsInitialized -= new EventHandler(HandleChartObjectsInitialized);
            }
            this.m_ActiveChart = newChart;
            if (newChart != null)
            {                
                newChart.LockedChanged += new EventHandler(HandleChartLockedChanged);
                // `m_ActiveChart` is already `newChart` here, so both events go to the same chart.
                m_ActiveChart.ChartObjectsInitialized += new EventHandler(HandleChartObjectsInitialized); ;
            }
        }

        private void HandleChartObjectsInitialized(object sender, EventArgs e)
        {
            // Objects became available, so the tool panel and grid can now be shown.
            UpdateView(m_ActiveChart);
        }

        private void HandleChartLockedChanged(object sender, EventArgs e)
        {
            // Locking or unlocking swaps between the label and the tool controls.
            UpdateView(m_ActiveChart);
        }

        private void UpdateView(Chart chart)
        {
            // Clearing first detaches the previous chart's controls without disposing them.
            this.splitContainer1.Panel1.Controls.Clear();
            this.splitContainer1.Panel2.Controls.Clear();
            if (chart == null || chart.Locked)
            {
                string txt = m_NoneSelected;
                if (chart != null && chart.Locked)
                {
                    txt = m_LockedSeleced;
                }
                this.m_EmptyLabel.Text = txt;
                this.splitContainer1.Panel1.Controls.Add(m_EmptyLabel);
                return;
            }
            // `m_Manager` and `m_ObjectTree` are captured but not placed in the layout; the tree
            // is only restyled in `OnSkinChanged`.
            m_Manager = chart.ObjectManager;
            m_ToolPanel = chart.ObjectToolPanel;
            m_PropGrid = chart.ObjectPropGrid;
            m_ObjectTree = chart.ObjectTree;
            // Adding the chart's own controls here moves them out of any previous parent.
            this.splitContainer1.Panel1.Controls.Add(m_ToolPanel);
            this.splitContainer1.Panel2.Controls.Add(m_PropGrid);
        }

        public override void NotifyEvent(AceApplicationEventArgs args)
        {            
            base.NotifyEvent(args);
        }

        private void InitializeComponent()
        {
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.m_EmptyLabel = new System.Windows.Forms.Label();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.BackColor = System.Drawing.SystemColors.Control;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.m_EmptyLabel);
            this.splitContainer1.Panel1MinSize = 200;
            this.splitContainer1.Panel2MinSize = 100;
            this.splitContainer1.Size = new System.Drawing.Size(333, 877);
            this.splitContainer1.SplitterDistance = 500;
            this.splitContainer1.TabIndex = 0;
            // 
            // m_EmptyLabel
            // 
            this.m_EmptyLabel.BackColor = System.Drawing.SystemColors.Control;
            this.m_EmptyLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_EmptyLabel.Location = new System.Drawing.Point(0, 0);
            this.m_EmptyLabel.Name = "m_EmptyLabel";
            this.m_EmptyLabel.Size = new System.Drawing.Size(333, 500);
            this.m_EmptyLabel.TabIndex = 0;
            this.m_EmptyLabel.Text = "לא נבחר גרף";
            this.m_EmptyLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_EmptyLabel.Click += new System.EventHandler(this.m_EmptyLabel_Click);
            // 
            // DrawToolChooser
            // 
            this.Controls.Add(this.splitContainer1);
            this.Name = "DrawToolChooser";
            this.Size = new System.Drawing.Size(333, 877);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }


        protected override void OnControlActivate(bool firstTime)
        {
            base.OnControlActivate(firstTime);
            MziPage page = MziPage.GetPage(this);
            if (page == null) return;
            // Re-subscribe only when the hosting page changed, dropping the old page's handler so
            // events are not doubled.
            if (page != m_Page)
            {
                if (m_Page != null)
                {
                    m_Page.ActiveControlChanged -= new EventHandler(m_Page_ActiveControlChanged);
                }
                m_Page = page;
                m_Page.ActiveControlChanged += new EventHandler(m_Page_ActiveControlChanged);
            }
            // Refresh the chart on every activation, including when the page did not change.
            ActiveChart = StudyChooser.GetCurrentChartControl(this);
        }

        private void m_Page_ActiveControlChanged(object sender, EventArgs e)
        {
            IMziControl ctl = StudyChooser.GetCurrentMziControl(this);
            // Activating this panel itself keeps the current chart instead of clearing it.
            if (ctl == this) return;
            // Non-chart controls cast to null, which shows the "no chart" label.
            ActiveChart = ctl as Chart;
        }

        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
                // Pushes the color down to every child container.
                for (int i = 0; i < this.Controls.Count; i++)
                {
                    SetControlBackColor(this.Controls[i], value);
                }
            }
        }

        private void SetControlBackColor(Control c, Color col)
        {
            c.BackColor = col;
            for(int i = 0; i < c.Controls.Count; i++)
            {
                // Recurses only into children that have children of their own; a child without
                // children is not recolored here.
                if (c.Controls[i].Controls.Count > 0)
                {
                    SetControlBackColor(c.Controls[i], col);
                }
            }
        }

        private void SetControlStyle(Control c, DrawStyle ds)
        {
            c.BackColor = ds.BackColor;
            c.ForeColor = ds.ForeColor;
            c.Font = ds.Font;
            
        }

        protected override void OnSkinChanged()
        {
            // The tool panel's fore color, font and line color are saved before the restyle
            // overwrites them.
            Color col = this.ForeColor;
            Color backColor = this.BackColor;
            Font currFont = this.Font;
            if (this.m_ToolPanel != null)
            {
                col = m_ToolPanel.ForeColor;
                currFont = m_ToolPanel.Font;
                backColor = m_ToolPanel.DefaultLineColor;
            }


            base.OnSkinChanged();
            DrawStyle ds = GetDrawStyle();
            SetControlStyle(this, ds);
            SetControlStyle(this.splitContainer1, ds);
            SetControlStyle(this.splitContainer1.Panel1, ds);
            SetControlStyle(this.splitContainer1.Panel2, ds);
            if (this.m_ToolPanel != null)
            {
                SetControlStyle(m_ToolPanel, ds);
                // Restored after `SetControlStyle`, so only the tool panel's background follows
                // the skin. Despite its name, `backColor` holds the saved `DefaultLineColor`.
                m_ToolPanel.DefaultLineColor = backColor;
                m_ToolPanel.ForeColor = col;
                m_ToolPanel.Font = currFont;
            }
            if(m_PropGrid != null)
            {
                SetControlStyle(m_PropGrid, ds);
            }
            if(m_ObjectTree != null)
            {
                SetControlStyle(m_ObjectTree, ds);
            }
            SetControlStyle(m_EmptyLabel, ds);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Drop the page subscription so the page no longer calls back into a disposed
                // control.
                if (m_Page != null)
                {
                    m_Page.ActiveControlChanged -= new EventHandler(m_Page_ActiveControlChanged);
                }
                // Unhook from the chart so it no longer refreshes this control.
                bindChart(null);
                // The tool panel and property grid belong to the chart, so detach them before
                // the base disposes child controls.
                this.splitContainer1.Panel1.Controls.Remove(m_ToolPanel);
                this.splitContainer1.Panel2.Controls.Remove(m_PropGrid);
            }
            base.Dispose(disposing);
        }

        public override List<ICommand> GetCurrentCommands(object caller)
        {
            // This panel offers no commands.
            return null;
        }
    }
}

/*
 * Builds the chart's drawing-object tooling (a tool panel, a property grid and an object tree),
 * hands all three to an object manager, and then tells subscribers the tooling is ready. Drawn
 * objects are restored from XML by replacing the manager's whole collection under a lock, followed
 * by a redraw and a property-change notice. Line style edits made in the tool panel are copied
 * onto the chart and flagged as dirty. On a later load, only the dirty settings are pushed back to
 * the panel. The rest of the code handles cloning, disposal of the managers and toolbars, and
 * reacting to application tab and active-item events.
 */
namespace Solvelin.Ace.UI
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Xml;

    public partial class Chart : AceRTControlBase, Aoc.CoreClient.IAocHistUpdatee
    {
        /// <summary>
        /// Subscribers are kept in the bn field by combining delegates; InitChartObjects raises the
        /// event once the manager exists.
        /// </summary>
        public event EventHandler ChartObjectsInitialized
        {
            add
            {
                this.bn = (EventHandler)Delegate.Combine(this.bn, value);
            }
            remove
            {
                this.bn = (EventHandler)Delegate.Remove(this.bn, value);
            }
        }

        /// <summary>
        /// The panel, grid and tree must exist before the ObjectManager is built, because its
        /// constructor takes all three; the event is raised last so that subscribers find m_Manager
        /// already set.
        /// </summary>
        private void InitChartObjects()
        {
            this.m_ToolPanel = new Easychart.Finance.Objects.ObjectToolPanel();
            this.m_ToolPanel.Dock = DockStyle.Fill;
            this.m_PropGrid = new PropertyGrid();
            this.m_PropGrid.Dock = DockStyle.Fill;
            this.m_ObjectTree = new Easychart.Finance.Objects.ObjectTree();
            this.m_ObjectTree.Dock = DockStyle.Fill;
            this.m_ToolPanel.DefaultDrawLineChanged += new Easychart.Finance.Objects.DrawLinePropertyEventHandler(this.m_ToolPanel_DefaultDrawLineChanged);
            this.m_Manager = new Easychart.Finance.Objects.ObjectManager(this.m_Chart, this.m_PropGrid, this.m_ToolPanel, this.m_ObjectTree);
            if (this.bn != null)
            {
                this.bn(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Reloads from the layout element held in m_LayoutObjectsXmlElements.
        /// </summary>
        private void LoadDrawObjectsXmlElements()
        {
            this.LoadDrawObjectsXmlElements(this.m_LayoutObjectsXmlElements);
        }

        /// <summary>
        /// A null element does nothing at all: no clear, redraw or property-change notice happens.
        /// </summary>
        private void LoadDrawObjectsXmlElements(XmlElement xmlElements)
        {
            if (xmlElements != null)
            {
                int num;
                Easychart.Finance.Objects.ObjectCollection objects = DrawObjectsSerializer.XmlToObjects(xmlElements);
                // The collection is cleared and then refilled, so loaded objects replace the
                // existing ones rather than merging with them; an empty XML result leaves the
                // manager with no objects.
                lock (this.m_Manager)
                {
                    this.m_Manager.Objects.Clear();
                    for (num = 0; num < objects.Count; num++)
                    {
                        this.m_Manager.Objects.Add(objects[num]);
                    }
                }
                // Pushes the saved line settings to the panel before the redraw, so new drawings
                // use the restored defaults.
                this.SetToolPanelDrawToolFromChart();
                this.m_Chart.NeedRedraw();
                base.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Forwards which line property changed so that only that setting is copied and marked
        /// dirty.
        /// </summary>
        private void m_ToolPanel_DefaultDrawLineChanged(object sender, Easychart.Finance.Objects.DrawLinePropertyKind kind)
        {
            this.SetChartDrawToolFromToolPanel(kind);
        }

        private void m_ToolsWindow_VisibleChanged(object sender, EventArgs e)
        {
            base.OnPropertyChanged();
        }

        /// <summary>
        /// A clone made when the base has no XmlElement gets one generated from a fresh document,
        /// with its Id attribute set to the clone's own Id; otherwise the base clone is returned
        /// unchanged.
        /// </summary>
        public override object Clone()
        {
            Chart chart = base.Clone() as Chart;
            if (base.XmlElement == null)
            {
                XmlDocument document = new XmlDocument();
                chart.XmlElement = base.GetXmlElement(document);
                chart.XmlElement.SetAttribute("Id", chart.Id);
            }
            return chart;
        }

        /// <summary>
        /// Event handlers are detached before the toolbars are disposed; m_StudiesToolBar is
        /// unsubscribed first and disposed further down, and the period manager is torn down with
        /// Destroy rather than Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.m_HistManager != null)
                {
                    this.m_HistManager.Dispose();
                }
                if (this.m_IntradayManager != null)
                {
                    this.m_IntradayManager.Dispose();
                }
                if (this.m_ChartPeriodManager != null)
                {
                    this.m_ChartPeriodManager.Destroy();
                }
                if (this.m_StartTimeToolStrip != null)
                {
                    this.m_StartTimeToolStrip.DateTimePicker.ValueChanged -= new EventHandler(this.m_StartTimeToolStrip_ValueChanged);
                }
                if (this.m_EndTimeToolStrip != null)
                {
                    this.m_EndTimeToolStrip.DateTimePicker.ValueChanged -= new EventHandler(this.m_EndTimeToolStrip_ValueChanged);
                }
                if (this.m_StudiesToolBar != null)
                {
                    this.m_StudiesToolBar.PropertyChanged -= new EventHandler(this.M_StudiesToolBar_PropertyChanged);
                }
                this.m_FixedPeriodToolStrips.Clear();
                if (this.m_PeriodToolBar != null)
                {
                    this.m_PeriodToolBar.Dispose();
                }
                if (this.m_DatesToolBar != null)
                {
                    this.m_DatesToolBar.Dispose();
                }
                if (this.m_StudiesToolBar != null)
                {
                    this.m_StudiesToolBar.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        public override void NotifyEvent(AceApplicationEventArgs args)
        {
            switch (args.EventType)
            {
                case AceApplicationEventType.ActiveTabChanged:
                {
                    string id = string.Empty;
                    string str2 = string.Empty;
                    TitleBarCaptionEventArgs eventData = args.EventData as TitleBarCaptionEventArgs;
                    // Splitting "Item-ABC" gives the kind "Item" and the id "ABC". "ABC" with no
                    // dash, or "A-B-C" with three parts, is treated as an Item whose id is the
                    // whole string. "Cluster-X" sets nothing, because its kind is not "Item".
                    string[] strArray = eventData.Id.Split(new string[] { "-" }, StringSplitOptions.None);
                    if (strArray.Length == 2)
                    {
                        str2 = strArray[0];
                        id = strArray[1];
                    }
                    else
                    {
                        id = eventData.Id;
                        str2 = "Item";
                    }
                    if (str2 == "Item")
                    {
                        this.m_ClickedItem = new Aoc.Core.Item(id);
                    }
                    break;
                }
                case AceApplicationEventType.ChartActiveItemChanged:
                {
                    // The last active item only replaces the chart's item when the cluster holds
                    // no Item-kind element; the loop takes the first such element and stops.
                    if (!base.Locked)
                    {
                        Aoc.Core.Item lastActiveItem = AceBase.GetLastActiveItem(base.ItemType);
                        Aoc.Core.Item item2 = null;
                        if ((this.Cluster != null) && (this.Cluster.Elements.Count > 0))
                        {
                            for (int i = 0; i < this.Cluster.Elements.Count; i++)
                            {
                                Aoc.Core.ClusterElement element = this.Cluster.Elements[i];
                                if (element.Kind == Aoc.Core.ClusterElementKind.Item)
                                {
                                    item2 = new Aoc.Core.Item(element.Symbol);
                                    break;
                                }
                            }
                        }
                        if ((lastActiveItem != null) && (item2 == null))
                        {
                            this.ReplaceActiveItem(lastActiveItem);
                            this.OnClusterChanged();
                        }
                    }
                    break;
                }
            }
            // The base handler runs after every event type, including ones not handled here.
            base.NotifyEvent(args);
        }

        /// <summary>
        /// Copies the panel's current default onto the matching chart property and marks it dirty;
        /// kinds other than the three listed are ignored.
        /// </summary>
        private void SetChartDrawToolFromToolPanel(Easychart.Finance.Objects.DrawLinePropertyKind kind)
        {
            switch (kind)
            {
                case Easychart.Finance.Objects.DrawLinePropertyKind.Color:
                    this.ToolDrawColor = this.m_ToolPanel.DefaultLineColor;
                    this.ToolDrawColorDirty = true;
                    break;

                case Easychart.Finance.Objects.DrawLinePropertyKind.Width:
                    this.ToolDrawWidth = this.m_ToolPanel.DefaultLineWidth;
                    this.ToolDrawWidthDirty = true;
                    break;

                case Easychart.Finance.Objects.DrawLinePropertyKind.DashStyle:
                    this.ToolDrawDashStyle = this.m_ToolPanel.DefaultLineDashStyle;
                    this.ToolDrawDashStyleDirty = true;
                    break;
            }
        }

        /// <summary>
        /// Settings whose dirty flag is unset leave the panel's own default untouched.
        /// </summary>
        private void SetToolPanelDrawToolFromChart()
        {
            if (this.ToolDrawColorDirty)
            {
                this.m_ToolPanel.DefaultLineColor = this.ToolDrawColor;
            }
            if (this.ToolDrawWidthDirty)
            {
                this.m_ToolPanel.DefaultLineWidth = this.ToolDrawWidth;
            }
            if (this.ToolDrawDashStyleDirty)
            {
                this.m_ToolPanel.DefaultLineDashStyle = this.ToolDrawDashStyle;
            }
        }

        /// <summary>
        /// Hidden from the property grid; this chart never allows the default toolbar.
        /// </summary>
        [Browsable(false)]
        public override bool AllowDefaultToolbar
        {
            get
            {
                return false;
            }
        }
    }
}

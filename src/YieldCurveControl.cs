/*
 * A chart control that plots several yield curves, each held as a GroupCurveMath in
 * m_MathManagerList, along with optional curves built from Nss parameter groups. Toolbar menus
 * edit the selected curve through properties that write into its TradeMath and refresh the
 * matching tool strip. SelectGraphAtIndex loads a curve's settings back into the toolbar. Most
 * changes only raise m_NeedCalculateCurv or m_NeedDrawCurv under a lock. HandleGuiTimer clears
 * both flags and does the work, recalculating after UpdateSeconds have passed, and GetCurve
 * rebuilds every chart series. Colours are kept per series name, where a trailing '_' marks the
 * trade-point series of a curve.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Security.Permissions;
using Aoc;
using Aoc.Core;
using Solvelin.Ace;
using Solvelin.Ace.Util;
using Solvelin.Ace.ControlBinding;
using Aoc.Core.Curve;
using System.Windows.Forms.DataVisualization.Charting;
using Aoc.FinMath.Bond;
using Aoc.CoreClient;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace Solvelin.Ace.UI
{
    [NeededToolAttribute("Solvelin.Ace.UI.ItemChooser")]
    [NeededToolAttribute("Solvelin.Ace.UI.ParamChooser")]
    [AceBridgeAttribute(AceBridgeType.Editor)]
    [TypeConverterAttribute(typeof(MziControlTypeConverter))]
    [MziControlAttribute("עקום תשואות", "עקום תשואות", "__YieldCurve.png", MziControlUsage.EveryoneCanUse, "הרחבות אגח", true)]
    public partial class YieldCurveControl : AceRTControlBase, IParamTreeListener
    {     

        /// <summary>
        /// Order matters here. The chart and tool strips are prepared before the first
        /// SelectGraphAtIndex, which with the still-empty list shows the no-graph caption and
        /// resets the trade controls. The shared math manager subscription and the param tree
        /// registration made here are both undone in Dispose(bool).
        /// </summary>
        public YieldCurveControl()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
            InitChartAppearance();
            m_MathManagerList = new CurveMathCollection();

            InitToolBar();
            SelectGraphAtIndex(0);
            AceCurveMathManager.Instance.DataChanged += new EventHandler(
                AceCurveMathManagerDataChanged);
            

            ParamTreeHelper.Instance.RegisterUser(this);
            InitDragDrop();

            aceToolBar1.VisibleChanged += new EventHandler(HandleToolBarVisibleChanged);
            aceToolBar2.VisibleChanged += new EventHandler(HandleToolBarVisibleChanged);
        }
        
        private void InitDragDrop()
        {
            DefaultDragDropEffect = DragDropEffects.Scroll;
        }

        #region Static Init
        /// <summary>
        /// Palette of ten series colours. It is static, so all instances share one list, and
        /// UpdateSkin overwrites each entry from the skin styles graph1 to graph10, so the skin
        /// applied last sets it for every control.
        /// </summary>
        private static List<Color> m_GraphColors;

        static YieldCurveControl()
        {
            // This order decides which colours new curves get first when repeated colours are
            // allowed.
            Color[] colors = new Color[10]
            {
                Color.SkyBlue,
                Color.GreenYellow,
                Color.Chocolate,
                Color.Indigo,
                Color.LightCoral,
                Color.DimGray,
                Color.DarkSeaGreen,
                Color.Green,
                Color.SteelBlue,
                Color.Fuchsia
            };

            m_GraphColors = new List<Color>(colors);
        }

        #endregion

        #region Properties
        /// <summary>
        /// Index into m_MathManagerList of the curve the toolbar edits. It may be out of range:
        /// SelectedMathManager then returns null, and SelectGraphAtIndex resets it to 0.
        /// </summary>
        private int m_SelectedgraphIndex;
        private CurveMathCollection m_MathManagerList;
        private bool m_TradePointWithDiffColor;
        private bool m_ShowToolSep;
        /// <summary>
        /// Set while SelectGraphAtIndex assigns this.Cluster itself, so OnClusterChanged and
        /// UpdateCurvMathList do not treat that assignment as a new cluster choice and retarget or
        /// add curves.
        /// </summary>
        private bool m_InternalClusterChange;
        /// <summary>
        /// Item of the trade point clicked last on the chart; GetActiveItem returns it before the
        /// base item. It is cleared on every mouse down.
        /// </summary>
        private Item m_CurrentItem;


        /// <summary>
        /// Returns null instead of throwing for an index outside the list, e.g. index 2 when the
        /// list holds two curves.
        /// </summary>
        private GroupCurveMath SelectedMathManager
        {
            get
            {
                if (m_SelectedgraphIndex < 0 ||
                    m_SelectedgraphIndex >= m_MathManagerList.Count)
                    return null;
                GroupCurveMath res = m_MathManagerList[m_SelectedgraphIndex];
                return res;
            }
        }

        private ICurveMath SelectedMath
        {
            get
            {
                GroupCurveMath cmm = this.SelectedMathManager;
                if (cmm != null)
                    return cmm.CurveMath;
                return null;
            }
        }

        /// <summary>
        /// Like the settings below, this reads and writes the selected curve's TradeMath and
        /// returns a default when there is none. The setters also sync their tool strip and raise
        /// OnPropertyChanged, and they do nothing without a selected trade math.
        /// </summary>
        public int MinimumDays
        {
            get
            {
                GroupCurveMath cmm = this.SelectedMathManager;
                if( cmm == null || cmm.TradeMath == null )
                    return 0;
                return cmm.TradeMath.MinimumExpDays;
            }
            set
            {
                int mnd = value;
                GroupCurveMath cmm = this.SelectedMathManager;
                if( cmm == null || cmm.TradeMath == null )
                    return;
                cmm.TradeMath.MinimumExpDays = mnd;
                m_MinDaysToolStrip.Text = mnd.ToString();
                this.OnPropertyChanged();
            }
        }

        public bool UseMinimumDaysOnDisplay
        {
            get
            {
                GroupCurveMath cmm = this.SelectedMathManager;
                if( cmm == null || cmm.TradeMath == null )
                    return false;
                return cmm.TradeMath.UseMinExpDaysDisplay;
            }
            set
            {
                GroupCurveMath cmm = this.SelectedMathManager;
                if( cmm == null || cmm.TradeMath == null )
                    return;
                cmm.TradeMath.UseMinExpDaysDisplay = value;
                m_DispIgnoreToolStrip.Checked = value;
                this.OnPropertyChanged();
            }
        }

        public bool UseMinimumDaysOnCalc
        {
            get
            {
                GroupCurveMath cmm = this.SelectedMathManager;
                if( cmm == null || cmm.TradeMath == null )
                    return false;
                return cmm.TradeMath.UseMinExpDaysCalc;
            }
            set
            {
                GroupCurveMath cmm = this.SelectedMathManager;
                if( cmm == null || cmm.TradeMath == null )
                    return;
                cmm.TradeMath.UseMinExpDaysCalc = value;
                m_CalcIgnoreToolStrip.Checked = value;
                this.OnPropertyChanged();
            }
        }

        public CurveVolumeKind VolumeKind
        {
            get
            {
                GroupCurveMath cmm = this.SelectedMathManager;
                if( cmm == null || cmm.TradeMath == null )
                    return CurveVolumeKind.Nominal;
                // The trade math stores a field, not the enum; the shared math manager converts in
                // both directions, and Nominal is reported when there is no trade math.
                return AceCurveMathManager.Instance.FieldToVolumeKind(cmm.TradeMath.VolField);
            }
            set
            {
                CurveVolumeKind vk = value;
                GroupCurveMath cmm = this.SelectedMathManager;
                if( cmm == null || cmm.TradeMath == null )
                    return;
                cmm.TradeMath.VolField =
                    AceCurveMathManager.Instance.VolumeKindToField(vk);
                UpdateVolKindToolStrip();
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// The yield kind lives on GroupCurveMath itself, so the setter needs only a selected
        /// curve. The getter still falls back to Bruto when the curve has no trade math.
        /// </summary>
        public CurveYieldKind YieldKind
        {
            get
            {
                GroupCurveMath cmm = this.SelectedMathManager;
                if( cmm == null || cmm.TradeMath == null )
                    return CurveYieldKind.Bruto;
                return cmm.YieldKind;
            }
            set
            {
                CurveYieldKind ik = value;
                GroupCurveMath cmm = this.SelectedMathManager;
                if( cmm == null )
                    return;
                cmm.YieldKind = ik;
                UpdateYieldKindToolStrip();
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// A period is CurveDataManager.YieldCurveGraph for the live curve, or another string such
        /// as a fixed period of the group or a picked date. The trade-only controls are enabled
        /// only for the live value.
        /// </summary>
        public string Period
        {
            get
            {
                GroupCurveMath cmm = this.SelectedMathManager;
                if( cmm == null )
                    return string.Empty;
                return cmm.Period;
            }
            set
            {
                string s = value;
                GroupCurveMath cmm = this.SelectedMathManager;
                if( cmm == null )
                    return;
                cmm.Period = s;
                UpdateHistDateToolStrip(s);
                SetTradeParamsEnabled(s == CurveDataManager.YieldCurveGraph);
                this.OnPropertyChanged();
            }
        }

        public bool DisplayTradePoints
        {
            get
            {
                GroupCurveMath cmm = this.SelectedMathManager;
                if( cmm == null || cmm.TradeMath == null )
                    return false;
                return cmm.TradeMath.DisplayTradePoints;
            }
            set
            {
                GroupCurveMath cmm = this.SelectedMathManager;
                if( cmm == null || cmm.TradeMath == null )
                    return;
                cmm.TradeMath.DisplayTradePoints = value;
                m_DisplayTradePoints.Checked = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// While the control is inactive only the index is stored. Once active, selecting also
        /// reloads the toolbar and the control's cluster through SelectGraphAtIndex.
        /// </summary>
        [Saveable]
        public int SelectedgraphIndex
        {
            get { return m_SelectedgraphIndex; }
            set 
            {
                if( !this.ActiveStatus )
                {
                    this.m_SelectedgraphIndex = value;
                    return;
                }
                SelectGraphAtIndex(value);
            }
        }

        /// <summary>
        /// A null value keeps the current list. Either way the menu of curve names is rebuilt, and
        /// that rebuild does nothing while the control is inactive.
        /// </summary>
        [SaveableAttribute]
        [SaveAsElementAttribute]
        public CurveMathCollection MathManagerList
        {
            get { return m_MathManagerList; }
            set
            {
                if (value != null)
                    m_MathManagerList = value;
                UpdateGraphNameList();
            }
        }

        /// <summary>
        /// Number of seconds after the last CalculateCurves at which HandleGuiTimer forces another
        /// recalculation.
        /// </summary>
        private int m_UpdateSeconds = 20;

        [DisplayName("שניות לעדכון גרף")]
        [Saveable]
        public int UpdateSeconds
        {
            get { return m_UpdateSeconds; }
            set { m_UpdateSeconds = value; }
        }

        /// <summary>
        /// When false, GetCurve draws each trade-point series as markers in its curve's colour with
        /// no legend entry. When true, those series keep their own colour, line type and legend
        /// text. A change only flags a redraw.
        /// </summary>
        [DefaultValue(false)]
        [GlobalizedCategory("Properties")]
        [Saveable]
        [DisplayName("צבע שונה עבור שערי מסחר")]
        public bool TradePointWithDiffColor
        {
            get { return m_TradePointWithDiffColor;}
            set
            {
                if (m_TradePointWithDiffColor == value)
                    return;
                m_TradePointWithDiffColor = value;
                NeedDrawCurv();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// When false, GetSeriesNextColor avoids colours already in use. A change runs UpdateSkin,
        /// which clears every colour assignment, so the next draw picks all colours again.
        /// </summary>
        private bool m_AllowRepeatGraphColor = true;

        [DefaultValue(true)]
        [GlobalizedCategory("Properties")]
        [Saveable]
        [DisplayName("צבעים כפולים")]
        public bool AllowRepeatGraphColor
        {
            get { return m_AllowRepeatGraphColor; }
            set
            {
                if (m_AllowRepeatGraphColor == value)
                    return;
                m_AllowRepeatGraphColor = value;
                UpdateSkin();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Backed by the chart's Default legend rather than by a field; the toolbar icon follows
        /// the state.
        /// </summary>
        [DefaultValue(true)]
        [GlobalizedCategory("Properties")]
        [Saveable]
        [DisplayName("הצג מקרא")]
        public bool ShowLegend
        {
            get
            {
                return m_Chart.Legends["Default"].Enabled;
            }
            set
            {
                if (m_Chart.Legends["Default"].Enabled == value)
                    return;
                m_Chart.Legends["Default"].Enabled = value;
                if (this.ShowLegend)
                    m_ShowLegendToolStrip.Image = GetImage("showLabel.png");
                else
                    m_ShowLegendToolStrip.Image = GetImage("NoShowLabel.png");
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Saved as the checked Nss menu item tags joined by ';', e.g. checked groups a and b give
        /// "a;b". The setter does not touch the menu: it stores the names in m_LayoutNssGroupsList,
        /// and HandleNssChanged checks the matching items the next time it rebuilds the menu.
        /// </summary>
        [Saveable]
        public string LayoutNssGroups
        {
            get
            {
                string s = string.Empty;
                for (int i = 0; i < m_NssHierarchyToolStrip.DropDownItems.Count; i++)
                {
                    ToolStripMenuItem tsmi = m_NssHierarchyToolStrip.DropDownItems[i] as ToolStripMenuItem;
                    if (tsmi == null || !(tsmi.Tag is string) || !tsmi.Checked)
                        continue;
                    if (!string.IsNullOrEmpty(s))
                        s += ";";
                    s += (string)tsmi.Tag;
                }

                return s;
            }
            private set
            {
                string strlist = value;
                m_LayoutNssGroupsList.Clear();
                if (string.IsNullOrEmpty(strlist))
                    return;
                // Empty entries are dropped, so "a;;b" gives a and b.
                string[] lst = strlist.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < lst.Length; i++)
                    m_LayoutNssGroupsList.Add(lst[i]);
            }
        }
        /// <summary>
        /// Group names from a loaded layout that are still waiting to be checked; HandleNssChanged
        /// removes each name once its menu item is checked.
        /// </summary>
        private Set<string> m_LayoutNssGroupsList = new Set<string>();

        /// <summary>
        /// Applies visibility to the separators in ToolStripSeparatorList, which
        /// InitToolStripSepList fills during construction.
        /// </summary>
        [Saveable]
        [DisplayName("הצג מפריד בסרגל כלים")]
        [DefaultValue(false)]
        public bool ShowToolSep
        {
            get { return m_ShowToolSep; }
            set
            {
                if (m_ShowToolSep == value)
                    return;
                m_ShowToolSep = value;
                ToolStripSeparatorList.ForEach(x => { x.Visible = m_ShowToolSep; });
            }
        }
        #endregion

        #region Main

        /// <summary>
        /// Makes the curve at idx current. The control's cluster is rebuilt from the curve's trade
        /// cluster query, then the date menu and every setting tool strip are reloaded. With an
        /// empty list the index stays 0 and no curve is selected.
        /// </summary>
        private void SelectGraphAtIndex(int idx)
        {
            m_SelectedgraphIndex = idx;
            // For example, idx 5 with three curves, or idx -1, both select index 0.
            if (m_SelectedgraphIndex < 0 || idx >= m_MathManagerList.Count)
                m_SelectedgraphIndex = 0;
            GroupCurveMath cmm = this.SelectedMathManager;

            long gcode = 0;
            if (cmm != null)
            {
                gcode = cmm.GroupCode;
                if (cmm.TradeMath != null && cmm.TradeMath.Cluster != null)
                {
                    // The flag brackets the Cluster assignment, so OnClusterChanged skips
                    // UpdateCurvMathList. Without it, selecting a graph would feed that graph's
                    // own cluster back as a new choice and retarget the selected curve.
                    this.m_InternalClusterChange = true;
                    this.Cluster = this.CoreClient.CreateCluster(
                        ((Aoc.Core.Cluster)cmm.TradeMath.Cluster).Query, this);
                    this.m_InternalClusterChange = false;
                }
            }

            // The date menu sets the picker's date range for the curve's group. It is rebuilt
            // first because the Period assignment in UpdateMathManagerParams uses that range to
            // move the picker.
            UpdateHistDateToolStripItems(gcode);
            UpdateMathManagerParams(cmm);
            OnPropertyChanged();
            OnCaptionChanged();
        }

        /// <summary>
        /// Loads the curve's settings through the public properties, so each setter stores the
        /// value on the curve and refreshes its own tool strip.
        /// </summary>
        private void UpdateMathManagerParams(GroupCurveMath cmm)
        {
            bool isHist = false;
            m_FormulaToolStrip.Text = "";
            if (cmm == null || cmm.TradeMath == null)
            {
                // If curves exist but the selection has none or lacks trade math, the first curve
                // is selected instead. The recursion stops because that call comes back here with
                // cmm equal to the first curve.
                if (m_MathManagerList.Count > 0 && cmm != m_MathManagerList[0])
                {
                    SelectGraphAtIndex(0); 
                    return;
                }
                // With no curve selected these setters return early. When the first curve lacks
                // trade math, only YieldKind and Period are written to it, since only those
                // setters do not need trade math.
                m_GraphNameListToolStrip.Text = "לא נבחר גרף";
                this.YieldKind = CurveYieldKind.Bruto;
                this.VolumeKind = CurveVolumeKind.Nominal;
                this.Period = CurveDataManager.YieldCurveGraph;
                this.MinimumDays = 0;
                this.UseMinimumDaysOnDisplay = false;
                this.UseMinimumDaysOnCalc = false;
                this.DisplayTradePoints = false;
            }
            else
            {
                m_GraphNameListToolStrip.Text = cmm.Caption;
                this.YieldKind = cmm.YieldKind;
                this.Period = cmm.Period;
                isHist = cmm.CurveMath.Kind == CurveMathKind.Historical;
                this.VolumeKind = AceCurveMathManager.Instance.FieldToVolumeKind(
                    cmm.TradeMath.VolField);
                this.MinimumDays = cmm.TradeMath.MinimumExpDays;
                this.UseMinimumDaysOnDisplay = cmm.TradeMath.UseMinExpDaysDisplay;
                this.UseMinimumDaysOnCalc = cmm.TradeMath.UseMinExpDaysCalc;
                this.DisplayTradePoints = cmm.TradeMath.DisplayTradePoints;
                m_FormulaToolStrip.Text = cmm.CurveMath.GetCurveString();
                // The formula text takes the curve's series colour, or the control's fore colour
                // when no colour has been assigned yet.
                Color c = SeriesToColor(cmm.MathId);
                if (c == Color.Empty)
                    c = this.ForeColor;
                m_FormulaToolStrip.ForeColor = c;
            }
            // The trade-only controls are enabled only when the selected curve is not historical, or
            // when no graph exists.
            SetTradeParamsEnabled(!isHist);
        }

        /// <summary>
        /// Trade point display is not in this group, so it stays usable for historical curves.
        /// </summary>
        private void SetTradeParamsEnabled(bool enabled)
        {
            m_VolKindToolStrip.Enabled = enabled;
            m_MinDaysToolStrip.Enabled = enabled;
            m_DispIgnoreToolStrip.Enabled = enabled;
            m_CalcIgnoreToolStrip.Enabled = enabled;
        }

        /// <summary>
        /// Needs a chart area and a legend named Default to exist. The area fills the whole chart,
        /// and the legend is docked at the top inside it.
        /// </summary>
        private void InitChartAppearance()
        {
            m_Chart.ChartAreas["Default"].AxisX.LabelStyle.Format = "F";
            m_Chart.ChartAreas["Default"].AxisY.LabelStyle.Format = "F";
            m_Chart.ChartAreas["Default"].Position = new ElementPosition(0, 0, 100, 100);

            m_Chart.Legends["Default"].LegendStyle = LegendStyle.Row;
            m_Chart.Legends["Default"].IsEquallySpacedItems = true;
            m_Chart.Legends["Default"].Alignment = StringAlignment.Far;
            m_Chart.Legends["Default"].IsDockedInsideChartArea = true;
            m_Chart.Legends["Default"].DockedToChartArea = "Default";
            m_Chart.Legends["Default"].Docking = Docking.Top;
            m_Chart.Legends["Default"].Enabled = true;
        }
        /// <summary>
        /// Chart point that carries the trade point it was made from, so clicks and tooltips can
        /// reach the item and name behind a marker.
        /// </summary>
        private class TradeDataPoint : DataPoint
        {
            public TradeDataPoint(double xValue, double yValue) : base(xValue, yValue) { }
            public TradeCurvePoint TradePoint { get; set; }
        }

        /// <summary>
        /// A series named by digits with an optional trailing '_' belongs to the curve with that
        /// math id, e.g. "12" and "12_" both select curve "12". Only markers built from trade
        /// points also set m_CurrentItem.
        /// </summary>
        private void m_Chart_MouseDown(object sender, MouseEventArgs e)
        {
            m_CurrentItem = null;
            var objart = m_Chart.HitTest(e.X, e.Y);
            if (objart.ChartElementType == ChartElementType.DataPoint)
            {
                Match m = Regex.Match(objart.Series.Name, @"^(\d+)_?$");
                if (!m.Success)
                    return;
                string mid = m.Groups[1].Value;
                int idx = GetMathManagerIndex(mid);
                if (idx >= 0)
                    SelectedgraphIndex = idx;
                TradeDataPoint td = objart.Object as TradeDataPoint;
                if (td != null && td.TradePoint != null)
                    m_CurrentItem = td.TradePoint.Item;
            }
        }

        /// <summary>
        /// Point tooltips appear only for series ending in '_', the trade-point series. They show
        /// the item name, then the Y and X values formatted as 00.00, each followed by the yield
        /// kind that GetCurve stored in Series.Tag.
        /// </summary>
        private void m_Chart_GetToolTipText(object sender, ToolTipEventArgs e)
        {
            if( e.HitTestResult.ChartElementType == ChartElementType.DataPoint)
            {
                // only messages for trade points
                Match m = Regex.Match(e.HitTestResult.Series.Name, @"^(\d+)_$");
                if (!m.Success)
                    return;
                TradeDataPoint td = e.HitTestResult.Object as TradeDataPoint;
                if (td == null || td.TradePoint == null)
                    return;
                string tip = "";
                // The cast is guarded because a tag that is not a CurveYieldKind would throw; on
                // failure the kind label stays empty.
                if (e.HitTestResult.Series != null && e.HitTestResult.Series.Tag != null)
                    try
                    {
                        CurveYieldKind yk = (CurveYieldKind)e.HitTestResult.Series.Tag;
                        tip = "ברוטו";
                        if (yk == CurveYieldKind.Neto)
                            tip = "נטו";
                    }
                    catch { }
                // For example, a Y value of 4.5 is shown as 04.50.
                string ys = string.Format("{0:00.00} תשואה {1}", td.TradePoint.YValue, tip);
                string xs = string.Format("{0:00.00} מחמ {1}", td.TradePoint.XValue, tip);
                
                e.Text = string.Format(
                    "{0}\n{1}\n{2}",
                    td.TradePoint.ItemName, ys, xs);
            }
            else if (
                e.HitTestResult.ChartElementType == ChartElementType.Axis ||
                e.HitTestResult.ChartElementType == ChartElementType.AxisLabels ||
                e.HitTestResult.ChartElementType == ChartElementType.AxisTitle)
            {
                // Axis elements get a fixed caption for X or Y; other axes get no text.
                if (e.HitTestResult.Axis == e.HitTestResult.ChartArea.AxisX)
                    e.Text = "מחמ";
                else if (e.HitTestResult.Axis == e.HitTestResult.ChartArea.AxisY)
                    e.Text = "תשואה";
            }
        }

        /// <summary>
        /// Linear search by math id; returns -1 when no curve has that id.
        /// </summary>
        private int GetMathManagerIndex(string id)
        {
            for (int i = 0; i < m_MathManagerList.Count; i++)
                if (m_MathManagerList[i].MathId == id)
                    return i;
            return -1;
        }

        private void m_Chart_SizeChanged(object sender, EventArgs e)
        {
            SetLegendArrange();
        }

        /// <summary>
        /// More than five series switch the legend to a table, e.g. six series give Table and five
        /// keep Row.
        /// </summary>
        private void SetLegendArrange()
        {
            m_Chart.Legends["Default"].IsTextAutoFit = false;
            if (m_Chart.Series.Count > 5)
                m_Chart.Legends["Default"].LegendStyle = LegendStyle.Table;
            else
                m_Chart.Legends["Default"].LegendStyle = LegendStyle.Row;
        }
        #endregion

        #region Image resources
        /// <summary>
        /// Static icon cache shared by all instances and filled once by the first
        /// InitImageResourcesList. GetImage relies on that call having run, or the dictionary is
        /// still null.
        /// </summary>
        private static Dictionary<string, Image> m_ImageDictionary;

        private void InitImageResourcesList()
        {
            if (m_ImageDictionary != null)
                return;
            m_ImageDictionary = new Dictionary<string, Image>();

            // The keys are the short file names that callers pass to GetImage.
            m_ImageDictionary.Add("delete.png",
                new Bitmap(ImageLoader.Load("Solvelin.Ace.UI.Resources.delete.png;Mzi")));
            m_ImageDictionary.Add("Calculator.png",
                new Bitmap(ImageLoader.Load("Solvelin.Ace.UI.YieldCurve.Resources.Calculator.png;AceControls")));
            m_ImageDictionary.Add("AddGraph.png",
               new Bitmap(ImageLoader.Load("Solvelin.Ace.UI.YieldCurve.Resources.AddGraph.png;AceControls")));
            m_ImageDictionary.Add("ReplaceGraph.png",
                new Bitmap(ImageLoader.Load("Solvelin.Ace.UI.YieldCurve.Resources.ReplaceGraph.png;AceControls")));
            m_ImageDictionary.Add("DisplayYieldGraph.png",
                new Bitmap(ImageLoader.Load("Solvelin.Ace.UI.YieldCurve.Resources.DisplayYieldGraph.png;AceControls")));
            m_ImageDictionary.Add("Display.png",
                new Bitmap(ImageLoader.Load("Solvelin.Ace.UI.YieldCurve.Resources.Display.png;AceControls")));
            m_ImageDictionary.Add("AddDisplayYieldGraph.png",
                new Bitmap(ImageLoader.Load("Solvelin.Ace.UI.YieldCurve.Resources.AddDisplayYieldGraph.png;AceControls")));
            m_ImageDictionary.Add("NoCalculator.png",
                 new Bitmap(ImageLoader.Load("Solvelin.Ace.UI.YieldCurve.Resources.NoCalculator.png;AceControls")));
            m_ImageDictionary.Add("NoDisplay.png",
                 new Bitmap(ImageLoader.Load("Solvelin.Ace.UI.YieldCurve.Resources.NoDisplay.png;AceControls")));
            m_ImageDictionary.Add("excel.png",
                 new Bitmap(ImageLoader.Load("Solvelin.Ace.UI.Chart.Resources.excel.png;AceControls")));
            m_ImageDictionary.Add("showLabel.png",
                new Bitmap(ImageLoader.Load("Solvelin.Ace.UI.FieldsGraph.Resources.showLabel.png;AceControls")));
            m_ImageDictionary.Add("NoShowLabel.png",
                 new Bitmap(ImageLoader.Load("Solvelin.Ace.UI.FieldsGraph.Resources.NoShowLabel.png;AceControls")));
        }

        /// <summary>
        /// An unknown name gives null, which leaves the button without an image.
        /// </summary>
        private static Image GetImage(string img)
        {
            Image res;
            if (m_ImageDictionary.TryGetValue(img, out res))
                return res;
            return null;
        }

        private void InitToolBarResources()
        {
            InitImageResourcesList();
            m_DeleteGraphToolStrip.Image = GetImage("delete.png");
            m_AddHierarchyToolStrip.Image = GetImage("AddGraph.png");
            m_ReplaceHierarchyToolStrip.Image = GetImage("ReplaceGraph.png");
            m_DisplayTradePoints.Image = GetImage("AddDisplayYieldGraph.png");
            m_DispIgnoreToolStrip.Image = GetImage("NoDisplay.png");
            m_CalcIgnoreToolStrip.Image = GetImage("NoCalculator.png");
            m_ExcelExportToolStrip.Image = GetImage("excel.png");
            if (this.ShowLegend)
                m_ShowLegendToolStrip.Image = GetImage("showLabel.png");
            else
                m_ShowLegendToolStrip.Image = GetImage("NoShowLabel.png");
        }
        #endregion

        private List<ToolStripSeparator> ToolStripSeparatorList = new List<ToolStripSeparator>();

        /// <summary>
        /// The count check keeps repeated calls from adding the separators twice.
        /// </summary>
        private void InitToolStripSepList()
        {
            if (ToolStripSeparatorList.Count > 0)
                return;
            ToolStripSeparatorList.Add(toolStripSeparator1);
            ToolStripSeparatorList.Add(toolStripSeparator2);
            ToolStripSeparatorList.Add(toolStripSeparator3);
            ToolStripSeparatorList.Add(toolStripSeparator4);
            ToolStripSeparatorList.Add(toolStripSeparator5);
            ToolStripSeparatorList.ForEach(
                    x =>
                    {
                        x.Visible = this.ShowToolSep;
                    });
        }

        /// <summary>
        /// Separators and icons come first. The yield and volume menus then build their items and
        /// show the current values. Last come the date picker handler and the group menus used by
        /// add and replace.
        /// </summary>
        private void InitToolBar()
        {
            InitToolStripSepList();
            InitToolBarResources();
            InitYieldKindToolStrip();
            InitVolKindToolStrip();
            InitDateTimePicker();
            InitHistHierarchyToolStrip();
        }

        /// <summary>
        /// An item without a tag falls back to the first curve. A tagged curve that is no longer in
        /// the list means the menu is stale, so the menu is rebuilt instead of changing the
        /// selection.
        /// </summary>
        private void m_GraphNameListToolStrip_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Tag == null)
            {
                SelectGraphAtIndex(0);
                return;
            }
            GroupCurveMath cmm = e.ClickedItem.Tag as GroupCurveMath;
            int idx = m_MathManagerList.IndexOf(cmm);
            if (idx < 0)
            {
                UpdateGraphNameList();
                return;
            }
            SelectedgraphIndex = idx;
        }

        /// <summary>
        /// Rebuilds the curve menu in list order, tagging each item with its GroupCurveMath and
        /// giving it the button's fore colour; UpdateGraphNameListColor recolours the items later.
        /// Delete is enabled only with two or more curves, so the last curve cannot be removed.
        /// </summary>
        private void UpdateGraphNameList()
        {
            if (!ActiveStatus)
                return;
            m_GraphNameListToolStrip.DropDownItems.Clear();
            Color forec = this.m_GraphNameListToolStrip.ForeColor;
            for (int i = 0; i < m_MathManagerList.Count; i++)
            {
                m_GraphNameListToolStrip.DropDownItems.Add(m_MathManagerList[i].Caption);
                int idx = m_GraphNameListToolStrip.DropDownItems.Count - 1;
                m_GraphNameListToolStrip.DropDownItems[idx].Tag = m_MathManagerList[i];
                Color c = forec;
                m_GraphNameListToolStrip.DropDownItems[idx].ForeColor = c;
            }
            if (SelectedgraphIndex < 0)
                SelectGraphAtIndex(0);
            m_DeleteGraphToolStrip.Enabled = m_MathManagerList.Count > 1;
        }

        /// <summary>
        /// Detaches the curve from its event, cluster and colours before removing it, then selects
        /// the same index, which now holds the next curve, or 0 if the last one was removed. For
        /// example, deleting index 2 of three selects index 0.
        /// </summary>
        private void m_DeleteGraphToolStrip_Click(object sender, EventArgs e)
        {
            int idx = SelectedgraphIndex;
            if (idx < 0 || idx >= m_MathManagerList.Count)
                return;
            m_MathManagerList[idx].DataChanged -= new EventHandler(OnCurveMathManagerDataChanged);
            m_MathManagerList[idx].UnRegisterCluster();
            DeleteMathManagerColors(m_MathManagerList[idx].MathId);
            m_MathManagerList.RemoveAt(idx);
            if (idx >= m_MathManagerList.Count)
                idx = 0;
            UpdateGraphNameList();
            SelectGraphAtIndex(idx);
            OnCaptionChanged();
            NeedDrawCurv();
        }

        /// <summary>
        /// Adds one item for each CurveYieldKind except None, captioned by the enum description,
        /// and records each kind's menu index in YieldKindToIndex for UpdateYieldKindToolStrip.
        /// </summary>
        private void InitYieldKindToolStrip()
        {
            Array yarr = Enum.GetValues(typeof(CurveYieldKind));
            m_YieldKindToolStrip.DropDownItems.Clear();
            YieldKindToIndex.Clear();
            Color forec = m_YieldKindToolStrip.ForeColor;
            foreach (object o in yarr)
            {
                if ((CurveYieldKind)o == CurveYieldKind.None)
                    continue;
                string cap = Reflection.GetEnumValueDescription(o);
                m_YieldKindToolStrip.DropDownItems.Add(cap);
                int idx = m_YieldKindToolStrip.DropDownItems.Count - 1;
                YieldKindToIndex.Add((CurveYieldKind)o, idx);
                ToolStripItem ti = m_YieldKindToolStrip.DropDownItems[idx];
                ti.Tag = o;
                ti.Text = cap;
                ti.ForeColor = forec;
                ti.DisplayStyle = m_YieldKindToolStrip.DisplayStyle;
            }
            UpdateYieldKindToolStrip();
        }

        /// <summary>
        /// These maps give the menu index of each enum value; they are cleared and refilled
        /// whenever their menus are rebuilt.
        /// </summary>
        private Dictionary<CurveYieldKind, int> YieldKindToIndex =
            new Dictionary<CurveYieldKind, int>();

        private Dictionary<CurveVolumeKind, int> VolKindToIndex =
            new Dictionary<CurveVolumeKind, int>();

        /// <summary>
        /// A kind not found in the map causes the menu to be rebuilt before the lookup runs again.
        /// </summary>
        private void UpdateYieldKindToolStrip()
        {
            int idx;
            if (!YieldKindToIndex.TryGetValue(this.YieldKind, out idx))
            {
                InitYieldKindToolStrip();
                if (!YieldKindToIndex.TryGetValue(this.YieldKind, out idx))
                    return;
            }
            if (idx >= m_YieldKindToolStrip.DropDownItems.Count)
                return;
            ToolStripItem ti = m_YieldKindToolStrip.DropDownItems[idx];
            m_YieldKindToolStrip.ToolTipText = ti.Text;
            m_YieldKindToolStrip.Text = ti.Text;
        }

        /// <summary>
        /// The button's Tag keeps the kind chosen last; SelectedYieldKindToolStrip passes it to
        /// CreateMathManager for new curves.
        /// </summary>
        private void m_YieldKindToolStrip_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            m_YieldKindToolStrip.Tag = e.ClickedItem.Tag;
            YieldKind = (CurveYieldKind)e.ClickedItem.Tag;
            m_YieldKindToolStrip.Text = e.ClickedItem.Text;
            m_YieldKindToolStrip.ToolTipText = e.ClickedItem.Text;
        }

        /// <summary>
        /// Bruto until a kind has been picked from the menu.
        /// </summary>
        private CurveYieldKind SelectedYieldKindToolStrip()
        {
            CurveYieldKind res = CurveYieldKind.Bruto;
            if (m_YieldKindToolStrip.Tag != null)
                res = (CurveYieldKind)m_YieldKindToolStrip.Tag;
            return res;
        }

        /// <summary>
        /// Lists curve groups in CurveDataManager's arrange order, tagging each item with its long
        /// group code, and skips codes the manager cannot resolve. The add and replace handlers
        /// unbox this tag as long.
        /// </summary>
        private void InitHistHierarchyGroups(ToolStripDropDownButton tsdbuttom)
        {
            CurveDataManager cdm = CurveDataManager.Instance;
            tsdbuttom.DropDownItems.Clear();
            Color forec = tsdbuttom.ForeColor;
            for (int i = 0; i < cdm.CurveGroupArrange.Count; i++)
            {
                CurveGroup cg = cdm.GetCurveGroup(cdm.CurveGroupArrange[i]);
                if (cg == null)
                    continue;
                tsdbuttom.DropDownItems.Add(cg.Caption);
                int idx = tsdbuttom.DropDownItems.Count - 1;
                tsdbuttom.DropDownItems[idx].Tag = cg.Code;
                tsdbuttom.DropDownItems[idx].ForeColor = forec;
            }
        }

        private void InitHistHierarchyToolStrip()
        {
            InitHistHierarchyGroups(m_AddHierarchyToolStrip);
            InitHistHierarchyGroups(m_ReplaceHierarchyToolStrip);
        }

        /// <summary>
        /// Appends a curve for the chosen group, gives it a new colour pair, selects it as the last
        /// index and recalculates every curve at once instead of waiting for the timer.
        /// </summary>
        private void m_AddHierarchyToolStrip_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Tag == null)
                return;
            long gcode = (long)e.ClickedItem.Tag;
            CurveDataManager cdm = CurveDataManager.Instance;
            CurveGroupCluster cc = cdm.GetGroupInfo(gcode);
            if (cc == null)
                return;
            GroupCurveMath cmm = CreateMathManager(cc.Code, cc.ClusterString, cc.Caption);
            this.m_MathManagerList.Add(cmm);
            SetMathManagerColors(cmm.MathId);

            UpdateGraphNameList();
            SelectGraphAtIndex(m_MathManagerList.Count - 1);
            cmm.DataChanged += new EventHandler(OnCurveMathManagerDataChanged);
            OnCaptionChanged();
            CalculateCurves();
        }

        /// <summary>
        /// Replaces the selected curve in place. The new math id keeps the position and both
        /// colours of the old curve and its '_' trade series. With no valid selection the new curve
        /// is appended, as the add menu does.
        /// </summary>
        private void m_ReplaceHierarchyToolStrip_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Tag == null)
                return;
            long gcode = (long)e.ClickedItem.Tag;
            CurveDataManager cdm = CurveDataManager.Instance;
            CurveGroupCluster cc = cdm.GetGroupInfo(gcode);
            if (cc == null)
                return;
            GroupCurveMath cmm = CreateMathManager(cc.Code, cc.ClusterString, cc.Caption);
            cmm.DataChanged += new EventHandler(OnCurveMathManagerDataChanged);
            int idx = SelectedgraphIndex;
            if (idx < 0 || idx >= m_MathManagerList.Count)
            {
                m_MathManagerList.Add(cmm);
                idx = m_MathManagerList.Count - 1;

                SetMathManagerColors(cmm.MathId);
            }
            else
            {
                GroupCurveMath tmp = m_MathManagerList[idx];
                tmp.DataChanged -= new EventHandler(OnCurveMathManagerDataChanged);
                tmp.UnRegisterCluster();

                // The colours are read before DeleteMathManagerColors removes the old id's entries
                // from the map.
                Color c = SeriesToColor(tmp.MathId);
                Color c2 = SeriesToColor(tmp.MathId + "_");
                SetMathManagerColors(cmm.MathId, c, c2);
                DeleteMathManagerColors(tmp.MathId);

                m_MathManagerList[idx] = cmm;
            }
            // The menu is rebuilt after selection, so the item at idx is tagged with the new curve
            // rather than the replaced one.
            SelectGraphAtIndex(idx);
            UpdateGraphNameList();
            OnCaptionChanged();
            CalculateCurves();
        }

        /// <summary>
        /// Toggles the clicked group's check mark. Only a redraw is needed, because GetCurve
        /// computes Nss curves directly from their parameters.
        /// </summary>
        private void m_NssHierarchyToolStrip_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            string nssname = e.ClickedItem.Tag as string;
            if (string.IsNullOrEmpty(nssname))
                return;
            if (e.ClickedItem is ToolStripMenuItem)
            {
                ToolStripMenuItem tsmi = (ToolStripMenuItem)e.ClickedItem;
                tsmi.Checked = !tsmi.Checked;
            }
            NeedDrawCurv();
        }

        /// <summary>
        /// Adds the live-curve entry, tagged with CurveDataManager.YieldCurveGraph. It has to be
        /// the first item, because it is addressed as index 0 and the button click falls back to
        /// index 0.
        /// </summary>
        private void SetFixedHistDateValues()
        {
            m_HistDateToolStrip.DropDownItems.Add("עקום זמן אמת");
            m_HistDateToolStrip.DropDownItems[0].Tag = CurveDataManager.YieldCurveGraph;
            m_HistDateToolStrip.DropDownItems[0].ForeColor = m_HistDateToolStrip.ForeColor;
        }

        /// <summary>
        /// Short date format. A change of the picker value sets Period to a two-digit
        /// day-month-year string.
        /// </summary>
        private void InitDateTimePicker()
        {
            m_HistDateTimeToolStrip.DateTimePicker.Format = DateTimePickerFormat.Short;
            m_HistDateTimeToolStrip.DateTimePicker.Size = new System.Drawing.Size(85, 20);
            m_HistDateTimeToolStrip.DateTimePicker.ValueChanged +=
                new EventHandler(DateTimePicker_ValueChanged);
        }

        /// <summary>
        /// Rebuilds the period menu for a group: the live entry, then the group's fixed periods
        /// with PeriodToHebrew captions, then the date picker limited to the group's date range. A
        /// group the manager cannot find gets only the live entry and resets Period to the live
        /// curve.
        /// </summary>
        private void UpdateHistDateToolStripItems(long gcode)
        {
            CurveDataManager cdm = CurveDataManager.Instance;
            CurveGroup cg = cdm.GetCurveGroup(gcode);
            m_HistDateToolStrip.DropDownItems.Clear();
            SetFixedHistDateValues();
            Color forec = m_HistDateTimeToolStrip.ForeColor;
            if (cg != null)
            {
                for (int i = 0; i < cg.FixedPeriodList.Count; i++)
                {
                    string per = cg.FixedPeriodList[i];
                    m_HistDateToolStrip.DropDownItems.Add(
                        CurveDataManager.Instance.PeriodToHebrew(per));
                    int idx = m_HistDateToolStrip.DropDownItems.Count - 1;
                    m_HistDateToolStrip.DropDownItems[idx].Tag = per;
                    m_HistDateToolStrip.DropDownItems[idx].ForeColor = forec;
                }
                DateTime dt = m_HistDateTimeToolStrip.DateTimePicker.Value;
                // The handler is detached while the range and value change, so moving the picker
                // here does not set Period and overwrite the curve's chosen period.
                m_HistDateTimeToolStrip.DateTimePicker.ValueChanged -= new EventHandler(DateTimePicker_ValueChanged);
                m_HistDateTimeToolStrip.DateTimePicker.MinDate = cg.FirstDate;
                m_HistDateTimeToolStrip.DateTimePicker.MaxDate = cg.LastDate;
                // Setting MinDate and MaxDate can move the picker. The earlier date is restored
                // when the picker moved and the date lies in range; in every other case the picker
                // is set to the group's first date.
                if (m_HistDateTimeToolStrip.DateTimePicker.Value != dt &&
                    dt >= cg.FirstDate && dt <= cg.LastDate)
                    m_HistDateTimeToolStrip.DateTimePicker.Value = dt;
                else
                    m_HistDateTimeToolStrip.DateTimePicker.Value = cg.FirstDate;
                m_HistDateTimeToolStrip.ForeColor = forec;
                m_HistDateTimeToolStrip.DateTimePicker.ValueChanged +=
                    new EventHandler(DateTimePicker_ValueChanged);
                // The picker host item is added after the fixed periods.
                m_HistDateToolStrip.DropDownItems.Add(m_HistDateTimeToolStrip);
            }
            else if (this.Period != CurveDataManager.YieldCurveGraph)
                this.Period = CurveDataManager.YieldCurveGraph;
        }

        /// <summary>
        /// The button shows the clicked caption and keeps its period in Tag. The period is applied
        /// only for a tagged item and only when a curve is selected.
        /// </summary>
        private void m_HistDateToolStrip_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            m_HistDateToolStrip.Text = e.ClickedItem.Text;
            m_HistDateToolStrip.Tag = e.ClickedItem.Tag;
            if (m_HistDateToolStrip.Tag == null)
                return;
            if (SelectedMathManager == null)
                return;
            this.Period = (string)m_HistDateToolStrip.Tag;
        }

        private void DateTimePicker_ValueChanged(object sender, EventArgs e)
        {
            string s = m_HistDateTimeToolStrip.DateTimePicker.Value.ToString("dd-MM-yy");
            m_HistDateToolStrip.Text = s;
            m_HistDateToolStrip.Tag = s;
            this.Period = s;
        }

        /// <summary>
        /// Steps the period back by one menu entry: it finds the item whose tag matches the current
        /// period and applies the one before it, staying at 0 for the first. For example, a period
        /// at index 2 applies index 1. A period not found in the menu falls back to index 0, the
        /// live curve.
        /// </summary>
        private void m_HistDateToolStrip_ButtonClick(object sender, EventArgs e)
        {
            int idx = 0;
            string r = (string)m_HistDateToolStrip.Tag;
            for (int i = 0; i < m_HistDateToolStrip.DropDownItems.Count; i++)
            {
                if (r == (string)m_HistDateToolStrip.DropDownItems[i].Tag)
                {
                    idx = i - 1;
                    if (idx < 0)
                        idx = 0;
                    break;
                }
            }
            this.Period = (string)m_HistDateToolStrip.DropDownItems[idx].Tag;
        }

        /// <summary>
        /// Syncs the button to a period and does nothing if it already shows it. Otherwise it
        /// stores the period, shows its PeriodToHebrew caption, and moves the picker when the
        /// period parses as a date within the picker's range.
        /// </summary>
        private void UpdateHistDateToolStrip(string period)
        {
            string cur = CurveDataManager.YieldCurveGraph;
            if (m_HistDateToolStrip.Tag != null)
                cur = (string)m_HistDateToolStrip.Tag;
            if (cur == period)
                return;
            m_HistDateToolStrip.Tag = period;
            m_HistDateToolStrip.Text = CurveDataManager.Instance.PeriodToHebrew(period);
            DateTime dt;
            if (DateTimeParser.TryParseExact(period, out dt) &&
                m_HistDateTimeToolStrip.DateTimePicker.Value != dt &&
                dt >= m_HistDateTimeToolStrip.DateTimePicker.MinDate &&
                dt <= m_HistDateTimeToolStrip.DateTimePicker.MaxDate)
                m_HistDateTimeToolStrip.DateTimePicker.Value = dt;
        }

        /// <summary>
        /// The live curve until a period has been chosen; CreateMathManager uses this as the period
        /// for new curves.
        /// </summary>
        private string SelectedHistDateToolStrip()
        {
            string res = CurveDataManager.YieldCurveGraph;
            if (m_HistDateToolStrip.Tag != null)
                res = (string)m_HistDateToolStrip.Tag;
            return res;
        }


        private void m_DisplayTradePoints_CheckedChanged(object sender, EventArgs e)
        {
            this.DisplayTradePoints = m_DisplayTradePoints.Checked;
            string img = "AddDisplayYieldGraph.png";
            if( m_DisplayTradePoints.Checked )
                img = "DisplayYieldGraph.png";
            m_DisplayTradePoints.Image = GetImage(img);
        }

        private void m_ExcelExportToolStrip_Click(object sender, EventArgs e)
        {
            YieldCurveExcelExport ye = new YieldCurveExcelExport(m_Chart);
            ye.Export();
        }

        private void m_ShowLegendToolStrip_Click(object sender, EventArgs e)
        {
            this.ShowLegend = !this.ShowLegend;
        }


        /// <summary>
        /// Same scheme as the yield menu, except that every CurveVolumeKind value is listed.
        /// </summary>
        private void InitVolKindToolStrip()
        {
            Array vols = Enum.GetValues(typeof(CurveVolumeKind));
            m_VolKindToolStrip.DropDownItems.Clear();
            VolKindToIndex.Clear();
            Color forec = m_VolKindToolStrip.ForeColor;
            foreach (object o in vols)
            {
                string cap = Reflection.GetEnumValueDescription(o);
                m_VolKindToolStrip.DropDownItems.Add(cap);
                int idx = m_VolKindToolStrip.DropDownItems.Count - 1;
                VolKindToIndex.Add((CurveVolumeKind)o, idx);
                ToolStripItem ti = m_VolKindToolStrip.DropDownItems[idx];
                ti.Tag = o;
                ti.Text = cap;
                ti.ForeColor = forec;
                ti.DisplayStyle = m_VolKindToolStrip.DisplayStyle;
            }
            UpdateVolKindToolStrip();
        }

        private void UpdateVolKindToolStrip()
        {
            int idx;
            if (!VolKindToIndex.TryGetValue(VolumeKind, out idx))
            {
                InitVolKindToolStrip();
                if (!VolKindToIndex.TryGetValue(VolumeKind, out idx))
                    return;
            }
            if (idx >= m_VolKindToolStrip.DropDownItems.Count)
                return;
            ToolStripItem ti = m_VolKindToolStrip.DropDownItems[idx];
            m_VolKindToolStrip.ToolTipText = ti.Text;
            m_VolKindToolStrip.Text = ti.Text;
        }

        /// <summary>
        /// Unlike the yield menu, no tag is kept on the button; CreateMathManager reads VolumeKind
        /// from the selected curve instead.
        /// </summary>
        private void m_VolKindToolStrip_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            VolumeKind = (CurveVolumeKind)e.ClickedItem.Tag;
            m_VolKindToolStrip.Text = e.ClickedItem.Text;
            m_VolKindToolStrip.ToolTipText = e.ClickedItem.Text;
        }

        private void m_DispIgnoreToolStrip_CheckedChanged(object sender, EventArgs e)
        {
            UseMinimumDaysOnDisplay = m_DispIgnoreToolStrip.Checked;
            string img = "Display.png";
            if( !m_DispIgnoreToolStrip.Checked )
                img = "NoDisplay.png";
            m_DispIgnoreToolStrip.Image = GetImage(img);
        }

        private void m_CalcIgnoreToolStrip_CheckedChanged(object sender, EventArgs e)
        {
            UseMinimumDaysOnCalc = m_CalcIgnoreToolStrip.Checked;
            string img = "Calculator.png";
            if( !m_CalcIgnoreToolStrip.Checked )
                img = "NoCalculator.png";
            m_CalcIgnoreToolStrip.Image = GetImage(img);
        }

        /// <summary>
        /// Input that is not a number, such as "abc" or an empty box, resets the box to 0 and
        /// applies 0 days.
        /// </summary>
        private void m_MinDaysToolStrip_TextChanged(object sender, EventArgs e)
        {
            string s = m_MinDaysToolStrip.Text;
            int mnd = 0;
            if (!int.TryParse(s, out mnd))
            {
                mnd = 0;
                m_MinDaysToolStrip.Text = mnd.ToString();
            }
            MinimumDays = mnd;
        }

        /// <summary>
        /// A clicked trade point's item is returned in place of the base control's active item.
        /// </summary>
        public override Item GetActiveItem()
        {
            Item ai = base.GetActiveItem();
            if (m_CurrentItem != null)
                ai = m_CurrentItem;
            return ai;
        }
        /// <summary>
        /// Cluster assignments made by SelectGraphAtIndex are skipped; any other cluster change is
        /// applied to the curve list by UpdateCurvMathList.
        /// </summary>
        protected override void OnClusterChanged()
        {
            base.OnClusterChanged();
            if (m_InternalClusterChange)
                return;
            UpdateCurvMathList();
        }


        /// <summary>
        /// Time of the last CalculateCurves. It is MinValue until the first timer tick, which
        /// starts the interval instead of forcing a recalculation at once.
        /// </summary>
        private DateTime m_LastUpdateTime = DateTime.MinValue;

        protected override void HandleGuiTimer(object sender, EventArgs e)
        {
            base.HandleGuiTimer(sender, e);
            if (m_LastUpdateTime == DateTime.MinValue)
                m_LastUpdateTime = DateTime.Now;
            // Curves are recalculated at least once every UpdateSeconds. A pending request is
            // kept and served on the next tick, as are redraw requests.
            NeedCalculateCurv(m_NeedCalculateCurv || 
                (DateTime.Now - m_LastUpdateTime).TotalSeconds >= this.UpdateSeconds);
            // Both flags are read and cleared together under the lock, and the work runs outside
            // it, so a request raised during the work waits for the next tick. CalculateCurves
            // raises the draw flag itself, so a recalculation with no pending redraw is drawn on
            // the following tick.
            bool redoCurv = false, redrawCurv = false;
            using (TimedLock.Lock(this))
            {
                if (!m_NeedCalculateCurv && !m_NeedDrawCurv)
                    return;
                redrawCurv = m_NeedDrawCurv;
                redoCurv = m_NeedCalculateCurv;
                m_NeedDrawCurv = false;
                m_NeedCalculateCurv = false;
            }
            if (redoCurv)
                CalculateCurves();
            if (redrawCurv)
                GetCurve();
        }

        /// <summary>
        /// The first activation creates the default curve if no layout supplied any; every
        /// activation asks for a recalculation.
        /// </summary>
        protected override void OnControlActivate(bool firstTime)
        {
            base.OnControlActivate(firstTime);
            if (firstTime)
                InternalInitialize();
            
            NeedCalculateCurv();
        }

        protected override void OnControlActivateDone()
        {
            base.OnControlActivateDone();
            // The toolbar layout is refreshed on activation, resize, dock change and toolbar
            // visibility change, since each of these can change the width available.
            UpdateTopToolbarsLocation();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            UpdateTopToolbarsLocation();
        }

        /// <summary>
        /// Acts only when both toolbars are visible and docked at the top. If either is narrower
        /// than its preferred width they are stacked, the second 4 pixels below the first.
        /// Otherwise, when both preferred widths fit in the control and the toolbars are not on one
        /// row, they are placed side by side.
        /// </summary>
        private void UpdateTopToolbarsLocation()
        {
            if (!this.aceToolBar1.ToolBarVisible ||
                !this.aceToolBar2.ToolBarVisible)
                return;
            if (this.aceToolBar1.Edge != Edge.Top ||
                this.aceToolBar2.Edge != Edge.Top)
                return;
            if (this.aceToolBar1.Width < aceToolBar1.PreferredSize.Width ||
                this.aceToolBar2.Width < aceToolBar2.PreferredSize.Width)
            {
                this.aceToolBar1.Location = new Point(3, 0);
                this.aceToolBar2.Location = new Point(3, 4 + this.aceToolBar1.Height);
            }
            else
            {
                Size tbSize = aceToolBar1.PreferredSize;
                if (tbSize.Width + this.aceToolBar2.PreferredSize.Width <= this.Width)
                {
                    Point pt = aceToolBar1.Location;
                    if (pt.Y != this.aceToolBar2.Location.Y)
                    {
                        this.aceToolBar1.Location = new Point(3, 0);
                        this.aceToolBar2.Location = new Point(3 + this.aceToolBar1.Width, 0);
                    }
                }
            }
        }

        protected override void OnControlDockChanged(object data)
        {
            base.OnControlDockChanged(data);
            UpdateTopToolbarsLocation();
        }

        void HandleToolBarVisibleChanged(object sender, EventArgs e)
        {
            UpdateTopToolbarsLocation();
        }

        /// <summary>
        /// Work flags shared by event handlers and the GUI timer; they are written through
        /// TimedLock on this control.
        /// </summary>
        private bool m_NeedCalculateCurv;
        private bool m_NeedDrawCurv;

        private void NeedCalculateCurv()
        {
            NeedCalculateCurv(true);
        }

        private void NeedCalculateCurv(bool b)
        {
            using (TimedLock.Lock(this))
                m_NeedCalculateCurv = b;
        }

        private void NeedDrawCurv()
        {
            NeedDrawCurv(true);
        }

        private void NeedDrawCurv(bool b)
        {
            using (TimedLock.Lock(this))
                m_NeedDrawCurv = b;
        }

        public override bool Locked
        {
            get
            {
                return base.Locked;
            }
            set
            {
                base.Locked = value;
            }
        }

        /// <summary>
        /// A locked control refuses drops.
        /// </summary>
        protected override void HandleDragOver(object sender, DragEventArgs e)
        {
            if( this.Locked )
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            base.HandleDragOver(sender, e);
        }

        /// <summary>
        /// True only while the base drop handling runs. A cluster change during that time makes
        /// UpdateCurvMathList select or add a curve instead of retargeting the selected one.
        /// </summary>
        private bool m_OnDragDrop;
        protected override void HandleDragDrop(object sender, DragEventArgs e)
        {
            m_OnDragDrop = true;
            base.HandleDragDrop(sender, e);
            m_OnDragDrop = false;
        }
        /// <summary>
        /// After a saved layout loads, the curves are bound to the core client and the Nss menu is
        /// rebuilt, so group names from the layout get checked.
        /// </summary>
        protected override bool InternalLoadFromElement()
        {
            if (!this.ActiveStatus)
                return false;
            if (!base.InternalLoadFromElement())
                return false;
            PrepareMathManagerList();
            HandleNssChanged();
            return true;
        }

        /// <summary>
        /// Curve group used for the first curve when the list is still empty at the first
        /// activation.
        /// </summary>
        public long m_DefaultGroupCode = 600000101;

        /// <summary>
        /// If that group cannot be found, the method returns before preparing the list and the Nss
        /// menu.
        /// </summary>
        private void InternalInitialize()
        {
            if (m_MathManagerList.Count == 0)
            {
                long gcode = m_DefaultGroupCode;
                CurveDataManager cdm = CurveDataManager.Instance;
                CurveGroupCluster cg = cdm.GetGroupInfo(gcode);
                if (cg == null)
                    return;
                GroupCurveMath cmm = CreateMathManager(cg.Code, cg.ClusterString, cg.Caption);
                m_MathManagerList.Add(cmm);
                SetMathManagerColors(cmm.MathId);
                cmm.DataChanged += new EventHandler(OnCurveMathManagerDataChanged);
                CalculateCurves();
                m_SelectedgraphIndex = 0;
            }
            PrepareMathManagerList();
            HandleNssChanged();
        }

        // after changing the CoreClient, the ClusterCollection's of the 
        // math managers are invalid ... so set (or create) a new ones
        private void PrepareMathManagerList()
        {
            // Selection runs before the online check, so the toolbar is reloaded even when the
            // core client is offline.
            SelectGraphAtIndex(m_SelectedgraphIndex);
            if (this.CoreClient.GetConnectionStatus() != ConnectionStatus.ONLINE)
                return;

            for (int i = 0; i < m_MathManagerList.Count; i++)
            {
                GroupCurveMath gcm = m_MathManagerList[i];
                // Null entries and curves without trade math are removed; --i keeps the loop on
                // the element that moved into slot i.
                if (gcm == null || gcm.TradeMath == null)
                {
                    m_MathManagerList.RemoveAt(i);
                    --i; continue;
                }
                // Only curves without a core client are bound to this control's client and get
                // their cluster set.
                if (gcm.TradeMath.CoreClient == null)
                {
                    gcm.TradeMath.CoreClient = this.CoreClient;
                    gcm.TradeMath.SetCluster();
                }
                // Removing before adding leaves the handler attached exactly once, even if it was
                // attached before.
                gcm.DataChanged -= new EventHandler(OnCurveMathManagerDataChanged);
                gcm.DataChanged += new EventHandler(OnCurveMathManagerDataChanged);
            }
            UpdateGraphNameList();
            NeedCalculateCurv();
            NeedDrawCurv();
        }

        protected override void OnSkinChanged()
        {
            base.OnSkinChanged();
            DrawStyle ds = this.GetDrawStyle();
            this.BackColor = ds.BackColor;
            this.ForeColor = ds.ForeColor;
            this.Font = ds.Font;
            UpdateSkin();
            UpdateTopToolbarsLocation();
        }

        /// <summary>
        /// Applies the skin's named draw styles to chart areas, legend and separators, reloads the
        /// palette, then clears every colour assignment so series get new colours on the next draw.
        /// The chart's back colour is marked as in use, so a non-repeating pick avoids it.
        /// </summary>
        private void UpdateSkin()
        {
            this.m_Chart.BackColor = this.BackColor;
            this.m_Chart.ForeColor = this.ForeColor;

            DrawStyle ds = GetDrawStyle("AxisTitle");
            DrawStyle da = GetDrawStyle("Area");
            DrawStyle dg = GetDrawStyle("GridLines");
            DrawStyle dl = GetDrawStyle("Legend");
            DrawStyle dsSep = this.GetDrawStyle("SepTool");

            for (int i = 0; i < this.m_Chart.ChartAreas.Count; i++)
            {
                ChartArea ca = this.m_Chart.ChartAreas[i];
                ca.AxisX.LineColor = this.ForeColor;
                ca.AxisX.LabelStyle.Font = this.Font;
                ca.AxisX.LabelStyle.ForeColor = this.ForeColor;
                ca.AxisY.LabelStyle.Font = this.Font;
                ca.AxisY.LabelStyle.ForeColor = this.ForeColor;
                ca.AxisY.LineColor = this.ForeColor;
                ca.AxisX.TitleForeColor = ds.ForeColor;
                ca.AxisX.TitleFont = ds.Font;
                ca.AxisY.TitleForeColor = ds.ForeColor;
                ca.AxisY.TitleFont = ds.Font;
                ca.AxisX.MajorGrid.LineColor = dg.ForeColor;
                ca.AxisX.MajorGrid.LineDashStyle = ChartDashStyle.Dot;
                ca.AxisY.MajorGrid.LineColor = dg.ForeColor;
                ca.AxisY.MajorGrid.LineDashStyle = ChartDashStyle.Dot;
                ca.BackColor = da.BackColor;
            }
            this.m_Chart.Legends[0].BackColor = dl.BackColor;
            this.m_Chart.Legends[0].ForeColor = dl.ForeColor;
            this.m_Chart.Legends[0].Font = dl.Font;

            ToolStripSeparatorList.ForEach(
            x =>
            {
                x.BackColor = dsSep.BackColor;
                x.ForeColor = dsSep.ForeColor;
            });

            for (int i = 0; i < m_GraphColors.Count; i++)
            {
                string n = string.Format("graph{0}", i + 1);
                DrawStyle gc = GetDrawStyle(n);
                m_GraphColors[i] = gc.BackColor;
            }
            m_ColorCounter = 0;
            m_ExistColors.Clear();
            m_SeriesToColor.Clear();
            m_ExistColors.Add(this.m_Chart.BackColor);
            NeedDrawCurv();
        }

        /// <summary>
        /// Undoes the constructor's subscriptions and releases each curve's cluster.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                AceCurveMathManager.Instance.DataChanged -= new EventHandler(
                    AceCurveMathManagerDataChanged);
                if (m_MathManagerList != null)
                    for (int i = 0; i < m_MathManagerList.Count; i++)
                        m_MathManagerList[i].UnRegisterCluster();
                ParamTreeHelper.Instance.UnRegisterUser(this);
            }
            base.Dispose(disposing);
        }

        private TradeCurveMath GetDefaultTradeCurvMath(long gcode, string clusterString)
        {
            return new TradeCurveMath(gcode, clusterString, this.CoreClient);
        }

        private HistCurveMath GetDefaultHistCurvMath(long gcode, CurveYieldKind yield, string period)
        {
            return new HistCurveMath(gcode, yield, period);
        }

        /// <summary>
        /// A new curve takes its yield kind and period from the toolbar buttons and its trade
        /// settings from the selected curve, so it starts out like that curve. Calculation is
        /// suspended while the trade settings are assigned and resumed before the curve is
        /// returned.
        /// </summary>
        private GroupCurveMath CreateMathManager(long gcode, string clusterString, string caption)
        {
            GroupCurveMath gcm = new GroupCurveMath(gcode);
            if (!string.IsNullOrEmpty(caption))
                gcm.Caption = caption;
            gcm.YieldKind = this.SelectedYieldKindToolStrip();
            gcm.Period = this.SelectedHistDateToolStrip();
            gcm.HistMath = GetDefaultHistCurvMath(gcm.GroupCode, gcm.YieldKind, gcm.Period);
            TradeCurveMath tc = GetDefaultTradeCurvMath(gcm.GroupCode, clusterString);
            tc.SuspendCalculation = true;
            tc.UseMinExpDaysCalc = this.UseMinimumDaysOnCalc;
            tc.UseMinExpDaysDisplay = this.UseMinimumDaysOnDisplay;
            tc.VolField = AceCurveMathManager.Instance.VolumeKindToField(this.VolumeKind);
            tc.MinimumExpDays = this.MinimumDays;
            tc.DisplayTradePoints = this.DisplayTradePoints;
            gcm.TradeMath = tc;
            // For group code 0 the caption gets a fixed suffix and the math id, which keeps
            // several such curves apart in the menu.
            if (gcode == 0)
                gcm.Caption = gcm.Caption + @" פרטי " + gcm.MathId.ToString();
            tc.SuspendCalculation = false;
            return gcm;
        }

        private GroupCurveMath GetGroupManager(long gcode)
        {
            for (int i = 0; i < m_MathManagerList.Count; i++)
                if (m_MathManagerList[i].GroupCode == gcode)
                    return m_MathManagerList[i];
            return null;
        }

        /// <summary>
        /// A curve counts as a system curve when its group is known and has fixed periods;
        /// UpdateCurvMathList will not retarget such a curve to another cluster.
        /// </summary>
        private bool IsSysCurveMath(GroupCurveMath cmm)
        {
            if (cmm == null)
                return false;
            CurveDataManager cdm = CurveDataManager.Instance;
            CurveGroup cg = cdm.GetCurveGroup(cmm.GroupCode);
            return cg != null && cg.FixedPeriodList.Count > 0;
        }

        /// <summary>
        /// Returns the first curve whose trade cluster has the same short query text, compared
        /// ignoring case, or -1.
        /// </summary>
        private int GetClusterIndex(ClientCluster cluster)
        {
            if (cluster == null)
                return -1;
            for (int i = 0; i < m_MathManagerList.Count; i++)
            {
                GroupCurveMath gcm = m_MathManagerList[i];
                if (gcm.TradeMath != null &&
                    EqualClusters(cluster, gcm.TradeMath.Cluster))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// The short string of the core cluster serves both as the query for new trade maths and as
        /// the key in EqualClusters.
        /// </summary>
        private string GetClusterItemsQuery(ClientCluster cluster)
        {
            if (cluster == null)
                return null;
            return ((Aoc.Core.Cluster)cluster).ToShortString();
        }

        private bool EqualClusters(ClientCluster cluster1, ClientCluster cluster2)
        {
            if (cluster1 == null || cluster2 == null)
                return false;
            string a = GetClusterItemsQuery(cluster1);
            string b = GetClusterItemsQuery(cluster2);
            if (a == null || b == null)
                return false;
            return string.Compare(a, b, true) == 0;
        }

        /// <summary>
        /// Applies the control's cluster to the curves. An empty query only selects the first
        /// curve. During a drop, a cluster already shown selects its curve, and a new one gets its
        /// own curve with a group code derived from the query. Otherwise the selected curve is
        /// retargeted to the query unless it is a system curve.
        /// </summary>
        private void UpdateCurvMathList()
        {
            if (this.m_InternalClusterChange ||
                this.Cluster == null)
                return;
            ClientCluster cluster = this.Cluster;
            string query = GetClusterItemsQuery(cluster);
            if (string.IsNullOrEmpty(query))
            {
                this.SelectedgraphIndex = 0;
                return;
            }

            int selectIndex = -1;
            if (m_OnDragDrop)
            {
                int idx = GetClusterIndex(cluster);
                if (idx != -1)
                {
                    this.SelectedgraphIndex = idx;
                    return;
                }
                else
                {
                    long gcode = CurveDataManager.Instance.ClusterStringToGroupCode(query);
                    GroupCurveMath gcm = CreateMathManager(gcode, query, string.Empty);
                    gcm.DataChanged += new EventHandler(OnCurveMathManagerDataChanged);
                    m_MathManagerList.Add(gcm);
                    selectIndex = m_MathManagerList.Count - 1;
                }
            }
            else if (SelectedgraphIndex >= 0 && SelectedgraphIndex < m_MathManagerList.Count)
            {
                GroupCurveMath gcm = m_MathManagerList[SelectedgraphIndex];
                if (IsSysCurveMath(gcm))
                    return;
                gcm.TradeMath.SetCluster(query);
                selectIndex = SelectedgraphIndex;
            }
            UpdateGraphNameList();
            // When nothing was chosen, i.e. no drop and no valid selection, the first curve is
            // shown.
            if (selectIndex < 0)
                selectIndex = 0;
            SelectGraphAtIndex(selectIndex);
            CalculateCurves();
        }

        /// <summary>
        /// Recalculates every curve's trade math now, resuming any suspended calculation, restarts
        /// the UpdateSeconds interval and asks for a redraw. It does nothing while the control is
        /// inactive or disposed.
        /// </summary>
        private void CalculateCurves()
        {
            if (!ActiveStatus || this.IsDisposed)
                return;
            m_LastUpdateTime = DateTime.Now;
            for (int i = 0; i < m_MathManagerList.Count; i++)
            {
                TradeCurveMath tcm = m_MathManagerList[i].TradeMath;
                if (tcm != null)
                {
                    tcm.SuspendCalculation = false;
                    tcm.CalculateCurv();
                }
            }
            NeedDrawCurv();
        }

        /// <summary>
        /// A change in curve data only needs a redraw, which is left to the timer.
        /// </summary>
        private void OnCurveMathManagerDataChanged(object sender, EventArgs e)
        {
            NeedDrawCurv();
        }

        protected override bool OnConnectToCore()
        {
            bool res = base.OnConnectToCore();

            InvokeRegetManagerCluster();

            return res;
        }

        private void AceCurveMathManagerDataChanged(object sender, EventArgs e)
        {
            InvokeRegetManagerCluster();
        }

        private delegate void RegetManagerClusterDelegate();

        private RegetManagerClusterDelegate m_RegetManagerClusterDelegate;

        /// <summary>
        /// Core events may arrive off the UI thread, so the rebind is posted to the application
        /// bar's thread with BeginInvoke, which does not wait; the delegate is created once and
        /// reused. Before the control is created nothing happens.
        /// </summary>
        private void InvokeRegetManagerCluster()
        {
            if (!Created)
                return;
            XMziBar bar = MziGui.Application.AceBar;
            if (bar == null)
                return;
            if (bar.InvokeRequired)
            {
                if (m_RegetManagerClusterDelegate == null)
                    m_RegetManagerClusterDelegate = new RegetManagerClusterDelegate(RegetManagerCluster);
                bar.BeginInvoke(m_RegetManagerClusterDelegate);
            }
            else
                RegetManagerCluster();
        }

        /// <summary>
        /// Rebinds every trade math to its cluster, only while online, then asks for a
        /// recalculation and a redraw.
        /// </summary>
        private void RegetManagerCluster()
        {
            if (this.CoreClient.GetConnectionStatus() != ConnectionStatus.ONLINE)
                return;

            for (int i = 0; i < m_MathManagerList.Count; i++)
            {
                GroupCurveMath gcm = m_MathManagerList[i];
                if (gcm.TradeMath != null)
                    gcm.TradeMath.SetCluster();
            }
            NeedCalculateCurv();
            NeedDrawCurv();
        }

        private Random m_RandomColor = new Random();
        /// <summary>
        /// Maps series names to colours: a math id, the id plus '_' for its trade points, or an Nss
        /// group name. m_ExistColors holds the colours in use, which the non-repeating mode skips.
        /// </summary>
        private Dictionary<string, Color> m_SeriesToColor =
            new Dictionary<string, Color>();
        private Set<Color> m_ExistColors = new Set<Color>();

        /// <summary>
        /// All four ARGB bytes are random, alpha included, so the colour can be partly transparent.
        /// </summary>
        private Color GetRandomColor()
        {
            byte[] b = new byte[4];
            m_RandomColor.NextBytes(b);
            return Color.FromArgb(b[0], b[1], b[2], b[3]);
        }

        /// <summary>
        /// Color.Empty means no colour has been assigned to that name.
        /// </summary>
        private Color SeriesToColor(string id)
        {
            Color c;
            if (m_SeriesToColor.TryGetValue(id, out c))
                return c;
            return Color.Empty;
        }

        /// <summary>
        /// Takes two successive palette picks: the first for the curve and the second for its '_'
        /// trade series.
        /// </summary>
        private void SetMathManagerColors(string id)
        {
            SetMathManagerColors(id, GetSeriesNextColor(), GetSeriesNextColor());
        }

        private void SetMathManagerColors(string id, Color c1, Color c2)
        {
            if (!m_SeriesToColor.ContainsKey(id))
                m_SeriesToColor.Add(id, c1);
            else
                m_SeriesToColor[id] = c1;
            if (!m_ExistColors.Contains(c1))
                m_ExistColors.Add(c1);

            string s = id + "_";
            if (!m_SeriesToColor.ContainsKey(s))
                m_SeriesToColor.Add(s, c2);
            else
                m_SeriesToColor[s] = c2;
            if (!m_ExistColors.Contains(c2))
                m_ExistColors.Add(c2);
        }

        /// <summary>
        /// Frees the colours of both of a curve's series so non-repeating picks can reuse them.
        /// </summary>
        private void DeleteMathManagerColors(string id)
        {
            Color c;
            if (m_SeriesToColor.TryGetValue(id, out c))
            {
                m_SeriesToColor.Remove(id);
                if (m_ExistColors.Contains(c))
                    m_ExistColors.Remove(c);
            }
            string s = id + "_";
            if (m_SeriesToColor.TryGetValue(s, out c))
            {
                m_SeriesToColor.Remove(s);
                if (m_ExistColors.Contains(c))
                    m_ExistColors.Remove(c);
            }
        }

        private int m_ColorCounter;

        /// <summary>
        /// Normally cycles through the palette by the counter modulo its ten entries, e.g. the
        /// eleventh call gets the first colour again. With repeats disallowed, the first palette
        /// colour not in use is taken instead; when all are taken, random colours are drawn until
        /// an unused one appears.
        /// </summary>
        private Color GetSeriesNextColor()
        {
            int geti = m_ColorCounter % m_GraphColors.Count;
            m_ColorCounter++;
            Color c = m_GraphColors[geti];
            if (!AllowRepeatGraphColor)
            {
                for (int i = 0; i < m_GraphColors.Count; i++)
                {
                    if (!m_ExistColors.Contains(m_GraphColors[i]))
                    {
                        c = m_GraphColors[i];
                        break;
                    }
                }
                if (c == Color.Empty)
                    c = GetRandomColor();
                while (m_ExistColors.Contains(c))
                    c = GetRandomColor();
            }
            if (!m_ExistColors.Contains(c))
                m_ExistColors.Add(c);
            return c;
        }

        private bool GetGraphMinMaxValues(out double min, out double max)
        {
            min = max = double.NaN;
            for (int i = 0; i < m_MathManagerList.Count; i++)
            {
                if (double.IsNaN(min))
                {
                    min = m_MathManagerList[i].FirstValue;
                    max = m_MathManagerList[i].LastValue;
                }
                else
                {
                    if (m_MathManagerList[i].FirstValue < min)
                        min = m_MathManagerList[i].FirstValue;
                    if (m_MathManagerList[i].LastValue > max)
                        max = m_MathManagerList[i].LastValue;
                }
            }
            return !double.IsNaN(min) && !double.IsNaN(max);
        }

        /// <summary>
        /// Colours each menu item and the formula text with its curve's series colour, falling back
        /// to the fore colour. Every item's Tag has to be a GroupCurveMath, as UpdateGraphNameList
        /// sets it.
        /// </summary>
        private void UpdateGraphNameListColor()
        {
            Color c = Color.Empty;
            for (int i = 0; i < m_GraphNameListToolStrip.DropDownItems.Count; i++)
            {
                string id = (m_GraphNameListToolStrip.DropDownItems[i].Tag as GroupCurveMath).MathId;
                c = SeriesToColor(id);
                if (c == Color.Empty)
                    c = this.ForeColor;
                m_GraphNameListToolStrip.DropDownItems[i].ForeColor = c;
            }
            GroupCurveMath cmm = SelectedMathManager;
            if (cmm != null)
                c = SeriesToColor(cmm.MathId);
            if (c == Color.Empty)
                c = this.ForeColor;
            m_FormulaToolStrip.ForeColor = c;
        }

        /// <summary>
        /// Builds a series with default styling and the colour mapped to its name. The first time a
        /// name is seen, the next colour is assigned and recorded, so the series keeps that colour
        /// across redraws.
        /// </summary>
        private Series GetDefaultSeries(string name, SeriesChartType stype)
        {
            Series series = new Series();
            series.Name = name;
            series.ChartType = stype;
            series.MarkerStyle = MarkerStyle.Circle;
            series.MarkerSize = 2;
            series.BorderWidth = 2;
            Color c = SeriesToColor(name);
            if (c == Color.Empty)
            {
                c = GetSeriesNextColor();
                if (m_SeriesToColor.ContainsKey(name))
                    m_SeriesToColor[name] = c;
                else
                    m_SeriesToColor.Add(name, c);
            }
            series.Color = c;
            if (!m_ExistColors.Contains(c))
                m_ExistColors.Add(c);
            return series;
        }

        /// <summary>
        /// FieldGraphHelper rounds the data range to axis limits, and the intervals are a tenth of
        /// the X span and a fifth of the Y span; e.g. X limits 0 and 30 give an X interval of 3.
        /// </summary>
        private void PrepareChartDisplay(double minX, double maxX, double minY, double maxY)
        {
            int X_CLASSES = 10;
            FieldGraphHelper.GraphLimit xl = FieldGraphHelper.GetGraphLimits(
                minX, maxX, X_CLASSES);
            m_Chart.ChartAreas["Default"].AxisX.Interval = (xl.MaxValue - xl.MinValue) / X_CLASSES;
            m_Chart.ChartAreas["Default"].AxisX.Minimum = xl.MinValue;
            m_Chart.ChartAreas["Default"].AxisX.Maximum = xl.MaxValue;

            int Y_CLASSES = 5;
            FieldGraphHelper.GraphLimit yl = FieldGraphHelper.GetGraphLimits(
                minY, maxY, Y_CLASSES);
            m_Chart.ChartAreas["Default"].AxisY.Interval = (yl.MaxValue - yl.MinValue) / Y_CLASSES;
            m_Chart.ChartAreas["Default"].AxisY.Minimum = yl.MinValue;
            m_Chart.ChartAreas["Default"].AxisY.Maximum = yl.MaxValue;

            SetLegendArrange();
        }

        /// <summary>
        /// Full redraw: each curve recomputes its points and each point list becomes a series.
        /// Checked Nss groups are then added over the X range found so far, and the axes are fitted
        /// to all series.
        /// </summary>
        private void GetCurve()
        {
            if (!ActiveStatus || this.IsDisposed)
                return;
            m_Chart.Series.Clear();
            for (int i = 0; i < m_MathManagerList.Count; i++)
                m_MathManagerList[i].CalculatePoints();

            if (this.SelectedMath != null)
                m_FormulaToolStrip.Text = this.SelectedMath.GetCurveString();

            FieldGraphHelper.GraphLimit xl = new FieldGraphHelper.GraphLimit(double.NaN, double.NaN);
            FieldGraphHelper.GraphLimit yl = new FieldGraphHelper.GraphLimit(double.NaN, double.NaN);

            for (int i = 0; i < m_MathManagerList.Count; i++)
            {
                GroupCurveMath cmm = m_MathManagerList[i];
                for (int k = 0; k < cmm.CurvePoints.Count; k++)
                {
                    CurvePointList cpl = cmm.CurvePoints[k];
                    Series series = GetDefaultSeries(cpl.Id, SeriesChartType.FastLine);
                    series.LegendText = cpl.Caption;
                    // An underscore in the id marks a trade-point series. Its Tag carries the
                    // yield kind for the tooltip, and its markers are drawn larger.
                    if (cpl.Id.Contains("_"))
                    {
                        series.Tag = cmm.YieldKind;
                        series.MarkerSize = 8;
                        series.BorderWidth = 2;
                        if (!m_TradePointWithDiffColor)
                        {
                            string thid = cpl.Id;
                            thid = thid.Replace("_", "");
                            // Removing every '_' maps "12_" back to its curve id "12", so the
                            // points reuse the curve's colour.
                            series.Color = SeriesToColor(thid);
                            series.IsVisibleInLegend = false;
                            series.ChartType = SeriesChartType.Point;
                        }
                    }
                    for (int exppts = 0; exppts < cpl.Count; exppts++)
                    {
                        CurvePoint cp = cpl[exppts];
                        TradeCurvePoint tcp = cp as TradeCurvePoint;
                        // Trade points with an item name become TradeDataPoint, so clicks and
                        // tooltips can reach the item; all other points are added as plain XY
                        // values.
                        if (tcp != null && tcp.ItemName != null)
                        {
                            TradeDataPoint tdm = new TradeDataPoint(tcp.XValue, tcp.YValue);
                            tdm.TradePoint = tcp;
                            series.Points.Add(tdm);
                        }
                        else
                            series.Points.AddXY(cp.XValue, cp.YValue);
                    }
                    GetSeriesLimits(series, ref xl, ref yl);
                    m_Chart.Series.Add(series);
                }
            }

            // Nss curves are sampled over the X range of the yield curves only, and may then widen
            // the Y range.
            List<Series> nssserieses = GetNssSerieses(xl);
            for (int i = 0; i < nssserieses.Count; i++)
            {
                Series series = nssserieses[i];
                GetSeriesLimits(series, ref xl, ref yl);
                m_Chart.Series.Add(series);
            }

            // The lower limits are floored, e.g. a minimum X of 0.7 becomes 0. With no points at
            // all the limits stay NaN.
            PrepareChartDisplay(Math.Floor(xl.MinValue), xl.MaxValue, Math.Floor(yl.MinValue), yl.MaxValue);
            UpdateGraphNameListColor();
        }

        /// <summary>
        /// Widens the running limits to cover every point, using the first Y value. A NaN limit
        /// counts as unset, so the first point sets both ends.
        /// </summary>
        private void GetSeriesLimits(Series series,
            ref FieldGraphHelper.GraphLimit Xlimit, ref FieldGraphHelper.GraphLimit Ylimit)
        {
            for (int i = 0; i < series.Points.Count; i++)
            {
                DataPoint dp = series.Points[i];
                // MIN for Y
                if (double.IsNaN(Ylimit.MinValue) || Ylimit.MinValue > dp.YValues[0])
                    Ylimit.MinValue = dp.YValues[0];
                // MAX for Y
                if (double.IsNaN(Ylimit.MaxValue) || Ylimit.MaxValue < dp.YValues[0])
                    Ylimit.MaxValue = dp.YValues[0];
                // MIN for X
                if (double.IsNaN(Xlimit.MinValue) || Xlimit.MinValue > dp.XValue)
                    Xlimit.MinValue = dp.XValue;
                // MAX for X
                if (double.IsNaN(Xlimit.MaxValue) || Xlimit.MaxValue < dp.XValue)
                    Xlimit.MaxValue = dp.XValue;
            }
        }

        /// <summary>
        /// Copies the saveable settings onto the base clone, gives it the result of the curve
        /// list's Clone, and flags it for recalculation.
        /// </summary>
        public override object Clone()
        {
            var res = base.Clone() as YieldCurveControl;
            res.MathManagerList = this.MathManagerList.Clone() as CurveMathCollection;
            res.SelectedgraphIndex = this.SelectedgraphIndex;
            res.TradePointWithDiffColor = this.TradePointWithDiffColor;
            res.UpdateSeconds = this.UpdateSeconds;
            res.AllowRepeatGraphColor = this.AllowRepeatGraphColor;
            res.LayoutNssGroups = this.LayoutNssGroups;
            res.NeedCalculateCurv();
            return res;
        }


        /// <summary>
        /// A missing minimum becomes 0, and a missing, zero or not larger maximum becomes the
        /// minimum plus 20, so with no yield data the Nss curves span 0 to 20.
        /// </summary>
        private List<Series> GetNssSerieses(FieldGraphHelper.GraphLimit limit)
        {
            if (double.IsNaN(limit.MinValue))
                limit.MinValue = 0;
            if (double.IsNaN(limit.MaxValue) || limit.MaxValue == 0 || limit.MaxValue <= limit.MinValue)
                limit.MaxValue = limit.MinValue + 20;

            List<Series> res = new List<Series>();
            for (int i = 0; i < m_NssHierarchyToolStrip.DropDownItems.Count; i++)
            {
                ToolStripMenuItem tsmi = m_NssHierarchyToolStrip.DropDownItems[i] as ToolStripMenuItem;
                if (tsmi == null || !tsmi.Checked || tsmi.Tag == null || !(tsmi.Tag is string))
                    continue;
                string s = (string)tsmi.Tag;
                ParamTreeHelper.NssGroup nssg = ParamTreeHelper.Instance.GetNssGroup(s);
                if (nssg == null)
                    continue;
                NSParms nssp = nssg.Parms;
                if (nssp == null)
                    continue;
                res.Add(GetNssGroupPoint(nssg.Name, "ns " + nssg.Caption, nssp, limit));
            }

            return res;
        }

        /// <summary>
        /// Samples the group's parameters every 0.1 from the minimum to one step past the maximum,
        /// e.g. about 200 points for 0 to 20. Samples whose discount is NaN or 0 are skipped.
        /// </summary>
        private Series GetNssGroupPoint(string group, string cap, NSParms nssp,
            FieldGraphHelper.GraphLimit limit)
        {
            Set<double> tset = new Set<double>();
            Series nsser = GetDefaultSeries(group, SeriesChartType.FastLine);
            nsser.LegendText = cap;
            double def = 0.1;
            for (double i = limit.MinValue; i <= limit.MaxValue + def; i += def)
            {
                if (i >= limit.MinValue && !tset.Contains(i))
                    tset.Add(i);
                double d = nssp.zcDiscount(i);
                if( double.IsNaN(d) || d == 0 )
                    continue;
                // The growth factor exp(y·t) becomes an annualised percent yield as (d^(1/t) - 1) * 100.
                // For example, d = exp(0.1) at t = 2 gives about 5.13. At t = 0 the exponent would
                // divide by zero, so the raw discount is plotted there unchanged.
                if (i != 0)
                    d = (Math.Pow(d, 1 / i) - 1) * 100;
                nsser.Points.AddXY(i, d);
            }
            return nsser;
        }
        /// <summary>
        /// Param tree callback; the Nss menu rebuild is passed to the UI thread.
        /// </summary>
        public void RefreshParamsTree(bool totalrefresh)
        {
            InvokeHandleNssCalcChanged();
        }

        private VoidDelegateVoid m_InvokeHandleNssCalcChanged;

        /// <summary>
        /// When there is no bar, or the call is already on its thread, the rebuild runs at once.
        /// </summary>
        private void InvokeHandleNssCalcChanged()
        {
            XMziBar bar = AceBase.Application.AceBar;
            if (bar != null && bar.InvokeRequired)
            {
                if (m_InvokeHandleNssCalcChanged == null)
                    m_InvokeHandleNssCalcChanged = new VoidDelegateVoid(HandleNssChanged);
                bar.BeginInvoke(m_InvokeHandleNssCalcChanged);
            }
            else
                HandleNssChanged();
        }

        /// <summary>
        /// Position and check state of an existing menu item, recorded per group name before the
        /// menu is rebuilt.
        /// </summary>
        private struct NssGroupItem
        {
            public int Index;
            public bool Checked;

            public NssGroupItem(int idx, bool chk)
            {
                Index = idx;
                Checked = chk;
            }
        }

        /// <summary>
        /// Rebuilds the Nss menu from ParamTreeHelper's groups. Check marks of groups checked
        /// before are kept, and groups named by a loaded layout are checked. Captions get the "ns "
        /// prefix on a new NssGroup built from the helper's group.
        /// </summary>
        private void HandleNssChanged()
        {
            if (this.IsDisposed)
                return;
            Dictionary<string, NssGroupItem> checkeds = new Dictionary<string, NssGroupItem>();
            for (int i = 0; i < m_NssHierarchyToolStrip.DropDownItems.Count; i++)
            {
                ToolStripMenuItem tsmi = m_NssHierarchyToolStrip.DropDownItems[i] as ToolStripMenuItem;
                if (tsmi == null || tsmi.Tag == null || !(tsmi.Tag is string))
                    continue;
                checkeds.Add((string)tsmi.Tag,
                    new NssGroupItem(i, tsmi.Checked));
            }

            m_NssHierarchyToolStrip.DropDownItems.Clear();

            int gt = ParamTreeHelper.Instance.NssGroupsCount;
            for (int i = 0; i < gt; i++)
            {
                ParamTreeHelper.NssGroup nssg = ParamTreeHelper.Instance.GetNssGroup(i);
                if (nssg == null)
                    continue;
                nssg = new ParamTreeHelper.NssGroup(nssg);
                nssg.Caption = "ns " + nssg.Caption;
                var tsmi = new ToolStripMenuItem(nssg.Caption);
                tsmi.Tag = nssg.Name;
                tsmi.BackColor = m_NssHierarchyToolStrip.BackColor;
                tsmi.ForeColor = m_NssHierarchyToolStrip.ForeColor;
                tsmi.Font = m_NssHierarchyToolStrip.Font;
                NssGroupItem checkedItem;
                // && binds tighter than ||, so an item is checked when it was checked before or
                // when the layout lists it. A layout name is removed once it has been used.
                if (checkeds.TryGetValue(nssg.Name, out checkedItem) && checkedItem.Checked ||
                    m_LayoutNssGroupsList.Contains(nssg.Name))
                {
                    tsmi.Checked = true;
                    m_LayoutNssGroupsList.Remove(nssg.Name);
                }
                m_NssHierarchyToolStrip.DropDownItems.Add(tsmi);
            }
            NeedDrawCurv();
        }
    }
}

/*
 * Plots every item of the main cluster as a point, with X and Y taken from two chosen fields, and
 * can add a second Y field drawn as its own line series. Cluster update callbacks, which are
 * re-posted to the UI thread when needed, pass values to a FieldGraphHelper and set a volatile
 * flag; the GUI timer reads and clears that flag and rebuilds the chart in UpdateChart. Items
 * dropped on the axis icons or axes become base lines, whose values come from a second cluster
 * owned by the helper and are painted in the chart's PrePaint handler. While a layout loads,
 * m_AfterLayout is false, so saved field and range texts are stored and then applied in a fixed
 * order; changing an axis field clears that axis's base lines and resets its range. When there are
 * no items or the points give no usable spread, a placeholder series is shown and point hit tests,
 * point tooltips and point drags do nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Aoc.CoreClient;
using Solvelin.Ace;
using DColor = System.Drawing.Color;
using System.IO;
using Solvelin.Ace.Util;
using System.Windows.Forms.DataVisualization.Charting;
using Aoc.Core;
using Aoc;
using Solvelin.Ace.ControlHelpers;
using System.Text.RegularExpressions;

namespace Solvelin.Ace.UI
{
    [TypeConverter(typeof(MziControlTypeConverter))]
    [NeededTool("Solvelin.Ace.UI.FieldChooser")]
    [NeededTool("Solvelin.Ace.UI.ItemChooser")]
    [NeededTool("Solvelin.Ace.UI.ParamChooser")]
    [AceBridge(AceBridgeType.Item)]
    [MziControl("גרף שדות", "גרף שדות", "__FieldsGraph.png", MziControlUsage.All, "כלים")]
    public partial class FieldsGraphControl : AceRTControlBase, IFieldGraphHelperUser
    {
        /// <summary>
        /// Chooses how the helper treats empty and zero values; the enum names say which points are
        /// dropped and which empty values are plotted as zero. The control only passes this value
        /// to the helper, through FilterType.
        /// </summary>
        public enum PointDataFilter
        {
            [EnumDisplayName("ללא ערך ריק")]
            [AceObjectImage("Solvelin.Ace.UI.FieldsGraph.Resources.NoNull.png;AceControls")]
            NoNull,
            [EnumDisplayName("ללא אפס או ריק")]
            [AceObjectImage("Solvelin.Ace.UI.FieldsGraph.Resources.NoNullOrZero.png;AceControls")]
            NoNullOrZero,
            [EnumDisplayName("הצג ערך ריק כאפס")]
            [AceObjectImage("Solvelin.Ace.UI.FieldsGraph.Resources.NullIsZero.png;AceControls")]
            NullIsZero,
        }

        /// <summary>
        /// Records which axis a field chooser was opened for, so that SetFieldChooserData knows
        /// which axis field to replace when the chooser returns.
        /// </summary>
        private enum AxisFieldInfo
        {
            None,
            AxisX,
            AxisY
        }

        #region member field
        /// <summary>
        /// Column positions in the main cluster: 0 holds the X field, 1 the Y field and 2 the
        /// optional second Y field. SetColumn accepts only indexes in this 0..2 range.
        /// </summary>
        private const int m_XAxisColumnIndex = 0;
        private const int m_YAxisColumnIndex = 1;
        private const int m_Y2AxisColumnIndex = 2;
        MouseEventsDispatcher m_dispatcher = null;
        private FieldGraphHelper m_FieldGraphHelper;
        private DateTime m_LastItemListUpdateCheck = DateTime.MinValue;
        /// <summary>
        /// Set by the update handlers and by OnClusterChanged, then read and cleared under a lock
        /// in HandleGuiTimer, so many updates between two timer ticks cause one redraw.
        /// </summary>
        private volatile bool m_DataUpdated = false;

        private List<string> m_FieldList = new List<string>();
        private DragSourceHelper m_DragSourceHelper;
        /// <summary>
        /// While true, UpdateChart returns at once and the color and up/down setters skip their
        /// refresh; Clone uses it to copy many properties and then redraw once.
        /// </summary>
        private bool m_SuspendProperties = false;

        private bool m_PaintUpDown = false;
        private bool m_ShowSpline = false;
        private bool m_AllowZoom = false;

        private LabelDataInfo m_LabelDataInfo = LabelDataInfo.None;

        /// <summary>
        /// Field symbols read from a layout, kept only while m_AfterLayout is false and applied to
        /// the axis fields at the end of InternalLoadFromElement.
        /// </summary>
        private string m_LayoutAxisXField = ""; 
        private string m_LayoutAxisYField = "";
        private string m_LayoutAxisY2Field = "";

        /// <summary>
        /// Base lines: the horizontal set is drawn at Y values and the vertical set at X values.
        /// The property setters turn null into an empty collection.
        /// </summary>
        private BaseLineInfoCollection m_HorizontalBaseLineCollection = new BaseLineInfoCollection();
        private BaseLineInfoCollection m_VerticalBaseLineCollection = new BaseLineInfoCollection();

        /// <summary>
        /// False until the first cluster change after loading has passed, so that change keeps the
        /// saved ranges; later cluster changes reset both ranges and the zoom.
        /// </summary>
        private bool m_ResetAxasRange = false;
        private bool m_LoadFinished;
        /// <summary>
        /// Item under the cursor, cached so a context menu command acts on the point that was
        /// right-clicked even after the mouse moves.
        /// </summary>
        private Item m_ActiveItem;
        /// <summary>
        /// Series of the last point hit; only the second Y series can be deleted through it.
        /// </summary>
        private Series m_SelectedSeries;
        private AxisFieldInfo m_AxisFieldInfo;
        /// <summary>
        /// Point captured at the start of a drag by GetStartDragedData.
        /// </summary>
        private FieldsGraphItem m_DragedGraphItem;
        /// <summary>
        /// Placeholder texts returned by the range getters when no range is set. Assigning one of
        /// them never parses as a range, so it clears the range.
        /// </summary>
        private string m_DefaultAxisXRange = "תחום ציר אופקי";
        private string m_DefaultAxisYRange = "תחום ציר אנכי";

        /// <summary>
        /// The range as typed: texts of the bounds, used to rebuild the range text and to pick a
        /// label format that looks like the typed value.
        /// </summary>
        private string m_AxisXRangeMinStr = string.Empty;
        private string m_AxisXRangeMaxStr = string.Empty;
        /// <summary>
        /// Parsed bounds; NaN means the axis takes that bound from the data.
        /// </summary>
        private double m_AxisXRangeMin = double.NaN;
        private double m_AxisXRangeMax = double.NaN;
        /// <summary>
        /// Range text read from a layout while m_AfterLayout is false, applied once loading is
        /// done.
        /// </summary>
        private string m_LayoutAxisXRange = string.Empty;

        private string m_AxisYRangeMinStr = string.Empty;
        private string m_AxisYRangeMaxStr = string.Empty;
        private double m_AxisYRangeMin = double.NaN;
        private double m_AxisYRangeMax = double.NaN;
        private string m_LayoutAxisYRange = string.Empty;
        private int m_UpdateFilteredClusterSeconds = 10;

        /// <summary>
        /// Colors of the main and second Y series; the skin may replace the first one.
        /// </summary>
        private DColor m_GraphColor = DColor.Blue;
        private DColor m_GraphColor2 = DColor.Red;
        private bool m_UseFieldsFormatForAxis = true;
        /// <summary>
        /// Formatter given to every axis and base-line field so values keep up to 20 decimal
        /// places.
        /// </summary>
        private Formatter m_DefaultFormatter = new Formatter("0.####################");

        /// <summary>
        /// Timer intervals: settings switch to the short one for a quick redraw, and HandleGuiTimer
        /// returns to the regular one after the next update is drawn.
        /// </summary>
        private int m_IntervalRegularUpdate = 1000;
        private int m_IntervalImmediateUpdate = 100;
        /// <summary>
        /// False only while a layout loads; while false, the Layout* setters and range setters
        /// store their text instead of applying it, and field setters skip clearing base lines.
        /// </summary>
        private bool m_AfterLayout = true;

        /// <summary>
        /// Starting number of X axis intervals; GetRecommendAxisXTickes lowers it when labels would
        /// not fit.
        /// </summary>
        private int m_AxisXTicks = 10;
        /// <summary>
        /// True while the placeholder series is shown; it starts true so nothing reacts to points
        /// before the first real chart is built.
        /// </summary>
        private bool m_FictiveValues = true;
        #endregion
        /// <summary>
        /// The order matters: the designer controls must exist before the dispatcher and appearance
        /// setup, and InitDefaultData must create the helper and cluster before anything reads the
        /// axis fields.
        /// </summary>
        public FieldsGraphControl()
        {
            InitializeComponent();

            m_dispatcher = new MouseEventsDispatcher(m_Chart, this, MouseEventsDispatcher.Events.All);

            InitChartAppearance();

            // Creates the helper first, because the axis field setters it calls write into the
            // helper and into Cluster.
            InitDefaultData();
            LoadInternalImages();

            m_SupportAccount = true;
            // The drag helper calls BeforeStartDrag, which fills the drag data with a point's item
            // or an axis field.
            m_DragSourceHelper = new DragSourceHelper(this);
            m_DragSourceHelper.BeforeStartDrag += new DragSourceHelperEventHandler(m_DragSourceHelper_BeforeStartDrag);

        }

        #region Design Properties
        /// <summary>
        /// Plain flag with no side effects; setting it does not redraw, so a caller that sets it
        /// back to false must call for a redraw itself, as Clone does.
        /// </summary>
        public bool SuspendProperties
        {
            get { return m_SuspendProperties; }
            set { m_SuspendProperties = value; }
        }


        /// <summary>
        /// Saved form of the X field: the current field's full symbol when one is set, otherwise
        /// the text read from the layout.
        /// </summary>
        [Saveable]
        public string LayoutAxisXField
        {
            get
            {
                if (AxisXField != null)
                    return AxisXField.FullSymbol;
                return m_LayoutAxisXField;
            }
            set
            {
                // Writes are kept only during layout loading; at other times the value comes from
                // AxisXField and writes are ignored.
                if (!m_AfterLayout)
                    m_LayoutAxisXField = value;
            }
        }

        /// <summary>
        /// Setting a new X field gives it the default formatter and a width of 80 on the passed
        /// object, resets the X range, clears the vertical base lines (they hold X values) and
        /// rebuilds the helper cluster with the horizontal ones kept. The value is dereferenced, so
        /// it must not be null.
        /// </summary>
        [Saveable]
        public FieldInfo AxisXField
        {
            get { return m_FieldGraphHelper.AxisXField; }
            set
            {
                // Same field again does nothing, so repeated drops or chooser results do not reset
                // ranges and base lines.
                if (m_FieldGraphHelper.AxisXField == value)
                    return;

                m_FieldGraphHelper.AxisXField = value;
                m_FieldGraphHelper.AxisXField.Formatter = m_DefaultFormatter;
                m_FieldGraphHelper.AxisXField.Width = 80;
                // Resets the X range; during layout loading this is stopped by the range setter's
                // equality check, so a saved range text is not overwritten.
                AxisXRange = m_DefaultAxisXRange;
                // Base lines are only touched after loading, so a layout's saved base lines
                // survive while its fields are applied.
                if (m_AfterLayout)
                {
                    m_VerticalBaseLineCollection.Clear();
                    m_FieldGraphHelper.ClearCluster();
                    // Only horizontal base lines are re-added, as the vertical ones were just
                    // cleared with the old field.
                    UpdateInnerCluster(m_HorizontalBaseLineCollection);
                }
                // Puts the field in cluster column 0, which makes the cluster deliver the new
                // values.
                SetColumn(m_XAxisColumnIndex, m_FieldGraphHelper.AxisXField);
                // Short interval so the next timer tick redraws quickly once the new data arrives.
                SetTimerInterval(m_IntervalImmediateUpdate);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Saved form of the Y field, with the same rules as LayoutAxisXField.
        /// </summary>
        [Saveable]
        public string LayoutAxisYField
        {
            get
            {
                if (AxisYField != null)
                    return AxisYField.FullSymbol;
                return m_LayoutAxisYField;
            }
            set
            {
                if (!m_AfterLayout)
                    m_LayoutAxisYField = value;
            }
        }

        /// <summary>
        /// Mirror of AxisXField for the Y axis: clears horizontal base lines, keeps the vertical
        /// ones and writes cluster column 1. The value must not be null.
        /// </summary>
        [Saveable]
        public FieldInfo AxisYField
        {
            get { return m_FieldGraphHelper.AxisYField; }
            set
            {
                if (m_FieldGraphHelper.AxisYField == value)
                    return;

                m_FieldGraphHelper.AxisYField = value;
                m_FieldGraphHelper.AxisYField.Formatter = m_DefaultFormatter;
                m_FieldGraphHelper.AxisYField.Width = 80;
                AxisYRange = m_DefaultAxisYRange;
                if (m_AfterLayout)
                {
                    m_HorizontalBaseLineCollection.Clear();
                    m_FieldGraphHelper.ClearCluster();
                    UpdateInnerCluster(m_VerticalBaseLineCollection);
                }
                SetColumn(m_YAxisColumnIndex, m_FieldGraphHelper.AxisYField);
                SetTimerInterval(m_IntervalImmediateUpdate);
                OnPropertyChanged();
            }
        }

        [Saveable]
        public string LayoutAxisY2Field
        {
            get
            {
                if (AxisY2Field != null)
                    return AxisY2Field.FullSymbol;
                return m_LayoutAxisY2Field;
            }
            set
            {
                if (!m_AfterLayout)
                    m_LayoutAxisY2Field = value;
            }
        }

        /// <summary>
        /// Unlike the other two axis fields, null is allowed here: it removes column 2 from the
        /// cluster and so removes the second series. Both base line sets are kept and re-added to
        /// the helper cluster.
        /// </summary>
        [Saveable]
        public FieldInfo AxisY2Field
        {
            get { return m_FieldGraphHelper.AxisY2Field; }
            set
            {
                if (m_FieldGraphHelper.AxisY2Field == value)
                    return;

                m_FieldGraphHelper.AxisY2Field = value;

                // Formatter and width are set only on a real field, since null is how the second
                // series is removed.
                if (m_FieldGraphHelper.AxisY2Field != null)
                {
                    m_FieldGraphHelper.AxisY2Field.Formatter = m_DefaultFormatter;
                    m_FieldGraphHelper.AxisY2Field.Width = 80;
                }

                if (m_AfterLayout)
                {
                    m_FieldGraphHelper.ClearCluster();
                    UpdateInnerCluster(m_VerticalBaseLineCollection);
                    UpdateInnerCluster(m_HorizontalBaseLineCollection);
                }

                SetColumn(m_Y2AxisColumnIndex, m_FieldGraphHelper.AxisY2Field);
                SetTimerInterval(m_IntervalImmediateUpdate);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Turns on shading of the chart area above and below zero in PrePaint; only a repaint is
        /// needed, no data rebuild.
        /// </summary>
        [DisplayName("הדגש עליה ירידה")]
        [GlobalizedCategory("Properties")]
        [MziProperty(null, "כללי", "Solvelin.Ace.UI.FieldsGraph.Resources.upDown.png;AceControls")]
        [Saveable]
        [DefaultValue(false)]
        public bool PaintUpDown
        {
            get { return m_PaintUpDown; }
            set
            {
                if (m_PaintUpDown == value)
                    return;

                m_PaintUpDown = value;
                if (!m_SuspendProperties)
                    m_Chart.Refresh();
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// Draws the main series as a spline instead of points; needs a full rebuild, because
        /// series are created in GetDefaultSeries.
        /// </summary>
        [DisplayName("חבר בין נקודות הגרף")]
        [GlobalizedCategory("Properties")]
        [MziProperty(null, "כללי", "Solvelin.Ace.UI.FieldsGraph.Resources.connectPoints.png;AceControls")]
        [Saveable]
        [DefaultValue(false)]
        public bool ShowSpline
        {
            get { return m_ShowSpline; }
            set
            {
                if (m_ShowSpline == value)
                    return;

                m_ShowSpline = value;
                UpdateChart();
                OnPropertyChanged();
            }
        }
        
        /// <summary>
        /// Turning zoom off first resets any zoom and the custom ranges, then disables X selection
        /// and X zoom; the designer already made Y unzoomable.
        /// </summary>
        [Saveable]
        [DefaultValue(false)]
        [DisplayName("לאפשר זום")]
        [GlobalizedCategory("Properties")]
        public bool AllowZoom
        {
            get { return m_AllowZoom; }
            set
            {
                if (m_AllowZoom == value)
                    return;

                m_AllowZoom = value;
                if (!m_AllowZoom)
                {
                    ResetZoom();
                }

                m_Chart.ChartAreas["Default"].CursorX.IsUserSelectionEnabled = m_AllowZoom;
                m_Chart.ChartAreas["Default"].AxisX.ScaleView.Zoomable = m_AllowZoom;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Stored in the helper, which builds the values; a short timer interval is set so the
        /// chart redraws soon.
        /// </summary>
        [DefaultValue(false)]
        [MziProperty(null,"כללי","Solvelin.Ace.UI.FieldsGraph.Resources.logX.png;AceControls")]
        [GlobalizedCategory("Properties")]
        [DisplayName("הצג לוג X")]
        [Saveable]
        public bool AxisXLogarithmicDisplay
        {
            get { return m_FieldGraphHelper.AxisXLogarithmicDisplay; }
            set
            {
                if (m_FieldGraphHelper.AxisXLogarithmicDisplay == value)
                    return;

                m_FieldGraphHelper.AxisXLogarithmicDisplay = value;

                SetTimerInterval(m_IntervalImmediateUpdate);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// True for any label choice except None; UpdateChart and GetDefaultSeries use it to decide
        /// whether points get labels.
        /// </summary>
        public bool ShowSmartLabel
        {
            get
            {
                return !(SmartLabelInfo == LabelDataInfo.None);
            }
        }

        /// <summary>
        /// Chooses the label text of each point, as built in GetLabelText; changing it rebuilds the
        /// chart.
        /// </summary>
        [Saveable]
        [DisplayName("ערך תווית")]
        [DefaultValue(LabelDataInfo.None)]
        [MziProperty(typeof(AceToolStripEnumDropDownButton), null, "Solvelin.Ace.UI.FieldsGraph.Resources.NoneLabel.png;AceControls")]
        [GlobalizedCategory("Properties")]
        public LabelDataInfo SmartLabelInfo
        {
            get { return m_LabelDataInfo; }
            set
            {
                if (m_LabelDataInfo == value)
                    return;

                m_LabelDataInfo = value;

                UpdateChart();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Passed to the helper, which applies it when building values; default is NullIsZero.
        /// </summary>
        [MziProperty(typeof(AceToolStripEnumDropDownButton))]
        [Saveable]
        [DisplayName("הצגת נתונים חריגים")]
        [DefaultValue(FieldsGraphControl.PointDataFilter.NullIsZero)]
        [GlobalizedCategory("Properties")]
        public PointDataFilter FilterType
        {
            get { return m_FieldGraphHelper.DataFilter; }
            set
            {
                if (m_FieldGraphHelper.DataFilter == value)
                    return;
                m_FieldGraphHelper.DataFilter = value;

                SetTimerInterval(m_IntervalImmediateUpdate);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Setting null stores an empty collection, so other code can read Count without a null
        /// check. The setter does not redraw or rebuild the helper cluster.
        /// </summary>
        [Saveable]
        public BaseLineInfoCollection HorizontalBaseLineCollection
        {
            get { return m_HorizontalBaseLineCollection; }
            set
            {
                if (value == null)
                    m_HorizontalBaseLineCollection = new BaseLineInfoCollection();
                else
                    m_HorizontalBaseLineCollection = value;
                OnPropertyChanged();
            }
        }
        [Saveable]
        public BaseLineInfoCollection VerticalBaseLineCollection
        {
            get { return m_VerticalBaseLineCollection; }
            set
            {
                if (value == null)
                    m_VerticalBaseLineCollection = new BaseLineInfoCollection();
                else
                    m_VerticalBaseLineCollection = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Range as "min,max" text, or the placeholder text when either bound is empty. Accepted
        /// bounds are numbers with an optional % or a k/M suffix, as parsed by TryParseRangeValue
        /// and TryParseRangeDouble.
        /// </summary>
        [DisplayName("X תחום ציר")]
        [GlobalizedCategory("Properties")]
        [Saveable]
        [MziProperty(typeof(ToolStripRangeTextBox), "כללי", "Solvelin.Ace.UI.FieldsGraph.Resources.connectPoints.png;AceControls")]
        public string AxisXRange
        {
            get
            {
                if (string.IsNullOrEmpty(m_AxisXRangeMinStr) || string.IsNullOrEmpty(m_AxisXRangeMaxStr))
                    return m_DefaultAxisXRange;
                return string.Format("{0},{1}", m_AxisXRangeMinStr, m_AxisXRangeMaxStr);
            }
            set
            {
                // Compared with the getter, so assigning the placeholder when no range is set
                // returns here; this is what keeps a saved range during layout loading.
                if (AxisXRange == value)
                    return;

                // During loading the text is only stored; InternalLoadFromElement applies it once
                // the fields are set.
                if (!m_AfterLayout)
                {
                    m_LayoutAxisXRange = value;
                    return;
                }

                // Any failure clears both bounds to NaN: bad text, a bound that does not parse, or
                // min not below max. Example: "10,5" parses, but 10 >= 5, so the axis goes back to
                // data-driven bounds.
                if (!TryParseRangeValue(value, out m_AxisXRangeMinStr, out m_AxisXRangeMaxStr)
                    || !TryParseRangeDouble(m_AxisXRangeMinStr, out m_AxisXRangeMin)
                    || !TryParseRangeDouble(m_AxisXRangeMaxStr, out m_AxisXRangeMax)
                    || m_AxisXRangeMin >= m_AxisXRangeMax)
                {
                    m_AxisXRangeMinStr = string.Empty;
                    m_AxisXRangeMaxStr = string.Empty;
                    m_AxisXRangeMin = double.NaN;
                    m_AxisXRangeMax = double.NaN;
                }
                // Recomputes the axis limits from the new range, then rebuilds the series and the
                // legend text.
                PrepareChartAxisXDisplay();
                UpdateChart();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Same rules as AxisXRange, for the Y axis.
        /// </summary>
        [GlobalizedCategory("Properties")]
        [Saveable]
        [MziProperty(typeof(ToolStripRangeTextBox), "כללי", "Solvelin.Ace.UI.FieldsGraph.Resources.connectPoints.png;AceControls")]
        [DisplayName("Y תחום ציר")]
        public string AxisYRange
        {
            get
            {
                if (string.IsNullOrEmpty(m_AxisYRangeMinStr) || string.IsNullOrEmpty(m_AxisYRangeMaxStr))
                    return m_DefaultAxisYRange;
                return string.Format("{0},{1}", m_AxisYRangeMinStr, m_AxisYRangeMaxStr);
            }
            set
            {
                if (AxisYRange == value)
                    return;

                if (!m_AfterLayout)
                {
                    m_LayoutAxisYRange = value;
                    return;
                }


                if (!TryParseRangeValue(value, out m_AxisYRangeMinStr, out m_AxisYRangeMaxStr)
                    || !TryParseRangeDouble(m_AxisYRangeMinStr, out m_AxisYRangeMin)
                    || !TryParseRangeDouble(m_AxisYRangeMaxStr, out m_AxisYRangeMax)
                    || m_AxisYRangeMin >= m_AxisYRangeMax)
                {
                    m_AxisYRangeMinStr = string.Empty;
                    m_AxisYRangeMaxStr = string.Empty;
                    m_AxisYRangeMin = double.NaN;
                    m_AxisYRangeMax = double.NaN;
                }
                PrepareChartAxisYDisplay();
                UpdateChart();
                OnPropertyChanged();

            }
        }


        /// <summary>
        /// Reads and writes the first chart title, which the designer creates hidden; with no
        /// title, the getter returns empty and the setter does nothing.
        /// </summary>
        [GlobalizedCategory("Properties")]
        [Saveable]
        [DisplayName("כותרת גרף")]
        public string TitleText
        {
            get
            {
                string ret = string.Empty;
                if (m_Chart.Titles.Count > 0)
                    ret = m_Chart.Titles[0].Text;

                return ret;
            }
            set
            {
                // The title is only shown when it has text, so clearing the text also hides its
                // space.
                if (m_Chart.Titles.Count == 0  || m_Chart.Titles[0].Text == value)
                    return;
                m_Chart.Titles[0].Text = value;
                m_Chart.Titles[0].Visible = !string.IsNullOrEmpty(m_Chart.Titles[0].Text);
                
                OnPropertyChanged();
            }
        }

        [GlobalizedCategory("Properties")]
        [Saveable]
        [DefaultValue(10)]
        [DisplayName("שניות לשינוי אוכלוסיה")]
        public int UpdateFilteredClusterSeconds
        {
            get
            {
                return m_UpdateFilteredClusterSeconds;
            }
            set
            {
                m_UpdateFilteredClusterSeconds = value;
            }
        }

        /// <summary>
        /// Setting the color also recolors series 0 if it exists; UpdateChartSkin sets it from the
        /// skin.
        /// </summary>
        private DColor GraphColor
        {
            get { return m_GraphColor; }
            set
            {
                if (m_GraphColor == value)
                    return;
                m_GraphColor = value;
                if (m_Chart.Series.Count > 0)
                    m_Chart.Series[0].Color = m_GraphColor;

                if (!m_SuspendProperties)
                    m_Chart.Refresh();                
            }
        }

        /// <summary>
        /// Same as GraphColor for the second series at index 1.
        /// </summary>
        private DColor GraphColor2
        {
            get { return m_GraphColor2; }
            set
            {
                if (m_GraphColor2 == value)
                    return;
                m_GraphColor2 = value;
                if (m_Chart.Series.Count > 1)
                    m_Chart.Series[1].Color = m_GraphColor2;
                if (!m_SuspendProperties)
                    m_Chart.Refresh();
            }
        }

        /// <summary>
        /// When false, UpdateAxesFormat replaces the field formats with a format based on the axis
        /// span or on the typed range, except for percent formats.
        /// </summary>
        [DefaultValue(false)]
        [Saveable]
        public bool UseFieldsFormatForAxis
        {
            get
            {
                return m_UseFieldsFormatForAxis;
            }
            set
            {
                if (value == m_UseFieldsFormatForAxis)
                    return;
                m_UseFieldsFormatForAxis = value;
                UpdateChart();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Shows or hides the legend that holds the counts built by GetLegendText.
        /// </summary>
        [MziProperty(null, "כללי", "showLabel.png", "FalseImage=NoShowLabel.png")]
        [DisplayName("הצג מקרא")]
        [Saveable]
        [DefaultValue(true)]
        public bool DisplayStaticticLegend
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
                this.OnCaptionChanged();
                OnPropertyChanged();
            }
        }

        #endregion Design Properties

        /// <summary>
        /// Removes all base lines and turns off the helper cluster, so no more base-line updates
        /// arrive until a new base line is added.
        /// </summary>
        [AceCommand("אפס ערכי בסיס", "Solvelin.Ace.UI.FieldsGraph.Resources.RemoveBaseLine.png;AceControls", "כללי")]
        public void EmptyBaseValues()
        {
            m_VerticalBaseLineCollection.Clear();
            m_HorizontalBaseLineCollection.Clear();
            m_FieldGraphHelper.ClearCluster();
            if (m_FieldGraphHelper.Cluster != null)
                m_FieldGraphHelper.Cluster.Enabled = false;
            UpdateChart();
        }

        /// <summary>
        /// Splits "min,max" into two bound texts without surrounding spaces; each side must match
        /// RangeDoubleRegex. Example: " -2.5% , 10 " gives "-2.5%" and "10". A string that does not
        /// match leaves both outputs empty.
        /// </summary>
        public static bool TryParseRangeValue(string s, out string smin, out string smax)
        {
            smin = string.Empty;
            smax = string.Empty;
            string regexp = String.Format(@"^{0},{0}$", RangeDoubleRegex);
            // The pattern is anchored on both ends, so extra text anywhere makes the whole range
            // fail.
            Match match = Regex.Match(s, regexp);
            if (!match.Success)
                return false;
            smin = match.Groups[1].ToString();
            smax = match.Groups[2].ToString();
            return true;
        }

        /// <summary>
        /// One bound: a signed decimal with an optional percent sign, or a signed integer with an
        /// optional k/K or m/M suffix. The spaces are outside the group, so the captured text is
        /// trimmed.
        /// </summary>
        private static string RangeDoubleRegex = @"\s*([+-]?\d+\.?\d*\%?|[+-]?\d+[mkMK]?)\s*";

        /// <summary>
        /// Turns one bound text into a number: a trailing "%" or ".%" is removed, a k suffix
        /// multiplies by 1000 and an M suffix by 1,000,000. Example: "5k" gives 5000, "2.5%" gives
        /// 2.5, "3.%" gives 3. On failure d stays NaN.
        /// </summary>
        public static bool TryParseRangeDouble(string s,out double d)
        {
            d = double.NaN;
            // This match is not anchored, so it only checks that some part of the text looks like
            // a number; double.TryParse below decides the rest.
            if (!Regex.Match(s, RangeDoubleRegex).Success)
                return false;
            double exp = 1;
            Match match = Regex.Match(s, @"(\.?\%)$");
            if (match.Success)
                s = s.Remove(s.Length - match.Groups[1].Value.Length);
            if (Regex.Match(s, @"[kK]$").Success)
            {
                exp = 1000;
                s = s.Substring(0, s.Length - 1);
            }
            else if (Regex.Match(s, @"[mM]$").Success)
            {
                exp = 1000 * 1000;
                s = s.Substring(0, s.Length - 1);
            }
            // double.TryParse uses the current culture, so the decimal separator follows the
            // user's settings.
            if (!double.TryParse(s, out d))
                return false;

            d = d * exp;
            return true;
        }

        /// <summary>
        /// Init values to the main graph object
        /// </summary>
        private void InitChartAppearance()
        {
            // Starts with the fixed "F" label format; UpdateAxesFormat later replaces it with a
            // field-based format.
            m_Chart.ChartAreas["Default"].AxisX.LabelStyle.Format = "F";
            m_Chart.ChartAreas["Default"].AxisY.LabelStyle.Format = "F";
            // The chart area fills the whole chart, so the legend and axis titles sit inside it.
            m_Chart.ChartAreas["Default"].Position = new ElementPosition(0, 0, 100, 100);
            m_Chart.ChartAreas["Default"].CursorX.IsUserSelectionEnabled = m_AllowZoom;
            m_Chart.ChartAreas["Default"].AxisX.ScaleView.Zoomable = m_AllowZoom;


            m_Chart.Legends["Default"].LegendStyle = LegendStyle.Row;
            m_Chart.Legends["Default"].IsEquallySpacedItems = true;
            m_Chart.Legends["Default"].Alignment = StringAlignment.Far;
            m_Chart.Legends["Default"].IsDockedInsideChartArea = true;
            m_Chart.Legends["Default"].DockedToChartArea = "Default";
            m_Chart.Legends["Default"].Docking = Docking.Top;
            m_Chart.Legends["Default"].Enabled = true;
        }

        /// <summary>
        /// Init default cluster, Axis X and Axis Y
        /// </summary>
        private void InitDefaultData()
        {
            // The helper is created before anything else here, since the Cluster and axis field
            // setters below depend on it.
            m_FieldGraphHelper = new FieldGraphHelper(CoreClient, this);
            // Default cluster built from a fixed query, whose columns match the two default axis
            // fields below.
            Cluster = CoreClient.CreateCluster("select market_value,PercentChange from ta25", this);

            // Same header options as DropCluster sets, so a dropped cluster behaves like the
            // default one.
            Cluster.HeadersOption.Add("none");
            Cluster.HeadersOption.Add("nototal");

             // The setters put these fields into columns 0 and 1 and start the update timer.
             AxisXField = CoreClient.GetFieldInfo("market_value");
             AxisYField = CoreClient.GetFieldInfo("PercentChange");
        }

        /// <summary>
        /// Puts a field into cluster column 0, 1 or 2 and rebuilds the column list. Example:
        /// columns [A,B] with SetColumn(2,C) become [A,B,C]; SetColumn(0,D) makes them [D,B].
        /// Out-of-range indexes are ignored.
        /// </summary>
        private void SetColumn(int index, FieldInfo column)
        {
            if (index < m_XAxisColumnIndex || index > m_Y2AxisColumnIndex)
                return;
            // Null only removes the second Y column when it exists, and takes a new cluster id so
            // the change is sent; for columns 0 and 1, null does nothing.
            if (column == null)
            {
                if (index == m_Y2AxisColumnIndex && Cluster.Columns.Count > index)
                {
                    Cluster.Columns.RemoveAt(index);
                    Cluster.GetNewClusterId(true);
                    Logger.WriteInfo("fixme debug: del series at index {1} columns = {0}", Cluster.Columns.Count,index);
                }
                return; 
            }
            if (column == null || column.Symbol == "")
                return;
            // Pads the cluster to two columns with the default fields, so the X and Y positions
            // exist before one of them is replaced.
            if (Cluster.Columns.Count < 1)
                Cluster.Columns.Add(CoreClient.GetFieldInfo("market_value"));
            if (Cluster.Columns.Count < 2)
                Cluster.Columns.Add(CoreClient.GetFieldInfo("PercentChange"));
            // Appends the field when the index is past the end, which is how column 2 is first
            // created.
            if (index >= Cluster.Columns.Count && column != null && column.Symbol != "")
                Cluster.Columns.Add(CoreClient.GetFieldInfo(column.Symbol));
            // Builds a new list with the replacement at the index, then clears and re-adds all
            // columns, so the cluster sees one full column change instead of one edit.
            FieldInfoList columns = new FieldInfoList();
            for (int i = 0; i < Cluster.Columns.Count; i++)
            {
                FieldInfo fi = Cluster.Columns[i];
                if (i == index)
                    fi = column;
                columns.Add(fi);
            }

            Cluster.Columns.Clear();
            Cluster.AddFields(columns);
        }

        /// <summary>
        /// Handle with the column and field drop
        /// </summary>
        protected override void OnInsertFields(int index, FieldInfoList fieldInfoList)
        {
            // Only a drop at a real column index with exactly one field is handled.
            if (index == -1)
                return;

            if (fieldInfoList.Count != 1)
                return;

            FieldInfo fieldInfo = fieldInfoList[0];

            SetColumn(index, fieldInfo);
        }

        /// <summary>
        /// After reconnecting, the helper cluster's query is dropped and the cluster is rebuilt
        /// from the stored base lines, so base-line values start arriving again.
        /// </summary>
        protected override bool OnConnectToCore()
        {
            bool ret = base.OnConnectToCore();
            if (ret && m_FieldGraphHelper.Cluster != null)
            {
                m_FieldGraphHelper.Cluster.Query = null;
                m_FieldGraphHelper.ClearCluster();
                UpdateInnerCluster();
            }
            return ret;
        }

        /// <summary>
        /// Single place where the GUI timer interval is changed.
        /// </summary>
        private void SetTimerInterval(int interval)
        {
            TimerInterval = interval;
        }

        /// <summary>
        /// check if we need to update the view, by data change 
        /// </summary>
        protected override void HandleGuiTimer(object sender, EventArgs e)
        {
            // The flag is read and cleared inside the lock, so an update that sets it during the
            // redraw is kept for the next tick rather than lost.
            base.HandleGuiTimer(sender, e);

            bool updated = false;
            using (TimedLock.Lock(this))
            {
                updated = m_DataUpdated;
                m_DataUpdated = false;
            }
            if (updated)
            {
                UpdateChart();
            }
            // After a quick redraw, the timer goes back to the regular interval until another
            // change asks for the short one.
            if (updated && TimerInterval != m_IntervalRegularUpdate)
                SetTimerInterval(m_IntervalRegularUpdate);
        }

        /// <summary>
        /// load and update all the needed values and cluster from the xml layout
        /// </summary>
        protected override bool InternalLoadFromElement()
        {
            // The element is read before base loading; m_AfterLayout is cleared first, so saveable
            // properties set by the base are stored as layout text instead of being applied.
            XmlElement xe = XmlElement;
            m_AfterLayout = false;
            if (!base.InternalLoadFromElement())
                return false;

            
            // Older layouts hold the fields in the AxisXField, AxisYField and AxisY2Field
            // attributes; they are turned into full symbols through GetFieldFromOldSymbol.
            if (xe != null)
            {
                XmlAttribute xatt = xe.SelectSingleNode("@AxisXField") as XmlAttribute;

                if (xatt != null)
                {
                    FieldInfo fi = GetFieldFromOldSymbol(xatt.Value);
                    if (fi != null)
                        m_LayoutAxisXField = fi.FullSymbol;
                }
                XmlAttribute yatt = xe.SelectSingleNode("@AxisYField") as XmlAttribute;
                if (yatt != null)
                {
                    FieldInfo fi = GetFieldFromOldSymbol(yatt.Value);
                    if (fi != null)
                        m_LayoutAxisYField = fi.FullSymbol;

                }
                XmlAttribute yatt2 = xe.SelectSingleNode("@AxisY2Field") as XmlAttribute;
                // Cleared first, so a layout without a second Y field does not keep one from
                // before.
                m_LayoutAxisY2Field = "";
                if (yatt2 != null)
                {
                    FieldInfo fi = GetFieldFromOldSymbol(yatt2.Value);

                    if (fi != null && fi.Symbol != "")
                        m_LayoutAxisY2Field = fi.FullSymbol;
                }
            }
          
            // Fields are applied while m_AfterLayout is still false, so their setters neither
            // clear the base lines read from the layout nor replace the stored range texts.
            if (!string.IsNullOrEmpty(m_LayoutAxisXField))
             AxisXField = CoreClient.GetFieldInfo(m_LayoutAxisXField);

            if (!string.IsNullOrEmpty(m_LayoutAxisYField))
                AxisYField = CoreClient.GetFieldInfo(m_LayoutAxisYField);

            if (!string.IsNullOrEmpty(m_LayoutAxisY2Field))
                AxisY2Field = CoreClient.GetFieldInfo(m_LayoutAxisY2Field);

            // Ranges are applied after the fields because each field setter resets its axis range
            // to the default text, and once the flag is back on, so that the setters apply them.
            // Only a range the layout gave is applied; an axis without one keeps its display.
            m_AfterLayout = true;
            if (!string.IsNullOrEmpty(m_LayoutAxisXRange))
                AxisXRange = m_LayoutAxisXRange;
            if (!string.IsNullOrEmpty(m_LayoutAxisYRange))
                AxisYRange = m_LayoutAxisYRange;
            // Rebuilds the helper cluster from the loaded base lines.
            UpdateInnerCluster();
            return true;


        }

        /// <summary>
        /// Show chart or label according to cluster existence 
        /// </summary>
        private void SetChartOrLabelVisibility()
        {
            // With no cluster, the label that asks for a drop fills the control and the chart is
            // hidden; otherwise the chart fills it.
            if (Cluster == null)
            {
                m_NoChartLabel.Visible = true;
                m_NoChartLabel.Dock = DockStyle.Fill;
                m_Chart.Visible = false;
                m_Chart.Dock = DockStyle.None;
            }
            else
            {
                m_NoChartLabel.Visible = false;
                m_NoChartLabel.Dock = DockStyle.None;
                m_Chart.Visible = true;
                m_Chart.Dock = DockStyle.Fill;
            }
        }

        /// <summary>
        /// Reset the chart axes range 
        /// </summary>
        protected override void OnClusterChanged()
        {
            // The first change after loading only arms m_ResetAxasRange; each later change resets
            // both ranges and the zoom, since a new set of items needs new limits.
            base.OnClusterChanged();
            SetChartOrLabelVisibility();
            if (m_ResetAxasRange && m_LoadFinished)
            {
                AxisXRange = m_DefaultAxisXRange;
                AxisYRange = m_DefaultAxisYRange;
                ResetZoom();
            }
            m_ResetAxasRange = m_LoadFinished;

            // Requests a quick redraw of the new items.
            SetTimerInterval(m_IntervalImmediateUpdate);
            m_DataUpdated = true;
        }

        /// <summary>
        /// Can be called from another thread: when the app bar needs an invoke, the call re-posts
        /// itself to the UI thread and returns. Empty updates are ignored.
        /// </summary>
        public override void OnClusterUpdate(ClusterUpdates updates)
        {
            base.OnClusterUpdate(updates);

            Action updateAction;
            if (IsDisposed)
                return;
            if (updates.RowsCount < 0 || updates.Cells == null || updates.Cells.Count == 0)
                return;

            XMziBar bar;
            try
            {
                // If the app bar cannot be reached, the update is dropped without error.
                bar = MziGui.Application.AceBar;
                if (bar.InvokeRequired)
                {
                    updateAction = () => { OnClusterUpdate(updates); };
                    bar.BeginInvoke(updateAction);
                    return;
                }
            }
            catch
            {
                return;
            }

            // The helper stores the values; drawing waits for the next timer tick, which sees the
            // flag.
            m_FieldGraphHelper.SetUpdates(updates);
            m_DataUpdated = true;
        }

        /// <summary>
        /// Records whether the base initialized; OnClusterChanged uses this to tell loading from
        /// later changes.
        /// </summary>
        public override bool Initialize()
        {
            m_LoadFinished = base.Initialize();
            SetChartOrLabelVisibility();
            return m_LoadFinished;
        }

        /// <summary>
        /// Locked controls refuse every drop. Over the axis icons the icon rules apply; over an
        /// axis title only numeric fields are allowed; anything else goes to the base handling.
        /// </summary>
        protected override void HandleDragOver(object sender, DragEventArgs e)
        {
            if (Locked)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            // Cursor.Position is in screen coordinates; ControlContainsPoint and PointToClient
            // convert it.
            Point p = System.Windows.Forms.Cursor.Position;

            if (ControlContainsPoint(m_AxisXIcon, p) || ControlContainsPoint(m_AxisYIcon, p))
            {
                OnImageDrageOver(e);
                return;
            }
            
            Point chartPoint = m_Chart.PointToClient(p);
            HitTestResult hitTest = m_Chart.HitTest(chartPoint.X,chartPoint.Y);

            if(hitTest.ChartElementType == ChartElementType.AxisTitle)
            {
                FieldInfo fieldInfo = e.Data.GetData(typeof(FieldInfo)) as FieldInfo;
                if (fieldInfo != null && (!FieldGraphHelper.IsNumericFieldType(fieldInfo))) 
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }
            }
            
            base.HandleDragOver(sender, e);
        }

        /// <summary>
        /// Drops on the icons create base lines; a drag from this same control is ignored; then a
        /// dropped field is applied to an axis; the base handles the rest, such as clusters.
        /// </summary>
        protected override void HandleDragDrop(object sender, DragEventArgs e)
        {
            Point p = System.Windows.Forms.Cursor.Position;
            if (ControlContainsPoint(m_AxisXIcon, p) || ControlContainsPoint(m_AxisYIcon, p))
            {
                OnImageDragDrop(e);
                return;
            }

            // Drag data from BeforeStartDrag carries the source control, which lets a drag inside
            // one graph be ignored.
            FieldsGraphControl temp = e.Data.GetData(typeof(FieldsGraphControl)) as FieldsGraphControl;
            if (temp == this)
                return;

             if (PerformFieldDrag(e))
                return;

            base.HandleDragDrop(sender, e);
        }

        /// <summary>
        /// Replaces the cluster with the dropped definition but keeps the current axis fields as
        /// its columns and the same header options, then takes a new id so the data is sent again.
        /// Parse errors are logged and the drop is dropped.
        /// </summary>
        protected override void DropCluster(string cluster)
        {
            try
            {
                Cluster.Parse(cluster);
                Cluster.Columns.Clear();

                Cluster.Columns.Add(AxisXField);
                Cluster.Columns.Add(AxisYField);
                if (AxisY2Field != null && AxisY2Field.Symbol != "")
                    Cluster.Columns.Add(AxisY2Field);
                Cluster.HeadersOption.Clear();
                Cluster.HeadersOption.Add("none");
                Cluster.HeadersOption.Add("nototal");

                Cluster.GetNewClusterId(true);
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, "Bad cluster dropped: " + cluster);
                return;
            }
        }

        /// <summary>
        /// The point is in screen coordinates; a hidden control never contains it, so the icons
        /// stop taking drops when the control is small or showing placeholder values.
        /// </summary>
        private bool ControlContainsPoint(Control c, Point p)
        {
            if (c == null || !c.Visible)
                return false;
            Point cp = c.PointToClient(p);
            return c.ClientRectangle.Contains(cp);
        }

        /// <summary>
        /// The effect is set on every drag-over, so moving from a valid icon to an invalid drop
        /// changes the cursor back.
        /// </summary>
        void OnImageDrageOver(DragEventArgs drgevent)
        {
            FieldInfo field = drgevent.Data.GetData(typeof(FieldInfo)) as FieldInfo;
            Item item = drgevent.Data.GetData(typeof(Item)) as Item;

            // The icons accept a drop only when it carries both a FieldInfo and an Item, as the
            // drop reads them.
            if (field != null && item != null)
            {
                drgevent.Effect = DragDropEffects.Copy;
                return;
            }
            drgevent.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// An X icon drop adds a vertical base line at the item's value and a Y icon drop a
        /// horizontal one, then rebuilds the helper cluster so the value keeps updating.
        /// </summary>
        void OnImageDragDrop(DragEventArgs drgevent)
        {
            FieldInfo field = drgevent.Data.GetData(typeof(FieldInfo)) as FieldInfo;
            Item item = drgevent.Data.GetData(typeof(Item)) as Item;
            if (field == null || item == null)
                return;
            Point p = System.Windows.Forms.Cursor.Position;
            bool x = ControlContainsPoint(m_AxisXIcon, p);
            bool y = ControlContainsPoint(m_AxisYIcon, p);

            if (!x && !y)
                return;
            ChartArea chartArea = m_Chart.ChartAreas["Default"];

            string overScalmsg = "הערך שגררת מחוץ לתחום, זה יגרום לשינוי בסקאלה. האם להמשיך?";
            double d = double.NaN;
            if (x)
            {
                bool add = true;
                // A non-numeric field is replaced by the axis field, so the line uses the item's
                // value on that axis.
                if (!FieldGraphHelper.IsNumericFieldType(field))
                    field = AxisXField;
                object val = CoreClient.GetData(item, field, (Context)null);
                if (val != null)
                    d = BaseLineInfo.ToDouble(val.ToString());
                // When the value is known and lies outside the current axis, the user is asked
                // whether to add the line, as the axis will grow. An unknown value adds the line
                // without asking.
                if (!double.IsNaN(d))
                {
                    if (d < chartArea.AxisX.Minimum || d > chartArea.AxisX.Maximum)
                    {
                        AceMessageBoxResult result = AceMessageBox.Show(AceMessageBoxButtons.YesNo,
                                                                        AceMessageBoxResult.Yes, "גרף שדות", overScalmsg);
                        add = (result == AceMessageBoxResult.Yes);
                    }
                }
                if (add)
                {
                    BaseLineInfo bli = new BaseLineInfo(field, item, BaseLineDisplay.Vertical);
                    m_VerticalBaseLineCollection.Add(bli);
                }
            }
            if (y)
            {
                bool add = true;
                if (!FieldGraphHelper.IsNumericFieldType(field))
                    field = AxisYField;
 
                object val = CoreClient.GetData(item, field, (Context)null);
                if (val != null)
                    d = BaseLineInfo.ToDouble(val.ToString());
                if (!double.IsNaN(d))
                {
                    if (d < chartArea.AxisY.Minimum || d > chartArea.AxisY.Maximum)
                    {
                        AceMessageBoxResult result = AceMessageBox.Show(AceMessageBoxButtons.YesNo, AceMessageBoxResult.Yes
                                                                        , "גרף שדות", overScalmsg);
                        add = (result == AceMessageBoxResult.Yes);
                    }
                }
                if (add)
                {
                    BaseLineInfo bli = new BaseLineInfo(field, item, BaseLineDisplay.Horizontal);
                    m_HorizontalBaseLineCollection.Add(bli);
                }
            }
            // Adds the new base line's field and item to the helper cluster.
            UpdateInnerCluster();
        }
        
        /// <summary>
        /// Does nothing while inactive or without a helper cluster; otherwise rebuilds it from both
        /// base line sets and flags a redraw only when at least one base line is valid.
        /// </summary>
        private void UpdateInnerCluster()
        {
            if (!ActiveStatus || m_FieldGraphHelper.Cluster == null)
                return;
            m_FieldGraphHelper.ClearCluster();
            bool add = UpdateInnerCluster(m_VerticalBaseLineCollection);
            // The call comes before || so the horizontal set is added even when the vertical one
            // already returned true.
            add = UpdateInnerCluster(m_HorizontalBaseLineCollection) || add;
            m_DataUpdated = add;
        }

        /// <summary>
        /// True when any base line exists; the helper cluster is only enabled then, so an empty
        /// graph has no second cluster running.
        /// </summary>
        private bool m_AnyBaseValue
        {
            get { 
                return m_HorizontalBaseLineCollection.Count > 0 || m_VerticalBaseLineCollection.Count > 0; 
            }
        }

        /// <summary>
        /// Adds the field and item of each valid base line to the helper cluster. Each field is
        /// fetched again and given the default formatter and width 80, like the axis fields.
        /// </summary>
        private bool UpdateInnerCluster(BaseLineInfoCollection blic)
        {
            if (blic == null)
                return false;
            bool ret = false;
            for(int i =0;i<blic.Count; i++ )
            {
                BaseLineInfo bli = blic[i];
                if (!bli.IsValid())
                    continue;
                FieldInfo fieldInfo = CoreClient.GetFieldInfo(bli.Field.Symbol);
                fieldInfo.Formatter = m_DefaultFormatter;
                fieldInfo.Width = 80;
                m_FieldGraphHelper.Cluster.AddField(fieldInfo);
                m_FieldGraphHelper.Cluster.Add(bli.Item);
                ret = true;
            }
                
            // The enabled state is set even when nothing was added, so removing the last base line
            // switches the cluster off.
            m_FieldGraphHelper.Cluster.Enabled = ActiveStatus && m_AnyBaseValue;
            return ret;
        }

        /// <summary>
        /// Update callback of the helper cluster. It is re-posted to the UI thread like
        /// OnClusterUpdate, then refreshes both base line sets and flags a redraw when any value is
        /// a number.
        /// </summary>
        public void OnInnerHelperClusterUpdate(ClusterUpdates updates)
        {
            Action updateAction;
            bool ret;
            if (IsDisposed)
                return;
            if (updates.RowsCount < 0 || updates.Cells == null || updates.Cells.Count == 0)
                return;

            XMziBar bar;
            try
            {
                bar = MziGui.Application.AceBar;
                if (bar.InvokeRequired)
                {
                    updateAction = () => { OnInnerHelperClusterUpdate(updates); };
                    bar.BeginInvoke(updateAction);
                    return;
                }
            }
            catch
            {
                return;
            }
            ret = UpdateBaseLineValues(m_VerticalBaseLineCollection);
            // Order keeps both calls running, as in UpdateInnerCluster.
            ret = UpdateBaseLineValues(m_HorizontalBaseLineCollection) || ret;
            m_DataUpdated = ret;
        }

        /// <summary>
        /// Reads each base line's latest value from the helper cluster; returns true if at least
        /// one value parsed to a number.
        /// </summary>
        private bool UpdateBaseLineValues(BaseLineInfoCollection blc)
        {
            if (blc == null)
                return false;
            bool ret = false;
            for (int i = 0; i < blc.Count; i++)
            {
                BaseLineInfo bli = blc[i];
                if (!bli.IsValid())
                    continue;
                // Name, header and formatter are filled once, when any is missing, so later
                // updates only read the value.
                if (bli.Formatter == null || string.IsNullOrEmpty(bli.FieldHeader) || string.IsNullOrEmpty(bli.ItemName))
                {
                    ItemInfo ii = CoreClient.GetItemInfo(bli.Item.Symbol);
                    bli.ItemName = ii.Name;
                    FieldInfo fi = CoreClient.GetFieldInfo(bli.Field.Symbol);
                    bli.FieldHeader = fi.Header;
                    bli.Formatter = fi.Formatter;
                }
                // A value that does not parse becomes NaN, and PaintBaseLine then skips the line.
                string val = m_FieldGraphHelper.Cluster.GetLastUpdatedValue(bli.Item, bli.Field);
                bli.Value = BaseLineInfo.ToDouble(val);
                ret = ret || !double.IsNaN(bli.Value);                
            }
            return ret;
        }

        public override List<ICommand> GetCurrentCommands(object caller)
        {
            
            List<ICommand> cmds = base.GetCurrentCommands(caller);
            if (!Created)
                return cmds;
            return cmds;
        }

        /// <summary>
        /// Caches the item under the cursor before the menu opens, so DeletePoint acts on that
        /// item.
        /// </summary>
        public override void ShowMenu(string component, Point at)
        {
            m_ActiveItem = GetActiveItem();
            base.ShowMenu(component, at);
        }

        /// <summary>
        /// Handles this graph's own menu commands and returns; any other command goes to the base.
        /// </summary>
        public override void MenuClick(string component, string cmd, string parm)
        {
            switch (cmd)
            {
                case "DeletePoint":
                    // The cached item is cleared after use so a later menu picks up a fresh one.
                    DeletePoint(m_ActiveItem);
                    m_ActiveItem = null;
                    return;
                case "ResetZoom":
                    ResetZoom();
                    return;
                case "ExportToImage":
                    ExportToImage();
                    return;
                case "DeleteSeries":
                    DeleteSelectedSeries();
                    return;

                default:
                    break;
            }


            base.MenuClick(component, cmd, parm);
        }

        /// <summary>
        /// Saves the chart as a BMP file the user chooses and opens it with the shell. Paths inside
        /// the application's run folder are refused; a save or open failure shows a message.
        /// </summary>
        public void ExportToImage()
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.DefaultExt = "bmp";
            sfd.Filter = "Object File(*.bmp)|*.bmp";

            string defFileName = FieldGraphHelper.GetDefaultFileName("FieldsGraph", null, ".bmp");
            sfd.FileName = defFileName;
            if (sfd.ShowDialog() != DialogResult.OK)
                return;
            defFileName = sfd.FileName;
            if (AceFile.Instance.IsSysPath(defFileName))
            {
                string msg = "לא ניתן לשמור קבצים למחיצת " + AceFile.Instance.RunDir;
                AceMessageBox.Show(MziGui.Application.Caption, msg);
                return;
            }
            try
            {
                m_Chart.SaveImage(defFileName, ChartImageFormat.Bmp);
                Process.Start(defFileName);
            }
            catch
            {
                AceMessageBox.Show("גרף שדות", "לא ניתן לשמור קובץ " + defFileName);
            }
            

        }
        
        /// <summary>
        /// Prefers the item cached from a point hit; otherwise asks the base.
        /// </summary>
        public override Item GetActiveItem()
        {
            if (m_ActiveItem == null)
                m_ActiveItem = base.GetActiveItem();
            return m_ActiveItem;
        }

        /// <summary>
        /// Clears and then sets the selected series and item from the point under the mouse. In
        /// placeholder mode nothing is selected.
        /// </summary>
        private void UpdateHitTestSelValues()
        {
            m_SelectedSeries = null;
            m_ActiveItem = null;

            if (m_FictiveValues || m_Chart == null)
                return;
            Point p = m_Chart.PointToClient(Control.MousePosition);

            // Control.MousePosition is in screen coordinates, so it is converted before the hit
            // test.
            HitTestResult htr = m_Chart.HitTest(p.X, p.Y);

            if (htr.ChartElementType != ChartElementType.DataPoint)
                return;

            if (htr.ChartElementType == ChartElementType.DataPoint && htr.Series != null)
                m_SelectedSeries = htr.Series;

            // The point carries its item, because the second series skips items without a Y2
            // value and its indexes do not follow the helper's item list.
            FieldsGraphItem fgi = ((DataPoint)htr.Object).Tag as FieldsGraphItem;

            if (fgi == null || fgi.Item == null)
                return;

            m_ActiveItem = fgi.Item;
        }

        /// <summary>
        /// Only the second Y series can be removed, by clearing AxisY2Field, which also removes
        /// cluster column 2.
        /// </summary>
        private void DeleteSelectedSeries()
        {
            if (m_SelectedSeries == null)
                return;

            if (m_Chart.Series.Count > 1 && EqualSerieses(m_SelectedSeries, m_Chart.Series[1]))
            {
                AxisY2Field = null;
                m_SelectedSeries = null;
            }
        }

        /// <summary>
        /// Series are rebuilt on each UpdateChart, so a stored series is a stale object; the Tag (0
        /// main, 1 second Y) is compared instead of references.
        /// </summary>
        private bool EqualSerieses(Series series1, Series series2)
        {
            if (series1 == null || series1.Tag == null || series2 == null || series2.Tag == null)
                return false;
            return series1.Tag.ToString() == series2.Tag.ToString();
        }

        /// <summary>
        /// Answers property queries by name, ignoring case: "isdeleteseries" is true only when the
        /// selected series is the second Y series; "selseriestext" is its name or empty. Other
        /// names return null.
        /// </summary>
        public object GetProperty(string prop)
        {
            if (string.IsNullOrEmpty(prop))
                return null;
            switch (prop.ToLower())
            {
                case "isdeleteseries":
                    return m_SelectedSeries != null && m_Chart.Series.Count > 1 ? EqualSerieses(m_SelectedSeries, m_Chart.Series[1]) : false;
                case "selseriestext":
                    return m_SelectedSeries != null ? m_SelectedSeries.Name : string.Empty;
                default:
                    break;
            }            
            return null;
        }

        #region skin

        /// <summary>
        /// Applies the skin to the control and label, then to the chart, rebuilds the series with
        /// the new colors and reloads the icon images.
        /// </summary>
        override protected void OnSkinChanged()
        {
            base.OnSkinChanged();

            DrawStyle ds = GetDrawStyle();
            BackColor = ds.BackColor;
            ForeColor = ds.ForeColor;
            Font = ds.Font;
            m_NoChartLabel.BackColor = ds.BackColor;
            m_NoChartLabel.ForeColor = ds.ForeColor;
            m_NoChartLabel.Font = ds.Font;

            UpdateChartSkin(ds);
            UpdateChart();
            LoadInternalImages();
        }

        /// <summary>
        /// Loads the two icon bitmaps; for large enough bitmaps the icon takes the bitmap's size,
        /// otherwise it keeps the designer's 32x32.
        /// </summary>
        private void LoadInternalImages()
        {
            Bitmap bmp = new Bitmap(ImageLoader.Load("Solvelin.Ace.UI.FieldsGraph.Resources.HorizonalBaseLine.png;AceControls"));
            if(bmp.Width>=16 && bmp.Height>16)
                m_AxisXIcon.Size = new Size(bmp.Width, bmp.Height);
            m_AxisXIcon.Image = bmp;
            bmp = new Bitmap(ImageLoader.Load("Solvelin.Ace.UI.FieldsGraph.Resources.VerticalBaseLine.png;AceControls"));
            if(bmp.Width>=16 && bmp.Height>=16)
                m_AxisYIcon.Size = new Size( bmp.Width, bmp.Height);
            m_AxisYIcon.Image = bmp;
        }

        /// <summary>
        /// Copies the skin's colors and fonts to the chart area axes, grid, titles, scroll bar and
        /// legend. Axis lines and major ticks are drawn 2 pixels wide.
        /// </summary>
        private void UpdateChartSkin(DrawStyle mainSkin)
        {
            m_Chart.BackColor = mainSkin.BackColor;
            m_Chart.ForeColor = mainSkin.ForeColor;
            DrawStyle ds = GetDrawStyle("GridLines");
            DrawStyle title = GetDrawStyle("Title");

            DrawStyle scrollt = GetDrawStyle("ScrollBar");

            DrawStyle gcolor = GetDrawStyle("GraphColor");
            for (int i = 0; i < m_Chart.ChartAreas.Count; i++)
            {
                ChartArea ca = m_Chart.ChartAreas[i];
                ca.BackColor = mainSkin.BackColor;
                ca.AxisX.LineColor = mainSkin.ForeColor;
                ca.AxisY.LineColor = mainSkin.ForeColor;
                ca.AxisX.MajorTickMark.LineColor = ca.AxisX.LineColor;
                ca.AxisY.MajorTickMark.LineColor = ca.AxisY.LineColor;
                int lineWidth = 2;
                ca.AxisX.LineWidth = lineWidth ;
                ca.AxisX.MajorTickMark.LineWidth = lineWidth;
                ca.AxisY.LineWidth = lineWidth;
                ca.AxisY.MajorTickMark.LineWidth = lineWidth;
                ca.AxisX.LabelStyle.Font = mainSkin.Font;
                ca.AxisX.LabelStyle.ForeColor = mainSkin.ForeColor;
                ca.AxisY.LabelStyle.Font = mainSkin.Font;
                ca.AxisY.LabelStyle.ForeColor = mainSkin.ForeColor;

                ca.AxisX.MajorGrid.LineColor = ds.ForeColor;
                ca.AxisX.MajorGrid.LineDashStyle = ChartDashStyle.Dot;
                ca.AxisY.MajorGrid.LineColor = ds.ForeColor;
                ca.AxisY.MajorGrid.LineDashStyle = ChartDashStyle.Dot;
                ca.AxisX.TitleForeColor = title.ForeColor;
                ca.AxisX.TitleFont = new System.Drawing.Font(title.Font, FontStyle.Underline);
                ca.AxisY.TitleForeColor = title.ForeColor;
                ca.AxisY.TitleFont = new System.Drawing.Font(title.Font, FontStyle.Underline);

                if (m_Chart.Titles.Count > 0)
                {
                    Title t = m_Chart.Titles[0];
                    t.Font = title.Font;
                    t.ForeColor = title.ForeColor;
                }

                ca.AxisX.ScrollBar.BackColor = scrollt.BackColor;
                ca.AxisX.ScrollBar.LineColor = scrollt.ForeColor;

                // The series color comes from the "GraphColor" style; if it equals the background
                // it falls back to blue so points remain visible.
                this.GraphColor = gcolor.BackColor;
                if (GraphColor == mainSkin.BackColor)
                    GraphColor = DColor.Blue;
            }
            DrawStyle ds2 = GetDrawStyle("Legend");
            foreach (Legend ln in m_Chart.Legends)
            {
                ln.BackColor = ds2.BackColor;
                ln.ForeColor = ds2.ForeColor;
                ln.Font = ds2.Font;
            }
            
            
        }
        #endregion skin

        /// <summary>
        /// Disposes the helper, which owns the base-line cluster, before the designer components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_FieldGraphHelper.Dispose();
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Passes the active state to the helper cluster, so a deactivated graph stops base-line
        /// updates.
        /// </summary>
        protected override void OnControlDeactivated()
        {
            base.OnControlDeactivated();
            if(m_FieldGraphHelper.Cluster != null)
                m_FieldGraphHelper.Cluster.Enabled = ActiveStatus;
        }

        /// <summary>
        /// On activation the helper cluster runs only if there are base lines to feed.
        /// </summary>
        protected override void OnControlActivate(bool firstTime)
        {
            base.OnControlActivate(firstTime);
            if (m_FieldGraphHelper.Cluster != null)
                m_FieldGraphHelper.Cluster.Enabled = ActiveStatus && m_AnyBaseValue;
        }

        // On resize change the axre icon visibility accoording to display area.
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Icons are only shown when the control is at least 300 by 200; UpdateChart later
            // hides them again in placeholder mode. The tick count depends on width, so the X axis
            // is recomputed.
            m_AxisXIcon.Visible = m_AxisYIcon.Visible = (Width >= 300 && Height >= 200);
            PrepareChartAxisXDisplay();
        }

        #region  helper functions
        /// <summary>
        /// Resets X and Y zoom and clears both custom ranges; the range setters then recompute the
        /// limits and rebuild the chart.
        /// </summary>
        public void ResetZoom()
        {            
            m_Chart.ChartAreas["Default"].AxisX.ScaleView.ZoomReset(0);
            m_Chart.ChartAreas["Default"].AxisY.ScaleView.ZoomReset(0);
            AxisXRange = m_DefaultAxisXRange;
            AxisYRange = m_DefaultAxisYRange;
        }

        private bool NeedRestZoom()
        {
            return m_Chart.ChartAreas["Default"].AxisX.Minimum != m_FieldGraphHelper.MinX
                   || m_Chart.ChartAreas["Default"].AxisX.Maximum != m_FieldGraphHelper.MaxX
                   || m_Chart.ChartAreas["Default"].AxisY.Minimum != m_FieldGraphHelper.MinY
                   || m_Chart.ChartAreas["Default"].AxisY.Maximum != m_FieldGraphHelper.MaxY;
        }

        /// <summary>
        /// Removes the item from the cluster, takes a new cluster id so the change is sent, and
        /// runs the cluster-change steps, which reset ranges after loading.
        /// </summary>
        public void DeletePoint(Item item)
        {
            if (item == null)
                return;
            
            Cluster.Remove(item);
            Cluster.GetNewClusterId(true);
            OnClusterChanged();
        }
        public void OpenAlert(Item item)
        {
        }

        /// <summary>
        /// Applies a dropped field by where it lands: on the X or Y axis line, labels or title it
        /// replaces that axis field and resets that axis's zoom; anywhere else it becomes the
        /// second Y field. Returns true when the drop was used.
        /// </summary>
        private bool PerformFieldDrag(DragEventArgs drgevent)
        {
            FieldInfo fieldInfo = drgevent.Data.GetData(typeof(FieldInfo)) as FieldInfo;
            ItemInfo item = drgevent.Data.GetData(typeof(ItemInfo)) as ItemInfo;

            bool isNumeric = FieldGraphHelper.IsNumericFieldType(fieldInfo);

            bool ret = false;

            if (fieldInfo != null)
            {
                string strMsg = string.Empty;
                // The drag event's X and Y are in screen coordinates.
                Point p = m_Chart.PointToClient(new Point(drgevent.X, drgevent.Y));
                HitTestResult htr = m_Chart.HitTest(p.X, p.Y);
                // Drops on the axis line or labels, but not on the title, may also add a base line
                // when they carry an item.
                bool bLabelType = htr.ChartElementType == ChartElementType.Axis || htr.ChartElementType == ChartElementType.AxisLabels;
                if (bLabelType || htr.ChartElementType == ChartElementType.AxisTitle)
                {
                    if(htr.Axis == m_Chart.ChartAreas["Default"].AxisX)
                    {
                        // The field is set first because its setter clears the vertical base
                        // lines; the new base line added below survives.
                        AxisXField = fieldInfo;
                        m_Chart.ChartAreas["Default"].AxisX.ScaleView.ZoomReset(0);
                        if (bLabelType && item != null)
                        {
                            if (!isNumeric)
                                fieldInfo = AxisXField;
                            BaseLineInfo bli = new BaseLineInfo(fieldInfo, item, BaseLineDisplay.Vertical);
                            m_VerticalBaseLineCollection.Add(bli);
                        }
                        ret = true;
                    }
                    if (htr.Axis == m_Chart.ChartAreas["Default"].AxisY)
                    {
                        AxisYField = fieldInfo;
                        m_Chart.ChartAreas["Default"].AxisY.ScaleView.ZoomReset(0);
                        if (bLabelType && item != null)
                        {
                            if (!isNumeric)
                                fieldInfo = AxisYField;
                            BaseLineInfo bli = new BaseLineInfo(fieldInfo, item, BaseLineDisplay.Horizontal);
                            m_HorizontalBaseLineCollection.Add(bli);
                        }
                        ret = true;
                    }
                }
                else
                {
                    // Any other spot on the chart makes the field the second Y series; only the Y
                    // zoom is reset.
                    AxisY2Field = fieldInfo;
                    m_Chart.ChartAreas["Default"].AxisY.ScaleView.ZoomReset(0);
                    ret = true;
                }
            }

            fieldInfo = null;
            
            return ret;
        }

        private void UpdateSmartLabels(bool show)
        {
            foreach (Series series in m_Chart.Series)
            {
                series.IsValueShownAsLabel = show;
            }
        }

        /// <summary>
        /// Builds an empty series: the second Y series is always a spline with no markers in the
        /// second color; the main series is points or a spline, has circle markers only as points,
        /// and gets labels when label info is set.
        /// </summary>
        private Series GetDefaultSeries(string name, bool axisy2=false)
        {
            Series ls = new Series(name);
            if (axisy2)
            {
                ls.ChartType = SeriesChartType.Spline;
                ls.MarkerStyle = MarkerStyle.None;
                ls.Color = m_GraphColor2;
            }
            else
            {
                if (m_ShowSpline)
                {
                    ls.ChartType = SeriesChartType.Spline;
                }
                else
                {
                    ls.ChartType = SeriesChartType.Point;
                }
                ls.MarkerStyle = MarkerStyle.Circle;
                if (ls.ChartType == SeriesChartType.Spline)
                    ls.MarkerStyle = MarkerStyle.None;
                ls.Color = m_GraphColor;
                ls.SmartLabelStyle.CalloutStyle = LabelCalloutStyle.Box;
                ls.IsValueShownAsLabel = ShowSmartLabel;
            }
            ls.MarkerSize = 6;
            ls.BorderWidth = 2;
            return ls;
        }
        
        /// <summary>
        /// Sets the X axis limits and interval. With rounding the helper picks round limits for the
        /// tick count; without it the bounds are used as given.
        /// </summary>
        private void PrepareChartAxisXDisplay(double minX, double maxX, bool roundValues)
        {
            ChartArea chartArea = m_Chart.ChartAreas["Default"];
            int ticks = GetRecommendAxisXTickes();
            FieldGraphHelper.GraphLimit gl = new FieldGraphHelper.GraphLimit(minX, maxX);
            if (roundValues)
            {
                gl = FieldGraphHelper.GetGraphLimits(minX, maxX, ticks);

            }
            // Interval is the span split into the tick count; example: limits 0 and 100 with 10
            // ticks give an interval of 10.
            chartArea.AxisX.Interval = (gl.MaxValue - gl.MinValue) / ticks;
            chartArea.AxisX.Minimum = gl.MinValue;
            chartArea.AxisX.Maximum = gl.MaxValue;
        }

        /// <summary>
        /// Uses the typed range bounds when set and the data bounds otherwise; a bound from the
        /// data asks for rounding. Vertical base lines with a value widen the limits.
        /// </summary>
        private void PrepareChartAxisXDisplay()
        {
            if (m_FieldGraphHelper == null)
                return;
            double min = m_AxisXRangeMin;
            bool updmin = false;
            if (double.IsNaN(min))
            {
                min = m_FieldGraphHelper.MinX;
                updmin = true;
            }

            double max = m_AxisXRangeMax;
            if (double.IsNaN(max))
            {
                max = m_FieldGraphHelper.MaxX;
                updmin = true;
            }

            // Base lines can widen even a typed range. Example: range 0,100 with a line at 150
            // gives an axis of 0..150 without rounding.
            for (int i = 0; i < m_VerticalBaseLineCollection.Count; i++)
            {
                BaseLineInfo bli = m_VerticalBaseLineCollection[i];
                if (!bli.IsValid())
                    continue;
                double value = bli.Value;

                if (double.IsNaN(value))
                    continue;

                if (value < min)
                    min = value;
                if (value > max)
                    max = value;

            }
            PrepareChartAxisXDisplay(min, max, updmin);
        }

        /// <summary>
        /// Y axis limits with a fixed count of 5 intervals; rounding works as on the X axis.
        /// </summary>
        private void PrepareChartAxisYDisplay(double minY, double maxY, bool roundValues)
        {
            int ticks = 5;
            FieldGraphHelper.GraphLimit gl = new FieldGraphHelper.GraphLimit(minY, maxY);
            if (roundValues)
                gl = FieldGraphHelper.GetGraphLimits(minY, maxY, ticks);
            m_Chart.ChartAreas["Default"].AxisY.Interval = (gl.MaxValue - gl.MinValue) / ticks;
            m_Chart.ChartAreas["Default"].AxisY.Minimum = gl.MinValue;
            m_Chart.ChartAreas["Default"].AxisY.Maximum = gl.MaxValue;
        }

        /// <summary>
        /// Same steps as the X version, using the typed Y range, the data's Y bounds and the
        /// horizontal base lines.
        /// </summary>
        private void PrepareChartAxisYDisplay()
        {
            bool updmin = false;
            double min = m_AxisYRangeMin;
            if (double.IsNaN(min))
            {
                min = m_FieldGraphHelper.MinY;
                updmin = true ;
            }

            double max = m_AxisYRangeMax;
            if (double.IsNaN(max))
            {
                max = m_FieldGraphHelper.MaxY;
                updmin = true;
            }

            for (int i = 0; i < m_HorizontalBaseLineCollection.Count; i++)
            {
                BaseLineInfo bli = m_HorizontalBaseLineCollection[i];
                if (!bli.IsValid())
                    continue;
                double value = bli.Value;

                if (double.IsNaN(value))
                    continue;

                if (value < min)
                    min = value;
                if (value > max)
                    max = value;

            }

            PrepareChartAxisYDisplay(min, max, updmin);
        }

        private void PrepareChartDisplay()
        {
            PrepareChartAxisXDisplay();
            PrepareChartAxisYDisplay();
        }

        /// <summary>
        /// True only for a finite number.
        /// </summary>
        public static bool IsValidDouble(double d)
        {
            return !double.IsNaN(d) && !double.IsNegativeInfinity(d) && !double.IsPositiveInfinity(d) && !double.IsInfinity(d);
        }
        
        /// <summary>
        /// With no formatter the value shows at most two decimals; example: 3.14159 gives "3.14".
        /// Otherwise the field formatter is used with width 80.
        /// </summary>
        private string GetFormattedValue(Formatter formatter, double val)
        {
            if (formatter == null)
                return string.Format("{0:0.##}", val);

            return formatter.ToString(val, typeof(double), 80);

        }


        /// <summary>
        /// Label of a point according to SmartLabelInfo: the item name alone, with the Y or X
        /// value, or with both. For the second series, the Y2 value and formatter are used.
        /// </summary>
        private string GetLabelText(FieldsGraphItem fi, bool axisy2 = false)
        {
            if (fi == null || fi.Item == null)
                return string.Empty;
            string axisY;
            if (axisy2)
                axisY = GetFormattedValue(m_FieldGraphHelper.AxisY2Formatter,fi.Y2Value);
            else
                axisY = GetFormattedValue(m_FieldGraphHelper.AxisYFormatter,fi.YValue);

            string axisX = GetFormattedValue(m_FieldGraphHelper.AxisXFormatter,fi.XValue);

            switch (SmartLabelInfo)
            {
                case LabelDataInfo.NameAxisY:
                    return string.Format("{0} :{1}", axisY, fi.Item.Name);
                    
                case LabelDataInfo.NameAxisX:
                    return string.Format("{0} :{1}", axisX, fi.Item.Name);

                case LabelDataInfo.AllInfo:
                    return string.Format("{1} , {2} :{0}", fi.Item.Name ,axisX,axisY);

                default:
                    return fi.Item.Name;
            }
        }

        /// <summary>
        /// Chooses axis label formats. Field formats are used as they are when
        /// UseFieldsFormatForAxis is set; otherwise non-percent formats follow the axis span, and a
        /// typed range decides the format of its axis. Any failure, such as a missing formatter,
        /// sets both axes back to "F".
        /// </summary>
        private void UpdateAxesFormat()
        {
            ChartArea area = m_Chart.ChartAreas["Default"];
            if (area == null) 
                return;
            try
            {
                // Field format strings may carry extra parts after a "|", which GetFromAocFormat
                // removes.
                string axisxFormat = GetFromAocFormat( m_FieldGraphHelper.AxisXFormatter.FormatString);
                string axisyFormat = GetFromAocFormat(m_FieldGraphHelper.AxisYFormatter.FormatString);
                if (!UseFieldsFormatForAxis)
                {
                    if (axisxFormat != null && !Regex.Match(axisxFormat, "%").Success)
                    {
                        axisxFormat = FieldGraphHelper.GetRecommendedFormat(area.AxisX.Minimum, area.AxisX.Maximum);
                    }
                    if (axisyFormat != null && !Regex.Match(axisyFormat, "%").Success)
                    {
                        axisyFormat = FieldGraphHelper.GetRecommendedFormat(area.AxisY.Minimum, area.AxisY.Maximum);
                    }
                    if (!string.IsNullOrEmpty(m_AxisXRangeMinStr))
                        axisxFormat = GetSimilarFormat(m_AxisXRangeMinStr);
                    if (!string.IsNullOrEmpty(m_AxisYRangeMinStr))
                        axisyFormat = GetSimilarFormat(m_AxisYRangeMinStr);
                }

                if (axisxFormat != null)
                    area.AxisX.LabelStyle.Format = axisxFormat;
                if (axisyFormat != null)
                    area.AxisY.LabelStyle.Format = axisyFormat;
            }
            catch
            {
                area.AxisX.LabelStyle.Format = "F";
                area.AxisY.LabelStyle.Format = "F";
            }
        }

        /// <summary>
        /// Lowers the X interval count by 2 until the widest end label fits in its share of 80% of
        /// the axis width, with 2 as the floor. Example: 320 usable pixels and 50-pixel labels: 32
        /// and 40 are too small, 53 fits, so 6 is returned.
        /// </summary>
        private int GetRecommendAxisXTickes()
        {
            ChartArea area = m_Chart.ChartAreas["Default"];
            int ticks = m_AxisXTicks;

            // Without real limits there is nothing to measure, so the starting count is returned;
            // measuring errors also keep the count reached so far.
            if (double.IsNaN(area.AxisX.Maximum) || double.IsNaN(area.AxisX.Minimum) || area.AxisX.Maximum == area.AxisX.Minimum)
                return ticks;
            
            try
            {
                double xstart = area.AxisX.ValueToPixelPosition(area.AxisX.Minimum);
                double xend = area.AxisX.ValueToPixelPosition(area.AxisX.Maximum);
                double pixels = (xend - xstart)*0.8;
                string format = area.AxisX.LabelStyle.Format;
                if(string.IsNullOrEmpty(format))
                    format = "F";
                string valueMax = area.AxisX.Maximum.ToString(area.AxisX.LabelStyle.Format);
                string valueMin = area.AxisX.Minimum.ToString(area.AxisX.LabelStyle.Format);
                if (valueMin.Length > valueMax.Length)
                    valueMax = valueMin;
                Size size = TextRenderer.MeasureText(valueMax, m_Chart.Font);
                for (; ticks > 2; ticks -= 2)
                {
                    int temp = (int) (pixels/ticks);
                    if (temp >= size.Width)
                    {
                        break;
                    }
                }
            }
            catch
            { 

            }
     
            return ticks;
        }

        /// <summary>
        /// Builds a label format that looks like a typed range bound: "5k" gives "0,K;-0,K", where
        /// the comma scales by 1000; "12.50" gives "#,#0.00;-#,#0.00" with as many decimals as
        /// typed; a percent keeps a "%" suffix and, when signed, a leading "+". Empty text gives a
        /// format with no decimals.
        /// </summary>
        private string GetSimilarFormat(string sval)
        {
            string ret = "#,#0.;-#,#0.";
            if (string.IsNullOrEmpty(sval))
                return ret;
            if (Regex.Match(sval, @"[kK]$").Success)
            {
                ret = "0,K;-0,K";
            }
            else if (Regex.Match(sval, @"[mM]$").Success)
            {
                ret = "0,,M;-0,,M";
            }
            else
            {
                bool pect = false;
                string postfix = string.Empty;
                Match match = Regex.Match(sval, @"(\.?\%)$");
                if (match.Success)
                {
                    sval = sval.Remove(sval.Length - match.Groups[1].Value.Length, match.Groups[1].Value.Length);
                    pect = true;
                    postfix = "%";
                }
                string prefix = string.Empty;
                const string regexp1 = @"^[+-]";
                // A sign only matters for percent bounds, which then show a "+" in front of
                // positive values.
                if (Regex.Match(sval, regexp1).Success)
                {
                    if (pect)
                    {
                        prefix = "+";
                    }
                }
                match = Regex.Match(sval, @"\.(\d+)$");
                string dp = string.Empty;
                if (match.Success)
                {
                    dp = Regex.Replace(match.Groups[1].Value, @"\d", "0");
                }
                ret = string.Format("{2}#,#0.{0}{1};-#,#0.{0}{1}", dp, postfix, prefix);
            }

            return ret;
        }

        /// <summary>
        /// Keeps the text before the first "|"; example: "0.00|x" gives "0.00". Text without one
        /// comes back unchanged.
        /// </summary>
        private string GetFromAocFormat(string fmt)
        {

            Match match = Regex.Match(fmt, @"^([^\|]+)\|");
            if(match.Success)
                fmt = match.Groups[1].Value;
            return fmt;
        }

        /// <summary>
        /// Rebuilds all series from the helper's item list. It is skipped while properties are
        /// suspended, while inactive or disposed, or until both axis fields exist.
        /// </summary>
        private void UpdateChart()
        {
            if (m_SuspendProperties)    
                return;

            if (!ActiveStatus || IsDisposed || AxisXField == null || AxisYField == null)
                return;

             // Cleared before building; set again below when the data cannot give a real chart.
             m_FictiveValues = false;
             

            // Series are recreated every time, which is why selected series are compared by Tag.
            m_Chart.Series.Clear();
            m_Chart.ChartAreas["Default"].AxisX.Title = m_FieldGraphHelper.AxisXCaption;
            m_Chart.ChartAreas["Default"].AxisY.Title= m_FieldGraphHelper.AxisYCaption;
            DrawStyle gcolor = GetDrawStyle("PointLabel");
            int i = 0;
            string name = string.Format("({1} ,{0})", m_FieldGraphHelper.AxisXCaption, m_FieldGraphHelper.AxisYCaption);
            Series ls = GetDefaultSeries( name);
            // Tag 0 marks the main series and 1 the second Y series.
            ls.Tag = i++;
            Series ls2 = null;
            if (m_FieldGraphHelper.AxisY2Field != null && m_FieldGraphHelper.AxisY2Field.Symbol != "")
            {
                name = string.Format("({1} ,{0})", m_FieldGraphHelper.AxisXCaption, m_FieldGraphHelper.AxisY2Caption);
                ls2 = GetDefaultSeries(name, true);
                ls2.Tag = i++;
            }
            // The chart axis itself is never logarithmic; AxisXLogarithmicDisplay is passed to the
            // helper instead.
            m_Chart.ChartAreas["Default"].AxisX.IsLogarithmic = false;
            bool diffXvals = false;
            double prev = double.NaN;
            FieldGraphItemList items = m_FieldGraphHelper.GetItemInfoList();
            for (i = 0; i < items.Count; i++)
            {
                FieldsGraphItem fgi = items[i];
                // Invalid or infinite coordinates are plotted at 0 rather than dropped, so every
                // item keeps its point on the main series.
                if (!IsValidDouble(fgi.XValue))
                    fgi.XValue = 0;
                if (!IsValidDouble(fgi.YValue))
                    fgi.YValue = 0;
                // Tracks whether at least two points have different X values; a single value
                // across all points gives no usable X axis.
                diffXvals = diffXvals || (!double.IsNaN(prev) && prev != fgi.XValue);
                prev = fgi.XValue;
                string text;

                DataPoint dp = new DataPoint(fgi.XValue, fgi.YValue);
                // Each point keeps its item, so tooltips, hits and drags read it directly.
                dp.Tag = fgi;
                if (ShowSmartLabel)
                {
                    dp.Label = text = GetLabelText(fgi);

                    dp.LabelBackColor = gcolor.BackColor;
                    dp.LabelForeColor = gcolor.ForeColor;
                    dp.LabelBorderColor = gcolor.ForeColor;
                    dp.Font = gcolor.Font;
                }
                ls.Points.Add(dp);
                // The second series gets a point only when its Y2 value is a valid double, so its
                // point indexes can fall out of step with the main series; each point is tagged
                // with its item.
                if (ls2 != null && IsValidDouble(fgi.Y2Value))
                {
                    dp = new DataPoint(fgi.XValue, fgi.Y2Value);
                    dp.Tag = fgi;
                    if (ShowSmartLabel)
                    {
                        dp.Label = text = GetLabelText(fgi, true);

                        dp.LabelBackColor = gcolor.BackColor;
                        dp.LabelForeColor = gcolor.ForeColor;
                        dp.LabelBorderColor = gcolor.ForeColor;
                        dp.Font = gcolor.Font;
                    }
                    ls2.Points.Add(dp);
                }
            }
            // No items, or several points on one X, switches to placeholder values, except when
            // there are at most 10 points and their Y values differ. Example: 5 points at X=3 with
            // Y 1,1,2 are drawn; 12 points at one X are not.
            if (items.Count == 0 || (ls.Points.Count > 1 && !diffXvals))
            {
                m_FictiveValues = true;
                if (ls.Points.Count <= 10)
                {
                    for (i = 1; i < ls.Points.Count; i++)
                    {
                        if (ls.Points[i].YValues[0] != ls.Points[i - 1].YValues[0])
                        {
                            m_FictiveValues = false;
                            break;
                        }
                    }
                }
                if (m_FictiveValues)
                {
                    // Placeholder series with one point at (1,1) and axes fixed at 1.
                    ls = GetFictiveValues(1);
                    PrepareFictiveAxesChartDisplay();
                }
            }

            m_Chart.Series.Add(ls);
            if (ls2 != null)
            {
                // Series names must be unique in the chart's collection; both names match when the
                // two Y captions are the same, so "2" is added to the second.
                if (ls2.Name == ls.Name)
                    ls2.Name = ls2.Name + "2";
                m_Chart.Series.Add(ls2);
            }

            // Limits and formats are only computed for real data.
            if (!m_FictiveValues && ls.Points.Count > 0)
            {
                PrepareChartDisplay();

                UpdateAxesFormat();
            }

            // Icons are hidden while placeholder values are shown, so base lines cannot be dropped
            // then.
            m_AxisXIcon.Visible = m_AxisYIcon.Visible = !m_FictiveValues;
            ls.LegendText = GetLegendText(ls);
            m_Chart.Invalidate();
        }

        /// <summary>
        /// Legend text of the main series: item count, shown points and empty-or-zero count, plus
        /// the count of points outside the axes when a custom range is set. Example: 20 points with
        /// 3 outside shows 17.
        /// </summary>
        private string GetLegendText(Series series)
        {
            if (series == null || series.ChartArea == null)
                return "ללא ניירות";

            if (m_FictiveValues)
                return "ערכים בדויים";

            ChartArea ca = m_Chart.ChartAreas["Default"];
            double minx = ca.AxisX.Minimum;
            double maxx = ca.AxisX.Maximum;
            double miny = ca.AxisY.Minimum;
            double maxy = ca.AxisY.Maximum;
            string range = string.Empty;
            int rangeCount = 0;
            // Points can only fall outside the axes when a range is typed, so counting is skipped
            // otherwise.
            if (AxisXRange != m_DefaultAxisXRange || AxisYRange != m_DefaultAxisYRange)
            {
                for (int i = 0; i < series.Points.Count; i++)
                {
                    DataPoint dp = series.Points[i];
                    double x = dp.XValue;
                    double y = dp.YValues[0];
                    if (x < minx || x > maxx || y < miny || y > maxy)
                        ++rangeCount;
                }

                if (rangeCount > 0)
                    range = string.Format("מחוץ לסקאלה {0}", rangeCount);

            }
            string count = string.Format("אוכלוסיה {0}", m_FieldGraphHelper.ItemsCount);
            string empty = string.Format("אפסים וריקים {0}", m_FieldGraphHelper.NaNOrZeroCount);
            string shown = string.Format("מוצגים {0}", series.Points.Count - rangeCount);

            string legendText = string.Format("{0}, {1}, {2}",count, shown, empty);
            if (!string.IsNullOrEmpty(range))
                legendText = legendText + ", " + range;
            return legendText;
        }

        /// <summary>
        /// Series of count placeholder points at (1,1), (2,2) and so on; a count of 0 is treated as
        /// 1.
        /// </summary>
        private Series GetFictiveValues(int count)
        {
            Series ls = GetDefaultSeries("fictive");
            if (count == 0)
                count = 1;
            for (int i = 0; i < count; i++)
            {
                ls.Points.Add(new DataPoint(i + 1, i + 1));
            }
            return ls;
        }

        /// <summary>
        /// Fixes both axes to 1 with an interval of 1, so the placeholder point sits in a fixed
        /// frame.
        /// </summary>
        private void PrepareFictiveAxesChartDisplay()
        {
            m_Chart.ChartAreas["Default"].AxisY.Interval = 1;
            m_Chart.ChartAreas["Default"].AxisY.Minimum = 1;
            m_Chart.ChartAreas["Default"].AxisY.Maximum = 1;
            m_Chart.ChartAreas["Default"].AxisX.Interval = 1;
            m_Chart.ChartAreas["Default"].AxisX.Minimum = 1;
            m_Chart.ChartAreas["Default"].AxisX.Maximum = 1;
        }
        #endregion helper functions
        #region events

        /// <summary>
        /// Keeps the chart's default tooltip when there is no point text.
        /// </summary>
        private void m_Chart_GetToolTipText(object sender, ToolTipEventArgs e)
        {
            string text = GetPointToolTip(e.HitTestResult);
            if (!string.IsNullOrEmpty(text))
            {
                e.Text = text;
            }
        }

        /// <summary>
        /// Each icon's tooltip lists the base lines it creates: the Y icon the horizontal ones, the
        /// X icon the vertical ones, or a hint text when none exist.
        /// </summary>
        private void m_AxisIcon_MouseHover(object sender, EventArgs e)
        {
            string tooltext =  string.Empty;
            if (sender == m_AxisYIcon)
            {
                tooltext = m_HorizontalBaseLineCollection.GetItemsCaption();
                if (string.IsNullOrEmpty(tooltext))
                    tooltext = "גרור נתון ליצירת קו אופקי";

            }
            else if (sender == m_AxisXIcon)
            {
                tooltext = m_VerticalBaseLineCollection.GetItemsCaption();
                if (string.IsNullOrEmpty(tooltext))
                    tooltext = "גרור נתון ליצירת קו אנכי";
            }
            m_ToolTip.SetToolTip((Control)sender, tooltext);
        }

        /// <summary>
        /// Clears the tooltip so stale text does not reappear on the next hover.
        /// </summary>
        private void m_AxisIcon_MouseLeave(object sender, EventArgs e)
        {
            m_ToolTip.SetToolTip((Control)sender, string.Empty);
        }

        /// <summary>
        /// A click shows the same tooltip as a hover.
        /// </summary>
        private void m_AxisIcon_MouseClick(object sender, MouseEventArgs e)
        {
            m_AxisIcon_MouseHover(sender, EventArgs.Empty);
        }

        /// <summary>
        /// Paints before the chart's own drawing, only for the "Default" area and only when there
        /// are items: the up/down shading first, then every base line, so points draw above them.
        /// </summary>
        private void m_Chart_PrePaint(object sender, ChartPaintEventArgs e)
        {
            ChartArea ca = e.ChartElement as ChartArea;
            if (ca == null)
                return;
            if (ca.Name != "Default" || m_FieldGraphHelper.ItemsCount == 0)
                return;
            Graphics graphics = e.ChartGraphics.Graphics;
            
            if (PaintUpDown)
            {
                // Below-zero shading runs from zero, or the top if it is below zero, down to the
                // axis minimum. Example: Y axis -5..10 shades 0..-5 down and 10..0 up.
                if (ca.AxisY.Minimum < 0)
                {
                    using (Brush br = new SolidBrush(GetDrawStyle("Down").BackColor))
                    {
                        PointF pf1 = new PointF((float)ca.AxisX.Minimum, (float)Math.Min(0, ca.AxisY.Maximum));
                        PointF pf2 = new PointF((float)ca.AxisX.Maximum, (float)ca.AxisY.Minimum);
                        // Axis values become pixels through the axis, so the shading follows the
                        // current limits and zoom.
                        pf1.X = (float)ca.AxisX.ValueToPixelPosition(pf1.X);
                        pf1.Y = (float)ca.AxisY.ValueToPixelPosition(pf1.Y);
                        pf2.X = (float)ca.AxisX.ValueToPixelPosition(pf2.X);
                        pf2.Y = (float)ca.AxisY.ValueToPixelPosition(pf2.Y);
                        RectangleF rect = new RectangleF(pf1.X + 1, pf1.Y, pf2.X - pf1.X, pf2.Y - pf1.Y);
                        if (rect.Height > 0 && rect.Width > 0)
                            graphics.FillRectangle(br, rect);
                    }
                }
                // Above-zero shading runs from the top down to zero, or to the minimum if it is
                // above zero; an all-positive axis is shaded fully.
                if (ca.AxisY.Maximum > 0)
                {
                    using (Brush br = new SolidBrush(GetDrawStyle("Up").BackColor))
                    {
                        PointF pf1 = new PointF((float)ca.AxisX.Minimum, (float)ca.AxisY.Maximum);
                        PointF pf2 = new PointF((float)ca.AxisX.Maximum, (float)Math.Max(0, ca.AxisY.Minimum));
                        pf1.X = (float)ca.AxisX.ValueToPixelPosition(pf1.X);
                        pf1.Y = (float)ca.AxisY.ValueToPixelPosition(pf1.Y);
                        pf2.X = (float)ca.AxisX.ValueToPixelPosition(pf2.X);
                        pf2.Y = (float)ca.AxisY.ValueToPixelPosition(pf2.Y);
                        RectangleF rect = new RectangleF(pf1.X + 1, pf1.Y, pf2.X - pf1.X, pf2.Y - pf1.Y - 1);
                        if (rect.Height > 0 && rect.Width > 0)
                            graphics.FillRectangle(br, rect);
                    }
                }
            }



            for (int i = 0; i < m_HorizontalBaseLineCollection.Count; i++)
            {
                PaintBaseLine(graphics, m_HorizontalBaseLineCollection[i], ca);
            }
            for (int i = 0; i < m_VerticalBaseLineCollection.Count; i++)
            {
                PaintBaseLine(graphics, m_VerticalBaseLineCollection[i], ca);
            }
        }

        /// <summary>
        /// Draws one base line across the whole plot in the "BaseRate" style color: a horizontal
        /// line at its Y value or a vertical one at its X value. NaN values draw nothing; the pen
        /// is disposed in finally on every path.
        /// </summary>
        private void PaintBaseLine(Graphics graphics, BaseLineInfo bli, ChartArea area)
        {
            if (area == null || bli == null || !bli.IsValid())
                return;
            DrawStyle ds = GetDrawStyle("BaseRate");
            Pen p = new Pen(ds.BackColor);
            try
            {
                if (bli.Direction == BaseLineDisplay.Horizontal)
                {
                    double val = bli.Value;
                    if (double.IsNaN(val))
                        return;
                    PointF pf1 = PointValueToPixel(new PointF((float)area.AxisX.Minimum, (float)val));
                    PointF pf2 = PointValueToPixel(new PointF((float)area.AxisX.Maximum, (float)val));
                    graphics.DrawLine(p, pf1, pf2);

                }
                if (bli.Direction == BaseLineDisplay.Vertical)
                {
                    double val = bli.Value;
                    if (double.IsNaN(val))
                        return;
                    PointF pf1 = PointValueToPixel(new PointF((float)val, (float)area.AxisY.Minimum));
                    PointF pf2 = PointValueToPixel(new PointF((float)val, (float)area.AxisY.Maximum));
                    graphics.DrawLine(p, pf1, pf2);
                }
            }
            finally
            {
                p.Dispose();
            }
        }

        /// <summary>
        /// Converts an axis value pair to pixels in the "Default" area.
        /// </summary>
        private PointF PointValueToPixel(PointF point)
        {
            PointF ret = new PointF();
            ret.X = (float)m_Chart.ChartAreas["Default"].AxisX.ValueToPixelPosition(point.X);
            ret.Y = (float)m_Chart.ChartAreas["Default"].AxisY.ValueToPixelPosition(point.Y);
            return ret;
        }

        /// <summary>
        /// Empty override, so the base double-click does nothing; the chart's own double-click
        /// handler does the work.
        /// </summary>
        protected override void HandleDoubleClick(object sender, EventArgs e)
        {
        }

        private static FastOrder FastOrder
        {
            get { return FastOrder.Instance; }
        }

        /// <summary>
        /// On an axis, title or axis labels, opens the field chooser for that axis and records
        /// which axis it was. On a real point, places a quick order for the item when that option
        /// is on and there is a context, otherwise opens the item dialog.
        /// </summary>
        private void m_Chart_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            HitTestResult hitTest = m_Chart.HitTest(e.X, e.Y);
            if (hitTest.ChartElementType == ChartElementType.AxisTitle || hitTest.ChartElementType == ChartElementType.AxisLabels
                || hitTest.ChartElementType == ChartElementType.Axis)
            {
                Field field = null;
                if (hitTest.Axis == m_Chart.ChartAreas["Default"].AxisX)
                {
                    m_AxisFieldInfo = AxisFieldInfo.AxisX;
                    field = AxisXField;
                }
                if (hitTest.Axis == m_Chart.ChartAreas["Default"].AxisY)
                {
                    m_AxisFieldInfo = AxisFieldInfo.AxisY;
                    field = AxisYField;
                }
                if (field != null)
                {
                    OpenFieldChooser(field.FullSymbol, false);
                }
            }
            else if (hitTest.ChartElementType == ChartElementType.DataPoint || hitTest.ChartElementType == ChartElementType.DataPointLabel)
            {
                if (m_FictiveValues)
                    return;

                UpdateHitTestSelValues();
                if (m_ActiveItem == null)
                    return;
                // Shift is read at the time of the double click and passed with the order.
                bool shift = (ModifierKeys & Keys.Shift) != 0;
                if (IsDoubleClickFastOrder && Context != null)
                {
                    Logger.WriteVerbose("FieldsGraph Doubleclick - Transmit Order");
                    FastOrder.Context = new Context(Context.Symbol);
                    if (!FastOrder.ApplyOrder(this, m_ActiveItem, 0, 0, "", "", shift))
                    {
                        Logger.WriteVerbose("FieldsGraph - Transmit Order for {0} {1} fail", m_ActiveItem.FullSymbol, Context.Symbol);
                    }
                }
                else
                {
                    ShowItemDialog(m_ActiveItem, false);
                }

            }
        }

        /// <summary>
        /// Axis field captured at drag start; cleared once the drag data is built.
        /// </summary>
        private Field m_DragedField;

        /// <summary>
        /// Every click updates the selection. A left click on an axis title opens the field
        /// chooser; elsewhere it either syncs a captured point over the bridge or shows the point's
        /// tooltip.
        /// </summary>
        private void m_Chart_MouseClick(object sender, MouseEventArgs e)
        {

            UpdateHitTestSelValues();
            if (e.Button != MouseButtons.Left)
                return;
            HitTestResult hitTest = m_Chart.HitTest(e.X, e.Y);
            if (hitTest.ChartElementType == ChartElementType.AxisTitle)
            {
                Field field = null;
                if (hitTest.Axis == m_Chart.ChartAreas["Default"].AxisX)
                {
                    m_AxisFieldInfo = AxisFieldInfo.AxisX;
                    field = AxisXField;
                }
                if (hitTest.Axis == m_Chart.ChartAreas["Default"].AxisY)
                {
                    m_AxisFieldInfo = AxisFieldInfo.AxisY;
                    field = AxisYField;
                }
                if (field != null)
                {
                    OpenFieldChooser(field.FullSymbol, false);
                }
            }
            else 
            {
                // A captured point is synced once and then released, and the click shows no
                // tooltip.
                if (m_DragedGraphItem != null)
                {
                    FieldsGraphItem fi = m_DragedGraphItem;
                    if (fi != null && fi.Item != null)
                    {
                        Sync(AceBase.BridgeSyncName);
                    }
                    m_DragedGraphItem = null;
                    return;
                }

                string text = GetPointToolTip(hitTest);

                if (!string.IsNullOrEmpty(text))
                {
                    m_ToolTip.SetToolTip((Control)sender, text);
                }
            }
        }

        /// <summary>
        /// Applies the chooser's field to the axis recorded when the chooser was opened, then
        /// forgets it, so a later chooser result is not applied to an axis by mistake. Fields that
        /// are not FieldInfo are looked up by symbol.
        /// </summary>
        protected override void SetFieldChooserData(Field previousField, Field newField)
        {
            if (newField == null || m_AxisFieldInfo == AxisFieldInfo.None)
                return;
            
            FieldInfo fieldInfo = newField as FieldInfo;
            if(fieldInfo == null)
                fieldInfo = CoreClient.GetFieldInfo(newField.FullSymbol);
            if (m_AxisFieldInfo == AxisFieldInfo.AxisX)
            {
                AxisXField = fieldInfo;
            }
            else
            {
                AxisYField = fieldInfo;
            }
            m_AxisFieldInfo = AxisFieldInfo.None;
        }

        /// <summary>
        /// Tooltip lines for a point: item name, the last known value, the X and Y values with
        /// their field names, and the second Y value when that field is set. Placeholder points and
        /// other elements give empty text.
        /// </summary>
        private string GetPointToolTip(HitTestResult htr)
        {
            string ret = string.Empty;
            if (m_FictiveValues || htr == null)
                return ret;
            if (htr.ChartElementType == ChartElementType.DataPoint || htr.ChartElementType == ChartElementType.DataPointLabel)
            {
                FieldsGraphItem fgi = ((DataPoint)htr.Object).Tag as FieldsGraphItem;
                if (fgi == null || fgi.Item == null)
                    return ret;
                string y = GetFormattedValue(m_FieldGraphHelper.AxisYFormatter,fgi.YValue);
                string x = GetFormattedValue(m_FieldGraphHelper.AxisXFormatter,fgi.XValue);
                string lkvalue = string.Format("{0}   :אחרון",CoreClient.GetData(fgi.Item.Symbol,"last_known"));
                string xs = string.Format("{0}  :{1}",x,m_FieldGraphHelper.AxisXField.Name);
                string ys = string.Format("{0}  :{1}", y, m_FieldGraphHelper.AxisYField.Name);
                ret = string.Format("{0}\n{1}\n{2}\n{3}",fgi.Item.Name,lkvalue,xs,ys);
                if (m_FieldGraphHelper.AxisY2Field != null)
                {
                    string y2 = GetFormattedValue(m_FieldGraphHelper.AxisY2Formatter,fgi.Y2Value);
                    ret += string.Format("\n{0}  :{1}", y2, m_FieldGraphHelper.AxisY2Field.Name);
                }
            }
            return ret;
        }

        /// <summary>
        /// Delete removes the second Y series when it is selected.
        /// </summary>
        private void m_Chart_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
                DeleteSelectedSeries();
        }

        /// <summary>
        /// Refreshes the selection on every press, so a context menu and GetProperty see the
        /// element under the cursor.
        /// </summary>
        private void m_Chart_MouseDown(object sender, MouseEventArgs e)
        {
            UpdateHitTestSelValues();
        }

        /// <summary>
        /// Captures what a drag starts on: the axis field when on an axis title, or the point's
        /// item when on a real point.
        /// </summary>
        private void GetStartDragedData(Point p)
        {
            m_DragedGraphItem = null;
            HitTestResult hitTest = m_Chart.HitTest(p.X, p.Y);
            if (hitTest.ChartElementType == ChartElementType.AxisTitle)
            {
                if (hitTest.Axis == m_Chart.ChartAreas["Default"].AxisX)
                {
                    m_DragedField = AxisXField;
                }
                if (hitTest.Axis == m_Chart.ChartAreas["Default"].AxisY)
                {
                    m_DragedField = AxisYField;
                }
            }
            else if (!m_FictiveValues)
            {
                if (hitTest.ChartElementType == ChartElementType.DataPoint || hitTest.ChartElementType == ChartElementType.DataPointLabel)
                {
                    m_DragedGraphItem = ((DataPoint)hitTest.Object).Tag as FieldsGraphItem;

                }

            }
            

        }

        /// <summary>
        /// Builds drag data for a captured point (this control, the item, a new Item by full symbol
        /// and a cloned graph item) or for an axis field. Including the control lets HandleDragDrop
        /// ignore a drop back onto it.
        /// </summary>
        void m_DragSourceHelper_BeforeStartDrag(object sender, DragSourceHelperEventArgs e)
        {
            GetStartDragedData(new Point(e.Location.X,e.Location.Y));
            if (m_DragedGraphItem != null)
            {
                FieldsGraphItem item = m_DragedGraphItem.Clone() as FieldsGraphItem;
                DataObject d = new DataObject();
                d.SetData(this);
                d.SetData(item.Item);
                d.SetData(new Item(item.Item.FullSymbol));
                d.SetData(item);
                e.Data = d;
                
                e.DragSource = this;
                m_DragedGraphItem = null;
            }
            else if (m_DragedField != null)
            {
                DataObject d = new DataObject();
                d.SetData(this);
                FieldInfo fieldInfo = CoreClient.GetFieldInfo(m_DragedField.FullSymbol);
                d.SetData(fieldInfo);
                e.Data = d;
                e.DragSource = this;
                m_DragedField = null;
            }
        }
        #endregion events

        /// <summary>
        /// Copies all settings to a new graph with properties suspended, so setters do not redraw
        /// each time. The new helper's pending updates are then cleared and the chart is rebuilt
        /// once.
        /// </summary>
        public override object Clone()
        {
            FieldsGraphControl agg = base.Clone() as FieldsGraphControl;
            agg.SuspendProperties = true;
            agg.PaintUpDown = PaintUpDown;
            agg.ShowSpline = ShowSpline;
            agg.AllowZoom = AllowZoom;
            agg.AxisXLogarithmicDisplay = AxisXLogarithmicDisplay;
            agg.SmartLabelInfo = SmartLabelInfo;
            agg.FilterType = FilterType;
            // The fields come first, because their setters clear the base lines and ranges.
            agg.AxisXField = AxisXField;
            agg.AxisYField = AxisYField;
            agg.AxisY2Field = AxisY2Field;
            agg.HorizontalBaseLineCollection = this.HorizontalBaseLineCollection.Clone() as BaseLineInfoCollection;
            agg.VerticalBaseLineCollection = this.VerticalBaseLineCollection.Clone() as BaseLineInfoCollection;
            agg.AxisXRange = AxisXRange;
            agg.AxisYRange = AxisYRange;
            agg.TitleText = TitleText;
            agg.UpdateFilteredClusterSeconds = UpdateFilteredClusterSeconds;
            agg.UseFieldsFormatForAxis = UseFieldsFormatForAxis;
            agg.DisplayStaticticLegend = DisplayStaticticLegend;
            agg.SuspendProperties = false;
            agg.m_FieldGraphHelper.ClearUpdates();
            agg.UpdateChart();
            return agg;
        }
    }
}

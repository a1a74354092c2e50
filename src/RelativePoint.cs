/*
 * Keeps a movable marker on a chart at a chosen date and price, and reports how far the price
 * under the mouse cursor is from that marker's price. Double-clicking the chart sets the marker
 * from the last mouse position and toggles it on or off. Dropping the dragged marker re-reads the
 * point where it was released. Each native paint moves the label back onto the screen position of
 * the stored date and rate. Mouse moves update the difference and set a flag, and a timer then
 * copies the formatted difference into the chart's tooltip. As a result, tooltip text is set at
 * most once per tick however fast the mouse moves.
 */
using System;
using Easychart.Finance.Win;
using Easychart.Finance.Objects;
using System.Windows.Forms;
using System.Drawing;
using Easychart.Finance;

namespace Solvelin.Ace.UI
{
    public class RelativePoint
    {
        #region Fields

        private ChartWinControl m_Chart;
        private Point m_MousePoint;
        private double m_Value;
        private ToolTip m_ToolTip;
        private Timer m_ShowToolTipTimer;
        /// <summary>
        /// The marker's stored date and rate. Both the marker's screen position and the subtraction
        /// in Value are measured from this point.
        /// </summary>
        private ChartDatePoint m_RelPoint;
        private RateType m_RateType;
        private SelectedLabel m_Label;

        #endregion

        #region Constructor

        /// <summary>
        /// InitControls runs before the null check, so the label and timer exist even without a
        /// chart, but the chart's mouse and paint events are hooked only when a chart is given.
        /// </summary>
        public RelativePoint(ChartWinControl chart)
        {
            m_Chart = chart;
            m_MousePoint = new Point(0, 0);
            m_RelPoint = new ChartDatePoint();
            m_RateType = RateType.Close;
            InitControls();

            if (m_Chart == null)
                return;

            AddChartEvents();
        }

        #endregion

        #region Public Propertyies

        /// <summary>
        /// The last computed difference between the price at the cursor and the marker's rate. For
        /// example, a price of 105.5 against a marker at 100 gives 5.5. It keeps its old value
        /// while disabled or when a read fails.
        /// </summary>
        public double Value
        {
            get { return m_Value; }
        }

        /// <summary>
        /// Gives the difference with two decimals after a fixed prefix, so 5.5 shows as 5.50. It is
        /// empty while the marker is hidden.
        /// </summary>
        public string DispText
        {
            get
            {
                if (!Enabled)
                    return string.Empty;

                return string.Format("יחסי: {0:F2}", m_Value);
            }
        }

        public double RelativeRate
        {
            get { return m_RelPoint.Rate; }
        }

        public DateTime RelativeDate
        {
            get { return m_RelPoint.Date; }
        }

        /// <summary>
        /// The label's visibility is the enabled state. A real change clears the selection, starts
        /// the tooltip timer, or stops it and blanks the tooltip, then redraws. Setting the same
        /// value does nothing.
        /// </summary>
        public bool Enabled
        {
            get { return m_Label.Visible; }
            set
            {
                if (m_Label.Visible == value)
                    return;

                m_Label.Visible = value;
                Selected = false;
                if (m_Label.Visible)
                    m_ShowToolTipTimer.Start();
                else
                {
                    m_ShowToolTipTimer.Stop();
                    SetToolTipText(string.Empty);
                }

                m_Chart.NeedRedraw();
            }
        }

        public bool Selected
        {
            get { return m_Label.Selected; }
            set { m_Label.Selected = value; }
        }

        public Size MarkerSize
        {
            get { return m_Label.Size; }
            set
            {
                m_Label.Size = value;
                m_Chart.NeedRedraw();
            }
        }

        /// <summary>
        /// Chooses the price field read both when placing the marker and when measuring at the
        /// cursor. Changing it only redraws and does not re-read the stored rate.
        /// </summary>
        public RateType RateType
        {
            get { return m_RateType; }
            set
            {
                m_RateType = value;
                m_Chart.NeedRedraw();
            }
        }

        public Color Brush
        {
            get { return m_Label.BackColor; }
            set
            {
                m_Label.BackColor = value;
                m_Chart.NeedRedraw();
            }
        }

        #endregion

        #region Events

        public event EventHandler AfterValueChanged;
        public event KeyEventHandler KeyDown;

        #endregion

        #region Private Methods

        private void InitControls()
        {
            m_ToolTip = new ToolTip();
            m_ToolTip.ShowAlways = true;
            // The timer is started here as well as in Enabled, so it ticks while disabled too; the
            // Tick handler returns early in that case.
            m_ShowToolTipTimer = new Timer();
            m_ShowToolTipTimer.Interval = 40; //25 fps
            m_ShowToolTipTimer.Start();
            m_ShowToolTipTimer.Tick += new EventHandler(m_ShowToolTipTimer_Tick);
            InitLabel();
        }

        private void InitLabel()
        {
            m_Label = new SelectedLabel();
            m_Label.Size = new Size(10, 10);
            m_Label.Selected = false;
            m_Label.Visible = false;
            // Lets SelectedLabel move itself under the mouse. MouseUp below then turns the drop
            // point into a new stored date and rate.
            m_Label.AllowMove = true;
            m_Label.BackColor = Color.BlueViolet;
            if (m_Chart != null)
                m_Chart.Controls.Add(m_Label);
            m_Label.KeyDown += new KeyEventHandler(m_Label_KeyDown);
            m_Label.MouseUp += new MouseEventHandler(m_Label_MouseUp);
        }

        /// <summary>
        /// The event position is relative to the label, so it is taken through screen coordinates
        /// into chart client coordinates first. Only the date is taken from the drop point; the
        /// rate comes from the price at that date. If the read fails, the old point stays and the
        /// next paint moves the label back to it.
        /// </summary>
        private void m_Label_MouseUp(object sender, MouseEventArgs e)
        {
            if (!m_Label.AllowMove)
                return;

            Point pScreen = m_Label.PointToScreen(new Point(e.X, e.Y));
            Point pMap = m_Chart.PointToClient(pScreen);
            if (SetRelPointNewValue(pMap))
                m_Chart.NeedRedraw();
        }

        private void m_Label_KeyDown(object sender, KeyEventArgs e)
        {
            if (KeyDown != null)
                KeyDown(this, e);
        }

        private void OnAfterValueChanged()
        {
            if (AfterValueChanged != null)
                AfterValueChanged(this, EventArgs.Empty);
        }

        private void AddChartEvents()
        {
            m_Chart.MouseMove += new MouseEventHandler(m_Chart_MouseMove);
            m_Chart.DoubleClick += new EventHandler(m_Chart_DoubleClick);
            m_Chart.NativePaint += new NativePaintHandler(m_Chart_NativePaint);
        }

        /// <summary>
        /// A copy of the current point is kept so that any failure restores it exactly. The X of
        /// the chart value is an OLE Automation date, and the rate is the price at that date for
        /// the current rate type. The vertical position the user pointed at is ignored. It returns
        /// true only when both reads succeed.
        /// </summary>
        private bool SetRelPointNewValue(Point p)
        {
            ChartDatePoint dp = new ChartDatePoint(m_RelPoint.Date, m_RelPoint.Rate);
            try
            {
                ObjectPoint oP = m_Chart.Chart.GetValueFromPos(p.X, p.Y);
                m_RelPoint.Date = DateTime.FromOADate(oP.X);
                m_RelPoint.Rate = m_Chart.Chart.GetPriceAt(m_RelPoint.Date, RateTypeToString(m_RateType));
            }
            catch (Exception err)
            {
                Aoc.Logger.WriteVerbose("ChartTase.RelationPoint: " + err.Message);
                m_RelPoint.SetValue(dp.Date, dp.Rate);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Centers the label on the stored point. A point at (200, 80) with a 10x10 marker gives a
        /// location of (195, 75). The halving is integer division, so an 11-pixel width subtracts
        /// 5.
        /// </summary>
        private Point GetRelPointPoz()
        {
            int nX = m_Chart.Chart.DateToIndex(m_RelPoint.Date.ToOADate());
            PointF pF = m_Chart.Chart.GetPointAt(nX, m_RelPoint.Rate);

            return new Point()
            {
                X = Convert.ToInt32(pF.X - this.MarkerSize.Width / 2),
                Y = Convert.ToInt32(pF.Y - this.MarkerSize.Height / 2)
            };
        }

        /// <summary>
        /// Gives the price field name passed to GetPriceAt; any value not listed falls back to
        /// "CLOSE".
        /// </summary>
        public static string RateTypeToString(RateType rt)
        {
            switch (rt)
            {
                case RateType.Close:
                    return "CLOSE";
                case RateType.High:
                    return "HIGH";
                case RateType.Low:
                    return "LOW";
                case RateType.Open:
                    return "OPEN";
                default:
                    return "CLOSE";
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Re-placing the label on every paint keeps it attached to its date and rate when the
        /// chart scrolls or zooms.
        /// </summary>
        private void m_Chart_NativePaint(object sender, NativePaintArgs e)
        {
            if (!Enabled)
                return;

            m_Label.Location = GetRelPointPoz();
        }

        /// <summary>
        /// Uses the position stored by the last MouseMove. The toggle happens only when reading the
        /// point succeeds, so a double-click that switches the marker off still overwrites the
        /// stored point first.
        /// </summary>
        private void m_Chart_DoubleClick(object sender, EventArgs e)
        {
            if (SetRelPointNewValue(m_MousePoint))
            {
                Enabled = !Enabled;
                m_Chart.NeedRedraw();
            }
        }

        /// <summary>
        /// The position is stored before the Enabled check, so a later double-click has the current
        /// location even while the marker is hidden.
        /// </summary>
        private void m_Chart_MouseMove(object sender, MouseEventArgs e)
        {
            m_MousePoint.X = e.X;
            m_MousePoint.Y = e.Y;
            if (!Enabled)
                return;

            try
            {
                ObjectPoint p = m_Chart.Chart.GetValueFromPos(m_MousePoint.X, m_MousePoint.Y);
                int nIdx = m_Chart.Chart.DateToIndex(p.X);
                double dRate = m_Chart.Chart.GetPriceAt(DateTime.FromOADate(p.X), RateTypeToString(m_RateType));
                // For example, a price at the cursor of 98 against a marker rate of 100 gives -2.
                m_Value = dRate - RelativeRate;
                m_NeedSetToolTip = true;
                OnAfterValueChanged();
            }
            catch (Exception err)
            {
                Aoc.Logger.WriteVerbose("ChartTase.RelationPoint: " + err.Message);
            }
        }

        /// <summary>
        /// Set by MouseMove and cleared by the timer tick, which limits tooltip updates to the
        /// timer's rate.
        /// </summary>
        private bool m_NeedSetToolTip;
        private void m_ShowToolTipTimer_Tick(object sender, EventArgs e)
        {
            if (!Enabled || !m_NeedSetToolTip)
                return;

            m_NeedSetToolTip = false;
            SetToolTipText(DispText);
        }

        private void SetToolTipText(string text)
        {
            // The tooltip is attached to the chart control rather than the marker, so it follows
            // the cursor anywhere over the chart.
            m_ToolTip.SetToolTip(m_Chart, text);
        }

        #endregion
    }
}

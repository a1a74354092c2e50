/*
 * Shows a marker on a chart at the result of a SearchStudy. When a search finishes, the chart's
 * window is set to the search's start and end times. The marker is then centered on the result and
 * given a tooltip with the date and rate. It is shown only when something was found. Each native
 * paint re-places the marker so it stays on its bar. Key presses on the marker are passed on
 * through KeyDown. Without a SearchStudy given, one is created for the same chart.
 */
using System;
using Easychart.Finance.Win;
using System.Windows.Forms;
using System.Drawing;

namespace Solvelin.Ace.UI
{
    internal class SearchStudyObject
    {
        #region Fields

        private ChartWinControl m_Chart;
        private SearchStudy m_SearchStudy;
        private SelectedLabel m_Label;
        private ToolTip m_ToolTip;

        #endregion

        #region Constructor

        public SearchStudyObject(ChartWinControl chart, SearchStudy studySearch)
        {
            m_Chart = chart;
            if(m_Chart != null)
                m_Chart.NativePaint += new Easychart.Finance.NativePaintHandler(m_Chart_NativePaint);
            InitSearchStudy(studySearch);
            InitLabel();
        }

        private void InitSearchStudy(SearchStudy studySearch)
        {
            m_SearchStudy = studySearch;
            if (m_SearchStudy == null)
                m_SearchStudy = new SearchStudy(m_Chart);
            m_SearchStudy.SearchFinished += new EventHandler(m_SearchStudy_SearchFinished);
        }

        private void InitLabel()
        {
            m_Label = new SelectedLabel();
            m_Label.Location = new Point(100, 100);
            m_Label.Size = new Size(10, 10);
            m_Label.BackColor = Color.Red;
            m_Label.Visible = false;
            m_Label.MouseMove += new MouseEventHandler(m_Label_MouseMove);
            m_Label.KeyDown += new KeyEventHandler(m_Label_KeyDown);
            m_ToolTip = new ToolTip();
            if (m_Chart != null)
                m_Chart.Controls.Add(m_Label);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Unlike the relative marker, this neither redraws the chart nor checks for an unchanged
        /// value. It always clears the selection.
        /// </summary>
        public bool Enabled
        {
            get { return m_Label.Visible; }
            set
            {
                m_Label.Visible = value;
                Selected = false;
            }
        }

        public bool Selected
        {
            get { return m_Label.Selected; }
            set { m_Label.Selected = value; }
        }

        public Color Color
        {
            get { return m_Label.BackColor; }
            set { m_Label.BackColor = value; }
        }

        public Size MarkerSize
        {
            get { return m_Label.Size; }
            set { m_Label.Size = value; }
        }

        public SearchStudy SearchStudy
        {
            get { return m_SearchStudy; }
        }

        /// <summary>
        /// Gives two lines, the result date and then the rate with two decimals, for example a rate
        /// of 101.237 shows as 101.24. It is empty when the last search found nothing.
        /// </summary>
        public string Hint
        {
            get 
            {
                if (!m_SearchStudy.IsAnyFounded)
                    return string.Empty;
                return string.Format("{0}\n{1:F2}", m_SearchStudy.ResultPoint.Date, m_SearchStudy.ResultPoint.Rate); 
            }
        }

        public event KeyEventHandler KeyDown;

        #endregion

        #region Private Members

        /// <summary>
        /// Returns (0, 0) when nothing was found. Otherwise it centers the marker on the result,
        /// the same way as the relative marker, with integer halving of its size.
        /// </summary>
        private Point GetResultPointPoz()
        {
            Point p = new Point();
            if (!m_SearchStudy.IsAnyFounded)
                return p;

            int nX = m_Chart.Chart.DateToIndex(m_SearchStudy.ResultPoint.Date.ToOADate());
            PointF pF = m_Chart.Chart.GetPointAt(nX, m_SearchStudy.ResultPoint.Rate);

            p.X = Convert.ToInt32(pF.X - this.MarkerSize.Width / 2);
            p.Y = Convert.ToInt32(pF.Y - this.MarkerSize.Height / 2);

            return p;
        }

        private void SetMarkerValues()
        {
            // A search that found nothing hides the marker and clears its tooltip.
            if (!m_SearchStudy.IsAnyFounded)
            {
                m_ToolTip.SetToolTip(m_Label, Hint);
                this.Enabled = false;
                return;
            }

            // The location and tooltip are set before the label is made visible, so it appears in
            // place.
            m_Label.Location = GetResultPointPoz();
            m_ToolTip.SetToolTip(m_Label, Hint);
            this.Enabled = m_SearchStudy.IsAnyFounded;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// The chart window is changed before the marker is placed. Later paints re-place the
        /// marker against the chart's current layout.
        /// </summary>
        private void m_SearchStudy_SearchFinished(object sender, EventArgs e)
        {
            m_Chart.StartTime = m_SearchStudy.StartTime;
            m_Chart.EndTime = m_SearchStudy.EndTime;
            SetMarkerValues();
        }

        /// <summary>
        /// Runs even when nothing was found. In that case it moves the hidden label to (0, 0).
        /// </summary>
        private void m_Chart_NativePaint(object sender, Easychart.Finance.NativePaintArgs e)
        {
            m_Label.Location = GetResultPointPoz();
        }

        /// <summary>
        /// Refreshes the tooltip while hovering, and only when there is a result to show.
        /// </summary>
        private void m_Label_MouseMove(object sender, MouseEventArgs e)
        {
            if (!m_SearchStudy.IsAnyFounded)
                return;

            m_ToolTip.SetToolTip(m_Label, Hint);
        }

        private void m_Label_KeyDown(object sender, KeyEventArgs e)
        {
            if (KeyDown != null)
                KeyDown(this, e);
        }

        #endregion
    }
}

/*
 * Finds the extreme value of a named study within a date window of a chart, and records the date
 * of that bar and its close price. Search runs the lookup, stores whether anything was found, then
 * raises SearchFinished whether it succeeded or not. The window starts as the chart's current
 * start and end times, and the study starts as "MAIN". The IComparer passed in decides which kind
 * of extreme wins, through DoubleArrayComparer.
 */
using System;
using System.Collections.Generic;
using Easychart.Finance.Data;
using Easychart.Finance;
using Easychart.Finance.Win;
using System.Collections;

namespace Solvelin.Ace.UI
{
    public class SearchStudy
    {
        #region Fields

        private string m_Study;
        private DateTime m_StartTime;
        private DateTime m_EndTime;
        private ChartDatePoint m_ResultPoint;
        private bool m_IsAnyFound;
        private ChartWinControl m_Chart;

        #endregion

        #region Constructor

        /// <summary>
        /// ResetValues fills the window from the chart's current start and end times, and creates
        /// an empty result point.
        /// </summary>
        public SearchStudy(ChartWinControl chart)
        {
            m_Chart = chart;
            ResetValues();
        }

        #endregion

        #region Event

        public event EventHandler SearchFinished;

        private void OnSearchFinished()
        {
            if (SearchFinished != null)
                SearchFinished(this, EventArgs.Empty);
        }

        #endregion

        #region Public Properties

        public string Study
        {
            get { return m_Study; }
        }

        public ChartDatePoint ResultPoint
        {
            get { return m_ResultPoint; }
        }

        public DateTime StartTime
        {
            get { return m_StartTime; }
            set
            {
                if (value == m_StartTime)
                    return;

                m_StartTime = value;
            }
        }

        public DateTime EndTime
        {
            get { return m_EndTime; }
            set
            {
                if (value == m_EndTime)
                    return;

                m_EndTime = value;
            }
        }

        public bool IsAnyFounded
        {
            get { return m_IsAnyFound; }
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Looks the formula up by name and returns null when its type name contains "ERROR" in any
        /// letter case, or when any step throws. Otherwise it returns the formula's data computed
        /// over the chart's data provider.
        /// </summary>
        public static double[] GetStudyData(ChartWinControl chart, string study)
        {
            try
            {
                FormulaBase fb = FormulaBase.GetFormulaByName(study);
                if (fb.TypeName.ToUpper().IndexOf("ERROR") != -1)
                    return null;

                FormulaData fd = fb.GetFormulaData(chart.Chart.DataProvider, study);
                return fd.Data;
            }
            catch { return null; }
        }

        private double[] GetStudyData()
        {
            return GetStudyData(m_Chart, m_Study);
        }

        /// <summary>
        /// Returns an inclusive slice, so a start of 3 and an end of 7 copies 5 values beginning at
        /// index 3. It returns null for a reversed range or null data, and also when the copy
        /// fails.
        /// </summary>
        private double[] GetDataInRange(double[] StudyData, int startIdx, int endIdx)
        {
            try
            {
                if (startIdx > endIdx || StudyData == null || StudyData.GetLength(0) < startIdx || StudyData.GetLength(0) < endIdx)
                    return null;

                int nLength = endIdx - startIdx + 1;
                double[] res = new double[nLength];
                Array.Copy(StudyData, startIdx, res, 0, nLength);
                return res;
            }
            catch { return null; }
        }

        /// <summary>
        /// Does nothing without a chart, so every field keeps its previous value.
        /// </summary>
        public void ResetValues()
        {
            if (m_Chart == null)
                return;

            m_Study = "MAIN";
            m_StartTime = m_Chart.StartTime;
            m_EndTime = m_Chart.EndTime;
            m_ResultPoint = new ChartDatePoint();
        }

        /// <summary>
        /// The result is cleared to MinValue and NaN before any check, so a failed search leaves
        /// those values behind. An empty or null study name falls back to "MAIN".
        /// </summary>
        private bool StartSearch(string studyName, IComparer compare)
        {
            m_ResultPoint.Date = DateTime.MinValue;
            m_ResultPoint.Rate = double.NaN;

            if (m_Chart == null || compare == null)
                return false;

            if (string.IsNullOrEmpty(studyName))
                m_Study = "MAIN";
            else
                m_Study = studyName;

            double[] dArr = GetStudyData();
            int nStartIdx = m_Chart.Chart.DateToIndex(m_StartTime);
            int nEndIdx = m_Chart.Chart.DateToIndex(m_EndTime);
            double[] studyDataInRange = GetDataInRange(dArr, nStartIdx, nEndIdx);
            if (studyDataInRange == null)
                return false;

            DoubleArrayComparer DAC = new DoubleArrayComparer();
            if (!DAC.Compare(studyDataInRange, compare))
                return false;

            // DAC.Index counts from the start of the slice, so it is shifted back onto the chart.
            // A start index of 10 and a slice index of 4 gives bar 14.
            int nExtremumIdx = nStartIdx + DAC.Index;
            try
            {
                m_ResultPoint.Date = DateTime.FromOADate(m_Chart.Chart.IndexToDoubleDate(nExtremumIdx));
                // The stored rate is the close price on that date, not the study value that won
                // the comparison.
                m_ResultPoint.Rate = m_Chart.Chart.GetPriceAt(m_ResultPoint.Date, "CLOSE");
            }
            catch { return false; }

            return true;
        }

        public bool Search(string studyName, IComparer compare)
        {
            m_IsAnyFound = StartSearch(studyName, compare);
            OnSearchFinished();
            return m_IsAnyFound;
        }

        #endregion
    }
}

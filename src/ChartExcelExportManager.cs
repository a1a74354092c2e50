/*
 * Builds a comma-separated text table from the chart's visible range, for export to a spreadsheet.
 * The first row holds the column headers. Each row after it holds one bar: its date, its time for
 * charts with a cycle shorter than a day, its open, close, high and low, and then the values of
 * every series in every chart area. Formulas whose names contain MAIN or the dividend study name
 * are left out. The range of bars comes from the chart's start and end times, limited to the
 * length of the DATE series. If there is no chart or no data provider, an empty string is
 * returned.
 */
using System;
using System.Data.OleDb;
using System.Text;
using Solvelin.Ace.UI.Dialog;
using Easychart.Finance;
using Easychart.Finance.Win;
using Microsoft.Win32;

namespace Solvelin.Ace.UI
{
	/// <summary>
	/// This Class encapsulates the functionality of exporting
	/// chart's data to an excel sheet.
	/// </summary>

    public class ChartExcelExportManager
    {
        /// <summary>
        /// The chart control that supplies the data provider, the areas and the visible time range.
        /// It may be null, and GetChartDataText checks for that before using it.
        /// </summary>
        private ChartWinControl m_Chart;

        public ChartExcelExportManager(ChartWinControl chart)
        {
            m_Chart = chart;
        }

        /// <summary>
        /// NaN becomes an empty cell. Other values use the invariant culture, so the decimal mark
        /// is always '.', which cannot clash with the comma separator. For example, 1234.5 gives
        /// "1234.5".
        /// </summary>
        private string ValueToString(double v)
        {
            if (double.IsNaN(v)) return string.Empty;
            return v.ToString(System.Globalization.CultureInfo.InvariantCulture);

        }

        #region "EasyChart Support"

		  /// <summary>
		  /// The header pass and the data passes follow the same branches, so every row has the
		  /// same columns in the same order. The result is built in one StringBuilder and returned
		  /// whole.
		  /// </summary>
		  public string GetChartDataText()
        {
            StringBuilder SB = new StringBuilder();
            string sep = ",";

            //Verify: is there a chart? is there any data?
            if ((m_Chart == null) || (m_Chart.Chart.DataProvider == null)) return string.Empty;

            // True for cycles of a day or longer. Only intraday charts get the extra "Time"
            // column, and it is filled from the same OA date as the Date column.
            bool eoddata = m_Chart.CurrentDataCycle.CycleBase >= DataCycleBase.DAY;

            //Get Headers in loop
            FormulaData dataDate = (FormulaData)m_Chart.Chart.DataProvider["DATE"];
            // This renames the provider's own series objects, and the header cells use these
            // names.
            dataDate.Name = "Date";

            FormulaData dataOpen = (FormulaData)m_Chart.Chart.DataProvider["OPEN"];
            dataOpen.Name = "Open";

            FormulaData dataClose = (FormulaData)m_Chart.Chart.DataProvider["CLOSE"];
            dataClose.Name = "Close";

            FormulaData dataHigh = (FormulaData)m_Chart.Chart.DataProvider["HIGH"];
            dataHigh.Name = "High";

            FormulaData dataLow = (FormulaData)m_Chart.Chart.DataProvider["LOW"];
            dataLow.Name = "Low";

			// Clamping example: a start index of -1 becomes 0, and an end below start is raised to
			// start. An end of 500 with 200 dates becomes 199. With no dates, end becomes -1, the
			// loop never runs, and the result is an empty string.
			int start = m_Chart.Chart.DateToIndex(m_Chart.Chart.StartTime);
			int end = m_Chart.Chart.DateToIndex(m_Chart.Chart.EndTime);

			if (start < 0) start = 0;
			if (end < start) end = start;
			if (end >= dataDate.Length) end = dataDate.Length - 1;
			
			bool first = true;

			// The first pass writes the header row; the i -= 1 at the loop's end then steps i back
			// so the same start bar is written again as data. Without that step the first visible
			// bar would be lost.
			for (int i = start; i <= end; i++)
			{
                if (first && i == start)
                {
                    SB.Append(AceBase.ToCsvValue(dataDate.Name));
                    SB.Append(sep);

                    if (!eoddata)
                    {
                        SB.Append("Time");
                        SB.Append(sep);
                    }

                    SB.Append(AceBase.ToCsvValue(dataOpen.Name));
                    SB.Append(sep);

                    SB.Append(AceBase.ToCsvValue(dataClose.Name));
                    SB.Append(sep);

                    SB.Append(AceBase.ToCsvValue(dataHigh.Name));
                    SB.Append(sep);

                    SB.Append(AceBase.ToCsvValue(dataLow.Name));
                    SB.Append(sep);
                }
                else
                {
                    // The date is stored as an OLE Automation double. The short date and time
                    // strings follow the current culture.
                    SB.Append(DateTime.FromOADate(dataDate[i]).ToShortDateString());
                    SB.Append(sep);

                    if (!eoddata)
                    {
                        SB.Append(DateTime.FromOADate(dataDate[i]).ToShortTimeString());
                        SB.Append(sep);
                    }

                    SB.Append(ValueToString(dataOpen[i]));
                    SB.Append(sep);

                    SB.Append(ValueToString(dataClose[i]));
                    SB.Append(sep);

                    SB.Append(ValueToString(dataHigh[i]));
                    SB.Append(sep);

                    SB.Append(ValueToString(dataLow[i]));
                    SB.Append(sep);
                }

                //Add Headers for all Visible Formulas (except Main)
                for(int a=0;a< m_Chart.Chart.Areas.Count; a++)
                {
                    // Each area contributes every series whose parent formula passes the filter
                    // below, in the order the areas and their series are stored.
                    FormulaArea area = m_Chart.Chart.Areas[a];

                    for (int j = 0; j < area.FormulaDataArray.Count;j++)
                    {
                        // A series with no parent formula is skipped, and so is one whose
                        // uppercased formula name contains MAIN or the dividend study name. This
                        // keeps the OHLC columns from appearing twice.
                        FormulaData data = area.FormulaDataArray[j];

                        //Skip Main
                        if ((data.ParentFormula != null) &&
                            !data.ParentFormula.FormulaName.ToUpper().Contains("MAIN") && 
                            !data.ParentFormula.FormulaName.ToUpper().Contains(StudiesManager.DividendStudyName)) 
                        {
                            if (first && i == start)
                            {
                                // An ItemC-study series is labelled with the value of its first
                                // parameter, when the study has one. Any other series with a null
                                // name is labelled with its formula name.
                                string cap = data.Name;

                                if (data.ParentFormula.FormulaName.ToUpper().Contains(StudiesManager.ItemCStudyName))
                                {
                                    if (data.ParentFormula.Params.Count > 0)
                                    {
                                        cap = data.ParentFormula.Params[0].Value;
                                    }
                                }
                                else if (data.Name == null)
                                {
                                    cap = data.ParentFormula.FormulaName;
                                }

                                SB.Append(AceBase.ToCsvValue(cap));
                                SB.Append(sep);
                            }
                            else
                            {
                                SB.Append(ValueToString(data[i]));
                                SB.Append(sep);
                            }
                        }
                    }

                    // One extra separator after each area leaves an empty column between areas. It
                    // is written in the header row too, so the headers stay aligned with the data.
                    SB.Append(sep);
                }

                if (first)
                {
                    first = false;
                    i -= 1;
                }

                // Rows end with CRLF. Each row also ends with a trailing separator, because a
                // comma follows every cell.
                SB.Append("\r\n");
			}

			return SB.ToString();
        }
        #endregion
    }
}

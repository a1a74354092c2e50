/*
 * Exports the series of a chart as comma-separated text and saves it to a user-chosen file.
 * GetChartDataText first builds a DataTable with a string column for series names and one double
 * column per distinct X value merged from all series. It then fills one row per series and writes
 * the table transposed, so each text line holds one column. Export asks for a path, refuses paths
 * that AceFile reports as system paths, writes the text and opens the file through the shell. A
 * null chart makes both public methods do nothing.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;
using System.IO;
using System.Windows.Forms.DataVisualization.Charting;

using Aoc;

namespace Solvelin.Ace.UI
{
    internal class YieldCurveExcelExport
    {
        private System.Windows.Forms.DataVisualization.Charting.Chart m_Chart;
        public YieldCurveExcelExport(System.Windows.Forms.DataVisualization.Charting.Chart chart)
        {
            m_Chart = chart;
        }

        public string GetChartDataText()
        {
            if (m_Chart == null)
            {
                return "";
            }
            DataTable dt = SetTableColumns();
            dt = FillTableValues(dt);
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            string comma = ",";
            // Transposed output: series A with X 1 and 2, and series B with X 2 and 3, give
            // "מחמ,A,B," then "1,yA,," then "2,yA,yB," then "3,,yB,", each value followed by a
            // comma.
            for (int col = 0; col < dt.Columns.Count; col++)
            {
                string name = dt.Columns[col].ColumnName;
                sb.Append(name);
                sb.Append(comma);
                for (int row = 0; row < dt.Rows.Count; row++)
                {
                    string str = "";
                    // Cells for X values a series lacks stay DBNull and are written as empty text.
                    if (dt.Rows[row][col] != DBNull.Value)
                    {
                        // Invariant culture keeps a dot decimal point so commas only separate
                        // fields.
                        str = Convert.ToString(dt.Rows[row][col], System.Globalization.CultureInfo.InvariantCulture);
                    }
                    sb.Append(str);
                    sb.Append(comma);
                }
                sb.Append("\r\n");
            }
            return sb.ToString();
        }

        public void Export()
        {
            if (m_Chart == null)
            {
                return;
            }
            string defaultFileName = FieldGraphHelper.GetDefaultFileName("curv", null, ".csv");
            System.Windows.Forms.SaveFileDialog saveDialog = new System.Windows.Forms.SaveFileDialog();

            saveDialog.DefaultExt = "csv";
            saveDialog.Filter = "Object File(*.csv)|*.csv";
            saveDialog.FileName = defaultFileName;
            if (saveDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            string fpath = saveDialog.FileName;
            string ss;
            // Saving into the program's run directory is refused with a message naming that
            // directory.
            if (AceFile.Instance.IsSysPath(fpath))
            {
                ss = "לא ניתן לשמור קבצים למחיצת " + AceFile.Instance.RunDir;
                AceMessageBox.Show(((IIxnelixObject)IxnelixGui.Application).Caption, ss);
                return;
            }
            string s = GetChartDataText();
            // On write failure the user sees a message and the path is logged, and the file is not
            // opened.
            if (!AceFile.Instance.TryWriteUserFile(null, fpath, s, System.Text.Encoding.Default))
            {
                AceMessageBox.Show("גרף", "לא ניתן לכתוב לקובץ " + fpath);
                Logger.WriteError("Chart: fail to write file {0}", fpath);
                return;
            }
            // Opens the saved file with the application associated with .csv files.
            System.Diagnostics.Process.Start(fpath);
        }

        private DataTable SetTableColumns()
        {
            List<double> xval = new List<double>();
            for (int i = 0; i < m_Chart.Series.Count; i++)
            {
                // Each call merges the next series into the running list of X values.
                xval = SetPointsXValues(xval, m_Chart.Series[i].Points);
            }
            DataTable dt = new DataTable();
            DataColumn dc = new DataColumn("מחמ");
            dc.DataType = typeof(string);
            dt.Columns.Add(dc);
            for (int i = 0; i < xval.Count; i++)
            {
                string name = xval[i].ToString(System.Globalization.CultureInfo.InvariantCulture);
                // The check skips repeated column names, since DataTable does not accept duplicate
                // column names.
                if (!dt.Columns.Contains(name))
                {
                    dc = new DataColumn(name);
                    dc.DataType = typeof(double);
                    dt.Columns.Add(dc);
                }
            }
            return dt;
        }

        private double ToFixedDouble(double d)
        {
            // Rounding to 8 decimals merges X values that differ only by floating-point noise, for
            // example 0.30000000000000004 becomes 0.3.
            return System.Math.Round(d, 8);
        }

        private List<double> SetPointsXValues(List<double> xvalues, DataPointCollection points)
        {
            List<double> x = new List<double>();

            int index = 0;
            for (int i = 0; i < points.Count; i++)
            {
                // A merge of two lists that assumes both are ascending: with the list [1,3] and
                // points [2,3] the result is [1,2,3], and an equal value is added once.
                while (index < xvalues.Count && xvalues[index] < points[i].XValue)
                {
                    x.Add(ToFixedDouble(xvalues[index++]));
                }
                if (index < xvalues.Count && xvalues[index] == points[i].XValue)
                {
                    index++;
                }
                x.Add(ToFixedDouble(points[i].XValue));
            }
            // Values left in the running list after the last point are appended in order.
            while (index < xvalues.Count)
            {
                x.Add(ToFixedDouble(xvalues[index++]));
            }
            return x;
        }

        private DataTable FillTableValues(DataTable dt)
        {
            for (int i = 0; i < m_Chart.Series.Count; i++)
            {
                DataRow dr = SeriesToRow(dt, m_Chart.Series[i]);
                dt.Rows.Add(dr);
            }
            return dt;
        }

        private DataRow SeriesToRow(DataTable dt, Series series)
        {
            DataRow row = dt.NewRow();
            DataPointCollection points = series.Points;
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                if (i == 0)
                {
                    // The first column holds the series legend text, which becomes the header line
                    // of the output.
                    row[dt.Columns[i].ColumnName] = series.LegendText;
                    continue;
                }
                // Column names are the invariant ToString of rounded doubles, so parsing with the
                // invariant culture recovers the value.
                double colIndex = double.Parse(dt.Columns[i].ColumnName, System.Globalization.CultureInfo.InvariantCulture);
                for (int j = 0; j < points.Count; j++)
                {
                    // The point X is rounded the same way as the column names, so equal values
                    // compare equal; the first matching point sets the cell.
                    double dataIndex = ToFixedDouble(points[j].XValue);
                    if (colIndex == dataIndex)
                    {
                        row[dt.Columns[i].ColumnName] = points[j].YValues[0];
                        j++;
                        break;
                    }
                }
            }
            return row;
        }
    }
}

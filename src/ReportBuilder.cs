/*
 * Turns a table of a company's balance rows, one row per balance date, into report tables with one
 * row per field and one string column per balance month named in MM/yy form. Field definitions and
 * the per-report-kind field hierarchy are loaded from two XML files when the builder is
 * constructed, and every later call shares them. GetReportSection and GetQuartesCompBalTable pivot
 * the source rows into that shape. CalcQuarterdata and Calc4Quartersdata derive new tables from it
 * by combining month columns. FillRatiosValues then writes ratio rows in place from a pivoted
 * table, using the row-name map that GetQuartesCompBalTable produces.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Aoc;
using Aoc.Misc;
using Aoc.Core;
using System.IO;


namespace Solvelin.Ace.UI
{
	public class ReportBuilder
	{
		/// <summary>
		/// Field definitions keyed by field name; a lookup here decides whether a field gets a row
		/// and supplies its caption, its formats and the IsBalField and IsAccField flags read
		/// below.
		/// </summary>
		private FldFile m_ReportFields = new FldFile();
		/// <summary>
		/// Field hierarchy per report kind and section, queried for the sections a report kind
		/// offers and for the ordered FieldView list of one section.
		/// </summary>
		private FldHierFile m_ReportFieldsHierarchy = new FldHierFile();


		/// <summary>
		/// Loads both XML files from the SuperAnalyst folder under AceAppData; a failure loading
		/// either one is rethrown as an AceException that carries the original exception, so the
		/// caller gets no builder at all.
		/// </summary>
		public ReportBuilder()
		{
			string appData = System.IO.Path.Combine(AceFile.Instance.AceAppData, "SuperAnalyst");
			string fieldFile = System.IO.Path.Combine(appData, "SAFields.xml");
			string hierarchyFile = System.IO.Path.Combine(appData, "FieldsHierarchy.xml");
			try
			{
				m_ReportFields.LoadFromXml(fieldFile);
				m_ReportFieldsHierarchy.LoadFromXml(hierarchyFile);
			}
			catch (System.Exception ex)
			{
				throw new AceException("ReportBuilder constructor failed (configuration file/s is/are missing). It will prevent you from using the FinantialReport control.", ex);
			}
		}

		/// <summary>
		/// The report kind comes from the Comp_kind value of the first row only, so the table needs
		/// at least one row and that value must be a single character, because char.Parse throws
		/// otherwise; an unmapped character gives ReportKind.Undefined.
		/// </summary>
		public List<ReportSection> GetAvailableReportSections(DataTable curCompABalTable)
		{
			ReportKind reportKind = SaConvert.ToReportKind(char.Parse(curCompABalTable.Rows[0]["Comp_kind"].ToString()));
			return m_ReportFieldsHierarchy.GetAvailableReportSections(reportKind);
		}
		/// <summary>
		/// Builds a table with title, depth, FieldProperties, ValFormatter and PercFormatter
		/// columns followed by one string column per balance date, then adds one row, in hierarchy
		/// order, for each hierarchy field of the section that has a definition in m_ReportFields.
		/// </summary>
		public DataTable GetReportSection(ReportSection repSection, DataTable curCompABalTable)
		{
			DataTable reportTable = new DataTable();
			reportTable.Columns.Add("title", typeof(string));
			reportTable.Columns.Add("depth", typeof(int));
			reportTable.Columns.Add("FieldProperties", typeof(DPField));
			reportTable.Columns.Add("ValFormatter", typeof(Formatter));
			reportTable.Columns.Add("PercFormatter", typeof(Formatter));
			if (curCompABalTable.Rows.Count < 1) // if the result set contains no rows we can't get the data.
			{
				// With no source rows the table keeps only its five fixed columns.
				return reportTable;
			}

			// we need to know the report kind for the ReportFieldsHierarchy.GetReportSectionFields
			// will return the proper field set for the report kind.
			ReportKind reportKind = SaConvert.ToReportKind(char.Parse(curCompABalTable.Rows[0]["Comp_kind"].ToString()));

			// Adds one date column per source row, in the order of the source rows.
			foreach (DataRow dr in curCompABalTable.Rows)
			{
				DataColumn dc = new DataColumn();
				dc.DataType = typeof(string);
				DateTime dt;
				
				// Rows whose Date_balance does not parse get no column; the value loop below
				// repeats the same parse, so their values are skipped as well.
				if (DateTimeParser.TryParseExact(dr["Date_balance"].ToString(), out dt))
				{
					// A balance dated 30 June 2005 yields the column "06/05"; the same MM/yy name
					// is used to place values below and matches the names the quarter calculations
					// build.
					dc.ColumnName = dt.ToString("MM/yy");
					reportTable.Columns.Add(dc);
				}
			}

			DPField fldProp;			// specific field properites - field type, etc...
			DataRow r = null;

			// print fields hierarchy for the given report and report-kind.
			ListOfFields flds = m_ReportFieldsHierarchy.GetReportSectionFields(reportKind, repSection);
			// Hierarchy fields with no definition in m_ReportFields are dropped without a row.
			foreach (FieldView f in flds)
			{
				if (m_ReportFields.Fields.TryGetValue(f.FieldName, out fldProp))
				{
					r = reportTable.NewRow();
					string caption;
					// A non-empty CaptionOverrideValue from the hierarchy replaces the field's own
					// caption.
					if (string.IsNullOrEmpty(f.CaptionOverrideValue))
						caption = fldProp.Caption;
					else
						caption = f.CaptionOverrideValue;
					if (caption != null)
						caption += (rx)@"\^" / " ";
					r["title"] = caption;
					r["depth"] = f.Depth;
					r["FieldProperties"] = fldProp;
					r["ValFormatter"] = SAFormatters.Dictionary[fldProp.ValFmt];
					r["PercFormatter"] = SAFormatters.Dictionary[fldProp.PercFmt];

                    // Only balance fields get values in the date columns; other rows leave their
                    // date cells unset and carry just title, depth, properties and formatters.
                    if (m_ReportFields.Fields[f.FieldName].IsBalField)
					{
						// Values are placed under the MM/yy name of each source row's date, so the
						// cells filled are exactly the columns created above.
						foreach (DataRow drBalABal in curCompABalTable.Rows)
						{
							// An exception for one source row is swallowed, which leaves only that
							// date cell unset while the rest of the row is still filled.
							try
							{
								DateTime dt;
								if (DateTimeParser.TryParseExact(drBalABal["Date_balance"].ToString(), out dt))
								{
									object val = "";
									// When the source table has no column for the field, the cell
									// gets an empty string instead of failing the lookup.
									if (curCompABalTable.Columns.Contains(f.FieldName))
										val = drBalABal[f.FieldName];
									r[dt.ToString("MM/yy")] = val;
								}
							}
							catch (Exception)
							{
							}
						}

					}

					reportTable.Rows.Add(r);
				}
			}

			return reportTable;
		}

		/// <summary>
		/// Calculate questers values by substracting the previous quarter from the current (i.e. Jun = Jun - Mar
		/// and annual (i.e. Dec = Dec - Sep).
		/// </summary>
		/// <param name="quartersTable"></param>
		/// <returns></returns>
        public DataTable CalcQuarterdata(DataTable quartersTable)
        {
            // Copies the column names and types of the input, then builds each new row cell by
            // cell from the matching input row; the input table is only read.
            DataTable retTable = new DataTable();
            foreach (DataColumn dc in quartersTable.Columns)
            {
                retTable.Columns.Add(new DataColumn(dc.ColumnName, dc.DataType));
            }
            foreach (DataRow dr in quartersTable.Rows)
            {
                DataRow drNew = retTable.NewRow();
                // The as casts yield null when a cell holds DBNull or another type, and a null
                // here sends the whole row to the copy branch below.
                DPField fldProp = dr["FieldProperties"] as DPField;
                Formatter valFormatter = dr["ValFormatter"] as Formatter;

                foreach (DataColumn dc in quartersTable.Columns)
                {
                    string colName = dc.ColumnName;
                    // check if it's a bad formatted ACC_Field (val==null)
                    // or if it's not ACC_Field (val!=null)
                    // or if it's not a double value
                    if (fldProp == null || valFormatter == null || !fldProp.IsAccField
                         || (valFormatter.GetDataType() != typeof(double)))
                    {
                        // Rows that are not accumulating double-valued fields are copied cell for
                        // cell with no arithmetic.
                        drNew[dc.ColumnName] = dr[dc.ColumnName];
                    }
                    else
                    {


                        // check if the current col is not a quarter, if so, skip the current col
                        if (colName != (rx)@"^(\d+)/(\d+)$")
                        {
                            drNew[dc.ColumnName] = dr[dc.ColumnName];
                            continue;
                        }

                        // check whether we need to do calculations
                        int fldOrder = int.Parse(rx.D1);
                        string year = rx.D2;

                        // A fldOrder of 3 keeps its value unchanged, since it has no earlier
                        // column of the same year to subtract.
                        if (fldOrder == 3)
                        {
                            drNew[dc.ColumnName] = dr[dc.ColumnName];
                            continue;
                        }
                        // Steps back three months in the same year: with fldOrder 9 and year "05",
                        // subCol becomes "06/05", and 240 in the current cell less 150 there gives
                        // 90.
                        fldOrder -= 3;

                        string subCol = string.Format("0{0}/{1}", fldOrder, year);
                        // skip if the column we substract from is missing
                        if (quartersTable.Columns.IndexOf(subCol) < 0)
                        {
                            // Without the earlier column the cell becomes an empty string rather
                            // than a copy of the accumulated value.
                            drNew[dc.ColumnName] = "";
                            continue;
                        }
                        // Both values are read from the input row, not from drNew, so each result
                        // is its accumulated value less the previous accumulated value, and
                        // differences already computed never feed into later ones.
                        double fromVal = Aoc.Misc.Misc.ConvertToDouble(dr[dc.ColumnName]);
                        double subVal = Aoc.Misc.Misc.ConvertToDouble(dr[subCol]);
                        object val = "";
                        // If either value converts to NaN the cell stays an empty string.
                        if (!double.IsNaN(fromVal) && !double.IsNaN(subVal))  {val = fromVal - subVal; }

                        drNew[dc.ColumnName] = val;
                    }
                }
                retTable.Rows.Add(drNew);
            }

            return retTable;
        }

		/// <summary>
		/// Calc 4 Quarters values by adding the rest of the last year to the current quarter. The rest of
		/// the last year is the last annual balance less the same quarter of the last year, i.e.
		/// Sep/2005 = Sep/2005 + Dec/2004 - Sep/2004
		/// </summary>
		/// <param name="quartersTable"></param>
		/// <returns></returns>
		public DataTable Calc4Quartersdata(DataTable quartersTable)
		{
			// Follows the same schema copy and row walk as CalcQuarterdata, but missing results
			// are written as DBNull instead of an empty string.
			DataTable retTable = new DataTable();
			foreach (DataColumn dc in quartersTable.Columns)
			{
				retTable.Columns.Add(new DataColumn(dc.ColumnName, dc.DataType));
			}
			foreach (DataRow dr in quartersTable.Rows)
			{
				DataRow drNew = retTable.NewRow();
				DPField fldProp = dr["FieldProperties"] as DPField;
				Formatter valFormatter = dr["ValFormatter"] as Formatter;

				foreach (DataColumn dc in quartersTable.Columns)
				{
					string colName = dc.ColumnName;
					// check if it's a bad formatted ACC_Field (val==null)
					// or if it's not ACC_Field (val!=null)
					// or if it's not a double value
					if (fldProp == null || valFormatter == null || !fldProp.IsAccField
						 || (valFormatter.GetDataType() != typeof(double)))
					{
						drNew[dc.ColumnName] = dr[dc.ColumnName];
						continue;
					}

					// check if the current col is not a quarter, if so, skip the current col
					if (colName != (rx)@"^(\d+)/(\d+)$")
					{
						drNew[dc.ColumnName] = dr[dc.ColumnName];
						continue;
					}

					// Stete the current value
					double currVal = Aoc.Misc.Misc.ConvertToDouble(dr[dc.ColumnName]);
					if (double.IsNaN(currVal))
					{
						// A current value that converts to NaN leaves the result DBNull without
						// looking at last year's columns.
						drNew[dc.ColumnName] = DBNull.Value;
						continue;
					}

					// Check if we need to do calculations - ignore annual
					int fldOrder = int.Parse(rx.D1);
					string year = rx.D2;
					int tmpYear = int.Parse(year);
					// December columns already cover a full year and are copied unchanged.
					if (fldOrder == 12)
					{
						drNew[dc.ColumnName] = dr[dc.ColumnName];
						continue;
					}
					// Moves to last year and pads it back to two digits: "05" becomes 4 and then
					// "04", matching the MM/yy column names.
					tmpYear--;
					year = tmpYear.ToString();
					if (tmpYear < 10)
					{
						year = "0" + year;
					}

					// Calc same quarter of last year col name and last year annual
					string currCol = string.Format("0{0}/{1}", fldOrder, year);
					string lastCol = string.Format("12/{0}", year);

					double lastYearV = Double.NaN;
					double currColV = Double.NaN;
					if (quartersTable.Columns.IndexOf(lastCol) >= 0)
					{
						lastYearV = Aoc.Misc.Misc.ConvertToDouble(dr[lastCol]);
					}

					if (quartersTable.Columns.IndexOf(currCol) >= 0)
					{
						currColV = Aoc.Misc.Misc.ConvertToDouble(dr[currCol]);
					}

					// A column that is absent leaves its value NaN, so a result is written only
					// when both last year's December column and last year's same-month column
					// exist and convert.
					if ((double.IsNaN(lastYearV) || double.IsNaN(currColV)))
					{
						drNew[dc.ColumnName] = DBNull.Value; // either the current or last balances missing, this one is missing too.
						continue;
					}

					// Example: 09/05 holds 80, 12/04 holds 200 and 09/04 holds 120, so remain is
					// 80 and the cell becomes 160.
					double remain = lastYearV - currColV;
					drNew[dc.ColumnName] = currVal + remain;

				}
				retTable.Rows.Add(drNew);
			}

			return retTable;
		}

		// builds a table with a row for each known field and a column for each balance date.
		public DataTable GetQuartesCompBalTable(DataTable curCompABalTable, out Dictionary<string, int> rowNameToIndex)
		{
			// Unlike GetReportSection, rows come from the source table's own columns rather than
			// from the hierarchy, and only FieldProperties and ValFormatter come before the date
			// columns, so this table has no title or depth.
			DataTable retTable = new DataTable();
			retTable.Columns.Add("FieldProperties", typeof(DPField));
			retTable.Columns.Add("ValFormatter", typeof(Formatter));
			foreach (DataRow dr in curCompABalTable.Rows)
			{
				DataColumn dc = new DataColumn();
				dc.DataType = typeof(string);
				DateTime dt;
				// Date columns are added exactly as in GetReportSection; a row whose Date_balance
				// does not parse contributes no column and no values.
				if (DateTimeParser.TryParseExact(dr["Date_balance"].ToString(), out dt))
				{
					dc.ColumnName = dt.ToString("MM/yy");
					retTable.Columns.Add(dc);
				}
			}

			// Maps each added field name, in lower case, to its row index; FillRatiosValues uses
			// it through GetFieldRowValue to read this table or one derived from it by the Calc
			// methods, which keep the row order.
			rowNameToIndex = new Dictionary<string, int>();

			foreach (DataColumn dc in curCompABalTable.Columns)
			{
				DataRow dr = retTable.NewRow();
				string fldName = dc.ColumnName;
				DPField fldProp = null;
				// Date_balance and any column without a definition in m_ReportFields get no row;
				// the row just created is never added to the table.
				if (fldName == "Date_balance" || !m_ReportFields.Fields.TryGetValue(fldName, out fldProp))
					continue;
				
				dr["FieldProperties"] = fldProp;
				if (fldProp != null)
				{
					Formatter fmt = null;
					// A field whose ValFmt has no formatter keeps ValFormatter as DBNull, which
					// the Calc methods read as null, so they copy that row unchanged.
					if (SAFormatters.Dictionary.TryGetValue(fldProp.ValFmt, out fmt))
					{
						dr["ValFormatter"] = fmt;
					}
				}
				foreach (DataRow drBalABal in curCompABalTable.Rows)
				{
					// Exceptions for one source row are swallowed, so a failing row leaves only
					// its own cell unset.
					try
					{
						DateTime dt;
						if (DateTimeParser.TryParseExact(drBalABal["Date_balance"].ToString(), out dt))
						{
							// Unlike GetReportSection, no check for the source column is made
							// here, because the row is built from that very column.
							object val = "";
							val = drBalABal[fldName];
							dr[dt.ToString("MM/yy")] = val;
						}
					}
					catch (Exception)
					{
					}
				}
				retTable.Rows.Add(dr);
				// The index is Rows.Count - 1 because the row was just appended; the key is
				// lowered so that lookups need not match the column's casing.
				rowNameToIndex.Add(fldName.ToLower(), retTable.Rows.Count - 1);
			}

			return retTable;
		}

		/// <summary>
		/// Fills ratio rows in place: for each row with a DPField, each month column gets a ratio
		/// chosen by the field's DBField, with inputs read from allTable through rowNameToIndex
		/// under the same column name. The same ratiosTable instance is returned.
		/// </summary>
		public DataTable FillRatiosValues(DataTable ratiosTable, DataTable allTable, Dictionary<string, int> rowNameToIndex, PeriodKind periodKind)
		{
            foreach (DataRow dr in ratiosTable.Rows)
            {
                DPField fldProp = dr["FieldProperties"] as DPField;
                // Rows without field properties, including rows whose cell holds DBNull, are left
                // as they are.
                if (fldProp == null)
                    continue;
                foreach (DataColumn dc in ratiosTable.Columns)
                {
                    if (dc.ColumnName != (rx)@"^(\d+)/(\d+)$")
                        continue;
                    int m = int.Parse(rx.D1);
                    // mult is the factor MonthToMult gives for m and periodKind; ratios that use
                    // it scale a period figure by it, such as 2 for month 6 under a period kind
                    // other than CalcQuarter or CalcYearly.
                    double mult = MonthToMult(m, periodKind);
                    try
                    {
                        // obj stays null when DBField matches no case, and it is still passed to
                        // the cell below.
                        object obj = null;
                        switch (fldProp.DBField)
                        {
                            case "r_profit_before_tax2sh":
                                {
                                    double v1 = GetFieldRowValue(rowNameToIndex, "Profit_before_tax", allTable, dc.ColumnName);
                                    double v2 = GetFieldRowValue(rowNameToIndex, "Shareholder_equity", allTable, dc.ColumnName);
                                    obj = v1 / v2 * mult;
                                }
                                break;
                            case "r_net2tot_bal":
                                {
                                    double v1 = GetFieldRowValue(rowNameToIndex, "Net_earnings", allTable, dc.ColumnName);
                                    double v2 = GetFieldRowValue(rowNameToIndex, "Total_balance", allTable, dc.ColumnName);
                                    obj = v1 / v2 * mult;
                                }
                                break;
                            case "r_cust_cycle":
                                {
                                    double v1 = GetFieldRowValue(rowNameToIndex, "Revenues", allTable, dc.ColumnName);
                                    double v2 = GetFieldRowValue(rowNameToIndex, "Customer", allTable, dc.ColumnName);
                                    obj = v1 / v2 * mult;
                                }
                                break;
                            case "r_recv_n_cust_days":
                                {
                                    double v1 = GetFieldRowValue(rowNameToIndex, "Revenues", allTable, dc.ColumnName);
                                    double v2 = GetFieldRowValue(rowNameToIndex, "Customer", allTable, dc.ColumnName);
                                    double v3 = GetFieldRowValue(rowNameToIndex, "Receivable", allTable, dc.ColumnName);
                                    // Receivable and Customer are summed before dividing, so if
                                    // either one is missing the result is NaN.
                                    obj = 365 * (v3 + v2) / (v1 * mult);
                                }
                                break;
                            case "r_ROA":
                                {
                                    double v1 = GetFieldRowValue(rowNameToIndex, "Revenues", allTable, dc.ColumnName);
                                    double v2 = GetFieldRowValue(rowNameToIndex, "Total_balance", allTable, dc.ColumnName);
                                    obj = v1 / v2 * mult;
                                }
                                break;
                            case "r_inventory2cost_sales":
                                {
                                    double v1 = GetFieldRowValue(rowNameToIndex, "Cost_of_sales", allTable, dc.ColumnName);
                                    double v2 = GetFieldRowValue(rowNameToIndex, "Inventory", allTable, dc.ColumnName);
                                    obj = v1 / v2 * mult;
                                }
                                break;
                            case "r_recv_days":
                                {
                                    // Example: Revenues 500 and Receivable 100 with mult 2 give
                                    // 365 * 100 / (500 * 2) = 36.5.
                                    double v1 = GetFieldRowValue(rowNameToIndex, "Revenues", allTable, dc.ColumnName);
                                    double v2 = GetFieldRowValue(rowNameToIndex, "Receivable", allTable, dc.ColumnName);
                                    obj = 365 * v2 / (v1 * mult);
                                }
                                break;
                            case "r_net_profit":
                                {
                                    double v1 = GetFieldRowValue(rowNameToIndex, "Net_earnings", allTable, dc.ColumnName);
                                    double v2 = GetFieldRowValue(rowNameToIndex, "Revenues", allTable, dc.ColumnName);
                                    obj = (v1 / v2);
                                }
                                break;
                            case "r_oper_profit":
                                {
                                    double v1 = GetFieldRowValue(rowNameToIndex, "Oper_profit", allTable, dc.ColumnName);
                                    double v2 = GetFieldRowValue(rowNameToIndex, "Revenues", allTable, dc.ColumnName);
                                    obj = (v1 / v2);
                                }
                                break;
                            case "r_gross_profit":
                                {
                                    double v1 = GetFieldRowValue(rowNameToIndex, "Gross_profit", allTable, dc.ColumnName);
                                    double v2 = GetFieldRowValue(rowNameToIndex, "Revenues", allTable, dc.ColumnName);
                                    obj = (v1 / v2);
                                }
                                break;
                            case "r_dividend2net":
                                {
                                    double v1 = GetFieldRowValue(rowNameToIndex, "CF_dividend", allTable, dc.ColumnName);
                                    double v2 = GetFieldRowValue(rowNameToIndex, "Net_earnings", allTable, dc.ColumnName);
                                    obj = (v1 / v2);
                                }
                                break;
                            case "r_liq2revenues":
                                {
                                    double v1 = GetFieldRowValue(rowNameToIndex, "Securities_and_cash", allTable, dc.ColumnName);
                                    double v2 = GetFieldRowValue(rowNameToIndex, "Revenues", allTable, dc.ColumnName);
                                    obj = (v1 / (v2 * mult));
                                }
                                break;
                            case "r_liq2tot_bal":
                                {
                                    double v1 = GetFieldRowValue(rowNameToIndex, "Securities_and_cash", allTable, dc.ColumnName);
                                    double v2 = GetFieldRowValue(rowNameToIndex, "Total_balance", allTable, dc.ColumnName);
                                    obj = v1 / v2;
                                }
                                break;
                            case "r_dividend":
                                {
                                    // The absolute value is taken so that the sign of CF_dividend
                                    // does not change the sign of the result.
                                    double v1 = Math.Abs(GetFieldRowValue(rowNameToIndex, "CF_dividend", allTable, dc.ColumnName));
                                    double v2 = GetFieldRowValue(rowNameToIndex, "cNa_market_val", allTable, dc.ColumnName);
                                    obj = (v1 / v2);
                                }
                                break;
                            case "r_debt":
                                {
                                    double v1 = GetFieldRowValue(rowNameToIndex, "Oper_profit", allTable, dc.ColumnName);
                                    double v2 = GetFieldRowValue(rowNameToIndex, "Finance_expenses", allTable, dc.ColumnName);
                                    obj = v1 / v2;
                                }
                                break;
                            case "r_fast":
                                {
                                    double v1 = GetFieldRowValue(rowNameToIndex, "Curr_asset", allTable, dc.ColumnName);
                                    double v2 = GetFieldRowValue(rowNameToIndex, "Inventory", allTable, dc.ColumnName);
                                    double v3 = GetFieldRowValue(rowNameToIndex, "Curr_liability", allTable, dc.ColumnName);
                                    obj = ((v1 - v2) / v3);
                                }
                                break;
                            case "r_curr":
                                {
                                    double v1 = GetFieldRowValue(rowNameToIndex, "Curr_asset", allTable, dc.ColumnName);
                                    double v2 = GetFieldRowValue(rowNameToIndex, "Curr_liability", allTable, dc.ColumnName);
                                    obj = (v1 / v2);
                                }
                                break;
                            case "r_liq":
                                {
                                    double v1 = GetFieldRowValue(rowNameToIndex, "Securities_and_cash", allTable, dc.ColumnName);
                                    double v2 = GetFieldRowValue(rowNameToIndex, "Curr_liability", allTable, dc.ColumnName);
                                    obj = (v1 / v2);
                                }
                                break;
                            case "r_liq2total":
                                {
                                    double v1 = GetFieldRowValue(rowNameToIndex, "Curr_asset", allTable, dc.ColumnName);
                                    double v2 = GetFieldRowValue(rowNameToIndex, "Curr_liability", allTable, dc.ColumnName);
                                    double v3 = GetFieldRowValue(rowNameToIndex, "Total_balance", allTable, dc.ColumnName);
                                    obj = ((v1 - v2) / v3);
                                }
                                break;
                            case "r_book2total":
                                {
                                    double v1 = GetFieldRowValue(rowNameToIndex, "Shareholder_equity", allTable, dc.ColumnName);
                                    double v2 = GetFieldRowValue(rowNameToIndex, "Total_balance", allTable, dc.ColumnName);
                                    obj = (v1 / v2);
                                }
                                break;
                            case "r_total2libal":
                                {
                                    double v1 = GetFieldRowValue(rowNameToIndex, "Curr_liability", allTable, dc.ColumnName);
                                    double v2 = GetFieldRowValue(rowNameToIndex, "Long_term_liabl", allTable, dc.ColumnName);
                                    double v3 = GetFieldRowValue(rowNameToIndex, "Shareholder_equity", allTable, dc.ColumnName);
                                    obj = ((v1 + v2) / v3);
                                }
                                break;
                            case "r_net2book":
                                {
                                    double v1 = GetFieldRowValue(rowNameToIndex, "Net_earnings", allTable, dc.ColumnName);
                                    double v2 = GetFieldRowValue(rowNameToIndex, "Shareholder_equity", allTable, dc.ColumnName);
                                    obj = (v1 * (mult) / v2);
                                }
                                break;
                            case "r_his_pe_flow":
                                {
                                    double v2 = GetFieldRowValue(rowNameToIndex, "cNa_market_val", allTable, dc.ColumnName);
                                    double v3 = GetFieldRowValue(rowNameToIndex, "CF_oper_act", allTable, dc.ColumnName);
                                    obj = (v2 / (v3 * mult));
                                }
                                break;
                            case "r_flow2intrest":
                                {
                                    double v2 = GetFieldRowValue(rowNameToIndex, "CF_oper_act", allTable, dc.ColumnName);
                                    double v1 = GetFieldRowValue(rowNameToIndex, "Finance_expenses", allTable, dc.ColumnName);
                                    obj = (v2 / v1);
                                }
                                break;
                            case "r_flow2total":
                                {
                                    double v2 = GetFieldRowValue(rowNameToIndex, "CF_oper_act", allTable, dc.ColumnName);
                                    double v1 = GetFieldRowValue(rowNameToIndex, "Total_balance", allTable, dc.ColumnName);
                                    obj = (v2 * mult / v1);
                                }
                                break;
                            case "r_flow2rev":
                                {
                                    double v2 = GetFieldRowValue(rowNameToIndex, "CF_oper_act", allTable, dc.ColumnName);
                                    double v1 = GetFieldRowValue(rowNameToIndex, "Revenues", allTable, dc.ColumnName);
                                    obj = (v2 / v1);
                                }
                                break;
                            case "r_pe_revenues":
                                {
                                    double v2 = GetFieldRowValue(rowNameToIndex, "cNa_market_val", allTable, dc.ColumnName);
                                    double v1 = GetFieldRowValue(rowNameToIndex, "Revenues", allTable, dc.ColumnName);
                                    obj = (v2 / (v1 * mult));
                                }
                                break;
                            case "r_pe_asset":
                                {
                                    bool subtractMinotityInterests = false;
                                    double v3 = GetFieldRowValue(rowNameToIndex, "cNa_market_val", allTable, dc.ColumnName);
                                    double v1 = GetFieldRowValue(rowNameToIndex, "Shareholder_equity", allTable, dc.ColumnName);
                                    if (subtractMinotityInterests)
                                    {
                                        double v2 = GetFieldRowValue(rowNameToIndex, "Minority_interest", allTable, dc.ColumnName);
                                        if (double.IsNaN(v2)) v2 = 0;
                                        v1 = v1 - v2;
                                    }
                                    obj = (v3 / v1);
                                }
                                break;
                            case "r_pe_oper":
                                {
                                    double v3 = GetFieldRowValue(rowNameToIndex, "cNa_market_val", allTable, dc.ColumnName);
                                    double v1 = GetFieldRowValue(rowNameToIndex, "Oper_profit", allTable, dc.ColumnName);
                                    obj = (v3 / (v1 * mult));
                                }
                                break;
                            case "r_pe_profit":
                                {
                                    double v3 = GetFieldRowValue(rowNameToIndex, "cNa_market_val", allTable, dc.ColumnName);
                                    double v1 = GetFieldRowValue(rowNameToIndex, "Net_earnings", allTable, dc.ColumnName);
                                    double v4 = GetFieldRowValue(rowNameToIndex, "Uncosolidated_part", allTable, dc.ColumnName);
                                    // A missing Net_earnings forces NaN, while a missing
                                    // Uncosolidated_part counts as zero.
                                    if (double.IsNaN(v1))
                                    {
                                        obj = double.NaN;
                                    }
                                    else
                                    {
                                        if (double.IsNaN(v4)) v4 = 0;
                                        // Example: market value 1000, Net_earnings 60,
                                        // Uncosolidated_part 10 and mult 2 give 1000 / (50 * 2) =
                                        // 10.
                                        obj = (v3 / ((v1-v4) * mult));
                                    }
                                }
                                break;
                        }
                        // Division by zero on doubles gives infinity or NaN rather than throwing,
                        // so such values reach the cell and are not handled by the catch below.
                        dr[dc.ColumnName] = obj;
                    }
                    catch (Exception)
                    {
                        // A failing cell is logged with its DBField and left as it was, and the
                        // loop goes on with the next column.
                        Logger.WriteVerbose("failed to calc ratio field {0}", fldProp.DBField);
                    }
                }

            }
            return ratiosTable;
		}

		/// <summary>
		/// Returns the scaling factor used by FillRatiosValues: 4 for every month under CalcQuarter
		/// and 1 under CalcYearly; otherwise 12 divided by the month for the quarter-end months, so
		/// that 9 gives 4/3, and 4 for any other month.
		/// </summary>
		private double MonthToMult(int m, PeriodKind periodKind)
		{
			if (periodKind == PeriodKind.CalcQuarter)
				return 4;
			if (periodKind == PeriodKind.CalcYearly)
				return 1;
			switch (m)
			{
				case (3): return 4;
				case (6): return 2;
				case (9): return 4.0 / 3;
				case (12): return 1;
			}
			return 4;
		}

		/// <summary>
		/// Reads the value of field fld in column colName through the row index in rowNameToIndex,
		/// lowering fld to match the keys built by GetQuartesCompBalTable. NaN stands for every
		/// kind of absence: an empty name, an unknown field, an index past the table's rows, or an
		/// exception while reading the cell, such as a missing column.
		/// </summary>
		private static double GetFieldRowValue(Dictionary<string, int> rowNameToIndex, string fld, System.Data.DataTable table, string colName)
		{
			int rIndex = -1;
			if (string.IsNullOrEmpty(fld) || 
				!rowNameToIndex.TryGetValue(fld.ToLower(), out rIndex) || 
				table.Rows.Count <= rIndex)
				return double.NaN;
			DataRow dr = table.Rows[rIndex];
			try
			{
				return Aoc.Misc.Misc.ConvertToDouble(dr[colName]);
			}
			catch
			{
				return double.NaN;
			}
		}
	}
}

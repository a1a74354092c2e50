/*
 * Converts between ReportSection and ReportKind values and their Hebrew labels or one-letter
 * codes, and between quarter-end dates and a running quarter index counted from 1980.
 */
using System;
using System.Collections.Generic;
using Aoc;

namespace Solvelin.Ace.UI
{
	public class SaConvert
	{
		/// <summary>
		/// Unknown labels, null included, map to ReportSection.Undefined.
		/// </summary>
		public static ReportSection ToReportSection(string value)
		{
			switch (value)
			{
				case "מאזן": return ReportSection.Balance;
				case "תזרים": return ReportSection.Cashflow;
				case "הון": return ReportSection.Capital;
				case "רוה\"ס": return ReportSection.ProfitAndLoss;
				case "יחסים": return ReportSection.Ratios;
				case "תמצית": return ReportSection.Summary;
				default:
					return ReportSection.Undefined;
			}
		}

		/// <summary>
		/// Reverses ToReportSection for the six named sections; any other value, Undefined
		/// included, gets a fallback label that ToReportSection maps back to Undefined.
		/// </summary>
		public static string ToHebrewString(ReportSection repSec)
		{
			switch (repSec)
			{
				case ReportSection.Balance: return "מאזן";
				case ReportSection.Capital: return "הון";
				case ReportSection.Cashflow: return "תזרים";
				case ReportSection.ProfitAndLoss: return "רוה\"ס";
				case ReportSection.Ratios: return "יחסים";
				case ReportSection.Summary: return "תמצית";
				default:
					return "לא מוגדר";
			}
		}

		/// <summary>
		/// Decodes the one-character Comp_kind value that ReportBuilder reads; any other character
		/// gives ReportKind.Undefined.
		/// </summary>
		public static ReportKind ToReportKind(char value)
		{
			switch (value)
			{
				 
				case 'ר': return ReportKind.Regular;
				case 'ב': return ReportKind.Bank;
				case 'ש': return ReportKind.Investments;
				case 'ט': return ReportKind.Insurance;
				case '*': return ReportKind.Mutual;
				case 'ח': return ReportKind.Oil;
				case 'נ': return ReportKind.RealEstate;
				default:
					return ReportKind.Undefined;
			}
		}

		public static List<ReportKind> ToReportKind(string values)
		{
			List<ReportKind> lst = new List<ReportKind>();
			// Yields one entry per character in order, keeping duplicates and Undefined entries.
			foreach(char c in values.ToCharArray())
			{
				lst.Add(ToReportKind(c));
			}

			return lst;
		}


		/// <summary>
		/// instead of using that hack I sould have create new column int the DB for indexing
		/// quaeters. Since this is how it was done there is no choice but to follow it.
		/// </summary>
		/// <param name="dt"></param>
		/// <returns></returns>
		public static int ToQuarter(DateTime dt)
		{
			// DateTime.MinValue maps to 0, which is also the index that ToDate turns into 31 March
			// 1980.
			if (dt == DateTime.MinValue)
			{
				return 0;
			}
			// Any other date must be the last day of a quarter, or an exception is thrown.
			if ((dt.Month == 3 && dt.Day == 31) ||
				(dt.Month == 6 && dt.Day == 30) ||
				(dt.Month == 9 && dt.Day == 30) ||
				(dt.Month == 12 && dt.Day == 31))
				{}
			else
				throw new Exception("bad index date");

			// Example: 30 June 2005 gives (2005 - 1980) * 4 + 6 / 3 - 1 = 101.
			int quarter = (dt.Year - 1980) * 4 + dt.Month / 3 - 1;
			return quarter;
		}

		public static DateTime ToDate(int quarter)
		{
			// Reverses ToQuarter: 101 gives year 1980 + 25 = 2005, month ((101 % 4) + 1) * 3 = 6
			// and day 30.
			int year = 1980 + quarter / 4;
			int currMonth = ((quarter % 4) + 1) * 3;
			int currDay = (currMonth == 3 ||currMonth==12) ? 31 : 30;
			DateTime dt = new DateTime(year, currMonth, currDay);
			return dt;
		}
	}
}

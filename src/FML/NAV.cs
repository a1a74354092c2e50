/*
 * A formula that reads the NAV series for ITEM under an internal name built from ITEM and the
 * fixed id. It formats the values with digit grouping and no decimals, stores the item's caption
 * in the CAP parameter, and clears the formula name.
 */
using System;
using Easychart.Finance;
using Easychart.Finance.DataProvider;
using Solvelin.Ace;

namespace FML
{
	public class Nav : FormulaBase, IAceFormulaBase
	{
		string m_Id = "NAV";
		string m_Text = string.Empty;

		public Nav()
		{
			AddParam("ITEM", "", "", "", FormulaParamType.Both);
			this.ITEM = "";

			AddParam("CAP", "", "", "", FormulaParamType.Both);
			this.CAP = "";

		}
		public override string LongName
		{
			get { return "NAV"; }
		}

		public override FormulaPackage Run(IDataProvider dp)
		{
			this.DataProvider = dp;

			FormulaData rv = GetFormulaData(dp, ItemC.GetInternalFormulaName(ITEM, m_Id));
			rv.SetAttrs("Normal,HighQuality,MainTransform");
			rv.Name = "שער יחידה NAV";
			// With "#,###", for example, 1234.6 is shown as 1,235.
			rv.Format = "#,###";

			// CAP is recalculated on every Run from ITEM, so any value set earlier is overwritten.
			SetParam("CAP", ItemC.GetItemCaption(ITEM));
			SETNAME(string.Empty);

			return new FormulaPackage(rv);
		}
		public string CAP;


		public string ITEM = "";

		#region IAceFormulaBase Members

		public bool IsDependOnMain
		{
			get { return true; }
		}

		public int DependOnItemAtIndex
		{
			get { return Int32.MinValue; }
		}

		public bool IsEditable
		{
			get { return true; }
		}
		#endregion

		public bool IsInternal
		{
			get { return false; }
		}
		/// <summary>
		/// When m_Text is empty, the text is a fixed label followed by the caption of ITEM.
		/// </summary>
		public string Text
		{
			get
			{
				if (string.IsNullOrEmpty(m_Text))
				{
					return string.Format("שער יחידה NAV: {0}", ItemC.GetItemCaption(ITEM));
				}
				else
				{
					return m_Text;
				}
			}
		}
	}
}

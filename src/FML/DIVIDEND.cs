/*
 * A formula that reads the dividend series for ITEM under an internal name built from ITEM and
 * LongName, centres it, and draws the static Image with DRAWIMAGE for the resulting data.
 */
using Easychart.Finance;
using Easychart.Finance.DataProvider;
using Solvelin.Ace;

namespace FML
{
	public class DIVIDEND : FormulaBase
	{
		public DIVIDEND()
		{
			AddParam("ITEM", "629014", "", "", FormulaParamType.Both);
			this.ITEM = "";
		}

		public override string LongName
		{
			get { return "DIVIDEND"; }
		}

		public override FormulaPackage Run(IDataProvider dp)
		{
			DataProvider = dp;

			var fd = GetFormulaData(dp, ItemC.GetInternalFormulaName(ITEM, LongName));
			fd.Name = "Dividend";
			fd.Align = FormulaAlign.Center;
			fd.VAlign = VerticalAlign.Center;
			return new FormulaPackage(DRAWIMAGE(IF(fd != double.NaN
				, true
				, false), fd, Image));
		}

		/// <summary>
		/// Static, so every DIVIDEND instance draws the same picture.
		/// </summary>
		public static System.Drawing.Image Image { get; set; }

		public string ITEM = "629014";

		public override string ToString()
		{
			return "";
		}
	}
}

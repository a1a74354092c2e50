/*
 * Defines chart formulas that each produce one series: a symbol's closing prices (ItemC, ItemCP),
 * a percent change from a fixed base (CHP), the main close minus or divided by another symbol's
 * close (ItemDiff, ItemDiv), or a series fetched by a composed internal name. Each Run sets
 * DataProvider from its argument, builds the series, sets its display attributes and name, and
 * returns it in a FormulaPackage. ItemC also holds a static, thread-safe map from symbol to
 * display name. AddSymbolName fills that map, and the classes read it through GetItemCaption for
 * their captions. Internal names are composed as "COMPARE(item.id)" by GetInternalFormulaName,
 * using each class's fixed m_Id.
 */
using System;
using Easychart.Finance;

namespace FML
{
	/// <summary>
	/// Item_C 的摘要说明。
	/// </summary>
	public class ItemC : FormulaBase, IAceFormulaBase
	{
		/// <summary>
		/// Holds the symbol whose close series Run draws. It has the same name as the "StockCode"
		/// parameter registered in the constructor.
		/// </summary>
		public string STOCKCODE = "";
		/// <summary>
		/// ItemC
		/// </summary>
		public ItemC()
		{
			// Registers a Symbol-type parameter with a default symbol of "^DJI".
			AddParam("StockCode", "^DJI", "0", "0", "", FormulaParamType.Symbol);
		}

		/// <summary>
		/// Run
		/// </summary>
		/// <param name="DP"></param>
		/// <returns></returns>
		public override FormulaPackage Run(Easychart.Finance.DataProvider.IDataProvider DP) 
		{
			// DataProvider is assigned before any series is read in this method, so the series
			// below come from the provider given to this run.
			DataProvider=DP;
			// Takes the "C" (close) series of the symbol in STOCKCODE, not the main chart's close.
			FormulaData RT=FML(STOCKCODE,"C");
			RT.SetAttrs("FirstDataOfView,HighQuality,MainTransform");
            // The caption is cached in m_Text, so Text returns the same caption that SETNAME gave
            // the chart.
            m_Text = GetItemCaption(STOCKCODE);
			SETNAME(m_Text);
			return new FormulaPackage(new FormulaData[] {RT}, "");
		}
		/// <summary>
		/// LongName
		/// </summary>
		public override string LongName 
		{
			get
			{
				return "Item Rates";
			}
		}
		/// <summary>
		/// Description
		/// </summary>
		public override string Description 
		{
			get
			{
				return "";
			}
		}

        /// <summary>
        /// The map is static, so every formula instance and every thread shares it. Entries stay
        /// for the life of the process.
        /// </summary>
        private static System.Collections.Concurrent.ConcurrentDictionary<string,string> SymbolToName = new System.Collections.Concurrent.ConcurrentDictionary<string,string>();
        /// <summary>
        /// Adds each item's symbol and name in array order, so a later duplicate symbol overwrites
        /// an earlier one. A null array throws.
        /// </summary>
        public static void AddSymbolsName(Aoc.Core.ItemInfo[] items)
        {
            for (int i = 0; i < items.Length; i++)
            {
                AddSymbolName(items[i].Symbol, items[i].Name);
            }
        }

        public static void AddSymbolName(string symbol, string name)
        {
            // An entry with an empty or null symbol or name is ignored, so no caption can be set
            // to an empty string.
            if (string.IsNullOrEmpty(symbol) ||
                string.IsNullOrEmpty(name)) return;

            // The indexer inserts the entry, or overwrites the existing name for the same symbol.
            SymbolToName[symbol] = name;
        }

        /// <summary>
        /// Falls back to the symbol itself when no name is known. Example: if "ABC" is mapped to
        /// "Abc Ltd", it returns "Abc Ltd"; an unknown "XYZ" returns "XYZ"; null or "" returns "".
        /// </summary>
        public static string GetItemCaption(string symbol)
        {
            if (string.IsNullOrEmpty(symbol)) return string.Empty;
            string name;
            if (!SymbolToName.TryGetValue(symbol, out name)) return symbol;
            return name;
        }

        /// <summary>
        /// Joins item and id with a dot. Example: ("ABC", "RATES") gives "ABC.RATES"; with an empty
        /// id, ("ABC", "") gives "ABC".
        /// </summary>
        public static string GetInternalFormulaCode(string item, string id)
        {
            if (string.IsNullOrEmpty(id)) return string.Format("{0}", item);
            return string.Format("{0}.{1}", item, id);
        }

        /// <summary>
        /// Wraps the code in COMPARE(). Example: ("ABC", "IV") gives "COMPARE(ABC.IV)". The classes
        /// below pass this name to GetFormulaData.
        /// </summary>
        public static string GetInternalFormulaName(string item, string id)
        {
            return string.Format("COMPARE({0})", GetInternalFormulaCode(item, id));
        }

        public bool IsDependOnMain
        {
            get { return false; }
        }

        public int DependOnItemAtIndex
        {
            // Returns int.MinValue here and in the other classes, except ItemDiff and ItemDiv,
            // which return 1.
            get { return int.MinValue; }
        }

        public bool IsEditable
        {
            get { return false; }
        }

        private string m_Text = string.Empty;
        public bool IsInternal { get { return false; } }
        /// <summary>
        /// Before Run has set m_Text, the caption is looked up again from the current STOCKCODE.
        /// </summary>
        public string Text { get { return string.IsNullOrEmpty(m_Text) ? GetItemCaption(STOCKCODE) : m_Text; } }
    }
	/// <summary>
	/// Item_CP 的摘要说明。
	/// </summary>
	public class ItemCP : FormulaBase, IAceFormulaBase
	{
		/// <summary>
		/// Passed to RT.PercentView in Run. Its range, 0 to 9999999999, is registered in the
		/// constructor.
		/// </summary>
		public double BASERATE;
		public string STOCKCODE = "";
		/// <summary>
		/// ItemCP
		/// </summary>
		public ItemCP() 
		{
			AddParam("StockCode", "^DJI", "0", "0", "", FormulaParamType.Symbol);
			AddParam("BaseRate", 0D, 0D, 9999999999D);
		}
		/// <summary>
		/// Run
		/// </summary>
		/// <param name="DP"></param>
		/// <returns></returns>
		public override FormulaPackage Run(Easychart.Finance.DataProvider.IDataProvider DP) 
		{
			DataProvider=DP;
			FormulaData RT=FML(STOCKCODE,"C");
			// Unlike ItemC, which uses FirstDataOfView, this class sets PercentView from BASERATE.
			RT.PercentView=BASERATE;
			RT.SetAttrs("PercentView,HighQuality,MainTransform");
			// Uses ItemC's shared symbol map, so names added through ItemC.AddSymbolName also
			// label this class.
			m_Text = ItemC.GetItemCaption(STOCKCODE);
			SETNAME(m_Text);
			return new FormulaPackage(new FormulaData[] {RT}, "");
		}
		/// <summary>
		/// LongName
		/// </summary>
		public override string LongName 
		{
			get
			{
				return "Item ChP";
			}
		}

		/// <summary>
		/// Description
		/// </summary>
		public override string Description 
		{
			get
			{
				return "";
			}
		}

		private string m_Text = string.Empty;
		public bool IsDependOnMain
		{
			get { return false; }
		}
		
		public int DependOnItemAtIndex
		{
			get { return int.MinValue; }
		}

		public bool IsEditable
		{
			get { return false; }
		}

		public bool IsInternal { get { return false; } }
		public string Text { get { return string.IsNullOrEmpty(m_Text) ? ItemC.GetItemCaption(STOCKCODE) : m_Text; } }
    }
	/// <summary>
	/// CHP 的摘要说明。
	/// </summary>
	public class CHP : FormulaBase
	{
		/// <summary>
		/// The base value for the percent change. While it is 0, every output point is NaN.
		/// </summary>
		private double BASE = 0;
		private string BASEDATE;
		/// <summary>
		/// CHP
		/// </summary>
		public CHP() 
		{
            // Starts at 01/01/0001. ToString shows this value together with BASE.
            BASEDATE = "01/01/0001";
			AddParam("BASE", "0", "0", "9999999999", FormulaParamType.Double);
			// The parameter's default is today's date as a short date string, formatted in the
			// current culture.
			AddParam("BASEDATE", DateTime.Now.Date.ToShortDateString(), DateTime.MinValue.ToShortDateString(), DateTime.MinValue.ToShortDateString(), FormulaParamType.String);

            // This series is excluded from the Y-axis scale.
            IgnoreOnAxisYScale = true;
        }
		/// <summary>
		/// LongName
		/// </summary>
		public override string LongName 
		{
			get
			{
				return "Change In Percent";
			}
		}
		/// <summary>
		/// Run
		/// </summary>
		/// <param name="DP"></param>
		/// <returns></returns>
		public override FormulaPackage Run(Easychart.Finance.DataProvider.IDataProvider DP) 
		{
			DataProvider=DP;
			
			// The result has one slot per close value, so indices match CLOSE one to one.
			FormulaData RT=new FormulaData(CLOSE.Data.Length);
			RT.SetAttrs("Normal,HighQuality");
			RT.Name="chp";
			
			
			for(int i=0;i<CLOSE.Data.Length;i++)
			{
				double I=double.NaN;
				// Example: with BASE 100 and a close of 110, ((110/100)-1)*100 gives 10. A close
				// of 95 gives -5. With BASE 0, the point stays NaN, so no division by zero
				// happens.
				if(BASE!=0)
				{
					I=((CLOSE[i]/BASE)-1)*100;
				}
				RT[i]=I;
			}
			return new FormulaPackage(new FormulaData[] {RT});
		}

		public override string ToString()
		{
			// Shows BASE and BASEDATE in parentheses, followed by a fixed Hebrew label.
			return string.Format("({0}:{1})נקודת ייחוס %",BASE,BASEDATE);
		}
	}

	/// <summary>
	/// EXTRADATA 的摘要说明。
	/// </summary>
	public class EXTRADATA : FormulaBase, IAceFormulaBase
	{
		/// <summary>
		/// The item code used to compose the internal series name "COMPARE(ITEM.EXTRADATA)".
		/// </summary>
		public string ITEM="";
		public string CAP;
		/// <summary>
		/// The fixed suffix passed to GetInternalFormulaName.
		/// </summary>
		private readonly string m_Id = "EXTRADATA";
		public EXTRADATA()
		{
			AddParam("ITEM", "", "", "", FormulaParamType.String);
			ITEM = "";
			AddParam("CAP", "", "", "", FormulaParamType.String);
			CAP = "";
		}

		/// <summary>
		/// LongName
		/// </summary>
		public override string LongName 
		{
			get
			{
				// The long name changes with ITEM. Example: ITEM "ABC" gives "Extra Data
				// IRR/IV(ABC)".
				return "Extra Data IRR/IV("+ITEM+")";
			}
		}
		/// <summary>
		/// Run
		/// </summary>
		/// <param name="dp"></param>
		/// <returns></returns>
		public override FormulaPackage Run(Easychart.Finance.DataProvider.IDataProvider dp)
		{
			DataProvider=dp;
			// Asks the base class for the series named by GetInternalFormulaName. Example: ITEM
			// "ABC" requests "COMPARE(ABC.EXTRADATA)".
			FormulaData RT = base.GetFormulaData(dp, ItemC.GetInternalFormulaName(ITEM, m_Id));
			RT.SetAttrs("Normal,HighQuality,MainTransform");
			RT.Name="תשואה/סת";
			// Stores the looked-up caption of ITEM as the CAP parameter. Unknown items keep their
			// code, as GetItemCaption returns it.
			SetParam("CAP", ItemC.GetItemCaption(ITEM));
			// The formula name is set to empty. The label shown is the series name set just above.
			SETNAME(string.Empty);

			return new FormulaPackage(new FormulaData[] {RT});
		}

		public bool IsDependOnMain
		{
			get { return true; }
		}
		
		public int DependOnItemAtIndex
		{
			get { return int.MinValue; }
		}

		public bool IsEditable
		{
			get { return false; }
		}

		public bool IsInternal { get { return false; } }
		/// <summary>
		/// Uses CAP, or ITEM when CAP is empty. Example: with CAP "" and ITEM "ABC", it gives the
		/// fixed Hebrew label, then ": ABC".
		/// </summary>
		public string Text { get { var cap = CAP; if (string.IsNullOrEmpty(cap)) { cap = ITEM; } return string.Format("{0}: {1}", "תשואה/סת", cap); }}
    }

	/// <summary>
	/// RATES 的摘要说明。
	/// </summary>
	public class RATES : FormulaBase, IAceFormulaBase
	{
		public string ITEM="";
		private readonly string m_Id = "RATES";
        /// <summary>
        /// Set by Run to the caption of ITEM, and read by Text. It is public, so outside code can
        /// also set it.
        /// </summary>
        public string m_Text;

		public RATES()
		{
			AddParam("ITEM", "", "", "", FormulaParamType.String);
			ITEM = "";
		}
		/// <summary>
		/// LongName
		/// </summary>
		public override string LongName 
		{
			get
			{
				return "Stock Rates";
			}
		}
		/// <summary>
		/// Run
		/// </summary>
		/// <param name="dp"></param>
		/// <returns></returns>
		public override FormulaPackage Run(Easychart.Finance.DataProvider.IDataProvider dp)
		{
			DataProvider=dp;
			// Example: ITEM "ABC" requests "COMPARE(ABC.RATES)". This class uses FirstDataOfView,
			// like ItemC, and not the Normal attribute.
			FormulaData RT = base.GetFormulaData(dp, ItemC.GetInternalFormulaName(ITEM, m_Id));
			RT.SetAttrs("FirstDataOfView,HighQuality,MainTransform");
            // Unlike most classes here, this one names the formula after the item's caption
            // instead of setting an empty name.
            m_Text = ItemC.GetItemCaption(ITEM);
			SETNAME(m_Text);
			return new FormulaPackage(new FormulaData[] {RT});
		}

		public bool IsDependOnMain
		{
			get { return false; }
		}
		
		public int DependOnItemAtIndex
		{
			get { return int.MinValue; }
		}

		public bool IsEditable
		{
			// Editable, unlike ItemC, ItemCP, EXTRADATA and ORGRATE, which return false.
			get { return true; }
		}

		public bool IsInternal { get { return false; } }
		public string Text { get { return string.IsNullOrEmpty(m_Text) ? ItemC.GetItemCaption(ITEM) : m_Text; } }
    }

	/// <summary>
	/// YIELD 的摘要说明。
	/// </summary>
	public class YIELD : FormulaBase, IAceFormulaBase
	{
		public string ITEM="";
		public string CAP;
        private readonly string m_Id = "YIELD";

		public YIELD()
		{
			AddParam("ITEM", "", "", "", FormulaParamType.String);
			ITEM = "";
			AddParam("CAP", "", "", "", FormulaParamType.String);
			CAP = "";
		}
		/// <summary>
		/// LongName
		/// </summary>
		
		public override string LongName 
		{
			get
			{
				return "Yield";
			}
		}
		/// <summary>
		/// Run
		/// </summary>
		/// <param name="dp"></param>
		/// <returns></returns>
		public override FormulaPackage Run(Easychart.Finance.DataProvider.IDataProvider dp)
		{
			DataProvider=dp;
			// Example: ITEM "ABC" requests "COMPARE(ABC.YIELD)".
			FormulaData RT = base.GetFormulaData(dp, ItemC.GetInternalFormulaName(ITEM, m_Id));
			RT.SetAttrs("Normal,HighQuality,MainTransform");
			RT.Name="תשואה";
			SETNAME(string.Empty);
			// In this class, SETNAME runs before SetParam, the reverse of EXTRADATA. The two calls
			// set different things, so the order does not change the result.
			SetParam("CAP", ItemC.GetItemCaption(ITEM));
			return new FormulaPackage(new FormulaData[] {RT});
		}

		public bool IsDependOnMain
		{
			get { return true; }
		}
		
		public int DependOnItemAtIndex
		{
			get { return int.MinValue; }
		}

		public bool IsEditable
		{
			get { return true; }
		}

		public bool IsInternal { get { return false; } }
		/// <summary>
		/// Example: with CAP "" and ITEM "ABC", it returns "YIELD(ABC)". With CAP "Abc Ltd", it
		/// returns "YIELD(Abc Ltd)".
		/// </summary>
		public string Text { get { var cap = CAP; if (string.IsNullOrEmpty(cap)) { cap = ITEM; } return string.Format("{0}({1})", m_Id, cap); }}
    }

	/// <summary>
	/// IV 的摘要说明。
	/// </summary>
	public class IV : FormulaBase, IAceFormulaBase
	{
		public string ITEM="";
		public string CAP;
        private readonly string m_Id = "IV";

		/// <summary>
		/// IV
		/// </summary>
		public IV()
		{
			AddParam("ITEM", "", "", "", FormulaParamType.String);
			ITEM = "";
			AddParam("CAP", "", "", "", FormulaParamType.String);
			CAP = "";
        }
		/// <summary>
		/// LongName
		/// </summary>
		
		public override string LongName 
		{
			get
			{
				return "Implied Volatility";
			}
		}
		/// <summary>
		/// Run
		/// </summary>
		/// <param name="dp"></param>
		/// <returns></returns>
		public override FormulaPackage Run(Easychart.Finance.DataProvider.IDataProvider dp)
		{
			DataProvider=dp;
			// Example: ITEM "ABC" requests "COMPARE(ABC.IV)".
			FormulaData RT = base.GetFormulaData(dp, ItemC.GetInternalFormulaName(ITEM, m_Id));
			RT.SetAttrs("Normal,HighQuality,MainTransform");
			RT.Name="IV";
			SetParam("CAP", ItemC.GetItemCaption(ITEM));
			SETNAME(string.Empty);
			return new FormulaPackage(new FormulaData[] {RT});
		}

		public bool IsDependOnMain
		{
			get { return true; }
		}
		
		public int DependOnItemAtIndex
		{
			get { return int.MinValue; }
		}

		public bool IsEditable
		{
			get { return true; }
		}

		public bool IsInternal { get { return false; } }
		/// <summary>
		/// Uses the same pattern as YIELD: m_Id, then CAP or ITEM in parentheses, for example
		/// "IV(ABC)".
		/// </summary>
		public string Text { get { var cap = CAP; if (string.IsNullOrEmpty(cap)) { cap = ITEM; } return string.Format("{0}({1})", m_Id, cap); }}
    }

	/// <summary>
	/// ORGRATE 的摘要说明。
	/// </summary>
	public class ORGRATE : FormulaBase, IAceFormulaBase
	{
		public string ITEM="";
		public string CAP;
        private readonly string m_Id = "ORGRATE";

		/// <summary>
		/// ORGRATE
		/// </summary>
		public ORGRATE()
		{
			AddParam("ITEM", "", "", "", FormulaParamType.String);
			ITEM = "";
			AddParam("CAP", "", "", "", FormulaParamType.String);
			CAP = "";
        }
		/// <summary>
		/// LongName
		/// </summary>
		
		public override string LongName 
		{
			get
			{
				return "Stock Original Rates";
			}
		}
		/// <summary>
		/// Run
		/// </summary>
		/// <param name="dp"></param>
		/// <returns></returns>
		public override FormulaPackage Run(Easychart.Finance.DataProvider.IDataProvider dp)
		{
			DataProvider=dp;
			// Example: ITEM "ABC" requests "COMPARE(ABC.ORGRATE)". This class uses
			// FirstDataOfView, like RATES.
			FormulaData RT = base.GetFormulaData(dp, ItemC.GetInternalFormulaName(ITEM, m_Id));
			RT.SetAttrs("FirstDataOfView,HighQuality,MainTransform");
			RT.Name="שער מקור";
			SetParam("CAP", ItemC.GetItemCaption(ITEM));
			SETNAME(string.Empty);
			return new FormulaPackage(new FormulaData[] {RT});
		}

		public bool IsDependOnMain
		{
			get { return true; }
		}
		
		public int DependOnItemAtIndex
        {
            get { return int.MinValue; }
		}

		public bool IsEditable
		{
			get { return false; }
		}

		public bool IsInternal { get { return false; } }
		/// <summary>
		/// Example: with CAP empty and ITEM "ABC", it returns "ORGRATE(ABC)".
		/// </summary>
		public string Text { get { var cap = CAP; if (string.IsNullOrEmpty(cap)) { cap = ITEM; } return string.Format("{0}({1})", m_Id, cap); }}
    }

    /// <summary>
    /// Duration 的摘要说明。
    /// </summary>
    public class Duration : FormulaBase, IAceFormulaBase
    {
        public string ITEM = "";
        public string CAP;
        private readonly string m_Id = "DURATION";
        /// <summary>
        /// Text returns this when it is not empty. Otherwise Text builds a label from the item's
        /// caption.
        /// </summary>
        private string m_Text = string.Empty;

        /// <summary>
        /// Duration
        /// </summary>
        public Duration()
        {
            AddParam("ITEM", "", "", "", FormulaParamType.String);
            ITEM = "";
            AddParam("CAP", "", "", "", FormulaParamType.String);
            CAP = "";
        }
        /// <summary>
        /// LongName
        /// </summary>

        public override string LongName
        {
            get
            {
                return "Duration";
            }
        }
        /// <summary>
        /// Run
        /// </summary>
        /// <param name="dp"></param>
        /// <returns></returns>
        public override FormulaPackage Run(Easychart.Finance.DataProvider.IDataProvider dp)
        {
            DataProvider = dp;
            // Example: ITEM "ABC" requests "COMPARE(ABC.DURATION)".
            FormulaData RT = base.GetFormulaData(dp, ItemC.GetInternalFormulaName(ITEM, m_Id));
            RT.SetAttrs("Normal,HighQuality,MainTransform");
            RT.Name = "מחמ";
            SetParam("CAP", ItemC.GetItemCaption(ITEM));
            SETNAME(string.Empty);
            return new FormulaPackage(new FormulaData[] {RT});
        }

        public bool IsDependOnMain
        {
            get { return true; }
        }

        public int DependOnItemAtIndex
        {
            get { return int.MinValue; }
        }

        public bool IsEditable
        {
            get { return true; }
        }

        public bool IsInternal { get { return false; } }
        /// <summary>
        /// With m_Text empty, it gives the fixed Hebrew prefix followed by the caption of ITEM, for
        /// example the prefix, then ": ABC" for an unmapped item.
        /// </summary>
        public string Text { get { return string.IsNullOrEmpty(m_Text) ? string.Format("מחמ: {0}", ItemC.GetItemCaption(ITEM)) : m_Text; }}
    }

    /// <summary>
    /// HistSpread 的摘要说明。
    /// </summary>
    public class HistSpread : FormulaBase, IAceFormulaBase
    {
        public string ITEM = "";
        public string CAP;
        private readonly string m_Id = "HISTSPREAD";
        private string m_Text = string.Empty;

        /// <summary>
        /// HistSpread
        /// </summary>
        public HistSpread()
        {
            AddParam("ITEM", "", "", "", FormulaParamType.String);
            ITEM = "";
            AddParam("CAP", "", "", "", FormulaParamType.String);
            CAP = "";
        }
        /// <summary>
        /// LongName
        /// </summary>

        public override string LongName
        {
            get
            {
                return "HistSpread";
            }
        }
        /// <summary>
        /// Run
        /// </summary>
        /// <param name="dp"></param>
        /// <returns></returns>
        public override FormulaPackage Run(Easychart.Finance.DataProvider.IDataProvider dp)
        {
            DataProvider = dp;
            // Example: ITEM "ABC" requests "COMPARE(ABC.HISTSPREAD)".
            FormulaData RT = base.GetFormulaData(dp, ItemC.GetInternalFormulaName(ITEM, m_Id));
            RT.SetAttrs("Normal,HighQuality,MainTransform");
            RT.Name = "מרווח";
            SetParam("CAP", ItemC.GetItemCaption(ITEM));
            SETNAME(string.Empty);
            return new FormulaPackage(new FormulaData[] {RT});
        }

        public bool IsDependOnMain
        {
            get { return true; }
        }

        public int DependOnItemAtIndex
        {
            get { return int.MinValue; }
        }

        public bool IsEditable
        {
            get { return true; }
        }

        public bool IsInternal { get { return false; } }
        /// <summary>
        /// Uses the same fallback as Duration: a fixed Hebrew prefix, then the caption of ITEM.
        /// </summary>
        public string Text { get { return string.IsNullOrEmpty(m_Text) ? string.Format("מרווח היסטורי: {0}", ItemC.GetItemCaption(ITEM)) : m_Text; }}
    }

    /// <summary>
    /// Value 的摘要说明。
    /// </summary>
    public class Value : FormulaBase, IAceFormulaBase
    {
        public string ITEM = "";
        public string CAP;
        private readonly string m_Id = "VALUE";
        private string m_Text = string.Empty;

        /// <summary>
        /// Value
        /// </summary>
        public Value()
        {
            AddParam("ITEM", "", "", "", FormulaParamType.String);
            ITEM = "";
            AddParam("CAP", "", "", "", FormulaParamType.String);
            CAP = "";
        }
        /// <summary>
        /// LongName
        /// </summary>

        public override string LongName
        {
            get
            {
                return "Value";
            }
        }
        /// <summary>
        /// Run
        /// </summary>
        /// <param name="dp"></param>
        /// <returns></returns>
        public override FormulaPackage Run(Easychart.Finance.DataProvider.IDataProvider dp)
        {
            DataProvider = dp;
            // Unlike its sibling classes, this one reads the "VOL" column of the bare internal
            // code through FML, without the COMPARE wrapper. Example: ITEM "ABC" reads VOL of
            // "ABC.VALUE".
            FormulaData RT = FML(ItemC.GetInternalFormulaCode(ITEM, m_Id), "VOL");
            // Drawn as volume sticks, and not as the Normal line style the sibling classes use.
            RT.SetAttrs("VOLSTICK");
            RT.Name = "תמורה";
            // "#,###" groups thousands. For example, 1234567 shows as 1,234,567.
            RT.Format = "#,###";
            SetParam("CAP", ItemC.GetItemCaption(ITEM));
            SETNAME(string.Empty);
            return new FormulaPackage(new FormulaData[] {RT});
        }

        public bool IsDependOnMain
        {
            get { return true; }
        }

        public int DependOnItemAtIndex
        {
            get { return int.MinValue; }
        }

        public bool IsEditable
        {
            get { return true; }
        }

        public bool IsInternal { get { return false; } }
        public string Text { get { return string.IsNullOrEmpty(m_Text) ? string.Format("תמורה: {0}", ItemC.GetItemCaption(ITEM)) : m_Text; } }
    }

    /// <summary>
    /// ItemDiff 的摘要说明。
    /// </summary>
    public class ItemDiff : FormulaBase, IAceFormulaBase
    {
        public string ITEM = "";
        public string CAP;
        private string m_Text = string.Empty;

        /// <summary>
        /// ItemDiff
        /// </summary>
        public ItemDiff()
        {
            AddParam("ITEM", "", "", "", FormulaParamType.String);
            ITEM = "";
            AddParam("CAP", "", "", "", FormulaParamType.String);
            CAP = "";
        }
        /// <summary>
        /// LongName
        /// </summary>

        public override string LongName
        {
            get
            {
                return "Difference of the main";
            }
        }
        /// <summary>
        /// Run
        /// </summary>
        /// <param name="dp"></param>
        /// <returns></returns>
        public override FormulaPackage Run(Easychart.Finance.DataProvider.IDataProvider dp)
        {
            DataProvider = dp;
            // Subtracts point by point: the main chart's close minus ITEM's close. Example: a main
            // close of 105 and an item close of 100 give 5.
            FormulaData RT = C - FML(ITEM, "C");
            RT.Name = "הפרש";
            SETNAME(string.Empty);
            return new FormulaPackage(new FormulaData[] {RT});
        }

        public bool IsDependOnMain
        {
            get { return false; }
        }

        public int DependOnItemAtIndex
        {
            // Returns 1 here and in ItemDiv, where every other class in this file returns
            // int.MinValue.
            get { return 1; }
        }

        public bool IsEditable
        {
            get { return true; }
        }

        public bool IsInternal { get { return false; } }
        public string Text { get { return string.IsNullOrEmpty(m_Text) ? string.Format("הפרש : {0}", ItemC.GetItemCaption(ITEM)) : m_Text; } }
    }

    /// <summary>
    /// ItemDiv 的摘要说明。
    /// </summary>
    public class ItemDiv : FormulaBase, IAceFormulaBase
    {
        public string ITEM = "";
        public string CAP;
        private string m_Text = string.Empty;

        /// <summary>
        /// ItemDiv
        /// </summary>
        public ItemDiv()
        {
            AddParam("ITEM", "", "", "", FormulaParamType.String);
            ITEM = "";
            AddParam("CAP", "", "", "", FormulaParamType.String);
            CAP = "";
        }
        /// <summary>
        /// LongName
        /// </summary>

        public override string LongName
        {
            get
            {
                return "Main divide given Stock";
            }
        }
        /// <summary>
        /// Run
        /// </summary>
        /// <param name="dp"></param>
        /// <returns></returns>
        public override FormulaPackage Run(Easychart.Finance.DataProvider.IDataProvider dp)
        {
            DataProvider = dp;
            // Divides point by point: the main close by ITEM's close. Example: 105 / 100 gives
            // 1.05.
            FormulaData RT = C / FML(ITEM, "C");
            RT.Name = "יחס";
            SETNAME(string.Empty);
            return new FormulaPackage(new FormulaData[] {RT});
        }

        public bool IsDependOnMain
        {
            get { return false; }
        }

        public int DependOnItemAtIndex
        {
            // Uses the same value as ItemDiff.
            get { return 1; }
        }

        public bool IsEditable
        {
            get { return true; }
        }

        public bool IsInternal { get { return false; } }
        public string Text { get { return string.IsNullOrEmpty(m_Text) ? string.Format("השוואת תשואות: {0}", ItemC.GetItemCaption(ITEM)) : m_Text; }}
    }

    /// <summary>
    /// MarketValue 的摘要说明。
    /// </summary>
    public class MarketValue : FormulaBase, IAceFormulaBase
    {
        public string ITEM = "";
        public string CAP;
        private readonly string m_Id = "MARKETVALUE";
        private string m_Text = string.Empty;

        /// <summary>
        /// MarketValue
        /// </summary>
        public MarketValue()
        {
            AddParam("ITEM", "", "", "", FormulaParamType.String);
            ITEM = "";
            AddParam("CAP", "", "", "", FormulaParamType.String);
            CAP = "";
        }
        /// <summary>
        /// LongName
        /// </summary>

        public override string LongName
        {
            get
            {
                return "MarketValue";
            }
        }
        /// <summary>
        /// Run
        /// </summary>
        /// <param name="dp"></param>
        /// <returns></returns>
        public override FormulaPackage Run(Easychart.Finance.DataProvider.IDataProvider dp)
        {
            DataProvider = dp;
            // Example: ITEM "ABC" requests "COMPARE(ABC.MARKETVALUE)".
            FormulaData RT = base.GetFormulaData(dp, ItemC.GetInternalFormulaName(ITEM, m_Id));
            RT.SetAttrs("Normal,HighQuality,MainTransform");
            RT.Name = "שווי שוק נייר";
            // Uses thousands grouping, the same as Value.
            RT.Format = "#,###";
            SetParam("CAP", ItemC.GetItemCaption(ITEM));
            SETNAME(string.Empty);
            return new FormulaPackage(new FormulaData[] {RT});
        }

        public bool IsDependOnMain
        {
            get { return true; }
        }

        public int DependOnItemAtIndex
        {
            get { return int.MinValue; }
        }

        public bool IsEditable
        {
            get { return true; }
        }

        public bool IsInternal { get { return false; } }
        public string Text { get { return string.IsNullOrEmpty(m_Text) ? string.Format("שווי שוק נייר: {0}", ItemC.GetItemCaption(ITEM)) : m_Text; }}
    }

    /// <summary>
    /// PERatio 的摘要说明。
    /// </summary>
    public class PERatio : FormulaBase, IAceFormulaBase
    {
        public string ITEM = "";
        public string CAP;
        private readonly string m_Id = "PERATIO";
        private string m_Text = string.Empty;

        /// <summary>
        /// PERatio
        /// </summary>
        public PERatio()
        {
            AddParam("ITEM", "", "", "", FormulaParamType.String);
            ITEM = "";
            AddParam("CAP", "", "", "", FormulaParamType.String);
            CAP = "";
        }
        /// <summary>
        /// LongName
        /// </summary>

        public override string LongName
        {
            get
            {
                return "PERatio";
            }
        }
        /// <summary>
        /// Run
        /// </summary>
        /// <param name="dp"></param>
        /// <returns></returns>
        public override FormulaPackage Run(Easychart.Finance.DataProvider.IDataProvider dp)
        {
            DataProvider = dp;
            // Example: ITEM "ABC" requests "COMPARE(ABC.PERATIO)".
            FormulaData RT = base.GetFormulaData(dp, ItemC.GetInternalFormulaName(ITEM, m_Id));
            RT.SetAttrs("Normal,HighQuality,MainTransform");
            // "0.00" shows two decimals. For example, 12.345 shows as 12.35.
            RT.Format = "0.00";
            RT.Name = "מכפיל רווח";
            SetParam("CAP", ItemC.GetItemCaption(ITEM));
            SETNAME(string.Empty);
            return new FormulaPackage(new FormulaData[] {RT});
        }

        public bool IsDependOnMain
        {
            get { return true; }
        }

        public int DependOnItemAtIndex
        {
            get { return int.MinValue; }
        }

        public bool IsEditable
        {
            get { return true; }
        }

        public bool IsInternal { get { return false; } }
        public string Text { get { return string.IsNullOrEmpty(m_Text) ? string.Format("מכפיל רווח: {0}", ItemC.GetItemCaption(ITEM)) : m_Text; }}
    }

    /// <summary>
    /// PBVRatio 的摘要说明。
    /// </summary>
    public class PBVRatio : FormulaBase, IAceFormulaBase
    {
        public string ITEM = "";
        public string CAP;
        private readonly string m_Id = "PBVRATIO";
        private string m_Text = string.Empty;

        /// <summary>
        /// PBVRatio
        /// </summary>
        public PBVRatio()
        {
            AddParam("ITEM", "", "", "", FormulaParamType.String);
            ITEM = "";
            AddParam("CAP", "", "", "", FormulaParamType.String);
            CAP = "";
        }
        /// <summary>
        /// LongName
        /// </summary>

        public override string LongName
        {
            get
            {
                return "PBVRatio";
            }
        }
        /// <summary>
        /// Run
        /// </summary>
        /// <param name="dp"></param>
        /// <returns></returns>
        public override FormulaPackage Run(Easychart.Finance.DataProvider.IDataProvider dp)
        {
            DataProvider = dp;
            // Example: ITEM "ABC" requests "COMPARE(ABC.PBVRATIO)". The format and attributes are
            // the same as PERatio.
            FormulaData RT = base.GetFormulaData(dp, ItemC.GetInternalFormulaName(ITEM, m_Id));
            RT.SetAttrs("Normal,HighQuality,MainTransform");
            RT.Format = "0.00";
            RT.Name = "מכפיל הון";
            SetParam("CAP", ItemC.GetItemCaption(ITEM));
            SETNAME(string.Empty);
            return new FormulaPackage(new FormulaData[] {RT});
        }

        public bool IsDependOnMain
        {
            get { return true; }
        }

        public int DependOnItemAtIndex
        {
            get { return int.MinValue; }
        }

        public bool IsEditable
        {
            get { return true; }
        }

        public bool IsInternal { get { return false; } }
        /// <summary>
        /// With m_Text empty, it gives the fixed Hebrew prefix followed by the caption looked up
        /// for ITEM.
        /// </summary>
        public string Text { get { return string.IsNullOrEmpty(m_Text) ? string.Format("מכפיל הון: {0}", ItemC.GetItemCaption(ITEM)) : m_Text; }}
    }
}

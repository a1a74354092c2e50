// Stand-in for the Easychart .NET charting library: formulas. FormulaData is a series with element-wise
// arithmetic; FormulaBase is the base of every formula (parameters bound to fields, data access, the functions
// the formulas call) and finds formulas by name; FormulaPackage holds a formula's output lines. Also a handful
// of standard formulas (MAIN, VOL, COMPARE, MA, EMA, RSI, MACD, BB). Written from the callers in src/.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Easychart.Finance.DataProvider;

namespace Easychart.Finance
{
	internal enum RenderKind { Line, Stock, VolStick, Stick, Image }

	/// <summary>A series of values, one per bar (NaN = no value). Arithmetic and comparisons work element by
	/// element; a one-element series (a number) is spread over the other operand. Comparisons give 1/0, NaN when
	/// either side is NaN.</summary>
	public class FormulaData
	{
		readonly double[] m_Data;
		internal readonly HashSet<string> Attrs = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		internal RenderKind Kind;
		internal Image Image;

		public FormulaData(int length) { m_Data = new double[Math.Max(0, length)]; for (int i = 0; i < m_Data.Length; i++) m_Data[i] = double.NaN; }
		public FormulaData(double[] data) { m_Data = data ?? new double[0]; }

		public double[] Data { get { return m_Data; } }
		public int Length { get { return m_Data.Length; } }
		public double this[int index] { get { return m_Data[index]; } set { m_Data[index] = value; } }
		public string Name { get; set; }
		/// <summary>Number format of the values (labels, data window).</summary>
		public string Format { get; set; }
		public FormulaAlign Align { get; set; } = FormulaAlign.Center;
		public VerticalAlign VAlign { get; set; } = VerticalAlign.Center;
		/// <summary>Base value for the PercentView attribute: values are shown as percent change from it.</summary>
		public double PercentView { get; set; } = double.NaN;
		public FormulaBase ParentFormula { get; internal set; }

		/// <summary>Comma-separated drawing attributes, e.g. "Normal,HighQuality,MainTransform", "FirstDataOfView", "VOLSTICK".</summary>
		public void SetAttrs(string attrs)
		{
			foreach (string a in (attrs ?? "").Split(','))
			{
				string s = a.Trim();
				if (s.Length == 0) continue;
				Attrs.Add(s);
				if (s.Equals("VOLSTICK", StringComparison.OrdinalIgnoreCase)) Kind = RenderKind.VolStick;
				else if (s.Equals("STICK", StringComparison.OrdinalIgnoreCase) || s.Equals("COLORSTICK", StringComparison.OrdinalIgnoreCase)) Kind = RenderKind.Stick;
			}
		}

		internal bool Has(string attr) { return Attrs.Contains(attr); }

		internal double At(int i) { return m_Data.Length == 1 ? m_Data[0] : i >= 0 && i < m_Data.Length ? m_Data[i] : double.NaN; }

		internal static FormulaData Map(FormulaData a, FormulaData b, Func<double, double, double> f)
		{
			int n = Math.Max(a.Length, b.Length);
			var r = new FormulaData(n);
			for (int i = 0; i < n; i++) r.m_Data[i] = f(a.At(i), b.At(i));
			return r;
		}

		internal static FormulaData Map(FormulaData a, Func<double, double> f)
		{
			var r = new FormulaData(a.Length);
			for (int i = 0; i < a.Length; i++) r.m_Data[i] = f(a.m_Data[i]);
			return r;
		}

		static double B(bool b) { return b ? 1 : 0; }
		static double Cmp(double x, double y, Func<double, double, bool> f) { return double.IsNaN(x) || double.IsNaN(y) ? double.NaN : B(f(x, y)); }

		public static implicit operator FormulaData(double d) { return new FormulaData(new[] { d }); }
		public static implicit operator FormulaData(bool b) { return new FormulaData(new[] { B(b) }); }
		public static implicit operator FormulaData(double[] d) { return new FormulaData(d); }

		public static FormulaData operator +(FormulaData a, FormulaData b) { return Map(a, b, (x, y) => x + y); }
		public static FormulaData operator -(FormulaData a, FormulaData b) { return Map(a, b, (x, y) => x - y); }
		public static FormulaData operator *(FormulaData a, FormulaData b) { return Map(a, b, (x, y) => x * y); }
		public static FormulaData operator /(FormulaData a, FormulaData b) { return Map(a, b, (x, y) => y == 0 ? double.NaN : x / y); }
		public static FormulaData operator -(FormulaData a) { return Map(a, x => -x); }
		public static FormulaData operator >(FormulaData a, FormulaData b) { return Map(a, b, (x, y) => Cmp(x, y, (p, q) => p > q)); }
		public static FormulaData operator <(FormulaData a, FormulaData b) { return Map(a, b, (x, y) => Cmp(x, y, (p, q) => p < q)); }
		public static FormulaData operator >=(FormulaData a, FormulaData b) { return Map(a, b, (x, y) => Cmp(x, y, (p, q) => p >= q)); }
		public static FormulaData operator <=(FormulaData a, FormulaData b) { return Map(a, b, (x, y) => Cmp(x, y, (p, q) => p <= q)); }
		public static FormulaData operator ==(FormulaData a, FormulaData b) { return Map(a, b, (x, y) => Cmp(x, y, (p, q) => p == q)); }
		public static FormulaData operator !=(FormulaData a, FormulaData b) { return Map(a, b, (x, y) => Cmp(x, y, (p, q) => p != q)); }
		public static FormulaData operator &(FormulaData a, FormulaData b) { return Map(a, b, (x, y) => B(x != 0 && y != 0 && !double.IsNaN(x) && !double.IsNaN(y))); }
		public static FormulaData operator |(FormulaData a, FormulaData b) { return Map(a, b, (x, y) => B((x != 0 && !double.IsNaN(x)) || (y != 0 && !double.IsNaN(y)))); }
		public static FormulaData operator !(FormulaData a) { return Map(a, x => double.IsNaN(x) ? double.NaN : B(x == 0)); }

		public override bool Equals(object obj) { return ReferenceEquals(this, obj); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return Name; }
	}

	public class FormulaParam
	{
		public string Name { get; set; }
		public string Value { get; set; }
		public string DefaultValue { get; set; }
		public string MinValue { get; set; }
		public string MaxValue { get; set; }
		public string Description { get; set; }
		public FormulaParamType ParamType { get; set; }
		public override string ToString() { return Name + "=" + Value; }
	}

	/// <summary>The output lines of one run of a formula.</summary>
	public class FormulaPackage
	{
		readonly List<FormulaData> m_Data;
		public FormulaPackage(FormulaData data) : this(new[] { data }, "") { }
		public FormulaPackage(FormulaData[] data) : this(data, "") { }
		public FormulaPackage(FormulaData[] data, string name) { m_Data = new List<FormulaData>(data ?? new FormulaData[0]); Name = name; }
		public string Name { get; set; }
		public int Count { get { return m_Data.Count; } }
		public FormulaData this[int index] { get { return m_Data[index]; } }
	}

	/// <summary>Base of every formula. Parameters added with AddParam are copied into the formula's field of the
	/// same name (any case), so Run reads them as fields.</summary>
	public class FormulaBase
	{
		readonly List<FormulaParam> m_Params = new List<FormulaParam>();
		string m_FormulaName;

		public List<FormulaParam> Params { get { return m_Params; } }
		public IDataProvider DataProvider { get; set; }
		/// <summary>Keeps the formula's lines out of the Y-axis range.</summary>
		public bool IgnoreOnAxisYScale { get; set; }
		public string TypeName { get { return GetType().Name; } }
		public string Name { get { return TypeName.ToUpperInvariant(); } }
		public virtual string LongName { get { return TypeName; } }
		public virtual string Description { get { return ""; } }
		/// <summary>Caption set by SETNAME (null = none set).</summary>
		public string DisplayName { get; private set; }
		/// <summary>The name the formula was made from, e.g. "MA(14)".</summary>
		public string FormulaName { get { return m_FormulaName ?? CombineName; } set { m_FormulaName = value; } }
		/// <summary>Type name and parameter values, e.g. "MA(14)".</summary>
		public string CombineName { get { return m_Params.Count == 0 ? TypeName : TypeName + "(" + string.Join(",", m_Params.Select(p => p.Value)) + ")"; } }
		internal bool SecondAxis;

		public virtual FormulaPackage Run(IDataProvider dp) { DataProvider = dp; return new FormulaPackage(new FormulaData[0]); }

		#region parameters
		public void AddParam(string name, string defaultValue, string minValue, string maxValue, FormulaParamType type)
		{
			AddParam(name, defaultValue, minValue, maxValue, "", type);
		}

		public void AddParam(string name, string defaultValue, string minValue, string maxValue, string description, FormulaParamType type)
		{
			m_Params.Add(new FormulaParam { Name = name, Value = defaultValue, DefaultValue = defaultValue, MinValue = minValue, MaxValue = maxValue, Description = description, ParamType = type });
			WriteField(name, defaultValue);
		}

		public void AddParam(string name, double defaultValue, double minValue, double maxValue)
		{
			AddParam(name, Str(defaultValue), Str(minValue), Str(maxValue), "", FormulaParamType.Number);
		}

		public void SetParam(string name, string value)
		{
			var p = FindParam(name);
			if (p != null) p.Value = value;
			WriteField(name, value);
		}

		public string GetParam(string name) { var p = FindParam(name); return p == null ? null : p.Value; }

		FormulaParam FindParam(string name) { return m_Params.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)); }

		/// <summary>Copies every parameter value into its field.</summary>
		internal void ApplyParams() { foreach (var p in m_Params) WriteField(p.Name, p.Value); }

		void WriteField(string name, string value)
		{
			for (Type t = GetType(); t != null && t != typeof(FormulaBase); t = t.BaseType)
			{
				var f = t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
				if (f == null) continue;
				try
				{
					if (f.FieldType == typeof(string)) f.SetValue(this, value);
					else f.SetValue(this, Convert.ChangeType(value, f.FieldType, CultureInfo.InvariantCulture));
				}
				catch (Exception) { } // a value the field can't hold leaves it as it was
				return;
			}
		}

		static string Str(double d) { return d.ToString(CultureInfo.InvariantCulture); }
		#endregion

		#region data
		FormulaData Column(string name)
		{
			var dp = DataProvider;
			return dp == null ? new FormulaData(0) : new FormulaData(dp[name]) { Name = name };
		}
		public FormulaData OPEN { get { return Column("OPEN"); } }
		public FormulaData HIGH { get { return Column("HIGH"); } }
		public FormulaData LOW { get { return Column("LOW"); } }
		public FormulaData CLOSE { get { return Column("CLOSE"); } }
		public FormulaData VOLUME { get { return Column("VOLUME"); } }
		public FormulaData DATE { get { return Column("DATE"); } }
		public FormulaData O { get { return OPEN; } }
		public FormulaData H { get { return HIGH; } }
		public FormulaData L { get { return LOW; } }
		public FormulaData C { get { return CLOSE; } }
		public FormulaData V { get { return VOLUME; } }
		public FormulaData VOL { get { return VOLUME; } }

		/// <summary>A series (OPEN, HIGH, LOW, CLOSE/C, VOL/VOLUME, DATE) of another symbol, from this formula's data
		/// manager, lined up with this formula's dates: each bar takes the other symbol's bar at or before its date.</summary>
		public FormulaData FML(string code, string field)
		{
			var dp = DataProvider;
			int n = dp == null ? 0 : dp.Count;
			var res = new FormulaData(n) { Name = code };
			if (n == 0 || dp.DataManager == null || string.IsNullOrEmpty(code)) return res;
			IDataProvider other = dp.DataManager.GetData(code, int.MaxValue);
			if (other == null) return res;
			other.DataCycle = dp.DataCycle;
			double[] src = other[field], srcDate = other["DATE"], date = dp["DATE"];
			int j = 0;
			for (int i = 0; i < n; i++)
			{
				while (j < srcDate.Length && srcDate[j] <= date[i] + 1e-9) j++;
				if (j > 0) res[i] = src[j - 1];
			}
			return res;
		}

		/// <summary>A series by name: a data column (CLOSE, …), or the first line of the named formula, e.g.
		/// "COMPARE(1234.YIELD)" or "MA(14)", run on dp.</summary>
		public FormulaData GetFormulaData(object dp, string name)
		{
			var p = dp as IDataProvider;
			if (p != null) DataProvider = p;
			switch ((name ?? "").Trim().ToUpperInvariant())
			{
				case "O": case "OPEN": case "H": case "HIGH": case "L": case "LOW": case "C": case "CLOSE":
				case "V": case "VOL": case "VOLUME": case "DATE":
					return Column(name.Trim());
			}
			FormulaBase fb = GetFormulaByName(name);
			if (fb is ErrorFormula) throw new ArgumentException("Unknown formula: " + name);
			FormulaPackage pkg = fb.Run(DataProvider);
			if (pkg.Count == 0) throw new ArgumentException("Formula has no output: " + name);
			return pkg[0];
		}
		#endregion

		#region functions
		public void SETNAME(string name) { DisplayName = name; }

		static FormulaData Window(FormulaData f, double n, Func<double[], int, int, double> agg)
		{
			int len = (int)n, cnt = f.Length;
			var r = new FormulaData(cnt);
			for (int i = 0; i < cnt; i++)
			{
				int from = len <= 0 ? 0 : i - len + 1;
				if (from < 0) continue;
				r[i] = agg(f.Data, from, i);
			}
			return r;
		}

		/// <summary>Simple moving average over n bars.</summary>
		public static FormulaData MA(FormulaData f, double n) { return Window(f, n, (d, a, b) => { double s = 0; for (int k = a; k <= b; k++) s += d[k]; return s / (b - a + 1); }); }
		/// <summary>Sum over n bars (n = 0: running total).</summary>
		public static FormulaData SUM(FormulaData f, double n) { return Window(f, n, (d, a, b) => { double s = 0; for (int k = a; k <= b; k++) if (!double.IsNaN(d[k])) s += d[k]; return s; }); }
		/// <summary>Highest value over n bars.</summary>
		public static FormulaData HHV(FormulaData f, double n) { return Window(f, n, (d, a, b) => { double m = double.NaN; for (int k = a; k <= b; k++) if (!(d[k] <= m)) m = double.IsNaN(d[k]) ? m : d[k]; return m; }); }
		/// <summary>Lowest value over n bars.</summary>
		public static FormulaData LLV(FormulaData f, double n) { return Window(f, n, (d, a, b) => { double m = double.NaN; for (int k = a; k <= b; k++) if (!(d[k] >= m)) m = double.IsNaN(d[k]) ? m : d[k]; return m; }); }
		/// <summary>Standard deviation over n bars.</summary>
		public static FormulaData STD(FormulaData f, double n)
		{
			return Window(f, n, (d, a, b) =>
			{
				double s = 0, s2 = 0; int c = b - a + 1;
				for (int k = a; k <= b; k++) { s += d[k]; s2 += d[k] * d[k]; }
				return Math.Sqrt(Math.Max(0, s2 / c - (s / c) * (s / c)));
			});
		}
		/// <summary>Exponential moving average, weight 2/(n+1), starting at the first value.</summary>
		public static FormulaData EMA(FormulaData f, double n) { return SMA(f, n + 1, 2); }
		/// <summary>Smoothed average: y = (m*x + (n-m)*y') / n, starting at the first value.</summary>
		public static FormulaData SMA(FormulaData f, double n, double m)
		{
			var r = new FormulaData(f.Length);
			double y = double.NaN;
			for (int i = 0; i < f.Length; i++)
			{
				double x = f[i];
				if (double.IsNaN(x)) { r[i] = y; continue; }
				y = double.IsNaN(y) ? x : (m * x + (n - m) * y) / n;
				r[i] = y;
			}
			return r;
		}
		/// <summary>The value n bars back.</summary>
		public static FormulaData REF(FormulaData f, double n)
		{
			int k = (int)n;
			var r = new FormulaData(f.Length);
			for (int i = k; i < f.Length; i++) if (i - k >= 0) r[i] = f[i - k];
			return r;
		}
		public static FormulaData ABS(FormulaData f) { return FormulaData.Map(f, Math.Abs); }
		public static FormulaData MAX(FormulaData a, FormulaData b) { return FormulaData.Map(a, b, (x, y) => double.IsNaN(x) || double.IsNaN(y) ? double.NaN : Math.Max(x, y)); }
		public static FormulaData MIN(FormulaData a, FormulaData b) { return FormulaData.Map(a, b, (x, y) => double.IsNaN(x) || double.IsNaN(y) ? double.NaN : Math.Min(x, y)); }
		/// <summary>a where cond is non-zero, b elsewhere (NaN cond counts as false).</summary>
		public static FormulaData IF(FormulaData cond, FormulaData a, FormulaData b)
		{
			int n = Math.Max(cond.Length, Math.Max(a.Length, b.Length));
			var r = new FormulaData(n);
			for (int i = 0; i < n; i++) { double c = cond.At(i); r[i] = !double.IsNaN(c) && c != 0 ? a.At(i) : b.At(i); }
			return r;
		}
		/// <summary>Draws image at price wherever cond is non-zero.</summary>
		public static FormulaData DRAWIMAGE(FormulaData cond, FormulaData price, Image image)
		{
			var r = IF(cond, price, double.NaN);
			r.Kind = RenderKind.Image;
			r.Image = image;
			r.Name = price.Name;
			r.Align = price.Align;
			r.VAlign = price.VAlign;
			return r;
		}
		#endregion

		#region lookup
		static Dictionary<string, Type> s_Registry;
		static int s_AssemblyCount;

		internal static void ResetRegistry() { lock (typeof(FormulaBase)) s_Registry = null; }

		/// <summary>Formula classes of this library, of registered plugin assemblies and of every loaded assembly
		/// that uses this library, by upper-case type name.</summary>
		static Dictionary<string, Type> Registry
		{
			get
			{
				lock (typeof(FormulaBase))
				{
					var asms = AppDomain.CurrentDomain.GetAssemblies();
					if (s_Registry != null && asms.Length == s_AssemblyCount) return s_Registry;
					var reg = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
					var mine = typeof(FormulaBase).Assembly;
					var list = new List<Assembly> { mine };
					lock (PluginManager.Assemblies) list.AddRange(PluginManager.Assemblies);
					list.AddRange(asms.Where(a => !a.IsDynamic && a.GetReferencedAssemblies().Any(r => r.Name == mine.GetName().Name)));
					foreach (var a in list.Distinct())
					{
						Type[] types;
						try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
						foreach (var t in types)
							if (t.IsSubclassOf(typeof(FormulaBase)) && !t.IsAbstract && t != typeof(ErrorFormula) && t.GetConstructor(Type.EmptyTypes) != null && !reg.ContainsKey(t.Name))
								reg[t.Name] = t;
					}
					s_AssemblyCount = asms.Length;
					return s_Registry = reg;
				}
			}
		}

		/// <summary>One instance of every known formula, with default parameters.</summary>
		public static FormulaBase[] GetAllFormulas()
		{
			var res = new List<FormulaBase>();
			foreach (var t in Registry.Values.OrderBy(x => x.Name))
			{
				try { res.Add((FormulaBase)Activator.CreateInstance(t)); } catch (Exception) { }
			}
			return res.ToArray();
		}

		/// <summary>Makes a formula from "NAME", "NAME(v1,v2,…)" or "NAME(P1=v1,…)" (a prefix such as "EXTEND." is
		/// ignored, a trailing "!" too). Unknown names give an ErrorFormula, never null.</summary>
		public static FormulaBase GetFormulaByName(string name)
		{
			string full = (name ?? "").Trim();
			string s = full.TrimEnd('!');
			int open = s.IndexOf('(');
			string type = (open < 0 ? s : s.Substring(0, open)).Trim();
			int dot = type.LastIndexOf('.');
			if (dot >= 0) type = type.Substring(dot + 1);
			Type t;
			FormulaBase fb;
			if (type.Length == 0 || !Registry.TryGetValue(type, out t)) fb = new ErrorFormula();
			else
			{
				try { fb = (FormulaBase)Activator.CreateInstance(t); }
				catch (Exception) { fb = new ErrorFormula(); }
			}
			if (open >= 0 && !(fb is ErrorFormula))
			{
				int close = s.LastIndexOf(')');
				string inner = close > open ? s.Substring(open + 1, close - open - 1) : s.Substring(open + 1);
				string[] args = inner.Length == 0 ? new string[0] : inner.Split(',');
				for (int i = 0; i < args.Length; i++)
				{
					string a = args[i].Trim();
					int eq = a.IndexOf('=');
					if (eq > 0 && fb.FindParam(a.Substring(0, eq).Trim()) != null) fb.SetParam(fb.FindParam(a.Substring(0, eq).Trim()).Name, a.Substring(eq + 1).Trim());
					else if (i < fb.m_Params.Count) fb.SetParam(fb.m_Params[i].Name, a);
				}
			}
			fb.FormulaName = full;
			return fb;
		}
		#endregion

		public override string ToString() { return FormulaName; }
	}

	/// <summary>What GetFormulaByName gives for an unknown name (its TypeName holds "Error").</summary>
	public class ErrorFormula : FormulaBase { }

	#region standard formulas
	/// <summary>The main price bars.</summary>
	public class MAIN : FormulaBase
	{
		public override string LongName { get { return "Main price"; } }
		public override FormulaPackage Run(IDataProvider dp)
		{
			DataProvider = dp;
			var fd = new FormulaData(CLOSE.Data) { Name = dp == null ? "MAIN" : dp.GetStringData("Code") ?? "MAIN" };
			fd.Kind = RenderKind.Stock;
			return new FormulaPackage(fd);
		}
	}

	/// <summary>Volume sticks.</summary>
	public class VOL : FormulaBase
	{
		public override string LongName { get { return "Volume"; } }
		public override FormulaPackage Run(IDataProvider dp)
		{
			DataProvider = dp;
			var fd = new FormulaData(VOLUME.Data) { Name = "VOLUME", Format = "#,##0" };
			fd.SetAttrs("VOLSTICK");
			return new FormulaPackage(fd);
		}
	}

	/// <summary>The close of another symbol of the same data manager.</summary>
	public class COMPARE : FormulaBase
	{
		public string CODE = "";
		public COMPARE() { AddParam("CODE", "", "", "", FormulaParamType.Symbol); }
		public override string LongName { get { return "Compare"; } }
		public override FormulaPackage Run(IDataProvider dp)
		{
			DataProvider = dp;
			var fd = FML(CODE, "C");
			fd.Name = CODE;
			return new FormulaPackage(fd);
		}
	}

	public class MA : FormulaBase
	{
		public double N;
		public MA() { AddParam("N", 14, 1, 1000); }
		public override string LongName { get { return "Moving Average"; } }
		public override FormulaPackage Run(IDataProvider dp) { DataProvider = dp; var r = MA(C, N); r.Name = "MA" + N; return new FormulaPackage(r); }
	}

	public class EMA : FormulaBase
	{
		public double N;
		public EMA() { AddParam("N", 14, 1, 1000); }
		public override string LongName { get { return "Exponential Moving Average"; } }
		public override FormulaPackage Run(IDataProvider dp) { DataProvider = dp; var r = EMA(C, N); r.Name = "EMA" + N; return new FormulaPackage(r); }
	}

	public class RSI : FormulaBase
	{
		public double N;
		public RSI() { AddParam("N", 14, 2, 1000); }
		public override string LongName { get { return "Relative Strength Index"; } }
		public override FormulaPackage Run(IDataProvider dp)
		{
			DataProvider = dp;
			var lc = REF(C, 1);
			var r = SMA(MAX(C - lc, 0), N, 1) / SMA(ABS(C - lc), N, 1) * 100;
			r.Name = "RSI" + N;
			return new FormulaPackage(r);
		}
	}

	public class MACD : FormulaBase
	{
		public double SHORT, LONG, M;
		public MACD() { AddParam("SHORT", 12, 2, 200); AddParam("LONG", 26, 2, 200); AddParam("M", 9, 1, 200); }
		public override string LongName { get { return "MACD"; } }
		public override FormulaPackage Run(IDataProvider dp)
		{
			DataProvider = dp;
			var diff = EMA(C, SHORT) - EMA(C, LONG); diff.Name = "DIFF";
			var dea = EMA(diff, M); dea.Name = "DEA";
			var macd = (diff - dea) * 2; macd.Name = "MACD"; macd.SetAttrs("STICK");
			return new FormulaPackage(new[] { diff, dea, macd });
		}
	}

	/// <summary>Bollinger bands.</summary>
	public class BB : FormulaBase
	{
		public double N, P;
		public BB() { AddParam("N", 20, 2, 500); AddParam("P", 2, 0.1, 10); }
		public override string LongName { get { return "Bollinger Bands"; } }
		public override FormulaPackage Run(IDataProvider dp)
		{
			DataProvider = dp;
			var mid = MA(C, N); mid.Name = "MID";
			var sd = STD(C, N);
			var up = mid + sd * P; up.Name = "UPPER";
			var lo = mid - sd * P; lo.Name = "LOWER";
			return new FormulaPackage(new[] { up, mid, lo });
		}
	}
	#endregion
}

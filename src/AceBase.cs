using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using Aoc;
using Aoc.Core;
using Aoc.CoreClient;
using Aoc.Mvvm;
using FieldInfo = Aoc.Core.FieldInfo;

namespace Solvelin.Ace.UI
{
	/// <summary>The application's shared services, reached as AceBase.X: the application object, its
	/// options, the last account and items used, and CSV/Excel export.</summary>
	public class AcePageBase
	{
		/// <summary>Joins AceBase.ApplicationOptions.X to the options.</summary>
		public class ApplicationOptions : UI.ApplicationOptions { }

		static readonly Dictionary<ItemType, Item> s_LastActive = new Dictionary<ItemType, Item>();

		public static global::MziGui.Application Application { get { return global::MziGui.Application.Instance; } }

		/// <summary>Sync kinds (AceRTControlBase.Sync): the linked item, the linked account.</summary>
		public static string BridgeSyncName { get { return "Bridge"; } }
		public static string AccountSyncName { get { return "Account"; } }

		/// <summary>The account last chosen in any control.</summary>
		public static string LastAccountUsed { get; set; }

		/// <summary>Remembers the item a chart shows last and tells the other controls.</summary>
		public static void SetLastActiveItem(Item item)
		{
			if ((object)item == null) return;
			ItemInfo info = item as ItemInfo ?? CoreClient.Instance.GetItemInfo(item.Symbol, "");
			lock (s_LastActive)
				s_LastActive[info == null ? ItemType.None : info.ItemType] = item;
			Application.NotifyControls(new AceApplicationEventArgs(AceApplicationEventType.ChartActiveItemChanged, item));
		}

		/// <summary>The item last made active of that type (an ItemType; any type when not one).</summary>
		public static Item GetLastActiveItem(object itemType)
		{
			lock (s_LastActive)
			{
				Item it;
				if (itemType is ItemType)
				{
					ItemType t = (ItemType)itemType;
					if (s_LastActive.TryGetValue(t, out it)) return it;
					return s_LastActive.Where(kv => t != ItemType.None && (kv.Key & t) != 0).Select(kv => kv.Value).FirstOrDefault();
				}
				return s_LastActive.Values.LastOrDefault();
			}
		}

		/// <summary>Default column groups for an item type, from DefaultFields.xml:
		/// &lt;DefaultFields&gt;&lt;Type Name="Stock" View=""&gt;&lt;Group Name=".."&gt;f1,f2&lt;/Group&gt;...</summary>
		public static FieldChainList GetDefaultFields(ItemType type, string viewType)
		{
			var list = new FieldChainList();
			var doc = new XmlDocument();
			if (!AceFile.Instance.TryReadUserXmlFile(null, doc, "DefaultFields.xml"))
				return list;
			foreach (XmlElement t in doc.DocumentElement.SelectNodes("Type"))
			{
				ItemType it;
				if (!Enum.TryParse(t.GetAttribute("Name"), true, out it) || (it & type) == 0 && it != type) continue;
				if (t.HasAttribute("View") && t.GetAttribute("View") != (viewType ?? "")) continue;
				foreach (XmlElement g in t.SelectNodes("Group"))
				{
					var fields = new FieldInfoList();
					foreach (string f in g.InnerText.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
					{
						FieldInfo fi = CoreClient.Instance.GetFieldInfo(f.Trim(), "");
						if (fi != null) fields.Add(fi);
					}
					list.Add(new FieldChain(g.GetAttribute("Name"), fields));
				}
				break;
			}
			return list;
		}

		/// <summary>Fills "{name}" / "{name:x}" in a column header from the column's context ("name:value,...").</summary>
		public static string ReplaceColumnHeaderContext(string header, object context)
		{
			if (header == null || context == null) return header;
			var ctx = context as Context ?? new Context(context.ToString());
			return Regex.Replace(header, @"\{(\w+)(:[^}]*)?\}", m => ctx[m.Groups[1].Value] ?? m.Value);
		}

		/// <summary>Parses text typed for a field into the field's data type.</summary>
		public static bool TryParseValue(string text, FieldInfo field, out object value)
		{
			Type t = field == null ? null : field.DataType;
			value = Formatter.Convert(text, t, CultureInfo.CurrentCulture) ?? Formatter.Convert(text, t, CultureInfo.InvariantCulture);
			return value != null;
		}

		/// <summary>A value as one CSV cell (quoted when it holds a separator, quote or line break).</summary>
		public static string ToCsvValue(object value)
		{
			string s = value is IFormattable ? ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture) : Convert.ToString(value);
			if (s.IndexOfAny(new[] { ',', '"', '\n', '\r' }) < 0) return s;
			return "\"" + s.Replace("\"", "\"\"") + "\"";
		}

		static string ToCsvLine(IEnumerable values) { return string.Join(",", values.Cast<object>().Select(ToCsvValue)); }

		/// <summary>Writes the cluster's current table (column headers, then one line per row) as CSV.</summary>
		public static bool SaveToCSVFile(string fileName, ClientCluster cluster)
		{
			if (cluster == null || string.IsNullOrEmpty(fileName)) return false;
			var sb = new StringBuilder();
			List<FieldInfo> cols = cluster.Columns.Where(c => !c.IsInternal).ToList();
			sb.AppendLine(ToCsvLine(cols.Select(c => (c.Name ?? "").Replace("|", " "))));
			foreach (Item item in cluster.GetItems())
				sb.AppendLine(ToCsvLine(cols.Select(c => cluster.GetLastUpdatedValue(item, c) ?? "")));
			return AceFile.Instance.TryWriteUserFile(null, fileName, sb.ToString(), new UTF8Encoding(true));
		}

		/// <summary>Exports a control's data (the drag data of its export command) to a CSV file: the
		/// given file (ToFile), else a new file under Export\, which OpenExcel/External/Internal then open
		/// with the program the system has for .csv. The data is taken from the control's own
		/// SaveToCSVFile(string), else from a row list with column details in the data, else from its cluster.</summary>
		public static void ExcelExport(object mesh, DragEventArgs args, ExportToExcelAction action, params string[] files)
		{
			if (args == null || action == ExportToExcelAction.None) return;
			IDataObject data = args.Data;
			object control = data.GetData(typeof(Control));
			string file = action == ExportToExcelAction.ToFile && files != null && files.Length > 0 && !string.IsNullOrEmpty(files[0]) ? files[0]
				: Path.Combine(AceFile.Instance.CreateUserFolder(null, "Export"),
					AceFile.GetValidFileName((control == null ? "export" : control.GetType().Name) + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".csv"));
			bool ok = false;
			MethodInfo own = control == null ? null : control.GetType().GetMethod("SaveToCSVFile", new[] { typeof(string) });
			if (own != null && own.ReturnType == typeof(bool))
				ok = (bool)own.Invoke(control, new object[] { file });
			else
			{
				object rows = data.GetFormats().Select(f => data.GetData(f)).FirstOrDefault(o => o != null && o.GetType().GetField("FieldsDetailsList") != null);
				if (rows != null)
					ok = SaveRows(rows, file);
				else if (control is AceRTControlBase)
					ok = SaveToCSVFile(file, ((AceRTControlBase)control).Cluster);
			}
			if (!ok)
			{
				AceMessageBox.Show(Application.Caption, "לא ניתן לכתוב לקובץ " + file);
				return;
			}
			if (action != ExportToExcelAction.ToFile)
			{
				try { Process.Start(new ProcessStartInfo(file) { UseShellExecute = true }); }
				catch (Exception ex) { Logger.WriteException(ex, "open " + file); }
			}
		}

		/// <summary>A row list drag data: FieldsDetailsList (Caption, Id = the row property) and a list of rows.</summary>
		static bool SaveRows(object data, string file)
		{
			var details = ((IEnumerable)data.GetType().GetField("FieldsDetailsList").GetValue(data)).Cast<object>().ToList();
			Func<object, string, object> get = (o, n) =>
			{
				if (o == null) return null;
				MemberInfo m = o.GetType().GetMember(n).FirstOrDefault();
				return m is PropertyInfo ? ((PropertyInfo)m).GetValue(o, null) : m is System.Reflection.FieldInfo ? ((System.Reflection.FieldInfo)m).GetValue(o) : null;
			};
			var rows = data.GetType().GetProperties().Select(p => p.GetValue(data, null)).OfType<IList>().FirstOrDefault();
			var sb = new StringBuilder();
			sb.AppendLine(ToCsvLine(details.Select(d => get(d, "Caption"))));
			if (rows != null)
				foreach (object r in rows)
					sb.AppendLine(ToCsvLine(details.Select(d => get(r, (string)get(d, "Id")) ?? "")));
			return AceFile.Instance.TryWriteUserFile(null, file, sb.ToString(), new UTF8Encoding(true));
		}
	}

	/// <summary>AceBase.X in the files is AcePageBase.X.</summary>
	public partial class AceBase : AcePageBase { }

	public enum TradingModeOptions { NotIncluded, Included }

	/// <summary>Settings of the quick order a double click sends.</summary>
	public class FastOrderOptions
	{
		public enum DoubleClickBehavior { None, QuickOrdeR, OrderForm, OrderFormSmall }

		public DoubleClickBehavior Behavior { get; set; }
		public double BondValue { get; set; }
		public double BondLargeValue { get; set; }
		public double ILSValue { get; set; }
		public double ILSLargeValue { get; set; }
		public int MaofOptionsQuantity { get; set; }
		public int MaofOptionsLargeQuantity { get; set; }
	}

	/// <summary>The application's settings (all static; only tests change them). Trading is an
	/// entitlement and stays NotIncluded; the pages are the file names of the embedded pages under web\html. The quick
	/// order's settings are the user's, read from the program's configuration ("FastOrder.&lt;property&gt;").</summary>
	public class ApplicationOptions
	{
		static ApplicationOptions()
		{
			TradingMode = TradingModeOptions.NotIncluded;
			HighlightTime = 2;
			FastOrderOptions = new FastOrderOptions { Behavior = UI.FastOrderOptions.DoubleClickBehavior.None };
			foreach (PropertyInfo p in typeof(FastOrderOptions).GetProperties())
			{
				string v = System.Configuration.ConfigurationManager.AppSettings["FastOrder." + p.Name];
				try { if (v != null) p.SetValue(FastOrderOptions, p.PropertyType.IsEnum ? Enum.Parse(p.PropertyType, v, true) : Convert.ChangeType(v, p.PropertyType, CultureInfo.InvariantCulture)); }
				catch (Exception ex) { Logger.WriteException(ex, "setting FastOrder." + p.Name); }
			}
		}

		public static TradingModeOptions TradingMode { get; set; }
		public static FastOrderOptions FastOrderOptions { get; set; }
		public static int GridRowsSpacing { get; set; }
		/// <summary>Seconds a changed value stays highlighted.</summary>
		public static double HighlightTime { get; set; }
		public static bool GridLines { get; set; }
		public static bool ShowGridLines() { return GridLines; }
		public static bool NoHighlightForFrozenColumns { get; set; }
		public static bool StyleSelectedColumn { get; set; }

		public static string AccountStatusPage { get { return "AccountStatus.html"; } }
		public static string FieldsChart { get { return "FieldsChart.html"; } }
		public static string GreeksPage { get { return "Greeks.html"; } }
		public static string OrdersPage { get { return "OrdersGrid.html"; } }
		public static string TradesPage { get { return "TradesGrid.html"; } }
		public static string HodekPage { get { return "Hodek.html"; } }
		public static string YieldCurvePage { get { return "YieldCurve.html"; } }
		public static string SensivityChart { get { return "SensivityChart.html"; } }
		public static string TorenOrderPageNew { get { return "OrderFeed.html"; } }
		public static string HistoricDataPageNew { get { return "HistoricData.html"; } }
		public static string LeketGeneralPageNew { get { return "LeketGeneral.html"; } }
		public static string LeketBalancePageNew { get { return "LeketBalance.html"; } }
		public static string LeketHolderPageNew { get { return "LeketHolder.html"; } }
		public static string FundCompositionPageNew { get { return "FundComposition.html"; } }
		public static string FundGeneralPageNew { get { return "FundGeneral.html"; } }
		public static string FundDisclosurePageNew { get { return "FundDisclosure.html"; } }
		public static string AssetFundsPageNew { get { return "AssetFunds.html"; } }
		public static string AssetFundsManagersPageNew { get { return "AssetFundsManagers.html"; } }
		public static string AssetProvidentFundsPageNew { get { return "AssetProvidentFunds.html"; } }
		public static string AssetProvidentFundsManagersPageNew { get { return "AssetProvidentFundsManagers.html"; } }
		public static string ProvidentFundCompositionPageNew { get { return "ProvidentFundComposition.html"; } }
	}

	/// <summary>Application.Options: options of the financial reports.</summary>
	public class AceApplicationOptions
	{
		public bool SupportSA4Qtrs { get; set; }
	}

	/// <summary>The application object as the files name it: MziGui.Application, and MziGui.Dirty when the
	/// layout changed and wants saving.</summary>
	public class MziGui
	{
		public static global::MziGui.Application Application { get { return global::MziGui.Application.Instance; } }
		public static bool Dirty { get; set; }
	}

	/// <summary>The Ixnelix name of MziGui.</summary>
	public class IxnelixGui : MziGui { }

	/// <summary>The main tool bar; controls marshal to the UI thread through it.</summary>
	public class XMziBar : ToolStrip { }

	public enum AceApplicationEventType { Startup, ActiveTabChanged, ChartActiveItemChanged, MziPropertyChanged }

	/// <summary>An application-wide event handed to every control (AceRTControlBase.NotifyEvent).</summary>
	public class AceApplicationEventArgs : EventArgs
	{
		public AceApplicationEventArgs(AceApplicationEventType type, object data = null, object data1 = null)
		{
			EventType = type; EventData = data; EventData1 = data1;
		}
		public AceApplicationEventType EventType { get; private set; }
		public object EventData { get; private set; }
		public object EventData1 { get; private set; }
	}

	/// <summary>The tab (item or "kind-id") whose title was clicked.</summary>
	public class TitleBarCaptionEventArgs : EventArgs
	{
		public TitleBarCaptionEventArgs(string id) { Id = id; }
		public string Id { get; private set; }
	}

	public class AceException : Exception
	{
		public AceException(string message) : base(message) { }
		public AceException(string format, params object[] args) : base(string.Format(format, args)) { }
	}

	public enum AceMessageBoxButtons { OK, YesNo, OKCancel, YesNoCancel }
	public enum AceMessageBoxResult { None, Ok, Yes, No, Cancel, OK = Ok }

	/// <summary>Message boxes, right to left.</summary>
	public static class AceMessageBox
	{
		/// <summary>Stands in for the dialog when set (tests): gets title and text, returns the answer.</summary>
		public static Func<string, string, AceMessageBoxResult> Answer;

		public static AceMessageBoxResult Show(string title, string text)
		{
			return Show(null, AceMessageBoxButtons.OK, AceMessageBoxResult.Ok, title, text);
		}

		public static AceMessageBoxResult Show(AceMessageBoxButtons buttons, AceMessageBoxResult def, string title, string text)
		{
			return Show(null, buttons, def, title, text);
		}

		public static AceMessageBoxResult Show(IWin32Window owner, AceMessageBoxButtons buttons, AceMessageBoxResult def, string title, string text)
		{
			Logger.WriteInfo("message: {0}: {1}", title, text);
			if (Answer != null) return Answer(title, text);
			MessageBoxButtons b = buttons == AceMessageBoxButtons.YesNo ? MessageBoxButtons.YesNo : buttons == AceMessageBoxButtons.OKCancel ? MessageBoxButtons.OKCancel
				: buttons == AceMessageBoxButtons.YesNoCancel ? MessageBoxButtons.YesNoCancel : MessageBoxButtons.OK;
			MessageBoxDefaultButton d = def == AceMessageBoxResult.No && b != MessageBoxButtons.OK || def == AceMessageBoxResult.Cancel && b == MessageBoxButtons.OKCancel
				? MessageBoxDefaultButton.Button2 : MessageBoxDefaultButton.Button1;
			DialogResult r = MessageBox.Show(owner, text, title, b, MessageBoxIcon.None, d, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
			return r == DialogResult.Yes ? AceMessageBoxResult.Yes : r == DialogResult.No ? AceMessageBoxResult.No
				: r == DialogResult.Cancel ? AceMessageBoxResult.Cancel : AceMessageBoxResult.Ok;
		}

		/// <summary>text first, then caption, as MessageBox.Show.</summary>
		public static AceMessageBoxResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			Logger.WriteInfo("message: {0}: {1}", caption, text);
			if (Answer != null) return Answer(caption, text);
			DialogResult r = MessageBox.Show(text, caption, buttons, icon, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
			return r == DialogResult.Yes ? AceMessageBoxResult.Yes : r == DialogResult.No ? AceMessageBoxResult.No : AceMessageBoxResult.Ok;
		}

		/// <summary>A message that interrupts (the user must dismiss it).</summary>
		public static void ShowAnnoying(string title, string text) { Show(title, text); }

		public static void ShowAnnoying(AceMessageBoxButtons buttons, AceMessageBoxResult def, string title, string text)
		{
			Show(buttons, def, title, text);
		}
	}
}

/*
 * Shows a yield curve page in an embedded browser and feeds it Nelson-Siegel parameters for each
 * selected bond group, at real time or at a past date. Groups and the items holding each group's
 * tau/beta0/beta1/beta2 come from a static config. Real-time parameters arrive through this
 * control's own cluster of those items. Past dates are fetched on background tasks. Both paths
 * write one shared parameter cache keyed by (group id, date). A polling thread pushes the whole
 * chart to the page whenever a send is flagged, and every page message waits until the page
 * reports it is ready for groups.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using Solvelin.Ace;
using Solvelin.AIEBrowser;
using Aoc;
using Aoc.Core;
using Aoc.CoreClient;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using fastJSON;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using System.Windows.Forms.DataVisualization.Charting;
using System.Data;

namespace Solvelin.Ace.UI
{
	[MziControl("עקום תשואות", "עקום תשואות", "__YieldCurve.png", MziControlUsage.ViewerControl, "הרחבות אגח", true),
	NeededToolAttribute("Solvelin.Ace.UI.ParamChooser"),
	NeededToolAttribute("Solvelin.Ace.UI.ItemChooser"),
	TypeConverter(typeof(MziControlTypeConverter))]
	public partial class HtmlYieldCurveControl : HtmlClusterBase
	{
		private const string RealTime = "זמן אמת";
		public HtmlYieldCurveControl()
			:base(ApplicationOptions.YieldCurvePage)
		{
			m_Groups.Add(m_DefaultGroup);
		}

		/// <summary>
		/// Runs once per type: loads groups and parameter items from the config file, or falls back
		/// to two built-in groups plus an implied-inflation group and their parameter items.
		/// </summary>
		static HtmlYieldCurveControl()
		{
			string fileName = "YieldCurveConfig.ace";
			if (!LoadConfig(fileName))
			{
				Logger.WriteError("HtmlYieldCurveControl: failed to load from config file {0}. setting defaults", fileName);

				//defaults:
				m_AvailableGroups.Clear();
				m_AvailableGroups.Add(new NsGroup { id = "gov_cpi", name = "ממשלתי צמוד", cluster = "FROM galil WHERE duration_bruto in (0.5,12) AND last_known > 10" });
				m_AvailableGroups.Add(new NsGroup { id = "gov_ils_fix", name = "ממשלתי שקלי", cluster = "FROM makam + shahar WHERE duration_bruto in (0.5,12) AND last_known>10" });
				// No cluster query here, so no live bond cluster is built for this group; its
				// curve comes from the other two groups' parameters.
				m_AvailableGroups.Add(new NsGroup { id = "gov_inf", name = "צפיות אינפלציה" });

				m_ParamsSecs.Clear();
				string id = "gov_ils_fix";
				m_ParamsSecs.Add(new Tuple<string, string>(id, "tau"), "9996372");
				m_ParamsSecs.Add(new Tuple<string, string>(id, "beta0"), "9996380");
				m_ParamsSecs.Add(new Tuple<string, string>(id, "beta1"), "9996398");
				m_ParamsSecs.Add(new Tuple<string, string>(id, "beta2"), "9996406");

				id = "gov_cpi";
				m_ParamsSecs.Add(new Tuple<string, string>(id, "tau"), "9996414");
				m_ParamsSecs.Add(new Tuple<string, string>(id, "beta0"), "9996422");
				m_ParamsSecs.Add(new Tuple<string, string>(id, "beta1"), "9996430");
				m_ParamsSecs.Add(new Tuple<string, string>(id, "beta2"), "9996448");
			}
		}

		/// <summary>
		/// Subscribes to the parameter items before starting the background sender, so live updates
		/// can start filling the cache early.
		/// </summary>
		public override bool Initialize()
		{
			SetParamsCluster();

			m_SendGroupsThread = new Thread(SendGroupsThread);
			m_SendGroupsThread.IsBackground = true;
			m_SendGroupsThread.Start();

			return base.Initialize();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				foreach (var clu in m_NsClusters.Values)
				{
					clu.Dispose();
				}
				m_NsClusters.Clear();

				// The sender loops forever, so it is stopped by Abort; any exception from Abort is
				// swallowed so disposal always reaches the base class.
				if (m_SendGroupsThread != null)
				{
					try
					{
						m_SendGroupsThread.Abort();
					}
					catch { }
				}
			}
			base.Dispose(disposing);
		}

		protected override string GetTypeName()
		{
			return "YieldCurveControl";
		}

		public override string UserCaption
		{
			get { return "עקום תשואות עפי מודל נלסון סיגל 0.5-12 שנים!"; }
			set { }
		}

		protected override void OnSkinChanged()
		{
			if (ActiveStatus)
				OnCaptionChanged();
			DrawStyle drStyle = GetDrawStyle();

			AceSkinManager.SimpleApplyDrawStyle(this, drStyle);
			OnHtmlSkinChanged();
		}

		protected override void OnHtmlReady()
		{
			base.OnHtmlReady();
			TrySendTemplate("yieldcurve");
		}

		protected override void browser__HTMLNotify(aieBrowserEventArgs e)
		{
			// Setting the flag first matters: every Send helper below returns early until it is
			// true.
			if (e.Url == (rx_i)"readyforgroups")
			{
				m_ReadyForGroups = true;
				SendInitGroups();
				SendDurationRange();

				// Order matters: names and cluster queries are filled in first, then cached
				// parameters are attached and a send is flagged, then live clusters are built from
				// the filled queries.
				FillGroups();
				PrepareSendGroups();
				InitializeClusters();
			}
			else if (e.Url == (rx_i)"setgroups:")
			{
				string json = rx.Post;
				try
				{
					// A null result or null nsgroups throws and lands in the catch, leaving the
					// current groups in place only if the throw happens before the assignment.
					ChartOptions chartOpt = fastJSON.JSON.Instance.ToObject(json, typeof(ChartOptions)) as ChartOptions;
					m_Groups = new List<NsGroup>(chartOpt.nsgroups);
					m_ShowRates = chartOpt.showrates;

					// An empty list falls back to the default group, and a trailing entry without
					// an id is replaced by it, so the chart always has a usable last group.
					if (m_Groups.Count == 0) {
						m_Groups.Add(m_DefaultGroup);
					} else if (m_Groups[m_Groups.Count - 1].id == null) {
						m_Groups[m_Groups.Count - 1] = m_DefaultGroup;
					}

					FillGroups();
					PrepareSendGroups();
					InitializeClusters();
				}
				catch (Exception ex)
				{
					Logger.WriteException(ex, "Yield Curve bad html message 'setgroups': " + e.Url);
				}
			}
			else if (e.Url == (rx_i)"opendetails\\((.*)\\)")
			{
				OpenDetailsCmd(rx.D1);
			}
			else if (e.Url == (rx_i)"exportexcel")
			{
				ExportToExcel();
			}
			else
				base.browser__HTMLNotify(e);
		}

		private static Dictionary<Tuple<string, string>, string> m_ParamsSecs = new Dictionary<Tuple<string, string>, string>();
		private static List<NsGroup> m_AvailableGroups = new List<NsGroup>();
		private bool m_ShowRates;
		/// <summary>
		/// Duration step between exported rows. The setter ignores unchanged values and anything
		/// outside 0.01 to 1.
		/// </summary>
		private decimal m_ExportDurationSteps = 0.1M;
		[Saveable, DefaultValue(0.1d)]
		public decimal ExportDurationSteps { 
			get {
				return m_ExportDurationSteps; 
			} 
			set {
				if (value == m_ExportDurationSteps || value < 0.01M || value > 1)
					return;

				m_ExportDurationSteps = value;
			}
		}

		/// <summary>
		/// Builds the export table, asks for a CSV path, refuses paths under the system folder,
		/// then writes and opens the file.
		/// </summary>
		private void ExportToExcel()
		{
			DataTable Table = CreateTableForExport();
			if (!FillTableForExport(Table))
			{
				Logger.WriteError("failed to fill data for export");
				return;
			}

			string DefaultFile = FieldGraphHelper.GetDefaultFileName("curv", null, ".csv");
			System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
			dlg.DefaultExt = "csv";
			dlg.Filter = "Object File(*.csv)|*.csv";
			dlg.FileName = DefaultFile;
			if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
			{
				return;
			}
			string fileName = dlg.FileName;
			if (AceFile.Instance.IsSysPath(fileName))
			{
				string msg = "לא ניתן לשמור קבצים למחיצת " + AceFile.Instance.RunDir;
				AceMessageBox.Show(MziGui.Application.Caption, msg);
				return;
			}

			// calc the csv
			StringBuilder builder = new StringBuilder();
			string separator = ",";
			// Fields are joined with a bare comma and written without quoting. DBNull cells,
			// meaning groups with no value at that duration, become empty fields.
			for (int i = 0; i < Table.Columns.Count; i++)
			{
				if (i > 0) builder.Append(separator);
				string columnHeader = Table.Columns[i].ColumnName;
				builder.Append(columnHeader);
			}
			builder.Append(Environment.NewLine);
			for (int i = 0; i < Table.Rows.Count; i++)
			{
				for (int j = 0; j < Table.Columns.Count; j++)
				{
					if (j > 0) builder.Append(separator);
					string val = "";
					if (Table.Rows[i][j] != System.DBNull.Value)
						val = Table.Rows[i][j].ToString();
					builder.Append(val);
				}
				builder.Append(Environment.NewLine);
			}
			if (!AceFile.Instance.TryWriteUserFile(null, fileName, builder.ToString(), System.Text.Encoding.Default))
			{
				AceMessageBox.Show("גרף", "לא ניתן לכתוב לקובץ " + fileName);
				Logger.WriteError("Chart: fail to write file {0}", fileName);
				return;
			}
			// open the file
			System.Diagnostics.Process.Start(fileName);
		}

		/// <summary>
		/// First column is the duration. Then there is one column per chart group, in m_Groups
		/// order, headed by its name and date.
		/// </summary>
		private DataTable CreateTableForExport()
		{
			DataTable dt = new DataTable("yieldcurve");

			dt.Columns.Add("מחמ", typeof(double));
			for (int i = 0; i < m_Groups.Count; i++)
			{
				var group = m_Groups[i];
				string colName = group.name + " " + group.date;
				dt.Columns.Add(colName, typeof(double));
			}

			return dt;
		}

		/// <summary>
		/// Returns false when the range or step is unusable. Otherwise it adds one row per step
		/// from min to max inclusive. Example: min 0, max 13, step 0.1 skips 0 and gives 130 rows,
		/// 0.1 to 13.0. The decimal arithmetic makes 13.0 hit exactly.
		/// </summary>
		private bool FillTableForExport(DataTable dt)
		{
			decimal step = m_ExportDurationSteps;
			if (m_MinDuration < 0 || m_MaxDuration <= m_MinDuration || step <= 0)
				return false;

			for (decimal dur = m_MinDuration; dur <= m_MaxDuration; dur += step)
			{
				if (dur == 0)
					continue;

				DataRow row = dt.NewRow();
				row[0] = dur;
				for (int i = 0; i < m_Groups.Count; i++)
				{
					var group = m_Groups[i];
					// Groups whose parameters have not arrived yet leave the cell as DBNull.
					if (group.p == null)
						continue;
					double val = group.NsValue(Convert.ToDouble(dur));
					if (!double.IsNaN(val))
						row[i+1] = val / 100;
				}

				dt.Rows.Add(row);
			}

			return true;
		}

		private decimal m_MinDuration;
		private decimal m_MaxDuration = 13M;
		private int m_MsgId;
		private List<NsGroup> m_Groups = new List<NsGroup>();
		/// <summary>
		/// Fallback group, real time, at the id gov_cpi. The same instance is reused whenever the
		/// page sends no groups.
		/// </summary>
		private NsGroup m_DefaultGroup = new NsGroup { id = "gov_cpi", date = RealTime };

		private void OpenDetailsCmd(string symbol)
		{
			symbol = symbol.Trim();
			if (symbol == "")
				return;

			ItemInfo info = CoreClient.GetItemInfo(symbol, "");
			if (info == null)
				return;
			ShowItemDialog(info, false);
		}

		/// <summary>
		/// Sends the page the full list of available groups, with no parameters, to choose from.
		/// </summary>
		private void SendInitGroups()
		{
			if (!m_ReadyForGroups)
				return;

			ChartOptions chartOpt = new ChartOptions();
			chartOpt.nsgroups = m_AvailableGroups.ToArray();
			string json = fastJSON.JSON.Instance.ToJSON(chartOpt, jsonParams);
			Send("initgroups", (m_MsgId++).ToString(), json);
		}

		/// <summary>
		/// Set by any thread that wants the chart resent. Cleared only by SendGroupsThread.
		/// </summary>
		private volatile bool m_NeedSendGroups;
		private Thread m_SendGroupsThread;
		private ConcurrentDictionary<Tuple<string, string>, NsParams> m_NsParams = new ConcurrentDictionary<Tuple<string, string>, NsParams>();

		private void PrepareSendGroups()
		{
			if (!m_ReadyForGroups)
				return;

			FillGroupsParams();
			m_NeedSendGroups = true;
		}

		/// <summary>
		/// Groups that arrive with only an id get their name and cluster query copied from the
		/// matching available group. An id missing from the config is left untouched. ToDictionary
		/// throws if two available groups share an id.
		/// </summary>
		private void FillGroups()
		{
			var normGrous = m_AvailableGroups.ToDictionary(x => x.id, x => x);
			foreach (var group in m_Groups)
			{
				var id = group.id;
				var name = group.name;

				if (string.IsNullOrEmpty(name))
				{
					//find in normal
					NsGroup norGroup;
					if (normGrous.TryGetValue(id, out norGroup))
					{
						group.name = norGroup.name;
						group.cluster = norGroup.cluster;
					}
				}
			}
		}

		/// <summary>
		/// Points each group at cached parameters for its (id, date). A date equal to today is
		/// normalised to real time, so it shares the live cache. A past date missing from the cache
		/// starts a fetch; real-time values only come from OnClusterUpdate.
		/// </summary>
		private void FillGroupsParams()
		{
			foreach (var group in m_Groups)
			{
				var id = group.id;
				var date = group.date;

				if (date == System.DateTime.Now.Date.ToString("dd/MM/yyyy")) {
					date = RealTime;
					group.date = date;
				}
				string extraId = null;
				// Implied inflation is computed from two curves: p is taken from gov_ils_fix and
				// p2 from gov_cpi for the same date, and NsGroup.NsValue combines them.
				if (id == "gov_inf")
				{
					id = "gov_ils_fix";
					extraId = "gov_cpi";
				}

				NsParams p;
				if (m_NsParams.TryGetValue(new Tuple<string, string>(id, date), out p))
				{
					group.p = p;
				}
				else
				{
					if (date != RealTime) {
						BeginGetParams(id, date);
					}
				}

				if (extraId != null)
				{
					if (m_NsParams.TryGetValue(new Tuple<string, string>(extraId, date), out p)) {

						//implied inflation
						group.p2 = p;
					} else if (date != RealTime) {
						BeginGetParams(extraId, date);
					}
				}
			}
		}

		/// <summary>
		/// Fetches each parameter item's known rate at the given date on a pool task and stores it
		/// in the cache. It then calls PrepareSendGroups, which runs FillGroupsParams again, and
		/// this time the cache hit attaches the new parameters. An unparsable date is logged and
		/// nothing is fetched.
		/// </summary>
		private void BeginGetParams(string id, string dateStr)
		{
			DateTime dt;
			if (!DateTimeParser.TryParseExact(dateStr, out dt))
			{
				Logger.WriteError("HtmlYieldCurveControl.BeginGetParams - bad date {0}", dateStr);
				return;
			}

			Task.Factory.StartNew(delegate()
			{
				// Inverts the (id, param) → item map for this id into item → param name.
				Dictionary<string, string> secs = m_ParamsSecs
					.Where(x => x.Key.Item1 == id)
					.ToDictionary(x => x.Value, x => x.Key.Item2);

				foreach (var itemSym in secs.Keys)
				{
					var val = Aoc.CoreClient.CoreClient.Instance.GetKnownRate(itemSym, dt);
					double dVal;
					// Core errors and non-numeric replies become NaN. Good values get 100
					// subtracted, the same shift OnClusterUpdate applies to live values, so both
					// caches hold values on one scale.
					if (CoreResult.IsCoreError(val) || !double.TryParse(val, out dVal)) {
						dVal = double.NaN;
					}
					else
						dVal -= 100;
					SetNsParam(id, dateStr, secs[itemSym], dVal);
				}

				PrepareSendGroups();
			});
		}

		/// <summary>
		/// Checks the flag every 100 ms. It clears the flag before building the JSON, so a request
		/// raised during the build causes one more send rather than being lost.
		/// </summary>
		private void SendGroupsThread()
		{
			while (true)
			{
				Thread.Sleep(100);

				if (m_NeedSendGroups)
				{
					m_NeedSendGroups = false;

					string options = GetOptions();
					Send("setchart", (m_MsgId++).ToString(), options);
				}
			}
		}

		/// <summary>
		/// Saved layout state: the JSON of the chart groups and the show-rates flag.
		/// </summary>
		[Saveable]
		public string Options { 
			get
			{
				return GetOptions();
			} 
			set {
				SetOptions(value);
			}
		}

		[Saveable, GlobalizedDescription("מחמ מינימלי בציר X"), DefaultValue(0), GlobalizedCategory("Properties"), GlobalizedDisplayName("מחמ מינימום")]
		public decimal MinDuration {
			get {
				return m_MinDuration;
			}
			set {
				if (value == m_MinDuration)
					return;
				// Keeps at least 0.5 between the bounds. For example, with max 13 the minimum can
				// be at most 12.5.
				if (value < 0 || value > m_MaxDuration - 0.5M)
					return;
				m_MinDuration = value;
				SendDurationRange();
			}
		}

		[Saveable, GlobalizedCategory("Properties"), GlobalizedDescription("מחמ מקסימלי בציר X"), DefaultValue(13), GlobalizedDisplayName("מחמ מקסימום")]
		public decimal MaxDuration {
			get {
				return m_MaxDuration;
			}
			set {
				if (value == m_MaxDuration)
					return;
				// Caps the maximum at 99 and keeps it more than 0.5 above the minimum.
				if (value > 99 || m_MinDuration >= (value - 0.5M))
					return;
				m_MaxDuration = value;
				SendDurationRange();
			}
		}

		private void SendDurationRange()
		{
			if (!m_ReadyForGroups)
				return;

			decimal minDur = m_MinDuration;
			// A non-positive minimum is sent as 0.001, so the page never receives zero or a
			// negative value.
			if (minDur <= 0)
				minDur = 0.001M;
			string json = string.Format("{{\"minvalue\":{0},\"maxvalue\":{1}}}", minDur, m_MaxDuration);
			Send("setxrange", (m_MsgId++).ToString(), json);
		}

		private string GetOptions()
		{
			ChartOptions chartOpt = new ChartOptions();
			chartOpt.nsgroups = m_Groups.ToArray();
			chartOpt.showrates = m_ShowRates;
			return fastJSON.JSON.Instance.ToJSON(chartOpt, jsonParams);
		}

		/// <summary>
		/// Restores groups from saved JSON. It resends the string as-is only when the page is
		/// ready. Otherwise the groups wait for the readyforgroups message, which rebuilds
		/// everything.
		/// </summary>
		private void SetOptions(string s)
		{
			try
			{
				ChartOptions chartOpt = fastJSON.JSON.Instance.ToObject(s, typeof(ChartOptions)) as ChartOptions;
				m_Groups = new List<NsGroup>(chartOpt.nsgroups);
				m_ShowRates = chartOpt.showrates;

				if (m_ReadyForGroups)
					Send("setchart", (m_MsgId++).ToString(), s);
			}
			catch (Exception ex)
			{
				Logger.WriteException(ex, "Yield Curve failed to set properties from " + s);
			}
		}

		/// <summary>
		/// Expects YieldCurve/Groups/Group elements with Id, Name and Cluster, and
		/// YieldCurve/ParamSecs/Group elements with Id holding ParamSec children with Param and
		/// Item. It returns false on read failure, an empty file, or either section having no
		/// entries.
		/// </summary>
		private static bool LoadConfig(string fileName)
		{
			XmlDocument doc = new XmlDocument();
			if (!AceFile.Instance.TryReadUserXmlFile("", doc, fileName))
			{
				Logger.WriteError("HtmlYieldCurveControl: failed to load from {0}", fileName);
				return false;
			}

			if (doc.DocumentElement == null)
			{
				// empty file
				return false;
			}

			m_AvailableGroups.Clear();

			var xmlGroups = doc.SelectNodes("YieldCurve/Groups/Group");
			if (xmlGroups.Count == 0) {
				Logger.WriteError("HtmlYieldCurveControl: no groups defined in {0}", fileName);
				return false;
			}

			foreach (var xmlElem in xmlGroups)
			{
				var elem = xmlElem as XmlElement;
				if (elem == null)
					continue;

				var newGroup = new NsGroup
				{
					id = elem.GetAttribute("Id"),
					name = elem.GetAttribute("Name"),
					cluster = elem.GetAttribute("Cluster"),
				};
				m_AvailableGroups.Add(newGroup);
			}

			m_ParamsSecs.Clear();

			xmlGroups = doc.SelectNodes("YieldCurve/ParamSecs/Group");
			if (xmlGroups.Count == 0) {
				Logger.WriteError("HtmlYieldCurveControl: no param secs groups defined in {0}", fileName);
				return false;
			}

			foreach (var xmlElem in xmlGroups)
			{
				var elem = xmlElem as XmlElement;
				if (elem == null)
					continue;

				XmlNodeList xmlParams = elem.SelectNodes("ParamSec");
				foreach (var xmlElemItem in xmlParams)
				{
					var elemItem = xmlElemItem as XmlElement;
					if (elemItem == null)
						continue;

					// A repeated Id/Param pair makes Dictionary.Add throw.
					m_ParamsSecs.Add(new Tuple<string, string>(elem.GetAttribute("Id"), elemItem.GetAttribute("Param")), elemItem.GetAttribute("Item"));
				}
			}

			Logger.WriteVerbose("HtmlYieldCurveControl: loaded groups & param secs from config file {0}", fileName);
			return true;
		}

		private ConcurrentDictionary<string, NsCluster> m_NsClusters = new ConcurrentDictionary<string, NsCluster>();
		private bool m_ReadyForGroups;

		/// <summary>
		/// Tells the page to drop data for the previous cluster ids, disposes the old clusters,
		/// then builds one NsCluster per real-time group with a query. Past-date groups get no live
		/// bonds.
		/// </summary>
		private void InitializeClusters()
		{
			if (!m_ReadyForGroups)
				return;

			if (m_NsClusters.Count > 0)
			{
				Send("resetclusterdata", (m_MsgId++).ToString(), fastJSON.JSON.Instance.ToJSON(m_NsClusters.Keys.ToArray(), jsonParams));
			}

			foreach (var clu in m_NsClusters.Values)
			{
				clu.Dispose();
			}
			m_NsClusters.Clear();

			for (int i = 0; i < m_Groups.Count; i++)
			{
				var date = m_Groups[i].date;
				if (date != RealTime)
					continue;

				var q = m_Groups[i].cluster;
				if (string.IsNullOrEmpty(q))
					continue;

				// Example: "FROM galil WHERE …" becomes "SELECT symbol, name, duration_bruto,
				// yield_bruto FROM galil WHERE … HEADERS none,nototal".
				q = "SELECT symbol, name, duration_bruto, yield_bruto " + q + " HEADERS none,nototal";
				var id = m_Groups[i].id;
				var name = m_Groups[i].name;
				// Keyed by group id, so two real-time groups with the same id leave only the later
				// one in the map.
				m_NsClusters[id] = new NsCluster(id, name, q, this);
			}
		}

		public void OnNewNsCluster(string id, string name)
		{
			if (!m_ReadyForGroups)
				return;
			// Forwards cluster events to the page with the cluster id in place of a message
			// counter, so the page can route data per group.
			Send("nscluster.new", id, name);
		}

		public void OnNsClusterUpdates(string id, Aoc.CoreClient.ClusterUpdates updates)
		{
			if (!m_ReadyForGroups)
				return;
			Send("nscluster.updates", id, ClusterUpdates2JSON(updates, false));
		}

		protected override bool OnConnectToCore()
		{
			bool ret = base.OnConnectToCore();
			SetParamsCluster();
			return ret;
		}

		/// <summary>
		/// The control's own cluster becomes every configured parameter item with the single field
		/// last_known. It is redone on each core connection.
		/// </summary>
		private void SetParamsCluster()
		{
			Cluster.Clear();
			Cluster.AddRange(m_ParamsSecs.Values.Select(x => new Aoc.Core.Item(x)));
			Cluster.Columns.Clear();
			Cluster.AddField(CoreClient.GetFieldInfo("last_known", ""));
		}

		/// <summary>
		/// Turns last_known updates of parameter items into real-time cache entries, then resends
		/// only the groups whose ids changed.
		/// </summary>
		public override void OnClusterUpdate(Aoc.CoreClient.ClusterUpdates updates)
		{
			if (updates == null || updates.Cells == null)
				return;

			HashSet<string> updIds = new HashSet<string>();

			foreach (var cell in updates.Cells)
			{
				// Cells at row index 0 or column index 0, and any field other than last_known, are
				// ignored.
				if (cell.RowIndex == 0 || cell.ColumnIndex == 0 || cell.Field == null || cell.Field.Symbol != "last_known")
					continue;
				var item = cell.Item;
				if (item == null)
					continue;

				string id = null;
				string param = null;
				// Linear reverse lookup from item symbol to (group id, param). The first matching
				// key wins.
				foreach (var key in m_ParamsSecs.Keys)
				{
					if (m_ParamsSecs[key] != item.Symbol)
						continue;

					id = key.Item1;
					param = key.Item2;
					break;
				}
				if (id == null || param == null)
					continue;

				double val;
				if (!double.TryParse(cell.Value, out val))
					continue;

				val -= 100;
				SetNsParam(id, RealTime, param, val);
				updIds.Add(id);
			}

			if (updIds.Count > 0)
				SendUpdatedGroups(updIds);
		}

		/// <summary>
		/// Re-attaches cache entries first, so a group seeing live values for the first time gets
		/// its p, and then sends only real-time groups whose id was updated.
		/// </summary>
		private void SendUpdatedGroups(IEnumerable<string> updIds)
		{
			if (!m_ReadyForGroups)
				return;

			FillGroupsParams();
			ChartOptions chartOpt = new ChartOptions();
			chartOpt.nsgroups = m_Groups.Where(x => updIds.Contains(x.id) && x.date == RealTime).ToArray();
			string json = fastJSON.JSON.Instance.ToJSON(chartOpt, jsonParams);
			Send("updategroups", (m_MsgId++).ToString(), json);
		}

		/// <summary>
		/// Gets or creates the cache entry for (id, date) and sets one field on it. Fields not yet
		/// received keep their defaults; a parameter name other than the four is logged and
		/// dropped.
		/// </summary>
		private void SetNsParam(string id, string date, string param, double val)
		{
			NsParams ns;
			if (!m_NsParams.TryGetValue(new Tuple<string, string>(id, date), out ns)) {
				ns = new NsParams();
				m_NsParams.TryAdd(new Tuple<string, string>(id, date), ns);
			}
			switch (param)
			{
				case "tau":
					ns.tau = val;
					break;
				case "beta0":
					ns.beta0 = val;
					break;
				case "beta1":
					ns.beta1 = val;
					break;
				case "beta2":
					ns.beta2 = val;
					break;
				default:
					Logger.WriteError("YieldCurve bad Ns param {0} from cluster", param);
					return;
			}
		}
	}

	/// <summary>
	/// One set of Nelson-Siegel parameters. tau starts as NaN. beta values are in percent.
	/// </summary>
	public class NsParams
	{
		public double tau = double.NaN;
		public double beta0;
		public double beta1;
		public double beta2;

		/// <summary>
		/// Nelson-Siegel zero-coupon yield in percent: beta0 + beta1·(1−e^−x)/x + beta2·((1−e^−x)/x
		/// − e^−x), with x = time/tau. If tau is not positive, including NaN, x is the time itself.
		/// A non-positive time returns 1.
		/// </summary>
		public double zcYield(double time)
		{
			if (time <= 0)
				return 1;

			double temp = time;
			if (tau > 0) {
				temp /= tau;
			}

			double exp = Math.Exp(-temp);

			double yield = (beta0 + beta1*(1-exp)/temp + beta2*((1-exp)/temp - exp));

			return yield;
		}

		/// <summary>
		/// Growth factor for continuous compounding. Example: yield 3 at time 2 gives e^0.06 ≈
		/// 1.0618.
		/// </summary>
		public double zcDiscount(double time)
		{
			double yield = zcYield(time);

			return Math.Exp(yield / 100 * time);
		}

		/// <summary>
		/// Converts the continuous yield to an annually compounded rate in percent. Example: factor
		/// 1.0618 at time 2 gives 1.0618^(1/2) − 1 ≈ 3.045%. NaN or zero factors return NaN.
		/// </summary>
		public double NsValue(double time)
		{
			double val = zcDiscount(time);
			if (double.IsNaN(val) || val == 0)
				return double.NaN;

			if (time != 0) {
				val = (Math.Pow(val, 1 / time) - 1) * 100;
			}

			return val;
		}
	}

	public class NsGroup
	{
		public string id;
		public string name;
		public string cluster;
		public string date;
		public NsParams p;
		public NsParams p2;
		public string op = "/";

		/// <summary>
		/// Requires p to be set. With p2 set, it combines the two curves: "/" gives (1+r)/(1+r2) −
		/// 1, so 4% over 1% gives about 2.97%, and "-" gives the plain difference. Any other op, or
		/// a zero or NaN first value, gives NaN.
		/// </summary>
		public double NsValue(double time)
		{
			double val = this.p.NsValue(time);
			if (double.IsNaN(val) || val == 0)
				return double.NaN;
			if (p2 != null) {
				double val2 = this.p2.NsValue(time);
				if (double.IsNaN(val2) || val2 < -99) //zero rates make zero rate for infation!
					return double.NaN;
				if (op == "/") {
					return ((val / 100 + 1) / (val2 / 100 + 1) - 1) * 100;
				} else if (op == "-") {
					return (val - val2);
				} else {
					return double.NaN;
				}
			}

			return val;
		}
	}

	/// <summary>
	/// JSON shape exchanged with the page and saved in Options: the chart groups and whether rates
	/// are shown.
	/// </summary>
	public class ChartOptions
	{
		public NsGroup[] nsgroups;
		public bool showrates;
	}
}

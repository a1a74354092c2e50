using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using Aoc;
using Aoc.Core;
using Aoc.CoreClient;
using Mzi;
using Solvelin.Ace;

namespace Solvelin.Ace.UI
{
	/// <summary>
	/// Base of the controls that show a page in the embedded browser. The page is web\html\&lt;page&gt; of the program
	/// when it ships one, else &lt;page&gt; on the maker's web server (the core's CoreRoot), with the item, the core's address,
	/// the session, the skin and the context in its query. When the page is loaded (OnHtmlReady) the program pushes data
	/// to it with Send(cmd, id, data) (queued until the page is ready; data goes as JSON), page templates with
	/// TrySendTemplate ("ppd.load", from web\html\ppd\&lt;template&gt;.html) and the item's code ("setcode"); the page answers
	/// with notifications (browser__HTMLNotify): opendetails(symbol), exportexcel, button=&lt;text&gt;, openlink=&lt;url&gt;.
	/// </summary>
	public class HtmlCtrlBase : AceRTControlBase
	{
		static Dictionary<string, string> s_Sources;

		protected readonly Solvelin.AIEBrowser.AIEBrowser browser_ = new Solvelin.AIEBrowser.AIEBrowser { Dock = DockStyle.Fill };
		protected string m_HtmlPage;
		protected string m_HtmlTemplate;
		protected string m_HtmlSymbol = "";
		protected bool m_HtmlReady;
		protected bool m_SupportItems = true;
		protected readonly object m_SyncObj = new object();
		protected readonly List<JSMessage> m_PendingMessages = new List<JSMessage>();
		protected readonly List<string> m_ppdPushed = new List<string>();
		protected readonly Dictionary<string, string> m_htmlSources;
		protected fastJSON.JSONParameters jsonParams = new fastJSON.JSONParameters { UseExtensions = false, UseEscapedUnicode = false };

		public HtmlCtrlBase(string page)
		{
			m_HtmlPage = page ?? "";
			m_htmlSources = Sources;
			IsSingleItem = true;
			SupportSetCodeJS = true;
			browser_.HTMLNotify += (s, url) => browser__HTMLNotify(new aieBrowserEventArgs(url));
			browser_.DocumentCompleted += (s, e) => { m_HtmlReady = true; OnHtmlReady(); };
			Controls.Add(browser_);
		}

		/// <summary>The page templates shipped with the program, by name (case ignored).</summary>
		static Dictionary<string, string> Sources
		{
			get
			{
				if (s_Sources != null) return s_Sources;
				var d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				foreach (string dir in new[] { AceFile.Instance.RunDir, AceFile.Instance.AceAppData }.Select(r => Path.Combine(r, "web", "html", "ppd")).Where(Directory.Exists))
					foreach (string f in Directory.GetFiles(dir, "*.html"))
						d[Path.GetFileNameWithoutExtension(f)] = File.ReadAllText(f);
				return s_Sources = d;
			}
		}

		/// <summary>The fields each page template shows (web\html\ClustersFields.xml).</summary>
		public static ClustersFieldsTable ClustersFields { get { return ClustersFieldsTable.Instance; } }

		/// <summary>The browser (the page as shown).</summary>
		[Browsable(false)]
		public Solvelin.AIEBrowser.AIEBrowser Browser { get { return browser_; } }

		/// <summary>The item's code is pushed to the page script ("setcode") when it is loaded.</summary>
		public bool SupportSetCodeJS { get; set; }
		/// <summary>The control shows an account (its caption tells which).</summary>
		public bool IsAccountable { get; set; }
		public bool HasOptionToolbar { get; set; }
		/// <summary>The skin variant of the page's style sheet.</summary>
		[Saveable]
		public string PrivateColorRef { get; set; }
		/// <summary>A caption the user gave in place of the catalogue's.</summary>
		[Saveable]
		public virtual string UserCaption { get; set; }

		/// <summary>The item shown (saved with the layout).</summary>
		[Saveable, Browsable(false)]
		public string HtmlSymbol
		{
			get { return m_HtmlSymbol; }
			set { if (!string.IsNullOrEmpty(value)) SetItem(new Item(value)); }
		}

		public override string Caption
		{
			get
			{
				if (!string.IsNullOrEmpty(UserCaption)) return UserCaption;
				string c = base.Caption + (m_SupportItems ? CurrentItemName : "");
				return IsAccountable ? c + " " + TitleAccountLink() : c;
			}
		}

		protected virtual string GetTypeName() { return GetType().Name; }

		public override Item GetActiveItem()
		{
			if (string.IsNullOrEmpty(m_HtmlSymbol)) return null;
			return (Item)CoreClient.GetItemInfo(m_HtmlSymbol) ?? new Item(m_HtmlSymbol);
		}

		protected override bool SetActiveItem(Item item)
		{
			if (!m_SupportItems || Locked || (object)item == null || item.FullSymbol == m_HtmlSymbol) return false;
			DoItemNavigate(item);
			OnClusterItemsChanged();
			OnCaptionChanged();
			return true;
		}

		/// <summary>Hands the control's item to the linked controls.</summary>
		public void Sync() { Sync(AceBase.BridgeSyncName); }

		#region page
		/// <summary>The page's address for the item (null: none can be had).</summary>
		protected virtual string GetUrl(Item it)
		{
			string ip = CoreClient.GetCoreHttpUrl();
			string local = Path.Combine(AceFile.Instance.RunDir, "web", "html", m_HtmlPage);
			string url = File.Exists(local) ? new Uri(local).AbsoluteUri : string.IsNullOrEmpty(ip) ? null : ip.TrimEnd('/') + "/" + m_HtmlPage;
			if (url == null || m_HtmlPage == "") return null;
			url += "?seccode=" + Uri.EscapeDataString((object)it == null ? "" : it.FullSymbol) + "&control=" + GetTypeName();
			if (!string.IsNullOrEmpty(ip)) url += "&ip=" + Uri.EscapeDataString(ip);
			if (!string.IsNullOrEmpty(CoreClient.SessionId)) url += "&session=" + CoreClient.SessionId;
			url += "&skin=" + Uri.EscapeDataString(AceSkinManager.Instance.CurrentSkin.GetCssFname(PrivateColorRef));
			if (Context != null && !string.IsNullOrEmpty(Context.Symbol)) url += "&context=" + Uri.EscapeDataString(Context.Symbol);
			return url;
		}

		/// <summary>Loads the page for the item (the page is ready again when it says so, and its templates are pushed to it again).</summary>
		public void DoItemNavigate(Item it)
		{
			m_HtmlSymbol = (object)it == null ? "" : it.FullSymbol;
			m_HtmlReady = false;
			lock (m_SyncObj) m_ppdPushed.Clear();	// the new page gets its templates anew
			browser_.Navigate(GetUrl(it) ?? "about:blank");
		}

		/// <summary>The page is loaded: the skin, then the item's code.</summary>
		protected virtual void OnHtmlReady()
		{
			OnHtmlSkinChanged();
			if (SupportSetCodeJS && m_HtmlSymbol != "") Send("setcode", "", m_HtmlSymbol);
		}

		protected override void OnSkinChanged()
		{
			base.OnSkinChanged();
			OnHtmlSkinChanged();
		}

		/// <summary>Tells the page the skin's style sheet.</summary>
		public void OnHtmlSkinChanged()
		{
			if (m_HtmlReady) Send("setskin", "", AceSkinManager.Instance.CurrentSkin.GetCssFname(PrivateColorRef));
		}

		/// <summary>Pushes a page template ("ppd.load", id = its name) once per page load.</summary>
		protected virtual void TrySendTemplate(string template)
		{
			string html;
			lock (m_SyncObj)
			{
				if (string.IsNullOrEmpty(template) || m_ppdPushed.Contains(template) || !m_htmlSources.TryGetValue(template, out html)) return;
				m_ppdPushed.Add(template);
			}
			Send("ppd.load", template, html);
		}

		/// <summary>Sends the page a message; kept until the page is ready.</summary>
		public void Send(string cmd, object id, object data)
		{
			lock (m_SyncObj) m_PendingMessages.Add(new JSMessage(cmd, Convert.ToString(id), data));
			if (m_HtmlReady) Flush();
		}

		void Flush()
		{
			if (InvokeRequired) { if (IsHandleCreated) BeginInvoke((Action)Flush); return; }
			List<JSMessage> l;
			lock (m_SyncObj) { l = m_PendingMessages.ToList(); m_PendingMessages.Clear(); }
			foreach (JSMessage m in l) browser_.PostMessage(m.Type, m.Id, StringifyMessageData(m));
		}

		/// <summary>A message's data as the page script takes it: its JSON (a string as is) in a JavaScript string literal.</summary>
		protected virtual string StringifyMessageData(JSMessage msg)
		{
			string s = msg.Data == null ? "" : msg.Data as string ?? fastJSON.JSON.Instance.ToJSON(msg.Data, jsonParams);
			return HttpUtility.JavaScriptStringEncode(s);
		}
		#endregion

		#region page notifications
		/// <summary>What the page tells: opendetails(symbol), exportexcel, button=&lt;text&gt;, openlink=&lt;url&gt;.</summary>
		protected virtual void browser__HTMLNotify(aieBrowserEventArgs e)
		{
			string url = e.Url ?? "";
			if (url == (rx)(rx_i)@"^opendetails\(['""]?([^'""()]*)['""]?\)")
				ShowItemDialog(CoreClient.GetItem(rx.D1), false);
			else if (url == (rx)(rx_i)"^exportexcel")
				ExportPageData();
			else if (url == (rx)(rx_i)"^button=")
				OnButtonClick(Uri.UnescapeDataString(rx.Post));
			else if (url == (rx)(rx_i)"^openlink=")
			{
				WebBrowserControl w = WebBrowserControl.OpenFloating();
				if (w != null) w.WebAddress = Uri.UnescapeDataString(rx.Post);
			}
			else
				Logger.WriteWarning("{0}: page notification not handled: {1}", GetType().Name, url);
		}

		/// <summary>A button of the page was pressed.</summary>
		protected virtual void OnButtonClick(string text)
		{
			Logger.WriteWarning("{0}: no action for the page's button {1}", GetType().Name, text);
		}

		/// <summary>Writes what the page shows (its tables, a blank line between two; the control's cluster when it shows
		/// none) to a CSV file under Export\ and opens it; the file's path.</summary>
		public string ExportPageData()
		{
			string file = Path.Combine(AceFile.Instance.CreateUserFolder(null, "Export"),
				AceFile.GetValidFileName(GetType().Name + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".csv"));
			List<List<string[]>> tables = browser_.Tables.Where(t => t.Count > 0).ToList();
			string csv = string.Join(Environment.NewLine, tables.Select(t => string.Concat(t.Select(r => string.Join(",", r.Select(AceBase.ToCsvValue)) + Environment.NewLine))));
			if (tables.Count > 0 ? !AceFile.Instance.TryWriteUserFile(null, file, csv, new System.Text.UTF8Encoding(true)) : !AceBase.SaveToCSVFile(file, Cluster))
			{
				AceMessageBox.Show(Caption, "לא ניתן לכתוב לקובץ " + file);
				return null;
			}
			try { System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(file) { UseShellExecute = true }); }
			catch (Exception ex) { Logger.WriteException(ex, "open " + file); }
			return file;
		}
		#endregion
	}

	/// <summary>A page fed by a live query (the cluster): its updates go to the page as "cluster.updates" with the whole
	/// table ({fields, records}).</summary>
	public class HtmlClusterBase : HtmlCtrlBase
	{
		public HtmlClusterBase(string page) : base(page) { }

		/// <summary>The query of the page: the template's fields (ClustersFields) of the item; null when there are none.</summary>
		protected virtual string GetCql()
		{
			string f = ClustersFields[m_HtmlTemplate];
			if (string.IsNullOrEmpty(f) || string.IsNullOrEmpty(m_HtmlSymbol)) return null;
			return "select " + f + " from " + m_HtmlSymbol + " headers none,nototal";
		}

		/// <summary>Makes cql the control's live query.</summary>
		public void SetHtmlCluster(string cql)
		{
			if (!string.IsNullOrEmpty(cql)) SetCluster(cql);
		}

		/// <summary>SetHtmlCluster(GetCql()), a failure logged.</summary>
		protected void TrySetHtmlCluster()
		{
			try { SetHtmlCluster(GetCql()); }
			catch (Exception ex) { Logger.WriteException(ex, GetType().Name + " query"); }
		}

		public override void OnClusterUpdate(ClusterUpdates updates)
		{
			Send("cluster.updates", m_HtmlTemplate, ClusterUpdates2JSON(updates, true));
		}

		/// <summary>Updates as JSON: the changed cells ({rows, cells:[{row, col, symbol, field, value}]}), or (full) the
		/// control's whole table ({fields, records}, the symbol first); values as the core formatted them.</summary>
		public string ClusterUpdates2JSON(ClusterUpdates updates, bool full)
		{
			if (!full)
				return fastJSON.JSON.Instance.ToJSON(new
				{
					rows = updates == null ? 0 : updates.RowsCount,
					cells = updates == null ? null : updates.Cells.Select(c => new { row = c.RowIndex, col = c.ColumnIndex, symbol = (object)c.Item == null ? null : c.Item.Symbol, field = c.Field == null ? null : c.Field.Symbol, value = c.Value }).ToList()
				}, jsonParams);
			List<Aoc.Core.FieldInfo> cols = Cluster.Columns.ToList();
			return fastJSON.JSON.Instance.ToJSON(new
			{
				fields = new[] { "סימול" }.Concat(cols.Select(c => c.Header ?? c.Symbol)).ToList(),
				records = Cluster.GetItems().Select(it => new[] { it.Symbol }.Concat(cols.Select(c => Cluster.GetLastUpdatedValue(it, c) ?? "")).ToList()).ToList()
			}, jsonParams);
		}
	}

	/// <summary>A page of one item (or of the account): when it is loaded, its template (GetItemHtmlTemplate) is pushed
	/// (OnNavigate) and the template's fields of the item become the live query. A new context reloads it.</summary>
	public class HtmlDetailsBase : HtmlClusterBase
	{
		public HtmlDetailsBase(string page) : base(page) { m_HtmlTemplate = GetItemHtmlTemplate(null); }

		public virtual bool AllowInSplitter { get { return true; } }
		public virtual bool DoSave { get { return true; } }

		/// <summary>The page template for items of a type ("HtmlDetails" when none is given).</summary>
		protected virtual string GetItemHtmlTemplate(string type = null) { return string.IsNullOrEmpty(type) ? "HtmlDetails" : type; }

		public override Context Context
		{
			get { return base.Context; }
			set
			{
				base.Context = value;
				ReplaceContext(value);
			}
		}

		/// <summary>Takes a new context: the query gets it and the page is loaded again.</summary>
		protected virtual void ReplaceContext(Context ctx)
		{
			Cluster.Context = ctx;
			DoItemNavigate(new Item(m_HtmlSymbol));
		}

		public virtual void SetItem(Item item, string orderId = null) { base.SetItem(item); }

		protected override void OnHtmlReady()
		{
			base.OnHtmlReady();
			if (m_HtmlSymbol == "" && m_SupportItems) return;
			OnNavigate();
			TrySetHtmlCluster();
		}

		/// <summary>The loaded page gets its template.</summary>
		protected virtual void OnNavigate()
		{
			lock (m_SyncObj) TrySendTemplate(m_HtmlTemplate);
		}

		/// <summary>Opens a control (by class name) in a floating window on the item.</summary>
		public void OpenSingleControl(string typeName, object item)
		{
			Type t = typeof(HtmlDetailsBase).Assembly.GetType(typeName);
			if (t == null)
			{
				AceMessageBox.Show(Caption, "הרכיב " + typeName + " אינו זמין");
				return;
			}
			var c = MziControlHelper.OpenFloating(t, new Size(760, 520), false) as AceRTControlBase;
			if (c != null && item is Item) c.SetItem((Item)item);
		}
	}

	/// <summary>A table page (orders, executions): the template's grid, fed by the control's query (GetCql), which a new
	/// context (account) renews.</summary>
	public class HtmlGridBase : HtmlClusterBase
	{
		public HtmlGridBase(string page) : base(page) { }

		protected override void OnHtmlReady()
		{
			base.OnHtmlReady();
			TrySendTemplate(m_HtmlTemplate);
			TrySetHtmlCluster();
		}

		/// <summary>The page shows the account: it is loaded again (its template sent anew) and renews the query when ready.</summary>
		protected override void OnContextChanged(Context newContext)
		{
			base.OnContextChanged(newContext);
			DoItemNavigate(new Item(m_HtmlSymbol));
		}
	}

	/// <summary>A browser on any address (WebAddress) or on the address GetUri makes for the item.</summary>
	public class WebBrowserControl : HtmlCtrlBase
	{
		private string m_Address;

		public WebBrowserControl() : base("") { SupportSetCodeJS = false; }

		protected virtual Uri GetUri(Item it) { return string.IsNullOrEmpty(m_Address) ? null : new Uri(m_Address); }

		protected override string GetUrl(Item it)
		{
			Uri u = GetUri(it);
			return u == null ? null : u.OriginalString;
		}

		/// <summary>A new context (account) reloads the page.</summary>
		protected override void OnContextChanged(Context newContext)
		{
			base.OnContextChanged(newContext);
			DoItemNavigate(GetActiveItem() ?? new Item(""));
		}

		[Saveable]
		public string WebAddress
		{
			get { return m_Address; }
			set
			{
				m_Address = value;
				DoItemNavigate(GetActiveItem() ?? new Item(""));
			}
		}

		/// <summary>A browser in a floating window.</summary>
		public static WebBrowserControl OpenFloating()
		{
			return MziControlHelper.OpenFloating(typeof(WebBrowserControl), new Size(800, 600), false) as WebBrowserControl;
		}
	}

	/// <summary>The fields (CQL column list) each page template shows, by template name; null for none. Read from
	/// web\html\ClustersFields.xml (the user's copy first): &lt;ClustersFields&gt;&lt;Cluster Id="name"&gt;fields&lt;/Cluster&gt;…</summary>
	public class ClustersFieldsTable
	{
		static ClustersFieldsTable s_Instance;
		readonly Dictionary<string, string> m_Fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public static ClustersFieldsTable Instance
		{
			get
			{
				if (s_Instance != null) return s_Instance;
				var t = new ClustersFieldsTable();
				var doc = new XmlDocument();
				if (AceFile.Instance.TryReadUserXmlFile(null, doc, "web\\html", "ClustersFields.xml"))
					foreach (XmlElement e in doc.DocumentElement.SelectNodes("Cluster"))
						t.m_Fields[e.GetAttribute("Id")] = e.InnerText.Trim();
				else
					Logger.WriteWarning("web\\html\\ClustersFields.xml not found: the pages have no fields");
				return s_Instance = t;
			}
		}

		public string this[string id]
		{
			get { string f; return id != null && m_Fields.TryGetValue(id, out f) ? f : null; }
			set { m_Fields[id] = value; }
		}
	}
}

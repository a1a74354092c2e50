using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Aoc;
using Aoc.Core;
using Aoc.CoreClient;
using Aoc.Mvvm;
using Solvelin.Ace;
using FieldInfo = Aoc.Core.FieldInfo;
using ICommand = Solvelin.Ace.ICommand;

namespace Solvelin.Ace.UI
{
	/// <summary>
	/// Base of the real-time controls. The control owns a cluster (a live query of the core, made by
	/// the core client), is told of its changes and updates (IClusterUser), has a caption, a context
	/// (account), menu commands (MenuClick / GetCurrentCommands, [AceCommand] methods), skin styles, a
	/// GUI timer, drag and drop of items, fields and clusters, links to the other controls (Sync), and
	/// saves its [Saveable] state, cluster and tabs to an XML element.
	///
	/// Hosting (what the shell calls): Context = ...; ConnectToCore(); LoadFromXmlElement(el) to restore
	/// a layout; SetItem(item); ActiveStatus = true (activation: the saved layout is applied, then
	/// OnControlActivate(first) and OnControlActivateDone); ActiveStatus = false deactivates;
	/// GetXmlElement(doc) saves. CaptionChanged tells when Caption changes; OpenChooser is set by the
	/// shell to open its choosers.
	/// </summary>
	[TypeConverter(typeof(MziControlTypeConverter))]
	public class AceRTControlBase : AceControlBase, IClusterUser, IMziControl, ICloneable
	{
		static readonly List<AceRTControlBase> s_Open = new List<AceRTControlBase>();

		/// <summary>Set by the shell: opens a chooser (its class name, e.g. "Solvelin.Ace.UI.ItemChooser")
		/// for the control, with the item or field to start from.</summary>
		public static Action<AceRTControlBase, string, object> OpenChooser;

		private ClientCluster m_Cluster;
		private Context m_Context;
		private readonly Timer m_GuiTimer = new Timer();
		private bool m_Active, m_EverActive, m_Loaded, m_Locked, m_Initialized;
		private Item m_PendingItem;
		private XmlElement m_XmlElement;
		private TabDataCollection m_TabsData;
		private MultiTabMziControlOrientation m_Orientation = MultiTabMziControlOrientation.Top;

		/// <summary>Whether the control takes an account context.</summary>
		protected bool m_SupportAccount;

		public AceRTControlBase()
		{
			Id = Guid.NewGuid().ToString("N");
			ControlToStyle = this;
			IsSingleItem = false;
			DefaultDragDropEffect = DragDropEffects.Copy;
			AllowDrop = true;
			m_Cluster = CoreClient.CreateCluster("", this);
			CoreClient.RegisterCluster(m_Cluster, false);
			m_GuiTimer.Interval = m_TimerInterval;
			m_GuiTimer.Tick += (s, e) => HandleGuiTimer(s, e);
			DragOver += (s, e) => HandleDragOver(s, e);
			DragDrop += (s, e) => HandleDragDrop(s, e);
			DoubleClick += (s, e) => HandleDoubleClick(s, e);
			HookParts(this);
			AceSkinManager.Instance.CurrentSkinChanged += HandleSkinChanged;
			if (IsMultiTab)
				m_TabsData = new TabDataCollection();
			lock (s_Open) s_Open.Add(this);
		}

		/// <summary>When the core client (re)connects, every open control connects again (on its own thread).</summary>
		static AceRTControlBase()
		{
			Aoc.CoreClient.CoreClient.Instance.RegisterCoreClientUser(new CoreUser());
		}

		sealed class CoreUser : ICoreClientBase
		{
			public void OnConnected() { ForOpen(c => c.ConnectToCore()); }
			public void OnPermissions() { ForOpen(c => c.OnPermissions()); }

			static void ForOpen(Action<AceRTControlBase> a)
			{
				foreach (AceRTControlBase c in OpenControls)
					if (!c.IsDisposed && c.IsHandleCreated)
						c.BeginInvoke(a, c);
			}
		}

		/// <summary>The controls open now.</summary>
		public static IEnumerable<AceRTControlBase> OpenControls { get { lock (s_Open) return s_Open.ToArray(); } }

		#region core, cluster, context
		/// <summary>The core client (the type name also reaches CoreClient.Instance from static code).</summary>
		public CoreClient CoreClient { get { return Aoc.CoreClient.CoreClient.Instance; } }

		/// <summary>The control's live query. A new one is registered with the core client, owned by this
		/// control, and enabled while the control is active.</summary>
		[Browsable(false)]
		public ClientCluster Cluster
		{
			get { return m_Cluster; }
			set
			{
				if (m_Cluster == value) return;
				if (m_Cluster != null) CoreClient.UnRegisterCluster(m_Cluster);
				m_Cluster = value;
				if (m_Cluster == null) return;
				m_Cluster.Owner = this;
				if (m_Context != null && m_Cluster.Context == null) m_Cluster.Context = m_Context;
				CoreClient.RegisterCluster(m_Cluster, false);
				m_Cluster.Enabled = m_Active;
			}
		}

		/// <summary>The account context; handed to the cluster. Setting it tells OnContextChanged.</summary>
		[Browsable(false)]
		public virtual Context Context
		{
			get { return m_Context; }
			set
			{
				m_Context = value;
				if (m_Cluster != null)
				{
					m_Cluster.Context = value;
					m_Cluster.GetNewClusterId(true);
				}
				if (value != null && value["account"] != null)
					AceBase.LastAccountUsed = value["account"];
				OnContextChanged(value);
				OnCaptionChanged();
			}
		}

		protected virtual void OnContextChanged(Context newContext) { }

		/// <summary>Gives one column its own context ("key:value") and re-sends the query.</summary>
		public virtual void SetContext(FieldInfo fi, string context)
		{
			if (fi == null) return;
			fi.Context = context;
			Cluster.GetNewClusterId(true);
		}

		/// <summary>Applies a template's context ("name:value") to the control.</summary>
		protected virtual void SetTemplateContext(string context)
		{
			Context = new Context(context);
		}

		public LinkAccountsOptions LinkAccount { get; set; }

		/// <summary>" (חשבון N)" when the control shows an account, else empty.</summary>
		public string TitleAccountLink()
		{
			string acc = m_Context == null ? null : m_Context["account"];
			return string.IsNullOrEmpty(acc) ? "" : "(חשבון " + acc + ")";
		}

		/// <summary>With an account context, a Portfolio control shows the account's holdings: its rows are the
		/// source {holding:all,account:N}# (as orders and executions are {order:...}# and {trade:...}#); a
		/// DynamicProfile (or None) control keeps the rows it was given.</summary>
		protected void FixClusterFromContextType(Solvelin.Web.ContextClusterType type)
		{
			string acc = m_Context == null ? null : m_Context["account"];
			string source = string.IsNullOrEmpty(acc) ? null : "{holding:all,account:" + acc + "}#";
			bool holdings = Cluster.Elements.Count == 1 && Cluster.Elements[0].Symbol.StartsWith("{holding:");
			if (type == Solvelin.Web.ContextClusterType.Portfolio && source != null)
			{
				if (holdings && Cluster.Elements[0].Symbol == source) return;
				Cluster.Clear();
				Cluster.Elements.Add(new ClusterElement(ClusterElementKind.Item, source));
			}
			else if (holdings)
				Cluster.Clear();
			else
				return;
			Cluster.GetNewClusterId(true);
		}

		/// <summary>Replaces the query (CQL) and tells OnClusterChanged.</summary>
		public void SetCluster(string cql)
		{
			Cluster.Parse(cql);
			if (m_Context != null && Cluster.Context == null) Cluster.Context = m_Context;
			OnClusterChanged();
			Cluster.GetNewClusterId(true);
		}

		/// <summary>The cluster's spec changed (items, columns, query); the control may adjust it here, before the
		/// query is sent again.</summary>
		protected virtual void OnClusterChanged()
		{
			OnCaptionChanged();
		}

		public virtual void OnClusterUpdate(ClusterUpdates updates) { }
		public virtual void OnClusterItemsChanged() { }
		public virtual void OnClusterError(string err) { Logger.WriteWarning("{0} cluster: {1}", GetType().Name, err); }
		public virtual void OnClusterId(string clusterId) { }
		public virtual void OnAccountName(string context) { }
		public virtual void OnHierarchyChanged() { }
		public virtual void OnPermissions() { }

		/// <summary>Connects the control to the core; false when the core is not connected. The first
		/// success runs Initialize.</summary>
		public bool ConnectToCore()
		{
			if (!OnConnectToCore()) return false;
			if (!m_Initialized) m_Initialized = Initialize();
			return true;
		}

		protected virtual bool OnConnectToCore()
		{
			if (CoreClient.GetConnectionStatus() != ConnectionStatus.ONLINE) return false;
			Cluster.GetNewClusterId(true);
			return true;
		}

		/// <summary>Sets the control up once it is connected.</summary>
		public virtual bool Initialize() { return true; }
		#endregion

		#region items
		/// <summary>The kind of security the control shows.</summary>
		public ItemType ItemType { get; set; }

		/// <summary>The control shows one item (a new one replaces it) rather than a list.</summary>
		public bool IsSingleItem { get; set; }

		/// <summary>Gives the control its item (the item chooser or a link does it the same way).</summary>
		public void SetItem(Item item)
		{
			if ((object)item == null) return;
			m_PendingItem = item;
			if (SetActiveItem(item))
				Dirty = true;
		}

		/// <summary>Makes item the control's (first) item; false if nothing changed.</summary>
		protected virtual bool SetActiveItem(Item item)
		{
			if (Locked || (object)item == null) return false;
			ClusterElement first = Cluster.Elements.FirstOrDefault(e => e.Kind == ClusterElementKind.Item);
			if (first != null && first.Symbol == item.FullSymbol && IsSingleItem) return false;
			if (IsSingleItem) Cluster.Clear();
			if (!Cluster.Elements.Any(e => e.Symbol == item.FullSymbol)) Cluster.Add(item);
			OnClusterChanged();
			Cluster.GetNewClusterId(true);
			return true;
		}

		/// <summary>Puts item in the place of the control's first item.</summary>
		public void ReplaceActiveItem(Item item)
		{
			int i = Cluster.Elements.FindIndex(e => e.Kind == ClusterElementKind.Item);
			if (i >= 0) Cluster.Elements.RemoveAt(i);
			Cluster.Elements.Insert(Math.Max(i, 0), new ClusterElement(ClusterElementKind.Item, item.FullSymbol));
			OnClusterChanged();
			Cluster.GetNewClusterId(true);
		}

		/// <summary>The control's first item (with its catalogue data when the core knows it).</summary>
		public virtual Item GetActiveItem() { return FirstItem(); }

		Item FirstItem()
		{
			ClusterElement e = Cluster == null ? null : Cluster.Elements.FirstOrDefault(x => x.Kind == ClusterElementKind.Item);
			if (e == null) return null;
			return (Item)CoreClient.GetItemInfo(e.Symbol) ?? new Item(e.Symbol);
		}

		/// <summary>The item last handed to the control, even before it took it (else its first item: not GetActiveItem,
		/// which a control may answer from this).</summary>
		public Item GetPendingItem() { return m_PendingItem ?? FirstItem(); }

		public string CurrentItemName
		{
			get { Item it = GetActiveItem(); return (object)it == null ? "" : CoreClient.GetItemName(it); }
		}

		/// <summary>The item chooser gave newItem in place of previousItem (null: added).</summary>
		protected virtual bool SetItemChooserData(Item previousItem, Item newItem)
		{
			if ((object)newItem == null) return false;
			if ((object)previousItem != null && !IsSingleItem)
			{
				int i = Cluster.Elements.FindIndex(e => e.Symbol == previousItem.FullSymbol);
				if (i >= 0)
				{
					Cluster.Elements[i] = new ClusterElement(ClusterElementKind.Item, newItem.FullSymbol);
					OnClusterChanged();
					Cluster.GetNewClusterId(true);
					return true;
				}
			}
			return SetActiveItem(newItem);
		}

		/// <summary>Called by the item chooser.</summary>
		protected virtual bool SetItemFromChooser(Item previousItem, Item newItem) { return SetItemChooserData(previousItem, newItem); }

		/// <summary>The field chooser gave newField in place of previousField (null: added).</summary>
		protected virtual void SetFieldChooserData(Field previousField, Field newField)
		{
			FieldInfo fi = newField as FieldInfo ?? (newField == null ? null : CoreClient.GetFieldInfo(newField.FullSymbol));
			if (fi == null) return;
			int i = previousField == null ? -1 : Cluster.Columns.FindIndex(c => c.FullSymbol == previousField.FullSymbol);
			if (i < 0) { OnInsertFields(Cluster.Columns.Count, new FieldInfoList { fi }); return; }
			var columns = new FieldInfoList();
			columns.AddRange(Cluster.Columns);
			columns[i] = fi;
			OnReplaceFields(columns);
		}

		/// <summary>Hands a chooser's result to the control (the shell calls it).</summary>
		public void ChooserResult(object previous, object chosen)
		{
			if (chosen is Item) SetItemFromChooser(previous as Item, (Item)chosen);
			else if (chosen is Field) SetFieldChooserData(previous as Field, (Field)chosen);
			else if (chosen is Context) Context = (Context)chosen;
		}

		public void OpenItemChooser(string symbol) { if (OpenChooser != null) OpenChooser(this, "Solvelin.Ace.UI.ItemChooser", symbol); }
		public void OpenFieldChooser(object field) { OpenFieldChooser(field, false); }
		public void OpenFieldChooser(object field, bool add) { if (OpenChooser != null) OpenChooser(this, "Solvelin.Ace.UI.FieldChooser", field); }

		/// <summary>Opens the details window of an item.</summary>
		public virtual void ShowItemDialog(Item item, bool alt = false)
		{
			if ((object)item == null || item is ItemHeader || item is ItemFooter) return;
			DetailsWindow.Instance.Show(this, item, alt);
		}

		/// <summary>Shows an item that a link or a double click points at.</summary>
		protected virtual void ShowRelatedItem(Item item) { ShowItemDialog(item, false); }

		/// <summary>The item's news: its details, where its note (sec_note) shows.</summary>
		public void ShowItemRssMessages(Item item) { ShowItemDialog(item, true); }

		public virtual bool CanDeleteItem { get { return !Locked && Cluster.Elements.Count > 0; } }
		#endregion

		#region fields
		/// <summary>Fields of a layout of the old form: child elements naming a field (Symbol/FullSymbol/Name
		/// attribute or text), or a CQL column list as text.</summary>
		public FieldInfoList GetColumnsFromOldLayout(XmlElement element)
		{
			if (element == null) return null;
			var list = new FieldInfoList();
			foreach (XmlElement e in element.SelectNodes(".//*[@Symbol or @FullSymbol or @Name]"))
			{
				string sym = e.HasAttribute("FullSymbol") ? e.GetAttribute("FullSymbol") : e.HasAttribute("Symbol") ? e.GetAttribute("Symbol") : e.GetAttribute("Name");
				FieldInfo fi = GetFieldFromOldSymbol(sym);
				if (fi != null) list.Add(fi);
			}
			if (list.Count == 0 && element.FirstChild is XmlText)
				list = ClientCluster.ParseFieldInfoList(element.InnerText, CoreClient, "");
			return list.Count == 0 ? null : list;
		}

		/// <summary>The field of a symbol saved by an older version ("symbol" or "symbol@namespace").</summary>
		public FieldInfo GetFieldFromOldSymbol(string symbol)
		{
			if (string.IsNullOrEmpty(symbol)) return null;
			return CoreClient.GetFieldInfo(symbol.Trim(), "");
		}

		protected virtual void OnInsertFields(int index, FieldInfoList fieldInfoList)
		{
			if (index < 0 || index > Cluster.Columns.Count) index = Cluster.Columns.Count;
			Cluster.Columns.InsertRange(index, fieldInfoList.Where(f => !Cluster.Columns.Any(c => c.FullSymbol == f.FullSymbol)));
			OnClusterChanged();
			Cluster.GetNewClusterId(true);
		}

		protected virtual void OnReplaceFields(FieldInfoList fieldInfoList)
		{
			Cluster.SetColumns(fieldInfoList);
			OnClusterChanged();
			Cluster.GetNewClusterId(true);
		}
		#endregion

		#region drag and drop
		public DragDropEffects DefaultDragDropEffect { get; set; }

		public bool IsDragDropClusterKind(IDataObject data) { return data != null && data.GetDataPresent("Cluster"); }

		public virtual bool IsDragDropFieldKind(IDataObject data)
		{
			return data != null && (data.GetDataPresent(typeof(FieldInfo)) || data.GetDataPresent(typeof(Field)) || data.GetDataPresent(typeof(FieldInfoList)));
		}

		static bool HasItems(IDataObject data)
		{
			return data.GetDataPresent(typeof(ItemList)) || data.GetDataPresent(typeof(Item)) || data.GetDataPresent(typeof(ItemInfo)) || data.GetDataPresent(DataFormats.UnicodeText);
		}

		public virtual bool CanAcceptDragDrop(IDataObject data)
		{
			return !Locked && data != null && (IsDragDropClusterKind(data) || IsDragDropFieldKind(data) || HasItems(data));
		}

		protected virtual void HandleDragOver(object sender, DragEventArgs e)
		{
			e.Effect = CanAcceptDragDrop(e.Data) ? DefaultDragDropEffect & e.AllowedEffect : DragDropEffects.None;
			if (e.Effect == DragDropEffects.None && CanAcceptDragDrop(e.Data)) e.Effect = e.AllowedEffect & (DragDropEffects.Copy | DragDropEffects.Move);
		}

		protected virtual void HandleDragDrop(object sender, DragEventArgs e)
		{
			IDataObject data = e.Data;
			if (!CanAcceptDragDrop(data) || data.GetData(GetType()) == this) return;
			bool replace = (e.KeyState & 8) == 0;        // Ctrl adds
			if (IsDragDropClusterKind(data))
				DropCluster((string)data.GetData("Cluster"));
			else if (IsDragDropFieldKind(data))
				DropFields(data, replace, GetColumnIndexFromPoint(e.X, e.Y));
			else
				DropItems(data, replace, replace ? BridgeAction.Replace : BridgeAction.Add);
			Dirty = true;
		}

		/// <summary>The column under a screen point (-1: none).</summary>
		protected virtual int GetColumnIndexFromPoint(int x, int y) { return -1; }

		protected virtual void DropCluster(string cluster)
		{
			if (!Locked && !string.IsNullOrEmpty(cluster)) SetCluster(cluster);
		}

		protected virtual void DropFields(IDataObject data, bool replace, int columnIndex)
		{
			var list = data.GetData(typeof(FieldInfoList)) as FieldInfoList ?? new FieldInfoList();
			if (list.Count == 0)
			{
				Field f = data.GetData(typeof(FieldInfo)) as Field ?? data.GetData(typeof(Field)) as Field;
				FieldInfo fi = f as FieldInfo ?? (f == null ? null : CoreClient.GetFieldInfo(f.FullSymbol));
				if (fi != null) list.Add(fi);
			}
			if (list.Count == 0) return;
			if (columnIndex < 0 && !replace) OnInsertFields(Cluster.Columns.Count, list);
			else if (columnIndex < 0) OnReplaceFields(list);
			else OnInsertFields(columnIndex, list);
		}

		/// <summary>The dropped items (ItemList, Item, or symbols as text) join or replace the control's.</summary>
		protected virtual void DropItems(IDataObject data, bool replace, BridgeAction bridgeAction)
		{
			var items = data.GetData(typeof(ItemList)) as ItemList ?? new ItemList();
			if (items.Count == 0)
			{
				Item it = data.GetData(typeof(ItemInfo)) as Item ?? data.GetData(typeof(Item)) as Item;
				if ((object)it != null) items.Add(it);
				else if (data.GetDataPresent(DataFormats.UnicodeText))
					items.AddRange(((string)data.GetData(DataFormats.UnicodeText)).Split('+', ',', '\n').Select(s => s.Trim()).Where(s => s != "").Select(s => new Item(s)));
			}
			if (items.Count == 0 || Locked) return;
			if (IsSingleItem) { SetActiveItem(items[0]); return; }
			if (replace && bridgeAction != BridgeAction.Add) Cluster.Clear();
			foreach (Item it in items)
				if (!Cluster.Elements.Any(e => e.Symbol == it.FullSymbol)) Cluster.Add(it);
			OnClusterChanged();
			Cluster.GetNewClusterId(true);
		}

		/// <summary>A double click opens the active item's details window (with Shift, another one).</summary>
		protected virtual void HandleDoubleClick(object sender, EventArgs e) { ShowItemDialog(GetActiveItem(), (ModifierKeys & Keys.Shift) != 0); }

		/// <summary>A double click sends a quick order (the option set in FastOrderOptions).</summary>
		public static bool IsDoubleClickFastOrder { get { return DoubleClickBehavior != FastOrderOptions.DoubleClickBehavior.None; } }
		public static FastOrderOptions.DoubleClickBehavior DoubleClickBehavior { get { return ApplicationOptions.FastOrderOptions.Behavior; } }
		#endregion

		#region links between controls
		/// <summary>The link kind of the control's item (see Sync).</summary>
		public string AceBridgeSyncName { get { return AceBase.BridgeSyncName; } }

		public virtual bool IsSyncable { get { return true; } }

		/// <summary>The value a link of that kind hands on: the active item, or the context.</summary>
		public virtual object GetSyncValue(string kind)
		{
			if (kind == AceBase.AccountSyncName) return m_Context;
			return GetActiveItem();
		}

		/// <summary>Hands the linked value (item or account) to the other controls of the same window
		/// that take it: not locked, linkable, and not [AceBridge(Never)].</summary>
		public void Sync(object kind)
		{
			string k = Convert.ToString(kind);
			object value = GetSyncValue(k);
			if (value == null) return;
			Control top = TopLevelControl;
			foreach (AceRTControlBase c in OpenControls)
			{
				if (c == this || c.Locked || !c.IsSyncable || c.TopLevelControl != top || c.IsDisposed) continue;
				if (c.GetType().GetCustomAttributes(typeof(AceBridgeAttribute), true).Cast<AceBridgeAttribute>().Any(a => a.Type == AceBridgeType.Never || a.Type == AceBridgeType.ExternalOnly)) continue;
				if (k == AceBase.AccountSyncName)
				{
					if (c.m_SupportAccount && c.LinkAccount != LinkAccountsOptions.None) c.Context = (Context)value;
				}
				else if (value is Item && c.IsSingleItem)
					c.SetItem((Item)value);
			}
		}
		#endregion

		#region activation, timer, skin
		/// <summary>Whether the control is active (shown and getting data). Activating the first time
		/// applies the saved layout; each activation calls OnControlActivate then OnControlActivateDone;
		/// deactivating keeps the control's state as its XmlElement.</summary>
		[Browsable(false)]
		public bool ActiveStatus
		{
			get { return m_Active; }
			set
			{
				if (value == m_Active) return;
				if (!value) m_XmlElement = GetXmlElement(new XmlDocument()); // kept as it stands, for a save while inactive
				m_Active = value;
				if (!value)
				{
					OnControlDeactivated();
					return;
				}
				bool first = !m_EverActive;
				m_EverActive = true;
				if (!m_Initialized) m_Initialized = Initialize();
				if (!m_Loaded && m_XmlElement != null) RunLoad();
				OnControlActivate(first);
				OnControlActivateDone();
			}
		}

		protected virtual void OnControlActivate(bool firstTime)
		{
			if (firstTime) OnSkinChanged();
			if (Cluster != null) Cluster.Enabled = true;
			if (m_TimerInterval > 0) m_GuiTimer.Start();
		}

		protected virtual void OnControlActivateDone() { }

		protected virtual void OnControlDeactivated()
		{
			if (Cluster != null) Cluster.Enabled = false;
			m_GuiTimer.Stop();
		}

		/// <summary>Milliseconds between HandleGuiTimer calls while active (0: no timer; 500 unless set).</summary>
		public int TimerInterval
		{
			get { return m_TimerInterval; }
			set
			{
				m_TimerInterval = value;
				if (value > 0) m_GuiTimer.Interval = value;
				if (value > 0 && m_Active) m_GuiTimer.Start(); else if (value <= 0) m_GuiTimer.Stop();
			}
		}
		private int m_TimerInterval = 500;

		protected virtual void HandleGuiTimer(object sender, EventArgs e) { }

		/// <summary>Seconds a changed value stays highlighted.</summary>
		public double HighlightTime { get { return ApplicationOptions.HighlightTime; } }

		void HandleSkinChanged(object sender, SkinEventArgs e)
		{
			if (IsDisposed) return;
			if (InvokeRequired) BeginInvoke((Action)OnSkinChanged); else OnSkinChanged();
		}

		/// <summary>The control whose styles this one draws with (itself unless it is part of another).</summary>
		[Browsable(false)]
		public AceRTControlBase ControlToStyle { get; set; }

		protected override string StyleOwner { get { return ControlToStyle == null || ControlToStyle == this ? base.StyleOwner : ControlToStyle.GetType().Name; } }

		/// <summary>Applies the skin's style of the control.</summary>
		protected virtual void OnSkinChanged()
		{
			DrawStyle ds = GetDrawStyle();
			BackColor = ds.BackColor;
			ForeColor = ds.ForeColor;
			Font = ds.Font;
		}

		/// <summary>The application options changed (name, new value); false when the control can't take it.</summary>
		protected virtual bool HandleOptionPropertyChanged(string name, object value) { return !IsDisposed; }

		/// <summary>Hands an application option change to every open control.</summary>
		public static void NotifyOptionChanged(string name, object value)
		{
			foreach (AceRTControlBase c in OpenControls) c.HandleOptionPropertyChanged(name, value);
		}

		/// <summary>An application event (see MziGui.Application.NotifyControls).</summary>
		public virtual void NotifyEvent(AceApplicationEventArgs args) { }

		protected virtual void OnControlDockChanged(object data) { }

		public FrameWinTilePos TilePosition { get; set; }
		#endregion

		#region caption, properties, state
		public string Id { get; private set; }

		public event EventHandler CaptionChanged;
		public event EventHandler PropertyChanged;

		/// <summary>The control's title: its catalogue caption (with " - " before the item for a
		/// single-item control).</summary>
		[Browsable(false)]
		public virtual string Caption
		{
			get
			{
				var a = MziControlAttribute.GetMziControlAttribute(GetType());
				string c = a == null || a.Caption == null ? GetType().Name : a.Caption;
				return IsSingleItem ? c + " - " : c;
			}
		}

		/// <summary>The title to show: Caption without its link markup (&lt;btn ..&gt;text&lt;/btn&gt; gives text),
		/// with the item's name when the caption ends with " - ".</summary>
		[Browsable(false)]
		public string Title
		{
			get
			{
				string t = System.Text.RegularExpressions.Regex.Replace(Caption ?? "", "<[^>]+>", "");
				return t.EndsWith("- ") ? t + CurrentItemName : t;
			}
		}

		public void OnCaptionChanged()
		{
			if (CaptionChanged != null) CaptionChanged(this, EventArgs.Empty);
		}

		protected virtual void OnPropertyChanged()
		{
			Dirty = true;
			if (PropertyChanged != null) PropertyChanged(this, EventArgs.Empty);
		}

		/// <summary>The control's layout changed in a way the shell should know of.</summary>
		public void OnControlChanged()
		{
			Dirty = true;
			OnCaptionChanged();
		}

		/// <summary>The layout changed and wants saving.</summary>
		[Browsable(false)]
		public bool Dirty
		{
			get { return MziGui.Dirty; }
			set { if (value && !IsLoading) MziGui.Dirty = true; }
		}

		/// <summary>A locked control keeps its items (drops and links are refused).</summary>
		[Saveable, GlobalizedCategory("מאפיינים"), GlobalizedDisplayName("נעול")]
		public virtual bool Locked
		{
			get { return m_Locked; }
			set
			{
				if (m_Locked == value) return;
				m_Locked = value;
				OnLockedChanged();
				if (LockedChanged != null) LockedChanged(this, EventArgs.Empty);
				OnPropertyChanged();
			}
		}

		protected virtual void OnLockedChanged() { }

		public event EventHandler LockedChanged;

		/// <summary>True while the saved layout is being applied.</summary>
		[Browsable(false)]
		public bool IsLoading { get; private set; }

		[Browsable(false)]
		public bool InDesignMode { get { return DesignMode || LicenseManager.UsageMode == LicenseUsageMode.Designtime; } }

		/// <summary>The control's own tool bar shows the default tool bar items.</summary>
		public virtual bool AllowDefaultToolbar { get { return true; } }

		public virtual object Clone()
		{
			var c = (AceRTControlBase)Activator.CreateInstance(GetType());
			var doc = new XmlDocument();
			c.Context = Context;
			c.LoadFromXmlElement(GetXmlElement(doc));
			MziSaver.CopyAutoProperties(this, c);
			return c;
		}
		#endregion

		#region tabs
		/// <summary>The control has tabs ([MultiTab]).</summary>
		public bool IsMultiTab { get { return GetType().IsDefined(typeof(MultiTabAttribute), true); } }

		[Browsable(false)]
		public TabDataCollection TabsData { get { return m_TabsData; } }
		public int TabCount { get { return m_TabsData == null ? 0 : m_TabsData.Count; } }

		public virtual int SelectedIndex
		{
			get { return m_TabsData == null ? -1 : m_TabsData.SelectedIndex; }
			set
			{
				if (m_TabsData == null || value == m_TabsData.SelectedIndex || value < 0 || value >= m_TabsData.Count) return;
				// the tab left keeps its [TabData] values, the chosen one's are applied
				MziControlTabData left = m_TabsData.SelectedTabData;
				if (left != null)
					foreach (PropertyInfo pi in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.IsDefined(typeof(TabDataAttribute), true) && p.CanRead))
					{
						left.Properties.RemoveAll(p => p.Name == pi.Name);
						left.Properties.Add(new NamedProperty(pi.Name, pi.PropertyType, pi.GetValue(this, null)));
					}
				ApplyProperties(m_TabsData[value].Properties);
				m_TabsData.SelectedIndex = value;
			}
		}

		/// <summary>Tabs were added, removed or loaded (the host's tab strip follows).</summary>
		public event EventHandler TabsChanged;

		void OnTabsChanged() { if (TabsChanged != null) TabsChanged(this, EventArgs.Empty); }

		public virtual MultiTabMziControlOrientation Orientation
		{
			get { return m_Orientation; }
			set { m_Orientation = value; OnPropertyChanged(); }
		}

		protected virtual string GetDefaultTabCaption() { return "לשונית " + (TabCount + 1); }

		/// <summary>Adds a tab holding the given properties (a List&lt;NamedProperty&gt;) or columns.</summary>
		public virtual void AddTab(bool select, object olist, string tabCaption)
		{
			if (m_TabsData == null) m_TabsData = new TabDataCollection();
			var tab = new MziControlTabData(string.IsNullOrEmpty(tabCaption) ? GetDefaultTabCaption() : tabCaption);
			if (olist is IEnumerable<NamedProperty>) tab.Properties.AddRange((IEnumerable<NamedProperty>)olist);
			else if (olist is FieldInfoList) tab.Properties.Add(new NamedProperty("TabColumnsAsString", typeof(string), ClientCluster.FieldInfoListTostring((FieldInfoList)olist, CoreClient)));
			m_TabsData.Add(tab);
			if (select || m_TabsData.SelectedIndex < 0) SelectedIndex = m_TabsData.Count - 1;
			OnTabsChanged();
		}

		public void RemoveTab(int index)
		{
			if (m_TabsData == null || index < 0 || index >= m_TabsData.Count) return;
			int sel = m_TabsData.SelectedIndex;
			m_TabsData.RemoveAt(index);
			if (sel >= m_TabsData.Count) m_TabsData.SelectedIndex = m_TabsData.Count - 1;
			OnTabsChanged();
		}

		/// <summary>Sets the control's properties of the given names (List&lt;NamedProperty&gt;).</summary>
		public void ApplyProperties(object properties)
		{
			var list = properties as IEnumerable<NamedProperty>;
			if (list == null) return;
			foreach (NamedProperty p in list)
			{
				PropertyInfo pi = GetType().GetProperty(p.Name, BindingFlags.Public | BindingFlags.Instance);
				if (pi == null || !pi.CanWrite) continue;
				try
				{
					object v = p.Value;
					if (v is string && pi.PropertyType != typeof(string))
						v = TypeDescriptor.GetConverter(pi.PropertyType).ConvertFromInvariantString((string)v);
					pi.SetValue(this, v, null);
				}
				catch (Exception ex) { Logger.WriteException(ex, "ApplyProperties " + p.Name); }
			}
		}
		#endregion

		#region save and load
		/// <summary>The saved layout being applied (or to apply on activation).</summary>
		[Browsable(false)]
		public XmlElement XmlElement
		{
			get { return m_XmlElement; }
			protected set { m_XmlElement = value; m_Loaded = false; }
		}

		/// <summary>Saves the control: &lt;Control Type=".." Cluster="cql" Context=".."&gt; with its [Saveable]
		/// properties, and its tabs (&lt;Tabs Selected=".."&gt;&lt;Tab Caption=".."&gt;&lt;Property Name Type&gt;value...).</summary>
		public XmlElement GetXmlElement(XmlDocument doc) { return GetXmlElement(doc, SaveableOption.Layout); }

		public virtual XmlElement GetXmlElement(XmlDocument doc, SaveableOption saveableOption)
		{
			XmlElement el = doc.CreateElement("Control");
			el.SetAttribute("Type", GetType().FullName);
			if (Cluster != null && (Cluster.Elements.Count > 0 || Cluster.Columns.Count > 0))
				el.SetAttribute("Cluster", Cluster.ToString());
			if (m_Context != null) el.SetAttribute("Context", m_Context.Symbol);
			MziSaver.Save(this, el);
			if (m_TabsData != null && m_TabsData.Count > 0)
			{
				XmlElement tabs = doc.CreateElement("Tabs");
				tabs.SetAttribute("Selected", m_TabsData.SelectedIndex.ToString());
				foreach (MziControlTabData t in m_TabsData)
				{
					XmlElement te = doc.CreateElement("Tab");
					te.SetAttribute("Caption", t.Caption);
					foreach (NamedProperty p in t.Properties)
					{
						object v = p.Value is FieldInfoList ? ClientCluster.FieldInfoListTostring((FieldInfoList)p.Value, CoreClient) : p.Value;
						if (v == null) continue;
						XmlElement pe = doc.CreateElement("Property");
						pe.SetAttribute("Name", p.Name);
						pe.SetAttribute("Type", (v is string ? typeof(string) : p.Type ?? v.GetType()).FullName);
						pe.InnerText = TypeDescriptor.GetConverter(v.GetType()).ConvertToInvariantString(v);
						te.AppendChild(pe);
					}
					tabs.AppendChild(te);
				}
				el.AppendChild(tabs);
			}
			return el;
		}

		/// <summary>Restores a saved layout: applied now when the control is active, else on activation.</summary>
		public void LoadFromXmlElement(XmlElement element)
		{
			m_XmlElement = element;
			m_Loaded = false;
			if (m_Active && element != null) RunLoad();
		}

		void RunLoad()
		{
			m_Loaded = true;
			bool was = IsLoading;
			IsLoading = true;
			try { InternalLoadFromElement(); }
			catch (Exception ex) { Logger.WriteException(ex, GetType().Name + " load"); }
			finally { IsLoading = was; }
		}

		/// <summary>Applies XmlElement: the context, the cluster, the tabs, then the [Saveable] properties.</summary>
		protected virtual bool InternalLoadFromElement()
		{
			XmlElement el = m_XmlElement;
			if (el == null) return false;
			if (el.HasAttribute("Context")) Context = new Context(el.GetAttribute("Context"));
			if (el.HasAttribute("Cluster"))
			{
				Cluster.Parse(el.GetAttribute("Cluster"));
				if (m_Context != null && Cluster.Context == null) Cluster.Context = m_Context;
			}
			XmlElement tabs = el["Tabs"];
			if (tabs != null)
			{
				if (m_TabsData == null) m_TabsData = new TabDataCollection();
				m_TabsData.Clear();
				foreach (XmlElement te in tabs.SelectNodes("Tab"))
				{
					var t = new MziControlTabData(te.GetAttribute("Caption"));
					foreach (XmlElement pe in te.SelectNodes("Property"))
					{
						Type type = Type.GetType(pe.GetAttribute("Type")) ?? typeof(string);
						object v;
						try { v = TypeDescriptor.GetConverter(type).ConvertFromInvariantString(pe.InnerText); }
						catch (Exception) { type = typeof(string); v = pe.InnerText; }
						t.Properties.Add(new NamedProperty(pe.GetAttribute("Name"), type, v));
					}
					m_TabsData.Add(t);
				}
				int sel;
				int.TryParse(tabs.GetAttribute("Selected"), out sel);
				m_TabsData.SelectedIndex = Math.Min(sel, m_TabsData.Count - 1);
				OnTabsChanged();
			}
			MziSaver.Load(this, el);
			OnClusterChanged();
			Cluster.GetNewClusterId(true);
			return true;
		}
		#endregion

		#region menus and commands
		/// <summary>Commands of the control's menu: its [AceCommand] methods.</summary>
		public virtual List<ICommand> GetCurrentCommands(object caller)
		{
			var list = new List<ICommand>();
			foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				var a = (AceCommandAttribute)Attribute.GetCustomAttribute(m, typeof(AceCommandAttribute));
				if (a != null && m.GetParameters().Length == 0)
					list.Add(new AceSimpleCommand(a.Caption, a.Image, this, m.Name) { ToolbarName = a.Category });
			}
			return list;
		}

		/// <summary>The part of the control at a point ("" for the control itself).</summary>
		protected virtual string GetMenuComponent(Point at) { return ""; }

		/// <summary>A menu command: "Properties", "Style", "Lock", "Clone" or a method of the control.</summary>
		public virtual void MenuClick(string component, string cmd, string parm)
		{
			switch (cmd)
			{
				case "Properties": AceBase.Application.ShowPropertiesForObject(this); break;
				case "Style": AceBase.Application.ShowStyleDialog(this); break;
				case "Lock": Locked = !Locked; break;
				default:
					// only the control's own [AceCommand] methods: a command its override handled also comes here
					MethodInfo m = GetType().GetMethod(cmd ?? "", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
					if (m != null && m.IsDefined(typeof(AceCommandAttribute), true)) m.Invoke(this, null);
					else Logger.WriteVerbose("{0}: command {1} not of the base", GetType().Name, cmd);
					break;
			}
		}

		protected virtual void ShowMenu(Point at) { ShowMenu(GetMenuComponent(at), at); }

		/// <summary>Shows the control's menu at a point: its commands (GetCurrentCommands; null, the control's own
		/// menu, for the control itself, else the component), then the menu data of its type (MenuData).</summary>
		public virtual void ShowMenu(string component, Point at)
		{
			// one at a time: a click on a part whose mouse events a MouseEventsDispatcher hands on reaches the control too
			if (m_Menu != null && m_Menu.Visible) return;
			ContextMenuStrip menu = BuildMenu(component, at);
			if (menu.Items.Count > 0) (m_Menu = menu).Show(this, at);
		}

		ContextMenuStrip m_Menu;

		/// <summary>The menu ShowMenu shows.</summary>
		public ContextMenuStrip BuildMenu(string component, Point at)
		{
			var menu = new ContextMenuStrip { RightToLeft = RightToLeft.Yes };
			AddMenuItems(menu.Items, GetCurrentCommands(string.IsNullOrEmpty(component) ? null : component) ?? new List<ICommand>());
			foreach (XmlElement m in MenuData(GetType()))
				if (m.GetAttribute("component") == (component ?? ""))
				{
					if (menu.Items.Count > 0 && !(menu.Items[menu.Items.Count - 1] is ToolStripSeparator)) menu.Items.Add(new ToolStripSeparator());
					AddDataItems(menu.Items, m, component ?? "", at);
				}
			return menu;
		}

		static readonly Dictionary<Type, List<XmlElement>> s_MenuData = new Dictionary<Type, List<XmlElement>>();

		/// <summary>The &lt;Menu&gt; elements of the type's menu data: Data\Menus\&lt;class name&gt;.xml of the type and of
		/// each of its bases, the most derived first (see Data\Menus\README.txt).</summary>
		public static List<XmlElement> MenuData(Type type)
		{
			lock (s_MenuData)
			{
				List<XmlElement> list;
				if (s_MenuData.TryGetValue(type, out list)) return list;
				list = type.BaseType == null ? new List<XmlElement>() : new List<XmlElement>(MenuData(type.BaseType));
				string path = AceFile.Instance.GetFile(null, "Menus", type.Name + ".xml");
				if (path != null)
				{
					var doc = new XmlDocument { XmlResolver = null };
					doc.Load(path);
					list.InsertRange(0, doc.DocumentElement.SelectNodes("Menu").Cast<XmlElement>());
				}
				return s_MenuData[type] = list;
			}
		}

		/// <summary>Menu data entries: &lt;Item text command checked enabled/&gt; calls MenuClick(component, cmd, parm) for a
		/// command "cmd" or "cmd(parm)" ({column} in parm: the column at the point); &lt;Menu text&gt; holds entries;
		/// items="Method" adds the entries that method of the control gives (AocAttribsList / AocMenuInfoList);
		/// &lt;Separator/&gt;. checked / enabled name a bool property of the control (or a name its IsProperty knows).</summary>
		void AddDataItems(ToolStripItemCollection items, XmlElement menu, string component, Point at)
		{
			foreach (XmlElement e in menu.ChildNodes.OfType<XmlElement>())
			{
				if (e.Name == "Separator") { items.Add(new ToolStripSeparator()); continue; }
				if (e.HasAttribute("items") && e.Name == "Items")
				{
					AddListItems(items, InvokeMenuMethod(e.GetAttribute("items")), component);
					continue;
				}
				var mi = new ToolStripMenuItem(e.GetAttribute("text"));
				mi.Checked = e.HasAttribute("checked") && MenuState(e.GetAttribute("checked"));
				mi.Enabled = !e.HasAttribute("enabled") || MenuState(e.GetAttribute("enabled"));
				if (e.Name == "Menu")
				{
					AddDataItems(mi.DropDownItems, e, component, at);
					if (e.HasAttribute("items")) AddListItems(mi.DropDownItems, InvokeMenuMethod(e.GetAttribute("items")), component);
					if (mi.DropDownItems.Count == 0) mi.Enabled = false;
				}
				else
				{
					string command = e.GetAttribute("command");
					if (command.Contains("{column}"))
					{
						Point screen = PointToScreen(at);
						int column = GetColumnIndexFromPoint(screen.X, screen.Y);
						if (column < 0) continue;
						command = command.Replace("{column}", column.ToString());
					}
					OnClickRun(mi, component, command);
				}
				items.Add(mi);
			}
		}

		/// <summary>Entries given by a control's method (dictionaries of name, text, command, enabled, checked, items).</summary>
		void AddListItems(ToolStripItemCollection items, System.Collections.IEnumerable list, string component)
		{
			if (list == null) return;
			foreach (object o in list)
			{
				var d = o as IDictionary<string, object>;
				var info = o as AocMenuInfo;
				string text = d != null ? Convert.ToString(d.ContainsKey("text") ? d["text"] : null) : info == null ? null : info.Text;
				string command = d != null ? Convert.ToString(d.ContainsKey("command") ? d["command"] : null) : info == null ? null : info.Command;
				if (text == "-") { items.Add(new ToolStripSeparator()); continue; }
				var mi = new ToolStripMenuItem(text);
				if (d != null && d.ContainsKey("enabled")) mi.Enabled = Convert.ToBoolean(d["enabled"]);
				if (d != null && d.ContainsKey("checked")) mi.Checked = Convert.ToBoolean(d["checked"]);
				if (info != null && info.Checked != null) mi.Checked = info.Checked == "true" || info.Checked == "True";
				if (d != null && d.ContainsKey("items")) AddListItems(mi.DropDownItems, d["items"] as System.Collections.IEnumerable, component);
				if (!string.IsNullOrEmpty(command)) OnClickRun(mi, component, command);
				items.Add(mi);
			}
		}

		System.Collections.IEnumerable InvokeMenuMethod(string name)
		{
			MethodInfo m = GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return m == null ? null : m.Invoke(this, null) as System.Collections.IEnumerable;
		}

		/// <summary>A menu data state: the control's bool property of that name, else its IsProperty(name).</summary>
		bool MenuState(string name)
		{
			PropertyInfo p = GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (p != null && p.PropertyType == typeof(bool)) return (bool)p.GetValue(this, null);
			MethodInfo m = GetType().GetMethod("IsProperty", new[] { typeof(string) });
			return m != null && (bool)m.Invoke(this, new object[] { name });
		}

		/// <summary>A click on the entry runs the command once the menu has closed (its exception goes to the program's
		/// handler, as a click handler's does: Mono keeps a BeginInvoke'd one in the async result).</summary>
		void OnClickRun(ToolStripMenuItem mi, string component, string command)
		{
			mi.Click += delegate
			{
				if (IsHandleCreated) BeginInvoke((Action)delegate
				{
					try { RunMenuCommand(component, command); }
					catch (Exception ex) { Application.OnThreadException(ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex); }
				});
				else RunMenuCommand(component, command);
			};
		}

		/// <summary>Runs a menu command "cmd" or "cmd(parm)" through MenuClick.</summary>
		public void RunMenuCommand(string component, string command)
		{
			int open = command.IndexOf('(');
			if (open > 0 && command.EndsWith(")"))
				MenuClick(component, command.Substring(0, open), command.Substring(open + 1, command.Length - open - 2));
			else
				MenuClick(component, command, null);
		}

		/// <summary>A right click on the control, or on a part of it that has no menu of its own, shows the control's menu;
		/// a drag over a part that takes no drops of its own is the control's.</summary>
		void HookParts(Control c)
		{
			if (c is ToolStrip || c is TextBoxBase || c is ComboBox || (c != this && c is AceRTControlBase)) return;
			c.MouseUp += (s, e) =>
			{
				if (e.Button == MouseButtons.Right && c.ContextMenuStrip == null && c.ContextMenu == null && !IsDisposed)
					ShowMenu(PointToClient(c.PointToScreen(e.Location)));
			};
			if (c != this && !c.AllowDrop)
			{
				c.AllowDrop = true;
				c.DragEnter += (s, e) => DragEventsDispatcher.DispatchDragEnter(s, this, e);
				c.DragOver += (s, e) => DragEventsDispatcher.DispatchDragOver(s, this, e);
				c.DragDrop += (s, e) => DragEventsDispatcher.DispatchDragDrop(s, this, e);
			}
			foreach (Control child in c.Controls) HookParts(child);
			c.ControlAdded += (s, e) => HookParts(e.Control);
		}

		static void AddMenuItems(ToolStripItemCollection items, IEnumerable<ICommand> commands)
		{
			foreach (ICommand c in commands)
			{
				if (c is AceSeparatorCommand) { items.Add(new ToolStripSeparator()); continue; }
				if (string.IsNullOrEmpty(c.Caption) && c.SubCommands.Count > 0) { AddMenuItems(items, c.SubCommands); continue; } // a tool bar's image button: its entries
				var mi = new ToolStripMenuItem(c.Caption, c.Image);
				ICommand cmd = c;
				if (c.SubCommands.Count > 0) AddMenuItems(mi.DropDownItems, c.SubCommands);
				else mi.Click += delegate { cmd.Execute(); };
				items.Add(mi);
			}
		}

		/// <summary>Tool bar items for the control's [MziProperty] properties: the editor the attribute
		/// names (built as new Editor(control, property)), else a toggle button for a bool and a drop-down
		/// for an enum.</summary>
		public List<ToolStripItem> CreatePropertyToolItems()
		{
			var items = new List<ToolStripItem>();
			foreach (PropertyInfo pi in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				var a = (MziPropertyAttribute)Attribute.GetCustomAttribute(pi, typeof(MziPropertyAttribute), true);
				if (a == null) continue;
				try
				{
					if (a.Editor != null && typeof(ToolStripItem).IsAssignableFrom(a.Editor))
						items.Add((ToolStripItem)Activator.CreateInstance(a.Editor, this, pi));
					else if (pi.PropertyType == typeof(bool))
						items.Add(new AceToolStripBoolButton(this, pi, a));
					else if (pi.PropertyType.IsEnum)
						items.Add(new AceToolStripEnumDropDownButton(this, pi));
				}
				catch (Exception ex) { Logger.WriteException(ex, "tool item " + pi.Name); }
			}
			return items;
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				lock (s_Open) s_Open.Remove(this);
				AceSkinManager.Instance.CurrentSkinChanged -= HandleSkinChanged;
				m_GuiTimer.Dispose();
				if (m_Cluster != null) CoreClient.UnRegisterCluster(m_Cluster);
			}
			base.Dispose(disposing);
		}
	}
}

/*
 * Scrolls the items of a cluster across a bar, showing each item's column values. Cluster
 * notifications are moved to the UI thread when needed. There UpdateTickerList rebuilds
 * m_TickerList from the cluster's last updated cells and passes it to BarTickerGraphics, which
 * draws it. A 17 ms timer, started on first activation, drives scrolling. It stops itself while
 * the core is disconnected, and OnConnectToCore restarts it. A left or right click toggles
 * Suspended, and a 5-second release timer later resumes scrolling; the clicked item becomes
 * m_SelectedItem, the context for dragging, the details window and deletion.
 */
namespace Solvelin.Ace.UI
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing.Design;
	using System.Diagnostics;
	using System.Drawing;
	using System.Data;
	using System.Windows.Forms;
	using System.Xml;

	using Solvelin.Ace.Core;
	using Solvelin.Ace.Labtrader;
	using Solvelin.Ace.Util;
	using AssemblyIndependent;

	using Aoc.Core;
	using Aoc.CoreClient;


	/// <summary>
	/// Scrolling ticker bar showing item values
	/// </summary>
	[
	MziControl("פסנוע בר", "BarTicker Description", "__barTicker.png"),
	PermanentControl,
	TypeConverter(typeof(MziControlTypeConverter)),
	AceBridge(AceBridgeType.WithDocking)
	]
	public class BarTicker : AceRTControlBase, IFieldObjPropertiesControl
	{
		#region Private Data Members

		/// <summary>
		/// Returned by FieldInfoList when Cluster.Columns is null; being static, the same instance
		/// is handed to every ticker.
		/// </summary>
		private static FieldInfoList m_EmptyFieldInfoList = new FieldInfoList();

		/// <summary>
		/// Holds the buffer that OnPaint copies to the screen, and the Suspended and
		/// ScrollerDirection state that this control's properties forward to.
		/// </summary>
		private BarTickerGraphics m_BarGfx;
		/// <summary>
		/// One TickerItem per cluster item, rebuilt from scratch by UpdateTickerList and handed to
		/// m_BarGfx.StartRendering.
		/// </summary>
		private List<TickerItem> m_TickerList = new List<TickerItem>();
		/// <summary>
		/// Set to 17 ms on first activation, about 59 ticks a second; each tick calls
		/// m_BarGfx.DoScroll while connected.
		/// </summary>
		private Timer m_RenderingTimer = new System.Windows.Forms.Timer();
		/// <summary>
		/// Set to 5000 ms on first activation; started when Suspended becomes true, and its tick
		/// clears Suspended.
		/// </summary>
		private Timer m_ReleaseTimer = new System.Windows.Forms.Timer();
		/// <summary>
		/// Last item hit by a click or double-click; read by drag start, GetActiveItem, DeleteItem
		/// and SelectedItemCaption, and cleared by the delete actions.
		/// </summary>
		private TickerItem m_SelectedItem;
		/// <summary>
		/// Set when a tick finds the core disconnected; OnConnectToCore resumes rendering only
		/// while it is set, and activation clears it.
		/// </summary>
		private Boolean m_StartRenderingOnConnect;
		private bool m_bAllowScrollOnDisconnect;
		/// <summary>
		/// Column count seen at the last field rebuild; it starts at 0, so the first update
		/// arriving with columns triggers OnFieldsChanged.
		/// </summary>
		private int m_NumFields;
		private DragSourceHelper m_DragHelper;

		#endregion

		#region Constructor

		/// --------------------------------------------------------------------------------
		/// <summary>
		/// Construct new ticker.
		/// </summary>
		/// --------------------------------------------------------------------------------
		public BarTicker()
		{
			// Opaque skips background erasing and OnPaint copies the whole buffer, so the bar is
			// painted in one step without flicker.
			SetStyle(ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint, true);

			m_BarGfx = new BarTickerGraphics(this, m_RenderingTimer);

			MouseDown += new MouseEventHandler(BarTicker_MouseDown);

			m_DragHelper = new DragSourceHelper(this);
			m_DragHelper.BeforeStartDrag +=
				new DragSourceHelperEventHandler(DragHelper_BeforeStartDrag);

			// Bar cluster does not need to get any updates
			Cluster.Enabled = false;

			// Clear all stuff from the cluster, incase some nasty designer of the cluster
			// put in default columns or items - which we do NOT need
			Cluster.Columns.Clear();

			// SetDefaultFields clears the columns again and adds name, last_known and
			// last_known_pcg.
			this.SetDefaultFields();
			this.Cluster.HeadersOption.Add("none");
			this.Cluster.HeadersOption.Add("nototal");
		}

		/// <summary>
		/// Cancels the drag when nothing is selected; otherwise builds the common drag data for the
		/// selected item and also stores this control in it, so a drop target can see the source.
		/// </summary>
		void DragHelper_BeforeStartDrag(object sender, DragSourceHelperEventArgs e)
		{
			e.DragSource = this;

			if (this.m_SelectedItem == null)
			{
				e.Cancel = true;
				return;
			}
			DataObject obj = CommonDragArgs.MakeData(m_SelectedItem.Item);

			obj.SetData(this);
			e.Data = obj;
		}

		public override string ToString()
		{
			return Locale.GetString("פסנוע בר");
		}

		/// <summary>
		/// EventArgs carries no location, so the cursor position is converted to client coordinates
		/// for the hit test. Selection is cleared first, so a double-click on empty space leaves
		/// nothing selected and skips the base handler.
		/// </summary>
		protected override void HandleDoubleClick(object sender, EventArgs e)
		{
			Point point = MousePosition;
			point = this.PointToClient(point);
			m_SelectedItem = null;
			TickerItem item = m_BarGfx.GetHitItem(point);
			if (item != null)
			{
				m_SelectedItem = item;
				base.HandleDoubleClick(sender, e);
			}
		}

		#endregion

		#region Overrides of MziBindableControl

		/// <summary>
		/// Show details window for item
		/// </summary>
		/// <param name="item"></param>
		/// <param name="alt"></param>
		public override void ShowItemDialog(Item item, bool alt = false)
		{
			if (item == null || item is ItemHeader)
			{
				return;
			}

			var s = new System.Diagnostics.Stopwatch();
			s.Start();

			// The details window is parented to the notebook window of the mesh under the cursor,
			// or to this control when there is none.
			Control parent = this;
			MziMesh mesh = MziControlHelper.GetMeshAtPoint(Cursor.Position);
			if (mesh != null)
			{
				parent = MziNotebook.GetWindow(mesh);
			}

			DetailsWindow.Instance.Show(parent, item, alt);

			s.Stop();

			Aoc.Logger.WriteVerbose("BarTicker.ShowItemDialog took {0}", s.ElapsedMilliseconds);


		}

		public override Item GetActiveItem()
		{
			if (m_SelectedItem == null)
				return null;

			return m_SelectedItem.Item;
		}

		#endregion

		#region Event Handlers

		//------------------------------------------------------------
		// eMouseDown
		//------------------------------------------------------------
		private void BarTicker_MouseDown(object sender, MouseEventArgs e)
		{
			// The middle button only flips the direction and leaves suspension as it is.
			if (e.Button == MouseButtons.Middle)
			{
				if (this.ScrollerDirection == ScrollerDirection.Left)
				{
					this.ScrollerDirection = ScrollerDirection.Right;
				}
				else
				{
					this.ScrollerDirection = ScrollerDirection.Left;
				}
				return;
			}
			else if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
			{
				// A miss keeps the previous selection, but every left or right click toggles
				// Suspended, even on empty space.
				TickerItem item = m_BarGfx.GetHitItem(e.Location);
				if (item != null)
				{
					// Keep the selected item - so the details_window_actions can use it as context
					m_SelectedItem = item;
					OnPropertyChanged();
				}

				Suspended = !Suspended;
			}
		}

		//------------------------------------------------------------
		// RenderingTimer.Tick
		//------------------------------------------------------------

		private void RenderingTimer_Tick(object sender, EventArgs e)
		{
			if (ParentForm == null)
			{
				return; // We are being disposed (or at least on the way to disposal)
			}

			// When not connected the timer is stopped rather than left idling, and the flag tells
			// OnConnectToCore to restart it.
			ConnectionStatus cs = CoreClient.GetConnectionStatus();

			if (cs != ConnectionStatus.Connected)
			{
				m_RenderingTimer.Stop();
				m_StartRenderingOnConnect = true;
				return;
			}

			m_BarGfx.DoScroll();
		}

		#endregion

		#region data access

		/// <summary>
		/// Returns the base result. When AceBar needs an invoke, ResumeRendering is posted to its
		/// thread so the timer restarts on the UI thread, and true is returned before it has run.
		/// </summary>
		protected override bool OnConnectToCore()
		{
			// If this ticker is in middle of allmost scrolling off
			// we must start the rendering timer and wait for cluster to respond
			// - when this is done we stop rendering again...
			if (base.OnConnectToCore())
			{
				if (m_StartRenderingOnConnect)
				{
					if (MziGui.Application.AceBar.InvokeRequired)
					{
						Action action = () =>
						{
							ResumeRendering();
						};
						MziGui.Application.AceBar.BeginInvoke(action);
						return true;
					}
					else
					{
						ResumeRendering();
					}
				}
				return true;
			}
			return false;
		}

		#endregion

		#region Overridden Methods and Properties

		//------------------------------------------------------------
		// OnPaint
		//------------------------------------------------------------
		protected override void OnPaint(PaintEventArgs e)
		{
			// Only copies the prepared buffer; all drawing happens in m_BarGfx.
			m_BarGfx.BufferedGraphics.Render(e.Graphics);
		}

		#endregion

		#region Public Methods and Properties

		//------------------------------------------------------------
		// Suspended
		//------------------------------------------------------------
		public Boolean Suspended
		{
			get
			{
				return m_BarGfx.Suspended;
			}
			set
			{
				// Suspending swaps the rendering timer for the release timer, and resuming does
				// the reverse; setting false therefore also restarts a timer that stopped on
				// disconnect.
				m_BarGfx.Suspended = value;
				if (value)
				{
					m_RenderingTimer.Stop();

					m_ReleaseTimer.Start();
				}
				else
				{
					m_ReleaseTimer.Stop();
					m_RenderingTimer.Start();
				}
			}
		}

		//------------------------------------------------------------
		// ResumeRendering
		//------------------------------------------------------------
		private void ResumeRendering()
		{
			// The flag is cleared first so a later connect does not resume again.
			m_StartRenderingOnConnect = false;
			Suspended = false;
		}

		//------------------------------------------------------------
		// ScrollerDirection
		//------------------------------------------------------------
		[
		Saveable,
		MziProperty
		]
		[GlobalizedCategory("Properties")]
		[GlobalizedDisplayName("כיוון תנועה")]

		[DefaultValue(ScrollerDirection.Right)]
		public ScrollerDirection ScrollerDirection
		{
			get
			{
				return m_BarGfx.ScrollerDirection;
			}
			set
			{
				m_BarGfx.ScrollerDirection = value;
				// Middle-click direction flips also pass through here and raise the property
				// change.
				OnPropertyChanged();
			}
		}

		#endregion
		#region public properties

		[
		DefaultValue(false),
		MziProperty,
		Saveable
		]
		[GlobalizedCategory("Properties")]
		[GlobalizedDisplayName("אפשר תנועה בניתוק תקשורת")]
		public bool AllowScrollOnDisconnect
		{
			get
			{
				return m_bAllowScrollOnDisconnect;
			}
			set
			{
				m_bAllowScrollOnDisconnect = value;
			}
		}

		#endregion

		#region external menu actions
		/// <summary>
		/// After the cluster is cleared and given a new id, RebuildAll leaves an empty ticker list.
		/// </summary>
		public void DeleteAllItems()
		{
			Cluster.Clear();
			Cluster.GetNewClusterId(true);
			m_SelectedItem = null;
			RebuildAll(); // no item will get any updates.
		}
		/// <summary>
		/// Removes the selected item from both the cluster and the ticker list, then restarts
		/// rendering with what is left; it does nothing when nothing is selected.
		/// </summary>
		void DeleteItem()
		{
			if (m_SelectedItem == null)
				return;

			Cluster.Remove(m_SelectedItem.Item);
			this.Cluster.GetNewClusterId(true);

			if (m_TickerList.Contains(m_SelectedItem))
				m_TickerList.Remove(m_SelectedItem);

			m_SelectedItem = null;
			m_BarGfx.StartRendering(m_TickerList);
		}
		/// <summary>
		/// Columns are cleared before adding, so repeated calls leave exactly these three fields.
		/// </summary>
		public void SetDefaultFields()
		{
			FieldInfoList fil = new FieldInfoList();
			// Symbol indicator
			FieldInfo nf = CoreClient.GetFieldInfo("name", "");
			fil.Add(nf);

			nf = CoreClient.GetFieldInfo("last_known", "");
			fil.Add(nf);

			nf = CoreClient.GetFieldInfo("last_known_pcg", "");
			fil.Add(nf);

			Cluster.Columns.Clear();
			Cluster.AddFields(fil);
		}
		/// <summary>
		/// Looks up the column by exact symbol, as passed in the command parameter built by
		/// GetAllFields; an unknown symbol or a missing cluster or column list returns silently.
		/// </summary>
		public void ColumnProperties(string symbol)
		{
			if (Cluster == null)
				return;


			FieldInfoList fil = Cluster.Columns;
			if (fil == null)
				return;

			FieldInfo cur = fil.Find(item => item.Symbol == symbol);
			if (cur == null)
				return;

			var FO = new FieldObjProperties(this, cur);

			MziGui.Application.ShowPropertiesForObject(FO);
		}
		#endregion

		#region protected callbacks

		string SelectedItemCaption
		{
			get
			{
				if (m_SelectedItem == null)
					return "";

				return m_SelectedItem.Name;
			}
		}
		bool AnySelectedItem
		{
			get
			{
				return m_SelectedItem != null;
			}
		}
		/// <summary>
		/// Builds one menu entry per column other than name; i grows only on added entries. With
		/// columns last_known and last_known_pcg the entries are GetFieldsToDelete0 with
		/// DeleteField(last_known) and GetFieldsToDelete1 with DeleteField(last_known_pcg).
		/// </summary>
		protected AocAttribsList GetFieldsToDelete()
		{
			int i = 0;
			AocAttribsList attrs = new AocAttribsList();

			foreach (FieldInfo fi in FieldInfoList)
			{
				if (!fi.Symbol.Equals("name", StringComparison.OrdinalIgnoreCase))
				{
					Dictionary<string, object> it = new Dictionary<string, object>();
					string item_name = string.Format("GetFieldsToDelete{0}", i);
					string item_cmd = string.Format("DeleteField({0})", fi.Symbol);
					it.Add("name", item_name);
					it.Add("command", item_cmd);
					it.Add("text", fi.Name);

					attrs.Add(it);
					i++;
				}
			}

			return attrs;
		}

		#endregion

		#region private

		/// <summary>
		/// UpdateTickerList clears the list again and restarts rendering; Redraw then repaints with
		/// the new list.
		/// </summary>
		private void RebuildAll()
		{
			m_TickerList.Clear();
			UpdateTickerList();
			m_BarGfx.Redraw();
		}

		private void MakeDefaultItemList()
		{
		}

		#endregion

		/// <summary>
		/// Returns a new list on each get with the name column removed (case-sensitive compare), so
		/// callers cannot change the cluster's columns through it.
		/// </summary>
		public Aoc.Core.FieldInfoList FieldInfoList
		{
			get
			{
				if (Cluster.Columns == null)
					return m_EmptyFieldInfoList;

				FieldInfoList fil = new FieldInfoList();
				foreach (FieldInfo fi in Cluster.Columns)
				{
					if (fi.Symbol != "name")
						fil.Add(fi);
				}

				return fil;
			}
		}

		/// <summary>
		/// Cluster events can arrive off the UI thread, so the rebuild is posted with BeginInvoke
		/// and runs later.
		/// </summary>
		protected override void OnClusterChanged()
		{
			base.OnClusterChanged();

			// We are being notified the items have already been changed we just need to regraph it
			if (InvokeRequired)
			{
				MethodInvoker mi = () =>
					{
						RebuildAll();
					};
				BeginInvoke(mi);
				return;
			}
			RebuildAll();
		}

		public override void OnClusterItemsChanged()
		{
			base.OnClusterItemsChanged();

			// We are being notified the items have already been changed we just need to regraph it
			if (InvokeRequired)
			{
				MethodInvoker mi = () =>
					{
						RebuildAll();
					};
				BeginInvoke(mi);
				return;
			}
			RebuildAll();
		}


		/// <summary>
		/// Linear search by Item.Equals; returns null when the item has no ticker entry.
		/// </summary>
		private TickerItem GetTickerItem(Item item)
		{
			foreach (TickerItem ti in m_TickerList)
			{
				if (ti.Item.Equals(item))
				{
					// Found it
					return ti;
				}
			}

			return null;
		}
		/// <summary>
		/// Reads XmlElement before the base load. When loading leaves no columns, columns are taken
		/// from the element's ColumnCollection node and a name column is added. The load fails only
		/// if the name field cannot be obtained.
		/// </summary>
		protected override bool InternalLoadFromElement()
		{
			// moved this here because, if an old save file was given , and there is no particular column,
			// make sure we have at least one column.
			XmlElement el = XmlElement;
			if (!base.InternalLoadFromElement())
			{
				return false;
			}

			// We need name even if its invisible - this handles the old files and new default window
			// last_known also always needed - no choice...
			if (Cluster.Columns.Count == 0 && el != null)
			{
				el = el.SelectSingleNode("ColumnCollection") as XmlElement;
				FieldInfoList fil = GetColumnsFromOldLayout(el);
				if (fil != null)
					Cluster.Columns.AddRange(fil);

				FieldInfo nf = CoreClient.GetFieldInfo("name", "");
				if (nf == null)
					return false;
				if (!Cluster.Columns.Contains(nf))
					Cluster.Columns.Add(nf);

				this.Cluster.GetNewClusterId(true);
			}

			return true;
		}

		/// <summary>
		/// The list is cleared first, so GetTickerItem finds an entry only when the same item
		/// appears twice in the cluster, and both then share one TickerItem. Empty values and
		/// values starting with !error! are stored as N/A. Unlike guiOnClusterUpdate, this walks
		/// every column, including name.
		/// </summary>
		private void UpdateTickerList()
		{
			if (Cluster == null)
				return;

			m_TickerList.Clear();

			ItemList items = Cluster.GetItems();
			foreach (Item item in items)
			{
				TickerItem ti = GetTickerItem(item);
				if (ti == null)
				{
					ti = new TickerItem(item);
					m_TickerList.Add(ti);
				}

				if (Cluster.Columns != null)
				{
					foreach (FieldInfo fi in Cluster.Columns)
					{
						Aoc.CoreClient.ClusterCellUpdate cc = Cluster.GetLastUpdatedCell(item, fi);
						if (cc != null)
						{
							string value = cc.Value;
							if (string.IsNullOrEmpty(value) || value.StartsWith("!error!"))
								value = "N/A";

							ti.SetValue(fi.FullSymbol, value);
							string stance = cc.Stance.StyleString();
							ti.SetStance(fi.FullSymbol, stance);
						}
					}
				}
			}

			m_BarGfx.StartRendering(m_TickerList);
		}

		#region do not use - use event handling

		/// <summary>
		/// Storing the new count stops guiOnClusterUpdate from rebuilding again on the next update.
		/// </summary>
		private void OnFieldsChanged()
		{
			m_NumFields = Cluster.Columns.Count;
			UpdateTickerList();
			m_BarGfx.Redraw();
		}

		#endregion

		#region Event handlers

		/// <summary>
		/// Same thread handling as OnClusterChanged; the update set is captured by the posted
		/// lambda.
		/// </summary>
		public override void OnClusterUpdate(ClusterUpdates updates)
		{
			base.OnClusterUpdate(updates);

			if (InvokeRequired)
			{
				MethodInvoker mi = () =>
					{
						guiOnClusterUpdate(updates);
					};
				BeginInvoke(mi);
				return;
			}
			guiOnClusterUpdate(updates);
		}

		/// <summary>
		/// A changed column count forces a full rebuild first. Cells in row 0 or column 0 are
		/// skipped, and the HashSet merges items with several changed cells into one refresh. Items
		/// not on the ticker are ignored.
		/// </summary>
		private void guiOnClusterUpdate(ClusterUpdates updates)
		{
			// See if we need a complete rebuild because fields were added or removed
			if (Cluster.Columns.Count != m_NumFields)
			{
				OnFieldsChanged();
			}

			HashSet<Item> items = new HashSet<Item>();

			////
			// Get a list of items who have changed
			//
			foreach (ClusterCellUpdate cell in updates.Cells)
			{
				if (cell.ColumnIndex == 0 || cell.RowIndex == 0)
					continue;
				Item item = cell.Item;
				items.Add(item);
			}

			////
			// Update those in ticker list
			//
			foreach (Item item in items)
			{
				TickerItem ti = GetTickerItem(item);
				if (ti != null)
				{
					foreach (FieldInfo fi in FieldInfoList)
					{
						Aoc.CoreClient.ClusterCellUpdate cc = Cluster.GetLastUpdatedCell(item, fi);
						if (cc != null)
						{
							string value = cc.Value;
							if (string.IsNullOrEmpty(value) || value.StartsWith("!error!"))
								value = "N/A";

							ti.SetValue(fi.FullSymbol, value);
							string stance = cc.Stance.StyleString();
							ti.SetStance(fi.FullSymbol, stance);
						}
					}

					// This one will check whether item is really on the bar or not
					m_BarGfx.ItemDataChanged(ti);
				}
			}
		}
		#endregion

		/// <summary>
		/// Timer handlers are attached only on the first activation, so repeated activations do not
		/// stack ticks; the release timer is configured but not started.
		/// </summary>
		protected override void OnControlActivate(bool firstTime)
		{
			base.OnControlActivate(firstTime);
			if (firstTime)
			{
				RebuildAll();

				m_RenderingTimer.Interval = 17;
				m_RenderingTimer.Tick += new System.EventHandler(RenderingTimer_Tick);
				m_RenderingTimer.Start();

				m_ReleaseTimer.Interval = 5000;
				m_ReleaseTimer.Tick += new System.EventHandler(m_ReleaseTimer_Tick);
			}

			// Allow the ticker to start getting values
			// (it will allways stop because it does not have a connected SymbolBox)
			Cluster.Enabled = true;

			// Do not catch timer on paint
			m_StartRenderingOnConnect = false;
		}

		/// <summary>
		/// Stops itself first, so one suspension gives exactly one release.
		/// </summary>
		void m_ReleaseTimer_Tick(object sender, EventArgs e)
		{
			m_ReleaseTimer.Stop();
			if (this.Suspended)
				this.Suspended = false;
		}

		/// <summary>
		/// The back color is taken from the current draw style before the graphics object reacts to
		/// the skin change.
		/// </summary>
		protected override void OnSkinChanged()
		{
			this.BackColor = GetDrawStyle().BackColor;

			m_BarGfx.OnSkinChanged();
		}

		/// <summary>
		/// Unknown commands go to the base class; ColumnProperties receives the symbol from parm.
		/// </summary>
		public override void MenuClick(string component, string cmd, string parm)
		{
			switch (cmd)
			{
				case "DeleteAllItems":
					DeleteAllItems();
					break;

				case "DeleteItem":
					DeleteItem();
					break;

				case "SetDefaultFields":
					SetDefaultFields();
					break;

				case "Style":
					AceBase.Application.ShowStyleDialog(this);
					break;

				case "AceBarStyle":
					AceBase.Application.ShowStyleDialog(AceBase.Application.AceBar);
					break;

				case "Properties":
					AceBase.Application.ShowPropertiesForObject(this);
					break;

				case "NewZone":
					AceBase.Application.NewZone();
					break;

				case "ColumnProperties":
					this.ColumnProperties(parm);
					break;

				default:
					base.MenuClick(component, cmd, parm);
					break;

			}
		}
		/// <summary>
		/// Like GetFieldsToDelete but over every non-name column, each entry opening that column's
		/// properties. Columns last_known and last_known_pcg give GetAllFields0 with
		/// ColumnProperties(last_known) and GetAllFields1 with ColumnProperties(last_known_pcg).
		/// </summary>
		protected AocAttribsList GetAllFields()
		{
			int i = 0;
			AocAttribsList attrs = new AocAttribsList();

			foreach (FieldInfo fi in FieldInfoList)
			{
				Dictionary<string, object> it = new Dictionary<string, object>();
				string item_name = string.Format("GetAllFields{0}", i);
				string item_cmd = string.Format("ColumnProperties({0})", fi.Symbol);
				it.Add("name", item_name);
				it.Add("command", item_cmd);
				it.Add("text", fi.Name);

				attrs.Add(it);
				i++;
			}

			return attrs;
		}

		public void SetFormat(Aoc.Core.FieldInfo fi, string format)
		{
			// && binds tighter than ||, so this returns when fi is null or the current formatter
			// already has this format string.
			if (fi == null || fi.Formatter != null && fi.Formatter.FormatString == format)
				return;

			fi.Formatter = new Aoc.Core.Formatter(format);
			this.Cluster.GetNewClusterId(true);

			UpdateTickerList();
			m_BarGfx.Redraw();
		}

		/// <summary>
		/// After the base context change, the ticker list is rebuilt and redrawn so the values
		/// shown follow the new context.
		/// </summary>
		public override void SetContext(FieldInfo fi, string context)
		{
			base.SetContext(fi, context);

			UpdateTickerList();
			m_BarGfx.Redraw();

		}
		/// <summary>
		/// Timers are stopped before disposal and set to null, so a second Dispose call skips them.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}

				if (m_RenderingTimer != null)
				{
					m_RenderingTimer.Stop();
					m_RenderingTimer.Dispose();
					m_RenderingTimer = null;
				}

				if (m_ReleaseTimer != null)
				{
					m_ReleaseTimer.Stop();
					m_ReleaseTimer.Dispose();
					m_ReleaseTimer = null;
				}
			}

			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// BarTicker
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "BarTicker";
			this.Size = new System.Drawing.Size(548, 261);
			this.ResumeLayout(false);

		}
		private System.ComponentModel.IContainer components = null;



		#endregion


	}
}

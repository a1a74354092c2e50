/*
 * A Windows Forms tool control that lets the user pick technical studies from a tree, from a
 * search box with a pop-up results grid, or by dragging. The tree is built once per instance from
 * a static StudyTreeData shared by all instances. Selecting a tree node or grid row shows that
 * study's description in the lower pane. Double-clicking adds the study to ActiveChart.
 * ActiveChart is kept current by following the hosting page's ActiveControlChanged event, which is
 * subscribed when the control is activated and released on dispose. Clicks elsewhere, Escape and
 * visibility changes hide the results grid.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using Infragistics.Win.UltraWinGrid;
using System.Drawing;
using CardTypes.UI;
using Solvelin.Ace.Util;

namespace Solvelin.Ace.UI {
	[TypeConverter(typeof(MziControlTypeConverter))]
	[MziControlAttribute("ניתוחים טכנים", "עץ ניתוחים טכנים", "__StudyChooser.png", MziControlUsage.Tool)]
	[ObjectBrowserUsageAttribute(ObjectBrowserUsage.Table)]
	public class StudyChooser : AceRTControlBase {

		private TextBox m_Description;
		private Panel panel1;
		private Panel panel2;
		private Label label1;
		private DragSourceHelper m_DragSourceHelper;
		private DragSourceHelper m_SearchResultsGridDragSourceHelper;
		private SplitContainer splitContainer1;
		private TreeViewMultiSelect m_StudyTreeView;
		private Panel panel3;
		private RichTextBox m_SearchBox;
		/// <summary>
		/// Created once in the static constructor, so every StudyChooser builds its tree and runs
		/// its searches against the same data.
		/// </summary>
		public static StudyTreeData StudyTreeData;
		private DataGridViewWithKeys m_SearchResultsGrid;
		/// <summary>
		/// Root of the study hierarchy, taken from the shared data. BuildStudyTreeNode converts it
		/// into TreeNodes.
		/// </summary>
		private StudyTreeNodeData m_StudyTreeNodeData;
		[AceObject]
		public TreeViewMultiSelect StudyTreeView { 
			get { return m_StudyTreeView; }
		}

		static StudyChooser() {
			StudyTreeData = new StudyTreeData();
		}

		/// <summary>
		/// Looks the name up as a dictionary key and returns null rather than throwing when it is
		/// absent.
		/// </summary>
		static public StudyInfo GetStudyInfo(string studyName) {
			StudyInfo si;
			if (!StudyTreeData.StudyInfoDictionary.TryGetValue(studyName, out si))
				return null;
			return si;
		}

		public override string Caption {
			get { return string.Empty; }
		}
		List<Dictionary<string, StudyInfo>> m_StudiesArrangement = new List<Dictionary<string, StudyInfo>>();
		/// <summary>
		/// Bound as the grid's DataSource, so grid row i is item i here. GetGridSelectedStudy
		/// relies on this alignment.
		/// </summary>
		List<StudyInfoGridItem> m_SearchResults = new List<StudyInfoGridItem>();

		/// <summary>
		/// InitializeComponent must run first because the later steps touch its controls.
		/// m_StudyTreeNodeData must be set before BuildStudyTreeNode reads it.
		/// </summary>
		public StudyChooser() {
			m_StudyTreeNodeData = StudyTreeData.StudyTreeNode;
			InitializeComponent();
			InitTreeViewImageList();
			InitDragSourceHelper();
			BuildStudyTreeNode();
			// Showing or hiding the control, or clicking the tree, description, caption strip or
			// label, dismisses the results grid.
			this.VisibleChanged += HandleVisibleChanged;
			m_StudyTreeView.MouseClick += HandleVisibleChanged;
			m_Description.MouseClick += HandleVisibleChanged;
			panel2.MouseClick += HandleVisibleChanged;
			label1.MouseClick += HandleVisibleChanged;
			// Replaces the None border style set in InitializeComponent.
			m_SearchResultsGrid.CellBorderStyle = DataGridViewCellBorderStyle.SingleVertical;
			m_SearchResultsGrid.MultiSelect = false;
			m_SearchResultsGrid.DoubleClick += m_SearchResultsGrid_DoubleClick;
			m_SearchResultsGrid.SelectionChanged += m_SearchResultsGrid_SelectionChanged;
			m_SearchResultsGrid.KeyDown += m_SearchResultsGrid_KeyDown;
			m_SearchBox.KeyDown += m_SearchBox_KeyDown;
		}

		/// <summary>
		/// Clearing the text raises TextChanged, which rebuilds the results through
		/// HandleSearchTextChanged.
		/// </summary>
		void m_SearchBox_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyCode == Keys.Escape)
				m_SearchBox.Text = String.Empty;
		}

		void m_SearchResultsGrid_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyCode == Keys.Escape)
				m_SearchResultsGrid.Visible = false;
		}

		void HandleVisibleChanged(object sender, EventArgs e) {
			m_SearchResultsGrid.Visible = false;
		}

		/// <summary>
		/// Layout: the search box sits in a top strip. The split container fills the rest, with the
		/// results grid overlaying the tree in the upper pane and the description under a caption
		/// strip in the lower pane. The grid starts hidden.
		/// </summary>
		private void InitializeComponent() {
			DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
			this.m_Description = new System.Windows.Forms.TextBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.m_SearchResultsGrid = new Solvelin.Ace.UI.DataGridViewWithKeys();
			this.m_StudyTreeView = new Solvelin.Ace.UI.TreeViewMultiSelect();
			this.panel3 = new System.Windows.Forms.Panel();
			this.m_SearchBox = new MyRichTextBox();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_SearchResultsGrid)).BeginInit();
			this.panel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_Description
			// 
			this.m_Description.AccessibleRole = System.Windows.Forms.AccessibleRole.ScrollBar;
			this.m_Description.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.m_Description.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_Description.Location = new System.Drawing.Point(0, 21);
			this.m_Description.Multiline = true;
			this.m_Description.Name = "m_Description";
			this.m_Description.ReadOnly = true;
			this.m_Description.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.m_Description.Size = new System.Drawing.Size(330, 125);
			this.m_Description.TabIndex = 1;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.m_Description);
			this.panel1.Controls.Add(this.panel2);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(330, 146);
			this.panel1.TabIndex = 2;
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.SystemColors.ControlLight;
			this.panel2.Controls.Add(this.label1);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(330, 21);
			this.panel2.TabIndex = 2;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Dock = System.Windows.Forms.DockStyle.Right;
			this.label1.Location = new System.Drawing.Point(289, 0);
			this.label1.Name = "label1";
			this.label1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.label1.Size = new System.Drawing.Size(41, 13);
			this.label1.TabIndex = 3;
			this.label1.Text = "תיאור:";
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 25);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.m_SearchResultsGrid);
			this.splitContainer1.Panel1.Controls.Add(this.m_StudyTreeView);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.panel1);
			this.splitContainer1.Panel2.Cursor = System.Windows.Forms.Cursors.Default;
			this.splitContainer1.Size = new System.Drawing.Size(330, 567);
			this.splitContainer1.SplitterDistance = 417;
			this.splitContainer1.TabIndex = 5;
			// 
			// m_SearchResultsGrid
			// 
			this.m_SearchResultsGrid.AllowUserToAddRows = false;
			this.m_SearchResultsGrid.AllowUserToDeleteRows = false;
			this.m_SearchResultsGrid.AllowUserToResizeRows = false;
			this.m_SearchResultsGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.m_SearchResultsGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCellsExceptHeader;
			this.m_SearchResultsGrid.BackgroundColor = System.Drawing.SystemColors.Window;
			this.m_SearchResultsGrid.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
			this.m_SearchResultsGrid.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			this.m_SearchResultsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.m_SearchResultsGrid.ColumnHeadersVisible = false;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.MenuHighlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.m_SearchResultsGrid.DefaultCellStyle = dataGridViewCellStyle1;
			this.m_SearchResultsGrid.Location = new System.Drawing.Point(3, 6);
			this.m_SearchResultsGrid.Name = "m_SearchResultsGrid";
			this.m_SearchResultsGrid.ReadOnly = true;
			this.m_SearchResultsGrid.RowHeadersVisible = false;
			this.m_SearchResultsGrid.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.m_SearchResultsGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.m_SearchResultsGrid.Size = new System.Drawing.Size(324, 311);
			this.m_SearchResultsGrid.TabIndex = 6;
			this.m_SearchResultsGrid.TabStop = false;
			this.m_SearchResultsGrid.Visible = false;
			// 
			// m_StudyTreeView
			// 
			this.m_StudyTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_StudyTreeView.HideSelectionOnLeave = false;
			this.m_StudyTreeView.Location = new System.Drawing.Point(0, 0);
			this.m_StudyTreeView.Name = "m_StudyTreeView";
			this.m_StudyTreeView.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.m_StudyTreeView.RightToLeftLayout = true;
			this.m_StudyTreeView.Size = new System.Drawing.Size(330, 417);
			this.m_StudyTreeView.TabIndex = 5;
			this.m_StudyTreeView.DoubleClick += new System.EventHandler(this.m_StudyTreeView_DoubleClick);
			this.m_StudyTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_StudyTreeView_AfterSelect);
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.m_SearchBox);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel3.Location = new System.Drawing.Point(0, 0);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(330, 25);
			this.panel3.TabIndex = 7;
			// 
			// m_SearchBox
			// 
			this.m_SearchBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_SearchBox.Location = new System.Drawing.Point(0, 0);
			this.m_SearchBox.Multiline = false;
			this.m_SearchBox.Name = "m_SearchBox";
			this.m_SearchBox.Size = new System.Drawing.Size(330, 25);
			this.m_SearchBox.TabIndex = 0;
			this.m_SearchBox.Text = "";
			this.m_SearchBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.m_SearchBox_MouseClick);
			this.m_SearchBox.TextChanged += new System.EventHandler(HandleSearchTextChanged);
			// 
			// StudyChooser
			// 
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.panel3);
			this.Name = "StudyChooser";
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Size = new System.Drawing.Size(330, 592);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_SearchResultsGrid)).EndInit();
			this.panel3.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Adds a single root node, then expands the root and, if it has children, its first child,
		/// so two levels open by default.
		/// </summary>
		private void BuildStudyTreeNode() {
			m_StudyTreeView.Nodes.Add(StudyTreeNodeDataToTreeNode(m_StudyTreeNodeData));
			m_StudyTreeView.Nodes[0].Expand();
			if (m_StudyTreeView.Nodes[0].Nodes.Count > 0)
				m_StudyTreeView.Nodes[0].Nodes[0].Expand();
		}

		/// <summary>
		/// Recursive depth-first copy. Each StudyTreeNode carries the StudyInfo of its data node,
		/// which later handlers read for description, chart and drag.
		/// </summary>
		private TreeNode StudyTreeNodeDataToTreeNode(StudyTreeNodeData sdnode) {
			StudyTreeNode tn = new StudyTreeNode(sdnode.Text);
			tn.StudyInfo = sdnode.StudyInfo;
			if (sdnode.TreeNodeDataItems.Count == 0)
				return tn;
			for (int i = 0; i < sdnode.TreeNodeDataItems.Count; i++)
				tn.Nodes.Add(StudyTreeNodeDataToTreeNode(sdnode.TreeNodeDataItems[i]));
			return tn;
		}

		/// <summary>
		/// The first helper is attached to the whole control and serves tree drags, the second to
		/// the results grid. The null checks stop a repeated call from subscribing twice.
		/// </summary>
		private void InitDragSourceHelper() {
			if (m_DragSourceHelper == null) {
				m_DragSourceHelper = new DragSourceHelper(this);
				m_DragSourceHelper.BeforeStartDrag += new DragSourceHelperEventHandler(m_DragSourceHelper_BeforeStartDrag);
			}

			if (m_SearchResultsGridDragSourceHelper == null) {
				m_SearchResultsGridDragSourceHelper = new DragSourceHelper(m_SearchResultsGrid);
				m_SearchResultsGridDragSourceHelper.BeforeStartDrag += m_SearchResultsGridDragSourceHelper_BeforeStartDrag;
			}
		}

		/// <summary>
		/// The list holds only index 0, so every node shows this image.
		/// </summary>
		private void InitTreeViewImageList() {
			ImageList il = new ImageList();
			il.Images.Add(ImageLoader.Load("Solvelin.Ace.UI.Chart.Resources.Analize.png;AceControls"));
			m_StudyTreeView.ImageList = il;
		}

		/// <summary>
		/// Builds one menu item per StudyOpenMode value, labelled by its description or, if that is
		/// empty, its enum name. The value is kept in Tag for mi_Click and menu_Popup. Returns
		/// early once a menu exists.
		/// </summary>
		private void InitTreeContextMenu() {
			if (m_StudyTreeView.ContextMenu != null)
				return;
			Array m = Enum.GetValues(typeof(StudyOpenMode));
			ContextMenu cm = new ContextMenu();
			cm.Popup += new EventHandler(menu_Popup);
			foreach (object o in m) {
				StudyOpenMode om = (StudyOpenMode)o;
				string s = Reflection.GetEnumValueDescription(o);
				if (string.IsNullOrEmpty(s))
					s = om.ToString();
				MenuItem mi = new MenuItem(s);
				mi.Tag = om;
				mi.Click += new EventHandler(mi_Click);
				cm.MenuItems.Add(mi);
			}
			m_StudyTreeView.ContextMenu = cm;
		}

		/// <summary>
		/// Disables every item when nothing is selected, the node is not a StudyTreeNode, or its
		/// study has no StudyType. Otherwise it enables every item and checks the one equal to the
		/// study's current OpenMode.
		/// </summary>
		void menu_Popup(object sender, EventArgs e) {
			if (m_StudyTreeView.SelectedNode == null) { SetContextMenuEnable(false); return; }
			StudyTreeNode stn = m_StudyTreeView.SelectedNode as StudyTreeNode;
			if (stn == null || stn.StudyInfo.StudyType == null) { SetContextMenuEnable(false); return; }
			for (int i = 0; i < m_StudyTreeView.ContextMenu.MenuItems.Count; i++) {
				MenuItem mi = m_StudyTreeView.ContextMenu.MenuItems[i];
				mi.Enabled = true;
				mi.Checked = (StudyOpenMode)mi.Tag == stn.StudyInfo.OpenMode;
			}

		}

		private void SetContextMenuEnable(bool b) {
			for (int i = 0; i < m_StudyTreeView.ContextMenu.MenuItems.Count; i++)
				m_StudyTreeView.ContextMenu.MenuItems[i].Enabled = b;
		}

		/// <summary>
		/// Writes the chosen mode onto the selected node's StudyInfo, which menu_Popup reads to
		/// place the check mark.
		/// </summary>
		void mi_Click(object sender, EventArgs e) {
			MenuItem mi = (MenuItem)sender;
			if (mi == null || mi.Tag == null) return;
			if (m_StudyTreeView.SelectedNode == null)
				return;

			StudyTreeNode stn = m_StudyTreeView.SelectedNode as StudyTreeNode;
			if (stn == null) 
				return;
			stn.StudyInfo.OpenMode = (StudyOpenMode)mi.Tag;
		}


		/// <summary>
		/// Cancels unless the tree has focus and has a selection. The payload is keyed by the type
		/// List&lt;StudyInfo&gt;, so drop targets must request that type. If no selected node is a
		/// StudyTreeNode, the list stays empty and the drag is cancelled.
		/// </summary>
		void m_DragSourceHelper_BeforeStartDrag(object sender, DragSourceHelperEventArgs e) {
			if (!m_StudyTreeView.Focused ||
				m_StudyTreeView.SelectedNodes == null || 
				m_StudyTreeView.SelectedNodes.Count == 0) {
				e.Cancel = true;
				return;
			}
			DataObject d = new System.Windows.Forms.DataObject();
			List<StudyInfo> studiesInfo = new List<StudyInfo>();
			for (int i = 0; i < m_StudyTreeView.SelectedNodes.Count; i++)  {
				StudyTreeNode stn = m_StudyTreeView.SelectedNodes[i] as StudyTreeNode;
				if (stn != null)
					studiesInfo.Add(stn.StudyInfo);
			}
			
			if (studiesInfo.Count == 0) { e.Cancel = true; return; }
			d.SetData(typeof(List<StudyInfo>), studiesInfo);
			e.Data = d;
		}

		/// <summary>
		/// With no current row, e is left untouched rather than cancelled.
		/// </summary>
		void m_SearchResultsGridDragSourceHelper_BeforeStartDrag(object sender, DragSourceHelperEventArgs e) {
			StudyInfo studyInfo = GetGridSelectedStudy();
			if (studyInfo == null)
				return;

			DataObject d = new System.Windows.Forms.DataObject();
			List<StudyInfo> studies = new List<StudyInfo>() { studyInfo };
			d.SetData(typeof(List<StudyInfo>), studies);
			e.Data = d;
		}

		private void m_StudyTreeView_AfterSelect(object sender, TreeViewEventArgs e) {
			if (m_StudyTreeView.SelectedNode == null)
				return;
			StudyTreeNode st = m_StudyTreeView.SelectedNode as StudyTreeNode;
			if (st == null || st.StudyInfo == null)
				return;
			m_Description.Text = st.StudyInfo.StudyDescription;
		}

		/// <summary>
		/// Does nothing until a chart is active, as found by OnControlActivate or
		/// m_Page_ActiveControlChanged.
		/// </summary>
		private void m_StudyTreeView_DoubleClick(object sender, EventArgs e) {
			if (ActiveChart == null || m_StudyTreeView.SelectedNode == null)
				return;
			StudyTreeNode st = m_StudyTreeView.SelectedNode as StudyTreeNode;
			if (st == null || st.StudyInfo ==null)
				return;

			ActiveChart.AddStudyToView(st.StudyInfo);
		}

		/// <summary>
		/// Unlike the tree's AfterSelect, the description here is updated only while a chart is
		/// active.
		/// </summary>
		void m_SearchResultsGrid_SelectionChanged(object sender, EventArgs e) {
			if (ActiveChart == null)
				return;
			StudyInfo studyInfo = GetGridSelectedStudy();
			if (studyInfo != null)
				m_Description.Text = studyInfo.StudyDescription;
		}

		/// <summary>
		/// Hides the grid after adding, so the tree is uncovered again.
		/// </summary>
		void m_SearchResultsGrid_DoubleClick(object sender, EventArgs e) {
			if (ActiveChart == null)
				return;
			StudyInfo studyInfo = GetGridSelectedStudy();
			if (studyInfo == null) return;
			ActiveChart.AddStudyToView(studyInfo);
			m_SearchResultsGrid.Visible = false;
		}

		/// <summary>
		/// The bounds check returns null when CurrentRow is out of range of m_SearchResults.
		/// </summary>
		private StudyInfo GetGridSelectedStudy() {
			DataGridViewRow rw = m_SearchResultsGrid.CurrentRow;
			if (rw == null)
				return null;
			int i = rw.Index;
			if (i < 0 || i >= m_SearchResults.Count)
				return null;
			return m_SearchResults[i].StudyInfo();
		}

		/// <summary>
		/// Raised through OnDoubleClickSelectStudy, which does nothing while no handler is
		/// attached.
		/// </summary>
		public event DoubleClickSelectStudyEventHandler DoubleClickSelectStudy;
		private void OnDoubleClickSelectStudy(StudyInfo si) {
			if (DoubleClickSelectStudy != null)
				DoubleClickSelectStudy(this, new DoubleClickSelectStudyEventArgs(si));
		}

		/// <summary>
		/// The grid builds its columns from the public properties StudyFullName and Description of
		/// these items.
		/// </summary>
		private List<StudyInfoGridItem> StudyInfoToItem(List<StudyInfo> list) {
			List<StudyInfoGridItem> l = new List<StudyInfoGridItem>();
			for (int i = 0; i < list.Count; i++)
				l.Add(new StudyInfoGridItem(list[i]));
			return l;
		}
		public class DoubleClickSelectStudyEventArgs : EventArgs {
			private StudyInfo m_StudyInfo;
			public DoubleClickSelectStudyEventArgs(StudyInfo studyInfo) {
				m_StudyInfo = studyInfo;
			}
			public StudyInfo StudyInfo {
				get { return m_StudyInfo; }
			}
		}

		public delegate void DoubleClickSelectStudyEventHandler(object sender, DoubleClickSelectStudyEventArgs e);
		/// <summary>
		/// Rebuilds and re-binds the result list, shows the grid only when something matched, pins
		/// it to the top-left of the upper pane at that pane's width, and sizes it to fit at most
		/// ten rows.
		/// </summary>
		private void HandleSearchTextChanged(object sender, EventArgs e) {
			m_SearchResults.Clear();
			string s = m_SearchBox.Text;
			List<StudyInfo> sl = StudyTreeData.SearchStudy(s);
			m_SearchResults = StudyInfoToItem(sl);
			m_SearchResultsGrid.DataSource = m_SearchResults;
			m_SearchResultsGrid.Visible = sl.Count > 0;
			// Example: with 25 matches and 22-pixel rows, retline is 10, so h = 220 + 2 = 222.
			// With 3 matches h = 68.
			int retline = Math.Min(10, sl.Count);
			m_SearchResultsGrid.Top = 0;
			m_SearchResultsGrid.Left =  0;
			m_SearchResultsGrid.Width = splitContainer1.Panel1.Width;

			int h = 0;
			for (int i = 0; i < retline; i++) 
				h += m_SearchResultsGrid.Rows[i].Height;
			h += 2;
			m_SearchResultsGrid.Height = h;

			// If the computed height would run past this control's bottom, the height becomes
			// this.Height minus Top, which is 0 here.
			if (m_SearchResultsGrid.Bottom > this.Bottom) {
				m_SearchResultsGrid.Height = this.Height - m_SearchResultsGrid.Top;
			}
		}

		/// <summary>
		/// Null while no chart is current. Add actions check for null and do nothing.
		/// </summary>
		public Chart ActiveChart {
			get { return m_ActiveChart; }
			set {
				m_ActiveChart= value;
			}
		}
		public override void NotifyEvent(AceApplicationEventArgs args) {
			base.NotifyEvent(args);
			AceApplicationEventType et = args.EventType;
		}
		private Chart m_ActiveChart;
		private MziPage m_Page;

		/// <summary>
		/// When the control moves to another page, it unsubscribes from the old page before
		/// subscribing to the new one, so the handler is never attached twice. It then resolves the
		/// current chart at once.
		/// </summary>
		protected override void OnControlActivate(bool firstTime) {
			base.OnControlActivate(firstTime);
			MziPage page = MziPage.GetPage(this);
			if (page == null) return;
			if (page != m_Page) {
				if (m_Page != null)
					m_Page.ActiveControlChanged -= m_Page_ActiveControlChanged;
				m_Page = page;
				m_Page.ActiveControlChanged += m_Page_ActiveControlChanged;
			}
			ActiveChart = GetCurrentChartControl(this);
		}

		/// <summary>
		/// Drops the page subscription so the page no longer calls into this disposed control.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && m_Page != null) {
				m_Page.ActiveControlChanged -= m_Page_ActiveControlChanged;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Containers, tree and description share the default draw style. The search box has its
		/// own "SearchTextBox" style, and the grid takes the AutoComplete styles.
		/// </summary>
		protected override void OnSkinChanged() {
			base.OnSkinChanged();
			DrawStyle ds = GetDrawStyle();
			SetControlStyle(this, ds);
			SetControlStyle(splitContainer1, ds); 
			SetControlStyle(splitContainer1.Panel1, ds); 
			SetControlStyle(splitContainer1.Panel2, ds);
			SetControlStyle(m_StudyTreeView, ds);
			SetControlStyle(label1, ds);
			SetControlStyle(m_Description, ds);
			SetControlStyle(panel1, ds);
			SetControlStyle(panel2, ds);
			DrawStyle sbDs = GetDrawStyle("SearchTextBox");
			SetControlStyle(m_SearchBox, sbDs);
			SetSearchResultsColors();
		}

		private void SetControlStyle(Control c, DrawStyle ds) {
			c.BackColor = ds.BackColor;
			c.ForeColor = ds.ForeColor;
			c.Font = ds.Font;
		}

		/// <summary>
		/// The row-template styles apply to rows created afterwards, such as those from the next
		/// search. The selection colours come from the "AutoComplete/Selected" style.
		/// </summary>
		private void SetSearchResultsColors() {
			DrawStyle ds = GetDrawStyle(@"AutoComplete/");
			m_SearchResultsGrid.BackgroundColor = ds.BackColor;
			m_SearchResultsGrid.ForeColor = ds.ForeColor;
			m_SearchResultsGrid.Font = ds.Font;
			m_SearchResultsGrid.RowTemplate.DefaultCellStyle.BackColor = ds.BackColor;
			m_SearchResultsGrid.RowTemplate.DefaultCellStyle.ForeColor = ds.ForeColor;
			m_SearchResultsGrid.RowTemplate.DefaultCellStyle.Font = ds.Font;
			m_SearchResultsGrid.GridColor = ds.ForeColor;

			ds = GetDrawStyle(@"AutoComplete/Selected");

			m_SearchResultsGrid.RowTemplate.DefaultCellStyle.SelectionBackColor = ds.BackColor;
			m_SearchResultsGrid.RowTemplate.DefaultCellStyle.SelectionForeColor = ds.ForeColor;
		}

		/// <summary>
		/// When this tool itself becomes active, the previously remembered chart is kept. Any other
		/// non-Chart control clears ActiveChart.
		/// </summary>
		void m_Page_ActiveControlChanged(object sender, EventArgs e) {
			IMziControl c = GetCurrentMziControl(this);
			if (c == this)
				return;
			ActiveChart = c as Chart;
		}

		/// <summary>
		/// Walks mesh, active panel, article, then view, returning null at the first missing link
		/// or when the panel is Empty or still in InitUrl. If no view is selected, it falls back to
		/// the first view.
		/// </summary>
		public static IMziControl GetCurrentMziControl(Control control) {
			MziMesh mm = MziMesh.GetMesh(control);
			if (mm == null)
				return null;
			MziSplitterPanel mp = mm.ActivePanel;
			if (mp == null)
				return null;
			if (mp.Status == MziSplitterPanel.PanelStatus.Empty)
				return null;
			if (mp.Status == MziSplitterPanel.PanelStatus.InitUrl)
				return null;
			MziArticle ma = mp.Control as MziArticle;
			if (ma == null)            
				return null;
			MziControlView mv = ma.ControlViewCollection.SelectedView;
			if (mv == null)
				mv = ma.ControlViewCollection[0];
			if (mv != null) {
				return mv.MziControl;
			}
			return null;
		}

		/// <summary>
		/// Null when the current control is missing or is not a Chart.
		/// </summary>
		public static Chart GetCurrentChartControl(Control control) {
			return GetCurrentMziControl(control) as Chart;
		}

		private void m_SearchBox_MouseClick(object sender, MouseEventArgs e) {
			m_SearchResultsGrid.Visible = false;
		}

		/// <summary>
		/// Wraps a StudyInfo for grid binding. A null argument leaves a fresh empty StudyInfo in
		/// place, so the property getters never dereference null.
		/// </summary>
		private class StudyInfoGridItem {

			private StudyInfo m_StudyInfo = new StudyInfo();
			public StudyInfoGridItem(StudyInfo si) {
				if (si == null)
					return;
				m_StudyInfo = si;
			}

			public string StudyFullName {
				get { return m_StudyInfo.StudyFullName; }
			}

			public string Description {
				get { return m_StudyInfo.StudyDescription; }
			}

			/// <summary>
			/// Being a method rather than a property, it produces no grid column.
			/// </summary>
			public StudyInfo StudyInfo() {
				return m_StudyInfo;
			}
		}
	}
}

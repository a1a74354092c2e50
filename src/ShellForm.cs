using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Aoc;
using Aoc.Core;
using Infragistics.Win.UltraWinTabControl;

namespace Solvelin.Ace.UI
{
	/// <summary>The shell window: the catalogue of hosted controls by category, and a tab for each open control.</summary>
	public class ShellForm : Form
	{
		private readonly TreeView m_Catalogue = new TreeView();
		private readonly TabControl m_Tabs = new TabControl();
		private readonly List<CatalogueEntry> m_Entries;

		public ShellForm()
		{
			Text = "Ace";
			RightToLeft = RightToLeft.Yes;
			RightToLeftLayout = true;
			Size = new Size(1200, 800);
			m_Entries = ControlCatalogue.Find(typeof(ShellForm).Assembly);
			foreach (var group in m_Entries.GroupBy(e => e.Category))
			{
				TreeNode category = m_Catalogue.Nodes.Add(group.Key.Length == 0 ? "כללי" : group.Key);
				foreach (CatalogueEntry entry in group)
					category.Nodes.Add(new TreeNode(entry.Caption) { Tag = entry, ToolTipText = entry.Attribute.Description });
			}
			m_Catalogue.ExpandAll();
			m_Catalogue.Dock = DockStyle.Fill;
			m_Catalogue.ShowNodeToolTips = true;
			m_Catalogue.NodeMouseDoubleClick += delegate(object s, TreeNodeMouseClickEventArgs e)
			{
				var entry = e.Node.Tag as CatalogueEntry;
				if (entry != null)
					Open(entry, null);
			};
			m_Tabs.Dock = DockStyle.Fill;
			m_Tabs.SelectedIndexChanged += delegate { Activate(m_Tabs.SelectedTab); };
			var menu = new MenuStrip();
			menu.Items.Add("שמירת סביבה", null, delegate { SaveLayout(LayoutFile); });
			menu.Items.Add("טעינת סביבה", null, delegate { LoadLayout(LayoutFile); });
			menu.Items.Add("סגירת חלון", null, delegate { if (m_Tabs.SelectedTab != null) Close(m_Tabs.SelectedTab); });
			// beside the tabs: the catalogue, and under it the core's securities (the item chooser's list, kept open) to drag onto a control
			var side = new Panel { Dock = DockStyle.Right, Width = 260 };
			var securities = new Panel { Dock = DockStyle.Bottom, Height = 300 };
			new ItemChooser().ShowAsList(securities);
			side.Controls.Add(m_Catalogue);
			side.Controls.Add(new Splitter { Dock = DockStyle.Bottom });
			side.Controls.Add(securities);
			Controls.Add(m_Tabs);
			Controls.Add(side);
			Controls.Add(global::MziGui.Application.Instance.AceBar); // made here, on the UI thread, which the controls marshal to through it
			Controls.Add(menu);
			MainMenuStrip = menu;
			AceRTControlBase.OpenChooser = delegate(AceRTControlBase control, string tool, object preset) { RunChooser(control, tool, preset); };
		}

		/// <summary>The user file that the layout is saved to.</summary>
		public const string LayoutFile = "layout.xml";

		public IList<CatalogueEntry> Entries { get { return m_Entries; } }

		/// <summary>Opens the control of the given class name (as --open asks), on the given security when one is given.</summary>
		public Control OpenControl(string className, string item, string account = null)
		{
			CatalogueEntry entry = m_Entries.FirstOrDefault(e => e.Type.Name == className || e.Type.FullName == className);
			if (entry == null)
			{
				MessageBox.Show(this, "לא נמצא רכיב " + className, Text);
				return null;
			}
			return Open(entry, item, account);
		}

		/// <summary>Creates the control, hands it what its [NeededTool]s ask for (the security given, else the
		/// choosers'; a scripted open with a security skips the other choosers), connects and activates it.</summary>
		public Control Open(CatalogueEntry entry, string item, string account = null)
		{
			Control control = Host(entry.Type, entry.Caption, null);
			var rt = control as AceRTControlBase;
			if (rt == null)
				return control;
			string[] tools = entry.NeededTools;
			if (account != null)
				rt.Context = new Context("account:" + account);
			if (item != null)
				rt.SetItem(Aoc.CoreClient.CoreClient.Instance.GetItem(item));
			if (item == null && account == null)
				foreach (string tool in new[] { "Solvelin.Ace.UI.AccountChooser", "Solvelin.Ace.UI.ItemChooser", "Solvelin.Ace.UI.FieldChooser" })
					if (tools.Contains(tool))
						RunChooser(rt, tool, null);
			return control;
		}

		/// <summary>Shows a control in a new tab, restores its saved layout when given, connects it to the core
		/// and activates it.</summary>
		private Control Host(Type type, string caption, XmlElement layout)
		{
			var control = (Control)Activator.CreateInstance(type);
			control.Dock = DockStyle.Fill;
			var page = new TabPage(caption);
			page.Tag = control;
			page.Controls.Add(new MziPage(control) { Dock = DockStyle.Fill }); // with the control's title and tool bars
			m_Tabs.TabPages.Add(page);
			var rt = control as AceRTControlBase;
			if (rt != null)
			{
				rt.CaptionChanged += delegate { if (!string.IsNullOrEmpty(rt.Caption)) page.Text = rt.Title; };
				if (layout != null)
					rt.LoadFromXmlElement(layout);
				else
					AceControlsManager.Instance.ApplyDefault(rt);
				rt.ConnectToCore();
				if (rt.IsMultiTab)
					AddTabStrip(rt);
			}
			m_Tabs.SelectedTab = page;
			Activate(page);
			return control;
		}

		/// <summary>A multi-tab control's tab strip: first of its parent's controls (where the control looks for it), on the
		/// side its Orientation gives, with its tabs' captions; choosing a tab selects the control's.</summary>
		private static void AddTabStrip(AceRTControlBase rt)
		{
			Control view = rt.Parent;
			var strip = new UltraTabSelectionControl { Multiline = true };
			bool syncing = false;
			Action sync = delegate
			{
				syncing = true;
				TabDataCollection tabs = rt.TabsData;
				while (strip.TabCount > tabs.Count)
					strip.TabPages.RemoveAt(strip.TabCount - 1);
				for (int i = 0; i < tabs.Count; i++)
					if (i < strip.TabCount) strip.TabPages[i].Text = tabs[i].Caption;
					else strip.TabPages.Add(tabs[i].Caption);
				if (tabs.SelectedIndex >= 0) strip.SelectedIndex = tabs.SelectedIndex;
				// the control's view keeps a margin on that side, and the strip stands in it
				int size = tabs.Count == 0 ? 0 : strip.ItemSize.Height + 4, w = view.ClientSize.Width, h = view.ClientSize.Height;
				switch (rt.Orientation)
				{
					case MultiTabMziControlOrientation.Bottom:
						Place(view, strip, TabAlignment.Bottom, new Padding(0, 0, 0, size), new Rectangle(0, h - size, w, size), AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right); break;
					case MultiTabMziControlOrientation.Left:
						Place(view, strip, TabAlignment.Left, new Padding(size, 0, 0, 0), new Rectangle(0, 0, size, h), AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Bottom); break;
					case MultiTabMziControlOrientation.Right:
						Place(view, strip, TabAlignment.Right, new Padding(0, 0, size, 0), new Rectangle(w - size, 0, size, h), AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom); break;
					default:
						Place(view, strip, TabAlignment.Top, new Padding(0, size, 0, 0), new Rectangle(0, 0, w, size), AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right); break;
				}
				syncing = false;
			};
			strip.SelectedIndexChanged += delegate { if (!syncing) rt.SelectedIndex = strip.SelectedIndex; };
			rt.TabsData.SelectedIndexChanged += delegate { sync(); };
			rt.TabsChanged += delegate { sync(); };
			rt.PropertyChanged += delegate { sync(); };
			view.Controls.Add(strip);
			view.Controls.SetChildIndex(strip, 0);
			sync();
		}

		static void Place(Control view, TabControl strip, TabAlignment alignment, Padding margin, Rectangle bounds, AnchorStyles anchor)
		{
			strip.Alignment = alignment;
			view.Padding = margin;
			strip.Bounds = bounds;
			strip.Anchor = anchor;
		}

		private void Activate(TabPage selected)
		{
			foreach (TabPage page in m_Tabs.TabPages)
			{
				var rt = page.Tag as AceRTControlBase;
				if (rt != null)
					rt.ActiveStatus = page == selected;
			}
		}

		/// <summary>Closes a tab: the next one (or the one before) is shown first, and the focus and the form's active
		/// control (left inside the page by a message box) leave the closing tab (Mono's TabControl fails when a
		/// focused page is removed, and shows no page after the selected one goes).</summary>
		private void Close(TabPage page)
		{
			int i = m_Tabs.TabPages.IndexOf(page);
			if (page == m_Tabs.SelectedTab && m_Tabs.TabCount > 1)
				m_Tabs.SelectedIndex = i + 1 < m_Tabs.TabCount ? i + 1 : i - 1;
			if (page.ContainsFocus || page.Contains(ActiveControl))
				ActiveControl = m_Catalogue;
			m_Tabs.TabPages.Remove(page);
			page.Dispose();
		}

		/// <summary>Opens the chooser a control asks for and hands it the result.</summary>
		public void RunChooser(AceRTControlBase control, string tool, object preset)
		{
			if (tool == "Solvelin.Ace.UI.AccountChooser")
			{
				Context context = AccountChooser.Choose(this);
				if (context != null)
					control.ChooserResult(null, context);
			}
			else if (tool == "Solvelin.Ace.UI.ItemChooser")
			{
				Item item = ItemChooser.Choose(this, preset as string);
				if ((object)item != null)
					control.ChooserResult(null, item);
			}
			else if (tool == "Solvelin.Ace.UI.FieldChooser")
			{
				var previous = preset is string ? Aoc.CoreClient.CoreClient.Instance.GetField((string)preset) : preset as Field;
				foreach (FieldInfo field in FieldChooser.Choose(this, previous == null ? null : previous.FullSymbol))
				{
					control.ChooserResult(previous, field);
					previous = null;
				}
			}
		}

		/// <summary>Saves the open controls' layout ([Saveable] state, cluster, context) to a user file.</summary>
		public bool SaveLayout(string name)
		{
			var doc = new XmlDocument();
			XmlElement root = doc.CreateElement("Layout");
			doc.AppendChild(root);
			foreach (TabPage page in m_Tabs.TabPages)
			{
				var rt = page.Tag as AceRTControlBase;
				if (rt == null) continue;
				XmlElement el = rt.GetXmlElement(doc);
				el.SetAttribute("Caption", page.Text);
				root.AppendChild(el);
			}
			return AceFile.Instance.TryWriteUserFile(this, name, doc.OuterXml, null);
		}

		/// <summary>Closes the open controls and opens the saved ones with their state.</summary>
		public void LoadLayout(string name)
		{
			var doc = new XmlDocument();
			if (!AceFile.Instance.TryReadUserXmlFile(this, doc, name)) return;
			while (m_Tabs.TabPages.Count > 0)
				Close(m_Tabs.TabPages[0]);
			foreach (XmlElement el in doc.DocumentElement.ChildNodes.OfType<XmlElement>())
			{
				Type type = typeof(ShellForm).Assembly.GetType(el.GetAttribute("Type"));
				if (type != null)
					Host(type, el.GetAttribute("Caption"), el);
			}
		}

		/// <summary>The application's tool bar outlives the shell window (a later shell shows it again).</summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Controls.Remove(global::MziGui.Application.Instance.AceBar);
			base.Dispose(disposing);
		}

		/// <summary>The controls open in the shell, in tab order.</summary>
		public IEnumerable<Control> OpenControls
		{
			get { return m_Tabs.TabPages.Cast<TabPage>().Select(p => (Control)p.Tag); }
		}
	}
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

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
			m_Catalogue.Dock = DockStyle.Right;
			m_Catalogue.Width = 260;
			m_Catalogue.ShowNodeToolTips = true;
			m_Catalogue.NodeMouseDoubleClick += delegate(object s, TreeNodeMouseClickEventArgs e)
			{
				var entry = e.Node.Tag as CatalogueEntry;
				if (entry != null)
					Open(entry, null);
			};
			m_Tabs.Dock = DockStyle.Fill;
			Controls.Add(m_Tabs);
			Controls.Add(m_Catalogue);
		}

		public IList<CatalogueEntry> Entries { get { return m_Entries; } }

		/// <summary>Opens the control of the given class name (as --open asks), on the given security when one is given.</summary>
		public Control OpenControl(string className, string item)
		{
			CatalogueEntry entry = m_Entries.FirstOrDefault(e => e.Type.Name == className || e.Type.FullName == className);
			if (entry == null)
			{
				MessageBox.Show(this, "לא נמצא רכיב " + className, Text);
				return null;
			}
			return Open(entry, item);
		}

		public Control Open(CatalogueEntry entry, string item)
		{
			var control = (Control)Activator.CreateInstance(entry.Type);
			control.Dock = DockStyle.Fill;
			var page = new TabPage(entry.Caption);
			page.Controls.Add(control);
			m_Tabs.TabPages.Add(page);
			m_Tabs.SelectedTab = page;
			return control;
		}
	}
}

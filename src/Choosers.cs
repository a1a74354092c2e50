using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Aoc.Core;

namespace Solvelin.Ace.UI
{
	/// <summary>The shell's choosers, named by a control's [NeededTool]: a list of the core's catalogue with a
	/// filter box; the user picks rows and confirms. ItemChooser gives a security or a list, FieldChooser fields,
	/// AccountChooser an account.</summary>
	public class ChooserForm : Form
	{
		private readonly TextBox m_Filter = new TextBox { Dock = DockStyle.Top };
		private readonly ListView m_List = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false };
		private readonly List<ListViewItem> m_All;
		private bool m_AsList;

		public ChooserForm(string caption, bool multiSelect, string[] columns, IEnumerable<KeyValuePair<object, string[]>> rows)
		{
			Text = caption;
			RightToLeft = RightToLeft.Yes;
			RightToLeftLayout = true;
			Size = new Size(520, 600);
			StartPosition = FormStartPosition.CenterParent;
			m_List.MultiSelect = multiSelect;
			foreach (string c in columns)
				m_List.Columns.Add(c, 160);
			m_All = rows.Select(r => new ListViewItem(r.Value) { Tag = r.Key }).ToList();
			m_List.Items.AddRange(m_All.ToArray());
			// the rows picked stay picked (and listed) whatever the filter; in the shell's list (ShowAsList) a drag
			// carries what is selected now, so the filter drops them
			var picked = new HashSet<ListViewItem>();
			bool filling = false;
			m_List.ItemSelectionChanged += (s, e) => { if (filling) return; if (e.IsSelected) picked.Add(e.Item); else picked.Remove(e.Item); };
			m_Filter.TextChanged += delegate
			{
				filling = true;
				if (m_AsList) { foreach (ListViewItem i in picked) i.Selected = false; picked.Clear(); }
				m_List.BeginUpdate();
				m_List.Items.Clear();
				m_List.Items.AddRange(m_All.Where(i => picked.Contains(i) || i.SubItems.Cast<ListViewItem.ListViewSubItem>()
					.Any(s => s.Text.IndexOf(m_Filter.Text, StringComparison.OrdinalIgnoreCase) >= 0)).ToArray());
				foreach (ListViewItem i in picked) i.Selected = true;
				m_List.EndUpdate();
				filling = false;
			};
			m_List.DoubleClick += delegate { if (Modal) DialogResult = DialogResult.OK; };
			m_List.ItemDrag += delegate
			{
				DataObject data = DragData(Selected);
				if (data != null) m_List.DoDragDrop(data, DragDropEffects.Copy);
			};
			AcceptButton = m_Ok;
			CancelButton = m_Cancel;
			Controls.Add(m_List);
			Controls.Add(m_Filter);
			Controls.Add(m_Ok);
			Controls.Add(m_Cancel);
		}

		private readonly Button m_Ok = new Button { Text = "אישור", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
		private readonly Button m_Cancel = new Button { Text = "ביטול", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };

		/// <summary>What a drag of the chosen rows carries (null: they can't be dragged).</summary>
		protected virtual DataObject DragData(IEnumerable<object> keys) { return null; }

		/// <summary>Shows the list inside parent, kept open (nothing to confirm): its rows are dragged from there.</summary>
		public void ShowAsList(Control parent)
		{
			TopLevel = false;
			FormBorderStyle = FormBorderStyle.None;
			Dock = DockStyle.Fill;
			m_Ok.Visible = m_Cancel.Visible = false;
			m_AsList = true;
			parent.Controls.Add(this);
			Show();
		}

		/// <summary>The chosen rows' keys.</summary>
		public IEnumerable<object> Selected { get { return m_List.SelectedItems.Cast<ListViewItem>().Select(i => i.Tag); } }

		/// <summary>Selects the row whose key is key (a preset).</summary>
		public void Preset(object key)
		{
			foreach (ListViewItem i in m_List.Items)
				if (Equals(i.Tag, key)) { i.Selected = true; i.EnsureVisible(); }
		}

		protected static object[] Show(IWin32Window owner, ChooserForm form, object preset)
		{
			using (form)
			{
				form.Preset(preset);
				return form.ShowDialog(owner) == DialogResult.OK ? form.Selected.ToArray() : new object[0];
			}
		}
	}

	public class ItemChooser : ChooserForm
	{
		public ItemChooser() : base("בחירת נייר", false, new[] { "מספר", "שם", "סוג" },
			Aoc.CoreClient.CoreClient.Instance.CatalogueItems.OrderBy(i => !i.IsChain).ThenBy(i => i.Name)
				.Select(i => new KeyValuePair<object, string[]>(i.Symbol, new[] { i.Symbol, i.Name, i.IsChain ? "רשימה" : i.ItemType.ToString() }))) { }

		/// <summary>The rows' securities, as the controls take a drop (CommonDragArgs).</summary>
		protected override DataObject DragData(IEnumerable<object> keys)
		{
			return CommonDragArgs.MakeData(keys.Cast<string>().Select(s => Aoc.CoreClient.CoreClient.Instance.GetItem(s)));
		}

		/// <summary>A security or list chosen by the user (null: none).</summary>
		public static Item Choose(IWin32Window owner, string preset)
		{
			string symbol = Show(owner, new ItemChooser(), preset).Cast<string>().FirstOrDefault();
			return symbol == null ? null : Aoc.CoreClient.CoreClient.Instance.GetItem(symbol);
		}
	}

	public class FieldChooser : ChooserForm
	{
		public FieldChooser() : base("בחירת שדות", true, new[] { "שדה", "כותרת" },
			Aoc.CoreClient.CoreClient.Instance.CatalogueFields.Where(f => !f.IsInternal).OrderBy(f => f.Header)
				.Select(f => new KeyValuePair<object, string[]>(f.FullSymbol, new[] { f.FullSymbol, f.Header }))) { }

		/// <summary>The fields chosen by the user, in catalogue order.</summary>
		public static FieldInfoList Choose(IWin32Window owner, string preset)
		{
			var list = new FieldInfoList();
			foreach (string symbol in Show(owner, new FieldChooser(), preset))
				list.Add(Aoc.CoreClient.CoreClient.Instance.GetFieldInfo(symbol));
			return list;
		}
	}
}

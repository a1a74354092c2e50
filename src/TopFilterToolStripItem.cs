/*
 * Provides a drop-down button that sets and shows a top-N or bottom-N row limit on a FastGrid's
 * cluster for the selected column. The drop-down lists fixed counts, an all entry and a text box
 * for a custom count. Clicking an item, or pressing Return in the box, passes the text to
 * SetToFilter, which parses it and calls SetClusterTopFilter. That method stores the limit with
 * SetTop, requests a new cluster id and calls SetFromFilter. SetFromFilter reads the limit back
 * with GetTop, checks the matching item and updates the button caption; it also runs on every grid
 * property change.
 */
using System;
using System.Windows.Forms;

using Aoc;
using Aoc.Core;
using Aoc.CoreClient;
using System.Reflection;
using System.Drawing;
using Solvelin.Ace.Util;

namespace Solvelin.Ace.UI
{
	public class TopFilterToolStripItem : ToolStripDropDownButton
	{
		/// <summary>
		/// These are the counts offered as menu items. The value 0 becomes the all entry and must
		/// stay first, because GetMenuItem returns item 0 when there is no limit.
		/// </summary>
		private static int[] m_TopItems = new int[] {0,1,2,3,5,8,10,20};
		private static string m_Other="אחר...";

		FastGrid m_Grid;

		public TopFilterToolStripItem(IMziControl c, PropertyInfo pi)
		{
			m_Grid = c as FastGrid;
			if (m_Grid == null)
			{
				throw new AceException("Control must be of type FastGrid");
			}

			DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
			this.Image = new Bitmap(ImageLoader.Load("Solvelin.Ace.UI.FastGrid.Resources.top.png;AceControls"));
			this.AutoSize = true;
			this.Enabled = false;
			foreach(int i in m_TopItems)
			{
				ToolStripMenuItem menuItem = new ToolStripMenuItem();
				string sText = string.Empty;
				if (i==0) sText = "הכל"; // ALL
				else sText = i.ToString();

				menuItem.Text = sText;
				this.DropDownItems.Add(menuItem);
			}
			m_TextBox.Text = m_Other;

			m_Grid.PropertyChanged += new EventHandler(m_MziControl_PropertyChanged);

			m_Grid.SelectedColumnChanged += new System.EventHandler(HandleGridSelectedColumnChanged);

			this.Enabled = m_Grid.SelectedColumn != null;

			this.DropDownItemClicked += new ToolStripItemClickedEventHandler(TopFilterToolStripItem_DropDownItemClicked);
			this.DropDownOpening += new EventHandler(TopFilterToolStripItem_DropDownOpening);
			m_TextBox.KeyDown += new KeyEventHandler(m_TextBox_KeyDown);
			m_TextBox.MouseDown += new MouseEventHandler(m_TextBox_MouseDown);

			// The text box is added after the menu items so that GetMenuItem's scan, which stops
			// at the first item that is not a menu item, never reaches it.
			this.DropDownItems.Add(m_TextBox);
			SetFromFilter();
		}

		void HandleGridSelectedColumnChanged(object sender, EventArgs e)
		{
			this.Enabled = m_Grid.SelectedColumn != null;
		}

		ToolStripTextBox m_TextBox= new ToolStripTextBox();

		void m_TextBox_MouseDown(object sender, MouseEventArgs e)
		{
			// The placeholder is cleared on click so the user types into an empty box.
			if (m_TextBox.Text == m_Other)
			{
				m_TextBox.Clear();
			}
		}

		void m_TextBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode != Keys.Return) return;
			SetToFilter(m_TextBox.Text);

			// Close drop down...
			this.HideDropDown();
		}

		void TopFilterToolStripItem_DropDownOpening(object sender, EventArgs e)
		{
			m_TextBox.Text = m_Other;
		}

		void TopFilterToolStripItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			SetToFilter(e.ClickedItem.Text);
		}

		private ToolStripMenuItem GetMenuItem(Cluster.TopOperator op, int count, string fieldName)
		{
			// No limit, or a count of zero or less, maps to the first item, the all entry. An
			// empty list gives null.
			if (op == Cluster.TopOperator.No || count <= 0)
			{
				if (DropDownItems.Count == 0) return null;
				ToolStripMenuItem mi = DropDownItems[0] as ToolStripMenuItem;
				if (mi == null) throw new AceException("bad item");
				return mi;
			}
			// Bottom limits have no menu item, so returning null makes SetFromFilter fall back to
			// the text box.
			if (op == Cluster.TopOperator.Botton) return null;
			foreach (ToolStripItem item in DropDownItems)
			{
				ToolStripMenuItem mi = item as ToolStripMenuItem;
				if (mi == null) break;
				System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(mi.Text, @"^(\d+)$");
				if (match.Success)
				{
					int n = Convert.ToInt32(match.Groups[1].Value);
					if (n == count) return mi;
				}
			}
			return null;
			
		}


		private void SetToFilter(string text)
		{
			if (text == "הכל")
			{
				SetClusterTopFilter(Cluster.TopOperator.No, 0, null);
				return;
			}
			
			Cluster.TopOperator op = Cluster.TopOperator.Top;
			// A leading minus sign means a bottom limit, so "-5" gives Botton with count 5. Zero
			// or non-numeric text changes nothing.
			System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(text, @"^(-?\d+)$");
			if (!match.Success) return;

			int count = Convert.ToInt32(match.Groups[1].Value);
			if (count == 0) return;

			if (count < 0)
			{
				op = Cluster.TopOperator.Botton;
				count = -count;
			}

 			// This needs a selected column; HandleGridSelectedColumnChanged keeps the button
 			// disabled when there is none.
 			string fieldName = m_Grid.SelectedColumn.FullSymbol;
			SetClusterTopFilter(op, count, fieldName);
		}

		private void SetClusterTopFilter(Cluster.TopOperator op, int count, string fieldName)
		{
			ClientCluster cluster = m_Grid.Cluster;
	
			cluster.SetTop(op,count, fieldName);
			cluster.GetNewClusterId(true);

			SetFromFilter();
		}

		private void SetFromFilter()
		{
			foreach(ToolStripItem item in DropDownItems)
			{
				ToolStripMenuItem mi = item as ToolStripMenuItem;
				if (mi != null)
				{
					mi.Checked = false;
				}
			}

			Cluster.TopOperator op;
			int count;
			string fieldName;

			m_Grid.Cluster.GetTop(out op, out count, out fieldName);

			ToolStripMenuItem curr = GetMenuItem(op, count, fieldName);
			// When no item matches, as with bottom 5 or a top 7 typed in the box, the caption is
			// taken from the box's text if it is a signed integer such as -5.
			if (curr != null)
			{
				curr.Checked = true;
				Text = curr.Text;
				// Numeric captions such as 5 get the prefix literal in front, while the all entry
				// is shown unchanged.
				if (System.Text.RegularExpressions.Regex.IsMatch(Text, @"^\d+$"))
				{
					Text = "טופ " + Text;
				}
			}
			else if (System.Text.RegularExpressions.Regex.IsMatch(m_TextBox.Text, @"^-?\d+$"))
			{
				Text = m_TextBox.Text;
			}
		}

		private void m_MziControl_PropertyChanged(object sender, EventArgs e)
		{
			SetFromFilter();
		}
		
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			// Handlers are removed only on explicit disposal. Fresh delegates remove the original
			// ones because delegates with the same target and method compare equal.
			if (disposing)
			{
				m_Grid.PropertyChanged -= new EventHandler(m_MziControl_PropertyChanged);
				this.DropDownItemClicked -= new ToolStripItemClickedEventHandler(TopFilterToolStripItem_DropDownItemClicked);
				this.DropDownOpening -= new EventHandler(TopFilterToolStripItem_DropDownOpening);
				m_TextBox.KeyDown -= new KeyEventHandler(m_TextBox_KeyDown);
				m_TextBox.MouseDown -= new MouseEventHandler(m_TextBox_MouseDown);
			}
		}
	
	}
}

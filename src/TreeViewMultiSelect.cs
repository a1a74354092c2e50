/*
 * Keeps its own list of selected nodes and paints them in highlight colours. A select without Ctrl
 * first unpaints and empties the list. With Ctrl, selecting a listed node removes it and selecting
 * an unlisted one adds it.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Solvelin.Ace.UI
{
	/// <summary>A tree view where Ctrl+click adds or removes nodes from the selection (SelectedNodes).</summary>
	public class TreeViewMultiSelect : TreeView
	{
		private readonly List<TreeNode> m_SelectedNodes = new List<TreeNode>();

		public List<TreeNode> SelectedNodes
		{
			get { return m_SelectedNodes; }
		}

		public bool HideSelectionOnLeave
		{
			get { return HideSelection; }
			set { HideSelection = value; }
		}

		protected override void OnAfterSelect(TreeViewEventArgs e)
		{
			if ((ModifierKeys & Keys.Control) == 0)
			{
				foreach (TreeNode n in m_SelectedNodes) Paint(n, false);
				m_SelectedNodes.Clear();
			}
			if (e.Node != null)
			{
				// Count > 1 keeps the last node: Ctrl+clicking the only selected node leaves it
				// selected and painted.
				if (m_SelectedNodes.Contains(e.Node) && m_SelectedNodes.Count > 1)
				{
					m_SelectedNodes.Remove(e.Node);
					Paint(e.Node, false);
				}
				else if (!m_SelectedNodes.Contains(e.Node))
				{
					m_SelectedNodes.Add(e.Node);
					Paint(e.Node, true);
				}
			}
			base.OnAfterSelect(e);
		}

		private void Paint(TreeNode node, bool selected)
		{
			// Deselected nodes take the tree's current colours.
			node.BackColor = selected ? System.Drawing.SystemColors.Highlight : BackColor;
			node.ForeColor = selected ? System.Drawing.SystemColors.HighlightText : ForeColor;
		}
	}
}

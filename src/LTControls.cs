using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Aoc;
using Aoc.Core;
using Aoc.CoreClient;

namespace Solvelin.Ace.UI
{
	/// <summary>A control of the details layouts: it holds LT children and repaints one when told.</summary>
	public interface ILTControl
	{
		LTControlCollection LTControls { get; }
		void OnLTControlUpdate(ILTControl child);
	}

	/// <summary>The LT children of a control: Add puts any control in it (in a table cell when a column
	/// and row are given, see LTPanel); counting and enumerating see the LT controls among them.</summary>
	public class LTControlCollection : IEnumerable<ILTControl>
	{
		private readonly Control m_Owner;

		public LTControlCollection(Control owner) { m_Owner = owner; }

		public void Add(Control control) { m_Owner.Controls.Add(control); }

		public void Add(Control control, int column, int row)
		{
			var panel = m_Owner as LTPanel;
			if (panel != null) panel.SetCell(control, column, row);
			m_Owner.Controls.Add(control);
		}

		public int Count { get { return m_Owner.Controls.OfType<ILTControl>().Count(); } }

		public IEnumerator<ILTControl> GetEnumerator() { return m_Owner.Controls.OfType<ILTControl>().ToList().GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public static class LTControl
	{
		/// <summary>Tells the LT control holding lt that lt changed.</summary>
		public static void UpdateParent(ILTControl lt)
		{
			var c = lt as Control;
			var parent = c == null ? null : c.Parent as ILTControl;
			if (parent != null) parent.OnLTControlUpdate(lt);
		}
	}

	/// <summary>A caption of a details layout.</summary>
	public class LTLabel : Label, ILTControl
	{
		public LTControlCollection LTControls { get { return new LTControlCollection(this); } }
		public void OnLTControlUpdate(ILTControl child) { Invalidate(); }

		protected override void OnPaint(PaintEventArgs e) { if (!Paint(this, e)) base.OnPaint(e); }

		/// <summary>Under Mono a label draws no text taller than its box, and the layouts' boxes are (14 pixels,
		/// with a 3D border for the values): there the box is drawn here and the text centred on it, unclipped.
		/// False elsewhere (the label paints itself).</summary>
		internal static bool Paint(Label l, PaintEventArgs e)
		{
			if (!Aoc.Misc.Misc.IsMono) return false;
			Rectangle r = l.ClientRectangle;
			if (l.BorderStyle == BorderStyle.Fixed3D) ControlPaint.DrawBorder3D(e.Graphics, r, Border3DStyle.SunkenOuter);
			else if (l.BorderStyle == BorderStyle.FixedSingle) ControlPaint.DrawBorder(e.Graphics, r, l.ForeColor, ButtonBorderStyle.Solid);
			int a = (int)l.TextAlign;
			TextFormatFlags f = TextFormatFlags.SingleLine | TextFormatFlags.NoClipping | TextFormatFlags.NoPrefix
				| ((a & 0x111) != 0 ? TextFormatFlags.Left : (a & 0x222) != 0 ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Right)
				| ((a & 0x00F) != 0 ? TextFormatFlags.Top : (a & 0x0F0) != 0 ? TextFormatFlags.VerticalCenter : TextFormatFlags.Bottom);
			if (l.RightToLeft == RightToLeft.Yes) f |= TextFormatFlags.RightToLeft;
			r.Inflate(-1, 0);
			TextRenderer.DrawText(e.Graphics, l.Text, l.Font, r, l.Enabled ? l.ForeColor : SystemColors.GrayText, f);
			return true;
		}
	}

	/// <summary>A panel of a details layout; LTControls are its children. Children added with a column
	/// and row (LTControls.Add(c, col, row)) are laid out as a table of equal cells filling the panel.</summary>
	public class LTPanel : Panel, ILTControl
	{
		private readonly Dictionary<Control, Point> m_Cells = new Dictionary<Control, Point>();

		public LTControlCollection LTControls { get { return new LTControlCollection(this); } }
		public void OnLTControlUpdate(ILTControl child) { var c = child as Control; if (c != null) c.Invalidate(); }

		internal void SetCell(Control control, int column, int row) { m_Cells[control] = new Point(column, row); }

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			m_Cells.Remove(e.Control);
			base.OnControlRemoved(e);
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			if (m_Cells.Count == 0) return;
			int cols = m_Cells.Values.Max(p => p.X) + 1, rows = m_Cells.Values.Max(p => p.Y) + 1;
			Rectangle r = DisplayRectangle;
			foreach (KeyValuePair<Control, Point> kv in m_Cells)
			{
				// right to left: column 0 is the rightmost
				int col = RightToLeft == RightToLeft.Yes ? cols - 1 - kv.Value.X : kv.Value.X;
				kv.Key.Bounds = new Rectangle(r.Left + r.Width * col / cols, r.Top + r.Height * kv.Value.Y / rows, r.Width / cols, r.Height / rows);
			}
		}
	}

	/// <summary>A value of a security: shows the Field of the Item, formatted by the field's Formatter;
	/// its holder (LTRTDetailsBase, or a control with its own cluster) hands it the field's updates
	/// (UpdateAndHighlight). A changed value shows for HighlightTime seconds in the color of its move.</summary>
	public class LTRTLabel : Label, ILTControl
	{
		public LTControlCollection LTControls { get { return new LTControlCollection(this); } }
		static readonly List<LTRTLabel> s_Highlighted = new List<LTRTLabel>();
		static Timer s_Timer;

		private FieldInfo m_Field;
		private ItemInfo m_Item;
		private DateTime m_HighlightUntil;
		private Color m_NormalFore = Color.Empty;

		public void OnLTControlUpdate(ILTControl child) { Invalidate(); }

		/// <summary>The field shown; changing it clears the value until the next update.</summary>
		public FieldInfo Field
		{
			get { return m_Field; }
			set { m_Field = value; if (value == null) Text = ""; }
		}

		/// <summary>The security shown; another one (or none) clears the value until the next update.</summary>
		public ItemInfo Item
		{
			get { return m_Item; }
			set
			{
				if (m_Item != null && value != null && m_Item.FullSymbol == value.FullSymbol) return;
				m_Item = value;
				Text = "";
			}
		}

		protected override void OnPaint(PaintEventArgs e) { if (!LTLabel.Paint(this, e)) base.OnPaint(e); }

		/// <summary>The drawing parameters changed since the last UpdateDrawingParams.</summary>
		public bool NeedRepaint { get; private set; }

		/// <summary>Shows a cluster cell of the label's field (the core formatted it by the field's format, which
		/// the cluster's query gives); a value that moved is highlighted in the owner's style of its stance ("up"/"down").</summary>
		public void UpdateAndHighlight(AceControlBase owner, ClusterCellUpdate cell)
		{
			if (cell == null) return;
			string text = CoreResult.IsCoreError(cell.Value) ? "" : cell.Value ?? "";
			bool moved = cell.PrevValue != null && cell.PrevValue != cell.Value && Text != "" && Text != text;
			Text = text;
			if (!moved || cell.Stance == StanceValue.None || cell.Stance == StanceValue.Last) return;
			if (m_NormalFore.IsEmpty) m_NormalFore = ForeColor;
			ForeColor = owner.GetDrawStyle("", cell.Field, cell.Stance.StyleString()).ForeColor;
			m_HighlightUntil = DateTime.Now.AddSeconds(ApplicationOptions.HighlightTime);
			lock (s_Highlighted) if (!s_Highlighted.Contains(this)) s_Highlighted.Add(this);
			if (s_Timer == null)
			{
				s_Timer = new Timer { Interval = 250 };
				s_Timer.Tick += (s, e) => EndHighlights();
			}
			s_Timer.Start();
		}

		static void EndHighlights()
		{
			LTRTLabel[] done;
			lock (s_Highlighted)
			{
				done = s_Highlighted.Where(l => l.IsDisposed || l.m_HighlightUntil <= DateTime.Now).ToArray();
				foreach (LTRTLabel l in done) s_Highlighted.Remove(l);
				if (s_Highlighted.Count == 0) s_Timer.Stop();
			}
			foreach (LTRTLabel l in done)
				if (!l.IsDisposed) { l.ForeColor = l.m_NormalFore; l.m_NormalFore = Color.Empty; }
		}

		/// <summary>Takes the owner's "Data" style; NeedRepaint tells whether anything changed.</summary>
		public void UpdateDrawingParams(AceControlBase owner)
		{
			DrawStyle ds = owner.GetDrawStyle("Data");
			NeedRepaint = ds.BackColor != BackColor || (m_NormalFore.IsEmpty && ds.ForeColor != ForeColor) || !Equals(ds.Font, Font);
			if (!NeedRepaint) return;
			BackColor = ds.BackColor;
			if (m_NormalFore.IsEmpty) ForeColor = ds.ForeColor; else m_NormalFore = ds.ForeColor;
			Font = ds.Font;
		}
	}

	public enum ViewMode
	{
		Recent = 0, Continuous = Recent, Rate = Recent,
		Percent = 1, Precent = Percent,
		Yield = 2,
		Calculation = 3, Calc = Calculation, Calculated = Calculation,
	}

	/// <summary>
	/// Base of the details layouts of a security (and of the book, deals and trade panels). Its labels
	/// (LTRTLabel, anywhere under LTPanel) get their fields in InitializeRTLables; the layout's cluster
	/// (set by its host, on the host's item) is given those fields as columns, and every update of a
	/// field is shown by the labels of that field.
	/// </summary>
	public class LTRTDetailsBase : AceControlBase, IClusterUser
	{
		private ClientCluster m_Cluster;
		private AceRTControlBase m_Parent;
		private bool m_Active;
		private ViewMode m_ViewMode = ViewMode.Recent;
		private readonly LTPanel m_Panel = new LTPanel { Dock = DockStyle.Fill };

		/// <summary>The security shown (with its catalogue data).</summary>
		protected ItemInfo m_Item;

		public LTRTDetailsBase()
		{
			Controls.Add(m_Panel);
			AllowDrop = true;
			DoubleClick += (s, e) => HandleDoubleClick(s, e);
			AceSkinManager.Instance.CurrentSkinChanged += HandleSkinChanged;
		}

		public CoreClient CoreClient { get { return Aoc.CoreClient.CoreClient.Instance; } }

		/// <summary>The panel the layout's controls are on.</summary>
		public LTPanel LTPanel { get { return m_Panel; } }
		public LTControlCollection LTControls { get { return m_Panel.LTControls; } }

		/// <summary>The control hosting this layout: the layout follows its item (see HandleParentChanged).</summary>
		public AceRTControlBase AceParentControl
		{
			get { return m_Parent; }
			set
			{
				if (m_Parent != null) m_Parent.CaptionChanged -= HandleParentChanged;
				m_Parent = value;
				if (m_Parent != null) m_Parent.CaptionChanged += HandleParentChanged;
			}
		}

		/// <summary>The host's caption changes with its item: when the host's item is not the layout's, the
		/// layout takes the host's query, and its labels the new item's values.</summary>
		void HandleParentChanged(object sender, EventArgs e)
		{
			Item it = m_Parent.GetActiveItem();
			if (IsDisposed || m_Cluster == null || (object)it == null || (m_Item != null && m_Item.FullSymbol == it.FullSymbol)) return;
			Cluster = CoreClient.CreateCluster(m_Parent.Cluster.Query, this);
		}

		public bool IsSingleItem { get; set; }
		public string Id { get; private set; }
		public void SetID(object id) { Id = Convert.ToString(id); }

		protected override string StyleOwner { get { return StyleID ?? base.StyleOwner; } }

		/// <summary>The name the layout's styles are kept under (its class name when null).</summary>
		protected virtual string StyleID { get { return null; } }

		public virtual ViewMode SelectedViewMode
		{
			get { return m_ViewMode; }
			set { m_ViewMode = value; }
		}

		/// <summary>Gives the labels their fields (core fields by name).</summary>
		public virtual void InitializeRTLables() { }

		/// <summary>The layout's live query: registered with the core client, owned by the layout and
		/// enabled while it is active.</summary>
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
				CoreClient.RegisterCluster(m_Cluster, false);
				m_Cluster.Enabled = m_Active;
				OnClusterChanged();
			}
		}

		public bool ActiveStatus
		{
			get { return m_Active; }
			set
			{
				m_Active = value;
				if (m_Cluster != null) m_Cluster.Enabled = value;
			}
		}

		/// <summary>All labels of the layout.</summary>
		public IEnumerable<LTRTLabel> Labels { get { return AllLabels(this); } }

		static IEnumerable<LTRTLabel> AllLabels(Control c)
		{
			foreach (Control child in c.Controls)
			{
				if (child is LTRTLabel) yield return (LTRTLabel)child;
				foreach (LTRTLabel l in AllLabels(child)) yield return l;
			}
		}

		/// <summary>The label at a point of the screen (null if none).</summary>
		public LTRTLabel GetLabel(Point pos)
		{
			Control c = this;
			Point p = PointToClient(pos);
			while (true)
			{
				Control child = c.GetChildAtPoint(p, GetChildAtPointSkip.Invisible);
				if (child == null) return c as LTRTLabel;
				p = child.PointToClient(c.PointToScreen(p));
				c = child;
			}
		}

		/// <summary>The cluster's item changed: the labels get their fields and the item, and the cluster
		/// asks for those fields.</summary>
		protected virtual void OnClusterChanged()
		{
			InitializeRTLables();
			if (m_Cluster == null) return;
			ClusterElement e = m_Cluster.Elements.FirstOrDefault(x => x.Kind == ClusterElementKind.Item);
			m_Item = e == null ? null : CoreClient.GetItemInfo(e.Symbol) ?? new ItemInfo(e.Symbol, e.Symbol);
			var fields = new FieldInfoList();
			foreach (LTRTLabel l in Labels)
			{
				l.Item = m_Item;
				if (l.Field != null && !fields.Any(f => f.FullSymbol == l.Field.FullSymbol)) fields.Add(l.Field);
			}
			m_Cluster.SetColumns(fields);
			m_Cluster.GetNewClusterId(true);
		}

		public virtual void OnClusterUpdate(ClusterUpdates updates)
		{
			if (IsDisposed) return;
			var labels = Labels.Where(l => l.Field != null).ToLookup(l => l.Field.FullSymbol, StringComparer.OrdinalIgnoreCase);
			foreach (ClusterCellUpdate c in updates.Cells)
			{
				// only the layout's item's row: the labels show one security
				if (c.RowIndex < 1 || c.Field == null || c.Item is ItemHeader || c.Item is ItemFooter || (m_Item != null && c.Item != null && c.Item.Symbol != m_Item.Symbol)) continue;
				foreach (LTRTLabel l in labels[c.Field.FullSymbol])
				{
					l.UpdateAndHighlight(this, c);
					LTControl.UpdateParent(l);
				}
			}
		}

		public virtual void OnClusterItemsChanged() { }
		public virtual void OnClusterError(string err) { Logger.WriteWarning("{0} cluster: {1}", GetType().Name, err); }
		public virtual void OnClusterId(string clusterId) { }
		public virtual void OnAccountName(string context) { }
		public virtual void OnHierarchyChanged() { }

		protected virtual void HandleDoubleClick(object sender, EventArgs e) { }

		void HandleSkinChanged(object sender, SkinEventArgs e) { if (!IsDisposed) OnSkinChanged(); }

		/// <summary>Applies the skin's style of the layout.</summary>
		protected virtual void OnSkinChanged()
		{
			DrawStyle ds = GetDrawStyle();
			ForeColor = ds.ForeColor;
			Font = ds.Font;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				AceSkinManager.Instance.CurrentSkinChanged -= HandleSkinChanged;
				AceParentControl = null;
				if (m_Cluster != null) CoreClient.UnRegisterCluster(m_Cluster);
			}
			base.Dispose(disposing);
		}
	}
}

namespace Solvelin.Ace.UI.Panels
{
	/// <summary>The Panels name of the LT panel.</summary>
	public class LTPanel : Solvelin.Ace.UI.LTPanel { }
}

namespace Mzi.UIControls
{
	/// <summary>The Mzi names of the LT controls.</summary>
	public class LTPanel : Solvelin.Ace.UI.LTPanel { }
	public class LTLabel : Solvelin.Ace.UI.LTLabel { }
}

namespace AFCommon
{
	/// <summary>The AFCommon (TASE layout) names of the LT controls.</summary>
	public class LTPanel : Solvelin.Ace.UI.LTPanel { }
	public class LTLabel : Solvelin.Ace.UI.LTLabel { }
	public class LTRTLabel : Solvelin.Ace.UI.LTRTLabel { }
}

// Stand-in for the Easychart .NET charting library (Easychart.Finance.Objects): drawing objects on the main area
// of a chart (line, horizontal line, vertical line), kept at dates and prices, with the tool panel that picks
// the tool and the default pen, a tree listing the objects and a property grid for the selected one.
// Written from the callers in src/.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Easychart.Finance.Win;

namespace Easychart.Finance.Objects
{
	public enum DrawLinePropertyKind { Color, Width, DashStyle }

	public delegate void DrawLinePropertyEventHandler(object sender, DrawLinePropertyKind kind);

	/// <summary>A drawing object: control points (X = OLE date, Y = main-series price) and a pen.</summary>
	public abstract class BaseObject
	{
		public PenMapper LinePen { get; set; } = new PenMapper(Color.Blue);
		public ObjectPoint[] ControlPoints { get; set; } = new ObjectPoint[0];
		internal abstract int PointCount { get; }
		internal abstract void Draw(Graphics g, PointF[] p, Rectangle plot, Pen pen);
		internal abstract double Distance(PointF[] p, PointF at);
		public override string ToString()
		{
			return GetType().Name + " " + string.Join(" - ", ControlPoints.Select(c => DateTime.FromOADate(c.X).ToString("dd/MM/yy HH:mm") + " " + FormulaChart.Fmt(c.Y, null)));
		}
	}

	public class LineObject : BaseObject
	{
		internal override int PointCount { get { return 2; } }
		internal override void Draw(Graphics g, PointF[] p, Rectangle plot, Pen pen) { g.DrawLine(pen, p[0], p[1]); }
		internal override double Distance(PointF[] p, PointF at)
		{
			double dx = p[1].X - p[0].X, dy = p[1].Y - p[0].Y, len = dx * dx + dy * dy;
			double t = len == 0 ? 0 : Math.Max(0, Math.Min(1, ((at.X - p[0].X) * dx + (at.Y - p[0].Y) * dy) / len));
			double x = p[0].X + t * dx - at.X, y = p[0].Y + t * dy - at.Y;
			return Math.Sqrt(x * x + y * y);
		}
	}

	public class HorizontalLineObject : BaseObject
	{
		internal override int PointCount { get { return 1; } }
		internal override void Draw(Graphics g, PointF[] p, Rectangle plot, Pen pen) { g.DrawLine(pen, plot.Left, p[0].Y, plot.Right, p[0].Y); }
		internal override double Distance(PointF[] p, PointF at) { return Math.Abs(at.Y - p[0].Y); }
	}

	public class VerticalLineObject : BaseObject
	{
		internal override int PointCount { get { return 1; } }
		internal override void Draw(Graphics g, PointF[] p, Rectangle plot, Pen pen) { g.DrawLine(pen, p[0].X, plot.Top, p[0].X, plot.Bottom); }
		internal override double Distance(PointF[] p, PointF at) { return Math.Abs(at.X - p[0].X); }
	}

	public class ObjectCollection : CollectionBase
	{
		internal event EventHandler Changed;
		public void Add(BaseObject obj) { List.Add(obj); }
		public void Remove(BaseObject obj) { List.Remove(obj); }
		public BaseObject this[int index] { get { return (BaseObject)List[index]; } }
		protected override void OnInsertComplete(int index, object value) { Changed?.Invoke(this, EventArgs.Empty); }
		protected override void OnRemoveComplete(int index, object value) { Changed?.Invoke(this, EventArgs.Empty); }
		protected override void OnClearComplete() { Changed?.Invoke(this, EventArgs.Empty); }
	}

	/// <summary>Picks the drawing tool and the pen new objects get.</summary>
	public class ObjectToolPanel : Control
	{
		readonly ToolStrip m_Strip = new ToolStrip { Dock = DockStyle.Fill, GripStyle = ToolStripGripStyle.Hidden, LayoutStyle = ToolStripLayoutStyle.Flow };
		readonly ToolStripButton m_Color = new ToolStripButton("Color");
		readonly ToolStripComboBox m_Width = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList, AutoSize = false, Width = 45 };
		readonly ToolStripComboBox m_Dash = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList, AutoSize = false, Width = 80 };
		Color m_LineColor = Color.Blue;
		int m_LineWidth = 1;
		DashStyle m_DashStyle = DashStyle.Solid;
		bool m_Updating;

		public ObjectToolPanel()
		{
			foreach (var t in new[] { new { Text = "Select", Type = (Type)null }, new { Text = "Line", Type = typeof(LineObject) },
				new { Text = "Horizontal", Type = typeof(HorizontalLineObject) }, new { Text = "Vertical", Type = typeof(VerticalLineObject) } })
			{
				var b = new ToolStripButton(t.Text) { Tag = t.Type, CheckOnClick = false, Checked = t.Type == null };
				b.Click += (s, e) => SelectTool((Type)((ToolStripButton)s).Tag);
				m_Strip.Items.Add(b);
			}
			m_Strip.Items.Add(new ToolStripSeparator());
			m_Color.Click += (s, e) =>
			{
				using (var d = new ColorDialog { Color = m_LineColor })
					if (d.ShowDialog(this) == DialogResult.OK) { DefaultLineColor = d.Color; Raise(DrawLinePropertyKind.Color); }
			};
			for (int i = 1; i <= 5; i++) m_Width.Items.Add(i);
			foreach (DashStyle d in new[] { DashStyle.Solid, DashStyle.Dash, DashStyle.Dot, DashStyle.DashDot }) m_Dash.Items.Add(d);
			m_Width.SelectedIndexChanged += (s, e) => { if (!m_Updating) { m_LineWidth = (int)m_Width.SelectedItem; Raise(DrawLinePropertyKind.Width); } };
			m_Dash.SelectedIndexChanged += (s, e) => { if (!m_Updating) { m_DashStyle = (DashStyle)m_Dash.SelectedItem; Raise(DrawLinePropertyKind.DashStyle); } };
			m_Strip.Items.AddRange(new ToolStripItem[] { m_Color, m_Width, m_Dash });
			Controls.Add(m_Strip);
			ShowPen();
		}

		public event DrawLinePropertyEventHandler DefaultDrawLineChanged;
		public Color DefaultLineColor { get { return m_LineColor; } set { m_LineColor = value; ShowPen(); } }
		public int DefaultLineWidth { get { return m_LineWidth; } set { m_LineWidth = Math.Max(1, value); ShowPen(); } }
		public DashStyle DefaultLineDashStyle { get { return m_DashStyle; } set { m_DashStyle = value; ShowPen(); } }
		public PenMapper DefaultPen { get { return new PenMapper(m_LineColor, m_LineWidth) { DashStyle = m_DashStyle }; } }
		/// <summary>Go back to the select tool after each object drawn.</summary>
		public bool ResetAfterEachDraw { get; set; }
		internal Type CurrentTool { get; private set; }

		internal void SelectTool(Type t)
		{
			CurrentTool = t;
			foreach (ToolStripItem i in m_Strip.Items) if (i is ToolStripButton && i != m_Color) ((ToolStripButton)i).Checked = (Type)i.Tag == t;
		}

		void Raise(DrawLinePropertyKind kind) { DefaultDrawLineChanged?.Invoke(this, kind); }

		void ShowPen()
		{
			m_Updating = true;
			m_Color.ForeColor = m_LineColor;
			m_Width.SelectedItem = Math.Min(5, m_LineWidth);
			m_Dash.SelectedItem = m_DashStyle;
			m_Updating = false;
		}
	}

	/// <summary>Lists the drawing objects of a chart; choosing one selects it.</summary>
	public class ObjectTree : Control
	{
		internal readonly TreeView Tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
		public ObjectTree() { Controls.Add(Tree); }
	}

	/// <summary>Keeps a chart's drawing objects, draws them on its main area and lets the user draw, select
	/// (property grid, tree) and delete them.</summary>
	public class ObjectManager
	{
		readonly ChartWinControl m_Chart;
		readonly PropertyGrid m_Grid;
		readonly ObjectToolPanel m_Panel;
		readonly ObjectTree m_Tree;
		BaseObject m_Creating, m_Selected;

		public static ArrayList AllTypes { get; } = new ArrayList { typeof(LineObject), typeof(HorizontalLineObject), typeof(VerticalLineObject) };

		public ObjectManager(ChartWinControl chart, PropertyGrid propertyGrid, ObjectToolPanel toolPanel, ObjectTree objectTree)
		{
			m_Chart = chart; m_Grid = propertyGrid; m_Panel = toolPanel; m_Tree = objectTree;
			if (chart != null) chart.ObjectManager = this;
			Objects.Changed += (s, e) => { if (m_Selected != null && !Objects.Cast<BaseObject>().Contains(m_Selected)) Select(null); FillTree(); m_Chart?.NeedRedraw(); };
			if (m_Grid != null) m_Grid.PropertyValueChanged += (s, e) => { FillTree(); m_Chart?.NeedRedraw(); };
			if (m_Tree != null) m_Tree.Tree.AfterSelect += (s, e) => { if (e.Action != TreeViewAction.Unknown) Select(e.Node?.Tag as BaseObject); };
		}

		public ObjectCollection Objects { get; } = new ObjectCollection();
		public bool AllowUserChanges { get; set; } = true;

		public void SetBaseObjecDraw(object obj, PenMapper pen)
		{
			var b = obj as BaseObject;
			if (b != null && pen != null) b.LinePen = (PenMapper)pen.Clone();
			m_Chart?.NeedRedraw();
		}

		void Select(BaseObject o)
		{
			m_Selected = o;
			if (m_Grid != null) m_Grid.SelectedObject = o;
			if (m_Tree != null) m_Tree.Tree.SelectedNode = m_Tree.Tree.Nodes.Cast<TreeNode>().FirstOrDefault(n => n.Tag == o);
			m_Chart?.NeedRedraw();
		}

		void FillTree()
		{
			if (m_Tree == null) return;
			m_Tree.Tree.BeginUpdate();
			m_Tree.Tree.Nodes.Clear();
			foreach (BaseObject o in Objects) m_Tree.Tree.Nodes.Add(new TreeNode(o.ToString()) { Tag = o });
			m_Tree.Tree.EndUpdate();
		}

		PointF[] Pixels(BaseObject o, FormulaChart c, FormulaArea a)
		{
			return o.ControlPoints.Select(p => new PointF(c.X(c.DateToIndex(p.X)), a.ToY(c.MainTx(p.Y)))).ToArray();
		}

		internal void Draw(Graphics g, FormulaChart c, FormulaArea a)
		{
			foreach (BaseObject o in Objects)
			{
				if (o.ControlPoints == null || o.ControlPoints.Length < o.PointCount) continue;
				var p = Pixels(o, c, a);
				if (p.Any(x => float.IsNaN(x.Y))) continue;
				using (var pen = (o.LinePen ?? new PenMapper(Color.Blue)).GetPen())
				{
					if (o == m_Selected) pen.Width += 2;
					o.Draw(g, p, a.Plot, pen);
				}
			}
		}

		internal bool MouseDown(ChartWinControl chart, MouseEventArgs e)
		{
			var c = chart.Chart;
			var a = c.MainArea;
			if (a == null || e.Button != MouseButtons.Left) return false;
			c.EnsureLayout();
			if (!a.Plot.Contains(e.Location)) return false;
			Type tool = m_Panel?.CurrentTool;
			if (tool != null && AllowUserChanges)
			{
				var o = (BaseObject)Activator.CreateInstance(tool);
				var pt = c.GetValueFromPos(e.X, e.Y);
				o.ControlPoints = Enumerable.Range(0, o.PointCount).Select(i => new ObjectPoint(pt.X, pt.Y)).ToArray();
				o.LinePen = m_Panel.DefaultPen;
				m_Creating = o;
				Objects.Add(o);
				return true;
			}
			var hit = Objects.Cast<BaseObject>().Where(o => o.ControlPoints != null && o.ControlPoints.Length >= o.PointCount)
				.Select(o => new { o, d = o.Distance(Pixels(o, c, a), e.Location) }).Where(x => x.d <= 5).OrderBy(x => x.d).FirstOrDefault();
			Select(hit?.o);
			return hit != null;
		}

		internal bool MouseMove(ChartWinControl chart, MouseEventArgs e)
		{
			if (m_Creating == null) return false;
			var pt = chart.Chart.GetValueFromPos(e.X, e.Y);
			m_Creating.ControlPoints[m_Creating.PointCount - 1] = new ObjectPoint(pt.X, pt.Y);
			chart.NeedRedraw();
			return true;
		}

		internal void MouseUp(ChartWinControl chart, MouseEventArgs e)
		{
			if (m_Creating == null) return;
			var o = m_Creating;
			m_Creating = null;
			FillTree();
			Select(o);
			if (m_Panel != null && m_Panel.ResetAfterEachDraw) m_Panel.SelectTool(null);
		}

		internal bool DeleteSelected()
		{
			if (m_Selected == null || !AllowUserChanges) return false;
			Objects.Remove(m_Selected);
			return true;
		}
	}
}

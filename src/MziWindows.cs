using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Aoc;
using Aoc.Core;
using Solvelin.Ace;
using ICommand = Solvelin.Ace.ICommand;

namespace Solvelin.Ace.UI
{
	/// <summary>
	/// The places a control lives in. A page (MziPage: a work area, e.g. a shell tab) holds a mesh
	/// (MziMesh) of panels (MziSplitterPanel), each showing an article (MziArticle: a title, a busy
	/// indicator and the control's view); a view (MziControlView) is the hosted control with its tool
	/// bars. Floating windows (MziFrameWin) hold a panel too and belong to the mesh they were opened
	/// from. The Get* lookups find the one a control sits in (null outside one).
	/// </summary>
	public class MziPage : Panel
	{
		public MziPage()
		{
			MziMesh = new MziMesh { Dock = DockStyle.Fill };
			MziMesh.ActivePanelChanged += (s, e) => { if (ActiveControlChanged != null) ActiveControlChanged(this, EventArgs.Empty); };
			Controls.Add(MziMesh);
		}

		/// <summary>A page showing one control (in a panel of its mesh).</summary>
		public MziPage(Control control) : this() { MziMesh.AddControl(control); }

		public MziMesh MziMesh { get; private set; }

		/// <summary>The active panel of the page changed.</summary>
		public event EventHandler ActiveControlChanged;

		public static MziPage GetPage(object control) { return Find<MziPage>(control); }

		internal static T Find<T>(object control) where T : Control
		{
			for (var c = control as Control; c != null; c = c.Parent)
			{
				if (c is T) return (T)c;
				var f = c as MziFrameWin;
				if (f != null && f.OwnerMesh != null && typeof(T) != typeof(MziFrameWin)) return Find<T>(f.OwnerMesh);
			}
			return null;
		}
	}

	/// <summary>The panels of a page, the active one, and the floating windows opened from it.</summary>
	public class MziMesh : Panel
	{
		private MziSplitterPanel m_Active;

		public MziMesh() { AceFrameWinCollection = new List<MziFrameWin>(); }

		public List<MziFrameWin> AceFrameWinCollection { get; private set; }

		public event EventHandler ActivePanelChanged;

		public MziSplitterPanel ActivePanel
		{
			get { return m_Active; }
			set
			{
				if (m_Active == value) return;
				m_Active = value;
				if (ActivePanelChanged != null) ActivePanelChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>Puts a control (in an article) in a new panel of the mesh.</summary>
		public MziSplitterPanel AddControl(Control control)
		{
			var p = new MziSplitterPanel(this) { Dock = DockStyle.Fill };
			p.SetControl(control);
			Controls.Add(p);
			p.BringToFront();
			ActivePanel = p;
			return p;
		}

		public static MziMesh GetMesh(object control) { return MziPage.Find<MziMesh>(control); }
	}

	/// <summary>The Ixnelix name of MziMesh.</summary>
	public class IxnelixMesh : MziMesh { }

	/// <summary>A panel showing one article; activating anything in it makes it the mesh's active panel.</summary>
	public class MziSplitterPanel : Panel
	{
		public enum PanelStatus { Empty, InitUrl, Ready }

		private readonly MziMesh m_Mesh;

		public MziSplitterPanel() { }
		public MziSplitterPanel(MziMesh mesh) { m_Mesh = mesh; }

		public PanelStatus Status { get; private set; }

		/// <summary>The panel's content: the article.</summary>
		public Control Control { get; private set; }

		public void SetControl(Control control)
		{
			Controls.Clear();
			Control = control == null ? null : control as MziArticle ?? new MziArticle(control);
			Status = Control == null ? PanelStatus.Empty : PanelStatus.Ready;
			if (Control == null) return;
			Control.Dock = DockStyle.Fill;
			Controls.Add(Control);
		}

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			MziMesh mesh = m_Mesh ?? MziMesh.GetMesh(this);
			if (mesh != null) mesh.ActivePanel = this;
		}

		public static MziSplitterPanel GetPanel(object control) { return MziPage.Find<MziSplitterPanel>(control); }
	}

	/// <summary>The Ixnelix name of MziSplitterPanel.</summary>
	public class IxnelixSplitterPanel : MziSplitterPanel
	{
		public static MziSplitterPanel GetIxnelixSplitterPanel(object control) { return GetPanel(control); }
	}

	/// <summary>A link to something to show in a view: a web address or a file.</summary>
	public class MziLink
	{
		public MziLink(string url) { Url = url; }
		public string Url { get; private set; }
	}

	/// <summary>A hosted control with its tool bars (the AceToolBars it holds, and a bar of its
	/// [MziProperty] properties).</summary>
	public class MziControlView : Panel
	{
		private readonly AceToolBar m_PropertyBar;

		public MziControlView(Control control)
		{
			Control c = control;
			MziControl = control as IMziControl;
			ToolBarCollection = new List<AceToolBar>();
			var rt = control as AceRTControlBase;
			if (rt != null)
			{
				List<ToolStripItem> items = rt.CreatePropertyToolItems();
				if (items.Count > 0)
				{
					m_PropertyBar = new AceToolBar { Caption = "מאפיינים", GripStyle = ToolStripGripStyle.Hidden };
					m_PropertyBar.Items.AddRange(items.ToArray());
					ToolBarCollection.Add(m_PropertyBar);
				}
			}
			ToolBarCollection.AddRange(FindBars(control).ToList());
			c.Dock = DockStyle.Fill;
			Controls.Add(c);
			// each tool bar stands at its edge of the view (above the control unless it says otherwise), the first
			// outermost, shown as its ToolBarVisible says
			foreach (AceToolBar b in Enumerable.Reverse(ToolBarCollection))
			{
				b.Dock = b.Edge == Edge.Left ? DockStyle.Left : b.Edge == Edge.Right ? DockStyle.Right : b.Edge == Edge.Bottom ? DockStyle.Bottom : DockStyle.Top;
				Controls.Add(b);
			}
			Text = control.Text;
		}

		/// <summary>The tool bars of a control (not those of the hosted controls inside it).</summary>
		static IEnumerable<AceToolBar> FindBars(Control c)
		{
			foreach (Control child in c.Controls)
			{
				if (child is AceToolBar) yield return (AceToolBar)child;
				else if (!(child is AceRTControlBase))
					foreach (AceToolBar b in FindBars(child)) yield return b;
			}
		}

		public IMziControl MziControl { get; private set; }
		public List<AceToolBar> ToolBarCollection { get; private set; }

		/// <summary>Whether the view's tool bars show.</summary>
		public bool ToolsVisible
		{
			get { return ToolBarCollection.Any(b => b.ToolBarVisible); }
			set { foreach (AceToolBar b in ToolBarCollection) b.ToolBarVisible = value; }
		}

		/// <summary>Opens the link with the program the system has for it.</summary>
		public void NavigateTo(MziLink link)
		{
			if (link == null || string.IsNullOrEmpty(link.Url)) return;
			try { System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(link.Url) { UseShellExecute = true }); }
			catch (Exception ex) { Logger.WriteException(ex, "open " + link.Url); }
		}

		public static MziControlView GetMziControlView(object control) { return MziPage.Find<MziControlView>(control); }
	}

	/// <summary>The views of an article and the selected one.</summary>
	public class MziControlViewCollection : List<MziControlView>
	{
		public MziControlView SelectedView { get; set; }
	}

	/// <summary>The frame of a hosted control: its title (the control's Caption), a busy indicator, and
	/// its view.</summary>
	public class MziArticle : UserControl
	{
		private readonly Label m_Title = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleRight, AutoEllipsis = true };
		private readonly Panel m_Header = new Panel { Dock = DockStyle.Top, Height = 26 };
		private readonly ToolStripDropDownButton m_Bars = new ToolStripDropDownButton("סרגלי כלים");
		private readonly Label m_BusyLabel = new Label { Text = "טוען...", AutoSize = true, Visible = false, BackColor = Color.LightYellow };
		private bool m_IsBusy;

		public MziArticle(Control control)
		{
			RightToLeft = RightToLeft.Yes;
			ControlViewCollection = new MziControlViewCollection();
			var view = new MziControlView(control) { Dock = DockStyle.Fill };
			ControlViewCollection.Add(view);
			ControlViewCollection.SelectedView = view;
			Controls.Add(view);
			// the title, and a list of the view's tool bars that shows or hides each
			m_Header.Controls.Add(m_Title);
			var bars = new ToolStrip { Dock = DockStyle.Left, GripStyle = ToolStripGripStyle.Hidden, AutoSize = false, Width = 100, CanOverflow = false };
			bars.Items.Add(m_Bars);
			m_Header.Controls.Add(bars);
			m_Bars.DropDownOpening += (s, e) =>
			{
				m_Bars.DropDownItems.Clear();
				foreach (AceToolBar b in CurrentControlView.ToolBarCollection)
				{
					AceToolBar bar = b;
					var mi = new ToolStripMenuItem(string.IsNullOrEmpty(b.Text) ? b.Caption : b.Text) { Checked = b.ToolBarVisible };
					mi.Click += delegate { bar.ToolBarVisible = !bar.ToolBarVisible; };
					m_Bars.DropDownItems.Add(mi);
				}
			};
			m_Bars.Visible = view.ToolBarCollection.Count > 0;
			Controls.Add(m_Header);
			Controls.Add(m_BusyLabel);
			m_BusyLabel.BringToFront();
			var rt = control as AceRTControlBase;
			if (rt != null)
			{
				rt.CaptionChanged += (s, e) => UpdateTitle();
				UpdateTitle();
			}
			else
				m_Title.Text = control.Text;
		}

		void UpdateTitle()
		{
			var rt = CurrentControlView.MziControl as AceRTControlBase;
			if (rt == null || rt.IsDisposed) return;
			m_Title.Text = rt.Title;
		}

		public MziControlViewCollection ControlViewCollection { get; private set; }
		public MziControlView CurrentControlView { get { return ControlViewCollection.SelectedView ?? ControlViewCollection.FirstOrDefault(); } }

		public object GetSelectedControl() { return CurrentControlView == null ? null : CurrentControlView.MziControl; }

		public bool ShowTitle
		{
			get { return m_Header.Visible; }
			set { m_Header.Visible = value; }
		}

		/// <summary>Shows "loading" over the article.</summary>
		public bool BusyIndicator
		{
			get { return m_IsBusy; }
			set
			{
				m_IsBusy = value;
				m_BusyLabel.Visible = value;
				m_BusyLabel.Location = new Point((Width - m_BusyLabel.Width) / 2, (Height - m_BusyLabel.Height) / 2);
				if (value) m_BusyLabel.BringToFront();
			}
		}

		/// <summary>The busy indicator waits for an acknowledgement rather than a timeout.</summary>
		public bool UseOkBusyIndicator { get; set; }

		public static MziArticle GetArticle(object control) { return MziPage.Find<MziArticle>(control); }
	}

	/// <summary>A floating window showing one control (in a panel and article), owned by the mesh it was opened from.</summary>
	public class MziFrameWin : Form
	{
		public MziFrameWin(Control control, MziMesh owner)
		{
			RightToLeft = RightToLeft.Yes;
			RightToLeftLayout = true;
			OwnerMesh = owner;
			MziSplitterPanel = new MziSplitterPanel { Dock = DockStyle.Fill };
			MziSplitterPanel.SetControl(control);
			Controls.Add(MziSplitterPanel);
			var rt = control as AceRTControlBase;
			Text = rt != null ? rt.Title : control.Text;
			if (rt != null) rt.CaptionChanged += (s, e) => { if (!IsDisposed) Text = rt.Title; };
			if (owner != null)
			{
				owner.AceFrameWinCollection.Add(this);
				FormClosed += (s, e) => owner.AceFrameWinCollection.Remove(this);
			}
		}

		public MziMesh OwnerMesh { get; private set; }
		public MziSplitterPanel MziSplitterPanel { get; private set; }

		/// <summary>Raises the window without taking the focus from the window in use.</summary>
		public void BringToFrontGently()
		{
			if (WindowState == FormWindowState.Minimized) WindowState = FormWindowState.Normal;
			BringToFront();
		}

		public static MziFrameWin GetAceFrameWin(object control) { return MziPage.Find<MziFrameWin>(control); }
	}

	/// <summary>The window a mesh is shown in.</summary>
	public static class MziNotebook
	{
		public static Control GetWindow(MziMesh mesh) { return mesh == null ? null : (Control)mesh.FindForm() ?? mesh; }
	}

	/// <summary>A hosted control type: its catalogue attribute, and making one.</summary>
	public class MziControlDescription
	{
		public MziControlDescription(Type type)
		{
			Type = type;
			Attribute = MziControlAttribute.GetMziControlAttribute(type);
		}

		public Type Type { get; private set; }
		public MziControlAttribute Attribute { get; private set; }
		public string Caption { get { return Attribute != null && Attribute.Caption != null ? Attribute.Caption : Type.Name; } }

		/// <summary>Whether the control's tool bar shows ([ToolBarLayout] visible; shown when unset).</summary>
		public bool ToolStripVisible
		{
			get
			{
				var a = (ToolBarLayoutAttribute)System.Attribute.GetCustomAttribute(Type, typeof(ToolBarLayoutAttribute));
				return a == null || a.Visible;
			}
		}

		/// <summary>A new control (the arguments go to its constructor).</summary>
		public IMziControl CreateControl(object[] args)
		{
			return (IMziControl)Activator.CreateInstance(Type, args ?? new object[0]);
		}
	}

	/// <summary>A saved control layout used as a template (a file under Templates\).</summary>
	public class MziObjectTemplate
	{
		MziObjectTemplate(XmlElement element) { Element = element; }
		public XmlElement Element { get; private set; }

		public static MziObjectTemplate Load(string path)
		{
			var doc = new XmlDocument { XmlResolver = null };
			doc.Load(path);
			return new MziObjectTemplate(doc.DocumentElement);
		}
	}

	/// <summary>The hosted control types, and templates of their layouts.</summary>
	public class AceControlsManager
	{
		static AceControlsManager s_Instance;
		public static AceControlsManager Instance { get { return s_Instance ?? (s_Instance = new AceControlsManager()); } }

		public MziControlDescription GetMziControlDescription(Type type) { return new MziControlDescription(type); }

		/// <summary>Saves the control's layout as a template (name relative to Templates\).</summary>
		public void SaveAsTemplate(AceRTControlBase control, string name, bool overwrite)
		{
			string path = AceFile.Instance.GetFilePathForWrite(null, Path.Combine("Templates", name));
			if (!overwrite && File.Exists(path)) return;
			var doc = new XmlDocument();
			doc.AppendChild(control.GetXmlElement(doc, SaveableOption.Template));
			if (!AceFile.Instance.TryWriteUserFile(null, path, doc.OuterXml, System.Text.Encoding.UTF8))
				AceMessageBox.Show(MziGui.Application.Caption, "לא ניתן לכתוב לקובץ " + path);
		}

		public void ApplyTemplate(MziObjectTemplate template, AceRTControlBase control)
		{
			if (template != null && control != null) control.LoadFromXmlElement(template.Element);
		}

		/// <summary>Gives a control the default template of its type (Templates\&lt;Type&gt;.default), if there is one.</summary>
		public void ApplyDefault(AceRTControlBase control)
		{
			string path = AceFile.Instance.GetFile(null, "Templates", control.GetType().Name + ".default");
			if (path != null && File.Exists(path)) ApplyTemplate(MziObjectTemplate.Load(path), control);
		}
	}

	/// <summary>Opening controls outside the shell's pages, and finding things of a control.</summary>
	public static class MziControlHelper
	{
		/// <summary>Starts a hosted control: connects it, gives it its context and item, and activates it.</summary>
		public static void Start(Control control, Item item, Context context)
		{
			var rt = control as AceRTControlBase;
			if (rt == null) return;
			if (context != null) rt.Context = context;
			rt.ConnectToCore();
			if ((object)item != null) rt.SetItem(item);
			rt.ActiveStatus = true;
		}

		/// <summary>Opens a control of that type in a floating window (modal: kept above the window it was opened from);
		/// the window is shown at once and the control returned, for the caller to fill.</summary>
		public static IMziControl OpenFloating(Type type, Size size, bool modal)
		{
			IMziControl c;
			try { c = (IMziControl)Activator.CreateInstance(type); }
			catch (Exception ex) { Logger.WriteException(ex, "OpenFloating " + type); return null; }
			return OpenFloatingControl(c, size, modal);
		}

		public static IMziControl OpenFloatingControl(IMziControl control, Size size, bool modal)
		{
			var c = control as Control;
			if (c == null) return control;
			MziMesh mesh = GetMeshAtPoint(Cursor.Position);
			if (size.IsEmpty) size = c.Size;
			var w = new MziFrameWin(c, mesh) { ClientSize = size };
			Start(c, null, null);
			if (modal) w.Owner = MziNotebook.GetWindow(mesh) as Form;
			w.Show();
			return control;
		}

		/// <summary>Opens a tool of a control (e.g. the studies tree of a chart) beside it.</summary>
		public static IMziControl OpenTool(AceRTControlBase owner, MziControlDescription tool)
		{
			IMziControl c = tool.CreateControl(null);
			var ctl = (Control)c;
			var w = new MziFrameWin(ctl, MziMesh.GetMesh(owner)) { ClientSize = new Size(260, 420), StartPosition = FormStartPosition.Manual };
			if (owner != null && owner.IsHandleCreated) w.Location = owner.PointToScreen(Point.Empty);
			Start(ctl, null, null);
			w.Show(owner == null ? null : owner.FindForm());
			return c;
		}

		/// <summary>The tool bar item of that name (or that is that object) in the control's tool bars.</summary>
		public static ToolStripItem GetToolStripItem(object control, object item)
		{
			var c = control as Control;
			if (c == null) return null;
			MziControlView view = MziControlView.GetMziControlView(c);
			IEnumerable<ToolStrip> bars = view != null ? view.ToolBarCollection.Cast<ToolStrip>() : Enumerable.Empty<ToolStrip>();
			bars = bars.Concat(All(c).OfType<ToolStrip>());
			foreach (ToolStrip b in bars)
				foreach (ToolStripItem i in b.Items)
					if (i == item || i.Name == item as string || (item is Type && ((Type)item).IsInstanceOfType(i))) return i;
			return null;
		}

		static IEnumerable<Control> All(Control c)
		{
			foreach (Control child in c.Controls)
			{
				yield return child;
				foreach (Control d in All(child)) yield return d;
			}
		}

		/// <summary>The control's command (or sub command) of that caption.</summary>
		public static ICommand GetCommandByCaption(AceRTControlBase control, string caption)
		{
			return Find(control.GetCurrentCommands(null), caption);
		}

		static ICommand Find(IEnumerable<ICommand> commands, string caption)
		{
			foreach (ICommand c in commands)
			{
				if (c.Caption == caption) return c;
				ICommand s = Find(c.SubCommands, caption);
				if (s != null) return s;
			}
			return null;
		}

		/// <summary>A color as a caption link writes it (#rrggbb).</summary>
		public static string Color2LinkString(Color c) { return ColorTranslator.ToHtml(Color.FromArgb(c.R, c.G, c.B)); }

		/// <summary>The mesh under a screen point.</summary>
		public static MziMesh GetMeshAtPoint(Point screen)
		{
			foreach (Form f in Application.OpenForms)
			{
				if (!f.Visible || !f.Bounds.Contains(screen)) continue;
				Control c = f.GetChildAtPoint(f.PointToClient(screen));
				while (c != null)
				{
					MziMesh m = MziMesh.GetMesh(c);
					if (m != null) return m;
					Control next = c.GetChildAtPoint(c.PointToClient(screen));
					if (next == null) break;
					c = next;
				}
				if (f is MziFrameWin) return ((MziFrameWin)f).OwnerMesh;
			}
			return null;
		}

		/// <summary>Shows or hides the control's tool bars as its [ToolBarLayout] says.</summary>
		public static void SetToolStripVisible(IMziControl control)
		{
			MziControlView view = MziControlView.GetMziControlView(control);
			if (view != null) view.ToolsVisible = new MziControlDescription(control.GetType()).ToolStripVisible;
		}
	}

	/// <summary>The details window of a security: a floating window with the details control
	/// (LTRTDetails) on the item; alt opens another window rather than reusing the open one.</summary>
	public class DetailsWindow
	{
		static DetailsWindow s_Instance;
		MziFrameWin m_Window;

		public static DetailsWindow Instance { get { return s_Instance ?? (s_Instance = new DetailsWindow()); } }

		public void Show(Control parent, Item item, bool alt)
		{
			if ((object)item == null) return;
			if (!alt && m_Window != null && !m_Window.IsDisposed)
			{
				var a = m_Window.MziSplitterPanel.Control as MziArticle;
				var cur = a == null ? null : a.GetSelectedControl() as AceRTControlBase;
				if (cur != null)
				{
					cur.SetItem(item);
					m_Window.BringToFrontGently();
					return;
				}
			}
			var c = new LTRTDetails();
			var w = new MziFrameWin(c, MziMesh.GetMesh(parent)) { ClientSize = new Size(540, 420) };
			MziControlHelper.Start(c, item, null);
			w.Show(parent == null ? null : parent.FindForm());
			if (!alt) m_Window = w;
		}
	}
}

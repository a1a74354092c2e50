using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Solvelin.Ace.Util;

namespace Solvelin.Ace.UI
{
	/// <summary>A tool bar of a control: its caption, the edge it docks to, where it sits, and whether it shows.</summary>
	public class AceToolBar : ToolStrip
	{
		private bool m_ToolBarVisible = true;
		private Edge m_Edge = Edge.Top;

		public AceToolBar() { RightToLeft = RightToLeft.Yes; }

		public string Caption { get; set; }
		public Point LayoutLocation { get; set; }
		public Point ToolBarLocation { get; set; }
		public event EventHandler PropertyChanged;

		public Edge Edge
		{
			get { return m_Edge; }
			set
			{
				m_Edge = value;
				Dock = value == Edge.Left ? DockStyle.Left : value == Edge.Right ? DockStyle.Right : value == Edge.Bottom ? DockStyle.Bottom : DockStyle.Top;
				OnChanged();
			}
		}

		public bool ToolBarVisible
		{
			get { return m_ToolBarVisible; }
			set { m_ToolBarVisible = value; Visible = value; OnChanged(); }
		}

		void OnChanged() { if (PropertyChanged != null) PropertyChanged(this, EventArgs.Empty); }
	}

	/// <summary>Base of the tool bar items bound to a property of a control: reads it, writes it, and
	/// follows the control's PropertyChanged.</summary>
	static class PropertyBinding
	{
		public static object Get(IMziControl c, PropertyInfo pi) { return pi.GetValue(c, null); }
		public static void Set(IMziControl c, PropertyInfo pi, object v)
		{
			if (!Equals(pi.GetValue(c, null), v)) pi.SetValue(c, v, null);
		}
	}

	/// <summary>A drop-down of the values of an enum property (captions from EnumDisplayName/Description);
	/// the current value is checked, a click sets it. Items are named after the values.</summary>
	public class AceToolStripEnumDropDownButton : ToolStripDropDownButton
	{
		private readonly IMziControl m_Control;
		private readonly PropertyInfo m_Property;

		public AceToolStripEnumDropDownButton(IMziControl c, PropertyInfo pi)
		{
			m_Control = c;
			m_Property = pi;
			var a = (MziPropertyAttribute)Attribute.GetCustomAttribute(pi, typeof(MziPropertyAttribute));
			if (a != null && a.Image != null) Image = ImageLoader.Load(a.Image);
			ToolTipText = PropertyCaption(pi);
			foreach (object v in Enum.GetValues(pi.PropertyType))
			{
				var item = new ToolStripMenuItem(Reflection.GetEnumValueDescription(v)) { Name = v.ToString(), Tag = v };
				item.Click += (s, e) => { PropertyBinding.Set(m_Control, m_Property, ((ToolStripItem)s).Tag); ControlChanged(null, EventArgs.Empty); };
				DropDownItems.Add(item);
			}
			c.PropertyChanged += ControlChanged;
			ControlChanged(null, EventArgs.Empty);
		}

		internal static string PropertyCaption(PropertyInfo pi)
		{
			var dn = (System.ComponentModel.DisplayNameAttribute)Attribute.GetCustomAttribute(pi, typeof(System.ComponentModel.DisplayNameAttribute));
			return dn != null ? dn.DisplayName : pi.Name;
		}

		void ControlChanged(object sender, EventArgs e)
		{
			object cur = PropertyBinding.Get(m_Control, m_Property);
			foreach (ToolStripItem i in DropDownItems)
			{
				var mi = i as ToolStripMenuItem;
				if (mi == null) continue;
				mi.Checked = Equals(mi.Tag, cur);
				if (mi.Checked && Image == null) Text = mi.Text;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) m_Control.PropertyChanged -= ControlChanged;
			base.Dispose(disposing);
		}
	}

	/// <summary>The report section chooser: the values of the section property.</summary>
	public class AceToolStripReportSectionSelector : AceToolStripEnumDropDownButton
	{
		public AceToolStripReportSectionSelector(IMziControl c, PropertyInfo pi) : base(c, pi) { }
	}

	/// <summary>A combo box of the values of an enum property.</summary>
	public class AceToolStripEnumComboBox : ToolStripComboBox
	{
		private readonly IMziControl m_Control;
		private readonly PropertyInfo m_Property;
		private readonly Array m_Values;

		public AceToolStripEnumComboBox(IMziControl c, PropertyInfo pi)
		{
			m_Control = c;
			m_Property = pi;
			DropDownStyle = ComboBoxStyle.DropDownList;
			ToolTipText = AceToolStripEnumDropDownButton.PropertyCaption(pi);
			m_Values = Enum.GetValues(pi.PropertyType);
			foreach (object v in m_Values) Items.Add(Reflection.GetEnumValueDescription(v));
			SelectedIndexChanged += (s, e) => { if (SelectedIndex >= 0) PropertyBinding.Set(m_Control, m_Property, m_Values.GetValue(SelectedIndex)); };
			c.PropertyChanged += ControlChanged;
			ControlChanged(null, EventArgs.Empty);
		}

		void ControlChanged(object sender, EventArgs e)
		{
			int i = Array.IndexOf(m_Values, PropertyBinding.Get(m_Control, m_Property));
			if (i != SelectedIndex) SelectedIndex = i;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) m_Control.PropertyChanged -= ControlChanged;
			base.Dispose(disposing);
		}
	}

	/// <summary>A toggle button of a bool property: Image when on, FalseImage when off.</summary>
	public class AceToolStripBoolButton : ToolStripButton
	{
		private readonly IMziControl m_Control;
		private readonly PropertyInfo m_Property;
		private readonly MziPropertyAttribute m_Attribute;

		public AceToolStripBoolButton(IMziControl c, PropertyInfo pi, MziPropertyAttribute a)
		{
			m_Control = c;
			m_Property = pi;
			m_Attribute = a;
			CheckOnClick = true;
			ToolTipText = AceToolStripEnumDropDownButton.PropertyCaption(pi);
			if (a.Image == null) Text = ToolTipText;
			CheckedChanged += (s, e) => PropertyBinding.Set(m_Control, m_Property, Checked);
			c.PropertyChanged += ControlChanged;
			ControlChanged(null, EventArgs.Empty);
		}

		void ControlChanged(object sender, EventArgs e)
		{
			Checked = (bool)PropertyBinding.Get(m_Control, m_Property);
			if (m_Attribute.Image != null) Image = ImageLoader.Load(Checked ? m_Attribute.Image : m_Attribute.FalseImage);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) m_Control.PropertyChanged -= ControlChanged;
			base.Dispose(disposing);
		}
	}

	/// <summary>A text box of a property: the text is written to it on Enter or on leaving the box (a
	/// value the property's type can't take is put back).</summary>
	public class AceToolStripTextBox : ToolStripTextBox
	{
		private readonly IMziControl m_Control;
		private readonly PropertyInfo m_Property;

		public AceToolStripTextBox(IMziControl c, PropertyInfo pi)
		{
			m_Control = c;
			m_Property = pi;
			ToolTipText = AceToolStripEnumDropDownButton.PropertyCaption(pi);
			KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) Commit(); };
			Leave += (s, e) => Commit();
			c.PropertyChanged += ControlChanged;
			ControlChanged(null, EventArgs.Empty);
		}

		void Commit()
		{
			try
			{
				object v = System.ComponentModel.TypeDescriptor.GetConverter(m_Property.PropertyType).ConvertFromString(Text);
				PropertyBinding.Set(m_Control, m_Property, v);
			}
			catch (Exception) { ControlChanged(null, EventArgs.Empty); }
		}

		void ControlChanged(object sender, EventArgs e)
		{
			Text = Convert.ToString(PropertyBinding.Get(m_Control, m_Property));
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) m_Control.PropertyChanged -= ControlChanged;
			base.Dispose(disposing);
		}
	}

	/// <summary>A date (and time) picker on a tool bar.</summary>
	public class ToolStripDateTime : ToolStripControlHost
	{
		public ToolStripDateTime() : base(new DateTimePicker { Width = 110 }) { }

		public DateTimePicker DateTimePicker { get { return (DateTimePicker)Control; } }

		public DateTimePickerFormat Format
		{
			get { return DateTimePicker.Format; }
			set { DateTimePicker.Format = value; }
		}

		public DateTime Value
		{
			get { return DateTimePicker.Value; }
			set { DateTimePicker.Value = value; }
		}

		/// <summary>The color of the frame drawn around the picker.</summary>
		public Color BorderColor { get; set; }

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (BorderColor.IsEmpty) return;
			using (var p = new Pen(BorderColor))
				e.Graphics.DrawRectangle(p, 0, 0, Width - 1, Height - 1);
		}
	}
}

namespace Solvelin.Ace
{
	/// <summary>The Solvelin.Ace name of the tool bar.</summary>
	public class AceToolBar : Solvelin.Ace.UI.AceToolBar { }
}

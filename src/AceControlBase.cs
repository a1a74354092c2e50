using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Aoc;
using Aoc.Core;
using Aoc.CoreClient;
using Solvelin.Ace;
using Solvelin.Ace.UI;

namespace Solvelin.Ace.UI
{
	/// <summary>Base of every control of the application: its skin styles.</summary>
	public class AceControlBase : UserControl
	{
		/// <summary>The name styles of this control are kept under (its class name).</summary>
		protected virtual string StyleOwner { get { return GetType().Name; } }

		public DrawStyle GetDrawStyle() { return GetDrawStyle(""); }

		/// <summary>The style of an element of this control ("ColumnHeader", "Up", "GridLines" ...).</summary>
		public DrawStyle GetDrawStyle(string element)
		{
			return AceSkinManager.Instance.CurrentSkin.GetDrawStyle(StyleOwner, element);
		}

		/// <summary>The element's style for one field ("element/field" when the skin has one).</summary>
		public DrawStyle GetDrawStyle(string element, string field)
		{
			return string.IsNullOrEmpty(field) ? GetDrawStyle(element) : GetDrawStyle(element + "/" + field);
		}

		/// <summary>The element's style for a field's value that moved (stance "up", "down", "same").</summary>
		public DrawStyle GetDrawStyle(string element, Field field, string stance)
		{
			DrawStyle ds = GetDrawStyle(element, field == null ? null : field.FullSymbol);
			return string.IsNullOrEmpty(stance) ? ds : AceSkinManager.Instance.CurrentSkin.GetDrawStyle(StyleOwner, (element ?? "") + "/" + stance, ds);
		}
	}

	/// <summary>The interface of a hosted control: its properties change notifications (tool bar items listen).</summary>
	public interface IMziControl : IMziObject { }

	/// <summary>A control the shell saves automatically.</summary>
	public interface IAutoSaveControl { }

	/// <summary>A control whose columns have their own property objects (FieldObjProperties).</summary>
	public interface IFieldObjPropertiesControl { }

	/// <summary>Told when the curve parameters (Nelson-Siegel groups) change.</summary>
	public interface IParamTreeListener
	{
		void RefreshParamsTree(bool totalrefresh);
	}

	public enum LinkAccountsOptions { None, Linked }
	public enum FrameWinTilePos { None, Under, Beside }
	public enum MultiTabMziControlOrientation { Top, Bottom, Left, Right }
	public enum SaveableOption { Layout, Template }

	/// <summary>One tab of a multi-tab control: its caption and the property values it applies.</summary>
	public class MziControlTabData : MziObject
	{
		public MziControlTabData(string caption) { Caption = caption; Properties = new List<NamedProperty>(); }
		public List<NamedProperty> Properties { get; private set; }
	}

	/// <summary>The tabs of a multi-tab control and the selected one.</summary>
	public class TabDataCollection : List<MziControlTabData>
	{
		private int m_Selected = -1;

		public event EventHandler SelectedIndexChanged;

		public int SelectedIndex
		{
			get { return m_Selected; }
			set
			{
				if (value == m_Selected || value >= Count) return;
				m_Selected = value;
				if (SelectedIndexChanged != null) SelectedIndexChanged(this, EventArgs.Empty);
			}
		}

		public MziControlTabData SelectedTabData { get { return m_Selected >= 0 && m_Selected < Count ? this[m_Selected] : null; } }
	}

	/// <summary>Makes the drag data of items: the first item (Item, and ItemInfo when it is one), the
	/// list (ItemList) and the symbols as text.</summary>
	public static class CommonDragArgs
	{
		public static DataObject MakeData(Item item)
		{
			return MakeData(new ItemList { item });
		}

		public static DataObject MakeData(IEnumerable<Item> items)
		{
			var list = new ItemList(items.Where(i => (object)i != null));
			var data = new DataObject();
			data.SetData(typeof(ItemList), list);
			if (list.Count > 0)
			{
				data.SetData(typeof(Item), list[0]);
				if (list[0] is ItemInfo) data.SetData(typeof(ItemInfo), list[0]);
			}
			data.SetData(DataFormats.UnicodeText, string.Join(" + ", list.Select(i => i.FullSymbol)));
			return data;
		}
	}

	/// <summary>Hands the drag events of a child to its hosting control, as if they happened on it.</summary>
	public static class DragEventsDispatcher
	{
		public static void DispatchDragEnter(object sender, Control target, DragEventArgs e) { Call(target, "OnDragEnter", e); }
		public static void DispatchDragOver(object sender, Control target, DragEventArgs e) { Call(target, "OnDragOver", e); }
		public static void DispatchDragDrop(object sender, Control target, DragEventArgs e) { Call(target, "OnDragDrop", e); }
		public static void DispatchDragLeave(object sender, Control target, EventArgs e) { Call(target, "OnDragLeave", e); }

		static void Call(Control target, string method, EventArgs e)
		{
			if (target == null) return;
			typeof(Control).GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new[] { e.GetType() == typeof(EventArgs) ? typeof(EventArgs) : typeof(DragEventArgs) }, null)
				.Invoke(target, new object[] { e });
		}
	}

	public class DragSourceHelperEventArgs : CancelEventArgs
	{
		public DragSourceHelperEventArgs(Point location) { Location = location; }
		public Point Location { get; private set; }
		public DataObject Data { get; set; }
		public object DragSource { get; set; }
	}

	public delegate void DragSourceHelperEventHandler(object sender, DragSourceHelperEventArgs e);

	/// <summary>Starts a drag from a control when the mouse moves past the drag size with the left button
	/// down; BeforeStartDrag supplies the data (or cancels).</summary>
	public class DragSourceHelper
	{
		private readonly Control m_Control;
		private Rectangle m_DragBox = Rectangle.Empty;
		private Point m_Down;

		public event DragSourceHelperEventHandler BeforeStartDrag;

		public DragSourceHelper(Control control)
		{
			m_Control = control;
			control.MouseDown += (s, e) =>
			{
				if (e.Button != MouseButtons.Left) { m_DragBox = Rectangle.Empty; return; }
				Size d = SystemInformation.DragSize;
				m_Down = e.Location;
				m_DragBox = new Rectangle(e.X - d.Width / 2, e.Y - d.Height / 2, d.Width, d.Height);
			};
			control.MouseUp += (s, e) => m_DragBox = Rectangle.Empty;
			control.MouseMove += (s, e) =>
			{
				if ((e.Button & MouseButtons.Left) == 0 || m_DragBox == Rectangle.Empty || m_DragBox.Contains(e.Location)) return;
				m_DragBox = Rectangle.Empty;
				var args = new DragSourceHelperEventArgs(m_Down) { DragSource = m_Control };
				if (BeforeStartDrag != null) BeforeStartDrag(m_Control, args);
				if (!args.Cancel && args.Data != null)
					m_Control.DoDragDrop(args.Data, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll);
			};
		}
	}

	/// <summary>Errors the user should see, as a message box.</summary>
	public static class SystemMessage
	{
		public static void PublishError(string title, string text)
		{
			Logger.WriteError("{0}: {1}", title, text);
			AceMessageBox.Show(title, text);
		}
	}

	/// <summary>Type converter of the hosted controls: their properties expand in a property grid.</summary>
	public class MziControlTypeConverter : ExpandableObjectConverter { }
}

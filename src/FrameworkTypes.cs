using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Aoc.Core;
using Aoc.CoreClient;

namespace Solvelin.Ace.UI
{
	/// <summary>The properties of one column of a control, for a property grid: editing them changes the
	/// column and asks the core again.</summary>
	public class FieldObjProperties
	{
		protected AceRTControlBase m_Ctrl;
		protected FieldInfo m_Column;

		public FieldObjProperties(AceRTControlBase ctrl, FieldInfo column)
		{
			m_Ctrl = ctrl;
			m_Column = column;
		}

		[DisplayName("שדה"), ReadOnly(true)]
		public string Symbol { get { return m_Column == null ? "" : m_Column.FullSymbol; } }

		[DisplayName("כותרת")]
		public string Header
		{
			get { return m_Column == null ? "" : m_Column.Header; }
			set { if (m_Column != null && m_Column.Header != value) { m_Column.Header = value; Changed(); } }
		}

		[DisplayName("רוחב")]
		public int Width
		{
			get { return m_Column == null ? 0 : m_Column.Width; }
			set { if (m_Column != null && value > 0 && m_Column.Width != value) { m_Column.Width = value; Changed(); } }
		}

		[DisplayName("תבנית")]
		public string Format
		{
			get { return m_Column == null || m_Column.Formatter == null ? "" : m_Column.Formatter.FormatString; }
			set { if (m_Column != null) { m_Column.Formatter = new Formatter(value); Changed(); } }
		}

		void Changed()
		{
			if (m_Ctrl == null) return;
			m_Ctrl.Cluster.GetNewClusterId(true);
			m_Ctrl.Dirty = true;
		}
	}

	/// <summary>One order of the delete-orders list.</summary>
	public class DelOrderInfo
	{
		public int accountId { get; set; }
		public int orderId { get; set; }
		public string symbol { get; set; }
		public string name { get; set; }
		public string order { get; set; }
		public string suborder { get; set; }
		public string rate { get; set; }
		public string amount { get; set; }
	}

	/// <summary>A holding of an account: the security and its par values (actual and simulated).</summary>
	public class AceHolding
	{
		public AceHolding(ItemInfo item, double currentParVal, double simParVal)
		{
			Item = item;
			CurrentParVal = currentParVal;
			SimParVal = simParVal;
		}

		public ItemInfo Item { get; private set; }
		public double CurrentParVal { get; set; }
		public double SimParVal { get; set; }
	}

	/// <summary>Prints a control as it is drawn (one page, scaled to fit).</summary>
	public class AcePrint
	{
		public void Print(Control control)
		{
			if (control == null || control.Width == 0 || control.Height == 0) return;
			using (var bmp = new Bitmap(control.Width, control.Height))
			using (var doc = new PrintDocument { DocumentName = control.Text })
			{
				control.DrawToBitmap(bmp, new Rectangle(Point.Empty, control.Size));
				doc.PrintPage += (s, e) =>
				{
					Rectangle m = e.MarginBounds;
					float k = Math.Min(1f, Math.Min((float)m.Width / bmp.Width, (float)m.Height / bmp.Height));
					e.Graphics.DrawImage(bmp, m.Left, m.Top, bmp.Width * k, bmp.Height * k);
				};
				using (var dlg = new PrintDialog { Document = doc, UseEXDialog = true })
					if (dlg.ShowDialog(control) == DialogResult.OK) doc.Print();
			}
		}
	}
}

namespace Aoc
{
	/// <summary>An order's parameters (op: buy/sell/short, sub op: limit/market ...).</summary>
	public class OrderParams
	{
		public string AccountId { get; set; }
		public string ItemSymbol { get; set; }
		public string Op { get; set; }
		public string SubOp { get; set; }
		public decimal Amount { get; set; }
		public decimal Rate { get; set; }
		public bool IsJumbo { get; set; }
	}

	/// <summary>A trading account.</summary>
	public class TorenAccount
	{
		public TorenAccount(string id, string accountName) { Id = id; AccountName = accountName; }
		public string Id { get; private set; }
		public string AccountName { get; private set; }
		public override string ToString() { return Id + " - " + AccountName; }
	}

	/// <summary>The menus' style.</summary>
	public class AocMenuManager
	{
		static AocMenuManager s_Instance;
		public static AocMenuManager Instance { get { return s_Instance ?? (s_Instance = new AocMenuManager()); } }
		public Solvelin.Ace.UI.DrawStyle DrawStyle { get { return Solvelin.Ace.UI.AceSkinManager.Instance.CurrentSkin.GetDrawStyle("", "Menu"); } }
	}
}

namespace Solvelin.Ace
{
	/// <summary>A dialog window of the application; SetProperties hands it its input.</summary>
	public class MziDialog : Form
	{
		public MziDialog()
		{
			RightToLeft = RightToLeft.Yes;
			RightToLeftLayout = true;
		}

		public virtual void SetProperties(params object[] props) { }
		public virtual object[] GetProperties() { return null; }

		/// <summary>Localized strings: the text as written (the program's strings are Hebrew already).</summary>
		protected static class R
		{
			public static string S(string text) { return text; }
		}
	}
}

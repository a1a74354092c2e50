using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;

using Aoc.Core;
using FieldInfo = Aoc.Core.FieldInfo;

namespace Solvelin.Ace.UI
{
	[
	MziControl("פרטים לנייר", "הצגת פרטים לנייר ", "__DetailsIcon.png", MziControlUsage.All, "מידע לנייר בודד"),
	TypeConverter(typeof(MziControlTypeConverter)),
	AceBridge(AceBridgeType.Details),
	NeededTool("Solvelin.Ace.UI.ItemChooser"),
	NeededTool("Solvelin.Ace.UI.FieldChooser"),
	NeededTool("Solvelin.Ace.UI.ParamChooser")
	]
	public class LTRTDetails : LTRTDetailsBasic
	{
		/// <summary>
		/// Set once a non-null chain is assigned and never cleared, even if Chain is later set to
		/// null.
		/// </summary>
		private bool m_IsChain;
		private FilterDirection m_FilterDirection;
		private ChainNode m_Chain;
		private FieldInfo m_Field;

		private string m_SDirection;
		private ItemInfo m_CurrentItem;
		private double m_CurrentValue;

		private	bool	m_NeedUpdate = true;
		private	Set<Item>	m_UpdatedItems = new Set<Item>();

		public LTRTDetails()
		{
			base.IsSingleItem = true;
			// Set here because the Filter setter is not run for the default direction.
			m_SDirection = m_FilterDirection == FilterDirection.Maximal ? "מוביל ב" : "אחרון ב";
		}

		private void HandleBranchesChanged(object sender, EventArgs e)
		{
			FindExtremeValuedItem();
		}


		[Saveable()]
		public ChainNode Chain
		{
			get
			{
				return m_Chain;
			}
			set
			{
				m_Chain = value;
				if (m_Chain != null)
				{
					m_IsChain = true;
				}
			}
		}

		[Saveable()]
		public FieldInfo Field
		{
			get
			{
				return m_Field;
			}
			set
			{
				m_Field = value;
			}
		}

		[Saveable()]
		public ItemInfo Item
		{
			get
			{
				return m_CurrentItem;
			}
			set
			{
				m_CurrentItem = value;
			}
		}

		[DefaultValueAttribute(FilterDirection.Maximal), GlobalizedCategory("Properties"), MziProperty, Saveable(), GlobalizedDisplayName("הצג נייר בעל ערך")]
		public FilterDirection Filter
		{
			get
			{
				return m_FilterDirection;
			}
			set
			{
				m_FilterDirection = value;
				m_SDirection = m_FilterDirection == FilterDirection.Maximal ? "מוביל ב" : "אחרון ב";
				FindExtremeValuedItem();
			}
		}

		public override string Caption
		{
			get
			{
				// Chain captions assume Field and Chain are both set; either being null throws.
				if( m_IsChain )
				{
					DrawStyle ds = MziGui.Application.GetDrawStyle( "ArticleTitleLink" );
					string st = String.Format( "<btn id={0} color={2} style=Underline>{1}</btn> ", "Field-" + m_Field.FullSymbol, m_Field.Name, MziControlHelper.Color2LinkString( ds.ForeColor ) );
					string ch = String.Format( "<btn id={0} color={2} style=Underline>{1}</btn> ", "Chain-" + Chain.Name, Chain.Symbol, MziControlHelper.Color2LinkString( ds.ForeColor ) );
					if( m_CurrentItem != null )
					{
						string str = "";
						str += String.Format( "<btn id={0} color={2} style=Underline>{1}</btn> ", "Item-" + m_CurrentItem.Symbol, m_CurrentItem.Name, MziControlHelper.Color2LinkString( ds.ForeColor ) );
						// Reads as: item link, direction text, field link, then the chain link.
						return str + m_SDirection + st + " מתוך " + ch;
					}
					else
						return ch;
				}
				else
					return base.Caption;
			}
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose(disposing);
		}

		private void ResetChain()
		{
		}

		private void FindExtremeValuedItem()
		{
			if( !m_IsChain )
				return;
		}

		private void FindExtremeValuedItemUpdated()
		{
			if( !m_IsChain )
				return;
			// Starts from the current item's value so only updates beating it move the running
			// extreme.
			double max = (double) m_CurrentValue;
			double val;
			foreach( ItemInfo item in m_UpdatedItems )
			{
				val = (double) CoreClient.GetData( item, m_Field, null );
				if( double.IsNaN( val ) )
					continue;
				// If the shown item itself no longer beats its stored value, the whole chain is
				// searched again.
				if( m_CurrentItem != null && item.Symbol == m_CurrentItem.Symbol )
					if( !CompareVal( val, m_CurrentValue ) )
					{
						FindExtremeValuedItem();
						return;
					}
				if( CompareVal( val, max ) )
					max = val;
			}
		}

		/// <summary>
		/// Has a side effect: adopts newItem when it differs by symbol, and returns true in that
		/// case.
		/// </summary>
		private bool NeedChangeItem(ItemInfo newItem)
		{
			if( m_CurrentItem == null )
			{
				m_CurrentItem = newItem;
				return true;
			}
			if( newItem.Symbol != m_CurrentItem.Symbol )
			{
				m_CurrentItem = newItem;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Strict comparison, so a tie keeps the earlier item; NaN always returns false.
		/// </summary>
		private bool CompareVal(double x, double y)
		{
			if( m_FilterDirection == FilterDirection.Maximal )
				return (x > y);
			return (x < y);
		}



		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// LTRTDetails
			// 
			this.Name = "LTRTDetails";
			this.Size = new System.Drawing.Size(517, 256);
			this.ResumeLayout(false);

		}
	}
}

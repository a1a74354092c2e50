/*
 * A details panel that can follow a chain (a list of items) and show whichever member has the
 * highest or lowest value of a chosen field, using the base single-item view to display it.
 * Setting Chain or Field calls ResetChain. ResetChain registers a live cluster of the chain's
 * field values and runs a full search. OnClusterUpdate queues members whose value changed, and
 * each GUI timer tick then runs either a full search, while m_NeedUpdate is set, or a check of the
 * queued members only. m_CurrentItem and m_CurrentValue hold the shown extreme, and CompareVal
 * applies the direction.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;

using Aoc.Core;
using Aoc.CoreClient;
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
		/// Turned on when a non-null chain is set. Both search methods return at once while it is
		/// false.
		/// </summary>
		private bool m_IsChain;
		/// <summary>
		/// Decides through CompareVal whether the larger or the smaller value wins.
		/// </summary>
		private FilterDirection m_FilterDirection;
		private ChainNode m_Chain;
		private FieldInfo m_Field;

		/// <summary>
		/// Direction text placed in the caption between the item link and the field link. The
		/// constructor and the Filter setter keep it in step with m_FilterDirection.
		/// </summary>
		private string m_SDirection;
		private ItemInfo m_CurrentItem;
		/// <summary>
		/// Field value of m_CurrentItem when it was last shown. The incremental check uses it as
		/// the mark an updated member must beat.
		/// </summary>
		private double m_CurrentValue;

		/// <summary>
		/// True while a full search is due, so the timer runs FindExtremeValuedItem instead of the
		/// incremental check. It starts true so the first tick searches.
		/// </summary>
		private	bool	m_NeedUpdate = true;
		/// <summary>
		/// Members whose field value changed since the last check. OnClusterUpdate fills it, and
		/// each search empties it.
		/// </summary>
		private	Set<Item>	m_UpdatedItems = new Set<Item>();
		/// <summary>The chain's values of Field, live: its updates tell which members changed.</summary>
		private ClientCluster m_ChainCluster;

		public LTRTDetails()
		{
			base.IsSingleItem = true;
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
			// Any assignment restarts the cluster and search. A null chain only tears down the old
			// cluster, because ResetChain stops early without a chain.
			set
			{
				m_Chain = value;
				if (m_Chain != null)
				{
					m_IsChain = true;
				}
				ResetChain();
			}
		}

		[Saveable()]
		public FieldInfo Field
		{
			get
			{
				return m_Field;
			}
			// A new field restarts the chain search through ResetChain.
			set
			{
				m_Field = value;
				ResetChain();
			}
		}

		[Saveable()]
		public ItemInfo Item
		{
			get
			{
				return m_CurrentItem;
			}
			// Only stores the item; nothing is searched or shown here.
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
			// Updates the caption text and reruns the full search, because the old extreme does
			// not hold under the other direction.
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
				// Chain-mode captions are built from btn link markup whose ids carry a Field-,
				// Chain- or Item- prefix. With a current item the order is: item link, direction
				// text, field link, joining word, chain link. Without one, only the chain link is
				// shown.
				if( m_IsChain && m_Field != null && m_Chain != null )
				{
					DrawStyle ds = MziGui.Application.GetDrawStyle( "ArticleTitleLink" );
					string st = String.Format( "<btn id={0} color={2} style=Underline>{1}</btn> ", "Field-" + m_Field.FullSymbol, m_Field.Name, MziControlHelper.Color2LinkString( ds.ForeColor ) );
					string ch = String.Format( "<btn id={0} color={2} style=Underline>{1}</btn> ", "Chain-" + Chain.Name, Chain.Symbol, MziControlHelper.Color2LinkString( ds.ForeColor ) );
					if( m_CurrentItem != null )
					{
						string str = "";
						str += String.Format( "<btn id={0} color={2} style=Underline>{1}</btn> ", "Item-" + m_CurrentItem.Symbol, m_CurrentItem.Name, MziControlHelper.Color2LinkString( ds.ForeColor ) );
						return str + m_SDirection + st + " מתוך " + ch;
					}
					else
						return ch;
				}
				else
					return base.Caption;
			}
		}

		/// <summary>A chain (list) chosen or given makes the panel show its member that leads in Field.</summary>
		protected override bool SetActiveItem( Item item )
		{
			// Casting to object makes this a plain reference test that bypasses any == overload on
			// Item.
			ItemInfo info = (object)item == null ? null : CoreClient.GetItemInfo( item );
			if( info == null || !info.IsChain )
			{
				// a single security leaves the chain mode
				if( m_Chain != null )
					Chain = null;
				return base.SetActiveItem( item );
			}
			// the caption links the chain by its Name and shows its Symbol
			Chain = new ChainNode { Name = info.Symbol, Symbol = info.Name };
			return true;
		}

		/// <summary>The field chosen is the one the chain's members are compared by.</summary>
		protected override void SetFieldChooserData( Field previousField, Field newField )
		{
			// Takes newField directly when it is already a FieldInfo, otherwise looks it up by
			// FullSymbol. A null or unknown field leaves Field unchanged.
			FieldInfo fi = newField as FieldInfo ?? ((object)newField == null ? null : CoreClient.GetFieldInfo( newField.FullSymbol ));
			if( fi != null )
				Field = fi;
		}

		/// <summary>Members whose value of Field changed are looked at on the next timer tick.</summary>
		public override void OnClusterUpdate( ClusterUpdates updates )
		{
			base.OnClusterUpdate( updates );
			if( m_ChainCluster == null || m_Field == null )
				return;
			// A cell counts only when its row index is above 0, its field matches Field by
			// FullSymbol, and its item is not a header or footer. Each matching item is queued as
			// its ItemInfo, or as a new ItemInfo when the lookup gives null.
			foreach( ClusterCellUpdate c in updates.Cells )
				if( c.RowIndex > 0 && c.Field != null && c.Field.FullSymbol == m_Field.FullSymbol && !(c.Item is ItemHeader) && !(c.Item is ItemFooter) )
					m_UpdatedItems.Add( CoreClient.GetItemInfo( c.Item ) ?? new ItemInfo( c.Item ) );
		}

		protected override void HandleGuiTimer( object sender, EventArgs e )
		{
			base.HandleGuiTimer( sender, e );
			// A pending full search takes precedence over the incremental check. When neither is
			// due, the tick does nothing more here.
			if( m_NeedUpdate )
				FindExtremeValuedItem();
			else if( m_UpdatedItems.Count > 0 )
				FindExtremeValuedItemUpdated();
		}

		protected override void Dispose( bool disposing )
		{
			// The live chain cluster is unregistered before the base disposes.
			if( disposing && m_ChainCluster != null )
				CoreClient.UnRegisterCluster( m_ChainCluster );
			base.Dispose(disposing);
		}

		/// <summary>A new chain or field: the chain's values of the field are asked for again and the whole
		/// chain is searched.</summary>
		private void ResetChain()
		{
			// The old cluster is unregistered before any new one is made, so this control keeps at
			// most one chain cluster registered.
			if( m_ChainCluster != null )
				CoreClient.UnRegisterCluster( m_ChainCluster );
			m_ChainCluster = null;
			m_UpdatedItems.Clear();
			// Clearing the current item makes NeedChangeItem treat the next extreme found as new.
			m_CurrentItem = null;
			if( m_Chain == null || m_Field == null || string.IsNullOrEmpty( m_Chain.Name ) )
				return;
			// With field X and chain Y the query reads "select X from Y".
			m_ChainCluster = CoreClient.CreateCluster( "select " + m_Field.FullSymbol + " from " + m_Chain.Name, this );
			m_ChainCluster.HeadersOption.Add( "none" );
			m_ChainCluster.HeadersOption.Add( "nototal" );
			CoreClient.RegisterCluster( m_ChainCluster, false );
			m_ChainCluster.Enabled = true;
			FindExtremeValuedItem();
		}

		/// <summary>Searches the whole chain for its extreme value of Field and shows that member.</summary>
		private void FindExtremeValuedItem()
		{
			if( !m_IsChain )
				return;
			// Set first so that any early return below, such as while offline or after a query
			// error, leaves a full search pending for the next tick.
			m_NeedUpdate = true;
			if( m_Chain == null || m_Field == null || CoreClient.GetConnectionStatus() != ConnectionStatus.ONLINE )
				return;
			ClusterValues values = CoreClient.GetClusterValuesInChunks( "select " + m_Field.FullSymbol + " from " + m_Chain.Name, 100, 10 );
			if( values.Error != "" )
				return;
			// Cleared before scanning, because this full pass covers every queued update.
			m_UpdatedItems.Clear();
			string symbol = null, extreme = null;
			double extremeValue = double.NaN;
			// The loop relies on each row's column 0 cell, the member symbol, arriving before that
			// row's value cells. With Maximal and values 5, 9, 7 it keeps the member with 9, and
			// on a tie the earlier member stays because CompareVal is strict.
			foreach( ClusterValue v in values.Cells )
			{
				if( v.Column == 0 )
				{
					symbol = v.Value;
					continue;
				}
				// Values that do not convert, or that convert to NaN, are skipped.
				object val = Formatter.Convert( v.Value, typeof(double) );
				if( val != null && !double.IsNaN( (double)val ) && (extreme == null || CompareVal( (double)val, extremeValue )) )
				{
					extreme = symbol;
					extremeValue = (double)val;
				}
			}
			// with no member valued yet, the search is tried again on the next timer tick
			m_NeedUpdate = extreme == null;
			if( extreme != null )
				ShowExtremeItem( CoreClient.GetItemInfo( extreme ) ?? new ItemInfo( extreme, extreme ), extremeValue );
			// The caption is refreshed even when no member had a value.
			OnCaptionChanged();
		}

		/// <summary>Shows item, the chain's extreme member at value val.</summary>
		private void ShowExtremeItem( ItemInfo item, double val )
		{
			// The value is stored even when the member is unchanged, so later incremental checks
			// compare against the latest value.
			m_CurrentValue = val;
			if( NeedChangeItem( item ) )
				base.SetActiveItem( item );
		}

		/// <summary>
		/// Checks only the queued members against the current extreme, without querying the whole
		/// chain.
		/// </summary>
		private void FindExtremeValuedItemUpdated()
		{
			if( !m_IsChain )
				return;
			// Starting from the shown value means an updated member must strictly beat it to take
			// over.
			double extremeValue = m_CurrentValue;
			double val;
			ItemInfo extreme = null;
			// The queue is copied and cleared before the loop, since FindExtremeValuedItem may run
			// inside the loop and also clears it.
			Item[] updated = new Item[m_UpdatedItems.Count];
			m_UpdatedItems.CopyTo( updated );
			m_UpdatedItems.Clear();
			foreach( ItemInfo item in updated )
			{
				object data = CoreClient.GetData( item, m_Field, null );
				// Data that is not a double becomes NaN and is skipped.
				val = data is double ? (double) data : double.NaN;
				if( double.IsNaN( val ) )
					continue;
				// If the shown member's own value is no longer strictly better than its stored
				// value, another member may now lead, so a full search replaces this check. For
				// example, with Maximal and a stored 10, a new 8 gives CompareVal(8, 10) false; an
				// unchanged 10 does the same.
				if( m_CurrentItem != null && item.Symbol == m_CurrentItem.Symbol )
					if( !CompareVal( val, m_CurrentValue ) )
					{
						FindExtremeValuedItem();
						return;
					}
				// Keeps the best queued member so far.
				if( CompareVal( val, extremeValue ) )
				{
					extremeValue = val;
					extreme = item;
				}
			}
			if( extreme != null )
				ShowExtremeItem( extreme, extremeValue );
		}

		/// <summary>
		/// Makes newItem current and returns true when there was no current item or the symbol
		/// differs. The same symbol returns false, so the view is not reset.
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
		/// A strict comparison, so equal values never win; any comparison with NaN is false.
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

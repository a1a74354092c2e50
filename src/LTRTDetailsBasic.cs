/*
 * A host control for one item's details. It picks a type-specific inner details view from the
 * active item's type, makes it its only child, and forwards activation and label lookup to it.
 * OnClusterChanged reads the active item and, when the item type or a stock's foreign status
 * differs from the last item, calls CreateDetailsControl and then SetDetailsControl. HandleResize
 * does the same for the last item. The view mode passes from an outgoing inner view to the next
 * through m_SelectedViewMode.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Aoc;
using Aoc.Core;
using Aoc.CoreClient;

namespace Solvelin.Ace.UI
{
	public class LTRTDetailsBasic : AceRTControlBase
	{
		public enum FormSizeMode
		{
			Tiny = 0,
			Small = 1,
			Regular = 2,
			Unselected = 3
		}

		/// <summary>
		/// The inner type-specific view now shown. It is null until an item first arrives.
		/// </summary>
		private LTRTDetailsBase m_DetailsBase;

		private Label label1;
		private Field securityTypeIDField;
		/// <summary>
		/// Item seen at the last cluster change. It is compared with the new item to decide whether
		/// the inner view must change.
		/// </summary>
		private ItemInfo lastItem;
		private	FormSizeMode	currentSizeMode = FormSizeMode.Unselected;
		/// <summary>
		/// View mode kept across inner view swaps. It is saved from the outgoing view and applied
		/// to the new one.
		/// </summary>
		private	ViewMode	m_SelectedViewMode = ViewMode.Continuous;

		public LTRTDetailsBasic()
		{
			InitializeComponent();

			IsSingleItem = true;

			AutoScroll=true;
			Resize += new EventHandler(HandleResize);
		}

		protected override void OnControlActivate(bool firstTime)
		{
			base.OnControlActivate (firstTime);
			// Activation state is forwarded so the inner view follows this control.
			if( m_DetailsBase != null )
				m_DetailsBase.ActiveStatus = true;
		}

		protected override void OnControlDeactivated()
		{
			base.OnControlDeactivated ();
			if( m_DetailsBase != null )
				m_DetailsBase.ActiveStatus = false;
		}

		/// <summary>
		/// Returns true if the right control was created, false if no change was made
		/// </summary>
		/// <returns></returns>
		private bool CreateDetailsControl(ItemInfo item)
		{
			if( item == null )
				return false;

			LTRTDetailsBase newControl = null;
			ItemType articleType = item.ItemType;
			// Any future-type bit folds the type into AllOtherFuturesTypes, so all future kinds
			// share one case below.
			if( (articleType & ItemType.AllOtherFuturesTypes) != 0 )
				articleType = ItemType.AllOtherFuturesTypes;
			switch( articleType )
			{
				case ItemType.Stock:
				case ItemType.Bonds:
					// A stock the client reports as foreign gets the foreign view; bonds and other
					// stocks get the continuous view.
					if( item.ItemType == ItemType.Stock && CoreClient.isStockForeign( item ) == true )		// check if stock is foreign one
						newControl = new LTRTDetailsForeign();
					else
						newControl = new LTRTDetailsContinuous();
					break;
				case ItemType.AllOtherFuturesTypes:
					newControl = new LTRTDetailsContinuous();
					break;
				case ItemType.Options:
				case ItemType.Warrants:
					newControl = new LTRTDetailsOptions();
					break;
				case ItemType.Indexes:
					newControl = new LTRTDetailsIndexes();
					break;
				case ItemType.MutualFund:
					newControl = new LTRTDetailsMutualFunds();
					break;
				case ItemType.StockForeign:
					newControl = new LTRTDetailsForeign();
					break;
				case ItemType.Currencies:
					newControl = new LTRTDetailsCurrencies();
					break;

				default:
					newControl = new LTRTDetailsContinuous();
					break;
			}

			bool needInit = lastItem != item;

			// The current view is kept, and false returned, only when its type matches the newly
			// chosen one and the item is the same as lastItem.
			if( m_DetailsBase != null && m_DetailsBase.GetType().Equals(newControl.GetType())
				&& !needInit)
				return false;

			if( m_DetailsBase != null )
			{
				// The outgoing view's mode is saved before disposal so the new view starts in it.
				m_SelectedViewMode = m_DetailsBase.SelectedViewMode;
				m_DetailsBase.Dispose();
			}

			newControl.AceParentControl = this;
			newControl.IsSingleItem = true;
			newControl.SetID(Id);
			m_DetailsBase = newControl;

			m_DetailsBase.ActiveStatus = true;

			return true;
		}

		private void HandleResize(object sender, EventArgs e)
		{
			if(m_DetailsBase != null && !SmartResize)
			{
				return;
			}

			if(!CreateDetailsControl(lastItem))
				return;

			SetDetailsControl(lastItem);
			ChangeFloatingArticleSize();
		}

		[DefaultValueAttribute(true), GlobalizedCategory("Properties"), GlobalizedDisplayName("שנה גודל בחוכמה")]
		public bool SmartResize
		{
			// Always true, and there is no setter.
			get{return true;}
		}

		private void SetDetailsControl(Item item)
		{
			// Must follow a CreateDetailsControl that returned true; with no inner view it throws.
			if(m_DetailsBase == null)
			{
				throw new AceException("SetDetailsControl() m_DetailsBase=null");
			}

			if(IsDisposed)
				return;
			// Clearing removes the placeholder label or previous view, leaving the new view as the
			// only child.
			Controls.Clear();
			Controls.Add(m_DetailsBase);
			m_DetailsBase.AutoScaleMode = AutoScaleMode.Font;
			// The inner view gets its own cluster built from this control's current query.
			m_DetailsBase.Cluster = CoreClient.CreateCluster( Cluster.Query, m_DetailsBase );
			m_DetailsBase.Dock = DockStyle.Fill;

			// initialize details viewer with view mode, kept from instance to instance
			m_DetailsBase.SelectedViewMode = m_SelectedViewMode;
		}

		protected override void OnSkinChanged()
		{
			// Base skin handling runs only while no inner view exists.
			if(m_DetailsBase != null)
				return;
			base.OnSkinChanged ();
		}

		private void ChangeFloatingArticleSize()
		{
		}

		protected override void OnClusterChanged()
		{
			Item articleItem = GetActiveItem();
			if (articleItem == null)
				return;

			ItemInfo curItem = CoreClient.GetItemInfo( articleItem.Symbol, "" );
			if (curItem == null)
				return;

			// A new inner view is considered only for the first item, a type change, or a change
			// in a stock's foreign status. Moving between two items of the same kind keeps the
			// view.
			if( lastItem == null || lastItem.ItemType != curItem.ItemType || (lastItem.ItemType == ItemType.Stock && CoreClient.isStockForeign( lastItem ) != CoreClient.isStockForeign( curItem )) )
			{
				if( CreateDetailsControl( curItem ) )
				{
					SetDetailsControl( curItem );
					ChangeFloatingArticleSize();
				}
			}
			// Updated even without a rebuild, so the caption shows the new item's name.
			lastItem = curItem;

			base.OnClusterChanged();
			OnCaptionChanged();
		}

		public override string Caption
		{
			get
			{
				// The last item's name is appended to the base caption.
				string pre = base.Caption;
				if (lastItem != null)
				{
					pre += lastItem.Name;
				}
				return pre;
			}
		}

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(600, 390);
			this.label1.TabIndex = 0;
			this.label1.Text = "גרור נייר לכאן";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// LTRTDetails
			// 
			this.Controls.Add(this.label1);
			this.Name = "LTRTDetails";
			this.Size = new System.Drawing.Size(600, 390);
			this.ResumeLayout(false);
		}

		[Saveable()]
		public ViewMode SelectedViewMode
		{
			get
			{
				// Reads the live inner view's mode when there is one. Setting only stores the mode
				// for the next inner view, not the current one.
				if( m_DetailsBase != null )
					return m_DetailsBase.SelectedViewMode;
				return m_SelectedViewMode;
			}
			set
			{
				m_SelectedViewMode = value;
			}
		}

		public LTRTLabel GetLabel( Point pos )
		{
			// Returns null while no inner view exists.
			if( m_DetailsBase == null )
				return null;
			return m_DetailsBase.GetLabel( pos );
		}
	}
}

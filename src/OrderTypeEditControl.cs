/*
 * Offers two separate radio-button choices, buy or sell and market, limit or Lmo, each in its own
 * GroupBox so that checking one button clears the others in its group. User clicks and the Op and
 * SubOp setters both go through the CheckedChanged handlers, which store a lowercase code and
 * raise TorenOrderChanged or OrderTypeChanged. SetControls limits which order types an item may
 * use.
 */
namespace Solvelin.Ace.UI
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Easychart.Finance;
	using Easychart.Finance.Objects;
	using Lanralin.Mos.RIL;
	using Lanralin.Visuals;
	using Easychart.Finance.Global;
	using Solvelin.Ace.Common;
	using Js2.Framework;
	using Easychart.Finance.DataProvider;
	using Easychart.Finance.UI;
	using Solvelin.Ace.UI;
	using Aoc.Core;

    public class OrderTypeEditControl : UserControl
	{
		private  System.ComponentModel.IContainer components = null;

		public event OrderTypeChangedHandler OrderTypeChanged;
		public event TorenOrderChangedHandler TorenOrderChanged;

		private string m_Op;
		/// <summary>
		/// Starts as "market" although no radio starts checked, so SubOp reads "market" until a
		/// radio or the setter changes it.
		/// </summary>
		private string m_SubOp = "market";
		private System.Windows.Forms.GroupBox buySellGroupBox;
		private System.Windows.Forms.RadioButton m_BuyRadio;
		private System.Windows.Forms.RadioButton m_SellRadio;
		private System.Windows.Forms.GroupBox orderTypeGroupBox;
		private System.Windows.Forms.RadioButton m_LimitOpenRadio;
		private System.Windows.Forms.RadioButton m_LimitRadio;
		private System.Windows.Forms.RadioButton m_MarketRadio;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;

		public OrderTypeEditControl()
		{
			InitializeComponent();
	
			// CheckedChanged fires both for the button being checked and for the sibling being
			// unchecked; each handler acts only when its own button is checked, so one change
			// raises one event.
			m_SellRadio.CheckedChanged += new EventHandler(m_SellRadio_CheckedChanged );
			m_BuyRadio.CheckedChanged  += new EventHandler(m_BuyRadio_CheckedChanged  );

			m_LimitOpenRadio.CheckedChanged += new EventHandler(m_LimitOpenRadio_CheckedChanged );
			m_LimitRadio.CheckedChanged     += new EventHandler(m_LimitRadio_CheckedChanged    );
			m_MarketRadio.CheckedChanged    += new EventHandler(m_MarketRadio_CheckedChanged   );

			// These codes sit on each radio's Tag, but the handlers set m_SubOp from their own
			// lowercase literals rather than from the tags.
			m_LimitOpenRadio.Tag = "LMO";
			m_LimitRadio.Tag     = "LMT";
			m_MarketRadio.Tag    = "MKT";
		}

		public void SetControls(ItemInfo item)
		{
			if(item == null)
			{
				return;
			}
			// Delivery and forward items may not use market orders, so market is disabled and
			// limit is checked; this clears market and raises OrderTypeChanged with "limit" unless
			// limit was already checked.
			if( item.ItemType == ItemType.DELIVER || item.ItemType == ItemType.FORWARD)
			{
				m_MarketRadio.Enabled = false;
				m_LimitRadio.Checked  = true;
			}
			else
			{
				// Market becomes selectable again, but the current selection does not change.
				m_MarketRadio.Enabled = true;		
			}
		}

		private void m_BuyRadio_CheckedChanged(object sender, EventArgs e)
		{
			if(m_BuyRadio.Checked)
			{
				m_Op = "buy";

				if(TorenOrderChanged != null)
				{
					this.TorenOrderChanged(this, e);
				}
			}
		}

		private void m_SellRadio_CheckedChanged(object sender, EventArgs e)
		{
			if(m_SellRadio.Checked)
			{
				m_Op = "sell";

				if(TorenOrderChanged != null)
				{
					this.TorenOrderChanged(this, e);
				}
			}
		}

		private void m_MarketRadio_CheckedChanged(object sender, EventArgs e)
		{
			if(this.m_MarketRadio.Checked)
			{
				m_SubOp = "market";

				if(OrderTypeChanged != null)
				{
					this.OrderTypeChanged(this, e);
				}
			}
		}

		private void m_LimitRadio_CheckedChanged(object sender, EventArgs e)
		{
			if(this.m_LimitRadio.Checked)
			{
				m_SubOp = "limit";

				if(OrderTypeChanged != null)
				{
					this.OrderTypeChanged(this, e);
				}
			}
		}

		private void m_LimitOpenRadio_CheckedChanged(object sender, EventArgs e)
		{
			if(m_LimitOpenRadio.Checked)
			{
				m_SubOp = "lmo";

				if(OrderTypeChanged != null)
				{
					this.OrderTypeChanged(this, e);
				}
			}
		}

		public string SubOp
		{
			get
			{
				return m_SubOp;
			}
			set
			{
				m_SubOp = value;
				// Checking a radio runs its handler, which raises OrderTypeChanged only if that
				// radio was not already checked; any other string is stored without changing the
				// radios.
				if(m_SubOp == "market")
				{
					m_MarketRadio.Checked = true;
				}
				if(m_SubOp == "lmo")
				{
					m_LimitOpenRadio.Checked = true;
				}
				if(m_SubOp == "limit")
				{
					m_LimitRadio.Checked = true;
				}
			}
		}

		public string Op
		{
			get
			{
				return m_Op;
			}
			set
			{
				m_Op = value;
				if(m_Op == "buy")
				{
					m_BuyRadio.Checked  = true;
				}
				else if(m_Op == "sell")
				{
					m_SellRadio.Checked = true;
				}
				else
				{
					// Any other value, including null, is kept in m_Op while both radios are
					// cleared; clearing them raises no event.
					m_SellRadio.Checked = false;
					m_BuyRadio.Checked  = false;
				}
			}
		}

		/// <summary>
		/// Only the order type group is shown or hidden; the buy/sell group stays visible.
		/// </summary>
		public bool OrderTypeVisible
		{
			get
			{
				return orderTypeGroupBox.Visible;
			}
			set
			{
				orderTypeGroupBox.Visible = value;
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
            this.buySellGroupBox = new System.Windows.Forms.GroupBox();
            this.m_BuyRadio = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.m_SellRadio = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.orderTypeGroupBox = new System.Windows.Forms.GroupBox();
            this.m_LimitOpenRadio = new System.Windows.Forms.RadioButton();
            this.m_LimitRadio = new System.Windows.Forms.RadioButton();
            this.m_MarketRadio = new System.Windows.Forms.RadioButton();
            this.buySellGroupBox.SuspendLayout();
            this.orderTypeGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // buySellGroupBox
            // 
            this.buySellGroupBox.Controls.Add(this.m_BuyRadio);
            this.buySellGroupBox.Controls.Add(this.label2);
            this.buySellGroupBox.Controls.Add(this.m_SellRadio);
            this.buySellGroupBox.Controls.Add(this.label1);
            this.buySellGroupBox.Location = new System.Drawing.Point(171, -4);
            this.buySellGroupBox.Name = "buySellGroupBox";
            this.buySellGroupBox.Size = new System.Drawing.Size(79, 32);
            this.buySellGroupBox.TabIndex = 14;
            this.buySellGroupBox.TabStop = false;
            // 
            // m_BuyRadio
            // 
            this.m_BuyRadio.AutoSize = true;
            this.m_BuyRadio.Location = new System.Drawing.Point(51, 17);
            this.m_BuyRadio.Name = "m_BuyRadio";
            this.m_BuyRadio.Size = new System.Drawing.Size(14, 13);
            this.m_BuyRadio.TabIndex = 10;
            this.m_BuyRadio.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(43, 6);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(31, 13);
            this.label2.TabIndex = 12;
            this.label2.Text = "קניה";
            // 
            // m_SellRadio
            // 
            this.m_SellRadio.AutoSize = true;
            this.m_SellRadio.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.m_SellRadio.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.m_SellRadio.Location = new System.Drawing.Point(14, 17);
            this.m_SellRadio.Name = "m_SellRadio";
            this.m_SellRadio.Size = new System.Drawing.Size(14, 13);
            this.m_SellRadio.TabIndex = 9;
            this.m_SellRadio.TabStop = true;
            this.m_SellRadio.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(2, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(39, 13);
            this.label1.TabIndex = 11;
            this.label1.Text = "מכירה";
            // 
            // orderTypeGroupBox
            // 
            this.orderTypeGroupBox.Controls.Add(this.m_LimitOpenRadio);
            this.orderTypeGroupBox.Controls.Add(this.m_LimitRadio);
            this.orderTypeGroupBox.Controls.Add(this.m_MarketRadio);
            this.orderTypeGroupBox.Location = new System.Drawing.Point(0, -4);
            this.orderTypeGroupBox.Name = "orderTypeGroupBox";
            this.orderTypeGroupBox.Size = new System.Drawing.Size(168, 32);
            this.orderTypeGroupBox.TabIndex = 13;
            this.orderTypeGroupBox.TabStop = false;
            // 
            // m_LimitOpenRadio
            // 
            this.m_LimitOpenRadio.BackColor = System.Drawing.SystemColors.Control;
            this.m_LimitOpenRadio.Location = new System.Drawing.Point(109, 8);
            this.m_LimitOpenRadio.Margin = new System.Windows.Forms.Padding(0);
            this.m_LimitOpenRadio.Name = "m_LimitOpenRadio";
            this.m_LimitOpenRadio.Size = new System.Drawing.Size(45, 17);
            this.m_LimitOpenRadio.TabIndex = 12;
            this.m_LimitOpenRadio.TabStop = true;
            this.m_LimitOpenRadio.Text = "Lmo";
            this.m_LimitOpenRadio.UseVisualStyleBackColor = false;
            // 
            // m_LimitRadio
            // 
            this.m_LimitRadio.AutoSize = true;
            this.m_LimitRadio.Location = new System.Drawing.Point(59, 8);
            this.m_LimitRadio.Name = "m_LimitRadio";
            this.m_LimitRadio.Size = new System.Drawing.Size(42, 17);
            this.m_LimitRadio.TabIndex = 10;
            this.m_LimitRadio.TabStop = true;
            this.m_LimitRadio.Text = "Lmt";
            this.m_LimitRadio.UseVisualStyleBackColor = true;
            // 
            // m_MarketRadio
            // 
            this.m_MarketRadio.AutoSize = true;
            this.m_MarketRadio.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.m_MarketRadio.Location = new System.Drawing.Point(9, 8);
            this.m_MarketRadio.Name = "m_MarketRadio";
            this.m_MarketRadio.Size = new System.Drawing.Size(43, 17);
            this.m_MarketRadio.TabIndex = 9;
            this.m_MarketRadio.TabStop = true;
            this.m_MarketRadio.Text = "Mkt";
            this.m_MarketRadio.UseVisualStyleBackColor = true;
            // 
            // OrderTypeEditControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buySellGroupBox);
            this.Controls.Add(this.orderTypeGroupBox);
            this.Name = "OrderTypeEditControl";
            this.Size = new System.Drawing.Size(253, 30);
            this.buySellGroupBox.ResumeLayout(false);
            this.buySellGroupBox.PerformLayout();
            this.orderTypeGroupBox.ResumeLayout(false);
            this.orderTypeGroupBox.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion        
    }
}

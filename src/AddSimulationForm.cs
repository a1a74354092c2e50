/*
 * Shows a dialog where the user enters a simulated trade, an amount and a rate, for one item in
 * one account, and sees the position before the trade, the trade itself and the position after it.
 * The two-argument constructor or SetProperties calls InitializeValues. It fetches the current
 * simulated amount, average rate, principal and last known rate from CoreClient and fills the
 * "before" labels. Each key release in the amount or rate box runs Calc, which reads those boxes
 * and the "before" labels and rewrites the move and "after" labels. Send passes the typed amount
 * and rate to CoreClient.AddSimulation and closes the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Aoc;
using Aoc.CoreLib;
using Aoc.CoreClient;
using Aoc.Core;

namespace Solvelin.Ace.UI
{
	/// <summary>
	/// Summary description for AddSimulationForm.
	/// </summary>
	public class AddSimulationForm : Solvelin.Ace.MziDialog
	{
		/// <summary>
		/// Shows at most two decimals. Calc parses the "before" labels back to numbers, so it works
		/// on these rounded values and not on the raw server fields.
		/// </summary>
		const string Fmt = "{0:0.##}";
		private System.Windows.Forms.Label label1;

		#region Members
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label m_AmountBefore;
		private System.Windows.Forms.Label m_RateBefore;
		private System.Windows.Forms.Label m_ValueBefore;
		private System.Windows.Forms.TextBox m_Amount;
		private System.Windows.Forms.TextBox m_Rate;
		private System.Windows.Forms.Label m_Value;
		private System.Windows.Forms.Label m_ValueAfter;
		private System.Windows.Forms.Label m_Rateafter;
		private System.Windows.Forms.Label m_AmountAfter;
		private System.Windows.Forms.Button m_ButtonSend;
		private System.Windows.Forms.Button m_ButtonCancel;
		/// <summary>
		/// InitializeValues sets m_Item and m_Context, and Send uses them; if Send runs before they
		/// are set, m_Item is null.
		/// </summary>
		Item m_Item;
		/// <summary>
		/// Scales amount*rate into value. It is 0.01 for most items and 1 for stock indexes,
		/// currencies, or items with no info.
		/// </summary>
		double m_Mult = 1.0;
		string m_Context;

		#endregion
		#region Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			// The skin manager is a singleton. Without this unsubscribe it would keep a reference
			// to the form and call its handler after disposal.
			if( disposing )
				AceSkinManager.Instance.CurrentSkinChanged -= new SkinEventHandler(HandleCurrentSkinChanged);

			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.m_AmountBefore = new System.Windows.Forms.Label();
			this.m_RateBefore = new System.Windows.Forms.Label();
			this.m_ValueBefore = new System.Windows.Forms.Label();
			this.m_Amount = new System.Windows.Forms.TextBox();
			this.m_Rate = new System.Windows.Forms.TextBox();
			this.m_Value = new System.Windows.Forms.Label();
			this.m_ValueAfter = new System.Windows.Forms.Label();
			this.m_Rateafter = new System.Windows.Forms.Label();
			this.m_AmountAfter = new System.Windows.Forms.Label();
			this.m_ButtonSend = new System.Windows.Forms.Button();
			this.m_ButtonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(157, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(60, 20);
			this.label1.TabIndex = 0;
			this.label1.Text = "לפני";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(81, 9);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(70, 20);
			this.label2.TabIndex = 1;
			this.label2.Text = "הזנה";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(15, 9);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(60, 20);
			this.label3.TabIndex = 2;
			this.label3.Text = "אחרי";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(240, 32);
			this.label4.Name = "label4";
			this.label4.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.label4.Size = new System.Drawing.Size(40, 20);
			this.label4.TabIndex = 3;
			this.label4.Text = "כמות";
			this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(239, 62);
			this.label5.Name = "label5";
			this.label5.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.label5.Size = new System.Drawing.Size(40, 20);
			this.label5.TabIndex = 4;
			this.label5.Text = "שער";
			this.label5.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(240, 92);
			this.label6.Name = "label6";
			this.label6.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.label6.Size = new System.Drawing.Size(40, 20);
			this.label6.TabIndex = 5;
			this.label6.Text = "שווי בש\"ח";
			this.label6.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// m_AmountBefore
			// 
			this.m_AmountBefore.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_AmountBefore.Location = new System.Drawing.Point(163, 31);
			this.m_AmountBefore.Name = "m_AmountBefore";
			this.m_AmountBefore.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.m_AmountBefore.Size = new System.Drawing.Size(70, 20);
			this.m_AmountBefore.TabIndex = 6;
			this.m_AmountBefore.Text = "    ";
			// 
			// m_RateBefore
			// 
			this.m_RateBefore.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_RateBefore.Location = new System.Drawing.Point(163, 61);
			this.m_RateBefore.Name = "m_RateBefore";
			this.m_RateBefore.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.m_RateBefore.Size = new System.Drawing.Size(70, 20);
			this.m_RateBefore.TabIndex = 7;
			this.m_RateBefore.Text = "    ";
			// 
			// m_ValueBefore
			// 
			this.m_ValueBefore.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_ValueBefore.Location = new System.Drawing.Point(164, 91);
			this.m_ValueBefore.Name = "m_ValueBefore";
			this.m_ValueBefore.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.m_ValueBefore.Size = new System.Drawing.Size(70, 20);
			this.m_ValueBefore.TabIndex = 8;
			this.m_ValueBefore.Text = "    ";
			// 
			// m_Amount
			// 
			this.m_Amount.Location = new System.Drawing.Point(88, 31);
			this.m_Amount.Name = "m_Amount";
			this.m_Amount.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.m_Amount.Size = new System.Drawing.Size(69, 20);
			this.m_Amount.TabIndex = 1;
			this.m_Amount.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_Amount_KeyUp);
			// 
			// m_Rate
			// 
			this.m_Rate.Location = new System.Drawing.Point(88, 61);
			this.m_Rate.Name = "m_Rate";
			this.m_Rate.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.m_Rate.Size = new System.Drawing.Size(69, 20);
			this.m_Rate.TabIndex = 2;
			this.m_Rate.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_Rate_KeyUp);
			// 
			// m_Value
			// 
			this.m_Value.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_Value.Location = new System.Drawing.Point(88, 91);
			this.m_Value.Name = "m_Value";
			this.m_Value.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.m_Value.Size = new System.Drawing.Size(70, 20);
			this.m_Value.TabIndex = 11;
			this.m_Value.Text = "    ";
			// 
			// m_ValueAfter
			// 
			this.m_ValueAfter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_ValueAfter.Location = new System.Drawing.Point(12, 91);
			this.m_ValueAfter.Name = "m_ValueAfter";
			this.m_ValueAfter.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.m_ValueAfter.Size = new System.Drawing.Size(70, 20);
			this.m_ValueAfter.TabIndex = 14;
			this.m_ValueAfter.Text = "    ";
			// 
			// m_Rateafter
			// 
			this.m_Rateafter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_Rateafter.Location = new System.Drawing.Point(12, 61);
			this.m_Rateafter.Name = "m_Rateafter";
			this.m_Rateafter.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.m_Rateafter.Size = new System.Drawing.Size(70, 20);
			this.m_Rateafter.TabIndex = 13;
			this.m_Rateafter.Text = "    ";
			// 
			// m_AmountAfter
			// 
			this.m_AmountAfter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_AmountAfter.Location = new System.Drawing.Point(12, 31);
			this.m_AmountAfter.Name = "m_AmountAfter";
			this.m_AmountAfter.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.m_AmountAfter.Size = new System.Drawing.Size(70, 20);
			this.m_AmountAfter.TabIndex = 12;
			this.m_AmountAfter.Text = "    ";
			// 
			// m_ButtonSend
			// 
			this.m_ButtonSend.Location = new System.Drawing.Point(164, 119);
			this.m_ButtonSend.Name = "m_ButtonSend";
			this.m_ButtonSend.Size = new System.Drawing.Size(70, 23);
			this.m_ButtonSend.TabIndex = 3;
			this.m_ButtonSend.Text = "שלח";
			this.m_ButtonSend.UseVisualStyleBackColor = true;
			this.m_ButtonSend.Click += new System.EventHandler(this.m_ButtonSend_Click);
			// 
			// m_ButtonCancel
			// 
			this.m_ButtonCancel.Location = new System.Drawing.Point(88, 119);
			this.m_ButtonCancel.Name = "m_ButtonCancel";
			this.m_ButtonCancel.Size = new System.Drawing.Size(70, 23);
			this.m_ButtonCancel.TabIndex = 4;
			this.m_ButtonCancel.Text = "בטל";
			this.m_ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_ButtonCancel.UseVisualStyleBackColor = true;
			this.m_ButtonCancel.Click += new System.EventHandler(this.m_ButtonCancel_Click);
			// 
			// AddSimulationForm
			// 
			this.AcceptButton = this.m_ButtonSend;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_ButtonCancel;
			this.ClientSize = new System.Drawing.Size(288, 149);
			this.Controls.Add(this.m_ButtonCancel);
			this.Controls.Add(this.m_ButtonSend);
			this.Controls.Add(this.m_ValueAfter);
			this.Controls.Add(this.m_Rateafter);
			this.Controls.Add(this.m_AmountAfter);
			this.Controls.Add(this.m_Value);
			this.Controls.Add(this.m_Rate);
			this.Controls.Add(this.m_Amount);
			this.Controls.Add(this.m_ValueBefore);
			this.Controls.Add(this.m_RateBefore);
			this.Controls.Add(this.m_AmountBefore);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddSimulationForm";
			this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "הזנת הוראת סימולציה";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.AddSimulationForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public AddSimulationForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		
		public AddSimulationForm(Item item, Context context)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			InitializeValues(item,context);
		}

		/// <summary>
		/// Needs at least two arguments. An argument that is not an Item or a Context becomes null,
		/// and InitializeValues then returns without changing anything.
		/// </summary>
		public override void SetProperties(params object[] props)
		{
			if ( props == null || props.Length < 2 )
			{
				return;
			}
			InitializeValues(props[0] as Item, props[1] as Context);
		}
		
		/// <summary>
		/// This dialog returns no properties.
		/// </summary>
		public override object [] GetProperties( )
		{
			return null;
		}
		
		
		private void InitializeValues(Item item, Context context)
		{
			if (item ==null || context ==null)
				return;

			m_Item = item;
			m_Mult = 0.01;
			ItemInfo itemInfo = CoreClient.Instance.GetItemInfo(item.Symbol, "");
			// Checks the StockIndex and Currency flag bits together. If either bit is set, or the
			// item has no info, the scaling stays at 1.
			if ( itemInfo == null || ((int)itemInfo.ItemType & ((int)ItemType.StockIndex|(int)ItemType.Currency)) != 0)
			{
				m_Mult = 1;
			}
			m_Context = item.GetContextString();
			// When the item carries no context string, the account symbol of the passed context is
			// used.
			if(string.IsNullOrEmpty(m_Context))
			{
				m_Context = context.Symbol;
			}
			if (m_Item == null || m_Context == null)
				return;
			ArrayResponse response;

			response = CoreClient.Instance.GetManyFields(m_Item.Symbol, "simamount,avgsimbuyrate,simprincipal,last_known", m_Context);
			// On a server error the "before" labels are blanked, so Calc parses them as 0.
			if (!string.IsNullOrEmpty(response.Error))
			{
				Logger.WriteError("AddSim: bad response from GetManyFields: {0}", response.Error);
				m_AmountBefore.Text = m_RateBefore.Text = m_ValueBefore.Text = "";
				return;
			}
			// Expects exactly four values, in the order the fields were requested.
			if (response.Values.Count != 4)
			{
				Logger.WriteError( "AddSim: bad response from GetManyFields: {0} vals", response.Values.Count);
				AceMessageBox.Show("שגיאה בהזנת תנועת סימולציה", "שגיאה פנימית");
				return;
			}
			double amount;
			// Any field that cannot be parsed counts as zero.
			if (!double.TryParse(response.Values[0], out amount))
				amount = 0;
			double rate;
			if (!double.TryParse(response.Values[1], out rate))
				rate = 0;
			double value;
			if (!double.TryParse(response.Values[2], out value))
				value = 0;
			
			m_AmountBefore.Text = string.Format(Fmt, amount);
			m_RateBefore.Text = string.Format(Fmt, rate);
			m_ValueBefore.Text = string.Format(Fmt, value);
			string valSpot = response.Values[3];
			// Prefills the rate box with the last known rate, unless it equals the string from
			// R.S("!error!").
			if(valSpot !=R.S("!error!"))
			{
				m_Rate.Text = valSpot;
			}
			Text = string.Format("הזנת הוראת סימולציה ל{0} בחשבון {1}", CoreClient.Instance.GetItemName(item), context["account"]);
		}

		/// <summary>
		/// Runs on every key release. Example with mult 0.01 and before values 100, 50, 50: typing
		/// 50 at rate 60 gives a move of 30, an after-amount of 150, an after-value of 80 and an
		/// after-rate of 53.33.
		/// </summary>
		private void Calc(object sender)
		{
			double amount;
			if (!double.TryParse(m_Amount.Text, out amount))
				amount = 0;
			double rate;
			if (!double.TryParse(m_Rate.Text, out rate))
				rate = 0;
			double amountBefore;
			if (!double.TryParse(m_AmountBefore.Text, out amountBefore))
				amountBefore = 0;
			double rateBefore;
			if (!double.TryParse(m_RateBefore.Text, out rateBefore))
				rateBefore = 0;
			double valueBefore;
			if (!double.TryParse(m_ValueBefore.Text, out valueBefore))
				valueBefore = 0;

			double moveValue = amount*rate * m_Mult;
			double amountAfter = amount + amountBefore;
			double rateAfter = 0;
			double valueAfter = 0;

			// A fully closed position has neither a rate nor a value.
			if ( amountAfter == 0)
			{
				rateAfter = 0;
				valueAfter = 0;
			}
			else  if (amountBefore*amount < 0)
			{
				// The trade opposes the position. Before 100 at 50 and a trade of -30 leave 70,
				// which keeps rate 50. A trade of -150 flips the position to -50, which takes the
				// new rate.
				if ( amountAfter * amountBefore > 0)
				{
					rateAfter = rateBefore;
				}
				if ( amountAfter * amountBefore < 0)
				{
					rateAfter = rate;
				}
				valueAfter = rateAfter * amountAfter * m_Mult;
			}
			else if (amountBefore*amount >= 0)
			{
				// Same direction, or no prior position: the values add, and the rate becomes their
				// weighted average.
				valueAfter = moveValue + valueBefore;
				rateAfter = valueAfter / (amountAfter * m_Mult);
			}

			// The box being typed into is not rewritten, so the user's input is not reformatted
			// under them. Only the other box is normalised.
			if (sender != m_Amount)
				m_Amount.Text = string.Format(Fmt, amount);
			if (sender != m_Rate)
				m_Rate.Text = string.Format(Fmt, rate);
			m_Value.Text =string.Format(Fmt, moveValue);
			m_AmountAfter.Text = string.Format(Fmt, amountAfter);
			m_Rateafter.Text = string.Format(Fmt, rateAfter);
			m_ValueAfter.Text = string.Format(Fmt, valueAfter);
		}

		private void m_ButtonCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void m_ButtonSend_Click(object sender, System.EventArgs e)
		{
			decimal amount;
			if (!decimal.TryParse(m_Amount.Text, out amount))
				amount = 0;
			decimal rate;
			if (!decimal.TryParse(m_Rate.Text, out rate))
				rate = 0;
			// A zero, or any text that cannot be parsed, blocks sending and shows a message.
			if (amount == 0 || rate == 0)
			{
				AceMessageBox.Show("שגיאה בהזנת תנועת סימולציה", "כמות או שער סימולציה לא הוזנו");
				return;
			}
			// Sends 0 for the fourth argument and uses the current local time.
			CoreClient.Instance.AddSimulation(m_Item.Symbol, amount, rate, 0, DateTime.Now, m_Context);
			
			this.Close();
		}

		private void m_Amount_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			Calc(sender);
		}

		private void m_Rate_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			Calc(sender);
		}

		private void AddSimulationForm_Load(object sender, EventArgs e)
		{
			// Dispose removes this handler. OnSkinChanged applies the current skin once at load.
			AceSkinManager.Instance.CurrentSkinChanged += new SkinEventHandler(HandleCurrentSkinChanged);
			OnSkinChanged();
		}

		void HandleCurrentSkinChanged(object sender, SkinEventArgs e)
		{
			OnSkinChanged();
		}

		void OnSkinChanged()
		{
			DrawStyle ds = AceSkinManager.Instance.CurrentSkin.GetDrawStyle(this);
			DrawStyle.ApplyDrawStyle(this,ds);
		}
	}
}

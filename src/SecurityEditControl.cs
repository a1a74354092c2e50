/*
 * Shows a whole-number entry box for a security code next to a label; DecimalDigits is 0 and the
 * format string allows up to fifteen digits.
 */
namespace Solvelin.Ace.UI
{
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;
	using Solvelin.Ace.Core;
	using Aoc.Core;
	using AceControls3;
	using Lanralin.Mos.RIL;
	using Js2.Framework;

    public class SecurityEditControl : UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// Public, so an owning form can read and set the entered code on this box directly.
        /// </summary>
        public Janus.Windows.GridEX.EditControls.NumericEditBox m_SecCodeTextBox;

        public event SecuritySelectedHandler SecuritySelected;

        int				 m_SecCode = 0;
        string			 m_SecName;

        public SecurityEditControl()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.m_SecCodeTextBox = new Janus.Windows.GridEX.EditControls.NumericEditBox();
            this.label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_SecCodeTextBox
            // 
            this.m_SecCodeTextBox.BorderStyle = Janus.Windows.GridEX.BorderStyle.Solid;
            this.m_SecCodeTextBox.DecimalDigits = 0;
            this.m_SecCodeTextBox.FormatString = "###############";
            this.m_SecCodeTextBox.Location = new System.Drawing.Point(3, 3);
            this.m_SecCodeTextBox.Name = "m_SecCodeTextBox";
            this.m_SecCodeTextBox.Size = new System.Drawing.Size(71, 20);
            this.m_SecCodeTextBox.TabIndex = 3;
            this.m_SecCodeTextBox.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(80, 6);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(54, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "מספר נ\"ע";
            // 
            // SecurityEditControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.m_SecCodeTextBox);
            this.Controls.Add(this.label3);
            this.Name = "SecurityEditControl";
            this.Size = new System.Drawing.Size(133, 27);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}

using System.Windows.Forms;

namespace Solvelin.Ace.UI
{
    partial class AccountEditControl
    {
        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
			this.label2 = new System.Windows.Forms.Label();
            this.m_AccountTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(86, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 13);
            this.label2.TabIndex = 31;
            this.label2.Text = "חשבון";
            // 
            // m_AccountTextBox
            // 
            this.m_AccountTextBox.Location = new System.Drawing.Point(6, 16);
            this.m_AccountTextBox.Name = "m_AccountTextBox";
            this.m_AccountTextBox.ReadOnly = true;
            this.m_AccountTextBox.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.m_AccountTextBox.Size = new System.Drawing.Size(120, 20);
            this.m_AccountTextBox.TabIndex = 32;
            this.m_AccountTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // AccountEditControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.m_AccountTextBox);
			this.Controls.Add(this.label2);
            this.Name = "AccountEditControl";
            this.Size = new System.Drawing.Size(129, 39);
            this.ResumeLayout (false);
            this.PerformLayout();
        }

        #endregion

        private Label label2;
        public TextBox m_AccountTextBox;
    }
}

using System.Windows.Forms;

namespace Solvelin.Ace.UI
{
    partial class DeleteOrdersDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.m_OrdersListView = new System.Windows.Forms.ListView();
            this.OrderId = new System.Windows.Forms.ColumnHeader();
            this.symbol = new System.Windows.Forms.ColumnHeader();
            this.name = new System.Windows.Forms.ColumnHeader();
            this.order = new System.Windows.Forms.ColumnHeader();
            this.suborder = new System.Windows.Forms.ColumnHeader();
            this.amount = new System.Windows.Forms.ColumnHeader();
            this.rate = new System.Windows.Forms.ColumnHeader();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.m_NoBtn = new System.Windows.Forms.Button();
            this.m_YesBtn = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_OrdersListView
            // 
            this.m_OrdersListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.OrderId,
            this.symbol,
            this.name,
            this.order,
            this.suborder,
            this.amount,
            this.rate});
            this.m_OrdersListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_OrdersListView.Location = new System.Drawing.Point(0, 0);
            this.m_OrdersListView.Name = "m_OrdersListView";
            this.m_OrdersListView.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.m_OrdersListView.RightToLeftLayout = true;
            this.m_OrdersListView.Size = new System.Drawing.Size(564, 116);
            this.m_OrdersListView.TabIndex = 0;
            this.m_OrdersListView.UseCompatibleStateImageBehavior = false;
            this.m_OrdersListView.View = System.Windows.Forms.View.Details;
            // 
            // OrderId
            // 
            this.OrderId.Text = "מספר הוראה";
            this.OrderId.Width = 85;
            // 
            // symbol
            // 
            this.symbol.Text = "מספר נייר";
            this.symbol.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.symbol.Width = 85;
            // 
            // name
            // 
            this.name.Text = "נייר";
            this.name.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.name.Width = 90;
            // 
            // order
            // 
            this.order.Text = "פקודה";
            this.order.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.order.Width = 70;
            // 
            // suborder
            // 
            this.suborder.Text = "סוג פקודה";
            this.suborder.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.suborder.Width = 70;
            // 
            // amount
            // 
            this.amount.Text = "כמות";
            this.amount.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.amount.Width = 80;
            // 
            // rate
            // 
            this.rate.Text = "מחיר";
            this.rate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.rate.Width = 80;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.m_OrdersListView);
            this.splitContainer1.Panel1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.m_NoBtn);
            this.splitContainer1.Panel2.Controls.Add(this.m_YesBtn);
            this.splitContainer1.Panel2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.splitContainer1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.splitContainer1.Size = new System.Drawing.Size(564, 162);
            this.splitContainer1.SplitterDistance = 116;
            this.splitContainer1.TabIndex = 1;
            // 
            // m_NoBtn
            // 
            this.m_NoBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_NoBtn.Location = new System.Drawing.Point(399, 7);
            this.m_NoBtn.Name = "m_NoBtn";
            this.m_NoBtn.Size = new System.Drawing.Size(75, 23);
            this.m_NoBtn.TabIndex = 1;
            this.m_NoBtn.Text = "לא";
            this.m_NoBtn.UseVisualStyleBackColor = true;
            this.m_NoBtn.Click += new System.EventHandler(this.m_NoBtn_Click);
            // 
            // m_YesBtn
            // 
            this.m_YesBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_YesBtn.Location = new System.Drawing.Point(480, 7);
            this.m_YesBtn.Name = "m_YesBtn";
            this.m_YesBtn.Size = new System.Drawing.Size(75, 23);
            this.m_YesBtn.TabIndex = 0;
            this.m_YesBtn.Text = "כן";
            this.m_YesBtn.UseVisualStyleBackColor = true;
            this.m_YesBtn.Click += new System.EventHandler(this.m_YesBtn_Click);
            // 
            // DeleteOrdersDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(564, 162);
            this.Controls.Add(this.splitContainer1);
            this.MinimumSize = new System.Drawing.Size(350, 150);
            this.Name = "DeleteOrdersDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "מחיקת הוראות";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private ListView m_OrdersListView;
        private ColumnHeader OrderId;
        private ColumnHeader symbol;
        private ColumnHeader name;
        private ColumnHeader order;
        private ColumnHeader suborder;
        private ColumnHeader amount;
        private ColumnHeader rate;
        private SplitContainer splitContainer1;
        private Button m_NoBtn;
        private Button m_YesBtn;
    }
}

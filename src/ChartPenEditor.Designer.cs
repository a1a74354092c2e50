namespace Solvelin.Ace.UI
{
	partial class ChartPenEditor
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

		private void InitializeComponent()
		{
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.m_StudiesList = new System.Windows.Forms.ListBox();
			this.m_ColorsGroupBox = new System.Windows.Forms.GroupBox();
			this.m_GraphName4 = new System.Windows.Forms.Label();
			this.m_GraphName3 = new System.Windows.Forms.Label();
			this.m_GraphName2 = new System.Windows.Forms.Label();
			this.m_GraphName1 = new System.Windows.Forms.Label();
			this.m_TotalResetBtn = new System.Windows.Forms.Button();
			this.m_CancelBtn = new System.Windows.Forms.Button();
			this.m_OkBtn = new System.Windows.Forms.Button();
			this.m_ColorPicker4 = new ColorPicker();
			this.m_ColorPicker3 = new ColorPicker();
			this.m_ColorPicker2 = new ColorPicker();
			this.m_ColorPicker1 = new ColorPicker();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.m_ColorsGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.m_StudiesList);
			this.splitContainer1.Panel1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.m_ColorsGroupBox);
			this.splitContainer1.Panel2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.splitContainer1.Size = new System.Drawing.Size(415, 221);
			this.splitContainer1.SplitterDistance = 157;
			this.splitContainer1.TabIndex = 0;
			// 
			// m_StudiesList
			// 
			this.m_StudiesList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_StudiesList.FormattingEnabled = true;
			this.m_StudiesList.Location = new System.Drawing.Point(3, 12);
			this.m_StudiesList.Name = "m_StudiesList";
			this.m_StudiesList.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.m_StudiesList.Size = new System.Drawing.Size(142, 197);
			this.m_StudiesList.TabIndex = 0;
			this.m_StudiesList.SelectedIndexChanged += new System.EventHandler(this.m_StudiesList_SelectedIndexChanged);
			// 
			// m_ColorsGroupBox
			// 
			this.m_ColorsGroupBox.Controls.Add(this.m_GraphName4);
			this.m_ColorsGroupBox.Controls.Add(this.m_GraphName3);
			this.m_ColorsGroupBox.Controls.Add(this.m_GraphName2);
			this.m_ColorsGroupBox.Controls.Add(this.m_GraphName1);
			this.m_ColorsGroupBox.Controls.Add(this.m_TotalResetBtn);
			this.m_ColorsGroupBox.Controls.Add(this.m_CancelBtn);
			this.m_ColorsGroupBox.Controls.Add(this.m_OkBtn);
			this.m_ColorsGroupBox.Controls.Add(this.m_ColorPicker4);
			this.m_ColorsGroupBox.Controls.Add(this.m_ColorPicker3);
			this.m_ColorsGroupBox.Controls.Add(this.m_ColorPicker2);
			this.m_ColorsGroupBox.Controls.Add(this.m_ColorPicker1);
			this.m_ColorsGroupBox.Location = new System.Drawing.Point(12, 12);
			this.m_ColorsGroupBox.Name = "m_ColorsGroupBox";
			this.m_ColorsGroupBox.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.m_ColorsGroupBox.Size = new System.Drawing.Size(240, 203);
			this.m_ColorsGroupBox.TabIndex = 0;
			this.m_ColorsGroupBox.TabStop = false;
			this.m_ColorsGroupBox.Text = "צבעים";
			// 
			// m_GraphName4
			// 
			this.m_GraphName4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_GraphName4.Location = new System.Drawing.Point(137, 134);
			this.m_GraphName4.Name = "m_GraphName4";
			this.m_GraphName4.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.m_GraphName4.Size = new System.Drawing.Size(84, 17);
			this.m_GraphName4.TabIndex = 10;
			this.m_GraphName4.Text = "גרף4";
			// 
			// m_GraphName3
			// 
			this.m_GraphName3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_GraphName3.Location = new System.Drawing.Point(137, 97);
			this.m_GraphName3.Name = "m_GraphName3";
			this.m_GraphName3.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.m_GraphName3.Size = new System.Drawing.Size(84, 17);
			this.m_GraphName3.TabIndex = 9;
			this.m_GraphName3.Text = "גרף3";
			// 
			// m_GraphName2
			// 
			this.m_GraphName2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_GraphName2.Location = new System.Drawing.Point(137, 58);
			this.m_GraphName2.Name = "m_GraphName2";
			this.m_GraphName2.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.m_GraphName2.Size = new System.Drawing.Size(84, 17);
			this.m_GraphName2.TabIndex = 8;
			this.m_GraphName2.Text = "גרף2";
			// 
			// m_GraphName1
			// 
			this.m_GraphName1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_GraphName1.Location = new System.Drawing.Point(137, 22);
			this.m_GraphName1.Name = "m_GraphName1";
			this.m_GraphName1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.m_GraphName1.Size = new System.Drawing.Size(84, 17);
			this.m_GraphName1.TabIndex = 7;
			this.m_GraphName1.Text = "גרף1";
			// 
			// m_TotalResetBtn
			// 
			this.m_TotalResetBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_TotalResetBtn.Location = new System.Drawing.Point(14, 174);
			this.m_TotalResetBtn.Name = "m_TotalResetBtn";
			this.m_TotalResetBtn.Size = new System.Drawing.Size(54, 23);
			this.m_TotalResetBtn.TabIndex = 6;
			this.m_TotalResetBtn.Text = "אפס";
			this.m_TotalResetBtn.UseVisualStyleBackColor = true;
			this.m_TotalResetBtn.Click += new System.EventHandler(this.m_TotalResetBtn_Click);
			// 
			// m_CancelBtn
			// 
			this.m_CancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_CancelBtn.Location = new System.Drawing.Point(104, 174);
			this.m_CancelBtn.Name = "m_CancelBtn";
			this.m_CancelBtn.Size = new System.Drawing.Size(54, 23);
			this.m_CancelBtn.TabIndex = 5;
			this.m_CancelBtn.Text = "בטל";
			this.m_CancelBtn.UseVisualStyleBackColor = true;
			this.m_CancelBtn.Click += new System.EventHandler(this.m_CancelBtn_Click);
			// 
			// m_OkBtn
			// 
			this.m_OkBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_OkBtn.Location = new System.Drawing.Point(167, 174);
			this.m_OkBtn.Name = "m_OkBtn";
			this.m_OkBtn.Size = new System.Drawing.Size(54, 23);
			this.m_OkBtn.TabIndex = 4;
			this.m_OkBtn.Text = "אשר";
			this.m_OkBtn.UseVisualStyleBackColor = true;
			this.m_OkBtn.Click += new System.EventHandler(this.m_OkBtn_Click);
			// 
			// m_ColorPicker4
			// 
			this.m_ColorPicker4.BackColor = System.Drawing.SystemColors.Window;
			this.m_ColorPicker4.Context = null;
			this.m_ColorPicker4.ForeColor = System.Drawing.SystemColors.WindowText;
			this.m_ColorPicker4.Location = new System.Drawing.Point(14, 131);
			this.m_ColorPicker4.Name = "m_ColorPicker4";
			this.m_ColorPicker4.ReadOnly = false;
			this.m_ColorPicker4.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.m_ColorPicker4.Size = new System.Drawing.Size(117, 20);
			this.m_ColorPicker4.TabIndex = 3;
			this.m_ColorPicker4.Text = "White";
			this.m_ColorPicker4.Value = System.Drawing.Color.White;
			this.m_ColorPicker4.ValueChanged += new System.EventHandler(this.m_ColorPicker4_ValueChanged);
			// 
			// m_ColorPicker3
			// 
			this.m_ColorPicker3.BackColor = System.Drawing.SystemColors.Window;
			this.m_ColorPicker3.Context = null;
			this.m_ColorPicker3.ForeColor = System.Drawing.SystemColors.WindowText;
			this.m_ColorPicker3.Location = new System.Drawing.Point(14, 94);
			this.m_ColorPicker3.Name = "m_ColorPicker3";
			this.m_ColorPicker3.ReadOnly = false;
			this.m_ColorPicker3.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.m_ColorPicker3.Size = new System.Drawing.Size(117, 20);
			this.m_ColorPicker3.TabIndex = 2;
			this.m_ColorPicker3.Text = "White";
			this.m_ColorPicker3.Value = System.Drawing.Color.White;
			this.m_ColorPicker3.ValueChanged += new System.EventHandler(this.m_ColorPicker3_ValueChanged);
			// 
			// m_ColorPicker2
			// 
			this.m_ColorPicker2.BackColor = System.Drawing.SystemColors.Window;
			this.m_ColorPicker2.Context = null;
			this.m_ColorPicker2.ForeColor = System.Drawing.SystemColors.WindowText;
			this.m_ColorPicker2.Location = new System.Drawing.Point(14, 55);
			this.m_ColorPicker2.Name = "m_ColorPicker2";
			this.m_ColorPicker2.ReadOnly = false;
			this.m_ColorPicker2.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.m_ColorPicker2.Size = new System.Drawing.Size(117, 20);
			this.m_ColorPicker2.TabIndex = 1;
			this.m_ColorPicker2.Text = "White";
			this.m_ColorPicker2.Value = System.Drawing.Color.White;
			this.m_ColorPicker2.ValueChanged += new System.EventHandler(this.m_ColorPicker2_ValueChanged);
			// 
			// m_ColorPicker1
			// 
			this.m_ColorPicker1.BackColor = System.Drawing.SystemColors.Window;
			this.m_ColorPicker1.Context = null;
			this.m_ColorPicker1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.m_ColorPicker1.Location = new System.Drawing.Point(14, 19);
			this.m_ColorPicker1.Name = "m_ColorPicker1";
			this.m_ColorPicker1.ReadOnly = false;
			this.m_ColorPicker1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.m_ColorPicker1.Size = new System.Drawing.Size(117, 20);
			this.m_ColorPicker1.TabIndex = 0;
			this.m_ColorPicker1.Text = "White";
			this.m_ColorPicker1.Value = System.Drawing.Color.White;
			this.m_ColorPicker1.ValueChanged += new System.EventHandler(this.m_ColorPicker1_ValueChanged);
			// 
			// ChartPenEditor
			// 
			this.AcceptButton = this.m_OkBtn;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_CancelBtn;
			this.ClientSize = new System.Drawing.Size(415, 221);
			this.Controls.Add(this.splitContainer1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ChartPenEditor";
			this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "צבעי גרף";
			this.TopMost = true;
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.m_ColorsGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.ListBox m_StudiesList;
		private ColorPicker m_ColorPicker1;
		private System.Windows.Forms.GroupBox m_ColorsGroupBox;
		private ColorPicker m_ColorPicker4;
		private ColorPicker m_ColorPicker3;
		private ColorPicker m_ColorPicker2;
		private System.Windows.Forms.Button m_OkBtn;
		private System.Windows.Forms.Button m_CancelBtn;
		private System.Windows.Forms.Button m_TotalResetBtn;
		private System.Windows.Forms.Label m_GraphName4;
		private System.Windows.Forms.Label m_GraphName3;
		private System.Windows.Forms.Label m_GraphName2;
		private System.Windows.Forms.Label m_GraphName1;
	}
}

/*
 * A details control for mutual-fund securities, exposed through the MziControl attribute for
 * real-time use. The constructor builds the designer layout, then re-anchors LTPanel to the top
 * right with scrolling enabled, and hooks drag events that are passed on to a parent
 * AceRTControlBase. InitializeRTLables binds each value label to a field descriptor looked up by
 * name through CoreClient, and does this only once per instance.
 */
using System.Windows.Forms;
using Aoc.Core;

namespace Solvelin.Ace.UI
{
    [MziControl("פרטים לקרנות נאמנות", "הצגת פרטים לנייר מסוג קרנות נאמנות ", "__DetailsIcon.png", MziControlUsage.RealTime)]
    public class LTRTDetailsMutualFunds : LTRTDetailsBase
    {
        public LTRTDetailsMutualFunds()
            : base()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so these docking, size and anchor settings override
            // the designer layout rather than being overwritten by it.
            AnchorToTopRight();

            this.DragDrop += new DragEventHandler(LTRTDetailsMutualFunds_DragDrop);
            this.DragEnter += new DragEventHandler(LTRTDetailsMutualFunds_DragEnter);
            this.DragLeave += new System.EventHandler(this.LTRTDetailsMutualFunds_DragLeave);
            this.DragOver += new DragEventHandler(LTRTDetailsMutualFunds_DragOver);
            
            groupBox1.BorderStyle = BorderStyle.FixedSingle;
        }

        /// <summary>
        /// Undocks LTPanel and fixes it at the current client size, so the contents keep their size
        /// instead of stretching with the control; AutoScroll lets the control scroll its contents
        /// when it becomes smaller.
        /// </summary>
        private void AnchorToTopRight()
        {
            LTPanel.Dock = DockStyle.None;
            LTPanel.Size = ClientSize;
            LTPanel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            AutoScroll = true;
        }

        #region Drag And Drop
        /// <summary>
        /// Each drag handler forwards the event only when the control sits directly inside an
        /// AceRTControlBase; under any other parent the event is dropped here.
        /// </summary>
        private void LTRTDetailsMutualFunds_DragOver(object sender, DragEventArgs e)
        {
            AceRTControlBase dispatchingParent = Parent as AceRTControlBase;
            if (dispatchingParent != null)
            {
                DragEventsDispatcher.DispatchDragOver(this, dispatchingParent, e);
            }
        }

        private void LTRTDetailsMutualFunds_DragLeave(object sender, System.EventArgs e)
        {
            AceRTControlBase dispatchingParent = Parent as AceRTControlBase;
            if (dispatchingParent != null)
            {
                DragEventsDispatcher.DispatchDragLeave(this, dispatchingParent, e);
            }
        }
        
        private void LTRTDetailsMutualFunds_DragEnter(object sender, DragEventArgs e)
        {
            AceRTControlBase dispatchingParent = Parent as AceRTControlBase;
            if (dispatchingParent != null)
            {
                DragEventsDispatcher.DispatchDragEnter(this, dispatchingParent, e);
            }
        }

        private void LTRTDetailsMutualFunds_DragDrop(object sender, DragEventArgs e)
        {
            AceRTControlBase dispatchingParent = Parent as AceRTControlBase;
            if (dispatchingParent != null)
            {
                DragEventsDispatcher.DispatchDragDrop(this, dispatchingParent, e);
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// A non-null Field on fundsManagerRTLable is taken to mean all eleven labels are already
        /// bound, so repeated calls do not fetch the descriptors again; every lookup passes an
        /// empty second argument.
        /// </summary>
        public override void InitializeRTLables()
        {
            if (fundsManagerRTLable.Field != null)
            {
                return;
            }

            fundsManagerRTLable.Field = CoreClient.GetFieldInfo("fund_manager", "");
            investmentPolicyRTLable.Field = CoreClient.GetFieldInfo("fund_super_title", "");
            mainBranchRTLable.Field = CoreClient.GetFieldInfo("fund_primary_sector", "");
            secondaryBranchRTLable.Field = CoreClient.GetFieldInfo("fund_secondary_sector", "");

            // The lower group holds the rate values: update date, base, last, bid, ask, change and
            // percent change.
            lastUpdateRTLable.Field = CoreClient.GetFieldInfo("last_rate_date", "");
            baseRateRTLable.Field = CoreClient.GetFieldInfo("Base", "");
            lastRateRTLable.Field = CoreClient.GetFieldInfo("LastTrade", "");
            buyRateRTLable.Field = CoreClient.GetFieldInfo("Bid", "");
            sellRateRTLable.Field = CoreClient.GetFieldInfo("Ask", "");
            changeRTLable.Field = CoreClient.GetFieldInfo("Change", "");
            changePercentRTLable.Field = CoreClient.GetFieldInfo("PercentChange", "");
        }
        #endregion

        /// <summary>
        /// Builds the fund-description rows on mutualFundPanel and nests the rate grid in groupBox1
        /// at (9, 89); layout is suspended while children are added, and MinimumSize equals the 365
        /// by 207 design size.
        /// </summary>
        private void InitializeComponent()
        {
            mutualFundPanel = new LTPanel();
            groupBox1 = new LTPanel();
            label1 = new LTLabel();
            baseRateRTLable = new LTRTLabel();
            lastUpdateRTLable = new LTRTLabel();
            label8 = new LTLabel();
            label13 = new LTLabel();
            label9 = new LTLabel();
            label12 = new LTLabel();
            label10 = new LTLabel();
            sellRateRTLable = new LTRTLabel();
            changeRTLable = new LTRTLabel();
            changePercentRTLable = new LTRTLabel();
            buyRateRTLable = new LTRTLabel();
            lastRateRTLable = new LTRTLabel();
            label11 = new LTLabel();
            label2 = new LTLabel();
            secondaryBranchRTLable = new LTRTLabel();
            fundsManagerRTLable = new LTRTLabel();
            label3 = new LTLabel();
            label4 = new LTLabel();
            label5 = new LTLabel();
            investmentPolicyRTLable = new LTRTLabel();
            mainBranchRTLable = new LTRTLabel();
            mutualFundPanel.SuspendLayout();
            groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mutualFundPanel
            // 
            this.mutualFundPanel.BackColor = System.Drawing.Color.Transparent;
            this.mutualFundPanel.LTControls.Add(this.groupBox1);
            this.mutualFundPanel.LTControls.Add(this.label2);
            this.mutualFundPanel.LTControls.Add(this.secondaryBranchRTLable);
            this.mutualFundPanel.LTControls.Add(this.fundsManagerRTLable);
            this.mutualFundPanel.LTControls.Add(this.label3);
            this.mutualFundPanel.LTControls.Add(this.label4);
            this.mutualFundPanel.LTControls.Add(this.label5);
            this.mutualFundPanel.LTControls.Add(this.investmentPolicyRTLable);
            this.mutualFundPanel.LTControls.Add(this.mainBranchRTLable);
            this.mutualFundPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mutualFundPanel.Location = new System.Drawing.Point(0, 0);
            this.mutualFundPanel.Name = "mutualFundPanel";
            this.mutualFundPanel.Size = new System.Drawing.Size(365, 207);
            this.mutualFundPanel.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.LTControls.Add(this.label1);
            this.groupBox1.LTControls.Add(this.baseRateRTLable);
            this.groupBox1.LTControls.Add(this.lastUpdateRTLable);
            this.groupBox1.LTControls.Add(this.label8);
            this.groupBox1.LTControls.Add(this.label13);
            this.groupBox1.LTControls.Add(this.label9);
            this.groupBox1.LTControls.Add(this.label12);
            this.groupBox1.LTControls.Add(this.label10);
            this.groupBox1.LTControls.Add(this.sellRateRTLable);
            this.groupBox1.LTControls.Add(this.changeRTLable);
            this.groupBox1.LTControls.Add(this.changePercentRTLable);
            this.groupBox1.LTControls.Add(this.buyRateRTLable);
            this.groupBox1.LTControls.Add(this.lastRateRTLable);
            this.groupBox1.LTControls.Add(this.label11);
            this.groupBox1.Location = new System.Drawing.Point(9, 89);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(352, 108);
            this.groupBox1.TabIndex = 8;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(261, 79);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(74, 13);
            this.label1.TabIndex = 14;
            this.label1.Text = "שער בסיס";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // baseRateRTLable
            // 
            this.baseRateRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.baseRateRTLable.ForeColor = System.Drawing.Color.Black;
            this.baseRateRTLable.Location = new System.Drawing.Point(181, 79);
            this.baseRateRTLable.Name = "baseRateRTLable";
            this.baseRateRTLable.Size = new System.Drawing.Size(72, 14);
            this.baseRateRTLable.TabIndex = 15;
            this.baseRateRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lastUpdateRTLable
            // 
            this.lastUpdateRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lastUpdateRTLable.ForeColor = System.Drawing.Color.Black;
            this.lastUpdateRTLable.Location = new System.Drawing.Point(181, 16);
            this.lastUpdateRTLable.Name = "lastUpdateRTLable";
            this.lastUpdateRTLable.Size = new System.Drawing.Size(72, 14);
            this.lastUpdateRTLable.TabIndex = 16;
            this.lastUpdateRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(261, 16);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(74, 13);
            this.label8.TabIndex = 17;
            this.label8.Text = "תאריך עדכון";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(261, 58);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(74, 13);
            this.label13.TabIndex = 18;
            this.label13.Text = "שער קניה";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(261, 37);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(74, 13);
            this.label9.TabIndex = 19;
            this.label9.Text = "שער פדיון";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(97, 37);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(74, 13);
            this.label12.TabIndex = 20;
            this.label12.Text = "שינוי";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(97, 58);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(74, 13);
            this.label10.TabIndex = 21;
            this.label10.Text = "שינוי ב-%\u200F";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // sellRateRTLable
            // 
            this.sellRateRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sellRateRTLable.ForeColor = System.Drawing.Color.Black;
            this.sellRateRTLable.Location = new System.Drawing.Point(181, 37);
            this.sellRateRTLable.Name = "sellRateRTLable";
            this.sellRateRTLable.Size = new System.Drawing.Size(72, 14);
            this.sellRateRTLable.TabIndex = 22;
            this.sellRateRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // changeRTLable
            // 
            this.changeRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.changeRTLable.ForeColor = System.Drawing.Color.Black;
            this.changeRTLable.Location = new System.Drawing.Point(17, 37);
            this.changeRTLable.Name = "changeRTLable";
            this.changeRTLable.Size = new System.Drawing.Size(72, 14);
            this.changeRTLable.TabIndex = 23;
            this.changeRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // changePercentRTLable
            // 
            this.changePercentRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.changePercentRTLable.ForeColor = System.Drawing.Color.Black;
            this.changePercentRTLable.Location = new System.Drawing.Point(17, 58);
            this.changePercentRTLable.Name = "changePercentRTLable";
            this.changePercentRTLable.Size = new System.Drawing.Size(72, 14);
            this.changePercentRTLable.TabIndex = 24;
            this.changePercentRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // buyRateRTLable
            // 
            this.buyRateRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.buyRateRTLable.ForeColor = System.Drawing.Color.Black;
            this.buyRateRTLable.Location = new System.Drawing.Point(181, 58);
            this.buyRateRTLable.Name = "buyRateRTLable";
            this.buyRateRTLable.Size = new System.Drawing.Size(72, 14);
            this.buyRateRTLable.TabIndex = 25;
            this.buyRateRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lastRateRTLable
            // 
            this.lastRateRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lastRateRTLable.ForeColor = System.Drawing.Color.Black;
            this.lastRateRTLable.Location = new System.Drawing.Point(17, 16);
            this.lastRateRTLable.Name = "lastRateRTLable";
            this.lastRateRTLable.Size = new System.Drawing.Size(72, 14);
            this.lastRateRTLable.TabIndex = 26;
            this.lastRateRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(97, 16);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(74, 13);
            this.label11.TabIndex = 27;
            this.label11.Text = "שער אחרון";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(249, 73);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(93, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "ענף משני";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // secondaryBranchRTLable
            // 
            this.secondaryBranchRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.secondaryBranchRTLable.ForeColor = System.Drawing.Color.Black;
            this.secondaryBranchRTLable.Location = new System.Drawing.Point(23, 72);
            this.secondaryBranchRTLable.Name = "secondaryBranchRTLable";
            this.secondaryBranchRTLable.Size = new System.Drawing.Size(224, 14);
            this.secondaryBranchRTLable.TabIndex = 1;
            this.secondaryBranchRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // fundsManagerRTLable
            // 
            this.fundsManagerRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.fundsManagerRTLable.ForeColor = System.Drawing.Color.Black;
            this.fundsManagerRTLable.Location = new System.Drawing.Point(23, 6);
            this.fundsManagerRTLable.Name = "fundsManagerRTLable";
            this.fundsManagerRTLable.Size = new System.Drawing.Size(224, 14);
            this.fundsManagerRTLable.TabIndex = 2;
            this.fundsManagerRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(249, 7);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(93, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "מנהל הקרן";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(249, 51);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(93, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "ענף ראשי";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(249, 29);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(93, 13);
            this.label5.TabIndex = 5;
            this.label5.Text = "מדיניות השקעות";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // investmentPolicyRTLable
            // 
            this.investmentPolicyRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.investmentPolicyRTLable.ForeColor = System.Drawing.Color.Black;
            this.investmentPolicyRTLable.Location = new System.Drawing.Point(23, 28);
            this.investmentPolicyRTLable.Name = "investmentPolicyRTLable";
            this.investmentPolicyRTLable.Size = new System.Drawing.Size(224, 14);
            this.investmentPolicyRTLable.TabIndex = 6;
            this.investmentPolicyRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // mainBranchRTLable
            // 
            this.mainBranchRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.mainBranchRTLable.ForeColor = System.Drawing.Color.Black;
            this.mainBranchRTLable.Location = new System.Drawing.Point(23, 50);
            this.mainBranchRTLable.Name = "mainBranchRTLable";
            this.mainBranchRTLable.Size = new System.Drawing.Size(224, 14);
            this.mainBranchRTLable.TabIndex = 7;
            this.mainBranchRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // LTRTDetailsMutualFunds
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.LTControls.Add(this.mutualFundPanel);
            this.MinimumSize = new System.Drawing.Size(365, 207);
            this.Name = "LTRTDetailsMutualFunds";
            this.Size = new System.Drawing.Size(365, 207);
            this.mutualFundPanel.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Fields ending in RTLable are the value boxes bound in InitializeRTLables; the numbered
        /// label fields hold fixed captions only.
        /// </summary>
        private Solvelin.Ace.UI.LTPanel mutualFundPanel;
        private LTPanel groupBox1;
        private LTLabel label2;
        private LTRTLabel secondaryBranchRTLable;
        private LTRTLabel fundsManagerRTLable;
        private LTLabel label3;
        private LTLabel label4;
        private LTLabel label5;
        private LTRTLabel investmentPolicyRTLable;
        private LTRTLabel mainBranchRTLable;
        private Solvelin.Ace.UI.LTLabel label1;
        private Solvelin.Ace.UI.LTRTLabel baseRateRTLable;
        private Solvelin.Ace.UI.LTRTLabel lastUpdateRTLable;
        private Solvelin.Ace.UI.LTLabel label8;
        private Solvelin.Ace.UI.LTLabel label13;
        private Solvelin.Ace.UI.LTLabel label9;
        private Solvelin.Ace.UI.LTLabel label12;
        private Solvelin.Ace.UI.LTLabel label10;
        private Solvelin.Ace.UI.LTRTLabel sellRateRTLable;
        private Solvelin.Ace.UI.LTRTLabel changeRTLable;
        private Solvelin.Ace.UI.LTRTLabel changePercentRTLable;
        private Solvelin.Ace.UI.LTRTLabel buyRateRTLable;
        private Solvelin.Ace.UI.LTRTLabel lastRateRTLable;
        private Solvelin.Ace.UI.LTLabel label11;

    }
}

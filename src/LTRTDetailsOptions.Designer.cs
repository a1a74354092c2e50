using Solvelin.Ace.BaseUI;
using VisualControls;
using Solvelin.Ace.BaseObjects;
using Solvelin.Ace.Facade.Types;


namespace Solvelin.Ace.UI
{
    public partial class LTRTDetailsOptions : LTRTDetailsBase
    {
        /// <summary>
        /// Builds every panel at 525x250; the four scenario tables share one location, so only one
        /// should show at a time.
        /// </summary>
        private void InitializeComponent()
        {
            this.label17 = new Solvelin.Ace.UI.LTLabel();
            this.tableLayoutPanel5 = new Solvelin.Ace.UI.LTPanel();
            this.rtLabel11 = new LTRTLabel();
            this.rtLabel12 = new LTRTLabel();
            this.recentOptionPanel = new Solvelin.Ace.UI.LTPanel();
            this.acePanel1 = new Solvelin.Ace.UI.LTPanel();
            this.stateRTLable = new LTRTLabel();
            this.dealsPanel = new Solvelin.Ace.UI.LTPanel();
            this.dealsRTLable = new LTRTLabel();
            this.volumeRTLable = new LTRTLabel();
            this.exValRTLable = new LTRTLabel();
            this.label55 = new Solvelin.Ace.UI.LTLabel();
            this.label133 = new Solvelin.Ace.UI.LTLabel();
            this.label53 = new Solvelin.Ace.UI.LTLabel();
            this.exMoveRTLable = new LTRTLabel();
            this.phaseLable = new LTLabel();
            this.minMoveRTLable = new LTRTLabel();
            this.diffPercentBeforeYesterdayRTLable = new LTRTLabel();
            this.label60 = new Solvelin.Ace.UI.LTLabel();
            this.openPositionRTLable = new LTRTLabel();
            this.label63 = new Solvelin.Ace.UI.LTLabel();
            this.label65 = new Solvelin.Ace.UI.LTLabel();
            this.baseLable = new LTLabel();
            this.label73 = new Solvelin.Ace.UI.LTLabel();
            this.baseRTLable = new LTRTLabel();
            this.label71 = new Solvelin.Ace.UI.LTLabel();
            this.phaseRTLable = new LTRTLabel();
            this.recentBookPanel = new Solvelin.Ace.UI.LTPanel();
            this.buyQuantity3RTLable = new Solvelin.Ace.UI.LTRTLabel();
            this.buyQuantity2RTLable = new Solvelin.Ace.UI.LTRTLabel();
            this.buyQuantity1RTLable = new Solvelin.Ace.UI.LTRTLabel();
            this.buyRate3RTLable = new Solvelin.Ace.UI.LTRTLabel();
            this.buyRate2RTLable = new Solvelin.Ace.UI.LTRTLabel();
            this.buyRate1RTLable = new Solvelin.Ace.UI.LTRTLabel();
            this.sellRate3RTLable = new Solvelin.Ace.UI.LTRTLabel();
            this.sellRate2RTLable = new Solvelin.Ace.UI.LTRTLabel();
            this.sellRate1RTLable = new Solvelin.Ace.UI.LTRTLabel();
            this.sellQuantity3RTLable = new Solvelin.Ace.UI.LTRTLabel();
            this.sellQuantity2RTLable = new Solvelin.Ace.UI.LTRTLabel();
            this.sellQuantity1RTLable = new Solvelin.Ace.UI.LTRTLabel();
            this.label85 = new Solvelin.Ace.UI.LTLabel();
            this.label86 = new Solvelin.Ace.UI.LTLabel();
            this.label87 = new Solvelin.Ace.UI.LTLabel();
            this.quantityBuyLable = new Solvelin.Ace.UI.LTLabel();
            this.label88 = new Solvelin.Ace.UI.LTLabel();
            this.label89 = new Solvelin.Ace.UI.LTLabel();
            this.quantitySellLable = new Solvelin.Ace.UI.LTLabel();
            this.expiredPanel = new Solvelin.Ace.UI.LTPanel();
            this.label1 = new Solvelin.Ace.UI.LTLabel();
            this.expiredDaysRTLable = new LTRTLabel();
            this.timeLable = new LTLabel();
            this.expiredDateRTLable = new LTRTLabel();
            this.updateTimeRTLable = new LTRTLabel();
            this.label69 = new Solvelin.Ace.UI.LTLabel();
            this.label75 = new Solvelin.Ace.UI.LTLabel();
            this.panelRadioButtons = new Solvelin.Ace.UI.LTPanel();
            this.borderPanel = new Solvelin.Ace.UI.LTPanel();
            this.calcDataRadioButton = new System.Windows.Forms.RadioButton();
            this.recentRadioButton = new System.Windows.Forms.RadioButton();
            this.calculatedDataPutCallPanel = new Solvelin.Ace.UI.LTPanel();
            this.groupBox2 = new Solvelin.Ace.UI.LTPanel();
            this.volumePutCallRTLable = new LTRTLabel();
            this.dealsPutCallRTLable = new LTRTLabel();
            this.label5 = new Solvelin.Ace.UI.LTLabel();
            this.returnPutCallRTLable = new LTRTLabel();
            this.label4 = new Solvelin.Ace.UI.LTLabel();
            this.label3 = new Solvelin.Ace.UI.LTLabel();
            this.groupBox1 = new Solvelin.Ace.UI.LTPanel();
            this.label74 = new Solvelin.Ace.UI.LTLabel();
            this.sellRateRTLable = new LTRTLabel();
            this.lastRateRTLable = new LTRTLabel();
            this.label19 = new Solvelin.Ace.UI.LTLabel();
            this.label18 = new Solvelin.Ace.UI.LTLabel();
            this.baseRateRTLable = new LTRTLabel();
            this.label16 = new Solvelin.Ace.UI.LTLabel();
            this.buyRateRTLable = new LTRTLabel();
            this.calcDataGroupBox = new Solvelin.Ace.UI.LTPanel();
            this.rtLabel94 = new LTRTLabel();
            this.scenarioGroupBox = new Solvelin.Ace.UI.LTPanel();
            this.scenario13_24TableLayout = new Solvelin.Ace.UI.LTPanel();

            this.scenario18RTLable = new LTRTLabel();
            this.scenario23RTLable = new LTRTLabel();
            this.scenario22RTLable = new LTRTLabel();
            this.scenario21RTLable = new LTRTLabel();
            this.scenario20RTLable = new LTRTLabel();
            this.scenario19RTLable = new LTRTLabel();
            this.scenario13RTLable = new LTRTLabel();
            this.scenario14RTLable = new LTRTLabel();
            this.scenario15RTLable = new LTRTLabel();
            this.scenario16RTLable = new LTRTLabel();
            this.scenario17RTLable = new LTRTLabel();
            this.label26 = new Solvelin.Ace.UI.LTLabel();
            this.label27 = new Solvelin.Ace.UI.LTLabel();
            this.label28 = new Solvelin.Ace.UI.LTLabel();
            this.label29 = new Solvelin.Ace.UI.LTLabel();
            this.label30 = new Solvelin.Ace.UI.LTLabel();
            this.label31 = new Solvelin.Ace.UI.LTLabel();
            this.label32 = new Solvelin.Ace.UI.LTLabel();
            this.label33 = new Solvelin.Ace.UI.LTLabel();
            this.label34 = new Solvelin.Ace.UI.LTLabel();
            this.label35 = new Solvelin.Ace.UI.LTLabel();
            this.scenario24RTLable = new LTRTLabel();
            this.label36 = new Solvelin.Ace.UI.LTLabel();
            this.label37 = new Solvelin.Ace.UI.LTLabel();
            this.scenario37_44TableLayout = new Solvelin.Ace.UI.LTPanel();
            this.scenario37RTLable = new LTRTLabel();
            this.scenario38RTLable = new LTRTLabel();
            this.scenario39RTLable = new LTRTLabel();
            this.scenario40RTLable = new LTRTLabel();
            this.label38 = new Solvelin.Ace.UI.LTLabel();
            this.label39 = new Solvelin.Ace.UI.LTLabel();
            this.label40 = new Solvelin.Ace.UI.LTLabel();
            this.label46 = new Solvelin.Ace.UI.LTLabel();
            this.scenario44RTLable = new LTRTLabel();
            this.scenario43RTLable = new LTRTLabel();
            this.label42 = new Solvelin.Ace.UI.LTLabel();
            this.label45 = new Solvelin.Ace.UI.LTLabel();
            this.scenario42RTLable = new LTRTLabel();
            this.label48 = new Solvelin.Ace.UI.LTLabel();
            this.scenario41RTLable = new LTRTLabel();
            this.label41 = new Solvelin.Ace.UI.LTLabel();
            this.label47 = new Solvelin.Ace.UI.LTLabel();
            this.marketValueRTLable = new LTRTLabel();
            this.scenario25_36RadioBtn = new System.Windows.Forms.RadioButton();
            this.scenario37_44RadioBtn = new System.Windows.Forms.RadioButton();
            this.scenario13_24RadioBtn = new System.Windows.Forms.RadioButton();
            this.scenario1_12RadioBtn = new System.Windows.Forms.RadioButton();
            this.maxCollateralsRTLable = new LTRTLabel();
            this.label25 = new Solvelin.Ace.UI.LTLabel();
            this.scenario1_12TableLayout = new Solvelin.Ace.UI.LTPanel();
            this.scenario6RTLable = new LTRTLabel();
            this.scenario11RTLable = new LTRTLabel();
            this.scenario10RTLable = new LTRTLabel();
            this.scenario9RTLable = new LTRTLabel();
            this.scenario8RTLable = new LTRTLabel();
            this.scenario7RTLable = new LTRTLabel();
            this.scenario1RTLable = new LTRTLabel();
            this.scenario2RTLable = new LTRTLabel();
            this.scenario3RTLable = new LTRTLabel();
            this.scenario4RTLable = new LTRTLabel();
            this.scenario5RTLable = new LTRTLabel();
            this.label6 = new Solvelin.Ace.UI.LTLabel();
            this.label8 = new Solvelin.Ace.UI.LTLabel();
            this.label9 = new Solvelin.Ace.UI.LTLabel();
            this.label10 = new Solvelin.Ace.UI.LTLabel();
            this.label11 = new Solvelin.Ace.UI.LTLabel();
            this.label12 = new Solvelin.Ace.UI.LTLabel();
            this.label13 = new Solvelin.Ace.UI.LTLabel();
            this.label20 = new Solvelin.Ace.UI.LTLabel();
            this.label21 = new Solvelin.Ace.UI.LTLabel();
            this.label22 = new Solvelin.Ace.UI.LTLabel();
            this.scenario12RTLable = new LTRTLabel();
            this.label23 = new Solvelin.Ace.UI.LTLabel();
            this.label24 = new Solvelin.Ace.UI.LTLabel();
            this.rtLabel18 = new LTRTLabel();
            this.futureCalcDataPanel = new Solvelin.Ace.UI.LTPanel();
            this.groupBox3 = new Solvelin.Ace.UI.LTPanel();
            this.fVolumeRTLabel = new LTRTLabel();
            this.fDealsRTLabel = new LTRTLabel();
            this.label62 = new Solvelin.Ace.UI.LTLabel();
            this.fReturnRTLabel = new LTRTLabel();
            this.label70 = new Solvelin.Ace.UI.LTLabel();
            this.label72 = new Solvelin.Ace.UI.LTLabel();
            this.groupBox5 = new Solvelin.Ace.UI.LTPanel();
            this.rtLabel56 = new LTRTLabel();
            this.groupBox6 = new Solvelin.Ace.UI.LTPanel();
            this.rtLabel67 = new LTRTLabel();
            this.panel1 = new Solvelin.Ace.UI.LTPanel();
            this.groupBox4 = new Solvelin.Ace.UI.LTPanel();
            this.rtLabel1 = new LTRTLabel();
            this.rtLabel2 = new LTRTLabel();
            this.label76 = new Solvelin.Ace.UI.LTLabel();
            this.rtLabel3 = new LTRTLabel();
            this.label77 = new Solvelin.Ace.UI.LTLabel();
            this.label78 = new Solvelin.Ace.UI.LTLabel();
            this.groupBox7 = new Solvelin.Ace.UI.LTPanel();
            this.tableLayoutPanel4 = new Solvelin.Ace.UI.LTPanel();
            this.rtLabel4 = new LTRTLabel();
            this.rtLabel5 = new LTRTLabel();
            this.label79 = new Solvelin.Ace.UI.LTLabel();
            this.label80 = new Solvelin.Ace.UI.LTLabel();
            this.rtLabel6 = new LTRTLabel();
            this.label81 = new Solvelin.Ace.UI.LTLabel();
            this.rtLabel7 = new LTRTLabel();
            this.rtLabel8 = new LTRTLabel();
            this.rtLabel9 = new LTRTLabel();
            this.label82 = new Solvelin.Ace.UI.LTLabel();
            this.label83 = new Solvelin.Ace.UI.LTLabel();
            this.label84 = new Solvelin.Ace.UI.LTLabel();
            this.rtLabel10 = new LTRTLabel();
            this.groupBox8 = new Solvelin.Ace.UI.LTPanel();


            this.quantityRTLable = new Solvelin.Ace.UI.LTRTLabel();
            this.lastPercentRTLable = new Solvelin.Ace.UI.LTRTLabel();
            this.label109 = new Solvelin.Ace.UI.LTLabel();
            this.timeRTLable = new Solvelin.Ace.UI.LTRTLabel();
            this.avgPercentRTLable = new Solvelin.Ace.UI.LTRTLabel();
            this.avgRTLable = new Solvelin.Ace.UI.LTRTLabel();
            this.jamboRTLable = new Solvelin.Ace.UI.LTRTLabel();
            this.last1PercentRTLable = new Solvelin.Ace.UI.LTRTLabel();
            this.lowPercentRTLable = new Solvelin.Ace.UI.LTRTLabel();
            this.lowRTLable = new Solvelin.Ace.UI.LTRTLabel();
            this.highPercentRTLable = new Solvelin.Ace.UI.LTRTLabel();
            this.highRTLable = new Solvelin.Ace.UI.LTRTLabel();
            this.openPercentRTLable = new Solvelin.Ace.UI.LTRTLabel();
            this.label90 = new Solvelin.Ace.UI.LTLabel();
            this.label91 = new Solvelin.Ace.UI.LTLabel();
            this.label103 = new Solvelin.Ace.UI.LTLabel();
            this.label104 = new Solvelin.Ace.UI.LTLabel();
            this.label105 = new Solvelin.Ace.UI.LTLabel();
            this.label106 = new Solvelin.Ace.UI.LTLabel();
            this.label108 = new Solvelin.Ace.UI.LTLabel();
            this.openRTLable = new Solvelin.Ace.UI.LTRTLabel();
            this.lastRTLable = new Solvelin.Ace.UI.LTRTLabel();
            this.last2PercentRTLable = new Solvelin.Ace.UI.LTRTLabel();
            this.last1RTLable = new Solvelin.Ace.UI.LTRTLabel();
            this.last2RTLable = new Solvelin.Ace.UI.LTRTLabel();
            this.vegaRTLable = new LTRTLabel();
            this.omegaRTLable = new LTRTLabel();
            this.deltaRTLable = new LTRTLabel();
            this.bAndSValueRTLable = new LTRTLabel();
            this.tetaRTLable = new LTRTLabel();
            this.gamaRTLable = new LTRTLabel();
            this.diffRateBSRTLable = new LTRTLabel();
            this.standardDevRTLable = new LTRTLabel();
            this.cpRateRTLable = new LTRTLabel();
            this.collateralsRTLable = new LTRTLabel();
            this.label57 = new Solvelin.Ace.UI.LTLabel();
            this.label58 = new Solvelin.Ace.UI.LTLabel();
            this.label59 = new Solvelin.Ace.UI.LTLabel();
            this.label67 = new Solvelin.Ace.UI.LTLabel();
            this.omegaLable = new LTLabel();
            this.label66 = new Solvelin.Ace.UI.LTLabel();
            this.label68 = new Solvelin.Ace.UI.LTLabel();
            this.label43 = new Solvelin.Ace.UI.LTLabel();
            this.label64 = new Solvelin.Ace.UI.LTLabel();
            this.label44 = new Solvelin.Ace.UI.LTLabel();
            this.scenario25_36TableLayout = new Solvelin.Ace.UI.LTPanel();
            this.scenario29RTLable = new LTRTLabel();
            this.label102 = new Solvelin.Ace.UI.LTLabel();
            this.label101 = new Solvelin.Ace.UI.LTLabel();
            this.scenario36RTLable = new LTRTLabel();
            this.label100 = new Solvelin.Ace.UI.LTLabel();
            this.label99 = new Solvelin.Ace.UI.LTLabel();
            this.label98 = new Solvelin.Ace.UI.LTLabel();
            this.label97 = new Solvelin.Ace.UI.LTLabel();
            this.label96 = new Solvelin.Ace.UI.LTLabel();
            this.label95 = new Solvelin.Ace.UI.LTLabel();
            this.label94 = new Solvelin.Ace.UI.LTLabel();
            this.label93 = new Solvelin.Ace.UI.LTLabel();
            this.label92 = new Solvelin.Ace.UI.LTLabel();
            this.label61 = new Solvelin.Ace.UI.LTLabel();
            this.scenario28RTLable = new LTRTLabel();
            this.scenario27RTLable = new LTRTLabel();
            this.scenario26RTLable = new LTRTLabel();
            this.scenario25RTLable = new LTRTLabel();
            this.scenario31RTLable = new LTRTLabel();
            this.scenario32RTLable = new LTRTLabel();
            this.scenario33RTLable = new LTRTLabel();
            this.scenario34RTLable = new LTRTLabel();
            this.scenario35RTLable = new LTRTLabel();
            this.scenario30RTLable = new LTRTLabel();

            this.fNeededIncreaseRTLabel = new LTRTLabel();
            this.fCalcRateRTLabel = new LTRTLabel();
            this.label49 = new LTLabel();
            this.label50 = new LTLabel();
            this.fPrecentageRTLabel = new LTRTLabel();
            this.label51 = new LTLabel();
            this.fIntrestRTLabel = new LTRTLabel();
            this.fExpectedIndexRTLabel = new LTRTLabel();
            this.fDiffBSRateRTLabel = new LTRTLabel();
            this.label52 = new LTLabel();
            this.label54 = new LTLabel();
            this.label56 = new LTLabel();
            this.fBaseRateRTLabel = new LTRTLabel();
            this.fLastRateRTLabel = new LTRTLabel();
            this.fLast2RateRTLabel = new LTRTLabel();
            this.fSellRateRTLabel = new LTRTLabel();
            this.label113 = new LTLabel();
            this.label14 = new LTLabel();
            this.label7 = new LTLabel();
            this.fHighRateRTLabel = new LTRTLabel();
            this.label134 = new LTLabel();
            this.fLowRateRTLabel = new LTRTLabel();
            this.fOpenRateRTLabel = new LTRTLabel();
            this.fLast1RateRTLabel = new LTRTLabel();
            this.fBuyRateRTLabel = new LTRTLabel();
            this.label128 = new LTLabel();
            this.label127 = new LTLabel();
            this.label126 = new LTLabel();
            this.label2 = new LTLabel();
            this.label15 = new LTLabel();
            this.tableLayoutPanel5.SuspendLayout();
            this.recentOptionPanel.SuspendLayout();
            this.acePanel1.SuspendLayout();
            this.dealsPanel.SuspendLayout();
            this.recentBookPanel.SuspendLayout();
            this.expiredPanel.SuspendLayout();
            this.panelRadioButtons.SuspendLayout();
            this.calculatedDataPutCallPanel.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.calcDataGroupBox.SuspendLayout();
            this.scenarioGroupBox.SuspendLayout();
            this.scenario13_24TableLayout.SuspendLayout();
            this.scenario37_44TableLayout.SuspendLayout();
            this.scenario1_12TableLayout.SuspendLayout();
            this.futureCalcDataPanel.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.scenario25_36TableLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(97, 11);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(33, 14);
            this.label17.TabIndex = 0;
            this.label17.Text = "בסיס";
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.LTControls.Add(this.rtLabel11, 1, 0);
            this.tableLayoutPanel5.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.Size = new System.Drawing.Size(200, 100);
            this.tableLayoutPanel5.TabIndex = 0;
            // 
            // rtLabel11
            // 
            this.rtLabel11.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.rtLabel11.ForeColor = System.Drawing.Color.Black;
            this.rtLabel11.Location = new System.Drawing.Point(103, 0);
            this.rtLabel11.Name = "rtLabel11";
            this.rtLabel11.Size = new System.Drawing.Size(72, 14);
            this.rtLabel11.TabIndex = 0;
            this.rtLabel11.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // rtLabel12
            // 
            this.rtLabel12.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.rtLabel12.ForeColor = System.Drawing.Color.Black;
            this.rtLabel12.Location = new System.Drawing.Point(103, 14);
            this.rtLabel12.Name = "rtLabel12";
            this.rtLabel12.Size = new System.Drawing.Size(72, 14);
            this.rtLabel12.TabIndex = 0;
            this.rtLabel12.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            #region PanelRadioButtons
            // 
            // panelRadioButtons
            // 
            this.panelRadioButtons.BackColor = System.Drawing.Color.Transparent;
            this.panelRadioButtons.LTControls.Add(this.borderPanel);
            this.panelRadioButtons.Controls.Add(this.calcDataRadioButton);
            this.panelRadioButtons.Controls.Add(this.recentRadioButton);
            this.panelRadioButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelRadioButtons.Location = new System.Drawing.Point(0, 0);
            this.panelRadioButtons.Name = "panelRadioButtons";
            this.panelRadioButtons.Size = new System.Drawing.Size(525, 23);
            this.panelRadioButtons.TabIndex = 4;

            //
            // borderPanel
            // 
            this.borderPanel.BackColor = System.Drawing.Color.Transparent;
            this.borderPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.borderPanel.Location = new System.Drawing.Point(0, 19);
            this.borderPanel.Name = "borderPanel";
            this.borderPanel.Size = new System.Drawing.Size(525, 4);
            this.borderPanel.TabIndex = 0;
			//
			//  calcDataRadioButton
			// 
			this.calcDataRadioButton.Location = new System.Drawing.Point(324, 1);
			this.calcDataRadioButton.Name = "calcDataRadioButton";
			this.calcDataRadioButton.Size = new System.Drawing.Size(109, 22);
			this.calcDataRadioButton.TabIndex = 1;
			this.calcDataRadioButton.TabStop = true;
			this.calcDataRadioButton.Text = "נתונים מחושבים";
			// 
			//  recentRadioButton - עדכני!
			// 
			this.recentRadioButton.Location = new System.Drawing.Point(455, 1);
			this.recentRadioButton.Name = "recentRadioButton";
			this.recentRadioButton.Size = new System.Drawing.Size(56, 22);
			this.recentRadioButton.TabIndex = 2;
			this.recentRadioButton.TabStop = true;
			this.recentRadioButton.Text = "עדכני";

            #endregion


            #region CalculatedDataPutCallPanel
            // 
            // calculatedDataPutCallPanel
            // 
            this.calculatedDataPutCallPanel.BackColor = System.Drawing.Color.Transparent;
            this.calculatedDataPutCallPanel.LTControls.Add(this.groupBox2);
            this.calculatedDataPutCallPanel.LTControls.Add(this.groupBox1);
            this.calculatedDataPutCallPanel.LTControls.Add(this.calcDataGroupBox);
            this.calculatedDataPutCallPanel.LTControls.Add(this.scenarioGroupBox);
            this.calculatedDataPutCallPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.calculatedDataPutCallPanel.Location = new System.Drawing.Point(0, 45);
            this.calculatedDataPutCallPanel.Name = "calculatedDataPutCallPanel";
            this.calculatedDataPutCallPanel.Size = new System.Drawing.Size(525, 205);
            this.calculatedDataPutCallPanel.TabIndex = 0;

            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.Color.Transparent;
            this.groupBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.groupBox2.LTControls.Add(this.volumePutCallRTLable);
            this.groupBox2.LTControls.Add(this.dealsPutCallRTLable);
            this.groupBox2.LTControls.Add(this.label5);
            this.groupBox2.LTControls.Add(this.returnPutCallRTLable);
            this.groupBox2.LTControls.Add(this.label4);
            this.groupBox2.LTControls.Add(this.label3);
            this.groupBox2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox2.Location = new System.Drawing.Point(389, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(133, 79);
            this.groupBox2.TabIndex = 0;
            // 
            // volumePutCallRTLable
            // 
            this.volumePutCallRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.volumePutCallRTLable.ForeColor = System.Drawing.Color.Black;
            this.volumePutCallRTLable.Location = new System.Drawing.Point(7, 9);
            this.volumePutCallRTLable.Name = "volumePutCallRTLable";
            this.volumePutCallRTLable.Size = new System.Drawing.Size(70, 14);
            this.volumePutCallRTLable.TabIndex = 0;
            this.volumePutCallRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // dealsPutCallRTLable
            // 
            this.dealsPutCallRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dealsPutCallRTLable.ForeColor = System.Drawing.Color.Black;
            this.dealsPutCallRTLable.Location = new System.Drawing.Point(7, 29);
            this.dealsPutCallRTLable.Name = "dealsPutCallRTLable";
            this.dealsPutCallRTLable.Size = new System.Drawing.Size(70, 14);
            this.dealsPutCallRTLable.TabIndex = 1;
            this.dealsPutCallRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(82, 29);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(47, 14);
            this.label5.TabIndex = 2;
            this.label5.Text = "עסקאות";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // returnPutCallRTLable
            // 
            this.returnPutCallRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.returnPutCallRTLable.ForeColor = System.Drawing.Color.Black;
            this.returnPutCallRTLable.Location = new System.Drawing.Point(7, 49);
            this.returnPutCallRTLable.Name = "returnPutCallRTLable";
            this.returnPutCallRTLable.Size = new System.Drawing.Size(70, 14);
            this.returnPutCallRTLable.TabIndex = 3;
            this.returnPutCallRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(82, 9);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(47, 14);
            this.label4.TabIndex = 4;
            this.label4.Text = "מחזור";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(82, 49);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(47, 14);
            this.label3.TabIndex = 5;
            this.label3.Text = "תמורה";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.LTControls.Add(this.label74);
            this.groupBox1.LTControls.Add(this.sellRateRTLable);
            this.groupBox1.LTControls.Add(this.lastRateRTLable);
            this.groupBox1.LTControls.Add(this.label19);
            this.groupBox1.LTControls.Add(this.label18);
            this.groupBox1.LTControls.Add(this.baseRateRTLable);
            this.groupBox1.LTControls.Add(this.label16);
            this.groupBox1.LTControls.Add(this.buyRateRTLable);
            this.groupBox1.Location = new System.Drawing.Point(233, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(150, 79);
            this.groupBox1.TabIndex = 1;
            // 
            // label74
            // 
            this.label74.Location = new System.Drawing.Point(96, 9);
            this.label74.Name = "label74";
            this.label74.Size = new System.Drawing.Size(39, 14);
            this.label74.TabIndex = 0;
            this.label74.Text = "בסיס";
            this.label74.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // sellRateRTLable
            // 
            this.sellRateRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sellRateRTLable.ForeColor = System.Drawing.Color.Black;
            this.sellRateRTLable.Location = new System.Drawing.Point(20, 58);
            this.sellRateRTLable.Name = "sellRateRTLable";
            this.sellRateRTLable.Size = new System.Drawing.Size(70, 14);
            this.sellRateRTLable.TabIndex = 1;
            this.sellRateRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lastRateRTLable
            // 
            this.lastRateRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lastRateRTLable.ForeColor = System.Drawing.Color.Black;
            this.lastRateRTLable.Location = new System.Drawing.Point(20, 25);
            this.lastRateRTLable.Name = "lastRateRTLable";
            this.lastRateRTLable.Size = new System.Drawing.Size(70, 14);
            this.lastRateRTLable.TabIndex = 2;
            this.lastRateRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(96, 58);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(39, 14);
            this.label19.TabIndex = 3;
            this.label19.Text = "מכירה";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(96, 25);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(39, 14);
            this.label18.TabIndex = 4;
            this.label18.Text = "אחרון";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // baseRateRTLable
            // 
            this.baseRateRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.baseRateRTLable.Location = new System.Drawing.Point(20, 9);
            this.baseRateRTLable.Name = "baseRateRTLable";
            this.baseRateRTLable.Size = new System.Drawing.Size(70, 14);
            this.baseRateRTLable.TabIndex = 5;
            this.baseRateRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(96, 42);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(39, 14);
            this.label16.TabIndex = 6;
            this.label16.Text = "קניה";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // buyRateRTLable
            // 
            this.buyRateRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.buyRateRTLable.Location = new System.Drawing.Point(20, 42);
            this.buyRateRTLable.Name = "buyRateRTLable";
            this.buyRateRTLable.Size = new System.Drawing.Size(70, 14);
            this.buyRateRTLable.TabIndex = 7;
            this.buyRateRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // calcDataGroupBox
            // 
            this.calcDataGroupBox.BackColor = System.Drawing.Color.Transparent;
            this.calcDataGroupBox.LTControls.Add(this.vegaRTLable);
            this.calcDataGroupBox.LTControls.Add(this.omegaRTLable);
            this.calcDataGroupBox.LTControls.Add(this.deltaRTLable);
            this.calcDataGroupBox.LTControls.Add(this.bAndSValueRTLable);
            this.calcDataGroupBox.LTControls.Add(this.tetaRTLable);
            this.calcDataGroupBox.LTControls.Add(this.gamaRTLable);
            this.calcDataGroupBox.LTControls.Add(this.diffRateBSRTLable);
            this.calcDataGroupBox.LTControls.Add(this.standardDevRTLable);
            this.calcDataGroupBox.LTControls.Add(this.cpRateRTLable);
            this.calcDataGroupBox.LTControls.Add(this.collateralsRTLable);
            this.calcDataGroupBox.LTControls.Add(this.label57);
            this.calcDataGroupBox.LTControls.Add(this.label58);
            this.calcDataGroupBox.LTControls.Add(this.label59);
            this.calcDataGroupBox.LTControls.Add(this.label67);
            this.calcDataGroupBox.LTControls.Add(this.omegaLable);
            this.calcDataGroupBox.LTControls.Add(this.label66);
            this.calcDataGroupBox.LTControls.Add(this.label68);
            this.calcDataGroupBox.LTControls.Add(this.label43);
            this.calcDataGroupBox.LTControls.Add(this.label64);
            this.calcDataGroupBox.LTControls.Add(this.label44);
            this.calcDataGroupBox.LTControls.Add(this.rtLabel94);
            this.calcDataGroupBox.Location = new System.Drawing.Point(233, 81);
            this.calcDataGroupBox.Name = "calcDataGroupBox";
            this.calcDataGroupBox.Size = new System.Drawing.Size(289, 119);
            this.calcDataGroupBox.TabIndex = 2;
            this.calcDataGroupBox.Text = "נתונים מחושבים";
            // 
            // rtLabel94
            // 
            this.rtLabel94.ForeColor = System.Drawing.Color.Black;
            this.rtLabel94.Location = new System.Drawing.Point(288, 4);
            this.rtLabel94.Name = "rtLabel94";
            this.rtLabel94.Size = new System.Drawing.Size(0, 14);
            this.rtLabel94.TabIndex = 1;
            this.rtLabel94.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // scenarioGroupBox
            // 
            this.scenarioGroupBox.BackColor = System.Drawing.Color.Transparent;
            this.scenarioGroupBox.Controls.Add(this.scenario25_36RadioBtn);
            this.scenarioGroupBox.Controls.Add(this.scenario37_44RadioBtn);
            this.scenarioGroupBox.Controls.Add(this.scenario13_24RadioBtn);
            this.scenarioGroupBox.Controls.Add(this.scenario1_12RadioBtn);
            this.scenarioGroupBox.LTControls.Add(this.maxCollateralsRTLable);
            this.scenarioGroupBox.LTControls.Add(this.label25);
            this.scenarioGroupBox.LTControls.Add(this.rtLabel18);
            this.scenarioGroupBox.LTControls.Add(this.scenario25_36TableLayout);
            this.scenarioGroupBox.LTControls.Add(this.scenario1_12TableLayout);
            this.scenarioGroupBox.LTControls.Add(this.scenario13_24TableLayout);
            this.scenarioGroupBox.LTControls.Add(this.scenario37_44TableLayout);
            this.scenarioGroupBox.Location = new System.Drawing.Point(3, 0);
            this.scenarioGroupBox.Name = "scenarioGroupBox";
            this.scenarioGroupBox.Size = new System.Drawing.Size(227, 200);
            this.scenarioGroupBox.TabIndex = 3;
            this.scenarioGroupBox.Text = "תרחישים";
            // 
            //scenario13_24TableLayout
            // 
            this.scenario13_24TableLayout.LTControls.Add(this.scenario18RTLable, 0, 5);
            this.scenario13_24TableLayout.LTControls.Add(this.scenario23RTLable, 3, 4);
            this.scenario13_24TableLayout.LTControls.Add(this.scenario22RTLable, 3, 3);
            this.scenario13_24TableLayout.LTControls.Add(this.scenario21RTLable, 3, 2);
            this.scenario13_24TableLayout.LTControls.Add(this.scenario20RTLable, 3, 1);
            this.scenario13_24TableLayout.LTControls.Add(this.scenario19RTLable, 3, 0);
            this.scenario13_24TableLayout.LTControls.Add(this.scenario13RTLable, 1, 0);
            this.scenario13_24TableLayout.LTControls.Add(this.scenario14RTLable, 1, 1);
            this.scenario13_24TableLayout.LTControls.Add(this.scenario15RTLable, 1, 2);
            this.scenario13_24TableLayout.LTControls.Add(this.scenario16RTLable, 1, 3);
            this.scenario13_24TableLayout.LTControls.Add(this.scenario17RTLable, 1, 4);
            this.scenario13_24TableLayout.LTControls.Add(this.label26, 0, 3);
            this.scenario13_24TableLayout.LTControls.Add(this.label27, 0, 2);
            this.scenario13_24TableLayout.LTControls.Add(this.label28, 0, 1);
            this.scenario13_24TableLayout.LTControls.Add(this.label29, 2, 4);
            this.scenario13_24TableLayout.LTControls.Add(this.label30, 0, 4);
            this.scenario13_24TableLayout.LTControls.Add(this.label31, 2, 1);
            this.scenario13_24TableLayout.LTControls.Add(this.label32, 2, 0);
            this.scenario13_24TableLayout.LTControls.Add(this.label33, 0, 0);
            this.scenario13_24TableLayout.LTControls.Add(this.label34, 2, 3);
            this.scenario13_24TableLayout.LTControls.Add(this.label35, 2, 2);
            this.scenario13_24TableLayout.LTControls.Add(this.scenario24RTLable, 2, 5);
            this.scenario13_24TableLayout.LTControls.Add(this.label36, 1, 5);
            this.scenario13_24TableLayout.LTControls.Add(this.label37, 0, 5);
            this.scenario13_24TableLayout.Location = new System.Drawing.Point(5, 39);
            this.scenario13_24TableLayout.Name = "scenario13_24TableLayout";
            this.scenario13_24TableLayout.Size = new System.Drawing.Size(220, 129);
            this.scenario13_24TableLayout.TabIndex = 0;
            // 
            // scenario18RTLable
            // 
            this.scenario18RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario18RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario18RTLable.Location = new System.Drawing.Point(114, 105);
            this.scenario18RTLable.Name = "scenario18RTLable";
            this.scenario18RTLable.Size = new System.Drawing.Size(70, 14);
            this.scenario18RTLable.TabIndex = 0;
            this.scenario18RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // scenario23RTLable
            // 
            this.scenario23RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario23RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario23RTLable.Location = new System.Drawing.Point(3, 84);
            this.scenario23RTLable.Name = "scenario23RTLable";
            this.scenario23RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario23RTLable.TabIndex = 1;
            this.scenario23RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // scenario22RTLable
            // 
            this.scenario22RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario22RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario22RTLable.Location = new System.Drawing.Point(3, 63);
            this.scenario22RTLable.Name = "scenario22RTLable";
            this.scenario22RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario22RTLable.TabIndex = 2;
            this.scenario22RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // scenario21RTLable
            // 
            this.scenario21RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario21RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario21RTLable.Location = new System.Drawing.Point(3, 42);
            this.scenario21RTLable.Name = "scenario21RTLable";
            this.scenario21RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario21RTLable.TabIndex = 3;
            this.scenario21RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // scenario20RTLable
            // 
            this.scenario20RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario20RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario20RTLable.Location = new System.Drawing.Point(3, 21);
            this.scenario20RTLable.Name = "scenario20RTLable";
            this.scenario20RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario20RTLable.TabIndex = 4;
            this.scenario20RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // scenario19RTLable
            // 
            this.scenario19RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario19RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario19RTLable.Location = new System.Drawing.Point(3, 0);
            this.scenario19RTLable.Name = "scenario19RTLable";
            this.scenario19RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario19RTLable.TabIndex = 5;
            this.scenario19RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // scenario13RTLable
            // 
            this.scenario13RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario13RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario13RTLable.Location = new System.Drawing.Point(114, 0);
            this.scenario13RTLable.Name = "scenario13RTLable";
            this.scenario13RTLable.Size = new System.Drawing.Size(70, 14);
            this.scenario13RTLable.TabIndex = 6;
            this.scenario13RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // scenario14RTLable
            // 
            this.scenario14RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario14RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario14RTLable.Location = new System.Drawing.Point(114, 21);
            this.scenario14RTLable.Name = "scenario14RTLable";
            this.scenario14RTLable.Size = new System.Drawing.Size(70, 14);
            this.scenario14RTLable.TabIndex = 7;
            this.scenario14RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // scenario15RTLable
            // 
            this.scenario15RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario15RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario15RTLable.Location = new System.Drawing.Point(114, 42);
            this.scenario15RTLable.Name = "scenario15RTLable";
            this.scenario15RTLable.Size = new System.Drawing.Size(70, 14);
            this.scenario15RTLable.TabIndex = 8;
            this.scenario15RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // scenario16RTLable
            // 
            this.scenario16RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario16RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario16RTLable.Location = new System.Drawing.Point(114, 63);
            this.scenario16RTLable.Name = "scenario16RTLable";
            this.scenario16RTLable.Size = new System.Drawing.Size(70, 14);
            this.scenario16RTLable.TabIndex = 9;
            this.scenario16RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // scenario17RTLable
            // 
            this.scenario17RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario17RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario17RTLable.Location = new System.Drawing.Point(114, 84);
            this.scenario17RTLable.Name = "scenario17RTLable";
            this.scenario17RTLable.Size = new System.Drawing.Size(70, 14);
            this.scenario17RTLable.TabIndex = 10;
            this.scenario17RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label26
            // 
            this.label26.Location = new System.Drawing.Point(198, 63);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(19, 14);
            this.label26.TabIndex = 11;
            this.label26.Text = "16";
            // 
            // label27
            // 
            this.label27.Location = new System.Drawing.Point(198, 42);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(19, 14);
            this.label27.TabIndex = 12;
            this.label27.Text = "15";
            // 
            // label28
            // 
            this.label28.Location = new System.Drawing.Point(198, 21);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(19, 14);
            this.label28.TabIndex = 13;
            this.label28.Text = "14";
            // 
            // label29
            // 
            this.label29.Location = new System.Drawing.Point(88, 84);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(19, 14);
            this.label29.TabIndex = 14;
            this.label29.Text = "23";
            // 
            // label30
            // 
            this.label30.Location = new System.Drawing.Point(198, 84);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(19, 14);
            this.label30.TabIndex = 15;
            this.label30.Text = "17";
            // 
            // label31
            // 
            this.label31.Location = new System.Drawing.Point(88, 21);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(19, 14);
            this.label31.TabIndex = 16;
            this.label31.Text = "20";
            // 
            // label32
            // 
            this.label32.Location = new System.Drawing.Point(88, 0);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(19, 14);
            this.label32.TabIndex = 17;
            this.label32.Text = "19";
            // 
            // label33
            // 
            this.label33.Location = new System.Drawing.Point(198, 0);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(19, 14);
            this.label33.TabIndex = 18;
            this.label33.Text = "13";
            // 
            // label34
            // 
            this.label34.Location = new System.Drawing.Point(88, 63);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(19, 14);
            this.label34.TabIndex = 19;
            this.label34.Text = "22";
            // 
            // label35
            // 
            this.label35.Location = new System.Drawing.Point(88, 42);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(19, 14);
            this.label35.TabIndex = 20;
            this.label35.Text = "21";
            // 
            // scenario24RTLable
            // 
            this.scenario24RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario24RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario24RTLable.Location = new System.Drawing.Point(3, 105);
            this.scenario24RTLable.Name = "scenario24RTLable";
            this.scenario24RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario24RTLable.TabIndex = 21;
            this.scenario24RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label36
            // 
            this.label36.Location = new System.Drawing.Point(88, 105);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(19, 14);
            this.label36.TabIndex = 22;
            this.label36.Text = "24";
            // 
            // label37
            // 
            this.label37.Location = new System.Drawing.Point(198, 105);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(19, 14);
            this.label37.TabIndex = 23;
            this.label37.Text = "18";

            // 
            //scenario37_44TableLayout
            // 
            this.scenario37_44TableLayout.LTControls.Add(this.scenario37RTLable, 1, 0);
            this.scenario37_44TableLayout.LTControls.Add(this.scenario38RTLable, 1, 1);
            this.scenario37_44TableLayout.LTControls.Add(this.scenario39RTLable, 1, 2);
            this.scenario37_44TableLayout.LTControls.Add(this.scenario40RTLable, 1, 3);
            this.scenario37_44TableLayout.LTControls.Add(this.label38, 0, 3);
            this.scenario37_44TableLayout.LTControls.Add(this.label39, 0, 2);
            this.scenario37_44TableLayout.LTControls.Add(this.label40, 0, 1);
            this.scenario37_44TableLayout.LTControls.Add(this.label46, 0, 0);
            this.scenario37_44TableLayout.LTControls.Add(this.scenario44RTLable, 3, 3);
            this.scenario37_44TableLayout.LTControls.Add(this.scenario43RTLable, 3, 2);
            this.scenario37_44TableLayout.LTControls.Add(this.label42, 2, 3);
            this.scenario37_44TableLayout.LTControls.Add(this.label45, 2, 2);
            this.scenario37_44TableLayout.LTControls.Add(this.scenario42RTLable, 3, 1);
            this.scenario37_44TableLayout.LTControls.Add(this.label48, 2, 1);
            this.scenario37_44TableLayout.LTControls.Add(this.scenario41RTLable, 3, 0);
            this.scenario37_44TableLayout.LTControls.Add(this.label41, 2, 0);
            this.scenario37_44TableLayout.LTControls.Add(this.label47, 1, 5);
            this.scenario37_44TableLayout.LTControls.Add(this.marketValueRTLable, 3, 5);
            this.scenario37_44TableLayout.Location = new System.Drawing.Point(5, 39);
            this.scenario37_44TableLayout.Name = "scenario37_44TableLayout";
            this.scenario37_44TableLayout.Size = new System.Drawing.Size(220, 129);
            this.scenario37_44TableLayout.TabIndex = 1;
            // 
            // scenario37RTLable
            // 
            this.scenario37RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario37RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario37RTLable.Location = new System.Drawing.Point(113, 0);
            this.scenario37RTLable.Name = "scenario37RTLable";
            this.scenario37RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario37RTLable.TabIndex = 0;
            this.scenario37RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // scenario38RTLable
            // 
            this.scenario38RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario38RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario38RTLable.Location = new System.Drawing.Point(113, 21);
            this.scenario38RTLable.Name = "scenario38RTLable";
            this.scenario38RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario38RTLable.TabIndex = 1;
            this.scenario38RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // scenario39RTLable
            // 
            this.scenario39RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario39RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario39RTLable.Location = new System.Drawing.Point(113, 42);
            this.scenario39RTLable.Name = "scenario39RTLable";
            this.scenario39RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario39RTLable.TabIndex = 2;
            this.scenario39RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // scenario40RTLable
            // 
            this.scenario40RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario40RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario40RTLable.Location = new System.Drawing.Point(113, 63);
            this.scenario40RTLable.Name = "scenario40RTLable";
            this.scenario40RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario40RTLable.TabIndex = 3;
            this.scenario40RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label38
            // 
            this.label38.Location = new System.Drawing.Point(198, 63);
            this.label38.Name = "label38";
            this.label38.Size = new System.Drawing.Size(19, 14);
            this.label38.TabIndex = 4;
            this.label38.Text = "40";
            // 
            // label39
            // 
            this.label39.Location = new System.Drawing.Point(198, 42);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(19, 14);
            this.label39.TabIndex = 5;
            this.label39.Text = "39";
            // 
            // label40
            // 
            this.label40.Location = new System.Drawing.Point(198, 21);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(19, 14);
            this.label40.TabIndex = 6;
            this.label40.Text = "38";
            // 
            // label46
            // 
            this.label46.Location = new System.Drawing.Point(198, 0);
            this.label46.Name = "label46";
            this.label46.Size = new System.Drawing.Size(19, 14);
            this.label46.TabIndex = 7;
            this.label46.Text = "37";
            // 
            // scenario44RTLable
            // 
            this.scenario44RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario44RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario44RTLable.Location = new System.Drawing.Point(3, 63);
            this.scenario44RTLable.Name = "scenario44RTLable";
            this.scenario44RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario44RTLable.TabIndex = 8;
            this.scenario44RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // scenario43RTLable
            // 
            this.scenario43RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario43RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario43RTLable.Location = new System.Drawing.Point(3, 42);
            this.scenario43RTLable.Name = "scenario43RTLable";
            this.scenario43RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario43RTLable.TabIndex = 9;
            this.scenario43RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label42
            // 
            this.label42.Location = new System.Drawing.Point(88, 63);
            this.label42.Name = "label42";
            this.label42.Size = new System.Drawing.Size(19, 14);
            this.label42.TabIndex = 10;
            this.label42.Text = "44";
            // 
            // label45
            // 
            this.label45.Location = new System.Drawing.Point(88, 42);
            this.label45.Name = "label45";
            this.label45.Size = new System.Drawing.Size(19, 14);
            this.label45.TabIndex = 11;
            this.label45.Text = "43";
            // 
            // scenario42RTLable
            // 
            this.scenario42RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario42RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario42RTLable.Location = new System.Drawing.Point(3, 21);
            this.scenario42RTLable.Name = "scenario42RTLable";
            this.scenario42RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario42RTLable.TabIndex = 12;
            this.scenario42RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label48
            // 
            this.label48.Location = new System.Drawing.Point(88, 21);
            this.label48.Name = "label48";
            this.label48.Size = new System.Drawing.Size(19, 14);
            this.label48.TabIndex = 13;
            this.label48.Text = "42";
            // 
            // scenario41RTLable
            // 
            this.scenario41RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario41RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario41RTLable.Location = new System.Drawing.Point(3, 0);
            this.scenario41RTLable.Name = "scenario41RTLable";
            this.scenario41RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario41RTLable.TabIndex = 14;
            this.scenario41RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label41
            // 
            this.label41.Location = new System.Drawing.Point(88, 0);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(19, 14);
            this.label41.TabIndex = 15;
            this.label41.Text = "41";
            // 
            // label47
            // 
            this.label47.Location = new System.Drawing.Point(80, 105);
            this.label47.Name = "label47";
            this.label47.Size = new System.Drawing.Size(55, 14);
            this.label47.TabIndex = 16;
            this.label47.Text = "שווי שוק";
            // 
            // marketValueRTLable
            // 
            this.marketValueRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.marketValueRTLable.ForeColor = System.Drawing.Color.Black;
            this.marketValueRTLable.Location = new System.Drawing.Point(3, 105);
            this.marketValueRTLable.Name = "marketValueRTLable";
            this.marketValueRTLable.Size = new System.Drawing.Size(71, 14);
            this.marketValueRTLable.TabIndex = 17;
            this.marketValueRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // scenario25_36RadioBtn
            // 
            this.scenario25_36RadioBtn.Location = new System.Drawing.Point(61, 18);
            this.scenario25_36RadioBtn.Name = "scenario25_36RadioBtn";
            this.scenario25_36RadioBtn.Size = new System.Drawing.Size(52, 18);
            this.scenario25_36RadioBtn.TabIndex = 3;
            this.scenario25_36RadioBtn.TabStop = true;
            this.scenario25_36RadioBtn.Text = "25-36";
            // 
            // scenario37_44RadioBtn
            // 
            this.scenario37_44RadioBtn.Location = new System.Drawing.Point(4, 18);
            this.scenario37_44RadioBtn.Name = "scenario37_44RadioBtn";
            this.scenario37_44RadioBtn.Size = new System.Drawing.Size(52, 18);
            this.scenario37_44RadioBtn.TabIndex = 4;
            this.scenario37_44RadioBtn.TabStop = true;
            this.scenario37_44RadioBtn.Text = "37-44";
            // 
            // scenario13_24RadioBtn
            // 
            this.scenario13_24RadioBtn.Location = new System.Drawing.Point(118, 18);
            this.scenario13_24RadioBtn.Name = "scenario13_24RadioBtn";
            this.scenario13_24RadioBtn.Size = new System.Drawing.Size(52, 18);
            this.scenario13_24RadioBtn.TabIndex = 5;
            this.scenario13_24RadioBtn.TabStop = true;
            this.scenario13_24RadioBtn.Text = "13-24";
            // 
            // scenario1_12RadioBtn
            // 
            this.scenario1_12RadioBtn.Location = new System.Drawing.Point(175, 18);
            this.scenario1_12RadioBtn.Name = "scenario1_12RadioBtn";
            this.scenario1_12RadioBtn.Size = new System.Drawing.Size(46, 18);
            this.scenario1_12RadioBtn.TabIndex = 6;
            this.scenario1_12RadioBtn.TabStop = true;
            this.scenario1_12RadioBtn.Text = "1-12";
            // 
            // maxCollateralsRTLable
            // 
            this.maxCollateralsRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.maxCollateralsRTLable.ForeColor = System.Drawing.Color.Black;
            this.maxCollateralsRTLable.Location = new System.Drawing.Point(15, 171);
            this.maxCollateralsRTLable.Name = "maxCollateralsRTLable";
            this.maxCollateralsRTLable.Size = new System.Drawing.Size(70, 14);
            this.maxCollateralsRTLable.TabIndex = 7;
            this.maxCollateralsRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label25
            // 
            this.label25.Location = new System.Drawing.Point(97, 171);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(104, 14);
            this.label25.TabIndex = 8;
            this.label25.Text = "מקסימום (בטחונות)";
            // 
            //scenario1_12TableLayout
            // 
            this.scenario1_12TableLayout.LTControls.Add(this.scenario6RTLable, 0, 5);
            this.scenario1_12TableLayout.LTControls.Add(this.scenario11RTLable, 3, 4);
            this.scenario1_12TableLayout.LTControls.Add(this.scenario10RTLable, 3, 3);
            this.scenario1_12TableLayout.LTControls.Add(this.scenario9RTLable, 3, 2);
            this.scenario1_12TableLayout.LTControls.Add(this.scenario8RTLable, 3, 1);
            this.scenario1_12TableLayout.LTControls.Add(this.scenario7RTLable, 3, 0);
            this.scenario1_12TableLayout.LTControls.Add(this.scenario1RTLable, 1, 0);
            this.scenario1_12TableLayout.LTControls.Add(this.scenario2RTLable, 1, 1);
            this.scenario1_12TableLayout.LTControls.Add(this.scenario3RTLable, 1, 2);
            this.scenario1_12TableLayout.LTControls.Add(this.scenario4RTLable, 1, 3);
            this.scenario1_12TableLayout.LTControls.Add(this.scenario5RTLable, 1, 4);
            this.scenario1_12TableLayout.LTControls.Add(this.label6, 0, 3);
            this.scenario1_12TableLayout.LTControls.Add(this.label8, 0, 2);
            this.scenario1_12TableLayout.LTControls.Add(this.label9, 0, 1);
            this.scenario1_12TableLayout.LTControls.Add(this.label10, 2, 4);
            this.scenario1_12TableLayout.LTControls.Add(this.label11, 0, 4);
            this.scenario1_12TableLayout.LTControls.Add(this.label12, 2, 1);
            this.scenario1_12TableLayout.LTControls.Add(this.label13, 2, 0);
            this.scenario1_12TableLayout.LTControls.Add(this.label20, 0, 0);
            this.scenario1_12TableLayout.LTControls.Add(this.label21, 2, 3);
            this.scenario1_12TableLayout.LTControls.Add(this.label22, 2, 2);
            this.scenario1_12TableLayout.LTControls.Add(this.scenario12RTLable, 2, 5);
            this.scenario1_12TableLayout.LTControls.Add(this.label23, 1, 5);
            this.scenario1_12TableLayout.LTControls.Add(this.label24, 0, 5);
            this.scenario1_12TableLayout.Location = new System.Drawing.Point(5, 39);
            this.scenario1_12TableLayout.Name = "scenario1_12TableLayout";
            this.scenario1_12TableLayout.Size = new System.Drawing.Size(220, 129);
            this.scenario1_12TableLayout.TabIndex = 9;
            // 
            // scenario6RTLable
            // 
            this.scenario6RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario6RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario6RTLable.Location = new System.Drawing.Point(113, 105);
            this.scenario6RTLable.Name = "scenario6RTLable";
            this.scenario6RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario6RTLable.TabIndex = 0;
            this.scenario6RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // scenario11RTLable
            // 
            this.scenario11RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario11RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario11RTLable.Location = new System.Drawing.Point(3, 84);
            this.scenario11RTLable.Name = "scenario11RTLable";
            this.scenario11RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario11RTLable.TabIndex = 1;
            this.scenario11RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // scenario10RTLable
            // 
            this.scenario10RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario10RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario10RTLable.Location = new System.Drawing.Point(3, 63);
            this.scenario10RTLable.Name = "scenario10RTLable";
            this.scenario10RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario10RTLable.TabIndex = 2;
            this.scenario10RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // scenario9RTLable
            // 
            this.scenario9RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario9RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario9RTLable.Location = new System.Drawing.Point(3, 42);
            this.scenario9RTLable.Name = "scenario9RTLable";
            this.scenario9RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario9RTLable.TabIndex = 3;
            this.scenario9RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // scenario8RTLable
            // 
            this.scenario8RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario8RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario8RTLable.Location = new System.Drawing.Point(3, 21);
            this.scenario8RTLable.Name = "scenario8RTLable";
            this.scenario8RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario8RTLable.TabIndex = 4;
            this.scenario8RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // scenario7RTLable
            // 
            this.scenario7RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario7RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario7RTLable.Location = new System.Drawing.Point(3, 0);
            this.scenario7RTLable.Name = "scenario7RTLable";
            this.scenario7RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario7RTLable.TabIndex = 5;
            this.scenario7RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // scenario1RTLable
            // 
            this.scenario1RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario1RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario1RTLable.Location = new System.Drawing.Point(113, 0);
            this.scenario1RTLable.Name = "scenario1RTLable";
            this.scenario1RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario1RTLable.TabIndex = 6;
            this.scenario1RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // scenario2RTLable
            // 
            this.scenario2RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario2RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario2RTLable.Location = new System.Drawing.Point(113, 21);
            this.scenario2RTLable.Name = "scenario2RTLable";
            this.scenario2RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario2RTLable.TabIndex = 7;
            this.scenario2RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // scenario3RTLable
            // 
            this.scenario3RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario3RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario3RTLable.Location = new System.Drawing.Point(113, 42);
            this.scenario3RTLable.Name = "scenario3RTLable";
            this.scenario3RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario3RTLable.TabIndex = 8;
            this.scenario3RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // scenario4RTLable
            // 
            this.scenario4RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario4RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario4RTLable.Location = new System.Drawing.Point(113, 63);
            this.scenario4RTLable.Name = "scenario4RTLable";
            this.scenario4RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario4RTLable.TabIndex = 9;
            this.scenario4RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // scenario5RTLable
            // 
            this.scenario5RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario5RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario5RTLable.Location = new System.Drawing.Point(113, 84);
            this.scenario5RTLable.Name = "scenario5RTLable";
            this.scenario5RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario5RTLable.TabIndex = 10;
            this.scenario5RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(204, 63);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(13, 14);
            this.label6.TabIndex = 11;
            this.label6.Text = "4";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(204, 42);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(13, 14);
            this.label8.TabIndex = 12;
            this.label8.Text = "3";
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(204, 21);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(13, 14);
            this.label9.TabIndex = 13;
            this.label9.Text = "2";
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(88, 84);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(19, 14);
            this.label10.TabIndex = 14;
            this.label10.Text = "11";
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(204, 84);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(13, 14);
            this.label11.TabIndex = 15;
            this.label11.Text = "5";
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(94, 21);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(13, 14);
            this.label12.TabIndex = 16;
            this.label12.Text = "8";
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(94, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(13, 14);
            this.label13.TabIndex = 17;
            this.label13.Text = "7";
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(204, 0);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(13, 14);
            this.label20.TabIndex = 18;
            this.label20.Text = "1";
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(88, 63);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(19, 14);
            this.label21.TabIndex = 19;
            this.label21.Text = "10";
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(94, 42);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(13, 14);
            this.label22.TabIndex = 20;
            this.label22.Text = "9";
            // 
            // scenario12RTLable
            // 
            this.scenario12RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario12RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario12RTLable.Location = new System.Drawing.Point(3, 105);
            this.scenario12RTLable.Name = "scenario12RTLable";
            this.scenario12RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario12RTLable.TabIndex = 21;
            this.scenario12RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label23
            // 
            this.label23.Location = new System.Drawing.Point(88, 105);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(19, 14);
            this.label23.TabIndex = 22;
            this.label23.Text = "12";
            // 
            // label24
            // 
            this.label24.Location = new System.Drawing.Point(204, 105);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(13, 14);
            this.label24.TabIndex = 23;
            this.label24.Text = "6";
            // 
            // rtLabel18
            // 
            this.rtLabel18.ForeColor = System.Drawing.Color.Black;
            this.rtLabel18.Location = new System.Drawing.Point(288, 4);
            this.rtLabel18.Name = "rtLabel18";
            this.rtLabel18.Size = new System.Drawing.Size(0, 14);
            this.rtLabel18.TabIndex = 10;
            this.rtLabel18.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(85, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(33, 14);
            this.label1.TabIndex = 0;
            this.label1.Text = "ימים";
            // 
            // expiredDaysRTLable
            // 
            this.expiredDaysRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.expiredDaysRTLable.ForeColor = System.Drawing.Color.Black;
            this.expiredDaysRTLable.Location = new System.Drawing.Point(127, 5);
            this.expiredDaysRTLable.Name = "expiredDaysRTLable";
            this.expiredDaysRTLable.Size = new System.Drawing.Size(30, 14);
            this.expiredDaysRTLable.TabIndex = 1;
            this.expiredDaysRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // timeLable
            // 
            this.timeLable.Location = new System.Drawing.Point(453, 5);
            this.timeLable.Name = "timeLable";
            this.timeLable.Size = new System.Drawing.Size(59, 14);
            this.timeLable.TabIndex = 2;
            this.timeLable.Text = "זמן עדכון";
            this.timeLable.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // expiredDateRTLable
            // 
            this.expiredDateRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.expiredDateRTLable.ForeColor = System.Drawing.Color.Black;
            this.expiredDateRTLable.Location = new System.Drawing.Point(212, 5);
            this.expiredDateRTLable.Name = "expiredDateRTLable";
            this.expiredDateRTLable.Size = new System.Drawing.Size(72, 14);
            this.expiredDateRTLable.TabIndex = 3;
            this.expiredDateRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // updateTimeRTLable
            // 
            this.updateTimeRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.updateTimeRTLable.ForeColor = System.Drawing.Color.Black;
            this.updateTimeRTLable.Location = new System.Drawing.Point(364, 5);
            this.updateTimeRTLable.Name = "updateTimeRTLable";
            this.updateTimeRTLable.Size = new System.Drawing.Size(87, 14);
            this.updateTimeRTLable.TabIndex = 4;
            this.updateTimeRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label69
            // 
            this.label69.Location = new System.Drawing.Point(296, 5);
            this.label69.Name = "label69";
            this.label69.Size = new System.Drawing.Size(54, 14);
            this.label69.TabIndex = 5;
            this.label69.Text = "פקיעה ב:";
            // 
            // label75
            // 
            this.label75.Location = new System.Drawing.Point(162, 5);
            this.label75.Name = "label75";
            this.label75.Size = new System.Drawing.Size(33, 14);
            this.label75.TabIndex = 6;
            this.label75.Text = "עוד";

            //
            // expiredPanel
            // 
            this.expiredPanel.BackColor = System.Drawing.Color.Transparent;
            this.expiredPanel.LTControls.Add(this.label1);
            this.expiredPanel.LTControls.Add(this.expiredDaysRTLable);
            this.expiredPanel.LTControls.Add(this.timeLable);
            this.expiredPanel.LTControls.Add(this.expiredDateRTLable);
            this.expiredPanel.LTControls.Add(this.updateTimeRTLable);
            this.expiredPanel.LTControls.Add(this.label69);
            this.expiredPanel.LTControls.Add(this.label75);
            this.expiredPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.expiredPanel.Location = new System.Drawing.Point(0, 23);
            this.expiredPanel.Name = "expiredPanel";
            this.expiredPanel.Size = new System.Drawing.Size(525, 22);
            this.expiredPanel.TabIndex = 3;
            #endregion

            
            #region RecentOption
            // 
            // recentOptionPanel
            // 
            this.recentOptionPanel.BackColor = System.Drawing.Color.Transparent;
            this.recentOptionPanel.LTControls.Add(this.acePanel1);
            this.recentOptionPanel.LTControls.Add(this.stateRTLable);
            this.recentOptionPanel.LTControls.Add(this.dealsPanel);
            this.recentOptionPanel.LTControls.Add(this.exMoveRTLable);
            this.recentOptionPanel.LTControls.Add(this.phaseLable);
            this.recentOptionPanel.LTControls.Add(this.minMoveRTLable);
            this.recentOptionPanel.LTControls.Add(this.diffPercentBeforeYesterdayRTLable);
            this.recentOptionPanel.LTControls.Add(this.label60);
            this.recentOptionPanel.LTControls.Add(this.openPositionRTLable);
            this.recentOptionPanel.LTControls.Add(this.label63);
            this.recentOptionPanel.LTControls.Add(this.label65);
            this.recentOptionPanel.LTControls.Add(this.baseLable);
            this.recentOptionPanel.LTControls.Add(this.label73);
            this.recentOptionPanel.LTControls.Add(this.baseRTLable);
            this.recentOptionPanel.LTControls.Add(this.label71);
            this.recentOptionPanel.LTControls.Add(this.phaseRTLable);
            this.recentOptionPanel.LTControls.Add(this.recentBookPanel);
            this.recentOptionPanel.Location = new System.Drawing.Point(0, 45);
            this.recentOptionPanel.Name = "recentOptionPanel";
            this.recentOptionPanel.Size = new System.Drawing.Size(525, 205);
            this.recentOptionPanel.TabIndex = 2;


            // 
            // acePanel1
            // 
            this.acePanel1.BackColor = System.Drawing.Color.Transparent;
            this.acePanel1.LTControls.Add(this.quantityRTLable);
            this.acePanel1.LTControls.Add(this.lastPercentRTLable);
            this.acePanel1.LTControls.Add(this.label109);
            this.acePanel1.LTControls.Add(this.timeRTLable);
            this.acePanel1.LTControls.Add(this.avgPercentRTLable);
            this.acePanel1.LTControls.Add(this.avgRTLable);
            this.acePanel1.LTControls.Add(this.jamboRTLable);
            this.acePanel1.LTControls.Add(this.last1PercentRTLable);
            this.acePanel1.LTControls.Add(this.lowPercentRTLable);
            this.acePanel1.LTControls.Add(this.lowRTLable);
            this.acePanel1.LTControls.Add(this.highPercentRTLable);
            this.acePanel1.LTControls.Add(this.highRTLable);
            this.acePanel1.LTControls.Add(this.openPercentRTLable);
            this.acePanel1.LTControls.Add(this.label90);
            this.acePanel1.LTControls.Add(this.label91);
            this.acePanel1.LTControls.Add(this.label103);
            this.acePanel1.LTControls.Add(this.label104);
            this.acePanel1.LTControls.Add(this.label105);
            this.acePanel1.LTControls.Add(this.label106);
            this.acePanel1.LTControls.Add(this.label108);
            this.acePanel1.LTControls.Add(this.openRTLable);
            this.acePanel1.LTControls.Add(this.lastRTLable);
            this.acePanel1.LTControls.Add(this.last2PercentRTLable);
            this.acePanel1.LTControls.Add(this.last1RTLable);
            this.acePanel1.LTControls.Add(this.last2RTLable);
            this.acePanel1.Location = new System.Drawing.Point(326, 43);
            this.acePanel1.Name = "acePanel1";
            this.acePanel1.Size = new System.Drawing.Size(192, 148);
            this.acePanel1.TabIndex = 35;


            // 
            // stateRTLable
            // 
            this.stateRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.stateRTLable.ForeColor = System.Drawing.Color.Black;
            this.stateRTLable.Location = new System.Drawing.Point(10, 42);
            this.stateRTLable.Name = "stateRTLable";
            this.stateRTLable.Size = new System.Drawing.Size(274, 14);
            this.stateRTLable.TabIndex = 2;
            this.stateRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // dealsPanel
            // 
            this.dealsPanel.BackColor = System.Drawing.Color.Transparent;
            this.dealsPanel.LTControls.Add(this.dealsRTLable);
            this.dealsPanel.LTControls.Add(this.volumeRTLable);
            this.dealsPanel.LTControls.Add(this.exValRTLable);
            this.dealsPanel.LTControls.Add(this.label55);
            this.dealsPanel.LTControls.Add(this.label133);
            this.dealsPanel.LTControls.Add(this.label53);
            this.dealsPanel.Location = new System.Drawing.Point(10, 165);
            this.dealsPanel.Name = "dealsPanel";
            this.dealsPanel.Size = new System.Drawing.Size(314, 26);
            this.dealsPanel.TabIndex = 3;
            // 
            // dealsRTLable
            // 
            this.dealsRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dealsRTLable.ForeColor = System.Drawing.Color.Black;
            this.dealsRTLable.Location = new System.Drawing.Point(220, 5);
            this.dealsRTLable.Name = "dealsRTLable";
            this.dealsRTLable.Size = new System.Drawing.Size(55, 14);
            this.dealsRTLable.TabIndex = 0;
            this.dealsRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // volumeRTLable
            // 
            this.volumeRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.volumeRTLable.ForeColor = System.Drawing.Color.Black;
            this.volumeRTLable.Location = new System.Drawing.Point(121, 5);
            this.volumeRTLable.Name = "volumeRTLable";
            this.volumeRTLable.Size = new System.Drawing.Size(70, 14);
            this.volumeRTLable.TabIndex = 1;
            this.volumeRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // exValRTLable
            // 
            this.exValRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.exValRTLable.ForeColor = System.Drawing.Color.Black;
            this.exValRTLable.Location = new System.Drawing.Point(1, 5);
            this.exValRTLable.Name = "exValRTLable";
            this.exValRTLable.Size = new System.Drawing.Size(84, 14);
            this.exValRTLable.TabIndex = 2;
            this.exValRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label55
            // 
            this.label55.Location = new System.Drawing.Point(84, 5);
            this.label55.Name = "label55";
            this.label55.Size = new System.Drawing.Size(39, 14);
            this.label55.TabIndex = 3;
            this.label55.Text = "תמורה";
            // 
            // label133
            // 
            this.label133.Location = new System.Drawing.Point(190, 5);
            this.label133.Name = "label133";
            this.label133.Size = new System.Drawing.Size(37, 14);
            this.label133.TabIndex = 4;
            this.label133.Text = "מחזור";
            // 
            // label53
            // 
            this.label53.Location = new System.Drawing.Point(266, 4);
            this.label53.Name = "label53";
            this.label53.Size = new System.Drawing.Size(50, 14);
            this.label53.TabIndex = 5;
            this.label53.Text = "עסקאות";
            // 
            // exMoveRTLable
            // 
            this.exMoveRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.exMoveRTLable.ForeColor = System.Drawing.Color.Black;
            this.exMoveRTLable.Location = new System.Drawing.Point(10, 3);
            this.exMoveRTLable.Name = "exMoveRTLable";
            this.exMoveRTLable.Size = new System.Drawing.Size(72, 14);
            this.exMoveRTLable.TabIndex = 4;
            this.exMoveRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // phaseLable
            // 
            this.phaseLable.Location = new System.Drawing.Point(482, 3);
            this.phaseLable.Name = "phaseLable";
            this.phaseLable.Size = new System.Drawing.Size(30, 14);
            this.phaseLable.TabIndex = 5;
            this.phaseLable.Text = "שלב";
            this.phaseLable.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // minMoveRTLable
            // 
            this.minMoveRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.minMoveRTLable.ForeColor = System.Drawing.Color.Black;
            this.minMoveRTLable.Location = new System.Drawing.Point(212, 3);
            this.minMoveRTLable.Name = "minMoveRTLable";
            this.minMoveRTLable.Size = new System.Drawing.Size(72, 14);
            this.minMoveRTLable.TabIndex = 6;
            this.minMoveRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // diffPercentBeforeYesterdayRTLable
            // 
            this.diffPercentBeforeYesterdayRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.diffPercentBeforeYesterdayRTLable.ForeColor = System.Drawing.Color.Black;
            this.diffPercentBeforeYesterdayRTLable.Location = new System.Drawing.Point(10, 22);
            this.diffPercentBeforeYesterdayRTLable.Name = "diffPercentBeforeYesterdayRTLable";
            this.diffPercentBeforeYesterdayRTLable.Size = new System.Drawing.Size(72, 14);
            this.diffPercentBeforeYesterdayRTLable.TabIndex = 7;
            this.diffPercentBeforeYesterdayRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label60
            // 
            this.label60.Location = new System.Drawing.Point(290, 42);
            this.label60.Name = "label60";
            this.label60.Size = new System.Drawing.Size(33, 14);
            this.label60.TabIndex = 8;
            this.label60.Text = "מצב";
            // 
            // openPositionRTLable
            // 
            this.openPositionRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.openPositionRTLable.ForeColor = System.Drawing.Color.Black;
            this.openPositionRTLable.Location = new System.Drawing.Point(212, 22);
            this.openPositionRTLable.Name = "openPositionRTLable";
            this.openPositionRTLable.Size = new System.Drawing.Size(72, 14);
            this.openPositionRTLable.TabIndex = 9;
            this.openPositionRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label63
            // 
            this.label63.Location = new System.Drawing.Point(296, 3);
            this.label63.Name = "label63";
            this.label63.Size = new System.Drawing.Size(91, 14);
            this.label63.TabIndex = 10;
            this.label63.Text = "תנועה מינימלית";
            // 
            // label65
            // 
            this.label65.Location = new System.Drawing.Point(123, 3);
            this.label65.Name = "label65";
            this.label65.Size = new System.Drawing.Size(72, 14);
            this.label65.TabIndex = 11;
            this.label65.Text = "תנועה חריגה";
            // 
            // baseLable
            // 
            this.baseLable.Location = new System.Drawing.Point(479, 22);
            this.baseLable.Name = "baseLable";
            this.baseLable.Size = new System.Drawing.Size(33, 14);
            this.baseLable.TabIndex = 12;
            this.baseLable.Text = "בסיס";
            // 
            // label73
            // 
            this.label73.Location = new System.Drawing.Point(290, 22);
            this.label73.Name = "label73";
            this.label73.Size = new System.Drawing.Size(97, 14);
            this.label73.TabIndex = 13;
            this.label73.Text = "פוזיציות פתוחות";
            // 
            // baseRTLable
            // 
            this.baseRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.baseRTLable.ForeColor = System.Drawing.Color.Black;
            this.baseRTLable.Location = new System.Drawing.Point(391, 22);
            this.baseRTLable.Name = "baseRTLable";
            this.baseRTLable.Size = new System.Drawing.Size(87, 14);
            this.baseRTLable.TabIndex = 14;
            this.baseRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label71
            // 
            this.label71.Location = new System.Drawing.Point(89, 22);
            this.label71.Name = "label71";
            this.label71.Size = new System.Drawing.Size(106, 14);
            this.label71.TabIndex = 15;
            this.label71.Text = "שינוי משלשום ב%\u200F";
            // 
            // phaseRTLable
            // 
            this.phaseRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.phaseRTLable.ForeColor = System.Drawing.Color.Black;
            this.phaseRTLable.Location = new System.Drawing.Point(391, 3);
            this.phaseRTLable.Name = "phaseRTLable";
            this.phaseRTLable.Size = new System.Drawing.Size(87, 14);
            this.phaseRTLable.TabIndex = 16;
            this.phaseRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // recentBookPanel
            // 
            this.recentBookPanel.BackColor = System.Drawing.Color.Transparent;
            this.recentBookPanel.LTControls.Add(this.buyQuantity3RTLable);
            this.recentBookPanel.LTControls.Add(this.buyQuantity2RTLable);
            this.recentBookPanel.LTControls.Add(this.buyQuantity1RTLable);
            this.recentBookPanel.LTControls.Add(this.buyRate3RTLable);
            this.recentBookPanel.LTControls.Add(this.buyRate2RTLable);
            this.recentBookPanel.LTControls.Add(this.buyRate1RTLable);
            this.recentBookPanel.LTControls.Add(this.sellRate3RTLable);
            this.recentBookPanel.LTControls.Add(this.sellRate2RTLable);
            this.recentBookPanel.LTControls.Add(this.sellRate1RTLable);
            this.recentBookPanel.LTControls.Add(this.sellQuantity3RTLable);
            this.recentBookPanel.LTControls.Add(this.sellQuantity2RTLable);
            this.recentBookPanel.LTControls.Add(this.sellQuantity1RTLable);
            this.recentBookPanel.LTControls.Add(this.label85);
            this.recentBookPanel.LTControls.Add(this.label86);
            this.recentBookPanel.LTControls.Add(this.label87);
            this.recentBookPanel.LTControls.Add(this.quantityBuyLable);
            this.recentBookPanel.LTControls.Add(this.label88);
            this.recentBookPanel.LTControls.Add(this.label89);
            this.recentBookPanel.LTControls.Add(this.quantitySellLable);
            this.recentBookPanel.Location = new System.Drawing.Point(10, 75);
            this.recentBookPanel.Name = "recentBookPanel";
            this.recentBookPanel.Size = new System.Drawing.Size(313, 81);
            this.recentBookPanel.TabIndex = 33;
            // 
            // buyQuantity3RTLable
            // 
            this.buyQuantity3RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.buyQuantity3RTLable.Location = new System.Drawing.Point(3, 58);
            this.buyQuantity3RTLable.Name = "buyQuantity3RTLable";
            this.buyQuantity3RTLable.Size = new System.Drawing.Size(72, 14);
            this.buyQuantity3RTLable.TabIndex = 0;
            this.buyQuantity3RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // buyQuantity2RTLable
            // 
            this.buyQuantity2RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.buyQuantity2RTLable.Location = new System.Drawing.Point(3, 39);
            this.buyQuantity2RTLable.Name = "buyQuantity2RTLable";
            this.buyQuantity2RTLable.Size = new System.Drawing.Size(72, 14);
            this.buyQuantity2RTLable.TabIndex = 1;
            this.buyQuantity2RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // buyQuantity1RTLable
            // 
            this.buyQuantity1RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.buyQuantity1RTLable.Location = new System.Drawing.Point(3, 20);
            this.buyQuantity1RTLable.Name = "buyQuantity1RTLable";
            this.buyQuantity1RTLable.Size = new System.Drawing.Size(72, 14);
            this.buyQuantity1RTLable.TabIndex = 2;
            this.buyQuantity1RTLable.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // buyRate3RTLable
            // 
            this.buyRate3RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.buyRate3RTLable.Location = new System.Drawing.Point(78, 58);
            this.buyRate3RTLable.Name = "buyRate3RTLable";
            this.buyRate3RTLable.Size = new System.Drawing.Size(70, 14);
            this.buyRate3RTLable.TabIndex = 3;
            this.buyRate3RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // buyRate2RTLable
            // 
            this.buyRate2RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.buyRate2RTLable.Location = new System.Drawing.Point(78, 39);
            this.buyRate2RTLable.Name = "buyRate2RTLable";
            this.buyRate2RTLable.Size = new System.Drawing.Size(70, 14);
            this.buyRate2RTLable.TabIndex = 4;
            this.buyRate2RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // buyRate1RTLable
            // 
            this.buyRate1RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.buyRate1RTLable.Location = new System.Drawing.Point(78, 20);
            this.buyRate1RTLable.Name = "buyRate1RTLable";
            this.buyRate1RTLable.Size = new System.Drawing.Size(70, 14);
            this.buyRate1RTLable.TabIndex = 5;
            this.buyRate1RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // sellRate3RTLable
            // 
            this.sellRate3RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sellRate3RTLable.Location = new System.Drawing.Point(151, 58);
            this.sellRate3RTLable.Name = "sellRate3RTLable";
            this.sellRate3RTLable.Size = new System.Drawing.Size(70, 14);
            this.sellRate3RTLable.TabIndex = 6;
            this.sellRate3RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // sellRate2RTLable
            // 
            this.sellRate2RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sellRate2RTLable.Location = new System.Drawing.Point(151, 39);
            this.sellRate2RTLable.Name = "sellRate2RTLable";
            this.sellRate2RTLable.Size = new System.Drawing.Size(70, 14);
            this.sellRate2RTLable.TabIndex = 7;
            this.sellRate2RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // sellRate1RTLable
            // 
            this.sellRate1RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sellRate1RTLable.Location = new System.Drawing.Point(151, 20);
            this.sellRate1RTLable.Name = "sellRate1RTLable";
            this.sellRate1RTLable.Size = new System.Drawing.Size(70, 14);
            this.sellRate1RTLable.TabIndex = 8;
            this.sellRate1RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // sellQuantity3RTLable
            // 
            this.sellQuantity3RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sellQuantity3RTLable.Location = new System.Drawing.Point(224, 58);
            this.sellQuantity3RTLable.Name = "sellQuantity3RTLable";
            this.sellQuantity3RTLable.Size = new System.Drawing.Size(72, 14);
            this.sellQuantity3RTLable.TabIndex = 9;
            this.sellQuantity3RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // sellQuantity2RTLable
            // 
            this.sellQuantity2RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sellQuantity2RTLable.Location = new System.Drawing.Point(224, 39);
            this.sellQuantity2RTLable.Name = "sellQuantity2RTLable";
            this.sellQuantity2RTLable.Size = new System.Drawing.Size(72, 14);
            this.sellQuantity2RTLable.TabIndex = 10;
            this.sellQuantity2RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // sellQuantity1RTLable
            // 
            this.sellQuantity1RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sellQuantity1RTLable.Location = new System.Drawing.Point(224, 20);
            this.sellQuantity1RTLable.Name = "sellQuantity1RTLable";
            this.sellQuantity1RTLable.Size = new System.Drawing.Size(72, 14);
            this.sellQuantity1RTLable.TabIndex = 11;
            this.sellQuantity1RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label85
            // 
            this.label85.Location = new System.Drawing.Point(299, 58);
            this.label85.Name = "label85";
            this.label85.Size = new System.Drawing.Size(9, 14);
            this.label85.TabIndex = 12;
            this.label85.Text = "3";
            // 
            // label86
            // 
            this.label86.Location = new System.Drawing.Point(299, 39);
            this.label86.Name = "label86";
            this.label86.Size = new System.Drawing.Size(9, 14);
            this.label86.TabIndex = 13;
            this.label86.Text = "2";
            // 
            // label87
            // 
            this.label87.Location = new System.Drawing.Point(299, 20);
            this.label87.Name = "label87";
            this.label87.Size = new System.Drawing.Size(9, 14);
            this.label87.TabIndex = 14;
            this.label87.Text = "1";
            // 
            // quantityBuyLable
            // 
            this.quantityBuyLable.Location = new System.Drawing.Point(3, 4);
            this.quantityBuyLable.Name = "quantityBuyLable";
            this.quantityBuyLable.Size = new System.Drawing.Size(72, 13);
            this.quantityBuyLable.TabIndex = 15;
            this.quantityBuyLable.Text = "כמות";
            this.quantityBuyLable.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label88
            // 
            this.label88.Location = new System.Drawing.Point(78, 4);
            this.label88.Name = "label88";
            this.label88.Size = new System.Drawing.Size(72, 13);
            this.label88.TabIndex = 16;
            this.label88.Text = "קניה";
            this.label88.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label89
            // 
            this.label89.Location = new System.Drawing.Point(151, 4);
            this.label89.Name = "label89";
            this.label89.Size = new System.Drawing.Size(72, 13);
            this.label89.TabIndex = 17;
            this.label89.Text = "מכירה";
            this.label89.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // quantitySellLable
            // 
            this.quantitySellLable.Location = new System.Drawing.Point(224, 4);
            this.quantitySellLable.Name = "quantitySellLable";
            this.quantitySellLable.Size = new System.Drawing.Size(72, 13);
            this.quantitySellLable.TabIndex = 18;
            this.quantitySellLable.Text = "כמות";
            this.quantitySellLable.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            #endregion


            // 
            // futureCalcDataPanel
            // 
            this.futureCalcDataPanel.BackColor = System.Drawing.Color.Transparent;
            this.futureCalcDataPanel.LTControls.Add(this.groupBox3);
            this.futureCalcDataPanel.LTControls.Add(this.groupBox5);
            this.futureCalcDataPanel.LTControls.Add(this.groupBox6);
            this.futureCalcDataPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.futureCalcDataPanel.Location = new System.Drawing.Point(0, 0);
            this.futureCalcDataPanel.Name = "futureCalcDataPanel";
            this.futureCalcDataPanel.Size = new System.Drawing.Size(525, 250);
            this.futureCalcDataPanel.TabIndex = 1;
            // 
            // groupBox3
            // 
            this.groupBox3.BackColor = System.Drawing.Color.Transparent;
            this.groupBox3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.groupBox3.LTControls.Add(this.fVolumeRTLabel);
            this.groupBox3.LTControls.Add(this.fDealsRTLabel);
            this.groupBox3.LTControls.Add(this.label62);
            this.groupBox3.LTControls.Add(this.fReturnRTLabel);
            this.groupBox3.LTControls.Add(this.label70);
            this.groupBox3.LTControls.Add(this.label72);
            this.groupBox3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox3.Location = new System.Drawing.Point(142, 166);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(374, 35);
            this.groupBox3.TabIndex = 0;
            // 
            // fVolumeRTLabel
            // 
            this.fVolumeRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.fVolumeRTLabel.ForeColor = System.Drawing.Color.Black;
            this.fVolumeRTLabel.Location = new System.Drawing.Point(128, 12);
            this.fVolumeRTLabel.Name = "fVolumeRTLabel";
            this.fVolumeRTLabel.Size = new System.Drawing.Size(70, 14);
            this.fVolumeRTLabel.TabIndex = 0;
            this.fVolumeRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // fDealsRTLabel
            // 
            this.fDealsRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.fDealsRTLabel.ForeColor = System.Drawing.Color.Black;
            this.fDealsRTLabel.Location = new System.Drawing.Point(252, 12);
            this.fDealsRTLabel.Name = "fDealsRTLabel";
            this.fDealsRTLabel.Size = new System.Drawing.Size(70, 14);
            this.fDealsRTLabel.TabIndex = 1;
            this.fDealsRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label62
            // 
            this.label62.Location = new System.Drawing.Point(329, 12);
            this.label62.Name = "label62";
            this.label62.Size = new System.Drawing.Size(40, 14);
            this.label62.TabIndex = 2;
            this.label62.Text = "עסקאות";
            // 
            // fReturnRTLabel
            // 
            this.fReturnRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.fReturnRTLabel.ForeColor = System.Drawing.Color.Black;
            this.fReturnRTLabel.Location = new System.Drawing.Point(3, 12);
            this.fReturnRTLabel.Name = "fReturnRTLabel";
            this.fReturnRTLabel.Size = new System.Drawing.Size(70, 14);
            this.fReturnRTLabel.TabIndex = 3;
            this.fReturnRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label70
            // 
            this.label70.Location = new System.Drawing.Point(232, 12);
            this.label70.Name = "label70";
            this.label70.Size = new System.Drawing.Size(37, 14);
            this.label70.TabIndex = 4;
            this.label70.Text = "מחזור";
            // 
            // label72
            // 
            this.label72.Location = new System.Drawing.Point(79, 12);
            this.label72.Name = "label72";
            this.label72.Size = new System.Drawing.Size(39, 14);
            this.label72.TabIndex = 5;
            this.label72.Text = "תמורה";
            // 
            // groupBox5
            // 
            this.groupBox5.BackColor = System.Drawing.Color.Transparent;
            this.groupBox5.LTControls.Add(this.fNeededIncreaseRTLabel);
            this.groupBox5.LTControls.Add(this.fCalcRateRTLabel);
            this.groupBox5.LTControls.Add(this.label49);
            this.groupBox5.LTControls.Add(this.label50);
            this.groupBox5.LTControls.Add(this.fPrecentageRTLabel);
            this.groupBox5.LTControls.Add(this.label51);
            this.groupBox5.LTControls.Add(this.fIntrestRTLabel);
            this.groupBox5.LTControls.Add(this.fExpectedIndexRTLabel);
            this.groupBox5.LTControls.Add(this.fDiffBSRateRTLabel);
            this.groupBox5.LTControls.Add(this.label52);
            this.groupBox5.LTControls.Add(this.label54);
            this.groupBox5.LTControls.Add(this.label56);
            this.groupBox5.LTControls.Add(this.rtLabel56);
            this.groupBox5.Location = new System.Drawing.Point(142, 6);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(190, 157);
            this.groupBox5.TabIndex = 1;
            this.groupBox5.Text = "מחושב";
            // 
            // rtLabel56
            // 
            this.rtLabel56.ForeColor = System.Drawing.Color.Black;
            this.rtLabel56.Location = new System.Drawing.Point(288, 4);
            this.rtLabel56.Name = "rtLabel56";
            this.rtLabel56.Size = new System.Drawing.Size(0, 14);
            this.rtLabel56.TabIndex = 1;
            this.rtLabel56.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // groupBox6
            // 
            this.groupBox6.BackColor = System.Drawing.Color.Transparent;
            this.groupBox6.LTControls.Add(this.fBaseRateRTLabel);
            this.groupBox6.LTControls.Add(this.fLastRateRTLabel);
            this.groupBox6.LTControls.Add(this.fLast2RateRTLabel);
            this.groupBox6.LTControls.Add(this.fSellRateRTLabel);
            this.groupBox6.LTControls.Add(this.label113);
            this.groupBox6.LTControls.Add(this.label14);
            this.groupBox6.LTControls.Add(this.label7);
            this.groupBox6.LTControls.Add(this.fHighRateRTLabel);
            this.groupBox6.LTControls.Add(this.label134);
            this.groupBox6.LTControls.Add(this.fLowRateRTLabel);
            this.groupBox6.LTControls.Add(this.fOpenRateRTLabel);
            this.groupBox6.LTControls.Add(this.fLast1RateRTLabel);
            this.groupBox6.LTControls.Add(this.fBuyRateRTLabel);
            this.groupBox6.LTControls.Add(this.label128);
            this.groupBox6.LTControls.Add(this.label127);
            this.groupBox6.LTControls.Add(this.label126);
            this.groupBox6.LTControls.Add(this.label2);
            this.groupBox6.LTControls.Add(this.label15);
            this.groupBox6.LTControls.Add(this.rtLabel67);
            this.groupBox6.Location = new System.Drawing.Point(341, 6);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(175, 157);
            this.groupBox6.TabIndex = 2;
            // 
            // rtLabel67
            // 
            this.rtLabel67.ForeColor = System.Drawing.Color.Black;
            this.rtLabel67.Location = new System.Drawing.Point(288, 4);
            this.rtLabel67.Name = "rtLabel67";
            this.rtLabel67.Size = new System.Drawing.Size(0, 14);
            this.rtLabel67.TabIndex = 1;
            this.rtLabel67.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // groupBox4
            // 
            this.groupBox4.BackColor = System.Drawing.Color.Transparent;
            this.groupBox4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.groupBox4.LTControls.Add(this.rtLabel1);
            this.groupBox4.LTControls.Add(this.rtLabel2);
            this.groupBox4.LTControls.Add(this.label76);
            this.groupBox4.LTControls.Add(this.rtLabel3);
            this.groupBox4.LTControls.Add(this.label77);
            this.groupBox4.LTControls.Add(this.label78);
            this.groupBox4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.groupBox4.Location = new System.Drawing.Point(0, 65);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(200, 35);
            this.groupBox4.TabIndex = 0;
            // 
            // rtLabel1
            // 
            this.rtLabel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.rtLabel1.ForeColor = System.Drawing.Color.Black;
            this.rtLabel1.Location = new System.Drawing.Point(-219, 12);
            this.rtLabel1.Name = "rtLabel1";
            this.rtLabel1.Size = new System.Drawing.Size(70, 14);
            this.rtLabel1.TabIndex = 0;
            this.rtLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // rtLabel2
            // 
            this.rtLabel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.rtLabel2.ForeColor = System.Drawing.Color.Black;
            this.rtLabel2.Location = new System.Drawing.Point(-92, 12);
            this.rtLabel2.Name = "rtLabel2";
            this.rtLabel2.Size = new System.Drawing.Size(70, 14);
            this.rtLabel2.TabIndex = 1;
            this.rtLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label76
            // 
            this.label76.Location = new System.Drawing.Point(-15, 16);
            this.label76.Name = "label76";
            this.label76.Size = new System.Drawing.Size(40, 14);
            this.label76.TabIndex = 2;
            this.label76.Text = "עסקאות";
            // 
            // rtLabel3
            // 
            this.rtLabel3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.rtLabel3.ForeColor = System.Drawing.Color.Black;
            this.rtLabel3.Location = new System.Drawing.Point(-344, 12);
            this.rtLabel3.Name = "rtLabel3";
            this.rtLabel3.Size = new System.Drawing.Size(70, 14);
            this.rtLabel3.TabIndex = 3;
            this.rtLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label77
            // 
            this.label77.Location = new System.Drawing.Point(-142, 16);
            this.label77.Name = "label77";
            this.label77.Size = new System.Drawing.Size(37, 14);
            this.label77.TabIndex = 4;
            this.label77.Text = "מחזור";
            // 
            // label78
            // 
            this.label78.Location = new System.Drawing.Point(-267, 16);
            this.label78.Name = "label78";
            this.label78.Size = new System.Drawing.Size(39, 14);
            this.label78.TabIndex = 5;
            this.label78.Text = "תמורה";
            // 
            // groupBox7
            // 
            this.groupBox7.BackColor = System.Drawing.Color.Transparent;
            this.groupBox7.LTControls.Add(this.tableLayoutPanel4);
            this.groupBox7.LTControls.Add(this.rtLabel10);
            this.groupBox7.Location = new System.Drawing.Point(-72, 6);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(190, 157);
            this.groupBox7.TabIndex = 1;
            this.groupBox7.Text = "מחושב";
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.LTControls.Add(this.rtLabel4, 1, 5);
            this.tableLayoutPanel4.LTControls.Add(this.rtLabel5, 1, 0);
            this.tableLayoutPanel4.LTControls.Add(this.label79, 0, 5);
            this.tableLayoutPanel4.LTControls.Add(this.label80, 0, 4);
            this.tableLayoutPanel4.LTControls.Add(this.rtLabel6, 1, 2);
            this.tableLayoutPanel4.LTControls.Add(this.label81, 0, 0);
            this.tableLayoutPanel4.LTControls.Add(this.rtLabel7, 1, 3);
            this.tableLayoutPanel4.LTControls.Add(this.rtLabel8, 1, 4);
            this.tableLayoutPanel4.LTControls.Add(this.rtLabel9, 1, 1);
            this.tableLayoutPanel4.LTControls.Add(this.label82, 0, 1);
            this.tableLayoutPanel4.LTControls.Add(this.label83, 0, 2);
            this.tableLayoutPanel4.LTControls.Add(this.label84, 0, 3);
            this.tableLayoutPanel4.Location = new System.Drawing.Point(10, 16);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.Size = new System.Drawing.Size(172, 133);
            this.tableLayoutPanel4.TabIndex = 0;
            // 
            // rtLabel4
            // 
            this.rtLabel4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.rtLabel4.ForeColor = System.Drawing.Color.Black;
            this.rtLabel4.Location = new System.Drawing.Point(11, 110);
            this.rtLabel4.Name = "rtLabel4";
            this.rtLabel4.Size = new System.Drawing.Size(72, 14);
            this.rtLabel4.TabIndex = 0;
            this.rtLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // rtLabel5
            // 
            this.rtLabel5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.rtLabel5.ForeColor = System.Drawing.Color.Black;
            this.rtLabel5.Location = new System.Drawing.Point(11, 0);
            this.rtLabel5.Name = "rtLabel5";
            this.rtLabel5.Size = new System.Drawing.Size(72, 15);
            this.rtLabel5.TabIndex = 1;
            this.rtLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label79
            // 
            this.label79.Location = new System.Drawing.Point(99, 110);
            this.label79.Name = "label79";
            this.label79.Size = new System.Drawing.Size(70, 14);
            this.label79.TabIndex = 2;
            this.label79.Text = "עליה דרושה";
            // 
            // label80
            // 
            this.label80.Location = new System.Drawing.Point(116, 88);
            this.label80.Name = "label80";
            this.label80.Size = new System.Drawing.Size(53, 14);
            this.label80.TabIndex = 3;
            this.label80.Text = "מדד חזוי";
            // 
            // rtLabel6
            // 
            this.rtLabel6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.rtLabel6.ForeColor = System.Drawing.Color.Black;
            this.rtLabel6.Location = new System.Drawing.Point(11, 44);
            this.rtLabel6.Name = "rtLabel6";
            this.rtLabel6.Size = new System.Drawing.Size(72, 14);
            this.rtLabel6.TabIndex = 4;
            this.rtLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label81
            // 
            this.label81.Location = new System.Drawing.Point(140, 0);
            this.label81.Name = "label81";
            this.label81.Size = new System.Drawing.Size(29, 14);
            this.label81.TabIndex = 5;
            this.label81.Text = "שער";
            // 
            // rtLabel7
            // 
            this.rtLabel7.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.rtLabel7.ForeColor = System.Drawing.Color.Black;
            this.rtLabel7.Location = new System.Drawing.Point(11, 66);
            this.rtLabel7.Name = "rtLabel7";
            this.rtLabel7.Size = new System.Drawing.Size(72, 14);
            this.rtLabel7.TabIndex = 6;
            this.rtLabel7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // rtLabel8
            // 
            this.rtLabel8.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.rtLabel8.ForeColor = System.Drawing.Color.Black;
            this.rtLabel8.Location = new System.Drawing.Point(11, 88);
            this.rtLabel8.Name = "rtLabel8";
            this.rtLabel8.Size = new System.Drawing.Size(72, 14);
            this.rtLabel8.TabIndex = 7;
            this.rtLabel8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // rtLabel9
            // 
            this.rtLabel9.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.rtLabel9.ForeColor = System.Drawing.Color.Black;
            this.rtLabel9.Location = new System.Drawing.Point(11, 22);
            this.rtLabel9.Name = "rtLabel9";
            this.rtLabel9.Size = new System.Drawing.Size(72, 14);
            this.rtLabel9.TabIndex = 8;
            this.rtLabel9.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label82
            // 
            this.label82.Location = new System.Drawing.Point(98, 22);
            this.label82.Name = "label82";
            this.label82.Size = new System.Drawing.Size(71, 14);
            this.label82.TabIndex = 9;
            this.label82.Text = "לעומת השוק";
            // 
            // label83
            // 
            this.label83.Location = new System.Drawing.Point(118, 44);
            this.label83.Name = "label83";
            this.label83.Size = new System.Drawing.Size(51, 14);
            this.label83.TabIndex = 10;
            this.label83.Text = "באחוזים";
            // 
            // label84
            // 
            this.label84.Location = new System.Drawing.Point(97, 66);
            this.label84.Name = "label84";
            this.label84.Size = new System.Drawing.Size(72, 14);
            this.label84.TabIndex = 11;
            this.label84.Text = "ריבית גלומה";
            // 
            // rtLabel10
            // 
            this.rtLabel10.ForeColor = System.Drawing.Color.Black;
            this.rtLabel10.Location = new System.Drawing.Point(288, 4);
            this.rtLabel10.Name = "rtLabel10";
            this.rtLabel10.Size = new System.Drawing.Size(0, 14);
            this.rtLabel10.TabIndex = 1;
            this.rtLabel10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.LTControls.Add(this.groupBox4);
            this.panel1.LTControls.Add(this.groupBox7);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(200, 100);
            this.panel1.TabIndex = 0;
            // 
            // groupBox8
            // 
            this.groupBox8.BackColor = System.Drawing.Color.Transparent;
            this.groupBox8.Location = new System.Drawing.Point(0, 0);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(200, 100);
            this.groupBox8.TabIndex = 0;

            // 
            // quantityRTLable
            // 
            this.quantityRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.quantityRTLable.Location = new System.Drawing.Point(6, 129);
            this.quantityRTLable.Name = "quantityRTLable";
            this.quantityRTLable.Size = new System.Drawing.Size(58, 14);
            this.quantityRTLable.TabIndex = 27;
            this.quantityRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lastPercentRTLable
            // 
            this.lastPercentRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lastPercentRTLable.Location = new System.Drawing.Point(6, 111);
            this.lastPercentRTLable.Name = "lastPercentRTLable";
            this.lastPercentRTLable.Size = new System.Drawing.Size(58, 14);
            this.lastPercentRTLable.TabIndex = 30;
            this.lastPercentRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label109
            // 
            this.label109.Location = new System.Drawing.Point(149, 112);
            this.label109.Name = "label109";
            this.label109.Size = new System.Drawing.Size(38, 14);
            this.label109.TabIndex = 26;
            this.label109.Text = "אחרון";
            this.label109.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // timeRTLable
            // 
            this.timeRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.timeRTLable.Location = new System.Drawing.Point(70, 129);
            this.timeRTLable.Name = "timeRTLable";
            this.timeRTLable.Size = new System.Drawing.Size(56, 14);
            this.timeRTLable.TabIndex = 29;
            this.timeRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // avgPercentRTLable
            // 
            this.avgPercentRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.avgPercentRTLable.Location = new System.Drawing.Point(6, 93);
            this.avgPercentRTLable.Name = "avgPercentRTLable";
            this.avgPercentRTLable.Size = new System.Drawing.Size(58, 14);
            this.avgPercentRTLable.TabIndex = 31;
            this.avgPercentRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // avgRTLable
            // 
            this.avgRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.avgRTLable.Location = new System.Drawing.Point(70, 93);
            this.avgRTLable.Name = "avgRTLable";
            this.avgRTLable.Size = new System.Drawing.Size(56, 14);
            this.avgRTLable.TabIndex = 32;
            this.avgRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // jamboRTLable
            // 
            this.jamboRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.jamboRTLable.Location = new System.Drawing.Point(130, 112);
            this.jamboRTLable.Name = "jamboRTLable";
            this.jamboRTLable.Size = new System.Drawing.Size(14, 14);
            this.jamboRTLable.TabIndex = 28;
            this.jamboRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // last1PercentRTLable
            // 
            this.last1PercentRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.last1PercentRTLable.Location = new System.Drawing.Point(6, 75);
            this.last1PercentRTLable.Name = "last1PercentRTLable";
            this.last1PercentRTLable.Size = new System.Drawing.Size(58, 14);
            this.last1PercentRTLable.TabIndex = 33;
            this.last1PercentRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lowPercentRTLable
            // 
            this.lowPercentRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lowPercentRTLable.Location = new System.Drawing.Point(6, 39);
            this.lowPercentRTLable.Name = "lowPercentRTLable";
            this.lowPercentRTLable.Size = new System.Drawing.Size(58, 14);
            this.lowPercentRTLable.TabIndex = 34;
            this.lowPercentRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lowRTLable
            // 
            this.lowRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lowRTLable.Location = new System.Drawing.Point(70, 39);
            this.lowRTLable.Name = "lowRTLable";
            this.lowRTLable.Size = new System.Drawing.Size(56, 14);
            this.lowRTLable.TabIndex = 35;
            this.lowRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // highPercentRTLable
            // 
            this.highPercentRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.highPercentRTLable.Location = new System.Drawing.Point(6, 21);
            this.highPercentRTLable.Name = "highPercentRTLable";
            this.highPercentRTLable.Size = new System.Drawing.Size(58, 14);
            this.highPercentRTLable.TabIndex = 36;
            this.highPercentRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // highRTLable
            // 
            this.highRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.highRTLable.Location = new System.Drawing.Point(70, 21);
            this.highRTLable.Name = "highRTLable";
            this.highRTLable.Size = new System.Drawing.Size(56, 14);
            this.highRTLable.TabIndex = 37;
            this.highRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // openPercentRTLable
            // 
            this.openPercentRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.openPercentRTLable.Location = new System.Drawing.Point(6, 3);
            this.openPercentRTLable.Name = "openPercentRTLable";
            this.openPercentRTLable.Size = new System.Drawing.Size(58, 14);
            this.openPercentRTLable.TabIndex = 38;
            this.openPercentRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label90
            // 
            this.label90.Location = new System.Drawing.Point(133, 129);
            this.label90.Name = "label90";
            this.label90.Size = new System.Drawing.Size(55, 17);
            this.label90.TabIndex = 39;
            this.label90.Text = "זמן/כמות";
            this.label90.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label91
            // 
            this.label91.Location = new System.Drawing.Point(132, 93);
            this.label91.Name = "label91";
            this.label91.Size = new System.Drawing.Size(53, 16);
            this.label91.TabIndex = 40;
            this.label91.Text = "ממוצע";
            this.label91.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label103
            // 
            this.label103.Location = new System.Drawing.Point(132, 39);
            this.label103.Name = "label103";
            this.label103.Size = new System.Drawing.Size(53, 16);
            this.label103.TabIndex = 41;
            this.label103.Text = "נמוך";
            this.label103.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label104
            // 
            this.label104.Location = new System.Drawing.Point(132, 57);
            this.label104.Name = "label104";
            this.label104.Size = new System.Drawing.Size(53, 16);
            this.label104.TabIndex = 42;
            this.label104.Text = "אחרון-2";
            this.label104.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label105
            // 
            this.label105.Location = new System.Drawing.Point(132, 75);
            this.label105.Name = "label105";
            this.label105.Size = new System.Drawing.Size(53, 16);
            this.label105.TabIndex = 43;
            this.label105.Text = "אחרון-1";
            this.label105.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label106
            // 
            this.label106.Location = new System.Drawing.Point(132, 3);
            this.label106.Name = "label106";
            this.label106.Size = new System.Drawing.Size(53, 16);
            this.label106.TabIndex = 44;
            this.label106.Text = "פתיחה";
            this.label106.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label108
            // 
            this.label108.Location = new System.Drawing.Point(132, 21);
            this.label108.Name = "label108";
            this.label108.Size = new System.Drawing.Size(53, 16);
            this.label108.TabIndex = 45;
            this.label108.Text = "גבוה";
            this.label108.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // openRTLable
            // 
            this.openRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.openRTLable.Location = new System.Drawing.Point(70, 3);
            this.openRTLable.Name = "openRTLable";
            this.openRTLable.Size = new System.Drawing.Size(56, 14);
            this.openRTLable.TabIndex = 46;
            this.openRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lastRTLable
            // 
            this.lastRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lastRTLable.Location = new System.Drawing.Point(70, 111);
            this.lastRTLable.Name = "lastRTLable";
            this.lastRTLable.Size = new System.Drawing.Size(56, 14);
            this.lastRTLable.TabIndex = 47;
            this.lastRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // last2PercentRTLable
            // 
            this.last2PercentRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.last2PercentRTLable.Location = new System.Drawing.Point(6, 57);
            this.last2PercentRTLable.Name = "last2PercentRTLable";
            this.last2PercentRTLable.Size = new System.Drawing.Size(58, 14);
            this.last2PercentRTLable.TabIndex = 48;
            this.last2PercentRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // last1RTLable
            // 
            this.last1RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.last1RTLable.Location = new System.Drawing.Point(70, 75);
            this.last1RTLable.Name = "last1RTLable";
            this.last1RTLable.Size = new System.Drawing.Size(56, 14);
            this.last1RTLable.TabIndex = 49;
            this.last1RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // last2RTLable
            // 
            this.last2RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.last2RTLable.Location = new System.Drawing.Point(70, 57);
            this.last2RTLable.Name = "last2RTLable";
            this.last2RTLable.Size = new System.Drawing.Size(56, 14);
            this.last2RTLable.TabIndex = 50;
            this.last2RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // vegaRTLable
            // 
            this.vegaRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.vegaRTLable.ForeColor = System.Drawing.Color.Black;
            this.vegaRTLable.Location = new System.Drawing.Point(4, 88);
            this.vegaRTLable.Name = "vegaRTLable";
            this.vegaRTLable.Size = new System.Drawing.Size(69, 14);
            this.vegaRTLable.TabIndex = 20;
            this.vegaRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // omegaRTLable
            // 
            this.omegaRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.omegaRTLable.ForeColor = System.Drawing.Color.Black;
            this.omegaRTLable.Location = new System.Drawing.Point(4, 34);
            this.omegaRTLable.Name = "omegaRTLable";
            this.omegaRTLable.Size = new System.Drawing.Size(69, 14);
            this.omegaRTLable.TabIndex = 21;
            this.omegaRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // deltaRTLable
            // 
            this.deltaRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.deltaRTLable.ForeColor = System.Drawing.Color.Black;
            this.deltaRTLable.Location = new System.Drawing.Point(4, 16);
            this.deltaRTLable.Name = "deltaRTLable";
            this.deltaRTLable.Size = new System.Drawing.Size(69, 14);
            this.deltaRTLable.TabIndex = 22;
            this.deltaRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // bAndSValueRTLable
            // 
            this.bAndSValueRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.bAndSValueRTLable.ForeColor = System.Drawing.Color.Black;
            this.bAndSValueRTLable.Location = new System.Drawing.Point(139, 16);
            this.bAndSValueRTLable.Name = "bAndSValueRTLable";
            this.bAndSValueRTLable.Size = new System.Drawing.Size(68, 14);
            this.bAndSValueRTLable.TabIndex = 23;
            this.bAndSValueRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tetaRTLable
            // 
            this.tetaRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tetaRTLable.ForeColor = System.Drawing.Color.Black;
            this.tetaRTLable.Location = new System.Drawing.Point(4, 70);
            this.tetaRTLable.Name = "tetaRTLable";
            this.tetaRTLable.Size = new System.Drawing.Size(69, 14);
            this.tetaRTLable.TabIndex = 24;
            this.tetaRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // gamaRTLable
            // 
            this.gamaRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.gamaRTLable.ForeColor = System.Drawing.Color.Black;
            this.gamaRTLable.Location = new System.Drawing.Point(4, 52);
            this.gamaRTLable.Name = "gamaRTLable";
            this.gamaRTLable.Size = new System.Drawing.Size(69, 14);
            this.gamaRTLable.TabIndex = 25;
            this.gamaRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // diffRateBSRTLable
            // 
            this.diffRateBSRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.diffRateBSRTLable.ForeColor = System.Drawing.Color.Black;
            this.diffRateBSRTLable.Location = new System.Drawing.Point(139, 34);
            this.diffRateBSRTLable.Name = "diffRateBSRTLable";
            this.diffRateBSRTLable.Size = new System.Drawing.Size(68, 14);
            this.diffRateBSRTLable.TabIndex = 26;
            this.diffRateBSRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // standardDevRTLable
            // 
            this.standardDevRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.standardDevRTLable.ForeColor = System.Drawing.Color.Black;
            this.standardDevRTLable.Location = new System.Drawing.Point(139, 52);
            this.standardDevRTLable.Name = "standardDevRTLable";
            this.standardDevRTLable.Size = new System.Drawing.Size(68, 14);
            this.standardDevRTLable.TabIndex = 27;
            this.standardDevRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cpRateRTLable
            // 
            this.cpRateRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.cpRateRTLable.ForeColor = System.Drawing.Color.Black;
            this.cpRateRTLable.Location = new System.Drawing.Point(139, 70);
            this.cpRateRTLable.Name = "cpRateRTLable";
            this.cpRateRTLable.Size = new System.Drawing.Size(68, 14);
            this.cpRateRTLable.TabIndex = 28;
            this.cpRateRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // collateralsRTLable
            // 
            this.collateralsRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.collateralsRTLable.ForeColor = System.Drawing.Color.Black;
            this.collateralsRTLable.Location = new System.Drawing.Point(139, 88);
            this.collateralsRTLable.Name = "collateralsRTLable";
            this.collateralsRTLable.Size = new System.Drawing.Size(68, 14);
            this.collateralsRTLable.TabIndex = 29;
            this.collateralsRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label57
            // 
            this.label57.Location = new System.Drawing.Point(213, 70);
            this.label57.Name = "label57";
            this.label57.Size = new System.Drawing.Size(71, 14);
            this.label57.TabIndex = 30;
            this.label57.Text = "שער C-P";
            this.label57.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label58
            // 
            this.label58.Location = new System.Drawing.Point(213, 52);
            this.label58.Name = "label58";
            this.label58.Size = new System.Drawing.Size(71, 14);
            this.label58.TabIndex = 31;
            this.label58.Text = "ס.תקן גלומה";
            this.label58.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label59
            // 
            this.label59.Location = new System.Drawing.Point(213, 34);
            this.label59.Name = "label59";
            this.label59.Size = new System.Drawing.Size(71, 14);
            this.label59.TabIndex = 32;
            this.label59.Text = "לעומת השוק";
            this.label59.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label67
            // 
            this.label67.Location = new System.Drawing.Point(83, 88);
            this.label67.Name = "label67";
            this.label67.Size = new System.Drawing.Size(40, 14);
            this.label67.TabIndex = 33;
            this.label67.Text = "וגא";
            this.label67.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // omegaLable
            // 
            this.omegaLable.Location = new System.Drawing.Point(213, 88);
            this.omegaLable.Name = "omegaLable";
            this.omegaLable.Size = new System.Drawing.Size(71, 14);
            this.omegaLable.TabIndex = 34;
            this.omegaLable.Text = "בטחונות";
            this.omegaLable.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label66
            // 
            this.label66.Location = new System.Drawing.Point(83, 34);
            this.label66.Name = "label66";
            this.label66.Size = new System.Drawing.Size(40, 14);
            this.label66.TabIndex = 35;
            this.label66.Text = "אומגה";
            this.label66.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label68
            // 
            this.label68.Location = new System.Drawing.Point(83, 16);
            this.label68.Name = "label68";
            this.label68.Size = new System.Drawing.Size(40, 14);
            this.label68.TabIndex = 36;
            this.label68.Text = "דלתא";
            this.label68.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label43
            // 
            this.label43.Location = new System.Drawing.Point(213, 16);
            this.label43.Name = "label43";
            this.label43.Size = new System.Drawing.Size(71, 14);
            this.label43.TabIndex = 37;
            this.label43.Text = "שער B&S";
            this.label43.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label64
            // 
            this.label64.Location = new System.Drawing.Point(83, 70);
            this.label64.Name = "label64";
            this.label64.Size = new System.Drawing.Size(40, 14);
            this.label64.TabIndex = 38;
            this.label64.Text = "טטא";
            this.label64.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label44
            // 
            this.label44.Location = new System.Drawing.Point(83, 52);
            this.label44.Name = "label44";
            this.label44.Size = new System.Drawing.Size(40, 14);
            this.label44.TabIndex = 39;
            this.label44.Text = "גמא";
            this.label44.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            //scenario25_36TableLayout
            // 
            this.scenario25_36TableLayout.LTControls.Add(this.scenario30RTLable, 0, 5);
            this.scenario25_36TableLayout.LTControls.Add(this.scenario35RTLable, 3, 4);
            this.scenario25_36TableLayout.LTControls.Add(this.scenario34RTLable, 3, 3);
            this.scenario25_36TableLayout.LTControls.Add(this.scenario33RTLable, 3, 2);
            this.scenario25_36TableLayout.LTControls.Add(this.scenario32RTLable, 3, 1);
            this.scenario25_36TableLayout.LTControls.Add(this.scenario31RTLable, 3, 0);
            this.scenario25_36TableLayout.LTControls.Add(this.scenario25RTLable, 1, 0);
            this.scenario25_36TableLayout.LTControls.Add(this.scenario26RTLable, 1, 1);
            this.scenario25_36TableLayout.LTControls.Add(this.scenario27RTLable, 1, 2);
            this.scenario25_36TableLayout.LTControls.Add(this.scenario28RTLable, 1, 3);
            this.scenario25_36TableLayout.LTControls.Add(this.label61, 0, 3);
            this.scenario25_36TableLayout.LTControls.Add(this.label92, 0, 2);
            this.scenario25_36TableLayout.LTControls.Add(this.label93, 0, 1);
            this.scenario25_36TableLayout.LTControls.Add(this.label94, 2, 4);
            this.scenario25_36TableLayout.LTControls.Add(this.label95, 0, 4);
            this.scenario25_36TableLayout.LTControls.Add(this.label96, 2, 1);
            this.scenario25_36TableLayout.LTControls.Add(this.label97, 2, 0);
            this.scenario25_36TableLayout.LTControls.Add(this.label98, 0, 0);
            this.scenario25_36TableLayout.LTControls.Add(this.label99, 2, 3);
            this.scenario25_36TableLayout.LTControls.Add(this.label100, 2, 2);
            this.scenario25_36TableLayout.LTControls.Add(this.scenario36RTLable, 2, 5);
            this.scenario25_36TableLayout.LTControls.Add(this.label101, 1, 5);
            this.scenario25_36TableLayout.LTControls.Add(this.label102, 0, 5);
            this.scenario25_36TableLayout.LTControls.Add(this.scenario29RTLable, 1, 4);
            this.scenario25_36TableLayout.Location = new System.Drawing.Point(5, 39);
            this.scenario25_36TableLayout.Name = "scenario25_36TableLayout";
            this.scenario25_36TableLayout.Size = new System.Drawing.Size(220, 129);
            this.scenario25_36TableLayout.TabIndex = 2;

            // 
            // scenario29RTLable
            // 
            this.scenario29RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario29RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario29RTLable.Location = new System.Drawing.Point(113, 84);
            this.scenario29RTLable.Name = "scenario29RTLable";
            this.scenario29RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario29RTLable.TabIndex = 10;
            this.scenario29RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label102
            // 
            this.label102.Location = new System.Drawing.Point(198, 105);
            this.label102.Name = "label102";
            this.label102.Size = new System.Drawing.Size(19, 14);
            this.label102.TabIndex = 23;
            this.label102.Text = "30";
            // 
            // label101
            // 
            this.label101.Location = new System.Drawing.Point(88, 105);
            this.label101.Name = "label101";
            this.label101.Size = new System.Drawing.Size(19, 14);
            this.label101.TabIndex = 22;
            this.label101.Text = "36";
            // 
            // scenario36RTLable
            // 
            this.scenario36RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario36RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario36RTLable.Location = new System.Drawing.Point(3, 105);
            this.scenario36RTLable.Name = "scenario36RTLable";
            this.scenario36RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario36RTLable.TabIndex = 21;
            this.scenario36RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // 
            // label100
            // 
            this.label100.Location = new System.Drawing.Point(88, 42);
            this.label100.Name = "label100";
            this.label100.Size = new System.Drawing.Size(19, 14);
            this.label100.TabIndex = 20;
            this.label100.Text = "33";
            // 
            // label99
            // 
            this.label99.Location = new System.Drawing.Point(88, 63);
            this.label99.Name = "label99";
            this.label99.Size = new System.Drawing.Size(19, 14);
            this.label99.TabIndex = 19;
            this.label99.Text = "34";
            // 
            // label98
            // 
            this.label98.Location = new System.Drawing.Point(198, 0);
            this.label98.Name = "label98";
            this.label98.Size = new System.Drawing.Size(19, 14);
            this.label98.TabIndex = 18;
            this.label98.Text = "25";
            // 
            // label97
            // 
            this.label97.Location = new System.Drawing.Point(88, 0);
            this.label97.Name = "label97";
            this.label97.Size = new System.Drawing.Size(19, 14);
            this.label97.TabIndex = 17;
            this.label97.Text = "31";
            // 
            // label96
            // 
            this.label96.Location = new System.Drawing.Point(88, 21);
            this.label96.Name = "label96";
            this.label96.Size = new System.Drawing.Size(19, 14);
            this.label96.TabIndex = 16;
            this.label96.Text = "32";
            // 
            // label95
            // 
            this.label95.Location = new System.Drawing.Point(198, 84);
            this.label95.Name = "label95";
            this.label95.Size = new System.Drawing.Size(19, 14);
            this.label95.TabIndex = 15;
            this.label95.Text = "29";
            // 
            // label94
            // 
            this.label94.Location = new System.Drawing.Point(88, 84);
            this.label94.Name = "label94";
            this.label94.Size = new System.Drawing.Size(19, 14);
            this.label94.TabIndex = 14;
            this.label94.Text = "35";
            // 
            // label93
            // 
            this.label93.Location = new System.Drawing.Point(198, 21);
            this.label93.Name = "label93";
            this.label93.Size = new System.Drawing.Size(19, 14);
            this.label93.TabIndex = 13;
            this.label93.Text = "26";
            // 
            // label92
            // 
            this.label92.Location = new System.Drawing.Point(198, 42);
            this.label92.Name = "label92";
            this.label92.Size = new System.Drawing.Size(19, 14);
            this.label92.TabIndex = 12;
            this.label92.Text = "27";
            // 
            // label61
            // 
            this.label61.Location = new System.Drawing.Point(198, 63);
            this.label61.Name = "label61";
            this.label61.Size = new System.Drawing.Size(19, 14);
            this.label61.TabIndex = 11;
            this.label61.Text = "28";
            // 
            // scenario28RTLable
            // 
            this.scenario28RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario28RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario28RTLable.Location = new System.Drawing.Point(113, 63);
            this.scenario28RTLable.Name = "scenario28RTLable";
            this.scenario28RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario28RTLable.TabIndex = 9;
            this.scenario28RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // scenario27RTLable
            // 
            this.scenario27RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario27RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario27RTLable.Location = new System.Drawing.Point(113, 42);
            this.scenario27RTLable.Name = "scenario27RTLable";
            this.scenario27RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario27RTLable.TabIndex = 8;
            this.scenario27RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // scenario26RTLable
            // 
            this.scenario26RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario26RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario26RTLable.Location = new System.Drawing.Point(113, 21);
            this.scenario26RTLable.Name = "scenario26RTLable";
            this.scenario26RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario26RTLable.TabIndex = 7;
            this.scenario26RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // 
            // scenario25RTLable
            // 
            this.scenario25RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario25RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario25RTLable.Location = new System.Drawing.Point(113, 0);
            this.scenario25RTLable.Name = "scenario25RTLable";
            this.scenario25RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario25RTLable.TabIndex = 6;
            this.scenario25RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // scenario31RTLable
            // 
            this.scenario31RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario31RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario31RTLable.Location = new System.Drawing.Point(3, 0);
            this.scenario31RTLable.Name = "scenario31RTLable";
            this.scenario31RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario31RTLable.TabIndex = 5;
            this.scenario31RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // scenario32RTLable
            // 
            this.scenario32RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario32RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario32RTLable.Location = new System.Drawing.Point(3, 21);
            this.scenario32RTLable.Name = "scenario32RTLable";
            this.scenario32RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario32RTLable.TabIndex = 4;
            this.scenario32RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // scenario33RTLable
            // 
            this.scenario33RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario33RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario33RTLable.Location = new System.Drawing.Point(3, 42);
            this.scenario33RTLable.Name = "scenario33RTLable";
            this.scenario33RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario33RTLable.TabIndex = 3;
            this.scenario33RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // scenario34RTLable
            // 
            this.scenario34RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario34RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario34RTLable.Location = new System.Drawing.Point(3, 63);
            this.scenario34RTLable.Name = "scenario34RTLable";
            this.scenario34RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario34RTLable.TabIndex = 2;
            this.scenario34RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // scenario35RTLable
            // 
            this.scenario35RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario35RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario35RTLable.Location = new System.Drawing.Point(3, 84);
            this.scenario35RTLable.Name = "scenario35RTLable";
            this.scenario35RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario35RTLable.TabIndex = 1;
            this.scenario35RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // scenario30RTLable
            // 
            this.scenario30RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scenario30RTLable.ForeColor = System.Drawing.Color.Black;
            this.scenario30RTLable.Location = new System.Drawing.Point(113, 105);
            this.scenario30RTLable.Name = "scenario30RTLable";
            this.scenario30RTLable.Size = new System.Drawing.Size(71, 14);
            this.scenario30RTLable.TabIndex = 0;
            this.scenario30RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;


            #region FutureGroupbox and Txts
            // 
            // fNeededIncreaseRTLabel
            // 
            this.fNeededIncreaseRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.fNeededIncreaseRTLabel.ForeColor = System.Drawing.Color.Black;
            this.fNeededIncreaseRTLabel.Location = new System.Drawing.Point(16, 126);
            this.fNeededIncreaseRTLabel.Name = "fNeededIncreaseRTLabel";
            this.fNeededIncreaseRTLabel.Size = new System.Drawing.Size(72, 14);
            this.fNeededIncreaseRTLabel.TabIndex = 12;
            this.fNeededIncreaseRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // fCalcRateRTLabel
            // 
            this.fCalcRateRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.fCalcRateRTLabel.ForeColor = System.Drawing.Color.Black;
            this.fCalcRateRTLabel.Location = new System.Drawing.Point(16, 16);
            this.fCalcRateRTLabel.Name = "fCalcRateRTLabel";
            this.fCalcRateRTLabel.Size = new System.Drawing.Size(72, 15);
            this.fCalcRateRTLabel.TabIndex = 13;
            this.fCalcRateRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label49
            // 
            this.label49.Location = new System.Drawing.Point(103, 126);
            this.label49.Name = "label49";
            this.label49.Size = new System.Drawing.Size(71, 14);
            this.label49.TabIndex = 14;
            this.label49.Text = "עליה דרושה";
            this.label49.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label50
            // 
            this.label50.Location = new System.Drawing.Point(103, 104);
            this.label50.Name = "label50";
            this.label50.Size = new System.Drawing.Size(71, 14);
            this.label50.TabIndex = 15;
            this.label50.Text = "מדד חזוי";
            this.label50.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // fPrecentageRTLabel
            // 
            this.fPrecentageRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.fPrecentageRTLabel.ForeColor = System.Drawing.Color.Black;
            this.fPrecentageRTLabel.Location = new System.Drawing.Point(16, 60);
            this.fPrecentageRTLabel.Name = "fPrecentageRTLabel";
            this.fPrecentageRTLabel.Size = new System.Drawing.Size(72, 14);
            this.fPrecentageRTLabel.TabIndex = 16;
            this.fPrecentageRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label51
            // 
            this.label51.Location = new System.Drawing.Point(103, 16);
            this.label51.Name = "label51";
            this.label51.Size = new System.Drawing.Size(71, 14);
            this.label51.TabIndex = 17;
            this.label51.Text = "שער";
            this.label51.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // fIntrestRTLabel
            // 
            this.fIntrestRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.fIntrestRTLabel.ForeColor = System.Drawing.Color.Black;
            this.fIntrestRTLabel.Location = new System.Drawing.Point(16, 82);
            this.fIntrestRTLabel.Name = "fIntrestRTLabel";
            this.fIntrestRTLabel.Size = new System.Drawing.Size(72, 14);
            this.fIntrestRTLabel.TabIndex = 18;
            this.fIntrestRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // fExpectedIndexRTLabel
            // 
            this.fExpectedIndexRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.fExpectedIndexRTLabel.ForeColor = System.Drawing.Color.Black;
            this.fExpectedIndexRTLabel.Location = new System.Drawing.Point(16, 104);
            this.fExpectedIndexRTLabel.Name = "fExpectedIndexRTLabel";
            this.fExpectedIndexRTLabel.Size = new System.Drawing.Size(72, 14);
            this.fExpectedIndexRTLabel.TabIndex = 19;
            this.fExpectedIndexRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // fDiffBSRateRTLabel
            // 
            this.fDiffBSRateRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.fDiffBSRateRTLabel.ForeColor = System.Drawing.Color.Black;
            this.fDiffBSRateRTLabel.Location = new System.Drawing.Point(16, 38);
            this.fDiffBSRateRTLabel.Name = "fDiffBSRateRTLabel";
            this.fDiffBSRateRTLabel.Size = new System.Drawing.Size(72, 14);
            this.fDiffBSRateRTLabel.TabIndex = 20;
            this.fDiffBSRateRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label52
            // 
            this.label52.Location = new System.Drawing.Point(103, 38);
            this.label52.Name = "label52";
            this.label52.Size = new System.Drawing.Size(71, 14);
            this.label52.TabIndex = 21;
            this.label52.Text = "לעומת השוק";
            this.label52.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label54
            // 
            this.label54.Location = new System.Drawing.Point(103, 60);
            this.label54.Name = "label54";
            this.label54.Size = new System.Drawing.Size(71, 14);
            this.label54.TabIndex = 22;
            this.label54.Text = "באחוזים";
            this.label54.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label56
            // 
            this.label56.Location = new System.Drawing.Point(103, 82);
            this.label56.Name = "label56";
            this.label56.Size = new System.Drawing.Size(71, 14);
            this.label56.TabIndex = 23;
            this.label56.Text = "ריבית גלומה";
            this.label56.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // fBaseRateRTLabel
            // 
            this.fBaseRateRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.fBaseRateRTLabel.ForeColor = System.Drawing.Color.Black;
            this.fBaseRateRTLabel.Location = new System.Drawing.Point(12, 15);
            this.fBaseRateRTLabel.Name = "fBaseRateRTLabel";
            this.fBaseRateRTLabel.Size = new System.Drawing.Size(72, 14);
            this.fBaseRateRTLabel.TabIndex = 18;
            this.fBaseRateRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // fLastRateRTLabel
            // 
            this.fLastRateRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.fLastRateRTLabel.ForeColor = System.Drawing.Color.Black;
            this.fLastRateRTLabel.Location = new System.Drawing.Point(12, 127);
            this.fLastRateRTLabel.Name = "fLastRateRTLabel";
            this.fLastRateRTLabel.Size = new System.Drawing.Size(72, 14);
            this.fLastRateRTLabel.TabIndex = 19;
            this.fLastRateRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // fLast2RateRTLabel
            // 
            this.fLast2RateRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.fLast2RateRTLabel.ForeColor = System.Drawing.Color.Black;
            this.fLast2RateRTLabel.Location = new System.Drawing.Point(12, 99);
            this.fLast2RateRTLabel.Name = "fLast2RateRTLabel";
            this.fLast2RateRTLabel.Size = new System.Drawing.Size(72, 14);
            this.fLast2RateRTLabel.TabIndex = 20;
            this.fLast2RateRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // fSellRateRTLabel
            // 
            this.fSellRateRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.fSellRateRTLabel.ForeColor = System.Drawing.Color.Black;
            this.fSellRateRTLabel.Location = new System.Drawing.Point(12, 29);
            this.fSellRateRTLabel.Name = "fSellRateRTLabel";
            this.fSellRateRTLabel.Size = new System.Drawing.Size(72, 14);
            this.fSellRateRTLabel.TabIndex = 21;
            this.fSellRateRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label113
            // 
            this.label113.Location = new System.Drawing.Point(105, 15);
            this.label113.Name = "label113";
            this.label113.Size = new System.Drawing.Size(58, 14);
            this.label113.TabIndex = 22;
            this.label113.Text = "שער בסיס";
            this.label113.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(105, 99);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(58, 14);
            this.label14.TabIndex = 23;
            this.label14.Text = "אחרון - 2";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(105, 85);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(58, 14);
            this.label7.TabIndex = 24;
            this.label7.Text = "פתיחה";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // fHighRateRTLabel
            // 
            this.fHighRateRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.fHighRateRTLabel.ForeColor = System.Drawing.Color.Black;
            this.fHighRateRTLabel.Location = new System.Drawing.Point(12, 57);
            this.fHighRateRTLabel.Name = "fHighRateRTLabel";
            this.fHighRateRTLabel.Size = new System.Drawing.Size(72, 14);
            this.fHighRateRTLabel.TabIndex = 25;
            this.fHighRateRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label134
            // 
            this.label134.Location = new System.Drawing.Point(105, 29);
            this.label134.Name = "label134";
            this.label134.Size = new System.Drawing.Size(58, 14);
            this.label134.TabIndex = 26;
            this.label134.Text = "מכירה";
            this.label134.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // fLowRateRTLabel
            // 
            this.fLowRateRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.fLowRateRTLabel.ForeColor = System.Drawing.Color.Black;
            this.fLowRateRTLabel.Location = new System.Drawing.Point(12, 71);
            this.fLowRateRTLabel.Name = "fLowRateRTLabel";
            this.fLowRateRTLabel.Size = new System.Drawing.Size(72, 14);
            this.fLowRateRTLabel.TabIndex = 27;
            this.fLowRateRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // fOpenRateRTLabel
            // 
            this.fOpenRateRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.fOpenRateRTLabel.ForeColor = System.Drawing.Color.Black;
            this.fOpenRateRTLabel.Location = new System.Drawing.Point(12, 85);
            this.fOpenRateRTLabel.Name = "fOpenRateRTLabel";
            this.fOpenRateRTLabel.Size = new System.Drawing.Size(72, 14);
            this.fOpenRateRTLabel.TabIndex = 28;
            this.fOpenRateRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // fLast1RateRTLabel
            // 
            this.fLast1RateRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.fLast1RateRTLabel.ForeColor = System.Drawing.Color.Black;
            this.fLast1RateRTLabel.Location = new System.Drawing.Point(12, 113);
            this.fLast1RateRTLabel.Name = "fLast1RateRTLabel";
            this.fLast1RateRTLabel.Size = new System.Drawing.Size(72, 14);
            this.fLast1RateRTLabel.TabIndex = 29;
            this.fLast1RateRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // fBuyRateRTLabel
            // 
            this.fBuyRateRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.fBuyRateRTLabel.ForeColor = System.Drawing.Color.Black;
            this.fBuyRateRTLabel.Location = new System.Drawing.Point(12, 43);
            this.fBuyRateRTLabel.Name = "fBuyRateRTLabel";
            this.fBuyRateRTLabel.Size = new System.Drawing.Size(72, 14);
            this.fBuyRateRTLabel.TabIndex = 30;
            this.fBuyRateRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label128
            // 
            this.label128.Location = new System.Drawing.Point(105, 43);
            this.label128.Name = "label128";
            this.label128.Size = new System.Drawing.Size(58, 14);
            this.label128.TabIndex = 31;
            this.label128.Text = "קניה";
            this.label128.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label127
            // 
            this.label127.Location = new System.Drawing.Point(105, 57);
            this.label127.Name = "label127";
            this.label127.Size = new System.Drawing.Size(58, 14);
            this.label127.TabIndex = 32;
            this.label127.Text = "גבוה";
            this.label127.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label126
            // 
            this.label126.Location = new System.Drawing.Point(105, 71);
            this.label126.Name = "label126";
            this.label126.Size = new System.Drawing.Size(58, 14);
            this.label126.TabIndex = 33;
            this.label126.Text = "נמוך";
            this.label126.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(105, 113);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(58, 14);
            this.label2.TabIndex = 34;
            this.label2.Text = "אחרון -1";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(105, 127);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(58, 14);
            this.label15.TabIndex = 35;
            this.label15.Text = "אחרון";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LTRTDetailsOptions1
            // 

            base.LTControls.Add(this.calculatedDataPutCallPanel);
            base.LTControls.Add(this.expiredPanel);
            base.LTControls.Add(this.panelRadioButtons);
            base.LTControls.Add(this.futureCalcDataPanel);
            base.LTControls.Add(this.recentOptionPanel);

            this.Name = "LTRTDetailsOptions1";
            this.Size = new System.Drawing.Size(525, 250);
            this.tableLayoutPanel5.ResumeLayout(false);
            this.recentOptionPanel.ResumeLayout(false);
            this.recentOptionPanel.PerformLayout();
            this.acePanel1.ResumeLayout(false);
            this.dealsPanel.ResumeLayout(false);
            this.recentBookPanel.ResumeLayout(false);
            this.expiredPanel.ResumeLayout(false);
            this.panelRadioButtons.ResumeLayout(false);

            this.calculatedDataPutCallPanel.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.calcDataGroupBox.ResumeLayout(false);
            this.scenarioGroupBox.ResumeLayout(false);
            this.scenario13_24TableLayout.ResumeLayout(false);
            this.scenario37_44TableLayout.ResumeLayout(false);
            this.scenario1_12TableLayout.ResumeLayout(false);

            this.futureCalcDataPanel.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.scenario25_36TableLayout.ResumeLayout(false);
            this.ResumeLayout(false);
            #endregion

        }
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;
using AceCommon;
using AceObjects;
using AceLib;
using System.Timers;
using AFCommon.MZI;
using MzWindows;
using AceUIControlsManager;
using TASE.ClientLib;
using TASE.CommLib;
using TASE.CommLib.ManagerControls;
using TASE.CommLib.Messages.Serializables;
using TASE.CommLib.Objects;
using AFObjects;
using AFManagers;
using TASE.ClientLib.AFManagers;

namespace Solvelin.Ace.UI
{
    public partial class LTRTDetailsContinuous : LTRTDetailsBase
    {
        /// <summary>
        /// Builds four panels stacked at the same point (0,25) and size 517x231, viewPanel and both
        /// calc panels; only the radio buttons' selection should decide which one shows.
        /// </summary>
        private void InitializeComponent()
        {
            this.convBondCalcPanel = new AFCommon.LTPanel();
            this.cBondCalcPanel3 = new AFCommon.LTPanel();
            this.label104 = new AFCommon.LTLabel();
            this.ccBaseAsseExValRTLabel = new AFCommon.LTRTLabel();
            this.label105 = new AFCommon.LTLabel();
            this.ccBaseAssetSellRTLabel = new AFCommon.LTRTLabel();
            this.label106 = new AFCommon.LTLabel();
            this.ccBaseAssetBuyRTLabel = new AFCommon.LTRTLabel();
            this.label107 = new AFCommon.LTLabel();
            this.ccBaseAssetChangeRTLabel = new AFCommon.LTRTLabel();
            this.label108 = new AFCommon.LTLabel();
            this.ccBaseAssetRateRTLabel = new AFCommon.LTRTLabel();
            this.label109 = new AFCommon.LTLabel();
            this.ccBaseAssetNameRTLabel = new AFCommon.LTRTLabel();
            this.cBondCalcPanel2 = new AFCommon.LTPanel();
            this.label101 = new AFCommon.LTLabel();
            this.ccRedumptionYearsRTLabel = new AFCommon.LTRTLabel();
            this.label102 = new AFCommon.LTLabel();
            this.ccStdDevRTLabel = new AFCommon.LTRTLabel();
            this.label103 = new AFCommon.LTLabel();
            this.ccPermiumTLabel = new AFCommon.LTRTLabel();
            this.label100 = new AFCommon.LTLabel();
            this.ccDurationRTLabel = new AFCommon.LTRTLabel();
            this.label99 = new AFCommon.LTLabel();
            this.ccNetYieldRTLabel = new AFCommon.LTRTLabel();
            this.label98 = new AFCommon.LTLabel();
            this.ccGrossYieldRTLabel = new AFCommon.LTRTLabel();
            this.cBondCalcPanel1 = new AFCommon.LTPanel();
            this.label83 = new AFCommon.LTLabel();
            this.label82 = new AFCommon.LTLabel();
            this.label81 = new AFCommon.LTLabel();
            this.label80 = new AFCommon.LTLabel();
            this.label79 = new AFCommon.LTLabel();
            this.label78 = new AFCommon.LTLabel();
            this.label61 = new AFCommon.LTLabel();
            this.ccRedemptionDateRTLabel = new AFCommon.LTRTLabel();
            this.ccPrincipalDateRTLabel = new AFCommon.LTRTLabel();
            this.ccExDateRTLabel = new AFCommon.LTRTLabel();
            this.ccMaalotRTLabel = new AFCommon.LTRTLabel();
            this.ccInterestRTLabel = new AFCommon.LTRTLabel();
            this.ccLinkTypeRTLabel = new AFCommon.LTRTLabel();
            this.ccConvRatioRTLabel = new AFCommon.LTRTLabel();
            this.viewPanel = new AFCommon.LTPanel();
            this.flowLayoutPanel1 = new AFCommon.LTPanel();
            this.noteRtLabel = new AFCommon.LTRTLabel();
            this.noteButton = new System.Windows.Forms.Button();
            this.exMoveRTLable = new AFCommon.LTRTLabel();
            this.exRTLable = new AFCommon.LTRTLabel();
            this.yieldRedemptionPanel = new AFCommon.LTPanel();
            this.redemptionDaysRTLable = new AFCommon.LTRTLabel();
            this.redemptionDate = new AFCommon.LTRTLabel();
            this.label15 = new AFCommon.LTLabel();
            this.label19 = new AFCommon.LTLabel();
            this.dealsPanel = new AFCommon.LTPanel();
            this.dealsRTLable = new AFCommon.LTRTLabel();
            this.volumeRTLable = new AFCommon.LTRTLabel();
            this.exValRTLable = new AFCommon.LTRTLabel();
            this.label55 = new AFCommon.LTLabel();
            this.label133 = new AFCommon.LTLabel();
            this.label53 = new AFCommon.LTLabel();
            this.volCloseRTLable = new AFCommon.LTRTLabel();
            this.volOpenRTLable = new AFCommon.LTRTLabel();
            this.minMoveRTLable = new AFCommon.LTRTLabel();
            this.diffQnRTLable = new AFCommon.LTRTLabel();
            this.openMaxRTLable = new AFCommon.LTRTLabel();
            this.openMinRTLable = new AFCommon.LTRTLabel();
            this.stateRTLable = new AFCommon.LTRTLabel();
            this.updateTimeRTLable = new AFCommon.LTRTLabel();
            this.baseRTLable = new AFCommon.LTRTLabel();
            this.phaseRTLable = new AFCommon.LTRTLabel();
            this.rtLabel1 = new AFCommon.LTRTLabel();
            this.label75 = new AFCommon.LTLabel();
            this.label77 = new AFCommon.LTLabel();
            this.label69 = new AFCommon.LTLabel();
            this.label71 = new AFCommon.LTLabel();
            this.label73 = new AFCommon.LTLabel();
            this.baseLable = new AFCommon.LTLabel();
            this.label65 = new AFCommon.LTLabel();
            this.label63 = new AFCommon.LTLabel();
            this.label62 = new AFCommon.LTLabel();
            this.label60 = new AFCommon.LTLabel();
            this.timeLable = new AFCommon.LTLabel();
            this.phaseLable = new AFCommon.LTLabel();
            this.recentRedemptionPanel = new AFCommon.LTPanel();
            this.label34 = new AFCommon.LTLabel();
            this.baseYieldRTLable = new AFCommon.LTRTLabel();
            this.finalYieldRTLable = new AFCommon.LTRTLabel();
            this.redemptionDateRTLable = new AFCommon.LTRTLabel();
            this.label33 = new AFCommon.LTLabel();
            this.label35 = new AFCommon.LTLabel();
            this.recentDataPanel = new AFCommon.LTPanel();
            this.quantityRTLable = new AFCommon.LTRTLabel();
            this.timeRTLable = new AFCommon.LTRTLabel();
            this.lastPercentRTLable = new AFCommon.LTRTLabel();
            this.avgPercentRTLable = new AFCommon.LTRTLabel();
            this.avgRTLable = new AFCommon.LTRTLabel();
            this.last1PercentRTLable = new AFCommon.LTRTLabel();
            this.lowPercentRTLable = new AFCommon.LTRTLabel();
            this.lowRTLable = new AFCommon.LTRTLabel();
            this.highPercentRTLable = new AFCommon.LTRTLabel();
            this.highRTLable = new AFCommon.LTRTLabel();
            this.closePercentRTLable = new AFCommon.LTRTLabel();
            this.closeRTLable = new AFCommon.LTRTLabel();
            this.label3 = new AFCommon.LTLabel();
            this.label5 = new AFCommon.LTLabel();
            this.label6 = new AFCommon.LTLabel();
            this.label7 = new AFCommon.LTLabel();
            this.label8 = new AFCommon.LTLabel();
            this.label4 = new AFCommon.LTLabel();
            this.label9 = new AFCommon.LTLabel();
            this.label10 = new AFCommon.LTLabel();
            this.label11 = new AFCommon.LTLabel();
            this.openRTLable = new AFCommon.LTRTLabel();
            this.lastRTLable = new AFCommon.LTRTLabel();
            this.jamboRTLable = new AFCommon.LTRTLabel();
            this.last2PercentRTLable = new AFCommon.LTRTLabel();
            this.last1RTLable = new AFCommon.LTRTLabel();
            this.last2RTLable = new AFCommon.LTRTLabel();
            this.openPercentRTLable = new AFCommon.LTRTLabel();
            this.yieldBondDataPanel = new AFCommon.LTPanel();
            this.durationRTLable = new AFCommon.LTRTLabel();
            this.yieldQuantityRTLable = new AFCommon.LTRTLabel();
            this.yieldTimeRTLable = new AFCommon.LTRTLabel();
            this.yieldLastPercentRTLable = new AFCommon.LTRTLabel();
            this.yieldLastRTLable = new AFCommon.LTRTLabel();
            this.label26 = new AFCommon.LTLabel();
            this.label27 = new AFCommon.LTLabel();
            this.baseYieldBondRTLable = new AFCommon.LTRTLabel();
            this.label28 = new AFCommon.LTLabel();
            this.finalYieldBondRTLable = new AFCommon.LTRTLabel();
            this.label29 = new AFCommon.LTLabel();
            this.netYieldRTLable = new AFCommon.LTRTLabel();
            this.label30 = new AFCommon.LTLabel();
            this.label31 = new AFCommon.LTLabel();
            this.grossYieldRTLable = new AFCommon.LTRTLabel();
            this.label32 = new AFCommon.LTLabel();
            this.yieldMKMDataPanel = new AFCommon.LTPanel();
            this.commissionYieldRTLable = new AFCommon.LTRTLabel();
            this.yieldMkmQuantityRTLable = new AFCommon.LTRTLabel();
            this.yieldMkmTimeRTLable = new AFCommon.LTRTLabel();
            this.yieldMkmLastPercentRTLable = new AFCommon.LTRTLabel();
            this.yieldMKMLastRTLable = new AFCommon.LTRTLabel();
            this.label24 = new AFCommon.LTLabel();
            this.label25 = new AFCommon.LTLabel();
            this.baseYieldMkmRTLable = new AFCommon.LTRTLabel();
            this.label23 = new AFCommon.LTLabel();
            this.finalYieldMkmRTLable = new AFCommon.LTRTLabel();
            this.label22 = new AFCommon.LTLabel();
            this.CCDYieldRTLable = new AFCommon.LTRTLabel();
            this.label21 = new AFCommon.LTLabel();
            this.label20 = new AFCommon.LTLabel();
            this.effectiveYieldRTLable = new AFCommon.LTRTLabel();
            this.label18 = new AFCommon.LTLabel();
            this.recentBookPanel = new AFCommon.LTPanel();
            this.buyQuantity3RTLable = new AFCommon.LTRTLabel();
            this.buyQuantity2RTLable = new AFCommon.LTRTLabel();
            this.buyQuantity1RTLable = new AFCommon.LTRTLabel();
            this.buyRate3RTLable = new AFCommon.LTRTLabel();
            this.buyRate2RTLable = new AFCommon.LTRTLabel();
            this.buyRate1RTLable = new AFCommon.LTRTLabel();
            this.sellRate3RTLable = new AFCommon.LTRTLabel();
            this.sellRate2RTLable = new AFCommon.LTRTLabel();
            this.sellRate1RTLable = new AFCommon.LTRTLabel();
            this.sellQuantity3RTLable = new AFCommon.LTRTLabel();
            this.sellQuantity2RTLable = new AFCommon.LTRTLabel();
            this.sellQuantity1RTLable = new AFCommon.LTRTLabel();
            this.label50 = new AFCommon.LTLabel();
            this.label49 = new AFCommon.LTLabel();
            this.label48 = new AFCommon.LTLabel();
            this.quantityBuyLable = new AFCommon.LTLabel();
            this.label46 = new AFCommon.LTLabel();
            this.label45 = new AFCommon.LTLabel();
            this.quantitySellLable = new AFCommon.LTLabel();
            this.yieldMkmBookPanel = new AFCommon.LTPanel();
            this.label85 = new AFCommon.LTLabel();
            this.label86 = new AFCommon.LTLabel();
            this.yieldMkmSellQuantity3 = new AFCommon.LTRTLabel();
            this.yieldMkmSellQuantity2 = new AFCommon.LTRTLabel();
            this.yieldMkmSellQuantity1 = new AFCommon.LTRTLabel();
            this.yieldMkmBuy3RTLable = new AFCommon.LTRTLabel();
            this.yieldMkmBuy2RTLable = new AFCommon.LTRTLabel();
            this.yieldMkmBuy1RTLable = new AFCommon.LTRTLabel();
            this.yieldMkmSell3RTLable = new AFCommon.LTRTLabel();
            this.yieldMkmSell2RTLable = new AFCommon.LTRTLabel();
            this.yieldMkmSell1RTLable = new AFCommon.LTRTLabel();
            this.yieldMkmBuyQuantity3RTLable = new AFCommon.LTRTLabel();
            this.yieldMkmBuyQuantity2RTLable = new AFCommon.LTRTLabel();
            this.yieldMkmBuyQuantity1RTLable = new AFCommon.LTRTLabel();
            this.label87 = new AFCommon.LTLabel();
            this.label88 = new AFCommon.LTLabel();
            this.label89 = new AFCommon.LTLabel();
            this.label90 = new AFCommon.LTLabel();
            this.label91 = new AFCommon.LTLabel();
            this.yieldBookPanel = new AFCommon.LTPanel();
            this.label36 = new AFCommon.LTLabel();
            this.label37 = new AFCommon.LTLabel();
            this.yieldQuantitySell3RTLable = new AFCommon.LTRTLabel();
            this.yieldQuantitySell2RTLable = new AFCommon.LTRTLabel();
            this.yieldQuantitySell1RTLable = new AFCommon.LTRTLabel();
            this.yieldBuy3RTLable = new AFCommon.LTRTLabel();
            this.yieldBuy2RTLable = new AFCommon.LTRTLabel();
            this.yieldBuy1RTLable = new AFCommon.LTRTLabel();
            this.yieldSell3RTLable = new AFCommon.LTRTLabel();
            this.yieldSell2RTLable = new AFCommon.LTRTLabel();
            this.yieldSell1RTLable = new AFCommon.LTRTLabel();
            this.yieldQuantityBuy3RTLable = new AFCommon.LTRTLabel();
            this.yieldQuantityBuy2RTLable = new AFCommon.LTRTLabel();
            this.yieldQuantityBuy1RTLable = new AFCommon.LTRTLabel();
            this.label38 = new AFCommon.LTLabel();
            this.label39 = new AFCommon.LTLabel();
            this.label40 = new AFCommon.LTLabel();
            this.label41 = new AFCommon.LTLabel();
            this.label42 = new AFCommon.LTLabel();
            this.percentBookPanel = new AFCommon.LTPanel();
            this.label1 = new AFCommon.LTLabel();
            this.label2 = new AFCommon.LTLabel();
            this.thousandBuy3RTLable = new AFCommon.LTRTLabel();
            this.thousandBuy2RTLable = new AFCommon.LTRTLabel();
            this.thousandBuy1RTLable = new AFCommon.LTRTLabel();
            this.percentBuy3RTLable = new AFCommon.LTRTLabel();
            this.percentBuy2RTLable = new AFCommon.LTRTLabel();
            this.percentBuy1RTLable = new AFCommon.LTRTLabel();
            this.percentSell3RTLable = new AFCommon.LTRTLabel();
            this.percentSell2RTLable = new AFCommon.LTRTLabel();
            this.percentSell1RTLable = new AFCommon.LTRTLabel();
            this.thousandSell3RTLable = new AFCommon.LTRTLabel();
            this.thousandSell2RTLable = new AFCommon.LTRTLabel();
            this.thousandSell1RTLable = new AFCommon.LTRTLabel();
            this.label12 = new AFCommon.LTLabel();
            this.label13 = new AFCommon.LTLabel();
            this.label14 = new AFCommon.LTLabel();
            this.label16 = new AFCommon.LTLabel();
            this.label17 = new AFCommon.LTLabel();
            this.warrentCalcPanel = new AFCommon.LTPanel();
            this.groupBox2 = new AFCommon.LTPanel();
            this.label74 = new AFCommon.LTLabel();
            this.label76 = new AFCommon.LTLabel();
            this.label70 = new AFCommon.LTLabel();
            this.label72 = new AFCommon.LTLabel();
            this.baseAssetRateChangeRTLable = new AFCommon.LTRTLabel();
            this.baseAssetSellRateRTLable = new AFCommon.LTRTLabel();
            this.baseAssetBuyRateRTLable = new AFCommon.LTRTLabel();
            this.baseAssetRateRTLable = new AFCommon.LTRTLabel();
            this.baseAssetReturnRTLable = new AFCommon.LTRTLabel();
            this.baseAssetNameRTLable = new AFCommon.LTRTLabel();
            this.parmetersGroupBox = new AFCommon.LTPanel();
            this.expiredDateRTLable = new AFCommon.LTRTLabel();
            this.standardDeviationRTLable = new AFCommon.LTRTLabel();
            this.interestRTLable = new AFCommon.LTRTLabel();
            this.label47 = new AFCommon.LTLabel();
            this.label51 = new AFCommon.LTLabel();
            this.label52 = new AFCommon.LTLabel();
            this.indexLinkingRTLable = new AFCommon.LTRTLabel();
            this.label56 = new AFCommon.LTLabel();
            this.label54 = new AFCommon.LTLabel();
            this.ExcercisePriceRTLable = new AFCommon.LTRTLabel();
            this.calcDataGroupBox = new AFCommon.LTPanel();
            this.vegaRTLable = new AFCommon.LTRTLabel();
            this.rouRTLable = new AFCommon.LTRTLabel();
            this.tetaRTLable = new AFCommon.LTRTLabel();
            this.gamaRTLable = new AFCommon.LTRTLabel();
            this.deltaRTLable = new AFCommon.LTRTLabel();
            this.bAndSValueRTLable = new AFCommon.LTRTLabel();
            this.naiveValueRTLable = new AFCommon.LTRTLabel();
            this.premiumRTLable = new AFCommon.LTRTLabel();
            this.balanceYieldRTLable = new AFCommon.LTRTLabel();
            this.omegaRTLable = new AFCommon.LTRTLabel();
            this.label57 = new AFCommon.LTLabel();
            this.label58 = new AFCommon.LTLabel();
            this.label59 = new AFCommon.LTLabel();
            this.label44 = new AFCommon.LTLabel();
            this.label64 = new AFCommon.LTLabel();
            this.label66 = new AFCommon.LTLabel();
            this.label67 = new AFCommon.LTLabel();
            this.omegaLable = new AFCommon.LTLabel();
            this.label68 = new AFCommon.LTLabel();
            this.label43 = new AFCommon.LTLabel();
            this.rtLabel94 = new AFCommon.LTRTLabel();
            this.panelRadioButtons = new AFCommon.LTPanel();
            this.borderPanel = new AFCommon.LTPanel();
            this.percentRadioButton = new System.Windows.Forms.RadioButton();
            this.recentRadioButton = new System.Windows.Forms.RadioButton();
            this.yieldRadioButton = new System.Windows.Forms.RadioButton();
            this.calcRadioButton = new System.Windows.Forms.RadioButton();
            this.convBondCalcPanel.SuspendLayout();
            this.cBondCalcPanel3.SuspendLayout();
            this.cBondCalcPanel2.SuspendLayout();
            this.cBondCalcPanel1.SuspendLayout();
            this.viewPanel.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.yieldRedemptionPanel.SuspendLayout();
            this.dealsPanel.SuspendLayout();
            this.recentRedemptionPanel.SuspendLayout();
            this.recentDataPanel.SuspendLayout();
            this.yieldBondDataPanel.SuspendLayout();
            this.yieldMKMDataPanel.SuspendLayout();
            this.recentBookPanel.SuspendLayout();
            this.yieldMkmBookPanel.SuspendLayout();
            this.yieldBookPanel.SuspendLayout();
            this.percentBookPanel.SuspendLayout();
            this.warrentCalcPanel.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.parmetersGroupBox.SuspendLayout();
            this.calcDataGroupBox.SuspendLayout();
            this.panelRadioButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // convBondCalcPanel
            // 
            this.convBondCalcPanel.BackColor = System.Drawing.Color.Transparent;
            this.convBondCalcPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.convBondCalcPanel.LTControls.Add(this.cBondCalcPanel3);
            this.convBondCalcPanel.LTControls.Add(this.cBondCalcPanel2);
            this.convBondCalcPanel.LTControls.Add(this.cBondCalcPanel1);
            this.convBondCalcPanel.Location = new System.Drawing.Point(0, 25);
            this.convBondCalcPanel.Name = "convBondCalcPanel";
            this.convBondCalcPanel.Size = new System.Drawing.Size(517, 231);
            this.convBondCalcPanel.TabIndex = 2;
            // 
            // cBondCalcPanel3
            // 
            this.cBondCalcPanel3.BackColor = System.Drawing.Color.Transparent;
            this.cBondCalcPanel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.cBondCalcPanel3.LTControls.Add(this.label104);
            this.cBondCalcPanel3.LTControls.Add(this.ccBaseAsseExValRTLabel);
            this.cBondCalcPanel3.LTControls.Add(this.label105);
            this.cBondCalcPanel3.LTControls.Add(this.ccBaseAssetSellRTLabel);
            this.cBondCalcPanel3.LTControls.Add(this.label106);
            this.cBondCalcPanel3.LTControls.Add(this.ccBaseAssetBuyRTLabel);
            this.cBondCalcPanel3.LTControls.Add(this.label107);
            this.cBondCalcPanel3.LTControls.Add(this.ccBaseAssetChangeRTLabel);
            this.cBondCalcPanel3.LTControls.Add(this.label108);
            this.cBondCalcPanel3.LTControls.Add(this.ccBaseAssetRateRTLabel);
            this.cBondCalcPanel3.LTControls.Add(this.label109);
            this.cBondCalcPanel3.LTControls.Add(this.ccBaseAssetNameRTLabel);
            this.cBondCalcPanel3.Location = new System.Drawing.Point(9, 101);
            this.cBondCalcPanel3.Name = "cBondCalcPanel3";
            this.cBondCalcPanel3.Size = new System.Drawing.Size(320, 90);
            this.cBondCalcPanel3.TabIndex = 2;
            // 
            // label104
            // 
            this.label104.Location = new System.Drawing.Point(98, 60);
            this.label104.Name = "label104";
            this.label104.Size = new System.Drawing.Size(39, 13);
            this.label104.TabIndex = 31;
            this.label104.Text = "תמורה";
            this.label104.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ccBaseAsseExValRTLabel
            // 
            this.ccBaseAsseExValRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ccBaseAsseExValRTLabel.Location = new System.Drawing.Point(5, 60);
            this.ccBaseAsseExValRTLabel.Name = "ccBaseAsseExValRTLabel";
            this.ccBaseAsseExValRTLabel.Size = new System.Drawing.Size(70, 14);
            this.ccBaseAsseExValRTLabel.TabIndex = 30;
            this.ccBaseAsseExValRTLabel.Text = "rtLabel2";
            this.ccBaseAsseExValRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label105
            // 
            this.label105.Location = new System.Drawing.Point(98, 37);
            this.label105.Name = "label105";
            this.label105.Size = new System.Drawing.Size(39, 13);
            this.label105.TabIndex = 29;
            this.label105.Text = "מכירה";
            this.label105.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ccBaseAssetSellRTLabel
            // 
            this.ccBaseAssetSellRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ccBaseAssetSellRTLabel.Location = new System.Drawing.Point(5, 38);
            this.ccBaseAssetSellRTLabel.Name = "ccBaseAssetSellRTLabel";
            this.ccBaseAssetSellRTLabel.Size = new System.Drawing.Size(70, 14);
            this.ccBaseAssetSellRTLabel.TabIndex = 28;
            this.ccBaseAssetSellRTLabel.Text = "rtLabel2";
            this.ccBaseAssetSellRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label106
            // 
            this.label106.Location = new System.Drawing.Point(98, 16);
            this.label106.Name = "label106";
            this.label106.Size = new System.Drawing.Size(39, 13);
            this.label106.TabIndex = 27;
            this.label106.Text = "קניה";
            this.label106.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ccBaseAssetBuyRTLabel
            // 
            this.ccBaseAssetBuyRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ccBaseAssetBuyRTLabel.Location = new System.Drawing.Point(6, 16);
            this.ccBaseAssetBuyRTLabel.Name = "ccBaseAssetBuyRTLabel";
            this.ccBaseAssetBuyRTLabel.Size = new System.Drawing.Size(70, 14);
            this.ccBaseAssetBuyRTLabel.TabIndex = 26;
            this.ccBaseAssetBuyRTLabel.Text = "rtLabel2";
            this.ccBaseAssetBuyRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label107
            // 
            this.label107.Location = new System.Drawing.Point(239, 61);
            this.label107.Name = "label107";
            this.label107.Size = new System.Drawing.Size(76, 13);
            this.label107.TabIndex = 25;
            this.label107.Text = "%שינוי בשער";
            this.label107.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ccBaseAssetChangeRTLabel
            // 
            this.ccBaseAssetChangeRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ccBaseAssetChangeRTLabel.Location = new System.Drawing.Point(164, 60);
            this.ccBaseAssetChangeRTLabel.Name = "ccBaseAssetChangeRTLabel";
            this.ccBaseAssetChangeRTLabel.Size = new System.Drawing.Size(70, 14);
            this.ccBaseAssetChangeRTLabel.TabIndex = 24;
            this.ccBaseAssetChangeRTLabel.Text = "rtLabel2";
            this.ccBaseAssetChangeRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label108
            // 
            this.label108.Location = new System.Drawing.Point(239, 39);
            this.label108.Name = "label108";
            this.label108.Size = new System.Drawing.Size(76, 13);
            this.label108.TabIndex = 23;
            this.label108.Text = "שער מניה";
            this.label108.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ccBaseAssetRateRTLabel
            // 
            this.ccBaseAssetRateRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ccBaseAssetRateRTLabel.Location = new System.Drawing.Point(164, 38);
            this.ccBaseAssetRateRTLabel.Name = "ccBaseAssetRateRTLabel";
            this.ccBaseAssetRateRTLabel.Size = new System.Drawing.Size(70, 14);
            this.ccBaseAssetRateRTLabel.TabIndex = 22;
            this.ccBaseAssetRateRTLabel.Text = "rtLabel2";
            this.ccBaseAssetRateRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label109
            // 
            this.label109.Location = new System.Drawing.Point(239, 17);
            this.label109.Name = "label109";
            this.label109.Size = new System.Drawing.Size(76, 13);
            this.label109.TabIndex = 21;
            this.label109.Text = "שם מניה";
            this.label109.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ccBaseAssetNameRTLabel
            // 
            this.ccBaseAssetNameRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ccBaseAssetNameRTLabel.Location = new System.Drawing.Point(164, 16);
            this.ccBaseAssetNameRTLabel.Name = "ccBaseAssetNameRTLabel";
            this.ccBaseAssetNameRTLabel.Size = new System.Drawing.Size(70, 14);
            this.ccBaseAssetNameRTLabel.TabIndex = 20;
            this.ccBaseAssetNameRTLabel.Text = "rtLabel2";
            this.ccBaseAssetNameRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cBondCalcPanel2
            // 
            this.cBondCalcPanel2.BackColor = System.Drawing.Color.Transparent;
            this.cBondCalcPanel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.cBondCalcPanel2.LTControls.Add(this.label101);
            this.cBondCalcPanel2.LTControls.Add(this.ccRedumptionYearsRTLabel);
            this.cBondCalcPanel2.LTControls.Add(this.label102);
            this.cBondCalcPanel2.LTControls.Add(this.ccStdDevRTLabel);
            this.cBondCalcPanel2.LTControls.Add(this.label103);
            this.cBondCalcPanel2.LTControls.Add(this.ccPermiumTLabel);
            this.cBondCalcPanel2.LTControls.Add(this.label100);
            this.cBondCalcPanel2.LTControls.Add(this.ccDurationRTLabel);
            this.cBondCalcPanel2.LTControls.Add(this.label99);
            this.cBondCalcPanel2.LTControls.Add(this.ccNetYieldRTLabel);
            this.cBondCalcPanel2.LTControls.Add(this.label98);
            this.cBondCalcPanel2.LTControls.Add(this.ccGrossYieldRTLabel);
            this.cBondCalcPanel2.Location = new System.Drawing.Point(9, 6);
            this.cBondCalcPanel2.Name = "cBondCalcPanel2";
            this.cBondCalcPanel2.Size = new System.Drawing.Size(320, 90);
            this.cBondCalcPanel2.TabIndex = 1;
            // 
            // label101
            // 
            this.label101.Location = new System.Drawing.Point(81, 60);
            this.label101.Name = "label101";
            this.label101.Size = new System.Drawing.Size(83, 13);
            this.label101.TabIndex = 19;
            this.label101.Text = "זמן לפידיון";
            this.label101.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ccRedumptionYearsRTLabel
            // 
            this.ccRedumptionYearsRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ccRedumptionYearsRTLabel.Location = new System.Drawing.Point(5, 60);
            this.ccRedumptionYearsRTLabel.Name = "ccRedumptionYearsRTLabel";
            this.ccRedumptionYearsRTLabel.Size = new System.Drawing.Size(70, 14);
            this.ccRedumptionYearsRTLabel.TabIndex = 18;
            this.ccRedumptionYearsRTLabel.Text = "rtLabel2";
            this.ccRedumptionYearsRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label102
            // 
            this.label102.Location = new System.Drawing.Point(81, 38);
            this.label102.Name = "label102";
            this.label102.Size = new System.Drawing.Size(83, 13);
            this.label102.TabIndex = 17;
            this.label102.Text = "ס. תקן לחישוב";
            this.label102.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ccStdDevRTLabel
            // 
            this.ccStdDevRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ccStdDevRTLabel.Location = new System.Drawing.Point(6, 38);
            this.ccStdDevRTLabel.Name = "ccStdDevRTLabel";
            this.ccStdDevRTLabel.Size = new System.Drawing.Size(70, 14);
            this.ccStdDevRTLabel.TabIndex = 16;
            this.ccStdDevRTLabel.Text = "rtLabel2";
            this.ccStdDevRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label103
            // 
            this.label103.Location = new System.Drawing.Point(81, 16);
            this.label103.Name = "label103";
            this.label103.Size = new System.Drawing.Size(83, 13);
            this.label103.TabIndex = 15;
            this.label103.Text = "פרמיה";
            this.label103.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ccPermiumTLabel
            // 
            this.ccPermiumTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ccPermiumTLabel.Location = new System.Drawing.Point(6, 16);
            this.ccPermiumTLabel.Name = "ccPermiumTLabel";
            this.ccPermiumTLabel.Size = new System.Drawing.Size(70, 14);
            this.ccPermiumTLabel.TabIndex = 14;
            this.ccPermiumTLabel.Text = "rtLabel2";
            this.ccPermiumTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label100
            // 
            this.label100.Location = new System.Drawing.Point(239, 60);
            this.label100.Name = "label100";
            this.label100.Size = new System.Drawing.Size(33, 13);
            this.label100.TabIndex = 13;
            this.label100.Text = "מח\"מ";
            this.label100.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ccDurationRTLabel
            // 
            this.ccDurationRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ccDurationRTLabel.Location = new System.Drawing.Point(165, 60);
            this.ccDurationRTLabel.Name = "ccDurationRTLabel";
            this.ccDurationRTLabel.Size = new System.Drawing.Size(70, 14);
            this.ccDurationRTLabel.TabIndex = 12;
            this.ccDurationRTLabel.Text = "rtLabel2";
            this.ccDurationRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label99
            // 
            this.label99.Location = new System.Drawing.Point(239, 38);
            this.label99.Name = "label99";
            this.label99.Size = new System.Drawing.Size(63, 13);
            this.label99.TabIndex = 11;
            this.label99.Text = "תשואה נטו";
            this.label99.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ccNetYieldRTLabel
            // 
            this.ccNetYieldRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ccNetYieldRTLabel.Location = new System.Drawing.Point(165, 38);
            this.ccNetYieldRTLabel.Name = "ccNetYieldRTLabel";
            this.ccNetYieldRTLabel.Size = new System.Drawing.Size(70, 14);
            this.ccNetYieldRTLabel.TabIndex = 10;
            this.ccNetYieldRTLabel.Text = "rtLabel2";
            this.ccNetYieldRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label98
            // 
            this.label98.Location = new System.Drawing.Point(239, 16);
            this.label98.Name = "label98";
            this.label98.Size = new System.Drawing.Size(76, 13);
            this.label98.TabIndex = 9;
            this.label98.Text = "תשואה ברוטו";
            this.label98.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ccGrossYieldRTLabel
            // 
            this.ccGrossYieldRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ccGrossYieldRTLabel.Location = new System.Drawing.Point(165, 16);
            this.ccGrossYieldRTLabel.Name = "ccGrossYieldRTLabel";
            this.ccGrossYieldRTLabel.Size = new System.Drawing.Size(70, 14);
            this.ccGrossYieldRTLabel.TabIndex = 8;
            this.ccGrossYieldRTLabel.Text = "rtLabel2";
            this.ccGrossYieldRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cBondCalcPanel1
            // 
            this.cBondCalcPanel1.BackColor = System.Drawing.Color.Transparent;
            this.cBondCalcPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.cBondCalcPanel1.LTControls.Add(this.label83);
            this.cBondCalcPanel1.LTControls.Add(this.label82);
            this.cBondCalcPanel1.LTControls.Add(this.label81);
            this.cBondCalcPanel1.LTControls.Add(this.label80);
            this.cBondCalcPanel1.LTControls.Add(this.label79);
            this.cBondCalcPanel1.LTControls.Add(this.label78);
            this.cBondCalcPanel1.LTControls.Add(this.label61);
            this.cBondCalcPanel1.LTControls.Add(this.ccRedemptionDateRTLabel);
            this.cBondCalcPanel1.LTControls.Add(this.ccPrincipalDateRTLabel);
            this.cBondCalcPanel1.LTControls.Add(this.ccExDateRTLabel);
            this.cBondCalcPanel1.LTControls.Add(this.ccMaalotRTLabel);
            this.cBondCalcPanel1.LTControls.Add(this.ccInterestRTLabel);
            this.cBondCalcPanel1.LTControls.Add(this.ccLinkTypeRTLabel);
            this.cBondCalcPanel1.LTControls.Add(this.ccConvRatioRTLabel);
            this.cBondCalcPanel1.Location = new System.Drawing.Point(335, 6);
            this.cBondCalcPanel1.Name = "cBondCalcPanel1";
            this.cBondCalcPanel1.Size = new System.Drawing.Size(169, 184);
            this.cBondCalcPanel1.TabIndex = 0;
            // 
            // label83
            // 
            this.label83.Location = new System.Drawing.Point(82, 150);
            this.label83.Name = "label83";
            this.label83.Size = new System.Drawing.Size(83, 13);
            this.label83.TabIndex = 13;
            this.label83.Text = "ת. פדיון אחרון";
            this.label83.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label82
            // 
            this.label82.Location = new System.Drawing.Point(82, 128);
            this.label82.Name = "label82";
            this.label82.Size = new System.Drawing.Size(83, 13);
            this.label82.TabIndex = 12;
            this.label82.Text = "ת. תשלום הקרן";
            this.label82.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label81
            // 
            this.label81.Location = new System.Drawing.Point(82, 106);
            this.label81.Name = "label81";
            this.label81.Size = new System.Drawing.Size(83, 13);
            this.label81.TabIndex = 11;
            this.label81.Text = "תאריך קופון";
            this.label81.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label80
            // 
            this.label80.Location = new System.Drawing.Point(82, 84);
            this.label80.Name = "label80";
            this.label80.Size = new System.Drawing.Size(83, 13);
            this.label80.TabIndex = 10;
            this.label80.Text = "דרוג מעלות";
            this.label80.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label79
            // 
            this.label79.Location = new System.Drawing.Point(82, 62);
            this.label79.Name = "label79";
            this.label79.Size = new System.Drawing.Size(83, 13);
            this.label79.TabIndex = 9;
            this.label79.Text = "ריבית";
            this.label79.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label78
            // 
            this.label78.Location = new System.Drawing.Point(82, 40);
            this.label78.Name = "label78";
            this.label78.Size = new System.Drawing.Size(83, 13);
            this.label78.TabIndex = 8;
            this.label78.Text = "סוג הצמדה";
            this.label78.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label61
            // 
            this.label61.Location = new System.Drawing.Point(82, 18);
            this.label61.Name = "label61";
            this.label61.Size = new System.Drawing.Size(83, 13);
            this.label61.TabIndex = 7;
            this.label61.Text = "יחס המרה";
            this.label61.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ccRedemptionDateRTLabel
            // 
            this.ccRedemptionDateRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ccRedemptionDateRTLabel.Location = new System.Drawing.Point(8, 149);
            this.ccRedemptionDateRTLabel.Name = "ccRedemptionDateRTLabel";
            this.ccRedemptionDateRTLabel.Size = new System.Drawing.Size(70, 14);
            this.ccRedemptionDateRTLabel.TabIndex = 6;
            this.ccRedemptionDateRTLabel.Text = "rtLabel8";
            this.ccRedemptionDateRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ccPrincipalDateRTLabel
            // 
            this.ccPrincipalDateRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ccPrincipalDateRTLabel.Location = new System.Drawing.Point(9, 127);
            this.ccPrincipalDateRTLabel.Name = "ccPrincipalDateRTLabel";
            this.ccPrincipalDateRTLabel.Size = new System.Drawing.Size(70, 14);
            this.ccPrincipalDateRTLabel.TabIndex = 5;
            this.ccPrincipalDateRTLabel.Text = "rtLabel7";
            this.ccPrincipalDateRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ccExDateRTLabel
            // 
            this.ccExDateRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ccExDateRTLabel.Location = new System.Drawing.Point(8, 105);
            this.ccExDateRTLabel.Name = "ccExDateRTLabel";
            this.ccExDateRTLabel.Size = new System.Drawing.Size(70, 14);
            this.ccExDateRTLabel.TabIndex = 4;
            this.ccExDateRTLabel.Text = "rtLabel6";
            this.ccExDateRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ccMaalotRTLabel
            // 
            this.ccMaalotRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ccMaalotRTLabel.Location = new System.Drawing.Point(8, 83);
            this.ccMaalotRTLabel.Name = "ccMaalotRTLabel";
            this.ccMaalotRTLabel.Size = new System.Drawing.Size(70, 14);
            this.ccMaalotRTLabel.TabIndex = 3;
            this.ccMaalotRTLabel.Text = "convMaalotRTLabel";
            this.ccMaalotRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ccInterestRTLabel
            // 
            this.ccInterestRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ccInterestRTLabel.Location = new System.Drawing.Point(8, 61);
            this.ccInterestRTLabel.Name = "ccInterestRTLabel";
            this.ccInterestRTLabel.Size = new System.Drawing.Size(70, 14);
            this.ccInterestRTLabel.TabIndex = 2;
            this.ccInterestRTLabel.Text = "rtLabel4";
            this.ccInterestRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ccLinkTypeRTLabel
            // 
            this.ccLinkTypeRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ccLinkTypeRTLabel.Location = new System.Drawing.Point(8, 39);
            this.ccLinkTypeRTLabel.Name = "ccLinkTypeRTLabel";
            this.ccLinkTypeRTLabel.Size = new System.Drawing.Size(70, 14);
            this.ccLinkTypeRTLabel.TabIndex = 1;
            this.ccLinkTypeRTLabel.Text = "rtLabel3";
            this.ccLinkTypeRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ccConvRatioRTLabel
            // 
            this.ccConvRatioRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ccConvRatioRTLabel.Location = new System.Drawing.Point(8, 17);
            this.ccConvRatioRTLabel.Name = "ccConvRatioRTLabel";
            this.ccConvRatioRTLabel.Size = new System.Drawing.Size(70, 14);
            this.ccConvRatioRTLabel.TabIndex = 0;
            this.ccConvRatioRTLabel.Text = "rtLabel2";
            this.ccConvRatioRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // viewPanel
            // 
            this.viewPanel.BackColor = System.Drawing.Color.Transparent;
            this.viewPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.viewPanel.LTControls.Add(this.flowLayoutPanel1);
            this.viewPanel.LTControls.Add(this.exMoveRTLable);
            this.viewPanel.LTControls.Add(this.exRTLable);
            this.viewPanel.LTControls.Add(this.yieldRedemptionPanel);
            this.viewPanel.LTControls.Add(this.dealsPanel);
            this.viewPanel.LTControls.Add(this.volCloseRTLable);
            this.viewPanel.LTControls.Add(this.volOpenRTLable);
            this.viewPanel.LTControls.Add(this.minMoveRTLable);
            this.viewPanel.LTControls.Add(this.diffQnRTLable);
            this.viewPanel.LTControls.Add(this.openMaxRTLable);
            this.viewPanel.LTControls.Add(this.openMinRTLable);
            this.viewPanel.LTControls.Add(this.stateRTLable);
            this.viewPanel.LTControls.Add(this.updateTimeRTLable);
            this.viewPanel.LTControls.Add(this.baseRTLable);
            this.viewPanel.LTControls.Add(this.phaseRTLable);
            this.viewPanel.LTControls.Add(this.rtLabel1);
            this.viewPanel.LTControls.Add(this.label75);
            this.viewPanel.LTControls.Add(this.label77);
            this.viewPanel.LTControls.Add(this.label69);
            this.viewPanel.LTControls.Add(this.label71);
            this.viewPanel.LTControls.Add(this.label73);
            this.viewPanel.LTControls.Add(this.baseLable);
            this.viewPanel.LTControls.Add(this.label65);
            this.viewPanel.LTControls.Add(this.label63);
            this.viewPanel.LTControls.Add(this.label62);
            this.viewPanel.LTControls.Add(this.label60);
            this.viewPanel.LTControls.Add(this.timeLable);
            this.viewPanel.LTControls.Add(this.phaseLable);
            this.viewPanel.LTControls.Add(this.recentRedemptionPanel);
            this.viewPanel.LTControls.Add(this.recentDataPanel);
            this.viewPanel.LTControls.Add(this.yieldBondDataPanel);
            this.viewPanel.LTControls.Add(this.yieldMKMDataPanel);
            this.viewPanel.LTControls.Add(this.yieldBookPanel);
            this.viewPanel.LTControls.Add(this.percentBookPanel);
            this.viewPanel.LTControls.Add(this.recentBookPanel);
            this.viewPanel.LTControls.Add(this.yieldMkmBookPanel);
            this.viewPanel.Location = new System.Drawing.Point(0, 25);
            this.viewPanel.Name = "viewPanel";
            this.viewPanel.Size = new System.Drawing.Size(517, 231);
            this.viewPanel.TabIndex = 0;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel1.LTControls.Add(this.noteRtLabel);
            this.flowLayoutPanel1.Controls.Add(this.noteButton);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(98, 216);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(415, 16);
            this.flowLayoutPanel1.TabIndex = 38;
            // 
            // noteRtLabel
            // 
            this.noteRtLabel.Location = new System.Drawing.Point(29, 0);
            this.noteRtLabel.Name = "noteRtLabel";
            this.noteRtLabel.Size = new System.Drawing.Size(MaxWidthNote, 14);
            this.noteRtLabel.TabIndex = 35;
            this.noteRtLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // noteButton
            // 
            this.noteButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.noteButton.Font = new System.Drawing.Font("Aharoni", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.noteButton.Location = new System.Drawing.Point(4, 0);
            this.noteButton.Margin = new System.Windows.Forms.Padding(0);
            this.noteButton.Name = "noteButton";
            this.noteButton.Size = new System.Drawing.Size(22, 16);
            this.noteButton.TabIndex = 36;
            this.noteButton.Text = "...";
            this.noteButton.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.noteButton.UseVisualStyleBackColor = true;
            this.noteButton.Click += new System.EventHandler(this.noteButton_Click);
            // 
            // exMoveRTLable
            // 
            this.exMoveRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.exMoveRTLable.Location = new System.Drawing.Point(4, 24);
            this.exMoveRTLable.Name = "exMoveRTLable";
            this.exMoveRTLable.Size = new System.Drawing.Size(72, 14);
            this.exMoveRTLable.TabIndex = 7;
            this.exMoveRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // exRTLable
            // 
            this.exRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.exRTLable.Location = new System.Drawing.Point(276, 24);
            this.exRTLable.Name = "exRTLable";
            this.exRTLable.Size = new System.Drawing.Size(72, 14);
            this.exRTLable.TabIndex = 2;
            this.exRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // yieldRedemptionPanel
            // 
            this.yieldRedemptionPanel.BackColor = System.Drawing.Color.Transparent;
            this.yieldRedemptionPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.yieldRedemptionPanel.LTControls.Add(this.redemptionDaysRTLable);
            this.yieldRedemptionPanel.LTControls.Add(this.redemptionDate);
            this.yieldRedemptionPanel.LTControls.Add(this.label15);
            this.yieldRedemptionPanel.LTControls.Add(this.label19);
            this.yieldRedemptionPanel.Location = new System.Drawing.Point(2, 165);
            this.yieldRedemptionPanel.Name = "yieldRedemptionPanel";
            this.yieldRedemptionPanel.Size = new System.Drawing.Size(317, 22);
            this.yieldRedemptionPanel.TabIndex = 3;
            // 
            // redemptionDaysRTLable
            // 
            this.redemptionDaysRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.redemptionDaysRTLable.Location = new System.Drawing.Point(166, 3);
            this.redemptionDaysRTLable.Name = "redemptionDaysRTLable";
            this.redemptionDaysRTLable.Size = new System.Drawing.Size(70, 14);
            this.redemptionDaysRTLable.TabIndex = 0;
            this.redemptionDaysRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // redemptionDate
            // 
            this.redemptionDate.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.redemptionDate.Location = new System.Drawing.Point(14, 3);
            this.redemptionDate.Name = "redemptionDate";
            this.redemptionDate.Size = new System.Drawing.Size(70, 14);
            this.redemptionDate.TabIndex = 1;
            this.redemptionDate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(95, 3);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(72, 14);
            this.label15.TabIndex = 2;
            this.label15.Text = "תאריך פדיון";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(238, 3);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(70, 14);
            this.label19.TabIndex = 3;
            this.label19.Text = "ימים לפדיון";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // dealsPanel
            // 
            this.dealsPanel.BackColor = System.Drawing.Color.Transparent;
            this.dealsPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.dealsPanel.LTControls.Add(this.dealsRTLable);
            this.dealsPanel.LTControls.Add(this.volumeRTLable);
            this.dealsPanel.LTControls.Add(this.exValRTLable);
            this.dealsPanel.LTControls.Add(this.label55);
            this.dealsPanel.LTControls.Add(this.label133);
            this.dealsPanel.LTControls.Add(this.label53);
            this.dealsPanel.Location = new System.Drawing.Point(2, 193);
            this.dealsPanel.Name = "dealsPanel";
            this.dealsPanel.Size = new System.Drawing.Size(317, 23);
            this.dealsPanel.TabIndex = 4;
            // 
            // dealsRTLable
            // 
            this.dealsRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dealsRTLable.Location = new System.Drawing.Point(228, 4);
            this.dealsRTLable.Name = "dealsRTLable";
            this.dealsRTLable.Size = new System.Drawing.Size(42, 14);
            this.dealsRTLable.TabIndex = 0;
            this.dealsRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // volumeRTLable
            // 
            this.volumeRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.volumeRTLable.Location = new System.Drawing.Point(118, 4);
            this.volumeRTLable.Name = "volumeRTLable";
            this.volumeRTLable.Size = new System.Drawing.Size(70, 14);
            this.volumeRTLable.TabIndex = 1;
            this.volumeRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // exValRTLable
            // 
            this.exValRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.exValRTLable.Location = new System.Drawing.Point(5, 4);
            this.exValRTLable.Name = "exValRTLable";
            this.exValRTLable.Size = new System.Drawing.Size(70, 14);
            this.exValRTLable.TabIndex = 2;
            this.exValRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label55
            // 
            this.label55.Location = new System.Drawing.Point(79, 4);
            this.label55.Name = "label55";
            this.label55.Size = new System.Drawing.Size(39, 14);
            this.label55.TabIndex = 3;
            this.label55.Text = "תמורה";
            this.label55.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label133
            // 
            this.label133.Location = new System.Drawing.Point(190, 4);
            this.label133.Name = "label133";
            this.label133.Size = new System.Drawing.Size(37, 14);
            this.label133.TabIndex = 4;
            this.label133.Text = "מחזור";
            this.label133.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label53
            // 
            this.label53.Location = new System.Drawing.Point(270, 4);
            this.label53.Name = "label53";
            this.label53.Size = new System.Drawing.Size(47, 14);
            this.label53.TabIndex = 5;
            this.label53.Text = "עסקאות";
            this.label53.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // volCloseRTLable
            // 
            this.volCloseRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.volCloseRTLable.Location = new System.Drawing.Point(4, 60);
            this.volCloseRTLable.Name = "volCloseRTLable";
            this.volCloseRTLable.Size = new System.Drawing.Size(72, 14);
            this.volCloseRTLable.TabIndex = 5;
            this.volCloseRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // volOpenRTLable
            // 
            this.volOpenRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.volOpenRTLable.Location = new System.Drawing.Point(146, 60);
            this.volOpenRTLable.Name = "volOpenRTLable";
            this.volOpenRTLable.Size = new System.Drawing.Size(72, 14);
            this.volOpenRTLable.TabIndex = 6;
            this.volOpenRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // minMoveRTLable
            // 
            this.minMoveRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.minMoveRTLable.Location = new System.Drawing.Point(146, 24);
            this.minMoveRTLable.Name = "minMoveRTLable";
            this.minMoveRTLable.Size = new System.Drawing.Size(72, 14);
            this.minMoveRTLable.TabIndex = 8;
            this.minMoveRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // diffQnRTLable
            // 
            this.diffQnRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.diffQnRTLable.Location = new System.Drawing.Point(4, 42);
            this.diffQnRTLable.Name = "diffQnRTLable";
            this.diffQnRTLable.Size = new System.Drawing.Size(72, 14);
            this.diffQnRTLable.TabIndex = 9;
            this.diffQnRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // openMaxRTLable
            // 
            this.openMaxRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.openMaxRTLable.Location = new System.Drawing.Point(146, 42);
            this.openMaxRTLable.Name = "openMaxRTLable";
            this.openMaxRTLable.Size = new System.Drawing.Size(72, 14);
            this.openMaxRTLable.TabIndex = 10;
            this.openMaxRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // openMinRTLable
            // 
            this.openMinRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.openMinRTLable.Location = new System.Drawing.Point(276, 42);
            this.openMinRTLable.Name = "openMinRTLable";
            this.openMinRTLable.Size = new System.Drawing.Size(72, 14);
            this.openMinRTLable.TabIndex = 11;
            this.openMinRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // stateRTLable
            // 
            this.stateRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.stateRTLable.Location = new System.Drawing.Point(4, 6);
            this.stateRTLable.Name = "stateRTLable";
            this.stateRTLable.Size = new System.Drawing.Size(344, 14);
            this.stateRTLable.TabIndex = 12;
            this.stateRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // updateTimeRTLable
            // 
            this.updateTimeRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.updateTimeRTLable.Location = new System.Drawing.Point(385, 24);
            this.updateTimeRTLable.Name = "updateTimeRTLable";
            this.updateTimeRTLable.Size = new System.Drawing.Size(87, 14);
            this.updateTimeRTLable.TabIndex = 13;
            this.updateTimeRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // baseRTLable
            // 
            this.baseRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.baseRTLable.Location = new System.Drawing.Point(430, 42);
            this.baseRTLable.Name = "baseRTLable";
            this.baseRTLable.Size = new System.Drawing.Size(42, 14);
            this.baseRTLable.TabIndex = 14;
            this.baseRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // phaseRTLable
            // 
            this.phaseRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.phaseRTLable.Location = new System.Drawing.Point(385, 6);
            this.phaseRTLable.Name = "phaseRTLable";
            this.phaseRTLable.Size = new System.Drawing.Size(87, 14);
            this.phaseRTLable.TabIndex = 15;
            this.phaseRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // rtLabel1
            // 
            this.rtLabel1.Location = new System.Drawing.Point(311, 103);
            this.rtLabel1.Name = "rtLabel1";
            this.rtLabel1.Size = new System.Drawing.Size(0, 13);
            this.rtLabel1.TabIndex = 16;
            this.rtLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label75
            // 
            this.label75.Location = new System.Drawing.Point(77, 60);
            this.label75.Name = "label75";
            this.label75.Size = new System.Drawing.Size(69, 14);
            this.label75.TabIndex = 17;
            this.label75.Text = "סגירה";
            this.label75.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label77
            // 
            this.label77.Location = new System.Drawing.Point(219, 60);
            this.label77.Name = "label77";
            this.label77.Size = new System.Drawing.Size(87, 14);
            this.label77.TabIndex = 18;
            this.label77.Text = "מחזור :   פתיחה";
            this.label77.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label69
            // 
            this.label69.Location = new System.Drawing.Point(77, 42);
            this.label69.Name = "label69";
            this.label69.Size = new System.Drawing.Size(69, 14);
            this.label69.TabIndex = 19;
            this.label69.Text = "ע/ח";
            this.label69.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label71
            // 
            this.label71.Location = new System.Drawing.Point(248, 42);
            this.label71.Name = "label71";
            this.label71.Size = new System.Drawing.Size(29, 14);
            this.label71.TabIndex = 20;
            this.label71.Text = "מקס";
            this.label71.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label73
            // 
            this.label73.Location = new System.Drawing.Point(350, 42);
            this.label73.Name = "label73";
            this.label73.Size = new System.Drawing.Size(74, 14);
            this.label73.TabIndex = 21;
            this.label73.Text = "בפתיחה:  מינ";
            this.label73.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // baseLable
            // 
            this.baseLable.Location = new System.Drawing.Point(474, 42);
            this.baseLable.Name = "baseLable";
            this.baseLable.Size = new System.Drawing.Size(34, 14);
            this.baseLable.TabIndex = 22;
            this.baseLable.Text = "בסיס";
            this.baseLable.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label65
            // 
            this.label65.Location = new System.Drawing.Point(76, 24);
            this.label65.Name = "label65";
            this.label65.Size = new System.Drawing.Size(70, 14);
            this.label65.TabIndex = 23;
            this.label65.Text = "תנועה חריגה";
            this.label65.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label63
            // 
            this.label63.Location = new System.Drawing.Point(219, 24);
            this.label63.Name = "label63";
            this.label63.Size = new System.Drawing.Size(58, 14);
            this.label63.TabIndex = 24;
            this.label63.Text = "תנועה מינ";
            this.label63.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label62
            // 
            this.label62.Location = new System.Drawing.Point(354, 24);
            this.label62.Name = "label62";
            this.label62.Size = new System.Drawing.Size(29, 14);
            this.label62.TabIndex = 25;
            this.label62.Text = "אקס";
            this.label62.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label60
            // 
            this.label60.Location = new System.Drawing.Point(351, 6);
            this.label60.Name = "label60";
            this.label60.Size = new System.Drawing.Size(33, 14);
            this.label60.TabIndex = 26;
            this.label60.Text = "מצב";
            this.label60.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // timeLable
            // 
            this.timeLable.Location = new System.Drawing.Point(474, 24);
            this.timeLable.Name = "timeLable";
            this.timeLable.Size = new System.Drawing.Size(34, 14);
            this.timeLable.TabIndex = 27;
            this.timeLable.Text = "זמן עדכון";
            this.timeLable.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // phaseLable
            // 
            this.phaseLable.Location = new System.Drawing.Point(478, 6);
            this.phaseLable.Name = "phaseLable";
            this.phaseLable.Size = new System.Drawing.Size(30, 14);
            this.phaseLable.TabIndex = 28;
            this.phaseLable.Text = "שלב";
            this.phaseLable.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // recentRedemptionPanel
            // 
            this.recentRedemptionPanel.BackColor = System.Drawing.Color.Transparent;
            this.recentRedemptionPanel.LTControls.Add(this.label34);
            this.recentRedemptionPanel.LTControls.Add(this.baseYieldRTLable);
            this.recentRedemptionPanel.LTControls.Add(this.finalYieldRTLable);
            this.recentRedemptionPanel.LTControls.Add(this.redemptionDateRTLable);
            this.recentRedemptionPanel.LTControls.Add(this.label33);
            this.recentRedemptionPanel.LTControls.Add(this.label35);
            this.recentRedemptionPanel.Location = new System.Drawing.Point(2, 165);
            this.recentRedemptionPanel.Name = "recentRedemptionPanel";
            this.recentRedemptionPanel.Size = new System.Drawing.Size(317, 22);
            this.recentRedemptionPanel.TabIndex = 1;
            // 
            // label34
            // 
            this.label34.Location = new System.Drawing.Point(164, 3);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(41, 14);
            this.label34.TabIndex = 0;
            this.label34.Text = "ת.סופי";
            // 
            // baseYieldRTLable
            // 
            this.baseYieldRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.baseYieldRTLable.Location = new System.Drawing.Point(205, 3);
            this.baseYieldRTLable.Name = "baseYieldRTLable";
            this.baseYieldRTLable.Size = new System.Drawing.Size(70, 14);
            this.baseYieldRTLable.TabIndex = 1;
            this.baseYieldRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // finalYieldRTLable
            // 
            this.finalYieldRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.finalYieldRTLable.Location = new System.Drawing.Point(96, 3);
            this.finalYieldRTLable.Name = "finalYieldRTLable";
            this.finalYieldRTLable.Size = new System.Drawing.Size(70, 14);
            this.finalYieldRTLable.TabIndex = 2;
            this.finalYieldRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // redemptionDateRTLable
            // 
            this.redemptionDateRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.redemptionDateRTLable.Location = new System.Drawing.Point(4, 3);
            this.redemptionDateRTLable.Name = "redemptionDateRTLable";
            this.redemptionDateRTLable.Size = new System.Drawing.Size(60, 14);
            this.redemptionDateRTLable.TabIndex = 3;
            this.redemptionDateRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label33
            // 
            this.label33.Location = new System.Drawing.Point(64, 3);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(32, 14);
            this.label33.TabIndex = 4;
            this.label33.Text = "פדיון";
            // 
            // label35
            // 
            this.label35.Location = new System.Drawing.Point(275, 3);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(43, 14);
            this.label35.TabIndex = 5;
            this.label35.Text = "ת.בסיס";
            // 
            // recentDataPanel
            // 
            this.recentDataPanel.BackColor = System.Drawing.Color.Transparent;
            this.recentDataPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.recentDataPanel.LTControls.Add(this.quantityRTLable);
            this.recentDataPanel.LTControls.Add(this.timeRTLable);
            this.recentDataPanel.LTControls.Add(this.lastPercentRTLable);
            this.recentDataPanel.LTControls.Add(this.avgPercentRTLable);
            this.recentDataPanel.LTControls.Add(this.avgRTLable);
            this.recentDataPanel.LTControls.Add(this.last1PercentRTLable);
            this.recentDataPanel.LTControls.Add(this.lowPercentRTLable);
            this.recentDataPanel.LTControls.Add(this.lowRTLable);
            this.recentDataPanel.LTControls.Add(this.highPercentRTLable);
            this.recentDataPanel.LTControls.Add(this.highRTLable);
            this.recentDataPanel.LTControls.Add(this.closePercentRTLable);
            this.recentDataPanel.LTControls.Add(this.closeRTLable);
            this.recentDataPanel.LTControls.Add(this.label3);
            this.recentDataPanel.LTControls.Add(this.label5);
            this.recentDataPanel.LTControls.Add(this.label6);
            this.recentDataPanel.LTControls.Add(this.label7);
            this.recentDataPanel.LTControls.Add(this.label8);
            this.recentDataPanel.LTControls.Add(this.label4);
            this.recentDataPanel.LTControls.Add(this.label9);
            this.recentDataPanel.LTControls.Add(this.label10);
            this.recentDataPanel.LTControls.Add(this.label11);
            this.recentDataPanel.LTControls.Add(this.openRTLable);
            this.recentDataPanel.LTControls.Add(this.lastRTLable);
            this.recentDataPanel.LTControls.Add(this.jamboRTLable);
            this.recentDataPanel.LTControls.Add(this.last2PercentRTLable);
            this.recentDataPanel.LTControls.Add(this.last1RTLable);
            this.recentDataPanel.LTControls.Add(this.last2RTLable);
            this.recentDataPanel.LTControls.Add(this.openPercentRTLable);
            this.recentDataPanel.Location = new System.Drawing.Point(322, 63);
            this.recentDataPanel.Name = "recentDataPanel";
            this.recentDataPanel.Size = new System.Drawing.Size(191, 153);
            this.recentDataPanel.TabIndex = 0;
            // 
            // quantityRTLable
            // 
            this.quantityRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.quantityRTLable.Location = new System.Drawing.Point(5, 132);
            this.quantityRTLable.Name = "quantityRTLable";
            this.quantityRTLable.Size = new System.Drawing.Size(58, 14);
            this.quantityRTLable.TabIndex = 27;
            this.quantityRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // timeRTLable
            // 
            this.timeRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.timeRTLable.Location = new System.Drawing.Point(69, 132);
            this.timeRTLable.Name = "timeRTLable";
            this.timeRTLable.Size = new System.Drawing.Size(56, 14);
            this.timeRTLable.TabIndex = 28;
            this.timeRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lastPercentRTLable
            // 
            this.lastPercentRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lastPercentRTLable.Location = new System.Drawing.Point(5, 116);
            this.lastPercentRTLable.Name = "lastPercentRTLable";
            this.lastPercentRTLable.Size = new System.Drawing.Size(58, 14);
            this.lastPercentRTLable.TabIndex = 30;
            this.lastPercentRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // avgPercentRTLable
            // 
            this.avgPercentRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.avgPercentRTLable.Location = new System.Drawing.Point(5, 100);
            this.avgPercentRTLable.Name = "avgPercentRTLable";
            this.avgPercentRTLable.Size = new System.Drawing.Size(58, 14);
            this.avgPercentRTLable.TabIndex = 31;
            this.avgPercentRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // avgRTLable
            // 
            this.avgRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.avgRTLable.Location = new System.Drawing.Point(69, 100);
            this.avgRTLable.Name = "avgRTLable";
            this.avgRTLable.Size = new System.Drawing.Size(56, 14);
            this.avgRTLable.TabIndex = 32;
            this.avgRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // last1PercentRTLable
            // 
            this.last1PercentRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.last1PercentRTLable.Location = new System.Drawing.Point(5, 84);
            this.last1PercentRTLable.Name = "last1PercentRTLable";
            this.last1PercentRTLable.Size = new System.Drawing.Size(58, 14);
            this.last1PercentRTLable.TabIndex = 33;
            this.last1PercentRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lowPercentRTLable
            // 
            this.lowPercentRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lowPercentRTLable.Location = new System.Drawing.Point(5, 52);
            this.lowPercentRTLable.Name = "lowPercentRTLable";
            this.lowPercentRTLable.Size = new System.Drawing.Size(58, 14);
            this.lowPercentRTLable.TabIndex = 34;
            this.lowPercentRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lowRTLable
            // 
            this.lowRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lowRTLable.Location = new System.Drawing.Point(69, 52);
            this.lowRTLable.Name = "lowRTLable";
            this.lowRTLable.Size = new System.Drawing.Size(56, 14);
            this.lowRTLable.TabIndex = 35;
            this.lowRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // highPercentRTLable
            // 
            this.highPercentRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.highPercentRTLable.Location = new System.Drawing.Point(5, 36);
            this.highPercentRTLable.Name = "highPercentRTLable";
            this.highPercentRTLable.Size = new System.Drawing.Size(58, 14);
            this.highPercentRTLable.TabIndex = 36;
            this.highPercentRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // highRTLable
            // 
            this.highRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.highRTLable.Location = new System.Drawing.Point(69, 36);
            this.highRTLable.Name = "highRTLable";
            this.highRTLable.Size = new System.Drawing.Size(56, 14);
            this.highRTLable.TabIndex = 37;
            this.highRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // closePercentRTLable
            // 
            this.closePercentRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.closePercentRTLable.Location = new System.Drawing.Point(5, 20);
            this.closePercentRTLable.Name = "closePercentRTLable";
            this.closePercentRTLable.Size = new System.Drawing.Size(58, 14);
            this.closePercentRTLable.TabIndex = 38;
            this.closePercentRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // closeRTLable
            // 
            this.closeRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.closeRTLable.Location = new System.Drawing.Point(69, 20);
            this.closeRTLable.Name = "closeRTLable";
            this.closeRTLable.Size = new System.Drawing.Size(56, 14);
            this.closeRTLable.TabIndex = 40;
            this.closeRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(129, 130);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(55, 17);
            this.label3.TabIndex = 41;
            this.label3.Text = "זמן/כמות";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(131, 100);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 16);
            this.label5.TabIndex = 42;
            this.label5.Text = "ממוצע";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(131, 52);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(53, 16);
            this.label6.TabIndex = 43;
            this.label6.Text = "נמוך";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(131, 68);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(53, 16);
            this.label7.TabIndex = 44;
            this.label7.Text = "אחרון-2";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(131, 84);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(53, 16);
            this.label8.TabIndex = 45;
            this.label8.Text = "אחרון-1";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(144, 116);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(40, 14);
            this.label4.TabIndex = 26;
            this.label4.Text = "אחרון";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(131, 4);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(53, 16);
            this.label9.TabIndex = 46;
            this.label9.Text = "פתיחה";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(131, 20);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(53, 16);
            this.label10.TabIndex = 47;
            this.label10.Text = "סגירה";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(131, 36);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(53, 16);
            this.label11.TabIndex = 48;
            this.label11.Text = "גבוה";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // openRTLable
            // 
            this.openRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.openRTLable.Location = new System.Drawing.Point(69, 4);
            this.openRTLable.Name = "openRTLable";
            this.openRTLable.Size = new System.Drawing.Size(56, 14);
            this.openRTLable.TabIndex = 49;
            this.openRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lastRTLable
            // 
            this.lastRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lastRTLable.Location = new System.Drawing.Point(69, 116);
            this.lastRTLable.Name = "lastRTLable";
            this.lastRTLable.Size = new System.Drawing.Size(56, 14);
            this.lastRTLable.TabIndex = 50;
            this.lastRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // jamboRTLable
            // 
            this.jamboRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.jamboRTLable.Location = new System.Drawing.Point(128, 116);
            this.jamboRTLable.Name = "jamboRTLable";
            this.jamboRTLable.Size = new System.Drawing.Size(14, 14);
            this.jamboRTLable.TabIndex = 29;
            this.jamboRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // last2PercentRTLable
            // 
            this.last2PercentRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.last2PercentRTLable.Location = new System.Drawing.Point(5, 68);
            this.last2PercentRTLable.Name = "last2PercentRTLable";
            this.last2PercentRTLable.Size = new System.Drawing.Size(58, 14);
            this.last2PercentRTLable.TabIndex = 51;
            this.last2PercentRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // last1RTLable
            // 
            this.last1RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.last1RTLable.Location = new System.Drawing.Point(69, 84);
            this.last1RTLable.Name = "last1RTLable";
            this.last1RTLable.Size = new System.Drawing.Size(56, 14);
            this.last1RTLable.TabIndex = 52;
            this.last1RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // last2RTLable
            // 
            this.last2RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.last2RTLable.Location = new System.Drawing.Point(69, 68);
            this.last2RTLable.Name = "last2RTLable";
            this.last2RTLable.Size = new System.Drawing.Size(56, 14);
            this.last2RTLable.TabIndex = 53;
            this.last2RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // openPercentRTLable
            // 
            this.openPercentRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.openPercentRTLable.Location = new System.Drawing.Point(5, 4);
            this.openPercentRTLable.Name = "openPercentRTLable";
            this.openPercentRTLable.Size = new System.Drawing.Size(58, 14);
            this.openPercentRTLable.TabIndex = 39;
            this.openPercentRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // yieldBondDataPanel
            // 
            this.yieldBondDataPanel.BackColor = System.Drawing.Color.Transparent;
            this.yieldBondDataPanel.LTControls.Add(this.durationRTLable);
            this.yieldBondDataPanel.LTControls.Add(this.yieldQuantityRTLable);
            this.yieldBondDataPanel.LTControls.Add(this.yieldTimeRTLable);
            this.yieldBondDataPanel.LTControls.Add(this.yieldLastPercentRTLable);
            this.yieldBondDataPanel.LTControls.Add(this.yieldLastRTLable);
            this.yieldBondDataPanel.LTControls.Add(this.label26);
            this.yieldBondDataPanel.LTControls.Add(this.label27);
            this.yieldBondDataPanel.LTControls.Add(this.baseYieldBondRTLable);
            this.yieldBondDataPanel.LTControls.Add(this.label28);
            this.yieldBondDataPanel.LTControls.Add(this.finalYieldBondRTLable);
            this.yieldBondDataPanel.LTControls.Add(this.label29);
            this.yieldBondDataPanel.LTControls.Add(this.netYieldRTLable);
            this.yieldBondDataPanel.LTControls.Add(this.label30);
            this.yieldBondDataPanel.LTControls.Add(this.label31);
            this.yieldBondDataPanel.LTControls.Add(this.grossYieldRTLable);
            this.yieldBondDataPanel.LTControls.Add(this.label32);
            this.yieldBondDataPanel.Location = new System.Drawing.Point(322, 63);
            this.yieldBondDataPanel.Name = "yieldBondDataPanel";
            this.yieldBondDataPanel.Size = new System.Drawing.Size(191, 153);
            this.yieldBondDataPanel.TabIndex = 29;
            // 
            // durationRTLable
            // 
            this.durationRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.durationRTLable.Location = new System.Drawing.Point(19, 80);
            this.durationRTLable.Name = "durationRTLable";
            this.durationRTLable.Size = new System.Drawing.Size(70, 14);
            this.durationRTLable.TabIndex = 0;
            this.durationRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // yieldQuantityRTLable
            // 
            this.yieldQuantityRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.yieldQuantityRTLable.Location = new System.Drawing.Point(2, 118);
            this.yieldQuantityRTLable.Name = "yieldQuantityRTLable";
            this.yieldQuantityRTLable.Size = new System.Drawing.Size(65, 14);
            this.yieldQuantityRTLable.TabIndex = 1;
            this.yieldQuantityRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // yieldTimeRTLable
            // 
            this.yieldTimeRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.yieldTimeRTLable.Location = new System.Drawing.Point(68, 118);
            this.yieldTimeRTLable.Name = "yieldTimeRTLable";
            this.yieldTimeRTLable.Size = new System.Drawing.Size(65, 14);
            this.yieldTimeRTLable.TabIndex = 2;
            this.yieldTimeRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // yieldLastPercentRTLable
            // 
            this.yieldLastPercentRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.yieldLastPercentRTLable.Location = new System.Drawing.Point(2, 99);
            this.yieldLastPercentRTLable.Name = "yieldLastPercentRTLable";
            this.yieldLastPercentRTLable.Size = new System.Drawing.Size(65, 14);
            this.yieldLastPercentRTLable.TabIndex = 3;
            this.yieldLastPercentRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // yieldLastRTLable
            // 
            this.yieldLastRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.yieldLastRTLable.Location = new System.Drawing.Point(68, 99);
            this.yieldLastRTLable.Name = "yieldLastRTLable";
            this.yieldLastRTLable.Size = new System.Drawing.Size(65, 14);
            this.yieldLastRTLable.TabIndex = 4;
            this.yieldLastRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label26
            // 
            this.label26.Location = new System.Drawing.Point(131, 118);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(55, 14);
            this.label26.TabIndex = 5;
            this.label26.Text = "זמן/כמות";
            this.label26.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label27
            // 
            this.label27.Location = new System.Drawing.Point(131, 99);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(55, 14);
            this.label27.TabIndex = 6;
            this.label27.Text = "אחרון";
            this.label27.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // baseYieldBondRTLable
            // 
            this.baseYieldBondRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.baseYieldBondRTLable.Location = new System.Drawing.Point(19, 4);
            this.baseYieldBondRTLable.Name = "baseYieldBondRTLable";
            this.baseYieldBondRTLable.Size = new System.Drawing.Size(70, 14);
            this.baseYieldBondRTLable.TabIndex = 7;
            this.baseYieldBondRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label28
            // 
            this.label28.Location = new System.Drawing.Point(89, 4);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(97, 14);
            this.label28.TabIndex = 8;
            this.label28.Text = "תשואת בסיס";
            this.label28.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // finalYieldBondRTLable
            // 
            this.finalYieldBondRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.finalYieldBondRTLable.Location = new System.Drawing.Point(19, 23);
            this.finalYieldBondRTLable.Name = "finalYieldBondRTLable";
            this.finalYieldBondRTLable.Size = new System.Drawing.Size(70, 14);
            this.finalYieldBondRTLable.TabIndex = 9;
            this.finalYieldBondRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label29
            // 
            this.label29.Location = new System.Drawing.Point(89, 23);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(97, 14);
            this.label29.TabIndex = 10;
            this.label29.Text = "תשואה סופית";
            this.label29.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // netYieldRTLable
            // 
            this.netYieldRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.netYieldRTLable.Location = new System.Drawing.Point(19, 42);
            this.netYieldRTLable.Name = "netYieldRTLable";
            this.netYieldRTLable.Size = new System.Drawing.Size(70, 14);
            this.netYieldRTLable.TabIndex = 11;
            this.netYieldRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label30
            // 
            this.label30.Location = new System.Drawing.Point(89, 42);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(97, 14);
            this.label30.TabIndex = 12;
            this.label30.Text = "תשואת נטו";
            this.label30.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label31
            // 
            this.label31.Location = new System.Drawing.Point(89, 81);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(97, 14);
            this.label31.TabIndex = 13;
            this.label31.Text = "משך חיים ממוצע";
            this.label31.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grossYieldRTLable
            // 
            this.grossYieldRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.grossYieldRTLable.Location = new System.Drawing.Point(19, 61);
            this.grossYieldRTLable.Name = "grossYieldRTLable";
            this.grossYieldRTLable.Size = new System.Drawing.Size(70, 14);
            this.grossYieldRTLable.TabIndex = 14;
            this.grossYieldRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label32
            // 
            this.label32.Location = new System.Drawing.Point(89, 62);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(97, 14);
            this.label32.TabIndex = 15;
            this.label32.Text = "תשואה ברוטו";
            this.label32.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // yieldMKMDataPanel
            // 
            this.yieldMKMDataPanel.BackColor = System.Drawing.Color.Transparent;
            this.yieldMKMDataPanel.LTControls.Add(this.commissionYieldRTLable);
            this.yieldMKMDataPanel.LTControls.Add(this.yieldMkmQuantityRTLable);
            this.yieldMKMDataPanel.LTControls.Add(this.yieldMkmTimeRTLable);
            this.yieldMKMDataPanel.LTControls.Add(this.yieldMkmLastPercentRTLable);
            this.yieldMKMDataPanel.LTControls.Add(this.yieldMKMLastRTLable);
            this.yieldMKMDataPanel.LTControls.Add(this.label24);
            this.yieldMKMDataPanel.LTControls.Add(this.label25);
            this.yieldMKMDataPanel.LTControls.Add(this.baseYieldMkmRTLable);
            this.yieldMKMDataPanel.LTControls.Add(this.label23);
            this.yieldMKMDataPanel.LTControls.Add(this.finalYieldMkmRTLable);
            this.yieldMKMDataPanel.LTControls.Add(this.label22);
            this.yieldMKMDataPanel.LTControls.Add(this.CCDYieldRTLable);
            this.yieldMKMDataPanel.LTControls.Add(this.label21);
            this.yieldMKMDataPanel.LTControls.Add(this.label20);
            this.yieldMKMDataPanel.LTControls.Add(this.effectiveYieldRTLable);
            this.yieldMKMDataPanel.LTControls.Add(this.label18);
            this.yieldMKMDataPanel.Location = new System.Drawing.Point(322, 63);
            this.yieldMKMDataPanel.Name = "yieldMKMDataPanel";
            this.yieldMKMDataPanel.Size = new System.Drawing.Size(191, 153);
            this.yieldMKMDataPanel.TabIndex = 34;
            // 
            // commissionYieldRTLable
            // 
            this.commissionYieldRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.commissionYieldRTLable.Location = new System.Drawing.Point(31, 81);
            this.commissionYieldRTLable.Name = "commissionYieldRTLable";
            this.commissionYieldRTLable.Size = new System.Drawing.Size(70, 14);
            this.commissionYieldRTLable.TabIndex = 0;
            this.commissionYieldRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // yieldMkmQuantityRTLable
            // 
            this.yieldMkmQuantityRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.yieldMkmQuantityRTLable.Location = new System.Drawing.Point(2, 117);
            this.yieldMkmQuantityRTLable.Name = "yieldMkmQuantityRTLable";
            this.yieldMkmQuantityRTLable.Size = new System.Drawing.Size(65, 14);
            this.yieldMkmQuantityRTLable.TabIndex = 1;
            this.yieldMkmQuantityRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // yieldMkmTimeRTLable
            // 
            this.yieldMkmTimeRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.yieldMkmTimeRTLable.Location = new System.Drawing.Point(68, 117);
            this.yieldMkmTimeRTLable.Name = "yieldMkmTimeRTLable";
            this.yieldMkmTimeRTLable.Size = new System.Drawing.Size(65, 14);
            this.yieldMkmTimeRTLable.TabIndex = 2;
            this.yieldMkmTimeRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // yieldMkmLastPercentRTLable
            // 
            this.yieldMkmLastPercentRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.yieldMkmLastPercentRTLable.Location = new System.Drawing.Point(2, 99);
            this.yieldMkmLastPercentRTLable.Name = "yieldMkmLastPercentRTLable";
            this.yieldMkmLastPercentRTLable.Size = new System.Drawing.Size(65, 14);
            this.yieldMkmLastPercentRTLable.TabIndex = 3;
            this.yieldMkmLastPercentRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // yieldMKMLastRTLable
            // 
            this.yieldMKMLastRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.yieldMKMLastRTLable.Location = new System.Drawing.Point(68, 99);
            this.yieldMKMLastRTLable.Name = "yieldMKMLastRTLable";
            this.yieldMKMLastRTLable.Size = new System.Drawing.Size(65, 14);
            this.yieldMKMLastRTLable.TabIndex = 4;
            this.yieldMKMLastRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label24
            // 
            this.label24.Location = new System.Drawing.Point(131, 117);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(55, 14);
            this.label24.TabIndex = 5;
            this.label24.Text = "זמן/כמות";
            this.label24.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label25
            // 
            this.label25.Location = new System.Drawing.Point(131, 99);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(55, 14);
            this.label25.TabIndex = 6;
            this.label25.Text = "אחרון";
            this.label25.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // baseYieldMkmRTLable
            // 
            this.baseYieldMkmRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.baseYieldMkmRTLable.Location = new System.Drawing.Point(32, 4);
            this.baseYieldMkmRTLable.Name = "baseYieldMkmRTLable";
            this.baseYieldMkmRTLable.Size = new System.Drawing.Size(70, 14);
            this.baseYieldMkmRTLable.TabIndex = 7;
            this.baseYieldMkmRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label23
            // 
            this.label23.Location = new System.Drawing.Point(105, 4);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(79, 14);
            this.label23.TabIndex = 8;
            this.label23.Text = "תשואת בסיס";
            this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // finalYieldMkmRTLable
            // 
            this.finalYieldMkmRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.finalYieldMkmRTLable.Location = new System.Drawing.Point(32, 23);
            this.finalYieldMkmRTLable.Name = "finalYieldMkmRTLable";
            this.finalYieldMkmRTLable.Size = new System.Drawing.Size(70, 14);
            this.finalYieldMkmRTLable.TabIndex = 9;
            this.finalYieldMkmRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(105, 23);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(79, 14);
            this.label22.TabIndex = 10;
            this.label22.Text = "תשואה סופית";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // CCDYieldRTLable
            // 
            this.CCDYieldRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.CCDYieldRTLable.Location = new System.Drawing.Point(32, 42);
            this.CCDYieldRTLable.Name = "CCDYieldRTLable";
            this.CCDYieldRTLable.Size = new System.Drawing.Size(70, 14);
            this.CCDYieldRTLable.TabIndex = 11;
            this.CCDYieldRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(105, 42);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(79, 14);
            this.label21.TabIndex = 12;
            this.label21.Text = "תשואת פח\"ק";
            this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(105, 81);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(79, 14);
            this.label20.TabIndex = 13;
            this.label20.Text = "תשואה עמלות";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // effectiveYieldRTLable
            // 
            this.effectiveYieldRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.effectiveYieldRTLable.Location = new System.Drawing.Point(32, 62);
            this.effectiveYieldRTLable.Name = "effectiveYieldRTLable";
            this.effectiveYieldRTLable.Size = new System.Drawing.Size(70, 14);
            this.effectiveYieldRTLable.TabIndex = 14;
            this.effectiveYieldRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(105, 62);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(79, 14);
            this.label18.TabIndex = 15;
            this.label18.Text = "תשואה אפקט\'\u200F";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // recentBookPanel
            // 
            this.recentBookPanel.BackColor = System.Drawing.Color.Transparent;
            this.recentBookPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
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
            this.recentBookPanel.LTControls.Add(this.label50);
            this.recentBookPanel.LTControls.Add(this.label49);
            this.recentBookPanel.LTControls.Add(this.label48);
            this.recentBookPanel.LTControls.Add(this.quantityBuyLable);
            this.recentBookPanel.LTControls.Add(this.label46);
            this.recentBookPanel.LTControls.Add(this.label45);
            this.recentBookPanel.LTControls.Add(this.quantitySellLable);
            this.recentBookPanel.Location = new System.Drawing.Point(2, 78);
            this.recentBookPanel.Name = "recentBookPanel";
            this.recentBookPanel.Size = new System.Drawing.Size(317, 81);
            this.recentBookPanel.TabIndex = 32;
            // 
            // buyQuantity3RTLable
            // 
            this.buyQuantity3RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.buyQuantity3RTLable.Location = new System.Drawing.Point(5, 58);
            this.buyQuantity3RTLable.Name = "buyQuantity3RTLable";
            this.buyQuantity3RTLable.Size = new System.Drawing.Size(72, 14);
            this.buyQuantity3RTLable.TabIndex = 0;
            this.buyQuantity3RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // buyQuantity2RTLable
            // 
            this.buyQuantity2RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.buyQuantity2RTLable.Location = new System.Drawing.Point(5, 39);
            this.buyQuantity2RTLable.Name = "buyQuantity2RTLable";
            this.buyQuantity2RTLable.Size = new System.Drawing.Size(72, 14);
            this.buyQuantity2RTLable.TabIndex = 1;
            this.buyQuantity2RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // buyQuantity1RTLable
            // 
            this.buyQuantity1RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.buyQuantity1RTLable.Location = new System.Drawing.Point(5, 20);
            this.buyQuantity1RTLable.Name = "buyQuantity1RTLable";
            this.buyQuantity1RTLable.Size = new System.Drawing.Size(72, 14);
            this.buyQuantity1RTLable.TabIndex = 2;
            this.buyQuantity1RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // buyRate3RTLable
            // 
            this.buyRate3RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.buyRate3RTLable.Location = new System.Drawing.Point(80, 58);
            this.buyRate3RTLable.Name = "buyRate3RTLable";
            this.buyRate3RTLable.Size = new System.Drawing.Size(70, 14);
            this.buyRate3RTLable.TabIndex = 3;
            this.buyRate3RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // buyRate2RTLable
            // 
            this.buyRate2RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.buyRate2RTLable.Location = new System.Drawing.Point(80, 39);
            this.buyRate2RTLable.Name = "buyRate2RTLable";
            this.buyRate2RTLable.Size = new System.Drawing.Size(70, 14);
            this.buyRate2RTLable.TabIndex = 4;
            this.buyRate2RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // buyRate1RTLable
            // 
            this.buyRate1RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.buyRate1RTLable.Location = new System.Drawing.Point(80, 20);
            this.buyRate1RTLable.Name = "buyRate1RTLable";
            this.buyRate1RTLable.Size = new System.Drawing.Size(70, 14);
            this.buyRate1RTLable.TabIndex = 5;
            this.buyRate1RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // sellRate3RTLable
            // 
            this.sellRate3RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sellRate3RTLable.Location = new System.Drawing.Point(153, 58);
            this.sellRate3RTLable.Name = "sellRate3RTLable";
            this.sellRate3RTLable.Size = new System.Drawing.Size(70, 14);
            this.sellRate3RTLable.TabIndex = 6;
            this.sellRate3RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // sellRate2RTLable
            // 
            this.sellRate2RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sellRate2RTLable.Location = new System.Drawing.Point(153, 39);
            this.sellRate2RTLable.Name = "sellRate2RTLable";
            this.sellRate2RTLable.Size = new System.Drawing.Size(70, 14);
            this.sellRate2RTLable.TabIndex = 7;
            this.sellRate2RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // sellRate1RTLable
            // 
            this.sellRate1RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sellRate1RTLable.Location = new System.Drawing.Point(153, 20);
            this.sellRate1RTLable.Name = "sellRate1RTLable";
            this.sellRate1RTLable.Size = new System.Drawing.Size(70, 14);
            this.sellRate1RTLable.TabIndex = 8;
            this.sellRate1RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // sellQuantity3RTLable
            // 
            this.sellQuantity3RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sellQuantity3RTLable.Location = new System.Drawing.Point(226, 58);
            this.sellQuantity3RTLable.Name = "sellQuantity3RTLable";
            this.sellQuantity3RTLable.Size = new System.Drawing.Size(72, 14);
            this.sellQuantity3RTLable.TabIndex = 9;
            this.sellQuantity3RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // sellQuantity2RTLable
            // 
            this.sellQuantity2RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sellQuantity2RTLable.Location = new System.Drawing.Point(226, 39);
            this.sellQuantity2RTLable.Name = "sellQuantity2RTLable";
            this.sellQuantity2RTLable.Size = new System.Drawing.Size(72, 14);
            this.sellQuantity2RTLable.TabIndex = 10;
            this.sellQuantity2RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // sellQuantity1RTLable
            // 
            this.sellQuantity1RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sellQuantity1RTLable.Location = new System.Drawing.Point(226, 20);
            this.sellQuantity1RTLable.Name = "sellQuantity1RTLable";
            this.sellQuantity1RTLable.Size = new System.Drawing.Size(72, 14);
            this.sellQuantity1RTLable.TabIndex = 11;
            this.sellQuantity1RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label50
            // 
            this.label50.Location = new System.Drawing.Point(300, 58);
            this.label50.Name = "label50";
            this.label50.Size = new System.Drawing.Size(13, 14);
            this.label50.TabIndex = 12;
            this.label50.Text = "3";
            // 
            // label49
            // 
            this.label49.Location = new System.Drawing.Point(300, 39);
            this.label49.Name = "label49";
            this.label49.Size = new System.Drawing.Size(13, 14);
            this.label49.TabIndex = 13;
            this.label49.Text = "2";
            // 
            // label48
            // 
            this.label48.Location = new System.Drawing.Point(300, 20);
            this.label48.Name = "label48";
            this.label48.Size = new System.Drawing.Size(13, 14);
            this.label48.TabIndex = 14;
            this.label48.Text = "1";
            // 
            // quantityBuyLable
            // 
            this.quantityBuyLable.Location = new System.Drawing.Point(5, 4);
            this.quantityBuyLable.Name = "quantityBuyLable";
            this.quantityBuyLable.Size = new System.Drawing.Size(72, 13);
            this.quantityBuyLable.TabIndex = 15;
            this.quantityBuyLable.Text = "כמות";
            this.quantityBuyLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label46
            // 
            this.label46.Location = new System.Drawing.Point(80, 4);
            this.label46.Name = "label46";
            this.label46.Size = new System.Drawing.Size(70, 13);
            this.label46.TabIndex = 16;
            this.label46.Text = "קניה";
            this.label46.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label45
            // 
            this.label45.Location = new System.Drawing.Point(153, 4);
            this.label45.Name = "label45";
            this.label45.Size = new System.Drawing.Size(70, 13);
            this.label45.TabIndex = 17;
            this.label45.Text = "מכירה";
            this.label45.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // quantitySellLable
            // 
            this.quantitySellLable.Location = new System.Drawing.Point(226, 4);
            this.quantitySellLable.Name = "quantitySellLable";
            this.quantitySellLable.Size = new System.Drawing.Size(72, 13);
            this.quantitySellLable.TabIndex = 18;
            this.quantitySellLable.Text = "כמות";
            this.quantitySellLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // yieldMkmBookPanel
            // 
            this.yieldMkmBookPanel.BackColor = System.Drawing.Color.Transparent;
            this.yieldMkmBookPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.yieldMkmBookPanel.LTControls.Add(this.label85);
            this.yieldMkmBookPanel.LTControls.Add(this.label86);
            this.yieldMkmBookPanel.LTControls.Add(this.yieldMkmSellQuantity3);
            this.yieldMkmBookPanel.LTControls.Add(this.yieldMkmSellQuantity2);
            this.yieldMkmBookPanel.LTControls.Add(this.yieldMkmSellQuantity1);
            this.yieldMkmBookPanel.LTControls.Add(this.yieldMkmBuy3RTLable);
            this.yieldMkmBookPanel.LTControls.Add(this.yieldMkmBuy2RTLable);
            this.yieldMkmBookPanel.LTControls.Add(this.yieldMkmBuy1RTLable);
            this.yieldMkmBookPanel.LTControls.Add(this.yieldMkmSell3RTLable);
            this.yieldMkmBookPanel.LTControls.Add(this.yieldMkmSell2RTLable);
            this.yieldMkmBookPanel.LTControls.Add(this.yieldMkmSell1RTLable);
            this.yieldMkmBookPanel.LTControls.Add(this.yieldMkmBuyQuantity3RTLable);
            this.yieldMkmBookPanel.LTControls.Add(this.yieldMkmBuyQuantity2RTLable);
            this.yieldMkmBookPanel.LTControls.Add(this.yieldMkmBuyQuantity1RTLable);
            this.yieldMkmBookPanel.LTControls.Add(this.label87);
            this.yieldMkmBookPanel.LTControls.Add(this.label88);
            this.yieldMkmBookPanel.LTControls.Add(this.label89);
            this.yieldMkmBookPanel.LTControls.Add(this.label90);
            this.yieldMkmBookPanel.LTControls.Add(this.label91);
            this.yieldMkmBookPanel.Location = new System.Drawing.Point(2, 78);
            this.yieldMkmBookPanel.Name = "yieldMkmBookPanel";
            this.yieldMkmBookPanel.Size = new System.Drawing.Size(317, 81);
            this.yieldMkmBookPanel.TabIndex = 33;
            // 
            // label85
            // 
            this.label85.Location = new System.Drawing.Point(5, 4);
            this.label85.Name = "label85";
            this.label85.Size = new System.Drawing.Size(72, 13);
            this.label85.TabIndex = 0;
            this.label85.Text = "כמות";
            this.label85.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label86
            // 
            this.label86.Location = new System.Drawing.Point(226, 4);
            this.label86.Name = "label86";
            this.label86.Size = new System.Drawing.Size(72, 13);
            this.label86.TabIndex = 1;
            this.label86.Text = "כמות";
            this.label86.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // yieldMkmSellQuantity3
            // 
            this.yieldMkmSellQuantity3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.yieldMkmSellQuantity3.Location = new System.Drawing.Point(226, 58);
            this.yieldMkmSellQuantity3.Name = "yieldMkmSellQuantity3";
            this.yieldMkmSellQuantity3.Size = new System.Drawing.Size(72, 14);
            this.yieldMkmSellQuantity3.TabIndex = 2;
            this.yieldMkmSellQuantity3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // yieldMkmSellQuantity2
            // 
            this.yieldMkmSellQuantity2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.yieldMkmSellQuantity2.Location = new System.Drawing.Point(226, 39);
            this.yieldMkmSellQuantity2.Name = "yieldMkmSellQuantity2";
            this.yieldMkmSellQuantity2.Size = new System.Drawing.Size(72, 14);
            this.yieldMkmSellQuantity2.TabIndex = 3;
            this.yieldMkmSellQuantity2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // yieldMkmSellQuantity1
            // 
            this.yieldMkmSellQuantity1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.yieldMkmSellQuantity1.Location = new System.Drawing.Point(226, 20);
            this.yieldMkmSellQuantity1.Name = "yieldMkmSellQuantity1";
            this.yieldMkmSellQuantity1.Size = new System.Drawing.Size(72, 14);
            this.yieldMkmSellQuantity1.TabIndex = 4;
            this.yieldMkmSellQuantity1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // yieldMkmBuy3RTLable
            // 
            this.yieldMkmBuy3RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.yieldMkmBuy3RTLable.Location = new System.Drawing.Point(80, 58);
            this.yieldMkmBuy3RTLable.Name = "yieldMkmBuy3RTLable";
            this.yieldMkmBuy3RTLable.Size = new System.Drawing.Size(70, 14);
            this.yieldMkmBuy3RTLable.TabIndex = 5;
            this.yieldMkmBuy3RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // yieldMkmBuy2RTLable
            // 
            this.yieldMkmBuy2RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.yieldMkmBuy2RTLable.Location = new System.Drawing.Point(80, 39);
            this.yieldMkmBuy2RTLable.Name = "yieldMkmBuy2RTLable";
            this.yieldMkmBuy2RTLable.Size = new System.Drawing.Size(70, 14);
            this.yieldMkmBuy2RTLable.TabIndex = 6;
            this.yieldMkmBuy2RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // yieldMkmBuy1RTLable
            // 
            this.yieldMkmBuy1RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.yieldMkmBuy1RTLable.Location = new System.Drawing.Point(80, 20);
            this.yieldMkmBuy1RTLable.Name = "yieldMkmBuy1RTLable";
            this.yieldMkmBuy1RTLable.Size = new System.Drawing.Size(70, 14);
            this.yieldMkmBuy1RTLable.TabIndex = 7;
            this.yieldMkmBuy1RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // yieldMkmSell3RTLable
            // 
            this.yieldMkmSell3RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.yieldMkmSell3RTLable.Location = new System.Drawing.Point(153, 58);
            this.yieldMkmSell3RTLable.Name = "yieldMkmSell3RTLable";
            this.yieldMkmSell3RTLable.Size = new System.Drawing.Size(70, 14);
            this.yieldMkmSell3RTLable.TabIndex = 8;
            this.yieldMkmSell3RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // yieldMkmSell2RTLable
            // 
            this.yieldMkmSell2RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.yieldMkmSell2RTLable.Location = new System.Drawing.Point(153, 39);
            this.yieldMkmSell2RTLable.Name = "yieldMkmSell2RTLable";
            this.yieldMkmSell2RTLable.Size = new System.Drawing.Size(70, 14);
            this.yieldMkmSell2RTLable.TabIndex = 9;
            this.yieldMkmSell2RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // yieldMkmSell1RTLable
            // 
            this.yieldMkmSell1RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.yieldMkmSell1RTLable.Location = new System.Drawing.Point(153, 20);
            this.yieldMkmSell1RTLable.Name = "yieldMkmSell1RTLable";
            this.yieldMkmSell1RTLable.Size = new System.Drawing.Size(70, 14);
            this.yieldMkmSell1RTLable.TabIndex = 10;
            this.yieldMkmSell1RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // yieldMkmBuyQuantity3RTLable
            // 
            this.yieldMkmBuyQuantity3RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.yieldMkmBuyQuantity3RTLable.Location = new System.Drawing.Point(5, 58);
            this.yieldMkmBuyQuantity3RTLable.Name = "yieldMkmBuyQuantity3RTLable";
            this.yieldMkmBuyQuantity3RTLable.Size = new System.Drawing.Size(72, 14);
            this.yieldMkmBuyQuantity3RTLable.TabIndex = 11;
            this.yieldMkmBuyQuantity3RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // yieldMkmBuyQuantity2RTLable
            // 
            this.yieldMkmBuyQuantity2RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.yieldMkmBuyQuantity2RTLable.Location = new System.Drawing.Point(5, 39);
            this.yieldMkmBuyQuantity2RTLable.Name = "yieldMkmBuyQuantity2RTLable";
            this.yieldMkmBuyQuantity2RTLable.Size = new System.Drawing.Size(72, 14);
            this.yieldMkmBuyQuantity2RTLable.TabIndex = 12;
            this.yieldMkmBuyQuantity2RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // yieldMkmBuyQuantity1RTLable
            // 
            this.yieldMkmBuyQuantity1RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.yieldMkmBuyQuantity1RTLable.Location = new System.Drawing.Point(5, 20);
            this.yieldMkmBuyQuantity1RTLable.Name = "yieldMkmBuyQuantity1RTLable";
            this.yieldMkmBuyQuantity1RTLable.Size = new System.Drawing.Size(72, 14);
            this.yieldMkmBuyQuantity1RTLable.TabIndex = 13;
            this.yieldMkmBuyQuantity1RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label87
            // 
            this.label87.Location = new System.Drawing.Point(300, 58);
            this.label87.Name = "label87";
            this.label87.Size = new System.Drawing.Size(13, 14);
            this.label87.TabIndex = 14;
            this.label87.Text = "3";
            // 
            // label88
            // 
            this.label88.Location = new System.Drawing.Point(300, 39);
            this.label88.Name = "label88";
            this.label88.Size = new System.Drawing.Size(13, 14);
            this.label88.TabIndex = 15;
            this.label88.Text = "2";
            // 
            // label89
            // 
            this.label89.Location = new System.Drawing.Point(300, 20);
            this.label89.Name = "label89";
            this.label89.Size = new System.Drawing.Size(13, 14);
            this.label89.TabIndex = 16;
            this.label89.Text = "1";
            // 
            // label90
            // 
            this.label90.Location = new System.Drawing.Point(80, 4);
            this.label90.Name = "label90";
            this.label90.Size = new System.Drawing.Size(70, 13);
            this.label90.TabIndex = 17;
            this.label90.Text = "ת.קניה";
            this.label90.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label91
            // 
            this.label91.Location = new System.Drawing.Point(153, 4);
            this.label91.Name = "label91";
            this.label91.Size = new System.Drawing.Size(70, 13);
            this.label91.TabIndex = 18;
            this.label91.Text = "ת.מכירה";
            this.label91.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // yieldBookPanel
            // 
            this.yieldBookPanel.BackColor = System.Drawing.Color.Transparent;
            this.yieldBookPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.yieldBookPanel.LTControls.Add(this.label36);
            this.yieldBookPanel.LTControls.Add(this.label37);
            this.yieldBookPanel.LTControls.Add(this.yieldQuantitySell3RTLable);
            this.yieldBookPanel.LTControls.Add(this.yieldQuantitySell2RTLable);
            this.yieldBookPanel.LTControls.Add(this.yieldQuantitySell1RTLable);
            this.yieldBookPanel.LTControls.Add(this.yieldBuy3RTLable);
            this.yieldBookPanel.LTControls.Add(this.yieldBuy2RTLable);
            this.yieldBookPanel.LTControls.Add(this.yieldBuy1RTLable);
            this.yieldBookPanel.LTControls.Add(this.yieldSell3RTLable);
            this.yieldBookPanel.LTControls.Add(this.yieldSell2RTLable);
            this.yieldBookPanel.LTControls.Add(this.yieldSell1RTLable);
            this.yieldBookPanel.LTControls.Add(this.yieldQuantityBuy3RTLable);
            this.yieldBookPanel.LTControls.Add(this.yieldQuantityBuy2RTLable);
            this.yieldBookPanel.LTControls.Add(this.yieldQuantityBuy1RTLable);
            this.yieldBookPanel.LTControls.Add(this.label38);
            this.yieldBookPanel.LTControls.Add(this.label39);
            this.yieldBookPanel.LTControls.Add(this.label40);
            this.yieldBookPanel.LTControls.Add(this.label41);
            this.yieldBookPanel.LTControls.Add(this.label42);
            this.yieldBookPanel.Location = new System.Drawing.Point(2, 78);
            this.yieldBookPanel.Name = "yieldBookPanel";
            this.yieldBookPanel.Size = new System.Drawing.Size(317, 81);
            this.yieldBookPanel.TabIndex = 30;
            // 
            // label36
            // 
            this.label36.Location = new System.Drawing.Point(5, 4);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(72, 13);
            this.label36.TabIndex = 0;
            this.label36.Text = "כמות";
            this.label36.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label37
            // 
            this.label37.Location = new System.Drawing.Point(226, 4);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(72, 13);
            this.label37.TabIndex = 1;
            this.label37.Text = "כמות";
            this.label37.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // yieldQuantitySell3RTLable
            // 
            this.yieldQuantitySell3RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.yieldQuantitySell3RTLable.Location = new System.Drawing.Point(226, 58);
            this.yieldQuantitySell3RTLable.Name = "yieldQuantitySell3RTLable";
            this.yieldQuantitySell3RTLable.Size = new System.Drawing.Size(72, 14);
            this.yieldQuantitySell3RTLable.TabIndex = 2;
            this.yieldQuantitySell3RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // yieldQuantitySell2RTLable
            // 
            this.yieldQuantitySell2RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.yieldQuantitySell2RTLable.Location = new System.Drawing.Point(226, 39);
            this.yieldQuantitySell2RTLable.Name = "yieldQuantitySell2RTLable";
            this.yieldQuantitySell2RTLable.Size = new System.Drawing.Size(72, 14);
            this.yieldQuantitySell2RTLable.TabIndex = 3;
            this.yieldQuantitySell2RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // yieldQuantitySell1RTLable
            // 
            this.yieldQuantitySell1RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.yieldQuantitySell1RTLable.Location = new System.Drawing.Point(226, 20);
            this.yieldQuantitySell1RTLable.Name = "yieldQuantitySell1RTLable";
            this.yieldQuantitySell1RTLable.Size = new System.Drawing.Size(72, 14);
            this.yieldQuantitySell1RTLable.TabIndex = 4;
            this.yieldQuantitySell1RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // yieldBuy3RTLable
            // 
            this.yieldBuy3RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.yieldBuy3RTLable.Location = new System.Drawing.Point(80, 58);
            this.yieldBuy3RTLable.Name = "yieldBuy3RTLable";
            this.yieldBuy3RTLable.Size = new System.Drawing.Size(70, 14);
            this.yieldBuy3RTLable.TabIndex = 5;
            this.yieldBuy3RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // yieldBuy2RTLable
            // 
            this.yieldBuy2RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.yieldBuy2RTLable.Location = new System.Drawing.Point(80, 39);
            this.yieldBuy2RTLable.Name = "yieldBuy2RTLable";
            this.yieldBuy2RTLable.Size = new System.Drawing.Size(70, 14);
            this.yieldBuy2RTLable.TabIndex = 6;
            this.yieldBuy2RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // yieldBuy1RTLable
            // 
            this.yieldBuy1RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.yieldBuy1RTLable.Location = new System.Drawing.Point(80, 20);
            this.yieldBuy1RTLable.Name = "yieldBuy1RTLable";
            this.yieldBuy1RTLable.Size = new System.Drawing.Size(70, 14);
            this.yieldBuy1RTLable.TabIndex = 7;
            this.yieldBuy1RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // yieldSell3RTLable
            // 
            this.yieldSell3RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.yieldSell3RTLable.Location = new System.Drawing.Point(153, 58);
            this.yieldSell3RTLable.Name = "yieldSell3RTLable";
            this.yieldSell3RTLable.Size = new System.Drawing.Size(70, 14);
            this.yieldSell3RTLable.TabIndex = 8;
            this.yieldSell3RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // yieldSell2RTLable
            // 
            this.yieldSell2RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.yieldSell2RTLable.Location = new System.Drawing.Point(153, 39);
            this.yieldSell2RTLable.Name = "yieldSell2RTLable";
            this.yieldSell2RTLable.Size = new System.Drawing.Size(70, 14);
            this.yieldSell2RTLable.TabIndex = 9;
            this.yieldSell2RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // yieldSell1RTLable
            // 
            this.yieldSell1RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.yieldSell1RTLable.Location = new System.Drawing.Point(153, 20);
            this.yieldSell1RTLable.Name = "yieldSell1RTLable";
            this.yieldSell1RTLable.Size = new System.Drawing.Size(70, 14);
            this.yieldSell1RTLable.TabIndex = 10;
            this.yieldSell1RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // yieldQuantityBuy3RTLable
            // 
            this.yieldQuantityBuy3RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.yieldQuantityBuy3RTLable.Location = new System.Drawing.Point(5, 58);
            this.yieldQuantityBuy3RTLable.Name = "yieldQuantityBuy3RTLable";
            this.yieldQuantityBuy3RTLable.Size = new System.Drawing.Size(72, 14);
            this.yieldQuantityBuy3RTLable.TabIndex = 11;
            this.yieldQuantityBuy3RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // yieldQuantityBuy2RTLable
            // 
            this.yieldQuantityBuy2RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.yieldQuantityBuy2RTLable.Location = new System.Drawing.Point(5, 39);
            this.yieldQuantityBuy2RTLable.Name = "yieldQuantityBuy2RTLable";
            this.yieldQuantityBuy2RTLable.Size = new System.Drawing.Size(72, 14);
            this.yieldQuantityBuy2RTLable.TabIndex = 12;
            this.yieldQuantityBuy2RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // yieldQuantityBuy1RTLable
            // 
            this.yieldQuantityBuy1RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.yieldQuantityBuy1RTLable.Location = new System.Drawing.Point(5, 20);
            this.yieldQuantityBuy1RTLable.Name = "yieldQuantityBuy1RTLable";
            this.yieldQuantityBuy1RTLable.Size = new System.Drawing.Size(72, 14);
            this.yieldQuantityBuy1RTLable.TabIndex = 13;
            this.yieldQuantityBuy1RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label38
            // 
            this.label38.Location = new System.Drawing.Point(300, 58);
            this.label38.Name = "label38";
            this.label38.Size = new System.Drawing.Size(13, 14);
            this.label38.TabIndex = 14;
            this.label38.Text = "3";
            // 
            // label39
            // 
            this.label39.Location = new System.Drawing.Point(300, 39);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(13, 14);
            this.label39.TabIndex = 15;
            this.label39.Text = "2";
            // 
            // label40
            // 
            this.label40.Location = new System.Drawing.Point(300, 20);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(13, 14);
            this.label40.TabIndex = 16;
            this.label40.Text = "1";
            // 
            // label41
            // 
            this.label41.Location = new System.Drawing.Point(80, 4);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(70, 13);
            this.label41.TabIndex = 17;
            this.label41.Text = "ת.קניה";
            this.label41.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label42
            // 
            this.label42.Location = new System.Drawing.Point(153, 4);
            this.label42.Name = "label42";
            this.label42.Size = new System.Drawing.Size(70, 13);
            this.label42.TabIndex = 18;
            this.label42.Text = "ת.מכירה";
            this.label42.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // percentBookPanel
            // 
            this.percentBookPanel.BackColor = System.Drawing.Color.Transparent;
            this.percentBookPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.percentBookPanel.LTControls.Add(this.label1);
            this.percentBookPanel.LTControls.Add(this.label2);
            this.percentBookPanel.LTControls.Add(this.thousandBuy3RTLable);
            this.percentBookPanel.LTControls.Add(this.thousandBuy2RTLable);
            this.percentBookPanel.LTControls.Add(this.thousandBuy1RTLable);
            this.percentBookPanel.LTControls.Add(this.percentBuy3RTLable);
            this.percentBookPanel.LTControls.Add(this.percentBuy2RTLable);
            this.percentBookPanel.LTControls.Add(this.percentBuy1RTLable);
            this.percentBookPanel.LTControls.Add(this.percentSell3RTLable);
            this.percentBookPanel.LTControls.Add(this.percentSell2RTLable);
            this.percentBookPanel.LTControls.Add(this.percentSell1RTLable);
            this.percentBookPanel.LTControls.Add(this.thousandSell3RTLable);
            this.percentBookPanel.LTControls.Add(this.thousandSell2RTLable);
            this.percentBookPanel.LTControls.Add(this.thousandSell1RTLable);
            this.percentBookPanel.LTControls.Add(this.label12);
            this.percentBookPanel.LTControls.Add(this.label13);
            this.percentBookPanel.LTControls.Add(this.label14);
            this.percentBookPanel.LTControls.Add(this.label16);
            this.percentBookPanel.LTControls.Add(this.label17);
            this.percentBookPanel.Location = new System.Drawing.Point(2, 78);
            this.percentBookPanel.Name = "percentBookPanel";
            this.percentBookPanel.Size = new System.Drawing.Size(317, 81);
            this.percentBookPanel.TabIndex = 31;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(5, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "אלפי ש\"ח";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(226, 4);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(72, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "אלפי ש\"ח";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // thousandBuy3RTLable
            // 
            this.thousandBuy3RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.thousandBuy3RTLable.Location = new System.Drawing.Point(5, 58);
            this.thousandBuy3RTLable.Name = "thousandBuy3RTLable";
            this.thousandBuy3RTLable.Size = new System.Drawing.Size(72, 14);
            this.thousandBuy3RTLable.TabIndex = 2;
            this.thousandBuy3RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // thousandBuy2RTLable
            // 
            this.thousandBuy2RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.thousandBuy2RTLable.Location = new System.Drawing.Point(5, 39);
            this.thousandBuy2RTLable.Name = "thousandBuy2RTLable";
            this.thousandBuy2RTLable.Size = new System.Drawing.Size(72, 14);
            this.thousandBuy2RTLable.TabIndex = 3;
            this.thousandBuy2RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // thousandBuy1RTLable
            // 
            this.thousandBuy1RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.thousandBuy1RTLable.Location = new System.Drawing.Point(5, 20);
            this.thousandBuy1RTLable.Name = "thousandBuy1RTLable";
            this.thousandBuy1RTLable.Size = new System.Drawing.Size(72, 14);
            this.thousandBuy1RTLable.TabIndex = 4;
            this.thousandBuy1RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // percentBuy3RTLable
            // 
            this.percentBuy3RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.percentBuy3RTLable.Location = new System.Drawing.Point(80, 58);
            this.percentBuy3RTLable.Name = "percentBuy3RTLable";
            this.percentBuy3RTLable.Size = new System.Drawing.Size(70, 14);
            this.percentBuy3RTLable.TabIndex = 5;
            this.percentBuy3RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // percentBuy2RTLable
            // 
            this.percentBuy2RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.percentBuy2RTLable.Location = new System.Drawing.Point(80, 39);
            this.percentBuy2RTLable.Name = "percentBuy2RTLable";
            this.percentBuy2RTLable.Size = new System.Drawing.Size(70, 14);
            this.percentBuy2RTLable.TabIndex = 6;
            this.percentBuy2RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // percentBuy1RTLable
            // 
            this.percentBuy1RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.percentBuy1RTLable.Location = new System.Drawing.Point(80, 20);
            this.percentBuy1RTLable.Name = "percentBuy1RTLable";
            this.percentBuy1RTLable.Size = new System.Drawing.Size(70, 14);
            this.percentBuy1RTLable.TabIndex = 7;
            this.percentBuy1RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // percentSell3RTLable
            // 
            this.percentSell3RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.percentSell3RTLable.Location = new System.Drawing.Point(153, 58);
            this.percentSell3RTLable.Name = "percentSell3RTLable";
            this.percentSell3RTLable.Size = new System.Drawing.Size(70, 14);
            this.percentSell3RTLable.TabIndex = 8;
            this.percentSell3RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // percentSell2RTLable
            // 
            this.percentSell2RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.percentSell2RTLable.Location = new System.Drawing.Point(153, 39);
            this.percentSell2RTLable.Name = "percentSell2RTLable";
            this.percentSell2RTLable.Size = new System.Drawing.Size(70, 14);
            this.percentSell2RTLable.TabIndex = 9;
            this.percentSell2RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // percentSell1RTLable
            // 
            this.percentSell1RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.percentSell1RTLable.Location = new System.Drawing.Point(153, 20);
            this.percentSell1RTLable.Name = "percentSell1RTLable";
            this.percentSell1RTLable.Size = new System.Drawing.Size(70, 14);
            this.percentSell1RTLable.TabIndex = 10;
            this.percentSell1RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // thousandSell3RTLable
            // 
            this.thousandSell3RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.thousandSell3RTLable.Location = new System.Drawing.Point(226, 58);
            this.thousandSell3RTLable.Name = "thousandSell3RTLable";
            this.thousandSell3RTLable.Size = new System.Drawing.Size(72, 14);
            this.thousandSell3RTLable.TabIndex = 11;
            this.thousandSell3RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // thousandSell2RTLable
            // 
            this.thousandSell2RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.thousandSell2RTLable.Location = new System.Drawing.Point(226, 39);
            this.thousandSell2RTLable.Name = "thousandSell2RTLable";
            this.thousandSell2RTLable.Size = new System.Drawing.Size(72, 14);
            this.thousandSell2RTLable.TabIndex = 12;
            this.thousandSell2RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // thousandSell1RTLable
            // 
            this.thousandSell1RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.thousandSell1RTLable.Location = new System.Drawing.Point(226, 20);
            this.thousandSell1RTLable.Name = "thousandSell1RTLable";
            this.thousandSell1RTLable.Size = new System.Drawing.Size(72, 14);
            this.thousandSell1RTLable.TabIndex = 13;
            this.thousandSell1RTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(300, 58);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(13, 14);
            this.label12.TabIndex = 14;
            this.label12.Text = "3";
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(300, 39);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(13, 14);
            this.label13.TabIndex = 15;
            this.label13.Text = "2";
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(300, 20);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(13, 14);
            this.label14.TabIndex = 16;
            this.label14.Text = "1";
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(80, 4);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(70, 13);
            this.label16.TabIndex = 17;
            this.label16.Text = "קניה";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(153, 4);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(70, 13);
            this.label17.TabIndex = 18;
            this.label17.Text = "מכירה";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // warrentCalcPanel
            // 
            this.warrentCalcPanel.BackColor = System.Drawing.Color.Transparent;
            this.warrentCalcPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.warrentCalcPanel.LTControls.Add(this.groupBox2);
            this.warrentCalcPanel.LTControls.Add(this.parmetersGroupBox);
            this.warrentCalcPanel.LTControls.Add(this.calcDataGroupBox);
            this.warrentCalcPanel.Location = new System.Drawing.Point(0, 25);
            this.warrentCalcPanel.Name = "warrentCalcPanel";
            this.warrentCalcPanel.Size = new System.Drawing.Size(517, 231);
            this.warrentCalcPanel.TabIndex = 2;
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.Color.Transparent;
            this.groupBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.groupBox2.LTControls.Add(this.label74);
            this.groupBox2.LTControls.Add(this.label76);
            this.groupBox2.LTControls.Add(this.label70);
            this.groupBox2.LTControls.Add(this.label72);
            this.groupBox2.LTControls.Add(this.baseAssetRateChangeRTLable);
            this.groupBox2.LTControls.Add(this.baseAssetSellRateRTLable);
            this.groupBox2.LTControls.Add(this.baseAssetBuyRateRTLable);
            this.groupBox2.LTControls.Add(this.baseAssetRateRTLable);
            this.groupBox2.LTControls.Add(this.baseAssetReturnRTLable);
            this.groupBox2.LTControls.Add(this.baseAssetNameRTLable);
            this.groupBox2.Location = new System.Drawing.Point(35, 8);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(473, 76);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.Text = "נכס בסיס";
            // 
            // label74
            // 
            this.label74.Location = new System.Drawing.Point(105, 44);
            this.label74.Name = "label74";
            this.label74.Size = new System.Drawing.Size(68, 13);
            this.label74.TabIndex = 10;
            this.label74.Text = "תמורה";
            this.label74.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label76
            // 
            this.label76.Location = new System.Drawing.Point(105, 19);
            this.label76.Name = "label76";
            this.label76.Size = new System.Drawing.Size(68, 13);
            this.label76.TabIndex = 11;
            this.label76.Text = "שינוי בשער";
            this.label76.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label70
            // 
            this.label70.Location = new System.Drawing.Point(310, 44);
            this.label70.Name = "label70";
            this.label70.Size = new System.Drawing.Size(39, 13);
            this.label70.TabIndex = 12;
            this.label70.Text = "מכירה";
            this.label70.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label72
            // 
            this.label72.Location = new System.Drawing.Point(310, 19);
            this.label72.Name = "label72";
            this.label72.Size = new System.Drawing.Size(39, 13);
            this.label72.TabIndex = 13;
            this.label72.Text = "קניה";
            this.label72.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // baseAssetRateChangeRTLable
            // 
            this.baseAssetRateChangeRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.baseAssetRateChangeRTLable.Location = new System.Drawing.Point(24, 19);
            this.baseAssetRateChangeRTLable.Name = "baseAssetRateChangeRTLable";
            this.baseAssetRateChangeRTLable.Size = new System.Drawing.Size(72, 14);
            this.baseAssetRateChangeRTLable.TabIndex = 14;
            this.baseAssetRateChangeRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // baseAssetSellRateRTLable
            // 
            this.baseAssetSellRateRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.baseAssetSellRateRTLable.Location = new System.Drawing.Point(200, 44);
            this.baseAssetSellRateRTLable.Name = "baseAssetSellRateRTLable";
            this.baseAssetSellRateRTLable.Size = new System.Drawing.Size(72, 14);
            this.baseAssetSellRateRTLable.TabIndex = 15;
            this.baseAssetSellRateRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // baseAssetBuyRateRTLable
            // 
            this.baseAssetBuyRateRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.baseAssetBuyRateRTLable.Location = new System.Drawing.Point(200, 19);
            this.baseAssetBuyRateRTLable.Name = "baseAssetBuyRateRTLable";
            this.baseAssetBuyRateRTLable.Size = new System.Drawing.Size(72, 14);
            this.baseAssetBuyRateRTLable.TabIndex = 16;
            this.baseAssetBuyRateRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // baseAssetRateRTLable
            // 
            this.baseAssetRateRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.baseAssetRateRTLable.Location = new System.Drawing.Point(376, 44);
            this.baseAssetRateRTLable.Name = "baseAssetRateRTLable";
            this.baseAssetRateRTLable.Size = new System.Drawing.Size(72, 14);
            this.baseAssetRateRTLable.TabIndex = 17;
            this.baseAssetRateRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // baseAssetReturnRTLable
            // 
            this.baseAssetReturnRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.baseAssetReturnRTLable.Location = new System.Drawing.Point(24, 44);
            this.baseAssetReturnRTLable.Name = "baseAssetReturnRTLable";
            this.baseAssetReturnRTLable.Size = new System.Drawing.Size(72, 14);
            this.baseAssetReturnRTLable.TabIndex = 18;
            this.baseAssetReturnRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // baseAssetNameRTLable
            // 
            this.baseAssetNameRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.baseAssetNameRTLable.Location = new System.Drawing.Point(376, 19);
            this.baseAssetNameRTLable.Name = "baseAssetNameRTLable";
            this.baseAssetNameRTLable.Size = new System.Drawing.Size(72, 14);
            this.baseAssetNameRTLable.TabIndex = 19;
            this.baseAssetNameRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // parmetersGroupBox
            // 
            this.parmetersGroupBox.BackColor = System.Drawing.Color.Transparent;
            this.parmetersGroupBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.parmetersGroupBox.LTControls.Add(this.expiredDateRTLable);
            this.parmetersGroupBox.LTControls.Add(this.standardDeviationRTLable);
            this.parmetersGroupBox.LTControls.Add(this.interestRTLable);
            this.parmetersGroupBox.LTControls.Add(this.label47);
            this.parmetersGroupBox.LTControls.Add(this.label51);
            this.parmetersGroupBox.LTControls.Add(this.label52);
            this.parmetersGroupBox.LTControls.Add(this.indexLinkingRTLable);
            this.parmetersGroupBox.LTControls.Add(this.label56);
            this.parmetersGroupBox.LTControls.Add(this.label54);
            this.parmetersGroupBox.LTControls.Add(this.ExcercisePriceRTLable);
            this.parmetersGroupBox.Location = new System.Drawing.Point(320, 87);
            this.parmetersGroupBox.Name = "parmetersGroupBox";
            this.parmetersGroupBox.Size = new System.Drawing.Size(188, 119);
            this.parmetersGroupBox.TabIndex = 1;
            this.parmetersGroupBox.Text = "פרמטרים";
            // 
            // expiredDateRTLable
            // 
            this.expiredDateRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.expiredDateRTLable.Location = new System.Drawing.Point(15, 90);
            this.expiredDateRTLable.Name = "expiredDateRTLable";
            this.expiredDateRTLable.Size = new System.Drawing.Size(72, 14);
            this.expiredDateRTLable.TabIndex = 10;
            this.expiredDateRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // standardDeviationRTLable
            // 
            this.standardDeviationRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.standardDeviationRTLable.Location = new System.Drawing.Point(15, 71);
            this.standardDeviationRTLable.Name = "standardDeviationRTLable";
            this.standardDeviationRTLable.Size = new System.Drawing.Size(72, 14);
            this.standardDeviationRTLable.TabIndex = 11;
            this.standardDeviationRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // interestRTLable
            // 
            this.interestRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.interestRTLable.Location = new System.Drawing.Point(15, 52);
            this.interestRTLable.Name = "interestRTLable";
            this.interestRTLable.Size = new System.Drawing.Size(72, 14);
            this.interestRTLable.TabIndex = 12;
            this.interestRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label47
            // 
            this.label47.Location = new System.Drawing.Point(97, 14);
            this.label47.Name = "label47";
            this.label47.Size = new System.Drawing.Size(80, 13);
            this.label47.TabIndex = 13;
            this.label47.Text = "מחיר מימוש";
            this.label47.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label51
            // 
            this.label51.Location = new System.Drawing.Point(97, 33);
            this.label51.Name = "label51";
            this.label51.Size = new System.Drawing.Size(80, 13);
            this.label51.TabIndex = 14;
            this.label51.Text = "הצמדה";
            this.label51.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label52
            // 
            this.label52.Location = new System.Drawing.Point(97, 52);
            this.label52.Name = "label52";
            this.label52.Size = new System.Drawing.Size(80, 13);
            this.label52.TabIndex = 15;
            this.label52.Text = "ריבית לחישוב";
            this.label52.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // indexLinkingRTLable
            // 
            this.indexLinkingRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.indexLinkingRTLable.Location = new System.Drawing.Point(15, 33);
            this.indexLinkingRTLable.Name = "indexLinkingRTLable";
            this.indexLinkingRTLable.Size = new System.Drawing.Size(72, 14);
            this.indexLinkingRTLable.TabIndex = 16;
            this.indexLinkingRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label56
            // 
            this.label56.Location = new System.Drawing.Point(97, 71);
            this.label56.Name = "label56";
            this.label56.Size = new System.Drawing.Size(80, 13);
            this.label56.TabIndex = 17;
            this.label56.Text = "ס.תקן לחישוב";
            this.label56.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label54
            // 
            this.label54.Location = new System.Drawing.Point(97, 90);
            this.label54.Name = "label54";
            this.label54.Size = new System.Drawing.Size(80, 13);
            this.label54.TabIndex = 18;
            this.label54.Text = "תאריך פקיעה";
            this.label54.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ExcercisePriceRTLable
            // 
            this.ExcercisePriceRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ExcercisePriceRTLable.Location = new System.Drawing.Point(15, 14);
            this.ExcercisePriceRTLable.Name = "ExcercisePriceRTLable";
            this.ExcercisePriceRTLable.Size = new System.Drawing.Size(72, 14);
            this.ExcercisePriceRTLable.TabIndex = 19;
            this.ExcercisePriceRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // calcDataGroupBox
            // 
            this.calcDataGroupBox.BackColor = System.Drawing.Color.Transparent;
            this.calcDataGroupBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.calcDataGroupBox.LTControls.Add(this.vegaRTLable);
            this.calcDataGroupBox.LTControls.Add(this.rouRTLable);
            this.calcDataGroupBox.LTControls.Add(this.tetaRTLable);
            this.calcDataGroupBox.LTControls.Add(this.gamaRTLable);
            this.calcDataGroupBox.LTControls.Add(this.deltaRTLable);
            this.calcDataGroupBox.LTControls.Add(this.bAndSValueRTLable);
            this.calcDataGroupBox.LTControls.Add(this.naiveValueRTLable);
            this.calcDataGroupBox.LTControls.Add(this.premiumRTLable);
            this.calcDataGroupBox.LTControls.Add(this.balanceYieldRTLable);
            this.calcDataGroupBox.LTControls.Add(this.omegaRTLable);
            this.calcDataGroupBox.LTControls.Add(this.label57);
            this.calcDataGroupBox.LTControls.Add(this.label58);
            this.calcDataGroupBox.LTControls.Add(this.label59);
            this.calcDataGroupBox.LTControls.Add(this.label44);
            this.calcDataGroupBox.LTControls.Add(this.label64);
            this.calcDataGroupBox.LTControls.Add(this.label66);
            this.calcDataGroupBox.LTControls.Add(this.label67);
            this.calcDataGroupBox.LTControls.Add(this.omegaLable);
            this.calcDataGroupBox.LTControls.Add(this.label68);
            this.calcDataGroupBox.LTControls.Add(this.label43);
            this.calcDataGroupBox.LTControls.Add(this.rtLabel94);
            this.calcDataGroupBox.Location = new System.Drawing.Point(35, 87);
            this.calcDataGroupBox.Name = "calcDataGroupBox";
            this.calcDataGroupBox.Size = new System.Drawing.Size(279, 119);
            this.calcDataGroupBox.TabIndex = 2;
            this.calcDataGroupBox.Text = "נתונים מחושבים";
            // 
            // vegaRTLable
            // 
            this.vegaRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.vegaRTLable.Location = new System.Drawing.Point(9, 90);
            this.vegaRTLable.Name = "vegaRTLable";
            this.vegaRTLable.Size = new System.Drawing.Size(64, 14);
            this.vegaRTLable.TabIndex = 20;
            this.vegaRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // rouRTLable
            // 
            this.rouRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.rouRTLable.Location = new System.Drawing.Point(9, 71);
            this.rouRTLable.Name = "rouRTLable";
            this.rouRTLable.Size = new System.Drawing.Size(64, 14);
            this.rouRTLable.TabIndex = 21;
            this.rouRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tetaRTLable
            // 
            this.tetaRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tetaRTLable.Location = new System.Drawing.Point(9, 52);
            this.tetaRTLable.Name = "tetaRTLable";
            this.tetaRTLable.Size = new System.Drawing.Size(64, 14);
            this.tetaRTLable.TabIndex = 22;
            this.tetaRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // gamaRTLable
            // 
            this.gamaRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.gamaRTLable.Location = new System.Drawing.Point(9, 33);
            this.gamaRTLable.Name = "gamaRTLable";
            this.gamaRTLable.Size = new System.Drawing.Size(64, 14);
            this.gamaRTLable.TabIndex = 23;
            this.gamaRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // deltaRTLable
            // 
            this.deltaRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.deltaRTLable.Location = new System.Drawing.Point(9, 14);
            this.deltaRTLable.Name = "deltaRTLable";
            this.deltaRTLable.Size = new System.Drawing.Size(64, 14);
            this.deltaRTLable.TabIndex = 24;
            this.deltaRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // bAndSValueRTLable
            // 
            this.bAndSValueRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.bAndSValueRTLable.Location = new System.Drawing.Point(127, 14);
            this.bAndSValueRTLable.Name = "bAndSValueRTLable";
            this.bAndSValueRTLable.Size = new System.Drawing.Size(63, 14);
            this.bAndSValueRTLable.TabIndex = 25;
            this.bAndSValueRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // naiveValueRTLable
            // 
            this.naiveValueRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.naiveValueRTLable.Location = new System.Drawing.Point(127, 33);
            this.naiveValueRTLable.Name = "naiveValueRTLable";
            this.naiveValueRTLable.Size = new System.Drawing.Size(63, 14);
            this.naiveValueRTLable.TabIndex = 26;
            this.naiveValueRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // premiumRTLable
            // 
            this.premiumRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.premiumRTLable.Location = new System.Drawing.Point(127, 52);
            this.premiumRTLable.Name = "premiumRTLable";
            this.premiumRTLable.Size = new System.Drawing.Size(63, 14);
            this.premiumRTLable.TabIndex = 27;
            this.premiumRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // balanceYieldRTLable
            // 
            this.balanceYieldRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.balanceYieldRTLable.Location = new System.Drawing.Point(127, 71);
            this.balanceYieldRTLable.Name = "balanceYieldRTLable";
            this.balanceYieldRTLable.Size = new System.Drawing.Size(63, 14);
            this.balanceYieldRTLable.TabIndex = 28;
            this.balanceYieldRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // omegaRTLable
            // 
            this.omegaRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.omegaRTLable.Location = new System.Drawing.Point(127, 90);
            this.omegaRTLable.Name = "omegaRTLable";
            this.omegaRTLable.Size = new System.Drawing.Size(63, 14);
            this.omegaRTLable.TabIndex = 29;
            this.omegaRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label57
            // 
            this.label57.Location = new System.Drawing.Point(196, 71);
            this.label57.Name = "label57";
            this.label57.Size = new System.Drawing.Size(74, 13);
            this.label57.TabIndex = 30;
            this.label57.Text = "תשואת איזון";
            this.label57.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label58
            // 
            this.label58.Location = new System.Drawing.Point(196, 52);
            this.label58.Name = "label58";
            this.label58.Size = new System.Drawing.Size(74, 13);
            this.label58.TabIndex = 31;
            this.label58.Text = "פרמיה";
            this.label58.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label59
            // 
            this.label59.Location = new System.Drawing.Point(196, 33);
            this.label59.Name = "label59";
            this.label59.Size = new System.Drawing.Size(74, 13);
            this.label59.TabIndex = 32;
            this.label59.Text = "שווי נאיבי";
            this.label59.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label44
            // 
            this.label44.Location = new System.Drawing.Point(85, 33);
            this.label44.Name = "label44";
            this.label44.Size = new System.Drawing.Size(36, 13);
            this.label44.TabIndex = 33;
            this.label44.Text = "גמא";
            this.label44.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label64
            // 
            this.label64.Location = new System.Drawing.Point(85, 52);
            this.label64.Name = "label64";
            this.label64.Size = new System.Drawing.Size(36, 13);
            this.label64.TabIndex = 34;
            this.label64.Text = "טטא";
            this.label64.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label66
            // 
            this.label66.Location = new System.Drawing.Point(85, 71);
            this.label66.Name = "label66";
            this.label66.Size = new System.Drawing.Size(36, 13);
            this.label66.TabIndex = 35;
            this.label66.Text = "רו";
            this.label66.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label67
            // 
            this.label67.Location = new System.Drawing.Point(85, 90);
            this.label67.Name = "label67";
            this.label67.Size = new System.Drawing.Size(36, 13);
            this.label67.TabIndex = 36;
            this.label67.Text = "וגא";
            this.label67.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // omegaLable
            // 
            this.omegaLable.Location = new System.Drawing.Point(196, 90);
            this.omegaLable.Name = "omegaLable";
            this.omegaLable.Size = new System.Drawing.Size(74, 13);
            this.omegaLable.TabIndex = 37;
            this.omegaLable.Text = "מנוף";
            this.omegaLable.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label68
            // 
            this.label68.Location = new System.Drawing.Point(85, 14);
            this.label68.Name = "label68";
            this.label68.Size = new System.Drawing.Size(36, 13);
            this.label68.TabIndex = 38;
            this.label68.Text = "דלתא";
            this.label68.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label43
            // 
            this.label43.Location = new System.Drawing.Point(196, 14);
            this.label43.Name = "label43";
            this.label43.Size = new System.Drawing.Size(74, 13);
            this.label43.TabIndex = 39;
            this.label43.Text = "שווי BS";
            this.label43.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // rtLabel94
            // 
            this.rtLabel94.Location = new System.Drawing.Point(288, 4);
            this.rtLabel94.Name = "rtLabel94";
            this.rtLabel94.Size = new System.Drawing.Size(0, 14);
            this.rtLabel94.TabIndex = 1;
            this.rtLabel94.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panelRadioButtons
            // 
            this.panelRadioButtons.BackColor = System.Drawing.Color.Transparent;
            this.panelRadioButtons.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelRadioButtons.LTControls.Add(this.borderPanel);

            this.panelRadioButtons.Controls.Add(this.percentRadioButton);
            this.panelRadioButtons.Controls.Add(this.recentRadioButton);
            this.panelRadioButtons.Controls.Add(this.yieldRadioButton);
            this.panelRadioButtons.Controls.Add(this.calcRadioButton);
            this.panelRadioButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelRadioButtons.Location = new System.Drawing.Point(0, 0);
            this.panelRadioButtons.Name = "panelRadioButtons";
            this.panelRadioButtons.Size = new System.Drawing.Size(517, 24);
            this.panelRadioButtons.TabIndex = 1;
            // 
            // borderPanel
            // 
            this.borderPanel.BackColor = System.Drawing.Color.Transparent;
            this.borderPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.borderPanel.Location = new System.Drawing.Point(0, 18);
            this.borderPanel.Name = "borderPanel";
            this.borderPanel.Size = new System.Drawing.Size(515, 4);
            this.borderPanel.TabIndex = 0;
            // 
            // percentRadioButton
            // 
            this.percentRadioButton.Location = new System.Drawing.Point(378, 3);
            this.percentRadioButton.Name = "percentRadioButton";
            this.percentRadioButton.Size = new System.Drawing.Size(50, 18);
            this.percentRadioButton.TabIndex = 2;
            this.percentRadioButton.TabStop = true;
            this.percentRadioButton.Text = "אחוז";
            // 
            // recentRadioButton
            // 
            this.recentRadioButton.Location = new System.Drawing.Point(442, 3);
            this.recentRadioButton.Name = "recentRadioButton";
            this.recentRadioButton.Size = new System.Drawing.Size(56, 18);
            this.recentRadioButton.TabIndex = 3;
            this.recentRadioButton.TabStop = true;
            this.recentRadioButton.Text = "עדכני";
            // 
            // yieldRadioButton
            // 
            this.yieldRadioButton.Location = new System.Drawing.Point(303, 3);
            this.yieldRadioButton.Name = "yieldRadioButton";
            this.yieldRadioButton.Size = new System.Drawing.Size(61, 18);
            this.yieldRadioButton.TabIndex = 4;
            this.yieldRadioButton.TabStop = true;
            this.yieldRadioButton.Text = "תשואה";
            // 
            // calcRadioButton
            // 
            this.calcRadioButton.Location = new System.Drawing.Point(231, 3);
            this.calcRadioButton.Name = "calcRadioButton";
            this.calcRadioButton.Size = new System.Drawing.Size(58, 18);
            this.calcRadioButton.TabIndex = 1;
            this.calcRadioButton.TabStop = true;
            this.calcRadioButton.Text = "חישוב";
            // 
            // LTRTDetailsContinuous
            // 
            this.LTControls.Add(this.panelRadioButtons);
            this.LTControls.Add(this.warrentCalcPanel);
            this.LTControls.Add(this.convBondCalcPanel);
            this.LTControls.Add(this.viewPanel);
            this.Location = new System.Drawing.Point(0, 24);
            this.Name = "LTRTDetailsContinuous";
            this.Size = new System.Drawing.Size(517, 256);
            this.convBondCalcPanel.ResumeLayout(false);
            this.cBondCalcPanel3.ResumeLayout(false);
            this.cBondCalcPanel2.ResumeLayout(false);
            this.cBondCalcPanel2.PerformLayout();
            this.cBondCalcPanel1.ResumeLayout(false);
            this.viewPanel.ResumeLayout(false);
            this.viewPanel.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.yieldRedemptionPanel.ResumeLayout(false);
            this.dealsPanel.ResumeLayout(false);
            this.recentRedemptionPanel.ResumeLayout(false);
            this.recentDataPanel.ResumeLayout(false);
            this.yieldBondDataPanel.ResumeLayout(false);
            this.yieldMKMDataPanel.ResumeLayout(false);
            this.recentBookPanel.ResumeLayout(false);
            this.yieldMkmBookPanel.ResumeLayout(false);
            this.yieldBookPanel.ResumeLayout(false);
            this.percentBookPanel.ResumeLayout(false);
            this.warrentCalcPanel.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.parmetersGroupBox.ResumeLayout(false);
            this.calcDataGroupBox.ResumeLayout(false);
            this.panelRadioButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }


}

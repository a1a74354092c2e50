/*
 * A details panel that shows field values for one selected item in one of two layouts. The two
 * layouts are a rates panel and a bank-trade panel, each docked to fill the same 266 by 151 area.
 * The constructor builds the controls, undocks and anchors the outer LTPanel, adjusts alignment
 * and forwards its drag events to an AceRTControlBase parent. InitializeRTLables binds each
 * LTRTLabel to a field from CoreClient once, and OnClusterChanged chooses the visible layout from
 * the item's sec_type_code value.
 */
using System;
using System.Windows.Forms;
using Aoc.Core;

namespace Solvelin.Ace.UI
{
    [MziControlAttribute("פרטים מטבעות", "פרטים", "__DetailsIcon.png", MziControlUsage.ShowableControl)]
    public class LTRTDetailsCurrencies : LTRTDetailsBase
    {
        /// <summary>
        /// InitializeComponent must run first, because AnchorToTopRight and InitControls both
        /// change controls that it creates.
        /// </summary>
        public LTRTDetailsCurrencies()
        {
            InitializeComponent();
            AnchorToTopRight();
            InitControls();

            // Subscribe to DragEvents
            DragDrop += LTRTDetailsCurrencies_DragDrop;
            DragEnter += LTRTDetailsCurrencies_DragEnter;
            DragLeave += LTRTDetailsCurrencies_DragLeave;
            DragOver += LTRTDetailsCurrencies_DragOver;
        }

        /// <summary>
        /// Runs after the designer code, so these alignments win. label17 and label18 share the x
        /// position and width of sellRTLable and buyRTLable (106 and 16, width 72), so centering
        /// puts them over those value columns as headers.
        /// </summary>
        private void InitControls()
        {
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label113.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label17.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            label18.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            groupBox1.BorderStyle = BorderStyle.FixedSingle;
            groupBox2.BorderStyle = BorderStyle.FixedSingle;
            groupBox6.BorderStyle = BorderStyle.FixedSingle;
        }

        /// <summary>
        /// All four drag handlers follow one pattern: when the direct parent is an
        /// AceRTControlBase, the event goes to DragEventsDispatcher with this control as source.
        /// Under any other parent, the drag is ignored.
        /// </summary>
        private void LTRTDetailsCurrencies_DragOver(object sender, DragEventArgs e)
        {
            var Symbols = Parent as AceRTControlBase;

            if (Symbols != null)
                DragEventsDispatcher.DispatchDragOver(this, Symbols, e);
        }

        private void LTRTDetailsCurrencies_DragLeave(object sender, EventArgs e)
        {
            var Symbols = Parent as AceRTControlBase;

            if (Symbols != null)
                DragEventsDispatcher.DispatchDragLeave(this, Symbols, e);
        }

        private void LTRTDetailsCurrencies_DragEnter(object sender, DragEventArgs e)
        {
            var Symbols = Parent as AceRTControlBase;

            if (Symbols != null)
                DragEventsDispatcher.DispatchDragEnter(this, Symbols, e);
        }

        private void LTRTDetailsCurrencies_DragDrop(object sender, DragEventArgs e)
        {
            var Symbols = Parent as AceRTControlBase;

            if (Symbols != null)
                DragEventsDispatcher.DispatchDragDrop(this, Symbols, e);
        }

        /// <summary>
        /// stockMarketID is bound first, so a non-null Field on it marks the whole set as bound,
        /// and repeated calls return at once.
        /// </summary>
        public override void InitializeRTLables()
        {
            if (stockMarketID.Field != null)
                return;

            //view cb_currency_detail
            stockMarketID.Field = CoreClient.GetFieldInfo("Symbol", "");//got the real symbol
            updateTimeRTLable.Field = CoreClient.GetFieldInfo("UpdateTime", "");
            baseRateRTLabel.Field = CoreClient.GetFieldInfo("Base", "");
            lastRateRTLable.Field = CoreClient.GetFieldInfo("LastTrade", "");
            lastRateChangeRTLable.Field = CoreClient.GetFieldInfo("Change", "");
            lastRatePrecentChangeRTLable.Field = CoreClient.GetFieldInfo("PercentChange", "");

            //----
            lastUpdateRTLable.Field = CoreClient.GetFieldInfo("UpdateTime", "");
            lastRTLable.Field = CoreClient.GetFieldInfo("LastTrade", "");
            highRTLable.Field = CoreClient.GetFieldInfo("High", "");
            lowRTLable.Field = CoreClient.GetFieldInfo("Low", "");
            diffRTLable.Field = CoreClient.GetFieldInfo("ast_known_pcg", "");
            codeRTLable.Field = CoreClient.GetFieldInfo("official_symbol", "");
            buyRTLable.Field = CoreClient.GetFieldInfo("Bid", "");
            sellRTLable.Field = CoreClient.GetFieldInfo("Ask", "");
            // The bottom row of the buy and sell columns shows min_fluctuation and
            // max_fluctuation.
            buyMaxRTLable.Field = CoreClient.GetFieldInfo("min_fluctuation", "");
            sellMaxRTLable.Field = CoreClient.GetFieldInfo("max_fluctuation", "");
        }

        /// <summary>
        /// Undocks LTPanel and gives it the current ClientSize, so this must follow
        /// InitializeComponent, which sets the size. The top and right anchor keeps the panel
        /// against the right edge on resize, and AutoScroll lets the control scroll when it is
        /// narrower or shorter than the panel.
        /// </summary>
        private void AnchorToTopRight()
        {
            LTPanel.Dock = DockStyle.None;
            LTPanel.Size = ClientSize;
            LTPanel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            AutoScroll = true;
        }

        /// <summary>
        /// For an Instrument item, code 20 shows only the rates panel and code 26 only the
        /// bank-trade panel. Any other code, a non-instrument item or a null m_Item leaves the
        /// current visibility unchanged.
        /// </summary>
        protected override void OnClusterChanged()
        {
            base.OnClusterChanged();

            if (m_Item == null) return;

            if (m_Item.ItemType == Aoc.Core.ItemType.Instrument)
            {
                // The field handle is looked up once and cached for later cluster changes.
                if (securityTypeID == null)
                    securityTypeID = CoreClient.GetField("sec_type_code");

                // A null value converts to 0, which matches neither code, and a value that cannot
                // be converted to an integer throws here.
                var securityCodeType = Convert.ToInt32(CoreClient.GetData(m_Item, securityTypeID));

                if (securityCodeType == 20)
                {
                    representiveRatesPanel.Visible = true;
                    bankTradePanel.Visible = false;
                }
                else if (securityCodeType == 26)
                {
                    representiveRatesPanel.Visible = false;
                    bankTradePanel.Visible = true;
                }
            }
        }

        /// <summary>
        /// Layout is suspended while the children are added, and then resumed. In each table, the
        /// value labels sit in rows that line up with their captions: y 0, 19 and 38 in the two
        /// four-column tables, and y 0, 16 and 32 in tableLayoutPanel3, where the first row holds
        /// the column headers.
        /// </summary>
        private void InitializeComponent()
        {
            this.representiveRatesPanel = new LTPanel();
            this.groupBox6 = new LTPanel();
            this.tableLayoutPanel1 = new LTPanel();
            this.label5 = new LTLabel();
            this.lastRateRTLable = new LTRTLabel();
            this.label6 = new LTLabel();
            this.lastRateChangeRTLable = new LTRTLabel();
            this.label7 = new LTLabel();
            this.lastRatePrecentChangeRTLable = new LTRTLabel();
            this.label2 = new LTLabel();
            this.label1 = new LTLabel();
            this.label113 = new LTLabel();
            this.updateTimeRTLable = new LTRTLabel();
            this.stockMarketID = new LTRTLabel();
            this.baseRateRTLabel = new LTRTLabel();
            this.bankTradePanel = new LTPanel();
            this.groupBox2 = new LTPanel();
            this.tableLayoutPanel3 = new LTPanel();
            this.sellMaxRTLable = new LTRTLabel();
            this.label14 = new LTLabel();
            this.label16 = new LTLabel();
            this.label18 = new LTLabel();
            this.sellRTLable = new LTRTLabel();
            this.label17 = new LTLabel();
            this.buyRTLable = new LTRTLabel();
            this.buyMaxRTLable = new LTRTLabel();
            this.groupBox1 = new LTPanel();
            this.tableLayoutPanel2 = new LTPanel();
            this.diffRTLable = new LTRTLabel();
            this.label13 = new LTLabel();
            this.lastUpdateRTLable = new LTRTLabel();
            this.label8 = new LTLabel();
            this.label9 = new LTLabel();
            this.label12 = new LTLabel();
            this.label11 = new LTLabel();
            this.label10 = new LTLabel();
            this.lastRTLable = new LTRTLabel();
            this.codeRTLable = new LTRTLabel();
            this.highRTLable = new LTRTLabel();
            this.lowRTLable = new LTRTLabel();
            this.representiveRatesPanel.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.bankTradePanel.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // representiveRatesPanel
            // 
            this.representiveRatesPanel.BackColor = System.Drawing.Color.Transparent;
            this.representiveRatesPanel.LTControls.Add(this.groupBox6);
            this.representiveRatesPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.representiveRatesPanel.Location = new System.Drawing.Point(0, 0);
            this.representiveRatesPanel.Name = "representiveRatesPanel";
            this.representiveRatesPanel.Size = new System.Drawing.Size(266, 151);
            this.representiveRatesPanel.TabIndex = 0;
            // 
            // groupBox6
            // 
            this.groupBox6.BackColor = System.Drawing.Color.Transparent;
            this.groupBox6.LTControls.Add(this.tableLayoutPanel1);
            this.groupBox6.Location = new System.Drawing.Point(9, 6);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(253, 75);
            this.groupBox6.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.LTControls.Add(this.label5);
            this.tableLayoutPanel1.LTControls.Add(this.lastRateRTLable);
            this.tableLayoutPanel1.LTControls.Add(this.label6);
            this.tableLayoutPanel1.LTControls.Add(this.lastRateChangeRTLable);
            this.tableLayoutPanel1.LTControls.Add(this.label7);
            this.tableLayoutPanel1.LTControls.Add(this.lastRatePrecentChangeRTLable);
            this.tableLayoutPanel1.LTControls.Add(this.label2);
            this.tableLayoutPanel1.LTControls.Add(this.label1);
            this.tableLayoutPanel1.LTControls.Add(this.label113);
            this.tableLayoutPanel1.LTControls.Add(this.updateTimeRTLable);
            this.tableLayoutPanel1.LTControls.Add(this.stockMarketID);
            this.tableLayoutPanel1.LTControls.Add(this.baseRateRTLabel);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(6, 9);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Size = new System.Drawing.Size(242, 58);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(57, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(37, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "שער ";
            // 
            // lastRateRTLable
            // 
            this.lastRateRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lastRateRTLable.ForeColor = System.Drawing.Color.Black;
            this.lastRateRTLable.Location = new System.Drawing.Point(6, 0);
            this.lastRateRTLable.Name = "lastRateRTLable";
            this.lastRateRTLable.Size = new System.Drawing.Size(51, 14);
            this.lastRateRTLable.TabIndex = 1;
            this.lastRateRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(58, 19);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(36, 13);
            this.label6.TabIndex = 2;
            this.label6.Text = "שינוי";
            // 
            // lastRateChangeRTLable
            // 
            this.lastRateChangeRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lastRateChangeRTLable.ForeColor = System.Drawing.Color.Black;
            this.lastRateChangeRTLable.Location = new System.Drawing.Point(6, 19);
            this.lastRateChangeRTLable.Name = "lastRateChangeRTLable";
            this.lastRateChangeRTLable.Size = new System.Drawing.Size(51, 14);
            this.lastRateChangeRTLable.TabIndex = 3;
            this.lastRateChangeRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(57, 38);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(37, 14);
            this.label7.TabIndex = 4;
            this.label7.Text = "%ש.ב";
            // 
            // lastRatePrecentChangeRTLable
            // 
            this.lastRatePrecentChangeRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lastRatePrecentChangeRTLable.ForeColor = System.Drawing.Color.Black;
            this.lastRatePrecentChangeRTLable.Location = new System.Drawing.Point(6, 38);
            this.lastRatePrecentChangeRTLable.Name = "lastRatePrecentChangeRTLable";
            this.lastRatePrecentChangeRTLable.Size = new System.Drawing.Size(51, 14);
            this.lastRatePrecentChangeRTLable.TabIndex = 5;
            this.lastRatePrecentChangeRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(171, 19);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(71, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "שער בסיס";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(171, 38);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "עדכון אחרון";
            // 
            // label113
            // 
            this.label113.Location = new System.Drawing.Point(171, 0);
            this.label113.Name = "label113";
            this.label113.Size = new System.Drawing.Size(71, 13);
            this.label113.TabIndex = 8;
            this.label113.Text = "מספר בורסה";
            // 
            // updateTimeRTLable
            // 
            this.updateTimeRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.updateTimeRTLable.ForeColor = System.Drawing.Color.Black;
            this.updateTimeRTLable.Location = new System.Drawing.Point(94, 38);
            this.updateTimeRTLable.Name = "updateTimeRTLable";
            this.updateTimeRTLable.Size = new System.Drawing.Size(76, 14);
            this.updateTimeRTLable.TabIndex = 9;
            this.updateTimeRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // stockMarketID
            // 
            this.stockMarketID.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.stockMarketID.ForeColor = System.Drawing.Color.Black;
            this.stockMarketID.Location = new System.Drawing.Point(94, 0);
            this.stockMarketID.Name = "stockMarketID";
            this.stockMarketID.Size = new System.Drawing.Size(76, 14);
            this.stockMarketID.TabIndex = 10;
            this.stockMarketID.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // baseRateRTLabel
            // 
            this.baseRateRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.baseRateRTLabel.ForeColor = System.Drawing.Color.Black;
            this.baseRateRTLabel.Location = new System.Drawing.Point(94, 19);
            this.baseRateRTLabel.Name = "baseRateRTLabel";
            this.baseRateRTLabel.Size = new System.Drawing.Size(76, 14);
            this.baseRateRTLabel.TabIndex = 11;
            this.baseRateRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // bankTradePanel
            // 
            this.bankTradePanel.BackColor = System.Drawing.Color.Transparent;
            this.bankTradePanel.LTControls.Add(this.groupBox1);
            this.bankTradePanel.LTControls.Add(this.groupBox2);
            this.bankTradePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bankTradePanel.Location = new System.Drawing.Point(0, 0);
            this.bankTradePanel.Name = "bankTradePanel";
            this.bankTradePanel.Size = new System.Drawing.Size(266, 151);
            this.bankTradePanel.TabIndex = 1;
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.Color.Transparent;
            this.groupBox2.LTControls.Add(this.tableLayoutPanel3);
            this.groupBox2.Location = new System.Drawing.Point(7, 82);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(255, 63);
            this.groupBox2.TabIndex = 0;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.LTControls.Add(this.sellMaxRTLable);
            this.tableLayoutPanel3.LTControls.Add(this.label14);
            this.tableLayoutPanel3.LTControls.Add(this.label16);
            this.tableLayoutPanel3.LTControls.Add(this.label18);
            this.tableLayoutPanel3.LTControls.Add(this.sellRTLable);
            this.tableLayoutPanel3.LTControls.Add(this.label17);
            this.tableLayoutPanel3.LTControls.Add(this.buyRTLable);
            this.tableLayoutPanel3.LTControls.Add(this.buyMaxRTLable);
            this.tableLayoutPanel3.Location = new System.Drawing.Point(21, 9);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.Size = new System.Drawing.Size(226, 48);
            this.tableLayoutPanel3.TabIndex = 0;
            // 
            // sellMaxRTLable
            // 
            this.sellMaxRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sellMaxRTLable.ForeColor = System.Drawing.Color.Black;
            this.sellMaxRTLable.Location = new System.Drawing.Point(106, 32);
            this.sellMaxRTLable.Name = "sellMaxRTLable";
            this.sellMaxRTLable.Size = new System.Drawing.Size(72, 14);
            this.sellMaxRTLable.TabIndex = 0;
            this.sellMaxRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(202, 32);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(21, 13);
            this.label14.TabIndex = 1;
            this.label14.Text = "סל";
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(202, 16);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(21, 13);
            this.label16.TabIndex = 2;
            this.label16.Text = "$";
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(16, 0);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(72, 13);
            this.label18.TabIndex = 3;
            this.label18.Text = "קניה";
            // 
            // sellRTLable
            // 
            this.sellRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sellRTLable.ForeColor = System.Drawing.Color.Black;
            this.sellRTLable.Location = new System.Drawing.Point(106, 16);
            this.sellRTLable.Name = "sellRTLable";
            this.sellRTLable.Size = new System.Drawing.Size(72, 14);
            this.sellRTLable.TabIndex = 4;
            this.sellRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(106, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(72, 13);
            this.label17.TabIndex = 5;
            this.label17.Text = "מכירה";
            // 
            // buyRTLable
            // 
            this.buyRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.buyRTLable.ForeColor = System.Drawing.Color.Black;
            this.buyRTLable.Location = new System.Drawing.Point(16, 16);
            this.buyRTLable.Name = "buyRTLable";
            this.buyRTLable.Size = new System.Drawing.Size(72, 14);
            this.buyRTLable.TabIndex = 6;
            this.buyRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // buyMaxRTLable
            // 
            this.buyMaxRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.buyMaxRTLable.ForeColor = System.Drawing.Color.Black;
            this.buyMaxRTLable.Location = new System.Drawing.Point(16, 32);
            this.buyMaxRTLable.Name = "buyMaxRTLable";
            this.buyMaxRTLable.Size = new System.Drawing.Size(72, 14);
            this.buyMaxRTLable.TabIndex = 7;
            this.buyMaxRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.LTControls.Add(this.tableLayoutPanel2);
            this.groupBox1.Location = new System.Drawing.Point(7, 1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(254, 80);
            this.groupBox1.TabIndex = 1;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.LTControls.Add(this.diffRTLable);
            this.tableLayoutPanel2.LTControls.Add(this.label13);
            this.tableLayoutPanel2.LTControls.Add(this.lastUpdateRTLable);
            this.tableLayoutPanel2.LTControls.Add(this.label8);
            this.tableLayoutPanel2.LTControls.Add(this.label9);
            this.tableLayoutPanel2.LTControls.Add(this.label12);
            this.tableLayoutPanel2.LTControls.Add(this.label11);
            this.tableLayoutPanel2.LTControls.Add(this.label10);
            this.tableLayoutPanel2.LTControls.Add(this.lastRTLable);
            this.tableLayoutPanel2.LTControls.Add(this.codeRTLable);
            this.tableLayoutPanel2.LTControls.Add(this.highRTLable);
            this.tableLayoutPanel2.LTControls.Add(this.lowRTLable);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(7, 11);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.Size = new System.Drawing.Size(242, 58);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // diffRTLable
            // 
            this.diffRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.diffRTLable.ForeColor = System.Drawing.Color.Black;
            this.diffRTLable.Location = new System.Drawing.Point(90, 38);
            this.diffRTLable.Name = "diffRTLable";
            this.diffRTLable.Size = new System.Drawing.Size(75, 14);
            this.diffRTLable.TabIndex = 0;
            this.diffRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(163, 38);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(76, 13);
            this.label13.TabIndex = 1;
            this.label13.Text = "שינוי";
            // 
            // lastUpdateRTLable
            // 
            this.lastUpdateRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lastUpdateRTLable.ForeColor = System.Drawing.Color.Black;
            this.lastUpdateRTLable.Location = new System.Drawing.Point(90, 0);
            this.lastUpdateRTLable.Name = "lastUpdateRTLable";
            this.lastUpdateRTLable.Size = new System.Drawing.Size(75, 14);
            this.lastUpdateRTLable.TabIndex = 2;
            this.lastUpdateRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(167, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(72, 13);
            this.label8.TabIndex = 3;
            this.label8.Text = "עדכון אחרון";
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(163, 19);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(76, 13);
            this.label9.TabIndex = 4;
            this.label9.Text = "שער אחרון";
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(59, 19);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(32, 13);
            this.label12.TabIndex = 5;
            this.label12.Text = "גבוה";
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(59, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(32, 13);
            this.label11.TabIndex = 6;
            this.label11.Text = "קוד";
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(59, 38);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(32, 13);
            this.label10.TabIndex = 7;
            this.label10.Text = "נמוך";
            // 
            // lastRTLable
            // 
            this.lastRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lastRTLable.ForeColor = System.Drawing.Color.Black;
            this.lastRTLable.Location = new System.Drawing.Point(90, 19);
            this.lastRTLable.Name = "lastRTLable";
            this.lastRTLable.Size = new System.Drawing.Size(75, 14);
            this.lastRTLable.TabIndex = 8;
            this.lastRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // codeRTLable
            // 
            this.codeRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.codeRTLable.ForeColor = System.Drawing.Color.Black;
            this.codeRTLable.Location = new System.Drawing.Point(0, 0);
            this.codeRTLable.Name = "codeRTLable";
            this.codeRTLable.Size = new System.Drawing.Size(57, 14);
            this.codeRTLable.TabIndex = 9;
            this.codeRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // highRTLable
            // 
            this.highRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.highRTLable.ForeColor = System.Drawing.Color.Black;
            this.highRTLable.Location = new System.Drawing.Point(0, 19);
            this.highRTLable.Name = "highRTLable";
            this.highRTLable.Size = new System.Drawing.Size(57, 14);
            this.highRTLable.TabIndex = 10;
            this.highRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lowRTLable
            // 
            this.lowRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lowRTLable.ForeColor = System.Drawing.Color.Black;
            this.lowRTLable.Location = new System.Drawing.Point(0, 38);
            this.lowRTLable.Name = "lowRTLable";
            this.lowRTLable.Size = new System.Drawing.Size(57, 14);
            this.lowRTLable.TabIndex = 11;
            this.lowRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Details
            // 
            LTControls.Add(this.representiveRatesPanel);
            LTControls.Add(this.bankTradePanel);
            this.MinimumSize = new System.Drawing.Size(266, 151);
            this.Name = "LTRTDetailsCurrencies";
            this.Size = new System.Drawing.Size(266, 151);
            this.representiveRatesPanel.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.bankTradePanel.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The components container is disposed only on an explicit Dispose call, not from
        /// finalization, and the base class always runs its own disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Fields

        /// <summary>
        /// Cached field for sec_type_code, filled the first time OnClusterChanged sees an
        /// instrument.
        /// </summary>
        private Aoc.Core.Field securityTypeID;

        #region Initializer Comp
        private System.ComponentModel.IContainer components;

        //instruments - general data
        private LTPanel representiveRatesPanel;
        private LTPanel groupBox6;
        private LTPanel tableLayoutPanel1;
        private LTRTLabel lastRatePrecentChangeRTLable;
        private LTRTLabel lastRateChangeRTLable;
        private LTRTLabel lastRateRTLable;
        private LTRTLabel updateTimeRTLable;

        private LTLabel label1;
        private LTLabel label5;
        private LTLabel label6;
        private LTLabel label7;

        private LTLabel label2;
        private LTLabel label113;
        private LTRTLabel stockMarketID;
        private LTRTLabel baseRateRTLabel;

        //instruments - select the symbol and get data
        private LTPanel bankTradePanel;
        private LTPanel groupBox2;
        private LTPanel tableLayoutPanel3;
        /// <summary>
        /// The Max labels form the bottom row of the sell and buy columns in tableLayoutPanel3.
        /// </summary>
        private LTRTLabel sellMaxRTLable;
        private LTLabel label14;
        private LTLabel label16;
        private LTLabel label18;
        private LTRTLabel sellRTLable;
        private LTLabel label17;
        private LTRTLabel buyRTLable;
        private LTRTLabel buyMaxRTLable;
        private LTPanel groupBox1;
        private LTPanel tableLayoutPanel2;
        private LTRTLabel diffRTLable;
        private LTLabel label13;
        private LTRTLabel lastUpdateRTLable;
        private LTLabel label8;
        private LTLabel label9;
        private LTLabel label12;
        private LTLabel label11;
        private LTLabel label10;
        private LTRTLabel lastRTLable;
        private LTRTLabel codeRTLable;
        private LTRTLabel highRTLable;
        private LTRTLabel lowRTLable;

        #endregion

        #endregion
    }
}

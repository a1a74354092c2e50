/*
 * A Windows Forms details panel that shows live quote fields for one foreign security. The
 * constructor builds the layout, then pins the inherited panel to the top-right corner, then binds
 * each live label to a named field through CoreClient.GetFieldInfo, and finally wires the drag
 * events. This control does not handle drag events itself: when its parent is an AceRTControlBase,
 * it passes each one to that parent through DragEventsDispatcher.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Aoc.Core;
using Easychart.Finance;
using Solvelin.Ace.CL.DragDrop;

namespace Solvelin.Ace.UI
{
    [MziControlAttribute("פרטים לנייר חו\"ל", " הצגת פרטים לנייר ", "__DetailsIcon.png", MziControlUsage.Fix)]
    public class LTRTDetailsForeign : LTRTDetailsBase
    {
        Field securityTypeIDField;

        private LTPanel representiveRatesPanel;
        private LTLabel label1;
        private LTRTLabel updateTimeRTLable;
        private LTLabel label113;
        private LTRTLabel stockMarketID;
        private LTLabel label11;
        private LTRTLabel codeRTLable;
        private LTPanel groupBox6;
        private LTPanel groupBox1;
        private LTLabel label8;
        private LTRTLabel lastRateRTLable;
        private LTRTLabel lastRatePrecentChangeRTLable;
        private LTLabel label7;
        private LTLabel label6;
        private LTRTLabel lastRateChangeRTLable;
        private LTLabel label5;
        private LTRTLabel openRTLable;
        private LTRTLabel buyRTLable;
        private LTRTLabel sellRTLable;
        private LTLabel label3;
        private LTLabel label2;
        private LTRTLabel baseRateRTLabel;
        private LTLabel label12;
        private LTRTLabel highRTLable;
        private LTLabel label10;
        private LTRTLabel lowRTLable;
        private LTLabel label4;
        private LTLabel label15;
        private LTRTLabel volumeRTLable;

        public LTRTDetailsForeign()
        {
            // InitializeComponent must run first, because the two calls after it use labels and
            // panels that only exist once it has built them.
            InitializeComponent();
            AnchorToTopRight();
            InitializeRTLables();

            this.DragDrop += new DragEventHandler(RTDetailsForeign_DragDrop);
            this.DragEnter += new DragEventHandler(RTDetailsForeign_DragEnter);
            this.DragLeave += new EventHandler(RTDetailsForeign_DragLeave);
            this.DragOver += new DragEventHandler(RTDetailsForeign_DragOver);

            groupBox1.BorderStyle = BorderStyle.FixedSingle;
            groupBox6.BorderStyle = BorderStyle.FixedSingle;
            representiveRatesPanel.BorderStyle = BorderStyle.FixedSingle;

        }


        /// <summary>
        /// The panel is undocked before it is resized, because a docked panel takes its size from
        /// its container. After that it keeps its construction-time size, and the Top|Right anchor
        /// holds it at that corner when the control is resized; AutoScroll lets the user reach
        /// content that no longer fits.
        /// </summary>
        private void AnchorToTopRight()
        {
            LTPanel.Dock = DockStyle.None;
            LTPanel.Size = this.ClientSize;

            LTPanel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            AutoScroll = true;
        }


        /// <summary>
        /// When the control is not hosted in an AceRTControlBase, the event is not dispatched. The
        /// same rule holds for the three drag handlers below.
        /// </summary>
        private void RTDetailsForeign_DragOver(object sender, DragEventArgs e)
        {
            AceRTControlBase parentObj = this.Parent as AceRTControlBase;
            if (parentObj != null)
            {
                DragEventsDispatcher.DispatchDragOver(this, parentObj, e);
            }
        }

        private void RTDetailsForeign_DragLeave(object sender, EventArgs e)
        {
            AceRTControlBase parentObj = this.Parent as AceRTControlBase;
            if (parentObj != null)
            {
                DragEventsDispatcher.DispatchDragLeave(this, parentObj, e);
            }
        }

        private void RTDetailsForeign_DragEnter(object sender, DragEventArgs e)
        {
            AceRTControlBase parentObj = this.Parent as AceRTControlBase;
            if (parentObj != null)
            {
                DragEventsDispatcher.DispatchDragEnter(this, parentObj, e);
            }
        }

        private void RTDetailsForeign_DragDrop(object sender, DragEventArgs e)
        {
            AceRTControlBase parentObj = this.Parent as AceRTControlBase;
            if (parentObj != null)
            {
                DragEventsDispatcher.DispatchDragDrop(this, parentObj, e);
            }
        }

        /// <summary>
        /// The method is public and overridable, so it may be called more than once. stockMarketID
        /// is the first label bound, which makes its Field the marker that the labels are already
        /// set up, so a repeat call changes nothing.
        /// </summary>
        public override void InitializeRTLables()
        {
            //only initialize once
            if (stockMarketID.Field != null) return;

            stockMarketID.Field = CoreClient.GetFieldInfo("symbol", "");

            updateTimeRTLable.Field = CoreClient.GetFieldInfo("UpdateTime", "");

            baseRateRTLabel.Field = CoreClient.GetFieldInfo("Base", "");
            lastRateRTLable.Field = CoreClient.GetFieldInfo("LastTrade", "");
            lastRateChangeRTLable.Field = CoreClient.GetFieldInfo("Change", "");
            lastRatePrecentChangeRTLable.Field = CoreClient.GetFieldInfo("PercentChange", "");
            highRTLable.Field = CoreClient.GetFieldInfo("High", "");
            lowRTLable.Field = CoreClient.GetFieldInfo("Low", "");
            codeRTLable.Field = CoreClient.GetFieldInfo("official_symbol", "");

            buyRTLable.Field = CoreClient.GetFieldInfo("Bid", "");
            sellRTLable.Field = CoreClient.GetFieldInfo("Ask", "");
            openRTLable.Field = CoreClient.GetFieldInfo("Open", "");
            volumeRTLable.Field = CoreClient.GetFieldInfo("Volume", "");
        }

        /// <summary>
        /// This builds the fixed-pixel layout. The three LTPanels suspend layout while their
        /// children are added and resume without forcing a pass. The control's MinimumSize of
        /// 347x170 matches the inner panel, so the coordinates below are never squeezed.
        /// </summary>
        private void InitializeComponent()
        {
            representiveRatesPanel = new LTPanel();
            label8 = new LTLabel();
            volumeRTLable = new LTRTLabel();
            groupBox1 = new LTPanel();
            label1 = new LTLabel();
            updateTimeRTLable = new LTRTLabel();
            label11 = new LTLabel();
            codeRTLable = new LTRTLabel();
            label113 = new LTLabel();
            stockMarketID = new LTRTLabel();
            groupBox6 = new LTPanel();
            lastRateRTLable = new LTRTLabel();
            lastRatePrecentChangeRTLable = new LTRTLabel();
            label7 = new LTLabel();
            label6 = new LTLabel();
            lastRateChangeRTLable = new LTRTLabel();
            label5 = new LTLabel();
            openRTLable = new LTRTLabel();
            buyRTLable = new LTRTLabel();
            sellRTLable = new LTRTLabel();
            label3 = new LTLabel();
            label2 = new LTLabel();
            baseRateRTLabel = new LTRTLabel();
            label12 = new LTLabel();
            highRTLable = new LTRTLabel();
            label10 = new LTLabel();
            lowRTLable = new LTRTLabel();
            label4 = new LTLabel();
            label15 = new LTLabel();
            representiveRatesPanel.SuspendLayout();
            groupBox1.SuspendLayout();
            groupBox6.SuspendLayout();
            this.SuspendLayout();
            // 
            // representiveRatesPanel
            // 
            representiveRatesPanel.LTControls.Add(label8);
            representiveRatesPanel.LTControls.Add(volumeRTLable);
            representiveRatesPanel.LTControls.Add(groupBox1);
            representiveRatesPanel.LTControls.Add(label1);
            representiveRatesPanel.LTControls.Add(updateTimeRTLable);
            representiveRatesPanel.LTControls.Add(label11);
            representiveRatesPanel.LTControls.Add(codeRTLable);
            representiveRatesPanel.LTControls.Add(label113);
            representiveRatesPanel.LTControls.Add(stockMarketID);
            representiveRatesPanel.LTControls.Add(groupBox6);
            representiveRatesPanel.Dock = DockStyle.Fill;
            representiveRatesPanel.Location = new Point(0, 0);
            representiveRatesPanel.Name = "representiveRatesPanel";
            representiveRatesPanel.Size = new Size(347, 170);
            representiveRatesPanel.TabIndex = 0;
            // 
            // label8
            // 
            label8.Location = new Point(104, 48);
            label8.Name = "label8";
            label8.Size = new Size(72, 13);
            label8.TabIndex = 0;
            label8.Text = "מחזור";
            label8.TextAlign = ContentAlignment.MiddleRight;
            // 
            // volumeRTLable
            // 
            volumeRTLable.BorderStyle = BorderStyle.Fixed3D;
            volumeRTLable.ForeColor = Color.Black;
            volumeRTLable.Location = new Point(28, 47);
            volumeRTLable.Name = "volumeRTLable";
            volumeRTLable.Size = new Size(72, 14);
            volumeRTLable.TabIndex = 1;
            volumeRTLable.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // groupBox1
            // 
            groupBox1.BackColor = Color.Transparent;
            groupBox1.LTControls.Add(lastRateRTLable);
            groupBox1.LTControls.Add(lastRatePrecentChangeRTLable);
            groupBox1.LTControls.Add(label7);
            groupBox1.LTControls.Add(label6);
            groupBox1.LTControls.Add(lastRateChangeRTLable);
            groupBox1.LTControls.Add(label5);
            groupBox1.Location = new Point(7, 63);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(170, 101);
            groupBox1.TabIndex = 2;
            groupBox1.Text = "אחרון";
            // 
            // label1
            // 
            label1.Location = new Point(104, 28);
            label1.Name = "label1";
            label1.Size = new Size(72, 14);
            label1.TabIndex = 3;
            label1.Text = "עדכון אחרון";
            label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // updateTimeRTLable
            // 
            updateTimeRTLable.BorderStyle = BorderStyle.Fixed3D;
            updateTimeRTLable.Location = new Point(28, 28);
            updateTimeRTLable.Name = "updateTimeRTLable";
            updateTimeRTLable.Size = new Size(72, 14);
            updateTimeRTLable.TabIndex = 4;
            updateTimeRTLable.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label11
            // 
            label11.Location = new Point(104, 9);
            label11.Name = "label11";
            label11.Size = new Size(72, 14);
            label11.TabIndex = 5;
            label11.Text = "שם בורסה";
            label11.TextAlign = ContentAlignment.MiddleRight;
            // 
            // codeRTLable
            // 
            codeRTLable.BorderStyle = BorderStyle.Fixed3D;
            codeRTLable.Location = new Point(28, 9);
            codeRTLable.Name = "codeRTLable";
            codeRTLable.Size = new Size(72, 14);
            codeRTLable.TabIndex = 6;
            codeRTLable.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label113
            // 
            label113.Location = new Point(275, 9);
            label113.Name = "label113";
            label113.Size = new Size(72, 14);
            label113.TabIndex = 7;
            label113.Text = "מספר בורסה";
            label113.TextAlign = ContentAlignment.MiddleRight;
            // 
            // stockMarketID
            // 
            stockMarketID.BorderStyle = BorderStyle.Fixed3D;
            stockMarketID.Location = new Point(186, 9);
            stockMarketID.Name = "stockMarketID";
            stockMarketID.Size = new Size(89, 14);
            stockMarketID.TabIndex = 8;
            stockMarketID.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // groupBox6
            // 
            groupBox6.BackColor = Color.Transparent;
            groupBox6.LTControls.Add(openRTLable);
            groupBox6.LTControls.Add(buyRTLable);
            groupBox6.LTControls.Add(sellRTLable);
            groupBox6.LTControls.Add(label3);
            groupBox6.LTControls.Add(label2);
            groupBox6.LTControls.Add(baseRateRTLabel);
            groupBox6.LTControls.Add(label12);
            groupBox6.LTControls.Add(highRTLable);
            groupBox6.LTControls.Add(label10);
            groupBox6.LTControls.Add(lowRTLable);
            groupBox6.LTControls.Add(label4);
            groupBox6.LTControls.Add(label15);
            groupBox6.Location = new Point(182, 29);
            groupBox6.Name = "groupBox6";
            groupBox6.Size = new Size(159, 135);
            groupBox6.TabIndex = 9;
            groupBox6.Text = "שער";
            // 
            // lastRateRTLable
            // 
            lastRateRTLable.BorderStyle = BorderStyle.Fixed3D;
            lastRateRTLable.ForeColor = Color.Black;
            lastRateRTLable.Location = new Point(11, 20);
            lastRateRTLable.Name = "lastRateRTLable";
            lastRateRTLable.Size = new Size(71, 14);
            lastRateRTLable.TabIndex = 6;
            lastRateRTLable.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lastRatePrecentChangeRTLable
            // 
            lastRatePrecentChangeRTLable.BorderStyle = BorderStyle.Fixed3D;
            lastRatePrecentChangeRTLable.Location = new Point(11, 66);
            lastRatePrecentChangeRTLable.Name = "lastRatePrecentChangeRTLable";
            lastRatePrecentChangeRTLable.Size = new Size(71, 14);
            lastRatePrecentChangeRTLable.TabIndex = 7;
            lastRatePrecentChangeRTLable.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label7
            // 
            label7.Location = new Point(88, 66);
            label7.Name = "label7";
            label7.Size = new Size(71, 14);
            label7.TabIndex = 8;
            label7.Text = "שינוי באחוז";
            label7.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            label6.Location = new Point(88, 43);
            label6.Name = "label6";
            label6.Size = new Size(71, 14);
            label6.TabIndex = 9;
            label6.Text = "שינוי";
            label6.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lastRateChangeRTLable
            // 
            lastRateChangeRTLable.BorderStyle = BorderStyle.Fixed3D;
            lastRateChangeRTLable.Location = new Point(11, 43);
            lastRateChangeRTLable.Name = "lastRateChangeRTLable";
            lastRateChangeRTLable.Size = new Size(71, 14);
            lastRateChangeRTLable.TabIndex = 10;
            lastRateChangeRTLable.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label5
            // 
            label5.Location = new Point(88, 20);
            label5.Name = "label5";
            label5.Size = new Size(71, 14);
            label5.TabIndex = 11;
            label5.Text = "שער";
            label5.TextAlign = ContentAlignment.MiddleRight;
            // 
            // openRTLable
            // 
            openRTLable.BorderStyle = BorderStyle.Fixed3D;
            openRTLable.Location = new Point(11, 103);
            openRTLable.Name = "openRTLable";
            openRTLable.Size = new Size(72, 14);
            openRTLable.TabIndex = 12;
            openRTLable.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // buyRTLable
            // 
            buyRTLable.BorderStyle = BorderStyle.Fixed3D;
            buyRTLable.Location = new Point(11, 52);
            buyRTLable.Name = "buyRTLable";
            buyRTLable.Size = new Size(72, 14);
            buyRTLable.TabIndex = 13;
            buyRTLable.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // sellRTLable
            // 
            sellRTLable.BorderStyle = BorderStyle.Fixed3D;
            sellRTLable.Location = new Point(11, 35);
            sellRTLable.Name = "sellRTLable";
            sellRTLable.Size = new Size(72, 14);
            sellRTLable.TabIndex = 14;
            sellRTLable.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label3
            // 
            label3.Location = new Point(89, 35);
            label3.Name = "label3";
            label3.Size = new Size(58, 14);
            label3.TabIndex = 15;
            label3.Text = "מכירה";
            label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            label2.Location = new Point(89, 18);
            label2.Name = "label2";
            label2.Size = new Size(58, 14);
            label2.TabIndex = 16;
            label2.Text = "בסיס";
            label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // baseRateRTLabel
            // 
            baseRateRTLabel.BorderStyle = BorderStyle.Fixed3D;
            baseRateRTLabel.Location = new Point(11, 18);
            baseRateRTLabel.Name = "baseRateRTLabel";
            baseRateRTLabel.Size = new Size(72, 14);
            baseRateRTLabel.TabIndex = 17;
            baseRateRTLabel.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label12
            // 
            label12.Location = new Point(89, 69);
            label12.Name = "label12";
            label12.Size = new Size(58, 14);
            label12.TabIndex = 18;
            label12.Text = "גבוה";
            label12.TextAlign = ContentAlignment.MiddleRight;
            // 
            // highRTLable
            // 
            highRTLable.BorderStyle = BorderStyle.Fixed3D;
            highRTLable.Location = new Point(11, 69);
            highRTLable.Name = "highRTLable";
            highRTLable.Size = new Size(72, 14);
            highRTLable.TabIndex = 19;
            highRTLable.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label10
            // 
            label10.Location = new Point(89, 86);
            label10.Name = "label10";
            label10.Size = new Size(58, 13);
            label10.TabIndex = 20;
            label10.Text = "נמוך";
            label10.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lowRTLable
            // 
            lowRTLable.BorderStyle = BorderStyle.Fixed3D;
            lowRTLable.Location = new Point(11, 86);
            lowRTLable.Name = "lowRTLable";
            lowRTLable.Size = new Size(72, 14);
            lowRTLable.TabIndex = 21;
            lowRTLable.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label4
            // 
            label4.Location = new Point(89, 52);
            label4.Name = "label4";
            label4.Size = new Size(58, 14);
            label4.TabIndex = 22;
            label4.Text = "קניה";
            label4.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label15
            // 
            label15.Location = new Point(89, 103);
            label15.Name = "label15";
            label15.Size = new Size(58, 14);
            label15.TabIndex = 23;
            label15.Text = "פתיחה";
            label15.TextAlign = ContentAlignment.MiddleRight;
            // 
            // LTRTDetailsForeign
            // 
            this.LTControls.Add(representiveRatesPanel);
            this.MinimumSize = new Size(347, 170);
            this.Name = "LTRTDetailsForeign";
            this.Size = new Size(347, 170);
            representiveRatesPanel.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            groupBox6.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

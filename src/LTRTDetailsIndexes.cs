/*
 * Shows index data in a fixed grid of eight live value labels, each beside a static Hebrew
 * caption, inside a bordered inner panel. The constructor builds the layout, moves the outer panel
 * to a top-right anchored position and wires the four drag events. InitializeRTLables binds the
 * live labels to core fields a single time. The drag handlers pass each drag event up to the
 * parent control when that parent is an AceRTControlBase.
 */
using System;
using System.Drawing;
using Solvelin.Ace.UI;

using Aoc.Core.Display;

using Mzi.UIControls;
using Solvelin.Ace.UI.GenUNMessages;
using System.Web.Management;

namespace Solvelin.Ace.UI
{
    [MziControl("פרטים למדדים", "הצגת פרטים לנייר מסוג מדדים ", "__DetailsIcon.png", MziControlUsage.Application)]
	public class LTRTDetailsIndexes : LTRTDetailsBase
	{
        #region Designer

        /// <summary>
        /// Fills this control and holds groupBox6, which contains every label; InitializeComponent
        /// sizes them 323x125 and 321x123.
        /// </summary>
        private LTPanel indexPanel;
        /// <summary>
        /// These eight RT labels show live values only after InitializeRTLables assigns their
        /// Field.
        /// </summary>
        private LTRTLabel lastRatePrecentChangeRTLable;
        private LTRTLabel lowRateRTLable;
        private LTRTLabel lastRateChangeRTLable;
        private LTRTLabel highRateRTLable;
        private LTRTLabel lastRateRTLable;
        private LTRTLabel openRateRTLable;
        private LTRTLabel updateTimeRTLable;
        /// <summary>
        /// Static captions at x 86 and 240, each placed just right of the value label it names.
        /// </summary>
        private LTLabel label1;
        private LTRTLabel baseRateRTLabel;
        private LTLabel label113;
        private LTLabel label2;
        private LTLabel label3;
        private LTLabel label4;
        private LTLabel label5;
        private LTLabel label6;
        private LTLabel label7;
        private LTPanel groupBox6;

        #endregion
		#region Constructor
		public LTRTDetailsIndexes()
		{
            InitializeComponent();
			
			// Must follow InitializeComponent, which creates the controls this rearranges; it
			// replaces the designer's Fill docking of the panel.
			AnchorToTopRight();
            this.DragDrop += new System.Windows.Forms.DragEventHandler(RTDetailsIndexes_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(RTDetailsIndexes_DragEnter);
            this.DragLeave += new EventHandler(RTDetailsIndexes_DragLeave);
            this.DragOver += new System.Windows.Forms.DragEventHandler(RTDetailsIndexes_DragOver);
            // Set here rather than in the designer code, giving the inner panel a single-line
            // border.
            groupBox6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        }

        /// <summary>
        /// Undocks LTPanel, fixes it at the current client size and anchors it top and right, so
        /// widening the control shifts it right instead of stretching it; AutoScroll exposes
        /// content when the control is smaller.
        /// </summary>
        private void AnchorToTopRight()
        {
            LTPanel.Dock = System.Windows.Forms.DockStyle.None;
            LTPanel.Size = this.ClientSize;
            LTPanel.Anchor =
                ((System.Windows.Forms.AnchorStyles)(
                System.Windows.Forms.AnchorStyles.Top |
                System.Windows.Forms.AnchorStyles.Right));
            this.AutoScroll = true; 
        }
		#endregion

        /// <summary>
        /// The update-time label acts as the marker: once it has a Field, every later call returns
        /// without rebinding any of the eight labels.
        /// </summary>
        public override void InitializeRTLables()
        {
            // Fill all Static fields RTLabels.
            if (updateTimeRTLable.Field != null)
                return;

            updateTimeRTLable.Field = this.CoreClient.GetFieldInfo("UpdateTime", "");
            baseRateRTLabel.Field = this.CoreClient.GetFieldInfo("Base", "");
            lastRateRTLable.Field = this.CoreClient.GetFieldInfo("LastTrade", "");
            highRateRTLable.Field = this.CoreClient.GetFieldInfo("High", "");
            lowRateRTLable.Field = this.CoreClient.GetFieldInfo("Low", "");
            openRateRTLable.Field = this.CoreClient.GetFieldInfo("Open", "");
            lastRateChangeRTLable.Field = this.CoreClient.GetFieldInfo("Change", "");
            lastRatePrecentChangeRTLable.Field = this.CoreClient.GetFieldInfo("PercentChange", "");

        }
        #region Drag

        /// <summary>
        /// Each drag handler forwards its event to DragEventsDispatcher only when the direct parent
        /// is an AceRTControlBase; with any other parent, or none, the event goes no further.
        /// </summary>
        void RTDetailsIndexes_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            AceRTControlBase topParent = this.Parent as AceRTControlBase;
            if (topParent != null)
            {
                DragEventsDispatcher.DispatchDragOver(this, topParent, e);
            }
        }

        void RTDetailsIndexes_DragLeave(object sender, EventArgs e)
        {
            AceRTControlBase topParent = this.Parent as AceRTControlBase;
            if (topParent != null)
            {
                DragEventsDispatcher.DispatchDragLeave(this, topParent, e);
            }
        }

        void RTDetailsIndexes_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            AceRTControlBase topParent = this.Parent as AceRTControlBase;
            if (topParent != null)
            {
                DragEventsDispatcher.DispatchDragEnter(this, topParent, e);
            }
        }

        void RTDetailsIndexes_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            AceRTControlBase topParent = this.Parent as AceRTControlBase;
            if (topParent != null)
            {
                DragEventsDispatcher.DispatchDragDrop(this, topParent, e);
            }
        }

        #endregion
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.indexPanel = new Mzi.UIControls.LTPanel();
            this.groupBox6 = new Mzi.UIControls.LTPanel();
            this.lastRatePrecentChangeRTLable = new Solvelin.Ace.UI.LTRTLabel();
            this.lowRateRTLable = new Solvelin.Ace.UI.LTRTLabel();
            this.lastRateChangeRTLable = new Solvelin.Ace.UI.LTRTLabel();
            this.highRateRTLable = new Solvelin.Ace.UI.LTRTLabel();
            this.lastRateRTLable = new Solvelin.Ace.UI.LTRTLabel();
            this.openRateRTLable = new Solvelin.Ace.UI.LTRTLabel();
            this.updateTimeRTLable = new Solvelin.Ace.UI.LTRTLabel();
            this.label1 = new Mzi.UIControls.LTLabel();
            this.baseRateRTLabel = new Solvelin.Ace.UI.LTRTLabel();
            this.label113 = new Mzi.UIControls.LTLabel();
            this.label2 = new Mzi.UIControls.LTLabel();
            this.label3 = new Mzi.UIControls.LTLabel();
            this.label4 = new Mzi.UIControls.LTLabel();
            this.label5 = new Mzi.UIControls.LTLabel();
            this.label6 = new Mzi.UIControls.LTLabel();
            this.label7 = new Mzi.UIControls.LTLabel();
            this.indexPanel.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.SuspendLayout();
            // 
            // indexPanel
            // 
            this.indexPanel.BackColor = System.Drawing.Color.Transparent;
            this.indexPanel.LTControls.Add(this.groupBox6);
            this.indexPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.indexPanel.Location = new System.Drawing.Point(0, 0);
            this.indexPanel.Name = "indexPanel";
            this.indexPanel.Size = new System.Drawing.Size(323, 125);
            this.indexPanel.TabIndex = 0;

            // 
            // groupBox6
            // 
            this.groupBox6.BackColor = System.Drawing.Color.Transparent;
            this.groupBox6.Location = new System.Drawing.Point(0, 0);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(321, 123);
            this.groupBox6.TabIndex = 0;
            this.groupBox6.LTControls.Add(this.lastRatePrecentChangeRTLable);
            this.groupBox6.LTControls.Add(this.lowRateRTLable);
            this.groupBox6.LTControls.Add(this.lastRateChangeRTLable);
            this.groupBox6.LTControls.Add(this.highRateRTLable);
            this.groupBox6.LTControls.Add(this.lastRateRTLable);
            this.groupBox6.LTControls.Add(this.openRateRTLable);
            this.groupBox6.LTControls.Add(this.updateTimeRTLable);
            this.groupBox6.LTControls.Add(this.label1);
            this.groupBox6.LTControls.Add(this.baseRateRTLabel);
            this.groupBox6.LTControls.Add(this.label113);
            this.groupBox6.LTControls.Add(this.label2);
            this.groupBox6.LTControls.Add(this.label3);
            this.groupBox6.LTControls.Add(this.label4);
            this.groupBox6.LTControls.Add(this.label5);
            this.groupBox6.LTControls.Add(this.label6);
            this.groupBox6.LTControls.Add(this.label7);
            // 
            // lastRatePrecentChangeRTLable
            // 
            this.lastRatePrecentChangeRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lastRatePrecentChangeRTLable.Location = new System.Drawing.Point(9, 89);
            this.lastRatePrecentChangeRTLable.Name = "lastRatePrecentChangeRTLable";
            this.lastRatePrecentChangeRTLable.Size = new System.Drawing.Size(71, 14);
            this.lastRatePrecentChangeRTLable.TabIndex = 16;
            this.lastRatePrecentChangeRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lowRateRTLable
            // 
            this.lowRateRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lowRateRTLable.Location = new System.Drawing.Point(163, 89);
            this.lowRateRTLable.Name = "lowRateRTLable";
            this.lowRateRTLable.Size = new System.Drawing.Size(71, 14);
            this.lowRateRTLable.TabIndex = 17;
            this.lowRateRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lastRateChangeRTLable
            // 
            this.lastRateChangeRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lastRateChangeRTLable.Location = new System.Drawing.Point(9, 66);
            this.lastRateChangeRTLable.Name = "lastRateChangeRTLable";
            this.lastRateChangeRTLable.Size = new System.Drawing.Size(71, 14);
            this.lastRateChangeRTLable.TabIndex = 18;
            this.lastRateChangeRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // highRateRTLable
            // 
            this.highRateRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.highRateRTLable.Location = new System.Drawing.Point(163, 66);
            this.highRateRTLable.Name = "highRateRTLable";
            this.highRateRTLable.Size = new System.Drawing.Size(71, 14);
            this.highRateRTLable.TabIndex = 19;
            this.highRateRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lastRateRTLable
            // 
            this.lastRateRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lastRateRTLable.Location = new System.Drawing.Point(9, 43);
            this.lastRateRTLable.Name = "lastRateRTLable";
            this.lastRateRTLable.Size = new System.Drawing.Size(71, 14);
            this.lastRateRTLable.TabIndex = 20;
            this.lastRateRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // openRateRTLable
            // 
            this.openRateRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.openRateRTLable.Location = new System.Drawing.Point(163, 43);
            this.openRateRTLable.Name = "openRateRTLable";
            this.openRateRTLable.Size = new System.Drawing.Size(71, 14);
            this.openRateRTLable.TabIndex = 21;
            this.openRateRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // updateTimeRTLable
            // 
            this.updateTimeRTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.updateTimeRTLable.Location = new System.Drawing.Point(163, 20);
            this.updateTimeRTLable.Name = "updateTimeRTLable";
            this.updateTimeRTLable.Size = new System.Drawing.Size(71, 14);
            this.updateTimeRTLable.TabIndex = 22;
            this.updateTimeRTLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(240, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 14);
            this.label1.TabIndex = 23;
            this.label1.Text = "עדכון אחרון";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // baseRateRTLabel
            // 
            this.baseRateRTLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.baseRateRTLabel.Location = new System.Drawing.Point(9, 20);
            this.baseRateRTLabel.Name = "baseRateRTLabel";
            this.baseRateRTLabel.Size = new System.Drawing.Size(71, 14);
            this.baseRateRTLabel.TabIndex = 24;
            this.baseRateRTLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label113
            // 
            this.label113.Location = new System.Drawing.Point(86, 20);
            this.label113.Name = "label113";
            this.label113.Size = new System.Drawing.Size(71, 14);
            this.label113.TabIndex = 25;
            this.label113.Text = "שער בסיס";
            this.label113.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(240, 43);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(71, 14);
            this.label2.TabIndex = 26;
            this.label2.Text = "שער פתיחה";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(240, 66);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(71, 14);
            this.label3.TabIndex = 27;
            this.label3.Text = "שער גבוה";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(240, 89);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(71, 14);
            this.label4.TabIndex = 28;
            this.label4.Text = "שער נמוך";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(86, 43);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(71, 14);
            this.label5.TabIndex = 29;
            this.label5.Text = "שער אחרון";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(86, 66);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(71, 14);
            this.label6.TabIndex = 30;
            this.label6.Text = "שינוי";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(86, 89);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(71, 14);
            this.label7.TabIndex = 31;
            this.label7.Text = "שינוי באחוז";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LTRTDetailsIndexes
            // 
            this.LTControls.Add(indexPanel);
            this.MinimumSize = new System.Drawing.Size(323, 125);
            this.Name = "LTRTDetailsIndexes";
            this.Size = new System.Drawing.Size(323, 125);
            this.indexPanel.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}

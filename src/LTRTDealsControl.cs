/*
 * Shows one item's real-time values in a fixed layout: a trade-stage label, then base, open, high,
 * low and last values, most with a percent label beside them, each bound to a field that
 * CoreClient looks up by key. The constructor builds the layout, marks the control as single-item
 * and hooks the four drag events, which all pass straight up to an AceControlBase parent. Fields
 * are bound lazily: OnClusterChanged calls InitializeRTLables only while m_TradeStage has no
 * field, and then defers to the base class. OnSkinChanged recolours the caption labels from the
 * parent's draw style.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Aoc.Core;
using Aoc.Core.Data;
using Solvelin.Ace.Elements;
using Solvelin.Ace.UI;

namespace Solvelin.Ace.UI
{
	[Mzi.MziControl(true)]
    public class LTRTDealsControl : LTRTDetailsBase
    {
        /// <summary>
        /// Never assigned in InitializeComponent, so it stays null unless set elsewhere; Dispose
        /// checks for null before using it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private LTRTLabel m_TradeStage;
        private LTPanel parmetersGroupBox;
        private LTRTLabel m_lowPercent;
        private LTRTLabel m_low;
        private LTRTLabel m_base;
        private LTLabel caplabel20;
        private LTLabel caplabel6;
        private LTLabel caplabel10;
        private LTRTLabel openPercent;
        private LTRTLabel Open;
        private LTLabel caplabel3;
        private LTRTLabel m_highPercent;
        private LTRTLabel m_high;
        private LTLabel caplabel19;
        private LTRTLabel m_LastPercent;
        private LTRTLabel m_Last;
        private LTLabel caplabel18;

        public LTRTDealsControl()
		{
			InitializeComponent();
			IsSingleItem = true;
			DragDrop += new DragEventHandler(LTRTDealsControl_DragDrop);
			DragEnter += new DragEventHandler(LTRTDealsControl_DragEnter);
			DragLeave += new EventHandler(LTRTDealsControl_DragLeave);
			DragOver += new DragEventHandler(LTRTDealsControl_DragOver);
		}
        /// <summary>
        /// Binds every value label to the field named by its key, passing an empty second argument.
        /// The caption labels get no field. m_TradeStage must stay bound here, because
        /// OnClusterChanged treats its null Field as the sign that binding has not run.
        /// </summary>
        public override void InitializeRTLables()
        {
            m_TradeStage.Field = CoreClient.GetFieldInfo("trade_status_break", "");
            m_Last.Field = CoreClient.GetFieldInfo("LastTrade", "");
            m_base.Field = CoreClient.GetFieldInfo("Base", "");
            m_high.Field = CoreClient.GetFieldInfo("High", "");

            m_low.Field = CoreClient.GetFieldInfo("Low", "");
            Open.Field = CoreClient.GetFieldInfo("Open", "");
            m_LastPercent.Field = CoreClient.GetFieldInfo("PercentChange", "");
            m_highPercent.Field = CoreClient.GetFieldInfo("high_pcg", "");
            m_lowPercent.Field = CoreClient.GetFieldInfo("low_pcg", "");
            openPercent.Field = CoreClient.GetFieldInfo("open_pcg", "");
        }
        protected override string StyleID { get { return "LTRTDetails"; } }

        #region Handle Drag n Drop Recursion

        /// <summary>
        /// This handler and the three below forward the event to the parent only when the parent is
        /// an AceControlBase. With no parent, or another kind of parent, the event is dropped here.
        /// </summary>
        private void LTRTDealsControl_DragOver(object sender, DragEventArgs e)
        {
            AceControlBase dndControl = Parent as AceControlBase;
            if (dndControl != null)
            {
                DragEventsDispatcher.DispatchDragOver(this, dndControl, e);
            }
        }

        private void LTRTDealsControl_DragLeave(object sender, EventArgs e)
        {
            AceControlBase dndControl = Parent as AceControlBase;
            if (dndControl != null)
            {
                DragEventsDispatcher.DispatchDragLeave(this, dndControl, e);
            }
        }

        private void LTRTDealsControl_DragEnter(object sender, DragEventArgs e)
        {
            AceControlBase dndControl = Parent as AceControlBase;
            if (dndControl != null)
            {
                DragEventsDispatcher.DispatchDragEnter(this, dndControl, e);
            }
        }

        private void LTRTDealsControl_DragDrop(object sender, DragEventArgs e)
        {
            AceControlBase dndControl = Parent as AceControlBase;
            if (dndControl != null)
            {
                DragEventsDispatcher.DispatchDragDrop(this, dndControl, e);
            }
        }

        #endregion

        #region EventHandlers
        protected override void OnClusterChanged()
        {
			// A null Field on m_TradeStage means the labels are not bound yet. Binding happens
			// before base.OnClusterChanged runs, so the base sees bound labels. Later cluster
			// changes skip the rebinding.
			if (m_TradeStage.Field == null)
			{
				InitializeRTLables();
			}
			base.OnClusterChanged();
        }

        protected override void OnSkinChanged()
        {
            base.OnSkinChanged();

            // A parent is needed because its type name selects the draw style, so an unparented
            // control keeps only the base styling.
            if (Parent == null)
            {
                return;
            }

            // The full type name of the host, such as a grid or panel class, is the key into the
            // current skin. The same control therefore takes a different look in each kind of
            // parent.
            string parentName = Parent.GetType().FullName;
            DrawStyle drawStyle = AceSkinManager.Instance.CurrentSkin.GetDrawStyle(parentName, "");
            PortfolioDataGridViewBase.MergeStyles(this, drawStyle);

            // This runs after MergeStyles, so the six caption labels keep a transparent background
            // and the style's fore colour whatever the merge set. The value labels are not touched
            // here.
            caplabel10.BackColor = Color.Transparent;
            caplabel18.BackColor = Color.Transparent;
            caplabel19.BackColor = Color.Transparent;
            caplabel20.BackColor = Color.Transparent;
            caplabel3.BackColor = Color.Transparent;
            caplabel6.BackColor = Color.Transparent;
            caplabel10.ForeColor = drawStyle.ForeColor;
            caplabel18.ForeColor = drawStyle.ForeColor;
            caplabel19.ForeColor = drawStyle.ForeColor;
            caplabel20.ForeColor = drawStyle.ForeColor;
            caplabel3.ForeColor = drawStyle.ForeColor;
            caplabel6.ForeColor = drawStyle.ForeColor;
        }
        #endregion
        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_TradeStage = new Solvelin.Ace.UI.LTRTLabel();
            this.parmetersGroupBox = new Solvelin.Ace.UI.LTPanel();
            this.openPercent = new Solvelin.Ace.UI.LTRTLabel();
            this.Open = new Solvelin.Ace.UI.LTRTLabel();
            this.caplabel3 = new Solvelin.Ace.UI.LTLabel();
            this.m_highPercent = new Solvelin.Ace.UI.LTRTLabel();
            this.m_high = new Solvelin.Ace.UI.LTRTLabel();
            this.caplabel19 = new Solvelin.Ace.UI.LTLabel();
            this.m_LastPercent = new Solvelin.Ace.UI.LTRTLabel();
            this.m_Last = new Solvelin.Ace.UI.LTRTLabel();
            this.caplabel18 = new Solvelin.Ace.UI.LTLabel();
            this.m_lowPercent = new Solvelin.Ace.UI.LTRTLabel();
            this.m_low = new Solvelin.Ace.UI.LTRTLabel();
            this.caplabel10 = new Solvelin.Ace.UI.LTLabel();
            this.m_base = new Solvelin.Ace.UI.LTRTLabel();
            this.caplabel20 = new Solvelin.Ace.UI.LTLabel();
            this.caplabel6 = new Solvelin.Ace.UI.LTLabel();
            this.parmetersGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_TradeStage
            // 
            this.m_TradeStage.BackColor = System.Drawing.Color.Transparent;
            this.m_TradeStage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_TradeStage.Location = new System.Drawing.Point(4, 3);
            this.m_TradeStage.Name = "m_TradeStage";
            this.m_TradeStage.Size = new System.Drawing.Size(134, 13);
            this.m_TradeStage.TabIndex = 97;
            this.m_TradeStage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // parmetersGroupBox
            // 
            this.parmetersGroupBox.BackColor = System.Drawing.Color.Transparent;
            this.parmetersGroupBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.parmetersGroupBox.LTControls.Add(this.openPercent);
            this.parmetersGroupBox.LTControls.Add(this.Open);
            this.parmetersGroupBox.LTControls.Add(this.caplabel3);
            this.parmetersGroupBox.LTControls.Add(this.m_highPercent);
            this.parmetersGroupBox.LTControls.Add(this.m_high);
            this.parmetersGroupBox.LTControls.Add(this.caplabel19);
            this.parmetersGroupBox.LTControls.Add(this.m_LastPercent);
            this.parmetersGroupBox.LTControls.Add(this.m_Last);
            this.parmetersGroupBox.LTControls.Add(this.caplabel18);
            this.parmetersGroupBox.LTControls.Add(this.m_lowPercent);
            this.parmetersGroupBox.LTControls.Add(this.m_low);
            this.parmetersGroupBox.LTControls.Add(this.caplabel10);
            this.parmetersGroupBox.LTControls.Add(this.m_base);
            this.parmetersGroupBox.LTControls.Add(this.caplabel20);
            this.parmetersGroupBox.Location = new System.Drawing.Point(4, 19);
            this.parmetersGroupBox.Name = "parmetersGroupBox";
            this.parmetersGroupBox.Parent = null;
            this.parmetersGroupBox.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.parmetersGroupBox.Size = new System.Drawing.Size(199, 85);
            this.parmetersGroupBox.TabIndex = 98;
            this.parmetersGroupBox.Text = "פרמטרים";
            // 
            // openPercent
            // 
            this.openPercent.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.openPercent.Location = new System.Drawing.Point(17, 20);
            this.openPercent.Name = "openPercent";
            this.openPercent.Size = new System.Drawing.Size(54, 13);
            this.openPercent.TabIndex = 113;
            this.openPercent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Open
            // 
            this.Open.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Open.Location = new System.Drawing.Point(84, 20);
            this.Open.Name = "Open";
            this.Open.Size = new System.Drawing.Size(54, 13);
            this.Open.TabIndex = 112;
            this.Open.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // caplabel3
            // 
            this.caplabel3.Location = new System.Drawing.Point(144, 20);
            this.caplabel3.Name = "caplabel3";
            this.caplabel3.Size = new System.Drawing.Size(40, 13);
            this.caplabel3.TabIndex = 111;
            this.caplabel3.Text = "פתיחה";
            this.caplabel3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_highPercent
            // 
            this.m_highPercent.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_highPercent.Location = new System.Drawing.Point(17, 52);
            this.m_highPercent.Name = "m_highPercent";
            this.m_highPercent.Size = new System.Drawing.Size(54, 13);
            this.m_highPercent.TabIndex = 110;
            this.m_highPercent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_high
            // 
            this.m_high.BackColor = System.Drawing.Color.Transparent;
            this.m_high.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_high.Location = new System.Drawing.Point(84, 52);
            this.m_high.Name = "m_high";
            this.m_high.Size = new System.Drawing.Size(54, 13);
            this.m_high.TabIndex = 109;
            this.m_high.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // caplabel19
            // 
            this.caplabel19.Location = new System.Drawing.Point(152, 52);
            this.caplabel19.Name = "caplabel19";
            this.caplabel19.Size = new System.Drawing.Size(32, 13);
            this.caplabel19.TabIndex = 108;
            this.caplabel19.Text = "גבוה";
            this.caplabel19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_LastPercent
            // 
            this.m_LastPercent.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_LastPercent.Location = new System.Drawing.Point(17, 68);
            this.m_LastPercent.Name = "m_LastPercent";
            this.m_LastPercent.Size = new System.Drawing.Size(54, 13);
            this.m_LastPercent.TabIndex = 107;
            this.m_LastPercent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_Last
            // 
            this.m_Last.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_Last.Location = new System.Drawing.Point(84, 68);
            this.m_Last.Name = "m_Last";
            this.m_Last.Size = new System.Drawing.Size(54, 13);
            this.m_Last.TabIndex = 106;
            this.m_Last.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // caplabel18
            // 
            this.caplabel18.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.caplabel18.Location = new System.Drawing.Point(141, 68);
            this.caplabel18.Name = "caplabel18";
            this.caplabel18.Size = new System.Drawing.Size(43, 13);
            this.caplabel18.TabIndex = 105;
            this.caplabel18.Text = "אחרון";
            this.caplabel18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_lowPercent
            // 
            this.m_lowPercent.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_lowPercent.Location = new System.Drawing.Point(17, 36);
            this.m_lowPercent.Name = "m_lowPercent";
            this.m_lowPercent.Size = new System.Drawing.Size(54, 13);
            this.m_lowPercent.TabIndex = 101;
            this.m_lowPercent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_low
            // 
            this.m_low.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_low.Location = new System.Drawing.Point(84, 36);
            this.m_low.Name = "m_low";
            this.m_low.Size = new System.Drawing.Size(54, 13);
            this.m_low.TabIndex = 100;
            this.m_low.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // caplabel10
            // 
            this.caplabel10.Location = new System.Drawing.Point(151, 4);
            this.caplabel10.Name = "caplabel10";
            this.caplabel10.Size = new System.Drawing.Size(33, 13);
            this.caplabel10.TabIndex = 99;
            this.caplabel10.Text = "בסיס";
            this.caplabel10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_base
            // 
            this.m_base.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_base.Location = new System.Drawing.Point(84, 4);
            this.m_base.Name = "m_base";
            this.m_base.Size = new System.Drawing.Size(54, 13);
            this.m_base.TabIndex = 94;
            this.m_base.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // caplabel20
            // 
            this.caplabel20.Location = new System.Drawing.Point(153, 36);
            this.caplabel20.Name = "caplabel20";
            this.caplabel20.Size = new System.Drawing.Size(31, 13);
            this.caplabel20.TabIndex = 92;
            this.caplabel20.Text = "נמוך";
            this.caplabel20.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // caplabel6
            // 
            this.caplabel6.Location = new System.Drawing.Point(137, 3);
            this.caplabel6.Name = "caplabel6";
            this.caplabel6.Size = new System.Drawing.Size(66, 13);
            this.caplabel6.TabIndex = 96;
            this.caplabel6.Text = "שלב מסחר";
            this.caplabel6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LTRTDealsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.LTControls.Add(this.m_TradeStage);
            this.LTControls.Add(this.parmetersGroupBox);
            this.LTControls.Add(this.caplabel6);
            this.Name = "LTRTDealsControl";
            this.Size = new System.Drawing.Size(207, 107);
            this.parmetersGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}

/*
 * A WinForms control that shows six real-time trade values for a single item, each bound by name
 * to a field through CoreClient.GetFieldInfo. Drag events on the control are passed to
 * DragEventsDispatcher together with the parent, but only when the parent is an AceControlBase.
 * Field binding is deferred until the first cluster change. Skin changes merge the parent's draw
 * style into the control and recolour the static caption labels to match it.
 */
using System;
using System.Windows.Forms;
using Solvelin.Ace.Core;
using Solvelin.Ace.Rt.Client;
using Solvelin.Ace.UI.Panels;
using Lanralin.Core.DataProvider;
using Solvelin.Ace.UI.Styles;


namespace Solvelin.Ace.UI
{
    [MziControl(true)]
    public class LTRTTradeDetails : LTRTDetailsBase
    {
        public LTRTTradeDetails()
        {
            InitializeComponent();
            IsSingleItem = true;

            // Handlers are attached after InitializeComponent, so the child controls already exist
            // when any drag event fires.
            DragDrop += LTRTTradeDetails_DragDrop;
            DragEnter += LTRTTradeDetails_DragEnter;
            DragLeave += LTRTTradeDetails_DragLeave;
            DragOver += LTRTTradeDetails_DragOver;
        }

        void LTRTTradeDetails_DragOver(object sender, DragEventArgs e)
        {
            // The `as` cast yields null both when there is no parent and when the parent is
            // another control type; in either case the event is dropped without being dispatched.
            var parentControl = Parent as AceControlBase;

            if( parentControl != null)
            {
                DragEventsDispatcher.DispatchDragOver(this, parentControl, e);
            }
        }

        void LTRTTradeDetails_DragLeave(object sender, EventArgs e)
        {
            var parentControl = Parent as AceControlBase;

            if (parentControl != null)
            {
                DragEventsDispatcher.DispatchDragLeave(this, parentControl, e);
            }
        }

        void LTRTTradeDetails_DragEnter(object sender, DragEventArgs e)
        {
            var parentControl = Parent as AceControlBase;

            if (parentControl != null)
            {
                DragEventsDispatcher.DispatchDragEnter(this, parentControl, e);
            }        
        }

        void LTRTTradeDetails_DragDrop(object sender, DragEventArgs e)
        {
            var parentControl = Parent as AceControlBase;

            if (parentControl != null)
            {
                DragEventsDispatcher.DispatchDragDrop(this, parentControl, e);
            }
        }


        /// <summary>
        /// Each value label is bound to a field looked up by name, with an empty second argument.
        /// The label names do not match their fields: for example, m_Cycle shows "Volume" and
        /// m_Return shows "Value".
        /// </summary>
        public override void InitializeRTLables()
        {
            m_Cycle.Field = CoreClient.GetFieldInfo("Volume", "");
            m_Return.Field = CoreClient.GetFieldInfo("Value", "");
            m_Deals.Field = CoreClient.GetFieldInfo("TradesCount", "");
            m_Last.Field = CoreClient.GetFieldInfo("LastTrade", "");
            m_quantity.Field = CoreClient.GetFieldInfo("last_trans_size", "");
            m_Time.Field = CoreClient.GetFieldInfo("LastTradeTime", "");
        }

        protected override string StyleID
        {
            get
            {
                return "LTRTDetails";
            }
        }

        protected override void OnClusterChanged()
        {
            // m_Cycle.Field stands in for all six bindings, since InitializeRTLables sets them
            // together. If the lookup returned null, binding is attempted again on the next
            // cluster change.
            if (m_Cycle.Field == null)
            {
                InitializeRTLables();
            }

            // Binding runs before the base call, so the fields are already set when
            // base.OnClusterChanged executes.
            base.OnClusterChanged();
        }

        protected override void OnSkinChanged()
        {                        
            base.OnSkinChanged();
            // A control without a parent has no style to inherit, so only the base skin handling
            // applies.
            if (Parent == null)
            {
                return;
            }
            var parentType = Parent.GetType().FullName;
            // The style key is the parent's full type name, so two parents of different types can
            // give this control different styles.
            var parentStyle = AceSkinManager.Instance.CurrentSkin.GetDrawStyle(parentType,"");            
            PortfolioDataGridViewBase.MergeStyles(this,parentStyle);            

            // The captions are made transparent so the merged background shows behind them. Their
            // text colour then follows the parent style rather than this control's own style.
            label18.BackColor = System.Drawing.Color.Transparent;
            label19.BackColor = System.Drawing.Color.Transparent;
            label20.BackColor = System.Drawing.Color.Transparent;
            label6.BackColor = System.Drawing.Color.Transparent;
            label7.BackColor = System.Drawing.Color.Transparent;
            label9.BackColor = System.Drawing.Color.Transparent;

            label18.ForeColor = parentStyle.ForeColor;
            label19.ForeColor = parentStyle.ForeColor;
            label20.ForeColor = parentStyle.ForeColor;
            label6.ForeColor = parentStyle.ForeColor;
            label7.ForeColor = parentStyle.ForeColor;
            label9.ForeColor = parentStyle.ForeColor;
        }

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

        #endregion

        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.parmetersGroupBox = new Solvelin.Ace.UI.Panels.LTPanel();
            this.m_quantity = new Solvelin.Ace.UI.LTRTLabel();
            this.m_Time = new Solvelin.Ace.UI.LTRTLabel();
            this.m_Last = new Solvelin.Ace.UI.LTRTLabel();
            this.ltPanel2 = new Solvelin.Ace.UI.Panels.LTPanel();
            this.m_Deals = new Solvelin.Ace.UI.LTRTLabel();
            this.m_Cycle = new Solvelin.Ace.UI.LTRTLabel();
            this.m_Return = new Solvelin.Ace.UI.LTRTLabel();
            this.label6 = new Solvelin.Ace.UI.LTLabel();
            this.label7 = new Solvelin.Ace.UI.LTLabel();
            this.label9 = new Solvelin.Ace.UI.LTLabel();
            this.parmetersGroupBox.SuspendLayout();
            this.ltPanel2.SuspendLayout();
            this.label20 = new Solvelin.Ace.UI.LTLabel();
            this.label19 = new Solvelin.Ace.UI.LTLabel();
            this.label18 = new Solvelin.Ace.UI.LTLabel();
            this.SuspendLayout();
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point( 71, 52 );
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size( 40, 15 );
            this.label20.TabIndex = 92;
            this.label20.Text = "בכמות";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point( 74, 28 );
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size( 37, 15 );
            this.label19.TabIndex = 91;
            this.label19.Text = "בשעה";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point( 66, 4 );
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size( 45, 15 );
            this.label18.TabIndex = 90;
            this.label18.Text = "אחרונה";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // parmetersGroupBox
            // 
            this.parmetersGroupBox.BackColor = System.Drawing.Color.Transparent;
            this.parmetersGroupBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.parmetersGroupBox.LTControls.Add(this.m_quantity);
            this.parmetersGroupBox.LTControls.Add(this.m_Time);
            this.parmetersGroupBox.LTControls.Add(this.m_Last);
            this.parmetersGroupBox.LTControls.Add(this.label18);
            this.parmetersGroupBox.LTControls.Add(this.label19);
            this.parmetersGroupBox.LTControls.Add(this.label20);
            this.parmetersGroupBox.Location = new System.Drawing.Point( 118, 3 );
            this.parmetersGroupBox.Name = "parmetersGroupBox";
            this.parmetersGroupBox.Parent = null;
            this.parmetersGroupBox.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.parmetersGroupBox.Size = new System.Drawing.Size( 112, 71 );
            this.parmetersGroupBox.TabIndex = 96;
            this.parmetersGroupBox.Text = "פרמטרים";
            // 
            // m_quantity
            // 
            this.m_quantity.BackColor = System.Drawing.Color.Transparent;
            this.m_quantity.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_quantity.Location = new System.Drawing.Point( 4, 52 );
            this.m_quantity.Name = "m_quantity";
            this.m_quantity.Size = new System.Drawing.Size( 54, 15 );
            this.m_quantity.TabIndex = 95;
            this.m_quantity.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_Time
            // 
            this.m_Time.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_Time.Location = new System.Drawing.Point( 4, 28 );
            this.m_Time.Name = "m_Time";
            this.m_Time.Size = new System.Drawing.Size( 54, 15 );
            this.m_Time.TabIndex = 94;
            this.m_Time.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_Last
            // 
            this.m_Last.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_Last.Location = new System.Drawing.Point( 4, 4 );
            this.m_Last.Name = "m_Last";
            this.m_Last.Size = new System.Drawing.Size( 54, 15 );
            this.m_Last.TabIndex = 93;
            this.m_Last.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ltPanel2
            // 
            this.ltPanel2.BackColor = System.Drawing.Color.Transparent;
            this.ltPanel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ltPanel2.LTControls.Add(this.m_Deals);
            this.ltPanel2.LTControls.Add(this.m_Cycle);
            this.ltPanel2.LTControls.Add(this.m_Return);
            this.ltPanel2.LTControls.Add(this.label6);
            this.ltPanel2.LTControls.Add(this.label7);
            this.ltPanel2.LTControls.Add(this.label9);
            this.ltPanel2.Location = new System.Drawing.Point( 3, 3 );
            this.ltPanel2.Name = "ltPanel2";
            this.ltPanel2.Parent = null;
            this.ltPanel2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ltPanel2.Size = new System.Drawing.Size( 114, 71 );
            this.ltPanel2.TabIndex = 98;
            this.ltPanel2.Text = "פרמטרים";
            // 
            // m_Deals
            // 
            this.m_Deals.BackColor = System.Drawing.Color.Transparent;
            this.m_Deals.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_Deals.Location = new System.Drawing.Point( 4, 50 );
            this.m_Deals.Name = "m_Deals";
            this.m_Deals.Size = new System.Drawing.Size( 63, 15 );
            this.m_Deals.TabIndex = 95;
            this.m_Deals.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_Cycle
            // 
            this.m_Cycle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_Cycle.Location = new System.Drawing.Point( 4, 27 );
            this.m_Cycle.Name = "m_Cycle";
            this.m_Cycle.Size = new System.Drawing.Size( 63, 15 );
            this.m_Cycle.TabIndex = 94;
            this.m_Cycle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_Return
            // 
            this.m_Return.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_Return.Location = new System.Drawing.Point( 4, 4 );
            this.m_Return.Name = "m_Return";
            this.m_Return.Size = new System.Drawing.Size( 63, 15 );
            this.m_Return.TabIndex = 93;
            this.m_Return.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point( 72, 4 );
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size( 39, 15 );
            this.label6.TabIndex = 90;
            this.label6.Text = "תמורה";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point( 74, 27 );
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size( 37, 15 );
            this.label7.TabIndex = 91;
            this.label7.Text = "מחזור";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point( 59, 50 );
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size( 52, 15 );
            this.label9.TabIndex = 92;
            this.label9.Text = "עסקאות";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LTRTTradeDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.LTControls.Add(this.ltPanel2);
            this.LTControls.Add(this.parmetersGroupBox);
            this.Name = "LTRTTradeDetails";
            this.Size = new System.Drawing.Size( 234, 78 );
            this.parmetersGroupBox.ResumeLayout( false );
            this.parmetersGroupBox.PerformLayout();
            this.ltPanel2.ResumeLayout( false );
            this.ResumeLayout( false );

        }
        #endregion

        private System.ComponentModel.IContainer components;
        private LTPanel ltPanel2;
        private LTPanel parmetersGroupBox;
        /// <summary>
        /// The LTRTLabel fields hold live values bound in InitializeRTLables, while the LTLabel
        /// fields are fixed captions recoloured in OnSkinChanged.
        /// </summary>
        private LTRTLabel m_quantity;
        private LTRTLabel m_Time;
        private LTRTLabel m_Last;
        private LTRTLabel m_Deals;
        private LTRTLabel m_Cycle;
        private LTRTLabel m_Return;
        private LTLabel label6;
        private LTLabel label7;
        private LTLabel label9;
        private LTLabel label20;
        private LTLabel label19;
        private LTLabel label18;


    }
}

/*
 * Shows one real-time value, the field looked up under the key min_size_rezef, in a single label
 * that starts at "0". It follows the same pattern as the other detail controls. The constructor
 * builds the label, marks the control as single-item and hooks the drag events, which are
 * forwarded to an AceControlBase parent. The field is bound on the first cluster change, before
 * the base class handles that change.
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
    public class LTRTMinMoveControl : LTRTDetailsBase
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The only bound label, so its Field doubles as the marker for whether binding has
        /// happened.
        /// </summary>
        private LTRTLabel m_MinTextBox;

        public LTRTMinMoveControl()
		{
			InitializeComponent();
			IsSingleItem = true;
			DragDrop += new DragEventHandler(LTRTMinMoveControl_DragDrop);
			DragEnter += new DragEventHandler(LTRTMinMoveControl_DragEnter);
			DragLeave += new EventHandler(LTRTMinMoveControl_DragLeave);
			DragOver += new DragEventHandler(LTRTMinMoveControl_DragOver);
		}
        public override void InitializeRTLables()
        {
            m_MinTextBox.Field = CoreClient.GetFieldInfo("min_size_rezef", "");
        }
        protected override string StyleID { get { return "LTRTDetails"; } }

        #region Handle Drag n Drop Recursion

        /// <summary>
        /// Passes the event up only when the parent is an AceControlBase; otherwise the event is
        /// dropped. The three handlers below do the same for their events.
        /// </summary>
        private void LTRTMinMoveControl_DragOver(object sender, DragEventArgs e)
        {
            AceControlBase dndControl = Parent as AceControlBase;
            if (dndControl != null)
            {
                DragEventsDispatcher.DispatchDragOver(this, dndControl, e);
            }
        }

        private void LTRTMinMoveControl_DragLeave(object sender, EventArgs e)
        {
            AceControlBase dndControl = Parent as AceControlBase;
            if (dndControl != null)
            {
                DragEventsDispatcher.DispatchDragLeave(this, dndControl, e);
            }
        }

        private void LTRTMinMoveControl_DragEnter(object sender, DragEventArgs e)
        {
            AceControlBase dndControl = Parent as AceControlBase;
            if (dndControl != null)
            {
                DragEventsDispatcher.DispatchDragEnter(this, dndControl, e);
            }
        }

        private void LTRTMinMoveControl_DragDrop(object sender, DragEventArgs e)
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
			// Binding is deferred to the first cluster change and done only once, while the field
			// is still null. It runs before base.OnClusterChanged so that the base handles an
			// already bound label.
			if (m_MinTextBox.Field == null)
			{
				InitializeRTLables();
			}
			base.OnClusterChanged();
        }
        #endregion
        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed components are released when called from Dispose(). The base class is
            // always given the call, whether disposing is true or false.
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
            this.m_MinTextBox = new Solvelin.Ace.UI.LTRTLabel();
            this.SuspendLayout();
            // 
            // m_MinTextBox
            // 
            this.m_MinTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.m_MinTextBox.Location = new System.Drawing.Point(0, 0);
            this.m_MinTextBox.Name = "m_MinTextBox";
            this.m_MinTextBox.Size = new System.Drawing.Size(45, 18);
            this.m_MinTextBox.TabIndex = 72;
            this.m_MinTextBox.Text = "0";
            // 
            // LTRTMinMoveControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.LTControls.Add(this.m_MinTextBox);
            this.Name = "LTRTMinMoveControl";
            this.Size = new System.Drawing.Size(45, 19);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}

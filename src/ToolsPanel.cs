/*
 * A topmost, right-to-left tool window that shows a given ObjectToolPanel filling its client area.
 * Closing it only hides it, so the same form and panel can be shown again. Given a null panel, the
 * constructor calls Close and returns without adding a control.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Easychart.Finance.Objects;

namespace Solvelin.Ace.UI
{
    public class ToolsPanel : Form
    {
        private IContainer components;

        public ToolsPanel(ObjectToolPanel toolPanel)
        {
            InitializeComponent();
            if (toolPanel == null)
            {
                Close();
                return;
            }

            ShowToolsPanel(toolPanel);
        }

        /// <summary>
        /// Product a algorithm tool panel
        /// </summary>
        /// <param name="toolPanel">algorithm tool panel</param>
        private void ShowToolsPanel(ObjectToolPanel toolPanel)
        {
            toolPanel.Dock = DockStyle.Fill;
            toolPanel.Location = new Point(0, 0);
            toolPanel.Name = "ToolPanel";
            toolPanel.ResetAfterEachDraw = true;
            toolPanel.Size = new Size(705, 174);
            toolPanel.TabIndex = 7;
            Controls.Add(toolPanel);

        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Cancelling the close and hiding instead keeps the form and its child panel alive for
            // reuse.
            e.Cancel = true;
            Hide();
            base.OnClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(194, 615);
            MinimizeBox = false;
            Name = "ToolsPanel";
            RightToLeft = RightToLeft.Yes;
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "ToolsPanel";
            TopMost = true;
            ResumeLayout(false);
        }
    }
}

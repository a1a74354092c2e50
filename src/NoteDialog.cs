/*
 * Top-most dialog, centered on its parent, that hosts a NoteControl showing the given note text.
 * Its title is a fixed prefix followed by the item's name and symbol. The form's size is taken
 * from the note control's own size plus fixed margins.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Solvelin.Ace.Util;

namespace Solvelin.Ace.UI
{
    public class NoteDialog : Form
    {
        #region Private Members

        NoteControl m_NoteControl;

        #endregion

        #region Constructor

        public NoteDialog(string noteText, Aoc.Core.ItemInfo item)
        {
            Bitmap  image = ImageLoader.Load("2020.png") as Bitmap;
            // The icon is built from a native handle made from the loaded bitmap.
            IntPtr hIcon = image.GetHicon();
            Icon ico = Icon.FromHandle(hIcon);
            this.Icon = ico;
            this.Text = "      הערה לנייר ";
            this.Text = this.Text + item.Name + " " + item.Symbol;
            this.RightToLeft = RightToLeft.Yes;
            m_NoteControl = new NoteControl(noteText);

            // The size is read before Dock is set to Fill, so the form starts at the control's
            // natural size, and the control then follows the form.
            this.Width = m_NoteControl.Width + 8;
            this.Height = m_NoteControl.Height + 28;
            m_NoteControl.Dock = DockStyle.Fill;
            this.Controls.Add(m_NoteControl);

            this.TopMost = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;


        }
        #endregion
    }
}

/*
 * A text box that keeps a committed value apart from the text being edited. Pressing Enter or
 * losing focus copies the text into Value, and Escape puts the last committed value back into the
 * box. Each change of Value, and each Escape, rewrites the text and raises ValueChanged; assigning
 * Text also commits it.
 */
using System;
using System.Windows.Forms;

namespace Solvelin.Ace.UI
{
    public class InputTextBox : TextBox
    {
        private string m_Value;

        public InputTextBox()
        {
            KeyPress += InputTextBox_KeyPress;
            LostFocus += InputTextBox_LostFocus;
        }

        void InputTextBox_LostFocus(object sender, EventArgs e)
        {
            Value = Text;
        }

        private void InputTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)13)
            {
                Value = Text;
                return;
            }
            // Enter has already returned above, so only Escape gets here. It discards the edits by
            // restoring m_Value, and that also raises ValueChanged.
            if (e.KeyChar == (char)13 || e.KeyChar == (char)(27))
            {
                this.UpdateValue(m_Value);
            }
        }

        public string Value
        {
            private get { return m_Value; }
            set
            {
                if (m_Value == value) return;
                m_Value = value;
                this.UpdateValue(m_Value);
            }
        }
         
        public event EventHandler ValueChanged;

        private void OnValueChanged()
        {
            if (this.ValueChanged != null)
                this.ValueChanged(this, EventArgs.Empty);
        }

        private void UpdateValue(string val)
        {
            base.Text = val;
            OnValueChanged();
        }
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                if (base.Text == value) return;
                base.Text = value;
                // Routing the assignment through Value makes setting Text in code commit it and
                // raise ValueChanged. UpdateValue then writes the same text back into base.Text.
                this.Value = base.Text;
            }
        }
    }
}

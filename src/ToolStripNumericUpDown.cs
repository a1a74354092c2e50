/*
 * Hosts a NumericUpDown in a tool strip and, in the derived class, keeps it in step with an
 * integer property of an IMziControl read and written through reflection. User edits raise
 * ValueChanged, which writes the property; the control's PropertyChanged event reads the property
 * back into the box. Dispose detaches the handler from the control.
 */
using System;
using System.Windows.Forms;
using System.Reflection;

namespace Solvelin.Ace.UI
{
    public class ToolStripNumericUpDown : ToolStripControlHost
    {
        public ToolStripNumericUpDown()
            : base(new NumericUpDown())
        {
        }
        public NumericUpDown NumericUpDown
        {
            // Returns the hosted control passed to the base constructor.
            get { return Control as NumericUpDown; }
        }
    }

    public class AceToolStripIntegerUpDown : ToolStripNumericUpDown
    {
        private IMziControl m_MziControl;
        private PropertyInfo m_PropertyInfo;

        public AceToolStripIntegerUpDown(IMziControl c, PropertyInfo pi)
        {
            m_MziControl = c;
            m_PropertyInfo = pi;
            // Set before subscribing to ValueChanged so the initial value is not written back. The
            // NumericUpDown range covers the whole Int32 range so any integer value fits.
            NumericUpDown.Minimum = int.MinValue;
            NumericUpDown.Maximum = int.MaxValue;
            NumericUpDown.Value = Convert.ToInt32(m_PropertyInfo.GetValue(m_MziControl, null));
            m_MziControl.PropertyChanged += new EventHandler(m_MziControl_PropertyChanged);
            this.NumericUpDown.ValueChanged += new EventHandler(NumericUpDown_ValueChanged);
        }

        void NumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            // Value is a decimal, so it is converted back to Int32 before being written.
            m_PropertyInfo.SetValue(m_MziControl, Convert.ToInt32(NumericUpDown.Value), null);
        }

        void m_MziControl_PropertyChanged(object sender, EventArgs e)
        {
            // Assigning Value raises ValueChanged only when the number differs, and then writes
            // the same value back to the property.
            NumericUpDown.Value = Convert.ToInt32(m_PropertyInfo.GetValue(m_MziControl, null));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_MziControl != null)
                {
                    // Removing a new delegate for the same method and instance detaches the
                    // handler added in the constructor.
                    m_MziControl.PropertyChanged -= new EventHandler(m_MziControl_PropertyChanged);
                }
                m_MziControl = null;
                m_PropertyInfo = null;
            }
            base.Dispose(disposing);
        }

    }
}

/*
 * Two tool strip hosts show one property of an IMziControl, read through reflection: one as label
 * text and one as a progress bar. Each reads the property when it is built and re-reads it on the
 * object's PropertyChanged event. The label updates at once. The progress bar stores the new value
 * as a target and lets a 50 ms timer move the bar one step per tick until it gets there. Disposing
 * the progress bar stops its timer and unsubscribes.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinProgressBar;

namespace Solvelin.Ace.UI
{
  public class AceLabelToolStrip : ToolStripControlHost
  {
    private IMziControl m_AceControl;
    private PropertyInfo m_PropertyInfo;

    public AceLabelToolStrip(IMziControl c, PropertyInfo pi)
      : base(new Label())
    {
      m_AceControl = c;
      m_PropertyInfo = pi;

      // Convert.ToString turns a null property value into an empty string, so the label shows
      // nothing rather than failing.
      Label.Text = Convert.ToString(m_PropertyInfo.GetValue(m_AceControl, null));
      Label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

      ((IMziObject)m_AceControl).PropertyChanged += new EventHandler(AceControl_PropertyChanged);
    }

    private void AceControl_PropertyChanged(Object sender, EventArgs e)
    {
      Label.Text = Convert.ToString(m_PropertyInfo.GetValue(m_AceControl, null));
    }

    public Label Label
    {
      get { return Control as Label; }
    }
  }

  public class AceProgressBarToolStrip : ToolStripControlHost
  {
    private IMziControl m_AceControl;
    private PropertyInfo m_PropertyInfo;

    private Int32 m_Destination;
    private Timer m_Timer;

    public AceProgressBarToolStrip(IMziControl c, PropertyInfo pi)
      : base(new UltraProgressBar())
    {
      m_AceControl = c;
      m_PropertyInfo = pi;

      m_Timer = new Timer();
      m_Timer.Interval = 50;
      m_Timer.Tick += new EventHandler(Timer_Tick);

      UltraProgressBar ipb = Control as UltraProgressBar;;

      ipb.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
      ipb.Maximum = TickerList.MaxItems;
      ipb.Minimum = 0;
      ipb.Size = new System.Drawing.Size(34, 18);
      ipb.Text = "[Completed]";
      // The first value is set directly, without stepping through the timer.
      ipb.Value = Convert.ToInt32(m_PropertyInfo.GetValue(m_AceControl, null));

      ((IMziObject)m_AceControl).PropertyChanged += new EventHandler(AceControl_PropertyChanged);
    }

    private void Timer_Tick(Object sender, EventArgs e)
    {
      UltraProgressBar ipb = Control as UltraProgressBar;

      // The timer stops once the bar reaches the target. For example, with value 3 and target 6,
      // three ticks add 1 each (about 150 ms), and the fourth tick stops the timer.
      if (IsDisposed || ipb == null || ipb.Value == m_Destination)
      {
        m_Timer.Stop();
      }
      else
      {
        if (ipb.Value < m_Destination)
          ipb.Value += 1;
        else
          ipb.Value -= 1;
      }
    }

    private void AceControl_PropertyChanged(Object sender, EventArgs e)
    {
      MziControlView vi = MziControlView.GetMziControlView(m_AceControl);

      // Changes made while there is no view, or while its tools are hidden, are ignored. The bar
      // keeps its old value until a change arrives while the tools are visible.
      if (vi != null && vi.ToolsVisible)
      {
        m_Destination = Convert.ToInt32(m_PropertyInfo.GetValue(m_AceControl, null));
        m_Timer.Start();
      }
    }

    public UltraProgressBar UltraProgressBar
    {
      get { return Control as UltraProgressBar; }
    }

    protected override void Dispose(Boolean disposing)
    {
      if (m_Timer != null)
      {
        m_Timer.Stop();
        m_Timer.Dispose();
        m_Timer = null;
      }

      if (m_AceControl != null)
      {
        ((IMziObject)m_AceControl).PropertyChanged -= new EventHandler(AceControl_PropertyChanged);
        m_AceControl = null;
      }
      m_PropertyInfo = null;
      base.Dispose(disposing);
    }
  }
}

/*
 * Base control that loads its data on a background worker and binds the result on the UI thread. A
 * call to BeginGettingData passes its argument to the worker, whose DoWork calls the GetData
 * override. The completion handler either reports an error, drops a cancelled run, or passes the
 * result to OnDataReceived. OnDataReceived moves itself onto the AceBar thread if needed, then
 * calls BindData and OnCaptionChanged and clears the article's busy indicator. Subclasses must
 * override GetData, BindData and SAProviderDataChanged, because the base versions throw. The
 * constructor registers the control with the SADataProvider singleton, and Dispose unregisters it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using Solvelin.Ace.Util;
using Solvelin.UI;
using System.Diagnostics;
using Aoc.CoreClient;
using AceObjects.SliderBar;
using Aoc;

namespace Solvelin.Ace.UI
{
  /// <summary>
  /// Base class for all corporation controls.
  /// </summary>
  [TypeConverter(typeof(MziControlTypeConverter))]
  public class CorporationAceControl : AceRTControlBase, ISADataProviderListener
  {
    #region Private Members

    /// <summary>
    /// Kept only for the internal ControlType property; nothing here reads it.
    /// </summary>
    private CorpControlType m_ControlType;
    /// <summary>
    /// Replaced rather than reused whenever a new load starts while a previous one is still
    /// running; see InitializeDataBW.
    /// </summary>
    private BackgroundWorker m_DataBW;
    /// <summary>
    /// Created once per control and added to the menu by GetCurrentCommands; its target method name
    /// "Print" refers to the public Print method below.
    /// </summary>
    protected AceSimpleCommand m_PrintCommand;

    #endregion

    #region Constructors

    public CorporationAceControl()
   {
     m_PrintCommand = new AceSimpleCommand(Locale.GetString("הדפס"), "Solvelin.Ace.UI.Resources.print.png;AceGui", this, "Print", null);

     InitializeDataBW();

     this.AutoScroll = true;
     this.RightToLeft = RightToLeft.Yes;
     this.BackColor = Color.FromArgb(250, 255, 244);
     this.AllowDrop = true;
     this.SetStyle(
          ControlStyles.ResizeRedraw |
          ControlStyles.AllPaintingInWmPaint |
          ControlStyles.OptimizedDoubleBuffer, true);
      // Registration lasts until Dispose(true), so provider notifications can reach this control
      // for its whole lifetime.
      SADataProvider.Instance.AddListener(this);
    }

    #endregion

    #region SADataProviderListener Members

    public virtual void SAProviderDataChanged()
    {
      // Any subclass that stays registered as a listener must override this, or the first provider
      // data change throws.
      throw new AceException(this.GetType() + "OnDBChanged(): In order to use this method you must override it first.");
    }

    public virtual void SAProviderFinishInitialize()
    {
    }

    #endregion

    #region Public Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Only done on the disposing path, so a finalizer never touches the shared provider.
        SADataProvider.Instance.RemoveListener(this);
      }

      base.Dispose(disposing);
    }
        
    public void Print()
    {
      AcePrint printer = new AcePrint();

        printer.Print((Control)this);
    }

    #endregion

    #region Private and Protected Methods

    /// <summary>
    /// Unhooks and disposes any existing worker before creating a fresh one. A worker that is
    /// abandoned mid-run therefore can no longer raise RunWorkerCompleted into this control.
    /// </summary>
    private void InitializeDataBW()
    {
      if (m_DataBW != null)
      {
        m_DataBW.DoWork -= new DoWorkEventHandler(m_DataBW_DoWork);
        m_DataBW.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(m_DataBW_RunWorkerCompleted);
        m_DataBW.Dispose();
      }

      m_DataBW = new BackgroundWorker();
      m_DataBW.WorkerSupportsCancellation = true;
      m_DataBW.DoWork += new DoWorkEventHandler(m_DataBW_DoWork);
      m_DataBW.RunWorkerCompleted += new RunWorkerCompletedEventHandler(m_DataBW_RunWorkerCompleted);
    }

    /// <summary>
    /// Both the error and the cancel branch clear the busy indicator themselves, because they
    /// return before OnDataReceived, which normally clears it.
    /// </summary>
    private void m_DataBW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      if (e.Error != null)
      {
        MziArticle article = MziArticle.GetArticle(this);
        if (article != null)
        {
          article.BusyIndicator = false;
        }

				// The inner exception message is added only when present, otherwise an empty
				// string is used.
				MziGui.Application.ErrorMessage(String.Format("AA error: {0} Inner Exception: {1}", e.Error.Message, e.Error.InnerException == null ? "" : e.Error.InnerException.Message));
        return;
      }
      else if (e.Cancelled)
      {
        MziArticle article = MziArticle.GetArticle(this);
        if (article != null)
        {
          article.BusyIndicator = false;
        }
        return;
      }

      OnDataReceived(e.Result);
    }

    private void m_DataBW_DoWork(object sender, DoWorkEventArgs e)
    {
      BackgroundWorker worker = sender as BackgroundWorker;

      // The worker and event args are passed on so an override can poll CancellationPending and
      // set e.Cancel.
      e.Result = GetData(e.Argument, worker, e);
    }

    protected virtual void BeginGettingData(object argument)
    {
      // A null argument skips the worker entirely and binds null synchronously, which callers use
      // to clear the display.
      if (argument == null)
      {
        OnDataReceived(null);
        return;
      }

      if (m_DataBW.IsBusy)
      {
        // Cancellation alone would leave IsBusy true and make RunWorkerAsync throw, so a fresh
        // worker is created instead.
        m_DataBW.CancelAsync();
        this.InitializeDataBW();
      }
      MziArticle article = MziArticle.GetArticle(this);
      if (article != null)
      {
        article.BusyIndicator = true;
      }
      
      m_DataBW.RunWorkerAsync(argument);
    }

    protected virtual object GetData(object argument, BackgroundWorker worker, DoWorkEventArgs e)
    {
      throw new AceException("This method shouldn't be called directly. It must be overriden.");
    }

    protected virtual void OnDataReceived(object data)
    {
        // A late result for a disposed control is dropped.
        if (IsDisposed)
            return;

        try
        {
            XMziBar xMziBar = MziGui.Application.AceBar;
            // When called from a worker thread, the method re-posts itself onto the AceBar thread
            // and returns. The binding below then runs on that thread.
            if (xMziBar != null && xMziBar.InvokeRequired)
            {
                Action a = () => OnDataReceived(data);
                xMziBar.BeginInvoke(a);
                return;
            }
        }
        catch
        {
            // Any failure while checking or marshalling drops this result silently, and the busy
            // indicator stays set.
            return;
        }

        BindData(data);
        OnCaptionChanged();
      MziArticle article = MziArticle.GetArticle(this);
      if (article != null)
      {
        article.BusyIndicator = false;
      }
    }

    protected virtual void BindData(object data)
    {
      throw new AceException("This method shouldn't be called directly. It must be overriden.");
    }

    public void NavigateTo(MziLink link)
    {
      MziControlView m = MziControlView.GetMziControlView(this);
      if (m == null)
      {
        return;
      }

      // Navigate to the link inside the MziControlView.
      m.NavigateTo(link);
    }
    #endregion

    #region Public Properties

    public Image Image
    {
      get
      {
        // Reads the image from the MziControlAttribute on the concrete runtime type, not on this
        // base class.
        MziControlAttribute attribute = MziControlAttribute.GetMziControlAttribute(this.GetType());
        // A missing attribute is reported through Trace and then falls back to the default image
        // instead of throwing.
        System.Diagnostics.Trace.Assert(attribute != null);
        if (attribute == null)
        {
          return ImageLoader.DefaultImage;
        }

        return attribute.Image;
      }
    }

    internal CorpControlType ControlType
    {
      get { return m_ControlType; }
      set { m_ControlType = value; }
    }

    #endregion
#region Given Commands
        
    
    /// <summary>
    /// Return a list of current commands to be displayed under the Control's Menu.
    /// </summary>
    public override List<ICommand> GetCurrentCommands(object caller)
    {
        // The base may return null, so a new list is created in that case. This means the list
        // returned here is never null.
        List<ICommand> commands = base.GetCurrentCommands(caller);
        if (commands == null)
            commands = new List<ICommand>();

       commands.Add(this.m_PrintCommand);

        return commands;
    }

    #endregion
  }
}

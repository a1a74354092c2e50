/*
 * Single-item corporation control that tracks which Company the cluster's active item refers to
 * and loads that company's data. The cluster is reduced to the single issuer_num field whenever
 * fields, the cluster or the active item change. On cluster updates and item changes,
 * SetCompanyFromCluster reads the last issuer value of m_Item and maps it through SADataProvider
 * to a company id. It then sets the Company property, which starts a background load. A null
 * company binds null at once through BeginGettingData. Callbacks that arrive off the UI thread are
 * re-posted onto the AceBar thread before they touch the control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Aoc.Core;
using Solvelin.Ace.Util;
using Aoc.CoreClient;
using Aoc;

namespace Solvelin.Ace.UI
{
  public class CorporationCompanyControl : CorporationAceControl, ISADataProviderListener
  {
    #region Private Members

    protected Company m_Company;
    /// <summary>
    /// Looked up once on first use and then reused for every cluster reset.
    /// </summary>
    private FieldInfo m_IssuerIdField;

    /// <summary>
    /// Null until UpdateMainItem or SetActiveItem supplies an item. While it is null,
    /// SetCompanyFromCluster does nothing.
    /// </summary>
    protected Item m_Item;// the item in the cluster

    private System.ComponentModel.IContainer components;

    #endregion

    /// <summary>
    /// Constructor
    /// </summary>
    public CorporationCompanyControl()
    {
      InitializeComponent();

      // Marks the control as showing one item; the base is assumed to act on this flag.
      this.IsSingleItem = true;
    }

    #region SADataProviderListener Members

    public override void SAProviderDataChanged()
    {
      // A null Company results in BindData(null), which clears the view instead of fetching.
      this.BeginGettingData(this.Company);
    }

    public override void SAProviderFinishInitialize()
    {
      // Before any company is chosen, one is derived from the cluster; otherwise the existing
      // company refreshes itself.
      if (this.Company == null)
      {
        SetCompanyFromCluster();
        return;
      }

      this.Company.RefreshData();
    }


    #endregion

    /// <summary>
    /// Rebuilds the cluster from scratch each time: header options "none" and "nototal", and a
    /// single issuer_num column. Any other fields are discarded.
    /// </summary>
    private void SetClusterFields()
    {
      if (this.Cluster == null)
      {
        return;
      }

      Cluster.HeadersOption.Clear();
      Cluster.HeadersOption.Add("none");
      Cluster.HeadersOption.Add("nototal");

      if (m_IssuerIdField == null)
      {
        m_IssuerIdField = CoreClient.GetFieldInfo("issuer_num", "");
      }

      Cluster.Columns.Clear();
      Cluster.AddField(m_IssuerIdField);
    }

    protected override void OnInsertFields(int index, FieldInfoList fieldInfoList)
    {
      SetClusterFields();
    }

    protected override void SetFieldChooserData(Field previousField, Field newField)
    {
      SetClusterFields();
    }

    protected override void DropCluster(string cluster)
    {
      // Check first if it's valid cluster.
      try
      {
        // Parse acts as the validity check. If it throws, the drop is logged and ignored, and no
        // new cluster id is requested.
        this.Cluster.Parse(cluster);
        SetClusterFields();
        this.Cluster.GetNewClusterId(true);
      }
      catch (Exception ex)
      {
        Aoc.Logger.WriteException(ex, "Bad cluster dropped: " + cluster);
        return;
      }
    }

    protected override bool InternalLoadFromElement()
    {
      bool result = base.InternalLoadFromElement();
      SetClusterFields();
      return result;
    }

    public virtual Company Company
    {
      get { return m_Company; }
      set 
      {
        m_Company = value;
        // Every assignment starts a load, even when the same company is assigned again.
        BeginGettingData(this.Company); 
        this.OnPropertyChanged();
      }
    }

        public override List<ICommand> GetCurrentCommands(object caller)
        {
                List<ICommand> commands = new List<ICommand>();
                // The base never returns null, so AddRange is safe here; the copy already includes
                // the print command.
                commands.AddRange(base.GetCurrentCommands(caller));

                return commands;
        }

    protected override bool SetActiveItem(Item item)
    {
      bool ret = base.SetActiveItem(item);
      m_Item = item;
      this.SetClusterFields();
      return ret;
    }

    protected override void OnClusterChanged()
    {
      SetClusterFields();

      base.OnClusterChanged();

      // When connected, clears the bound data by loading with a null argument.
      if (CoreClient.GetConnectionStatus() != ConnectionStatus.Disconnected)
      {
        BeginGettingData(null);
      }
    }

    public override void OnClusterUpdate(Aoc.CoreClient.ClusterUpdates updates)
    {
        base.OnClusterUpdate(updates);
        if (IsDisposed)
            return;

        try
        {
            XMziBar xMziBar = MziGui.Application.AceBar;
            if (xMziBar != null && xMziBar.InvokeRequired)
            {
                Action a = () => OnClusterUpdate(updates);
                xMziBar.BeginInvoke(a);
                return;
            }
        }
        catch
        {
            return;
        }

      // Updates with a negative row count or no cells carry nothing to map, so they are ignored.
      if (updates.RowsCount < 0 || updates.Cells == null || updates.Cells.Count == 0)
        return;
      SetCompanyFromCluster();

    }

    public override void OnClusterItemsChanged()
    {
      base.OnClusterItemsChanged();
      this.UpdateMainItem();
      this.SetCompanyFromCluster();
    }

    private void SetCompanyFromCluster()
    {
        if (IsDisposed)
            return;

        try
        {
            XMziBar xMziBar = MziGui.Application.AceBar;
            if (xMziBar != null && xMziBar.InvokeRequired)
            {
                Action a = () => SetCompanyFromCluster();
                xMziBar.BeginInvoke(a);
                return;
            }
        }
        catch
        {
            return;
        }

        if (IsDisposed)
            return;

        try
        {
            XMziBar xMziBar = MziGui.Application.AceBar;
            if (xMziBar != null && xMziBar.InvokeRequired)
            {
                Action a = () => OnClusterItemsChanged();
                xMziBar.BeginInvoke(a);
                return;
            }
        }
        catch
        {
            return;
        }


      // Hidden or inactive controls keep their current company until a later update arrives while
      // they are visible and active.
      if (!this.Visible || !this.ActiveStatus || m_Item == null)
      {
        return;
      }

      string value = Cluster.GetLastUpdatedValue(m_Item, m_IssuerIdField);
      double doubleValue;
      // The value is parsed as a double and then truncated to int. For example, "12.7" becomes 12
      // and "12" stays 12.
      if (string.IsNullOrEmpty(value) || !double.TryParse(value, out doubleValue))
      {
        return;
      }
      int key = SADataProvider.Instance.GetCompanyId((int)doubleValue);
      // Any key of -1 or lower means no match, so Company becomes null; a key of 0 is accepted.
      if (key > -1)
      {
        this.Company = CompaniesManager.Instance.GetCompanyById(key);
        return;
      }

      this.Company = null;
    }

    private void UpdateMainItem()
    {
      // Runs under a TimedLock on this control so concurrent item refreshes do not interleave.
      using (TimedLock.Lock((object)this))
      {
        // Clears the old company display before m_Item is replaced, so stale data is not shown for
        // the new item.
        BeginGettingData(null);

        m_Item = null;
        if (Cluster == null || Cluster.Elements.Count == 0)
          return;

        // The caller, OnClusterItemsChanged, then runs SetCompanyFromCluster using this new item.
        m_Item = GetActiveItem();
      }
    }

    #region Windows Form Designer generated code

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    }
        
    #endregion

    #endregion
  }
}

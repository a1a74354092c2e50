/*
 * Links a synthetic contract panel to a client cluster feed. SetCluster creates a cluster through
 * the CoreClient singleton with this object as its user, and the Cluster setter swaps
 * registrations under the client's sync lock. Updates are moved onto the AceBar UI thread, the
 * call and put items are read from row 1, and then the owner panel is notified. Dispose
 * unregisters the cluster and releases the owner.
 */
using System;
using System.Windows.Forms;

using Aoc;
using Aoc.Core;
using Aoc.CoreClient;
using Aoc.Elements;
using MziGui;

namespace Solvelin.Ace.UI
{
    public class ContractCluster : IClusterUser
    {
        private SyntheticContractPanel m_Owner = null;
        private Item m_CallItem = null;
        private Item m_PutItem = null;
        private ClientCluster m_Cluster = null;
        public ContractCluster(SyntheticContractPanel owner)
        {
            this.m_Owner = owner;
        }

        public void SetCluster(string cluster)
        {
            this.Cluster = CoreClient.Instance.CreateCluster(cluster, this);
            this.Cluster.Enabled = true;
        }

        public Item Call
        {
            get { return this.m_CallItem; }
        }

        public Item Put
        {
            get { return this.m_PutItem; }
        }

        public ClientCluster Cluster
        {
            get { return this.m_Cluster; }
            set
            {
                // Assigning the current cluster again returns early, so it is not unregistered and
                // then registered again.
                if (this.m_Cluster == value)
                    return;
                lock (CoreClient.Instance.SyncObject)
                {
                    if (this.m_Cluster != null)
                        CoreClient.Instance.UnRegisterCluster(this.m_Cluster);
                    this.m_Cluster = value;
                    if (this.m_Cluster != null)
                    {
                        // The cluster must be owned by this instance; a cluster created for
                        // another user is logged and rejected with an AceException.
                        if (this.m_Cluster.Owner != this)
                        {
                            string err = "ContractCluster Cluster: invalid owner";
                            Logger.WriteError(err);
                            throw new AceException(err);
                        }
                        CoreClient.Instance.RegisterCluster(this.m_Cluster, false);
                    }
                }
            }
        }

        #region IClusterUser Members

        public void OnAccountName(string context)
        {
        }

        public void OnClusterError(string err)
        {
        }

        public void OnClusterId(string clusterId)
        {
        }

        public void OnClusterItemsChanged()
        {
        }

        public void OnClusterUpdate(ClusterUpdates updates)
        {
            // When called off the UI thread, the method runs itself again on the AceBar's thread
            // through a blocking Invoke and then returns, so the item fields and the owner
            // callback are only touched on the UI thread.
            if (MziGui.Application.AceBar.InvokeRequired)
            {
                MziGui.Application.AceBar.Invoke((System.Action)delegate()
                {
                    this.OnClusterUpdate(updates);
                });
                return;
            }

            foreach (ClusterCellUpdate cu in updates.Cells)
            {
                // Only row 1 is read: column 0 gives the call item as is, while column 1's value
                // is wrapped in a new put Item. Other cells are ignored.
                if (cu.RowIndex == 1)
                {
                    if (cu.ColumnIndex == 0)
                    {
                        this.m_CallItem = cu.Item;
                    }
                    else if (cu.ColumnIndex == 1)
                    {
                        this.m_PutItem = new Item(cu.Value);
                    }
                }
            }
            // The owner is notified after Call and Put are refreshed, so it can read them. After
            // Dispose the owner is null and this step is skipped.
            if (this.m_Owner != null)
                this.m_Owner.OnContractClusterUpdate(updates, this);
        }

        public void OnHierarchyChanged()
        {
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            if (this.m_Cluster != null)
                CoreClient.Instance.UnRegisterCluster(this.m_Cluster);
            this.m_Cluster = null;
            this.m_Owner = null;
        }

        #endregion
    }
}

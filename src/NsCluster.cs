/*
 * Keeps one core-client cluster for an Nss group on behalf of an HtmlYieldCurveControl. The
 * constructor creates and enables a cluster owned by this object, and the Cluster setter registers
 * it with the shared core client while holding its sync lock. When the cluster reports its id, the
 * owner gets this object's id and name. Updates are moved to the application bar's UI thread
 * before they are forwarded. Dispose unregisters the cluster and drops the owner.
 */
using System;
using Aoc;
using Aoc.CoreClient;

namespace Solvelin.Ace.UI
{
	class NsCluster : IClusterUser
	{
		HtmlYieldCurveControl m_Owner;
		string m_Id, m_Name;
		ClientCluster m_Cluster;

		internal NsCluster(string id, string name, string cluster, HtmlYieldCurveControl owner)
		{
			m_Id = id;
			m_Name = name;
			m_Owner = owner;
			this.Cluster = Aoc.CoreClient.CoreClient.Instance.CreateCluster(cluster, this);
			this.Cluster.Enabled = true;
		}

		public ClientCluster Cluster
		{
			get
			{
				return m_Cluster;
			}
			set
			{
				// Assigning the cluster already held does nothing, so it is not unregistered and
				// registered again.
				if (m_Cluster == value)
					return;
				lock (Aoc.CoreClient.CoreClient.Instance.SyncObject)
				{
					if (m_Cluster != null)
					{
						Aoc.CoreClient.CoreClient.Instance.UnRegisterCluster(m_Cluster);
					}

					m_Cluster = value;

					if (m_Cluster != null)
					{
						// Only a cluster created with this object as its owner can be registered;
						// any other cluster is logged and throws.
						if (m_Cluster.Owner != this)
						{
							string em = "ContractCluster Cluster: invalid owner";
							Logger.WriteError(em);
							throw new AceException(em);
						}
						Aoc.CoreClient.CoreClient.Instance.RegisterCluster(m_Cluster, false);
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
			m_Owner.OnNewNsCluster(m_Id, m_Name);
		}

		public void OnClusterItemsChanged()
		{

		}

		public void OnClusterUpdate(Aoc.CoreClient.ClusterUpdates updates)
		{
			if (MziGui.Application.AceBar.InvokeRequired)
			{
				System.Action asyncUpdate = () => OnClusterUpdate(updates);
				MziGui.Application.AceBar.Invoke(asyncUpdate);
				return;
			}

			m_Owner.OnNsClusterUpdates(m_Id, updates);
		}

		public void OnHierarchyChanged()
		{
		}

		#endregion

		public void Dispose()
		{
			if (m_Cluster != null)
			{
				Aoc.CoreClient.CoreClient.Instance.UnRegisterCluster(m_Cluster);
			}
			m_Cluster = null;
			m_Owner = null;
		}
	}
}

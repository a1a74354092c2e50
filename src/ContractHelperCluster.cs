/*
 * Builds a cluster query that lists synthetic-underlying fields for a set of items, sorted by the
 * buy or sell synthetic field, and registers the resulting ClientCluster with CoreClient. SetItems
 * composes the query and passes it to SetCluster. Assigning through the Cluster setter unregisters
 * any earlier cluster before the new one is registered. The IClusterUser callbacks do nothing, and
 * Dispose unregisters the cluster.
 */
using Solvelin.Ace.UI;
using Aoc;
using Aoc.Core;
using Aoc.CoreClient;
using Aoc.CoreLib;

namespace Solvelin.Ace.UI
{
	public class ContractHelperCluster : IClusterUser
	{
		SyntheticContractPanel m_Owner;
		ClientCluster m_Cluster;

		public ContractHelperCluster(SyntheticContractPanel owner)
		{
			m_Owner = owner;
		}


		private void SetCluster(string cluster)
		{
			// Passes this as the cluster user; the setter throws unless the new cluster's Owner is
			// this object.
			Cluster = CoreClient.Instance.CreateCluster(cluster, this);
			Cluster.Enabled = true;
		}


		public void SetItems(Aoc.CoreClient.ItemList items , string buysell )
		{

		// Items X and Y give "from X + Y". With no items the query is just "from ".
		string  query = "from ";

			foreach (Item item in items)
			{
				if (query != "from ")
				{
					query += " + ";
				}

				query += item.Symbol;
			}
			string cluster = "select underlying_synthetic_put:# , name , bid , ask , underlying_synthetic_" + buysell +"_amount , underlying_synthetic_" + buysell + " ";
			string sort = " sortby underlying_synthetic_" + buysell ;
			// Sell results are sorted descending, buy results ascending.
			if ( buysell == "sell")
			{
				sort += " desc";
			}
			string headers = " headers none,nototal";

			SetCluster(cluster + query + sort + headers);
		}


		#region IClusterUser Members
		public ClientCluster Cluster
		{
			get
			{
				return m_Cluster;
			}

			set
			{
				if (m_Cluster == value)
				{
					return;
				}

				// Unregistering the old cluster and registering the new one happen under
				// CoreClient's lock, so no other holder of that lock sees a half-swapped state.
				lock (CoreClient.Instance.SyncObject)
				{
					if (m_Cluster != null)
					{
						CoreClient.Instance.UnRegisterCluster(m_Cluster);
					}

					m_Cluster = value;
					if (m_Cluster != null)
					{
						if (m_Cluster.Owner != this)
						{
							string errmsg = "ContractCluster Cluster: invalid owner";
							Logger.WriteError(errmsg);
							throw new AceException(errmsg);
						}
						CoreClient.Instance.RegisterCluster(m_Cluster, false);
					}
				}
			}
		}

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
		}

		public void OnHierarchyChanged()
		{
		}
		#endregion

		public void Dispose()
		{
			// Unregisters directly rather than through the setter, then clears both references.
			if (m_Cluster != null)
			{
				CoreClient.Instance.UnRegisterCluster(m_Cluster);
			}
			m_Cluster = null;
			m_Owner = null ;
		}


	}
}

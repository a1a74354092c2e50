using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Aoc.Core;

namespace Aoc.CoreClient
{
	public enum ConnectionStatus { Disconnected = 0, ONLINE = 1, Connected = ONLINE, OK = ONLINE }

	/// <summary>A control or helper fed by a cluster; the client calls it on the thread that registered the cluster.</summary>
	public interface IClusterUser : IDisposable
	{
		ClientCluster Cluster { get; set; }
		void OnClusterUpdate(ClusterUpdates updates);
		void OnClusterItemsChanged();
		void OnClusterError(string err);
		void OnClusterId(string clusterId);
		void OnAccountName(string context);
		void OnHierarchyChanged();
	}

	/// <summary>An object told when the client (re)connects.</summary>
	public interface ICoreClientBase
	{
		void OnConnected();
		void OnPermissions();
	}

	public interface ICoreInfoUser
	{
		void ProcessResult(XElement elm);
	}

	/// <summary>Cells of a cluster that changed. Row 0 holds the column headers, column 0 the row's item; data is 1-based.</summary>
	public class ClusterUpdates
	{
		public ClusterUpdates(int rowsCount) { RowsCount = rowsCount; Cells = new List<ClusterCellUpdate>(); }
		public List<ClusterCellUpdate> Cells { get; private set; }
		public int RowsCount { get; private set; }
	}

	public class ClusterCellUpdate
	{
		public int RowIndex { get; set; }
		public int ColumnIndex { get; set; }
		public Item Item { get; set; }
		public Field Field { get; set; }
		public string Value { get; set; }
		public string PrevValue { get; set; }
		public StanceValue Stance { get; set; }
	}

	public class ItemList : List<Item>
	{
		public ItemList() { }
		public ItemList(IEnumerable<Item> items) : base(items) { }
	}

	/// <summary>Result of GetClusterValuesInChunks: the cells of a one-off cluster (rows and columns 1-based).</summary>
	public class ClusterValues
	{
		public string Error { get; set; }
		public List<ClusterValue> Cells { get; set; }
	}

	public class ClusterValue
	{
		public int Row { get; set; }
		public int Column { get; set; }
		public string Value { get; set; }
	}

	/// <summary>A history series subscription (CreateAocHistUser / RegisterAocHistUser).</summary>
	public interface IAocHistUser
	{
		Item Item { get; }
		HistSqlDataKind DataKind { get; }
		HistSqlDataKind RealDataKind { get; }
		DateTime StartDate { get; set; }
		DateTime EndDate { get; set; }
		ChartPointInfoList List { get; }
		bool Active { get; set; }
		IAocHistUpdatee m_Listener { get; set; }
	}

	public interface IAocHistUpdatee
	{
		void OnDataUpdate(IAocHistUser user, bool totalUpdate);
		void OnDataTimeOut(IAocHistUser user);
	}

	/// <summary>The Lanralin name of IAocHistUpdatee.</summary>
	public interface ILanralinHistUpdatee : IAocHistUpdatee { }

	public class AocHistUser : IAocHistUser
	{
		internal AocHistUser(Item item, HistSqlDataKind kind, TradeStage stage, DateTime from, DateTime to)
		{
			Item = item; DataKind = RealDataKind = kind; Stage = stage; StartDate = from; EndDate = to; List = new ChartPointInfoList();
		}
		public Item Item { get; private set; }
		public HistSqlDataKind DataKind { get; private set; }
		public HistSqlDataKind RealDataKind { get; private set; }
		public TradeStage Stage { get; private set; }
		public DateTime StartDate { get; set; }
		public DateTime EndDate { get; set; }
		public ChartPointInfoList List { get; private set; }
		public bool Active { get; set; }
		public IAocHistUpdatee m_Listener { get; set; }
		internal System.Threading.SynchronizationContext Sync;
		internal bool IsIntraday { get { return DataKind == HistSqlDataKind.Intraday || DataKind == HistSqlDataKind.Price; } }
	}
}

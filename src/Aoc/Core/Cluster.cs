using Aoc.CoreClient;

namespace Aoc.Core
{
	/// <summary>A cluster made by the client (CreateCluster) or for parsing a saved query (new Cluster(core)).</summary>
	public class Cluster : ClientCluster
	{
		public Cluster(ICoreClient core) : base(core) { }

		public enum TopOperator { NONE = 0, TOP = 1, BOTTOM = 2, No = NONE, Top = TOP, Botton = BOTTOM }
	}

	public static class ClusterExtensions
	{
		/// <summary>ClientCluster.FieldInfoListTostring called on a cluster.</summary>
		public static string FieldInfoListTostring(this ClientCluster cluster, FieldInfoList list, ICoreClient core) { return ClientCluster.FieldInfoListTostring(list, core); }
	}

	/// <summary>The values of Cluster.TopOperator as a cluster's TopOperator property gives them.</summary>
	public sealed class ClusterTopOperators
	{
		public Cluster.TopOperator NONE { get { return Cluster.TopOperator.NONE; } }
		public Cluster.TopOperator TOP { get { return Cluster.TopOperator.TOP; } }
		public Cluster.TopOperator BOTTOM { get { return Cluster.TopOperator.BOTTOM; } }
	}

	/// <summary>A row source of a cluster: an item/list/source symbol or a caption header.</summary>
	public class ClusterElement
	{
		public ClusterElement(ClusterElementKind kind, string symbol) { Kind = kind; Symbol = symbol; }
		public ClusterElementKind Kind { get; set; }
		public string Symbol { get; set; }
		public override string ToString() { return Symbol; }
	}
}

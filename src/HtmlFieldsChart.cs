/*
 * Shows a cluster chart in an HTML view by passing the query from GetCql to SetHtmlCluster each
 * time the control is activated. GetCql first requires ClustersFields to hold an entry for
 * "fieldschart" and throws otherwise. It then returns a fixed CQL query, and subclasses may
 * override it.
 */
using System.ComponentModel;
using System.Windows.Forms;

using Aoc;
using Aoc.Core;
using Aoc.CoreClient;

namespace Solvelin.Ace.UI
{
	[TypeConverter(typeof(MziControlTypeConverter))]
	[MziControl(
		"גרף שדות",
		"גרף SKEW",
		"__FieldsGraph.png",
		MziControlUsage.All,
		"Alex")]
	public class HtmlFieldsChart:HtmlClusterBase
	{
		public HtmlFieldsChart():base(AceBase.ApplicationOptions.FieldsChart)
		{
			this.DoItemNavigate(new Item(""));
		}

		protected override void OnControlActivate(bool firstTime)
		{
			base.OnControlActivate(firstTime);

			string cql = GetCql();
			SetHtmlCluster(cql);
		}

		protected virtual string GetCql()
		{
			string clusterId = "fieldschart";
			string sFields = ClustersFields[clusterId];
			if (string.IsNullOrEmpty(sFields))
			{
				throw (E)("error - no cluster fields for " + clusterId);
			}

			string CQL = "select exercise_price_nominal:15,iv_future:15,value:20 from maofshortcall  none,nototal  where exercise_price_nominal > 1 and iv_future>0";
			return CQL;

		}
	}
}

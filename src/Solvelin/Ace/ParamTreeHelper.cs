/*
 * Lazily creates one shared instance. On construction it reads YieldCurveConfig.ace and builds an
 * NssGroup for each ParamSecs group. Each group maps parameter names to item symbols and takes its
 * caption from the Groups entry with the same Id. NssGroup.Parms reads each item's last_known from
 * the core client and subtracts 100 to give the Nelson-Siegel parameters. Listeners are added and
 * removed under a lock on their list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using Aoc;
using Aoc.FinMath.Bond;
using Solvelin.Ace.UI;

namespace Solvelin.Ace.Util
{
	/// <summary>The model parameters of the parameter tree: the Nelson-Siegel groups of YieldCurveConfig.ace
	/// (YieldCurve/ParamSecs/Group: a ParamSec item per parameter, whose last_known is 100 + the parameter), and the
	/// controls that follow them.</summary>
	public class ParamTreeHelper
	{
		static ParamTreeHelper s_Instance;
		public static ParamTreeHelper Instance { get { return s_Instance ?? (s_Instance = new ParamTreeHelper()); } }

		readonly List<NssGroup> m_Groups = new List<NssGroup>();
		readonly List<IParamTreeListener> m_Users = new List<IParamTreeListener>();

		public class NssGroup
		{
			internal Dictionary<string, string> Secs = new Dictionary<string, string>();

			internal NssGroup() { }
			/// <summary>
			/// The copy shares the same Secs dictionary, so parameter items later set on either
			/// group show in both.
			/// </summary>
			public NssGroup(NssGroup g) { Name = g.Name; Caption = g.Caption; Secs = g.Secs; }

			public string Name { get; internal set; }
			public string Caption { get; set; }

			/// <summary>The parameters now (null when any is missing).</summary>
			public NSParms Parms
			{
				get
				{
					var p = new NSParms();
					foreach (var kv in Secs)
					{
						object o = Aoc.CoreClient.CoreClient.Instance.GetData(kv.Value, "last_known");
						double v;
						// One missing or non-numeric value makes the whole result null.
						if (o == null || !double.TryParse(Convert.ToString(o, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out v)) return null;
						// For example, a last_known of 101.5 gives a parameter of 1.5.
						v -= 100;
						switch (kv.Key) { case "tau": p.tau = v; break; case "beta0": p.beta0 = v; break; case "beta1": p.beta1 = v; break; case "beta2": p.beta2 = v; break; }
					}
					// Exactly four entries are required. With fewer, the result is null even
					// though every read succeeded.
					return Secs.Count == 4 ? p : null;
				}
			}
		}

		ParamTreeHelper()
		{
			var doc = new XmlDocument();
			// If the file is missing or empty, no groups are built and NssGroupsCount is 0.
			if (!AceFile.Instance.TryReadUserXmlFile("", doc, "YieldCurveConfig.ace") || doc.DocumentElement == null) return;
			foreach (XmlElement e in doc.SelectNodes("YieldCurve/ParamSecs/Group"))
			{
				string id = e.GetAttribute("Id");
				var names = doc.SelectNodes("YieldCurve/Groups/Group[@Id='" + id + "']/@Name");
				var g = new NssGroup { Name = id, Caption = names.Count > 0 ? names[0].Value : id };
				// A repeated Param name keeps the last Item given for it.
				foreach (XmlElement p in e.SelectNodes("ParamSec")) g.Secs[p.GetAttribute("Param")] = p.GetAttribute("Item");
				m_Groups.Add(g);
			}
		}

		public int NssGroupsCount { get { return m_Groups.Count; } }

		/// <summary>
		/// An out-of-range index returns null instead of throwing.
		/// </summary>
		public NssGroup GetNssGroup(int index) { return index >= 0 && index < m_Groups.Count ? m_Groups[index] : null; }

		public NssGroup GetNssGroup(string name) { return m_Groups.FirstOrDefault(g => g.Name == name); }

		/// <summary>
		/// Registering the same listener twice leaves a single entry.
		/// </summary>
		public void RegisterUser(IParamTreeListener user) { lock (m_Users) if (!m_Users.Contains(user)) m_Users.Add(user); }

		public void UnRegisterUser(IParamTreeListener user) { lock (m_Users) m_Users.Remove(user); }
	}
}

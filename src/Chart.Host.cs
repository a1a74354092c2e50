using System;
using System.Xml;

namespace Solvelin.Ace.UI
{
	/// <summary>Members the Chart parts use that the framework base does not give in that form.</summary>
	public partial class Chart
	{
		/// <summary>Link kinds as Chart.ControlEvents names them (Sync.kItem); a nested type, so calls of the base's
		/// Sync(kind) still find the method.</summary>
		private static class Sync
		{
			public static readonly string kItem = AceBase.BridgeSyncName;
		}

		/// <summary>The user's Plugins folder (formula plugins), which LoadPlugins requires: made on first use of
		/// the chart, before its static constructor runs LoadPlugins.</summary>
		private static readonly string s_PluginsFolder = Aoc.AceFile.Instance.CreateUserFolder(null, "Plugins");

		/// <summary>The saved layout; setting it (Clone) hands it to the base as the layout to apply.</summary>
		public new XmlElement XmlElement
		{
			get { return base.XmlElement; }
			set { LoadFromXmlElement(value); }
		}

		/// <summary>The chart's style dialog: its skin edited on a preview (ChartSkinEditor, under a name of its own so
		/// that Cancel leaves the chart as it was); OK keeps the edited skin, Default goes back to the skin's styles.</summary>
		internal void ShowSkinEditor()
		{
			using (var editor = new ChartSkinEditor(m_Chart, GetPrivSkinName() + "." + Guid.NewGuid().ToString("N")))
			{
				editor.ShowDialog(this);
				if (editor.SkinName == DefaultSkinName)
				{
					m_SkinName = string.Empty;
					UpdateChartSkin(GetDrawStyle());
				}
				else if (m_Chart.Skin == editor.SkinName)
				{
					m_FormulaSkin = Easychart.Finance.FormulaSkin.GetSkinByName(editor.SkinName);
					SkinName = editor.SkinName;
				}
			}
		}

		private EventHandler m_LockedChanged;
		private bool m_LastLocked;

		/// <summary>Raised when Locked changes (the base raises PropertyChanged right after OnLockedChanged).</summary>
		public event EventHandler LockedChanged
		{
			add
			{
				if (m_LockedChanged == null)
				{
					m_LastLocked = Locked;
					PropertyChanged += RaiseLockedChanged;
				}
				m_LockedChanged += value;
			}
			remove { m_LockedChanged -= value; }
		}

		private void RaiseLockedChanged(object sender, EventArgs e)
		{
			if (Locked == m_LastLocked) return;
			m_LastLocked = Locked;
			if (m_LockedChanged != null) m_LockedChanged(this, e);
		}
	}
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Solvelin.Ace.UI;

namespace MziGui
{
	/// <summary>The application object the controls reach as MziGui.Application (or AceBase.Application):
	/// its main tool bar (the control that marshals to the UI thread), caption, properties, skin change
	/// and the requests a control makes of the shell. The shell sets AceBar on the UI thread at start,
	/// subscribes to NewZoneRequested and sets IsLoading while it restores a layout.</summary>
	public class Application : IIxnelixObject
	{
		static Application s_Instance;
		readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		XMziBar m_AceBar;

		public static Application Instance { get { return s_Instance ?? (s_Instance = new Application()); } }

		Application()
		{
			// Trading is an entitlement: off unless granted.
			m_Properties["istrading"] = false;
			Options = new AceApplicationOptions();
			AceSkinManager.Instance.CurrentSkinChanged += delegate
			{
				if (CurrentSkinChanged != null) CurrentSkinChanged(this, EventArgs.Empty);
			};
		}

		public string Caption { get { return "Ace"; } }
		public event EventHandler PropertyChanged;
		public event EventHandler CurrentSkinChanged;

		/// <summary>Asks the shell for a new empty zone (a new work area).</summary>
		public event EventHandler NewZoneRequested;

		/// <summary>The main tool bar; made (with its window handle) on first use if the shell set none.</summary>
		public XMziBar AceBar
		{
			get
			{
				if (m_AceBar == null)
				{
					m_AceBar = new XMziBar();
					m_AceBar.CreateControl();
				}
				return m_AceBar;
			}
			set { m_AceBar = value; }
		}

		public AceControlsManager AceControlsManager { get { return AceControlsManager.Instance; } }

		public object Options { get; private set; }

		/// <summary>True while the shell restores a saved layout.</summary>
		public bool IsLoading { get; set; }

		public object GetProperty(string name)
		{
			object v;
			return m_Properties.TryGetValue(name, out v) ? v : null;
		}

		public void SetProperty(string name, object value)
		{
			m_Properties[name] = value;
			if (PropertyChanged != null) PropertyChanged(this, EventArgs.Empty);
		}

		public DrawStyle GetDrawStyle(string element) { return AceSkinManager.Instance.CurrentSkin.GetDrawStyle("", element); }

		public void ErrorMessage(string message)
		{
			Aoc.Logger.WriteError(message);
			AceMessageBox.Show(Caption, message);
		}

		/// <summary>Shows the object's properties in a property grid window.</summary>
		public void ShowPropertiesForObject(object obj)
		{
			if (obj == null) return;
			var f = new Form { Text = "מאפיינים", Size = new Size(380, 520), StartPosition = FormStartPosition.CenterScreen, RightToLeft = RightToLeft.Yes };
			f.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = obj });
			f.Show();
		}

		/// <summary>A control's style dialog; a chart's is its skin editor.</summary>
		public void ShowStyleDialog(object obj)
		{
			if (obj is Chart) ((Chart)obj).ShowSkinEditor();
			else AceSkinManager.Instance.ShowStyleDialog(obj, null);
		}

		public void NewZone()
		{
			if (NewZoneRequested != null) NewZoneRequested(this, EventArgs.Empty);
		}

		/// <summary>Hands an application event to every open control (AceRTControlBase.NotifyEvent).</summary>
		public void NotifyControls(AceApplicationEventArgs args)
		{
			foreach (AceRTControlBase c in AceRTControlBase.OpenControls)
				c.NotifyEvent(args);
		}
	}
}

/*
 * Hosts a financial-report grid for the selected company, with toolbar selectors for report
 * section, column view and period. Changing ReportSection or PeriodMode calls BeginGettingData.
 * GetData then runs with a BackgroundWorker: it refreshes the available sections when the
 * company's report kind changes and fetches the section data. OnDataReceived and BindData marshal
 * back to the UI thread through the application bar before touching the grid, and raise the
 * section-list change there. The file also exports the grid to CSV and offers a period drop-down
 * that hides the calendar-yearly choice when that option is off.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Solvelin.Ace.Util;

using Aoc;
using Aoc.Core;
using Aoc.AovechAPI;

namespace Solvelin.Ace.UI
{
	[
	TypeConverter(typeof(MziControlTypeConverter)),
	DiscoveryLevel(-1),
	// for corp ctrl
	CorporationLinkControl,
	NeededTool("Solvelin.Ace.UI.ItemChooser"),
	AceBridge(AceBridgeType.PublicationsCutBuilding),
	ToolBarLayout("קישורים", true, Edge.Top),
	MziControl("דוח כספי", "דוח כספי", "__Portfolio.png", MziControlUsage.FullClient, null, true)
	]
	public class FinancialReportControl : CorporationCompanyControl
	{
		#region Private Members

		/// <summary>
		/// Created in the constructor and never replaced, so the setters that skip a null check
		/// rely on it existing.
		/// </summary>
		private SaGrid						m_Grid			= null;
		private ReportSection				m_ReportSection;
		private ReportKind					m_ReportKind;
		/// <summary>
		/// Null until the first GetData; while null, ReportSection accepts any value.
		/// </summary>
		private List<ReportSection>			m_AvailableReportSections;
		/// <summary>
		/// Set on the worker thread in GetData and consumed on the UI thread in OnDataReceived, so
		/// the change event is raised only after data arrives.
		/// </summary>
		private bool						m_AvailableReportSectionsChanged;

		#endregion

		#region Events

		public event EventHandler AvailableReportSectionsChanged;
		protected void OnAvailableReportSectionsChanged()
		{
			if (AvailableReportSectionsChanged != null)
				AvailableReportSectionsChanged(this, EventArgs.Empty);
		}

		#endregion

		#region Construction

		/// <summary>
		/// The toolbar selectors are bound by property name through reflection, so renaming
		/// ReportSection or ColumnViewMode breaks them.
		/// </summary>
		public FinancialReportControl()
		{
			ControlType = CorpControlType.FinancialReport;

			InitializeComponent();

			m_Grid = new SaGrid();
			m_Grid.AmortMethod = AmortMethod.Gross;
			m_Grid.DisplayMode = DisplayMode.ReportCoin;
			m_Grid.PeriodMode = PeriodKind.Accumulated;

			toolStripContainer1.ContentPanel.Controls.Add(m_Grid);
			toolStrip1.Items.Add(new AceToolStripReportSectionSelector(this, GetType().GetProperty("ReportSection")));
			toolStrip1.Items.Add(new ToolStripSeparator());
			toolStrip1.Items.Add(new AceToolStripEnumComboBox(this, GetType().GetProperty("ColumnViewMode")));
		}


		#endregion

		#region Properties

		/// <summary>
		/// Reads the EnumDisplayNameAttribute on the enum member that val names; a member without
		/// it yields an empty string.
		/// </summary>
		private string GetEnumValueDisplayName(object val)
		{								
			Type type = val.GetType();
			System.Reflection.FieldInfo fi = type.GetField(Enum.GetName(type, val));
			object[] attrs = fi.GetCustomAttributes(typeof(EnumDisplayNameAttribute), false);
			if (attrs.GetLength(0) == 0)
				return "";
			EnumDisplayNameAttribute edna = (EnumDisplayNameAttribute)attrs[0];			
			return edna.EnumDisplayName;						
		}

		public List<ReportSection> AvailableReportSections
		{
			get
			{
				return m_AvailableReportSections;
			}
		}

		[ 
		Saveable,
		DependsOn("Company"),
		]
		public SaGridCollumnViewMode ColumnViewMode
		{
			get
			{
				if (m_Grid == null)
					return SaGridCollumnViewMode.Quarterly;
				return m_Grid.ColumnViewMode;
			}
			// Needs no reload; only the grid's column layout changes.
			set
			{
				m_Grid.ColumnViewMode = value;
				OnPropertyChanged();
			}
		}
		
		[
		DependsOn("Company"),
		Saveable,
		]
		public ReportSection ReportSection
		{
			get
			{
				if (m_Grid == null)
					return ReportSection.Undefined;
				return m_ReportSection;
			}
			// When the available list is known, values outside it are ignored. A valid value is
			// always stored, but data loads only when there is a company, a grid and an active
			// control.
			set
			{
				if (AvailableReportSections != null &&
					!AvailableReportSections.Contains(value))
					return;

				m_ReportSection = value;

				if (Company == null ||
					m_Grid == null ||
					!ActiveStatus)
					return;

				BeginGettingData(Company);
				OnPropertyChanged();
			}
		}

		public ReportKind ReportKind
		{
			get
			{
				return m_ReportKind;
			}
		}

		[
		DisplayName("בחר תקופה"),
		Saveable,
		GlobalizedCategory("מאפיינים"),
		MziProperty(typeof(AceToolStripPeriodKindDropDownButton)),
		]
		public PeriodKind PeriodMode
		{
			get
			{
				if (m_Grid == null)
					return PeriodKind.Accumulated;
				return m_Grid.PeriodMode;
			}
			// With SupportSA4Qtrs off, CalcYearly is stored as Accumulated, so reading back may
			// differ from what was set.
			set
			{
				if (m_Grid == null)
					return;

				PeriodKind newPerMode = value;
				if (!SupportSA4Qtrs && (newPerMode == PeriodKind.CalcYearly ))
				{
					newPerMode = PeriodKind.Accumulated;
				}

				m_Grid.PeriodMode = newPerMode;

				if (Company == null || !ActiveStatus)
					return;

				BeginGettingData(Company);
				OnPropertyChanged();
			}
		}

		public bool SupportSA4Qtrs
		{
			get
			{
				// Any failure to get the application options as AceApplicationOptions counts as
				// unsupported.
				AceApplicationOptions options = AceBase.Application.Options as AceApplicationOptions;
				if (options == null)
					return false;
				return options.SupportSA4Qtrs;
			}
		}
		
		[
		Saveable,
		MziProperty(null, "כללי", "collapse.png"),
		DisplayName("אפשר כיווץ"),
		GlobalizedCategory("מאפיינים"),
		]
		public bool AllowCollapse
		{
			get
			{
				if (m_Grid == null)
					return false;
				return m_Grid.AllowCollapse;
			}
			set
			{
				if (m_Grid == null)
					return;
				// Skips the property-changed notification when the value does not change.
				if (m_Grid.AllowCollapse == value)
					return;
				m_Grid.AllowCollapse = value;
				OnPropertyChanged();
			}
		}

		public override string Caption
		{
			get
			{
				// With a display name "X" the caption becomes " X - " followed by the base
				// caption; with none, the base caption is used unchanged.
				string pk = GetEnumValueDisplayName(PeriodMode);
				if (!String.IsNullOrEmpty(pk))
					return " " + pk + " - " + base.Caption;
				else
					return base.Caption;  
			}
		}

		#endregion

		#region Overrides

		/// <summary>
		/// The available sections are looked up again only when the company's report kind differs
		/// from the cached one or the list was never loaded. After that the current section is kept
		/// if still offered, else replaced by the first one, or by Undefined when the list is
		/// empty.
		/// </summary>
		protected override object  GetData(object argument, BackgroundWorker worker,
			DoWorkEventArgs e)
		{
			Company company = argument as Company;
			if (company == null)
				return null;

			ReportKind rk = SADataProvider.Instance.GetReportKind(company.CompanyId);
			if (m_ReportKind != rk || m_AvailableReportSections == null)
			{
				m_ReportKind = rk;

				List<ReportSection> list = SADataProvider.Instance.GetAvailableReportSections(company.CompanyId);
				if (!EqualReportSectionLists(list, m_AvailableReportSections))
				{
					m_AvailableReportSectionsChanged = true;
					m_AvailableReportSections = list;
				}

				// The field is set directly here, so no second load starts; the property change
				// is raised on the UI thread, in OnDataReceived.
				if (m_AvailableReportSections == null ||
					m_AvailableReportSections.Count < 1)
					m_ReportSection = ReportSection.Undefined;
				else if (!m_AvailableReportSections.Contains(ReportSection))
					m_ReportSection = AvailableReportSections[0];
			}

			// No section list means no data; an empty list still fetches with
			// ReportSection.Undefined.
			if (m_AvailableReportSections == null)
				return null;
			return SADataProvider.Instance.GetReportSection(company.CompanyId,
				ReportSection, PeriodMode);
		}

		/// <summary>
		/// Compares by count and membership, ignoring order. Duplicates are not counted, so [A, A,
		/// B] and [A, B, B] compare equal.
		/// </summary>
		private bool EqualReportSectionLists(List<ReportSection> rsList1, 
			List<ReportSection> rsList2)
		{
			if (rsList1 == null && rsList2 == null)
				return true;
			if (rsList1 == null || rsList2 == null)
				return false;
			if ( rsList1.Count != rsList2.Count )
				return false;
			
			foreach (ReportSection rs1 in rsList1)
				if (!rsList2.Contains(rs1))
					return false;
			
			return true;
		}
	
		/// <summary>
		/// A failure while reading the bar drops the data without showing it.
		/// </summary>
		protected override void OnDataReceived(object data)
		{
			if (IsDisposed)
				return;

			// data was received by a background thread, we must recover UI thread
			XMziBar bar = null;
			try
			{
				bar = MziGui.Application.AceBar;
				if (bar != null && bar.InvokeRequired)
				{
					Action action = () => this.OnDataReceived(data);
					bar.BeginInvoke(action);
					return;
				}
			}
			catch
			{
				return;
			}

			// The grid gets the company id, or 0 with no company, before the base handling of the
			// data.
			if (Company != null)
				m_Grid.CompanyId = Company.CompanyId;
			else
				m_Grid.CompanyId = 0;

			base.OnDataReceived(data);

			// Raised here on the UI thread for a change that GetData recorded on the worker
			// thread.
			if (m_AvailableReportSectionsChanged)
			{
				m_AvailableReportSectionsChanged = false;
				OnAvailableReportSectionsChanged();
				OnPropertyChanged();
			}
		}
	
		/// <summary>
		/// Uses the same UI-thread marshaling as OnDataReceived; data that is not a DataTable
		/// leaves the grid with a null source.
		/// </summary>
		protected override void BindData(object data)
		{
			if (IsDisposed)
				return;

			XMziBar bar = null;
			try
			{
				bar = MziGui.Application.AceBar;
				if (bar != null && bar.InvokeRequired)
				{
					Action action = () => this.BindData(data);
					bar.BeginInvoke(action);
					return;
				}
			}
			catch
			{
				return;
			}

			m_Grid.DataSource = data as System.Data.DataTable;
		}

		/// <summary>
		/// Runs a refresh that was deferred because the core connected while the control was
		/// inactive.
		/// </summary>
		protected override void OnControlActivate(bool firstTime)
		{
			base.OnControlActivate(firstTime);
			if (m_NeedRefresh)
				SAProviderDataChanged();
		}

		protected override bool OnConnectToCore()
		{
			if (!base.OnConnectToCore())
				return false;
			if (ActiveStatus)
				SAProviderDataChanged();
			else
				m_NeedRefresh = true;
			return true;
		}

		/// <summary>
		/// Set when a connection happens while inactive and cleared by every refresh.
		/// </summary>
		private bool m_NeedRefresh;
		public override void SAProviderDataChanged()
		{
			base.SAProviderDataChanged();
			m_NeedRefresh = false;
		}

		/// <summary>
		/// Copies the skin's colors and font to the grid and the toolbar items. Each call creates
		/// new tree-button pens, and hierarchy levels 1 to 7 each get the back color of their
		/// "Hierarchy" style.
		/// </summary>
		protected override void OnSkinChanged()
		{
			base.OnSkinChanged();

			if (m_Grid != null)
			{
				m_Grid.ForeColor = ForeColor;
				m_Grid.BackColor = BackColor;
				m_Grid.BackgroundColor = BackColor;
				m_Grid.Font = Font;

				DrawStyle tabsStyle = GetDrawStyle("Tabs");
				for (int i = 0; i < toolStrip1.Items.Count; i++)
				{
					ToolStripItem tsi = toolStrip1.Items[i];
					tsi.BackColor = tabsStyle.BackColor;
					tsi.ForeColor = tabsStyle.ForeColor;
				}

				DrawStyle dsDown = GetDrawStyle("Down");
				m_Grid.DownColor = dsDown.ForeColor;

				DrawStyle dsUp = GetDrawStyle("Up");
				m_Grid.UpColor = dsUp.ForeColor;

				DrawStyle dsCellFocused = GetDrawStyle("SelectedCell");
				m_Grid.DefaultCellStyle.SelectionBackColor = dsCellFocused.BackColor;
				m_Grid.DefaultCellStyle.SelectionForeColor = dsCellFocused.ForeColor;

				DrawStyle dsColHeader = GetDrawStyle("ColumnHeader");
				m_Grid.ColumnHeadersDefaultCellStyle.BackColor = dsColHeader.BackColor;
				m_Grid.ColumnHeadersDefaultCellStyle.ForeColor = dsColHeader.ForeColor;

				DrawStyle dsTreeButt = GetDrawStyle("TreeButton");
				m_Grid.TreeButtonPen = new Pen(dsTreeButt.BackColor);
				DrawStyle dsTreeButtHi = GetDrawStyle("TreeButtonHighlighted");
				m_Grid.TreeButtonPenHighlighted = new Pen(dsTreeButtHi.BackColor);

				DrawStyle dsGridLines = GetDrawStyle("GridLines");
				m_Grid.GridColor = dsGridLines.BackColor;

				for (int i = 1; i <= 7; i++)
					setLevelColor(i, GetDrawStyle("Hierarchy" + i));

				m_Grid.Refresh();
			}

		}

		private void setLevelColor(int level, DrawStyle ds)
		{
			if (m_Grid == null)
				return;
			m_Grid.SetLevelColor(level, ds.BackColor);
		}


		#endregion
		#region Command Execution

		/// <summary>
		/// Commands other than these two go to the base handler.
		/// </summary>
		public override void MenuClick(string component, string cmd,
			string parm)
		{
			switch (cmd)
			{
			case "ExportToExcel":
				ExportToExcel();
				break;

			case "AllowCollapse":
				AllowCollapse = !AllowCollapse;
				break;

			default:
				base.MenuClick(component, cmd, parm);
				break;
			}
		}
		#endregion
		#region Export to excel

		/// <summary>
		/// Falls back to "fiprep" when no section is chosen; the symbol is null when no item is
		/// set.
		/// </summary>
		public string ExcelFileName
		{
			get
			{
				string symbol = null;
				if (m_Item != null)
					symbol = m_Item.Symbol;

				string reportSect = 
					ReportSection == ReportSection.Undefined ? "fiprep" : ReportSection.ToString();

				return FieldGraphHelper.GetDefaultFileName(reportSect, symbol, ".csv");

			}
		}

		/// <summary>
		/// Refuses paths under the application's system folder. The text is written with
		/// Encoding.Default, and the saved file is then opened through the shell.
		/// </summary>
		public void ExportToExcel()
		{

			SaveFileDialog sfd = new SaveFileDialog();
			sfd.DefaultExt = "csv";
			sfd.Filter = "Object File(*.csv)|*.csv";
			sfd.FileName = ExcelFileName;		
			if (sfd.ShowDialog() != DialogResult.OK)
				return;

			string file = sfd.FileName;
			string msg;
			if (AceFile.Instance.IsSysPath(file))
			{
				msg = "לא ניתן לשמור קבצים למחיצת " + AceFile.Instance.RunDir;
				AceMessageBox.Show(
					MziGui.Application.Caption,
					msg);
				return;
			}
			string s = DataToCSV();
			if (!AceFile.Instance.TryWriteUserFile(null, file, s, Encoding.Default))
			{
				AceMessageBox.Show("עסקאות", "לא ניתן לכתוב לקובץ " + file);
				Logger.WriteError("Trades: fail to write file {0}", file);
				return;
			}

			System.Diagnostics.Process.Start(file);


		}

		/// <summary>
		/// The output has a caption line, a header line and one line per grid row. Each line ends
		/// in a trailing comma, and the columns skipped in the header are skipped in every row by
		/// their index.
		/// </summary>
		private string DataToCSV()
		{
			StringBuilder sb = new StringBuilder();
			if (m_Item == null)
				sb.Append("לא נבחר נייר");
			else
				sb.Append(String.Format("נתונים עבור {0}", m_Item));
			sb.Append("\r\n");

			if (m_Grid == null)
			{
				sb.AppendLine("No data");
				return sb.ToString();
			}

			// columns
			DataGridViewColumnCollection cols = m_Grid.Columns;
		
			HashSet<int> noExportColIndex = new HashSet<int>();
			for (int i = 0; i < cols.Count; i++)
			{
				DataGridViewColumn col = cols[i];
				// Header line breaks become "|", and the key is lowercased and trimmed before the
				// checks below.
				string hd = col.HeaderText.Replace("\n", "|");
				string strKey = hd.ToLower().Trim();
				if (strKey == (Aoc.rx)@"fieldproperties|valformatter|percformatter|depth")
				{
					noExportColIndex.Add(i);
					continue;
				}

				if (strKey == (Aoc.rx)@"^(\d+)/(\d+)$")
				{
					string m = Aoc.rx.D1;
					string yy = Aoc.rx.D2;
					// A year above 1900 keeps D0 as the key. Otherwise the year is widened: m "3"
					// with yy "98" gives "3/1998", and yy "05" gives "3/2005", since 70 and above
					// take "19".
					int y = Int32.Parse(yy);
					if (y > 1900)
						strKey = Aoc.rx.D0;
					else
						strKey = String.Format("{0}/{1}{2}", m, (y >= 70) ? "19" : "20", yy);
				}

				sb.Append(strKey);
				sb.Append(",");
			}
			sb.Append("\r\n");

			// rows
			DataGridViewRowCollection rows = m_Grid.Rows;		
			for (int i = 0; i < rows.Count; i++)
			{
				DataGridViewCellCollection cells = rows[i].Cells;
				for (int j = 0; j < cells.Count; j++)
				{
					if (noExportColIndex.Contains(j))
						continue;
					// Commas are removed and line breaks replaced by "|" so a value cannot split a
					// CSV field or line.
					string s = cells[j].Value.ToString();
					if (s != string.Empty)
					{
						s = s.Replace("\r\n", "|");
						s = s.Replace("\n", "|");
						s = s.Replace(",", "");
					}
					sb.Append(s);
					sb.Append(",");
				}

				sb.Append("\r\n");
			}

			return sb.ToString();
		}

		#endregion
		#region Toolbar commands

		private Solvelin.Ace.AceSimpleCommand	m_ExportCommand;
		/// <summary>
		/// Adds the export command only when the control is active and no caller is given. The
		/// command object is created once and reused, with its image reloaded on each call.
		/// </summary>
		public override List<ICommand> GetCurrentCommands(object caller)
		{
			List<ICommand> commands = base.GetCurrentCommands(caller);

			if (!ActiveStatus )
				return commands;

			if (caller != null)
				return commands;

			{
			Image img = ImageLoader.Load("Solvelin.Ace.UI.Resources.excel.png;Mzi");
			if (m_ExportCommand == null)
				m_ExportCommand = new AceSimpleCommand("ייצוא לאקסל",
					img, this, "ExportToExcel");
			else
				m_ExportCommand.Image = img;

			m_ExportCommand.ToolbarName = "כללי";
			}

			if (commands == null)
				commands = new List<ICommand>();
			commands.Add(m_ExportCommand);

			return commands;
		}

		#endregion
		#region Component Designer generated code

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ToolStripContainer toolStripContainer1;
		private System.Windows.Forms.ToolStrip toolStrip1;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolStripContainer1.BottomToolStripPanel.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStripContainer1
			// 
			this.toolStripContainer1.BottomToolStripPanel.Controls.Add(this.toolStrip1);
			this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(150, 125);
			this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStripContainer1.LeftToolStripPanelVisible = false;
			this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainer1.Name = "toolStripContainer1";
			this.toolStripContainer1.RightToolStripPanelVisible = false;
			this.toolStripContainer1.Size = new System.Drawing.Size(150, 150);
			this.toolStripContainer1.TabIndex = 0;
			this.toolStripContainer1.Text = "toolStripContainer1";
			this.toolStripContainer1.TopToolStripPanelVisible = false;
			// 
			// toolStrip1
			// 
			this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(150, 25);
			this.toolStrip1.Stretch = true;
			this.toolStrip1.TabIndex = 0;
			// 
			// FinancialReportControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.toolStripContainer1);
			this.Name = "FinancialReportControl";
			this.Size = new System.Drawing.Size(800, 600);
			this.toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
			this.toolStripContainer1.BottomToolStripPanel.PerformLayout();
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}

	#region AceToolStripPeriodKindDropDownButton

	/// <summary>
	/// Removes the CalcYearly item, matched by the enum member name, when the host control does not
	/// support it. This matches the PeriodMode setter, which would turn that choice into
	/// Accumulated anyway.
	/// </summary>
	public class AceToolStripPeriodKindDropDownButton : AceToolStripEnumDropDownButton
	{
		public AceToolStripPeriodKindDropDownButton(IMziControl c, 
			System.Reflection.PropertyInfo pi) :
			base(c, pi)
		{
			FinancialReportControl frc = c as FinancialReportControl;
			if (frc == null || frc.SupportSA4Qtrs)
				return;

			for (int i = 0; i < DropDownItems.Count; i++)
			{
				ToolStripItem tsmi = DropDownItems[i];
				if (tsmi.Name == PeriodKind.CalcYearly.ToString())
				{
					DropDownItems.RemoveAt(i);
					break;
				}
			}

		}

	}

	#endregion
}

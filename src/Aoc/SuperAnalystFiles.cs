using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Solvelin.Ace.UI;

namespace Aoc.Misc
{
	/// <summary>One line of a financial report section: the field, its depth, and a caption of its own.</summary>
	public class FieldView
	{
		public string FieldName { get; set; }
		public int Depth { get; set; }
		public string CaptionOverrideValue { get; set; }
	}

	public class ListOfFields : List<FieldView> { }

	static class ReportFiles
	{
		/// <summary>Loads a file of the financial report: the user's copy when there is one, else the program's.</summary>
		public static XmlDocument Load(string path)
		{
			if (!File.Exists(path))
			{
				string data = AceFile.Instance.AceAppData + Path.DirectorySeparatorChar;
				string rel = path.StartsWith(data) ? path.Substring(data.Length) : Path.GetFileName(path);
				path = AceFile.Instance.GetFile(null, null, rel) ?? path;
			}
			var doc = new XmlDocument { XmlResolver = null };
			doc.Load(path);
			return doc;
		}
	}

	/// <summary>The financial report's fields (SuperAnalyst\SAFields.xml): &lt;Field DBField Caption Kind ValFmt PercFmt&gt;,
	/// Kind holding "bal" (read from the balance row), "acc" (year-to-date flow), "val" (an amount), "rel" (shown as it is).</summary>
	public class FldFile
	{
		public FldFile() { Fields = new Dictionary<string, DPField>(StringComparer.OrdinalIgnoreCase); }

		public Dictionary<string, DPField> Fields { get; private set; }

		public void LoadFromXml(string path)
		{
			Fields.Clear();
			foreach (XmlElement e in ReportFiles.Load(path).DocumentElement.SelectNodes("Field"))
			{
				string[] kind = e.GetAttribute("Kind").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				var f = new DPField
				{
					DBField = e.GetAttribute("DBField"),
					Caption = e.GetAttribute("Caption"),
					IsBalField = kind.Contains("bal"),
					IsAccField = kind.Contains("acc"),
					IsValField = kind.Contains("val"),
					IsRelField = kind.Contains("rel"),
					ValFmt = Format(e, "ValFmt", FormatType.FMT_DEF_VAL),
					PercFmt = Format(e, "PercFmt", FormatType.FMT_DEF_PERC),
				};
				Fields[f.DBField] = f;
			}
		}

		static FormatType Format(XmlElement e, string name, FormatType def)
		{
			FormatType f;
			return Enum.TryParse(e.GetAttribute(name), out f) ? f : def;
		}
	}

	/// <summary>The sections of the financial report by company kind (SuperAnalyst\FieldsHierarchy.xml):
	/// &lt;Section Name="Hebrew label" Kinds="kind letters"&gt;&lt;Field Name Depth Caption/&gt;...</summary>
	public class FldHierFile
	{
		readonly List<Tuple<ReportSection, List<ReportKind>, ListOfFields>> m_Sections = new List<Tuple<ReportSection, List<ReportKind>, ListOfFields>>();

		public void LoadFromXml(string path)
		{
			m_Sections.Clear();
			foreach (XmlElement s in ReportFiles.Load(path).DocumentElement.SelectNodes("Section"))
			{
				var fields = new ListOfFields();
				foreach (XmlElement f in s.SelectNodes("Field"))
				{
					int depth;
					int.TryParse(f.GetAttribute("Depth"), out depth);
					fields.Add(new FieldView { FieldName = f.GetAttribute("Name"), Depth = depth, CaptionOverrideValue = f.GetAttribute("Caption") });
				}
				m_Sections.Add(Tuple.Create(SaConvert.ToReportSection(s.GetAttribute("Name")), SaConvert.ToReportKind(s.GetAttribute("Kinds")), fields));
			}
		}

		/// <summary>The sections a company of that kind has, in file order.</summary>
		public List<ReportSection> GetAvailableReportSections(ReportKind kind)
		{
			return m_Sections.Where(s => s.Item2.Contains(kind)).Select(s => s.Item1).Distinct().ToList();
		}

		/// <summary>The lines of a section for a company of that kind (empty if it has none).</summary>
		public ListOfFields GetReportSectionFields(ReportKind kind, object section)
		{
			var s = m_Sections.FirstOrDefault(x => Equals(x.Item1, section) && x.Item2.Contains(kind));
			return s == null ? new ListOfFields() : s.Item3;
		}
	}
}

namespace Solvelin.Ace.UI
{
	/// <summary>A field of the financial report (see Aoc.Misc.FldFile).</summary>
	public class DPField
	{
		public string DBField { get; set; }
		public string Caption { get; set; }
		public bool IsBalField { get; set; }
		public bool IsAccField { get; set; }
		public bool IsValField { get; set; }
		public bool IsRelField { get; set; }
		public FormatType ValFmt { get; set; }
		public FormatType PercFmt { get; set; }
	}
}

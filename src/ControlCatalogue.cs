using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Solvelin.Ace.UI
{
	/// <summary>One hosted control the shell offers: its type and the caption and category of its [MziControl].</summary>
	public class CatalogueEntry
	{
		public Type Type;
		public MziControlAttribute Attribute;
		public string Caption { get { return Attribute.Caption; } }
		public string Category { get { return Attribute.Category; } }
		public string[] NeededTools
		{
			get { return Type.GetCustomAttributes(typeof(NeededToolAttribute), true).Cast<NeededToolAttribute>().Select(a => a.ToolName).ToArray(); }
		}
	}

	/// <summary>Finds the hosted controls (the real-time controls and pages) in an assembly by their [MziControl]
	/// attribute. Sub-controls ([MziControl(true|false)], and the details panels that LTRTDetailsBasic hosts),
	/// services (usage None) and the chart's own tools (usage Tool, ChartsOnly, which the chart opens itself) are
	/// not listed.</summary>
	public static class ControlCatalogue
	{
		public static List<CatalogueEntry> Find(Assembly assembly)
		{
			var list = new List<CatalogueEntry>();
			Type[] types;
			try { types = assembly.GetTypes(); }
			catch (ReflectionTypeLoadException e) { types = e.Types; } // WPF's types don't load under Mono
			foreach (Type type in types)
			{
				if (type == null || type.IsAbstract || !typeof(AceRTControlBase).IsAssignableFrom(type))
					continue;
				MziControlAttribute attr = MziControlAttribute.GetMziControlAttribute(type);
				if (attr == null || attr.IsInternal)
					continue;
				if (attr.Usage == MziControlUsage.None || attr.Usage == MziControlUsage.Tool || attr.Usage == MziControlUsage.ChartsOnly)
					continue;
				list.Add(new CatalogueEntry { Type = type, Attribute = attr });
			}
			return list.OrderBy(e => e.Category).ThenBy(e => e.Caption).ToList();
		}
	}
}

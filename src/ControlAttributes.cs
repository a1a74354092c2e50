using System;
using System.Drawing;
using System.Reflection;

namespace Solvelin.Ace.UI
{
	/// <summary>Where a control may be offered; the shell's catalogue lists every usage but None.</summary>
	public enum MziControlUsage
	{
		None, All, ALL, AllTools, Application, Both, ChartsOnly, Data, DynamicControl, EveryoneCanUse, Everywhere,
		Fix, FullClient, Public, RealTime, Regular, ShowableControl, SingleInstance, Tool, TraderAll, ViewerControl
	}

	/// <summary>Marks a hosted control: its caption, description, icon, usage and catalogue category.
	/// [MziControl(true)] / [MziControl(false)] marks a sub-control that the catalogue does not list.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public class MziControlAttribute : Attribute
	{
		private static Image s_BlankImage;

		public MziControlAttribute(bool internalControl) { IsInternal = true; }
		public MziControlAttribute(string caption, string description, string imageName)
			: this(caption, description, imageName, MziControlUsage.All, null, false) { }
		public MziControlAttribute(string caption, string description, string imageName, MziControlUsage usage)
			: this(caption, description, imageName, usage, null, false) { }
		public MziControlAttribute(string caption, string description, string imageName, MziControlUsage usage, string category)
			: this(caption, description, imageName, usage, category, false) { }
		public MziControlAttribute(string caption, string description, string imageName, MziControlUsage usage, string category, bool multiInstance)
		{
			Caption = caption;
			Description = description;
			ImageName = imageName;
			Usage = usage;
			Category = category ?? "";
			MultiInstance = multiInstance;
		}

		public string Caption { get; private set; }
		public string Description { get; private set; }
		public string ImageName { get; private set; }
		public MziControlUsage Usage { get; private set; }
		public string Category { get; private set; }
		public bool MultiInstance { get; private set; }
		public bool IsInternal { get; private set; }

		/// <summary>The control's icon; the icons are not shipped, so a blank one stands in.</summary>
		public Image Image
		{
			get { return s_BlankImage ?? (s_BlankImage = new Bitmap(16, 16)); }
		}

		public static MziControlAttribute GetMziControlAttribute(Type type)
		{
			return (MziControlAttribute)Attribute.GetCustomAttribute(type, typeof(MziControlAttribute), false);
		}
	}

	public enum Edge { Left, Top, Right, Bottom }

	/// <summary>Where the control's own tool bar docks, and its caption.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class ToolBarLayoutAttribute : Attribute
	{
		public ToolBarLayoutAttribute(string caption, bool visible, Edge edge) { Caption = caption; Visible = visible; Edge = edge; }
		public string Caption { get; private set; }
		public bool Visible { get; private set; }
		public Edge Edge { get; private set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class PermanentControlAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public class MultiTabAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
	public class TabDataAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.All)]
	public class AceObjectAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class AceObjectImageAttribute : Attribute
	{
		public AceObjectImageAttribute(string image) { Image = image; }
		public string Image { get; private set; }
	}

	/// <summary>Catalogue discovery level; a negative level keeps the control out of discovery lists.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class DiscoveryLevelAttribute : Attribute
	{
		public DiscoveryLevelAttribute(int level) { Level = level; }
		public int Level { get; private set; }
	}

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class DependsOnAttribute : Attribute
	{
		public DependsOnAttribute(string name) { Name = name; }
		public string Name { get; private set; }
	}

	public enum ObjectBrowserUsage { Table, Commands }

	[AttributeUsage(AttributeTargets.Class)]
	public class ObjectBrowserUsageAttribute : Attribute
	{
		public ObjectBrowserUsageAttribute(ObjectBrowserUsage usage) { Usage = usage; }
		public ObjectBrowserUsage Usage { get; private set; }
	}
}

namespace Solvelin.Ace
{
	/// <summary>Names a chooser the shell opens to hand the control its input (ItemChooser, FieldChooser, ...).</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class NeededToolAttribute : Attribute
	{
		public NeededToolAttribute(string toolName) { ToolName = toolName; }
		public string ToolName { get; private set; }
	}

	public enum AceBridgeType
	{
		Acquaintance, Both, Details, Editor, ExternalOnly, General, Item, Local, Network, Never,
		PublicationsCutBuilding, Side, Supported, UseFunction, WithDocking, Workspace
	}

	/// <summary>How the control links to the other open controls.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class AceBridgeAttribute : Attribute
	{
		public AceBridgeAttribute(AceBridgeType type) { Type = type; }
		public AceBridgeType Type { get; private set; }
	}
}

namespace Mzi
{
	/// <summary>The same attribute under its Mzi name (OptMaofGrid.cs).</summary>
	public class MziControlAttribute : Solvelin.Ace.UI.MziControlAttribute
	{
		public MziControlAttribute(bool internalControl) : base(internalControl) { }
		public MziControlAttribute(string caption, string description, string imageName, Solvelin.Ace.UI.MziControlUsage usage, string category, bool multiInstance)
			: base(caption, description, imageName, usage, category, multiInstance) { }
	}
}

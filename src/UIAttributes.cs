using System;
using System.ComponentModel;

namespace Solvelin.Ace.UI
{
	/// <summary>Property-grid category; the captions are already in Hebrew, so no lookup.</summary>
	public class GlobalizedCategoryAttribute : CategoryAttribute
	{
		public GlobalizedCategoryAttribute(string category) : base(category) { }
	}

	public class GlobalizedDisplayNameAttribute : DisplayNameAttribute
	{
		public GlobalizedDisplayNameAttribute(string displayName) : base(displayName) { }
	}

	/// <summary>Description of a property or an enum value (shown by Reflection.GetEnumValueDescription).</summary>
	public class GlobalizedDescriptionAttribute : DescriptionAttribute
	{
		public GlobalizedDescriptionAttribute(string description) : base(description) { }
	}

	/// <summary>The caption an enum value shows in menus and drop-downs.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class EnumDisplayNameAttribute : Attribute
	{
		public EnumDisplayNameAttribute(string name) { EnumDisplayName = name; }
		public string EnumDisplayName { get; private set; }
	}

	/// <summary>Puts a property on the control's property tool bar (AceRTControlBase.CreatePropertyToolItems):
	/// Editor is a ToolStripItem type built as new Editor(IMziControl, PropertyInfo); without one, a bool
	/// becomes a toggle button showing Image (FalseImage=x.png in Extra when off) and an enum a drop-down.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class MziPropertyAttribute : Attribute
	{
		public MziPropertyAttribute() : this(null, null, null, null) { }
		public MziPropertyAttribute(string image) : this(null, null, image, null) { }
		public MziPropertyAttribute(Type editor) : this(editor, null, null, null) { }
		public MziPropertyAttribute(Type editor, string category) : this(editor, category, null, null) { }
		public MziPropertyAttribute(Type editor, string category, string image) : this(editor, category, image, null) { }
		public MziPropertyAttribute(Type editor, string category, string image, string extra)
		{
			Editor = editor;
			Category = category;
			Image = image;
			Extra = extra;
		}

		public Type Editor { get; private set; }
		public string Category { get; private set; }
		public string Image { get; private set; }
		public string Extra { get; private set; }

		/// <summary>The image for the off state (Extra "FalseImage=x.png"), else Image.</summary>
		public string FalseImage
		{
			get { return Extra != null && Extra.StartsWith("FalseImage=") ? Extra.Substring("FalseImage=".Length) : Image; }
		}
	}

	/// <summary>Translation of UI strings; the strings are written in Hebrew already.</summary>
	public static class Locale
	{
		public static string GetString(string text) { return text; }
	}

	/// <summary>Reflection helpers for captions.</summary>
	public static class Reflection
	{
		/// <summary>The caption of an enum value: its EnumDisplayName, else its Description, else its name.</summary>
		public static string GetEnumValueDescription(object value)
		{
			if (value == null)
				return string.Empty;
			System.Reflection.FieldInfo fi = value.GetType().GetField(value.ToString());
			if (fi == null)
				return value.ToString();
			var edn = (EnumDisplayNameAttribute)Attribute.GetCustomAttribute(fi, typeof(EnumDisplayNameAttribute));
			if (edn != null)
				return edn.EnumDisplayName;
			var desc = (DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute));
			return desc != null ? desc.Description : value.ToString();
		}
	}
}

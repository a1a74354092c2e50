using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace Solvelin.Ace
{
	/// <summary>A property whose value is written to the layout and read back.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class SaveableAttribute : Attribute { }

	/// <summary>On a class or a property: the value is written as a child element, not an attribute.</summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
	public class SaveAsElementAttribute : Attribute { }

	/// <summary>A property copied to a control's clone (MziSaver.CopyAutoProperties).</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class AutoCopyAttribute : Attribute { }

	/// <summary>An object with an identity: MziObjectNoId plus a saved Id.</summary>
	public class MziObject : Solvelin.Ace.UI.MziObjectNoId
	{
		private string m_Id = Guid.NewGuid().ToString("N");

		[Saveable]
		public string Id
		{
			get { return m_Id; }
			set { m_Id = value; }
		}
	}

	/// <summary>Writes an object's [Saveable] properties to an XML element and reads them back.
	/// Values a TypeConverter turns into text become attributes; other values (and [SaveAsElement] ones)
	/// become child elements named after the property, holding their own [Saveable] properties, list
	/// entries (&lt;Item&gt;) or dictionary entries (&lt;Entry Key=".."&gt;). An element whose object is of a
	/// type other than the declared one carries its type in a Type attribute.</summary>
	public static class MziSaver
	{
		const string TypeAttr = "Type", ItemTag = "Item", EntryTag = "Entry", KeyAttr = "Key", NullAttr = "Null";

		public static IEnumerable<PropertyInfo> SaveableProperties(Type type)
		{
			// A property re-declared in a derived class appears once, as the most derived.
			return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
				.Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && Attribute.IsDefined(p, typeof(SaveableAttribute), true))
				.GroupBy(p => p.Name)
				.Select(g => g.OrderByDescending(p => Depth(p.DeclaringType)).First());
		}

		static int Depth(Type t) { int d = 0; for (; t != null; t = t.BaseType) d++; return d; }

		static bool IsSimple(Type t)
		{
			if (typeof(Aoc.Core.Field).IsAssignableFrom(t) || typeof(Aoc.Core.Item).IsAssignableFrom(t) || t == typeof(Aoc.Core.Context))
				return true;
			if (t == typeof(string) || t.IsPrimitive || t.IsEnum || t == typeof(decimal) || t == typeof(DateTime) || t == typeof(TimeSpan))
				return true;
			if (typeof(IEnumerable).IsAssignableFrom(t) || Attribute.IsDefined(t, typeof(SaveAsElementAttribute), true) || SaveableProperties(t).Any())
				return false;
			TypeConverter tc = TypeDescriptor.GetConverter(t);
			return tc.CanConvertTo(typeof(string)) && tc.CanConvertFrom(typeof(string)) && tc.GetType() != typeof(TypeConverter);
		}

		static string ToText(object v)
		{
			if (v is DateTime) return ((DateTime)v).ToString("o", CultureInfo.InvariantCulture);
			// fields and items are saved by symbol and looked up again on load
			if (v is Aoc.Core.Field) return ((Aoc.Core.Field)v).FullSymbol;
			if (v is Aoc.Core.Item) return ((Aoc.Core.Item)v).FullSymbol;
			if (v is Aoc.Core.Context) return ((Aoc.Core.Context)v).Symbol;
			return TypeDescriptor.GetConverter(v.GetType()).ConvertToInvariantString(v);
		}

		static object FromText(string s, Type t)
		{
			if (t == typeof(string) || t == typeof(object)) return s;
			if (t == typeof(DateTime)) return DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
			var core = Aoc.CoreClient.CoreClient.Instance;
			if (t == typeof(Aoc.Core.FieldInfo)) return core.GetFieldInfo(s, "") ?? new Aoc.Core.FieldInfo(s, s);
			if (typeof(Aoc.Core.Field).IsAssignableFrom(t)) return new Aoc.Core.Field(s);
			if (t == typeof(Aoc.Core.ItemInfo)) return core.GetItemInfo(s, "") ?? new Aoc.Core.ItemInfo(s, s);
			if (typeof(Aoc.Core.Item).IsAssignableFrom(t)) return new Aoc.Core.Item(s);
			if (t == typeof(Aoc.Core.Context)) return new Aoc.Core.Context(s);
			return TypeDescriptor.GetConverter(t).ConvertFromInvariantString(s);
		}

		/// <summary>Writes obj's [Saveable] properties into el.</summary>
		public static void Save(object obj, XmlElement el)
		{
			foreach (PropertyInfo p in SaveableProperties(obj.GetType()))
			{
				object v;
				try { v = p.GetValue(obj, null); }
				catch (TargetInvocationException) { continue; }
				if (v == null)
					continue;
				bool asElement = Attribute.IsDefined(p, typeof(SaveAsElementAttribute), true);
				if (IsSimple(v.GetType()) && !asElement)
					el.SetAttribute(p.Name, ToText(v));
				else
				{
					XmlElement child = el.OwnerDocument.CreateElement(p.Name);
					WriteValue(v, p.PropertyType, child);
					el.AppendChild(child);
				}
			}
		}

		static void WriteValue(object v, Type declared, XmlElement el)
		{
			Type t = v.GetType();
			if (IsSimple(t))
			{
				el.AppendChild(el.OwnerDocument.CreateCDataSection(ToText(v)));
				return;
			}
			if (t != declared)
				el.SetAttribute(TypeAttr, t.FullName + ", " + t.Assembly.GetName().Name);
			if (v is IDictionary)
			{
				Type valueType = ElementType(t, 1);
				foreach (DictionaryEntry e in (IDictionary)v)
				{
					XmlElement entry = el.OwnerDocument.CreateElement(EntryTag);
					entry.SetAttribute(KeyAttr, ToText(e.Key));
					if (e.Value != null)
						WriteValue(e.Value, valueType, entry);
					else
						entry.SetAttribute(NullAttr, "true");
					el.AppendChild(entry);
				}
			}
			else if (v is IList)
			{
				Type itemType = ElementType(t, 0);
				foreach (object item in (IList)v)
				{
					XmlElement child = el.OwnerDocument.CreateElement(ItemTag);
					if (item != null)
						WriteValue(item, itemType, child);
					else
						child.SetAttribute(NullAttr, "true");
					el.AppendChild(child);
				}
			}
			Save(v, el);
		}

		/// <summary>The i-th generic argument of the collection interface t implements (object if none).</summary>
		static Type ElementType(Type t, int i)
		{
			foreach (Type it in t.GetInterfaces())
				if (it.IsGenericType && (it.GetGenericTypeDefinition() == typeof(IList<>) || it.GetGenericTypeDefinition() == typeof(IDictionary<,>)))
					return it.GetGenericArguments()[Math.Min(i, it.GetGenericArguments().Length - 1)];
			for (Type b = t; b != null; b = b.BaseType)
				if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(Solvelin.Ace.UI.SaveableDictionary<,>))
					return b.GetGenericArguments()[i];
			return typeof(object);
		}

		/// <summary>Sets obj's [Saveable] properties from el (attributes and child elements); properties
		/// missing from el keep their values. A property that fails to load is skipped.</summary>
		public static void Load(object obj, XmlElement el)
		{
			foreach (PropertyInfo p in SaveableProperties(obj.GetType()))
			{
				try
				{
					XmlAttribute a = el.Attributes[p.Name];
					XmlElement child = el[p.Name];
					if (a != null && p.CanWrite)
						p.SetValue(obj, FromText(a.Value, p.PropertyType), null);
					else if (child != null)
					{
						object cur = p.GetValue(obj, null);
						object v = ReadValue(child, p.PropertyType, p.CanWrite ? null : cur);
						if (p.CanWrite)
							p.SetValue(obj, v, null);
					}
				}
				catch (Exception ex)
				{
					Aoc.Logger.WriteException(ex, "MziSaver.Load " + p.Name);
				}
			}
		}

		/// <summary>Reads a value written by WriteValue; fills 'existing' when given (a get-only property).</summary>
		static object ReadValue(XmlElement el, Type declared, object existing)
		{
			string typeName = el.GetAttribute(TypeAttr);
			Type t = existing != null ? existing.GetType() : (typeName.Length > 0 ? Type.GetType(typeName, true) : declared);
			if (IsSimple(t))
				return FromText(el.InnerText, t);
			object v = existing ?? Activator.CreateInstance(t, true);
			if (v is IDictionary)
			{
				IDictionary d = (IDictionary)v;
				d.Clear();
				Type keyType = ElementType(t, 0), valueType = ElementType(t, 1);
				foreach (XmlElement e in el.SelectNodes(EntryTag))
					d[FromText(e.GetAttribute(KeyAttr), keyType)] = e.HasAttribute(NullAttr) ? null : ReadValue(e, valueType, null);
			}
			else if (v is IList)
			{
				IList l = (IList)v;
				l.Clear();
				Type itemType = ElementType(t, 0);
				foreach (XmlElement e in el.SelectNodes(ItemTag))
					l.Add(e.HasAttribute(NullAttr) ? null : ReadValue(e, itemType, null));
			}
			Load(v, el);
			return v;
		}

		/// <summary>Copies the [AutoCopy] properties of source to target (same type).</summary>
		public static void CopyAutoProperties(object source, object target)
		{
			foreach (PropertyInfo p in source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
				if (p.CanRead && p.CanWrite && Attribute.IsDefined(p, typeof(AutoCopyAttribute), true))
					p.SetValue(target, p.GetValue(source, null), null);
		}
	}
}

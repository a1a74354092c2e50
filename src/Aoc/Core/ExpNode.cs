/*
 * Parses a cluster's where-filter text into a tree of and/or/not nodes and "field op constant"
 * leaves, and ToString writes the tree back as text. Parse splits the text into tokens with one
 * regex and then descends through ParseOr, ParseAnd, ParseNot and ParsePrimary, so "not" binds
 * tighter than "and", and "and" binds tighter than "or". Two forms become a single "in" leaf: "f
 * in (a,b)" and a two-leaf ">= and <=" pair on the same field. Callers edit a parsed tree with
 * FindLastFieldNode, Set2FieldOpConstNode, AddFieldOpConstNode and RemoveNode, and then print it
 * again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Aoc.Core
{
	/// <summary>A cluster's where-filter: and/or/not nodes over "field op constant" leaves (op: = != &gt; &lt; &gt;= &lt;=
	/// like notlike, in/notin for a closed range v1..v2) and leaves of other text kept as written.</summary>
	public class ExpNode
	{
		/// <summary>
		/// The kind decides which fields count: and/or use both children, not uses only m_Left,
		/// leaf uses field, op and values, and text uses only m_Text.
		/// </summary>
		string m_Kind;               // "and", "or", "not", "leaf", "text"
		ExpNode m_Left, m_Right;
		string m_Field, m_Op, m_Text;
		object m_V1, m_V2;
		/// <summary>
		/// Only Set2FieldOpConstNode sets this, so leaves built by the parser keep it null.
		/// </summary>
		Type m_Type;

		ExpNode(string kind) { m_Kind = kind; }

		/// <summary>An unquoted literal as written (a number or a date such as 28/07/2024).</summary>
		sealed class Lit { public string Text; public override string ToString() { return Text; } }

		public ExpNode(FieldInfo field, string op, object v1, object v2) : this("leaf") { Set2FieldOpConstNode(field, op, v1, v2); }

		/// <summary>
		/// Rewrites this node in place as a leaf, so it keeps its position in whatever tree holds
		/// it.
		/// </summary>
		public void Set2FieldOpConstNode(FieldInfo field, string op, object v1, object v2)
		{
			m_Kind = "leaf"; m_Field = field.FullSymbol; m_Type = field.DataType; m_Op = op; m_V1 = v1; m_V2 = v2;
		}

		/// <summary>
		/// Returns a new root with this tree as its left child, so the caller must keep the result.
		/// For example, "a = 1" with or=true becomes "(a = 1 or f op v)".
		/// </summary>
		public ExpNode AddFieldOpConstNode(bool or, FieldInfo field, string op, object v1, object v2)
		{
			return new ExpNode(or ? "or" : "and") { m_Left = this, m_Right = new ExpNode(field, op, v1, v2) };
		}

		/// <summary>
		/// Yields leaves in left-to-right text order; text nodes are skipped, so free-text parts
		/// are never found by field.
		/// </summary>
		IEnumerable<ExpNode> Leaves()
		{
			if (m_Kind == "leaf") return new[] { this };
			return (m_Left == null ? Enumerable.Empty<ExpNode>() : m_Left.Leaves()).Concat(m_Right == null ? Enumerable.Empty<ExpNode>() : m_Right.Leaves());
		}

		public ExpNode FindLastFieldNode(FieldInfo field, out string op, out object v1, out object v2)
		{
			// Matches the full symbol case-insensitively and takes the last hit, so in "x > 1 and
			// x < 5" the "<" leaf is returned.
			ExpNode n = Leaves().LastOrDefault(l => string.Equals(l.m_Field, field.FullSymbol, StringComparison.OrdinalIgnoreCase));
			op = n == null ? null : n.m_Op;
			v1 = n == null ? null : Typed(n.m_V1, field.DataType);
			v2 = n == null ? null : Typed(n.m_V2, field.DataType);
			return n;
		}

		/// <summary>
		/// Converts a parsed constant to the field's type. The Lit "1234.5" becomes the double
		/// 1234.5, text that doesn't convert stays as text, and values that are not strings pass
		/// through unchanged.
		/// </summary>
		static object Typed(object v, Type t)
		{
			string s = v is Lit ? v.ToString() : v as string;
			return s == null || t == null || t == typeof(string) ? (s ?? v) : Formatter.Convert(s, t) ?? s;
		}

		/// <summary>The tree without node (null when nothing is left).</summary>
		public ExpNode RemoveNode(ExpNode node)
		{
			// Nodes are compared by reference. An and/or node that loses one side collapses to the
			// other, so removing b from "(a and b)" returns a. A not node that loses its operand
			// disappears too.
			if (this == node) return null;
			if (m_Left != null) m_Left = m_Left.RemoveNode(node);
			if (m_Right != null) m_Right = m_Right.RemoveNode(node);
			if (m_Kind == "not") return m_Left == null ? null : this;
			if (m_Kind == "and" || m_Kind == "or") return m_Left == null ? m_Right : m_Right == null ? m_Left : this;
			return this;
		}

		/// <summary>
		/// Null prints as an empty quoted string and a Lit prints bare. A string is wrapped in
		/// quotes with inner quotes escaped, unless it already starts with a quote. A DateTime
		/// prints as quoted invariant "yyyy-MM-dd HH:mm:ss", and a double in round-trip form.
		/// </summary>
		static string Const(object v)
		{
			if (v == null) return "\"\"";
			if (v is Lit) return v.ToString();
			if (v is string) { var s = (string)v; return s.StartsWith("\"") || s.StartsWith("'") ? s : "\"" + s.Replace("\"", "\\\"") + "\""; }
			if (v is DateTime) return "\"" + ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "\"";
			if (v is double) return ((double)v).ToString("R", CultureInfo.InvariantCulture);
			return Convert.ToString(v, CultureInfo.InvariantCulture);
		}

		public override string ToString()
		{
			switch (m_Kind)
			{
				// And/or output is always parenthesized, so the text parses back to the same
				// grouping.
				case "and": case "or": return "(" + m_Left + " " + m_Kind + " " + m_Right + ")";
				case "not": return "not " + m_Left;
				case "text": return m_Text;
			}
			switch (m_Op)
			{
				// An in leaf prints as the >=/<= pair that ParseAnd folds back into an in leaf,
				// for example "(f >= 1 and f <= 5)".
				case "in": return "(" + m_Field + " >= " + Const(m_V1) + " and " + m_Field + " <= " + Const(m_V2) + ")";
				case "notin": return "not (" + m_Field + " >= " + Const(m_V1) + " and " + m_Field + " <= " + Const(m_V2) + ")";
				case "notlike": return "not " + m_Field + " like " + Const(m_V1);
				default: return m_Field + " " + m_Op + " " + Const(m_V1);
			}
		}

		#region parsing
		/// <summary>
		/// A comma is not a separator here, so "(1, 5)" yields "(", "1,", "5", ")". ParsePrimary
		/// concatenates the range tokens for this reason.
		/// </summary>
		static readonly Regex s_Token = new Regex(@"\s*(""(?:[^""\\]|\\.)*""|'[^']*'|>=|<=|!=|<>|[()=<>]|[^\s()=<>!""']+)");

		/// <summary>Parses a where-expression; null for empty text.</summary>
		public static ExpNode Parse(string text)
		{
			var toks = new List<string>();
			// Characters that no alternative matches, such as a lone "!", are skipped silently.
			foreach (Match m in s_Token.Matches(text ?? "")) toks.Add(m.Groups[1].Value);
			if (toks.Count == 0) return null;
			int pos = 0;
			ExpNode n = ParseOr(toks, ref pos);
			// Tokens left after a full parse, for example an extra ")", are an error.
			if (pos < toks.Count) throw new FormatException("bad filter near " + toks[pos]);
			return n;
		}

		static bool Is(List<string> t, int pos, string word) { return pos < t.Count && string.Equals(t[pos], word, StringComparison.OrdinalIgnoreCase); }

		static ExpNode ParseOr(List<string> t, ref int pos)
		{
			ExpNode l = ParseAnd(t, ref pos);
			// Builds left-associatively: "a or b or c" becomes ((a or b) or c).
			while (Is(t, pos, "or")) { pos++; l = new ExpNode("or") { m_Left = l, m_Right = ParseAnd(t, ref pos) }; }
			return l;
		}

		static ExpNode ParseAnd(List<string> t, ref int pos)
		{
			ExpNode l = ParseNot(t, ref pos);
			while (Is(t, pos, "and")) { pos++; l = new ExpNode("and") { m_Left = l, m_Right = ParseNot(t, ref pos) }; }
			// "(f >= a and f <= b)" is the range leaf "in"
			if (l.m_Kind == "and" && l.m_Left.m_Kind == "leaf" && l.m_Right.m_Kind == "leaf" && l.m_Left.m_Op == ">=" && l.m_Right.m_Op == "<="
				&& string.Equals(l.m_Left.m_Field, l.m_Right.m_Field, StringComparison.OrdinalIgnoreCase))
				return new ExpNode("leaf") { m_Field = l.m_Left.m_Field, m_Op = "in", m_V1 = l.m_Left.m_V1, m_V2 = l.m_Right.m_V1 };
			// A longer chain such as "f >= 1 and f <= 5 and g = 2" is not folded, because the top
			// node's left child is then an and node.
			return l;
		}

		static ExpNode ParseNot(List<string> t, ref int pos)
		{
			if (!Is(t, pos, "not")) return ParsePrimary(t, ref pos);
			pos++;
			ExpNode n = ParseNot(t, ref pos);
			// Negating an in or like leaf flips its op, matching how ToString prints notin and
			// notlike. Any other operand, including one that is already notin, is wrapped in a not
			// node.
			if (n.m_Kind == "leaf" && (n.m_Op == "in" || n.m_Op == "like")) { n.m_Op = "not" + n.m_Op; return n; }
			return new ExpNode("not") { m_Left = n };
		}

		static ExpNode ParsePrimary(List<string> t, ref int pos)
		{
			if (pos >= t.Count) throw new FormatException("filter ends too early");
			if (t[pos] == "(")
			{
				pos++;
				ExpNode n = ParseOr(t, ref pos);
				if (pos >= t.Count || t[pos] != ")") throw new FormatException("missing )");
				pos++;
				return n;
			}
			// close is the first ")" after pos, and the range form needs at least one token
			// between "(" and that ")".
			int close = t.IndexOf(")", pos);
			if (Is(t, pos + 1, "in") && pos + 2 < t.Count && t[pos + 2] == "(" && close > pos + 3)
			{
				// "f in (a,b)": the closed range a..b
				string[] range = string.Concat(t.GetRange(pos + 3, close - pos - 3)).Split(',');
				// Exactly one comma is allowed, so "f in (1,2,3)" throws.
				if (range.Length != 2) throw new FormatException("bad range near " + t[pos]);
				var n = new ExpNode("leaf") { m_Field = t[pos], m_Op = "in", m_V1 = new Lit { Text = range[0] }, m_V2 = new Lit { Text = range[1] } };
				pos = close + 1;
				return n;
			}
			// Otherwise the primary takes every token up to the next ")", "and" or "or".
			int start = pos;
			while (pos < t.Count && t[pos] != ")" && !Is(t, pos, "and") && !Is(t, pos, "or")) pos++;
			if (pos == start) throw new FormatException("bad filter near " + t[pos]);
			var part = t.GetRange(start, pos - start);
			// Only exactly three tokens in the form "identifier op value" can become a leaf.
			// Anything else, such as "x between 1 2", is kept as a text node, joined again with
			// single spaces.
			if (part.Count == 3 && Regex.IsMatch(part[0], @"^[A-Za-z_][\w@]*$") && Regex.IsMatch(part[1], @"^(>=|<=|!=|<>|=|>|<|like)$", RegexOptions.IgnoreCase))
			{
				string v = part[2];
				// A quoted value loses its quotes and escaped double quotes are unescaped. An
				// unquoted value must start with a digit, '-' or '.', so a bare word makes the
				// whole part text.
				if (v.Length > 1 && (v[0] == '"' || v[0] == '\'')) v = v.Substring(1, v.Length - 2).Replace("\\\"", "\"");
				else if (v.Length > 0 && !char.IsDigit(v[0]) && v[0] != '-' && v[0] != '.') return new ExpNode("text") { m_Text = string.Join(" ", part) };
				// Quoted constants are stored as strings and printed quoted; unquoted ones, such
				// as 28/07/2024 or -3, are stored as Lit and printed bare.
				return new ExpNode("leaf") { m_Field = part[0], m_Op = part[1].ToLowerInvariant(), m_V1 = part[2][0] == '"' || part[2][0] == '\'' ? (object)v : new Lit { Text = v } };
			}
			return new ExpNode("text") { m_Text = string.Join(" ", part) };
		}
		#endregion
	}
}

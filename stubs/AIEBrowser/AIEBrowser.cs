// Stand-in for the AIEBrowser control (namespace Solvelin.AIEBrowser), the embedded browser the program's HTML pages
// show in. A plain renderer with no script: it loads a page (file:, http: or about:blank), shows its text, links, input
// fields and inline frames in reading order, shows the data the program posts (PostMessage) inside the page element whose
// id is the message's command (or "command:id"), fills "{name}" in text and links from the page's query, the posted data
// and the input fields, and hands a followed link of the "aie:" scheme back to the program as the page's notification
// (HTMLNotify, with the text after "aie:"). Other links navigate. As a page's script would, it applies posted cell updates
// ({rows, cells:[{row, col, value}]}) to a table kept per command and id, repeats an element's content once per item of
// a posted list (data-each), and fills a check box group's "{name}" with its ticked values; the tables shown are
// readable (Tables).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Solvelin.AIEBrowser
{
	public delegate void HTMLNotifyHandler(object sender, string url);

	public class AIEBrowser : Panel
	{
		const string Scheme = "aie:";
		static readonly Regex s_Tokens = new Regex(@"<!--.*?-->|<![^>]*>|<(script|style|head)\b.*?</\1\s*>|<(/?)([a-zA-Z][\w.-]*)([^>]*)>|([^<]+)", RegexOptions.Singleline | RegexOptions.IgnoreCase);
		static readonly Regex s_Attr = new Regex(@"([\w-]+)\s*=\s*(""[^""]*""|'[^']*'|[^\s>]+)");
		static readonly HashSet<string> s_Blocks = new HashSet<string> { "p", "div", "br", "tr", "li", "h1", "h2", "h3", "h4", "table", "ul", "hr", "title", "form" };

		string m_Html = "", m_Url = "about:blank", m_Shape;
		readonly Dictionary<string, string> m_Query = new Dictionary<string, string>();
		readonly Dictionary<string, string> m_Messages = new Dictionary<string, string>();
		readonly Dictionary<string, string> m_Values = new Dictionary<string, string>();
		readonly Dictionary<string, string> m_Inputs = new Dictionary<string, string>();
		readonly List<List<object>> m_Lines = new List<List<object>>();
		readonly List<CellTable> m_CellTables = new List<CellTable>();
		readonly Dictionary<string, string> m_Resets = new Dictionary<string, string>();
		readonly HashSet<string> m_Checked = new HashSet<string>();
		readonly List<Box> m_Boxes = new List<Box>();
		readonly List<List<List<string>>> m_Tables = new List<List<List<string>>>();
		readonly List<List<List<string>>> m_Open = new List<List<List<string>>>();
		// Mono's FlowLayoutPanel does not mirror for RightToLeft: there the runs flow right to left themselves
		readonly FlowLayoutPanel m_View = new FlowLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, RightToLeft = RightToLeft.Yes,
			FlowDirection = Type.GetType("Mono.Runtime") != null ? FlowDirection.RightToLeft : FlowDirection.LeftToRight };

		/// <summary>The page's lines in a panel that scrolls them (and keeps its place as they change). The page reads right
		/// to left: it starts at the panel's right edge, and what is shown keeps its distance from the page's right end.</summary>
		public AIEBrowser()
		{
			var scroll = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
			scroll.Controls.Add(m_View);
			int fromRight = 0;
			scroll.Scroll += (s, e) => fromRight = m_View.Width - scroll.ClientSize.Width + scroll.AutoScrollPosition.X;
			EventHandler keep = (s, e) =>
			{
				m_View.MinimumSize = new Size(scroll.ClientSize.Width, 0);
				scroll.PerformLayout();
				scroll.AutoScrollPosition = new Point(m_View.Width - scroll.ClientSize.Width - fromRight, -scroll.AutoScrollPosition.Y);
			};
			// after the panel's own layout, which would put the view back where it stood
			EventHandler later = (s, e) => { if (IsHandleCreated) BeginInvoke(keep, s, e); };
			scroll.ClientSizeChanged += later;
			m_View.SizeChanged += later;
			Controls.Add(scroll);
		}

		/// <summary>The page tells the program something: a followed "aie:" link, the text after the scheme.</summary>
		public event HTMLNotifyHandler HTMLNotify;
		/// <summary>The page is loaded and shown.</summary>
		public event EventHandler DocumentCompleted;

		public string Url { get { return m_Url; } }
		public string DocumentText { get { return m_Html; } }
		/// <summary>The text shown, one line per line of the page.</summary>
		public string ShownText { get { return string.Join("\n", m_Lines.Select(l => string.Concat(l.Select(r => r is Link ? ((Link)r).Text : r is Input ? "[" + ((Input)r).Name + "]" : r is Box ? (m_Checked.Contains(((Box)r).Key) ? "[x]" : "[ ]") : (string)r)))); } }
		/// <summary>The links shown: their text and their target as it stands now.</summary>
		public List<KeyValuePair<string, string>> Links { get { return m_Lines.SelectMany(l => l.OfType<Link>()).Select(k => new KeyValuePair<string, string>(k.Text, Fill(k.Href))).ToList(); } }

		/// <summary>The tables shown, in page order: each its rows of cell texts (the heading row first).</summary>
		public List<List<string[]>> Tables { get { return m_Tables.Select(t => t.Select(r => r.Select(c => c.Trim()).ToArray()).ToList()).ToList(); } }

		class Link { public string Text, Href; }
		class Input { public string Name; }
		class Box { public string Name, Value; public string Key { get { return Name + "=" + Value; } } }
		/// <summary>Cells posted as updates for a command and id: row (0 the headings) → column → text.</summary>
		class CellTable { public string Key; public int Rows; public readonly SortedDictionary<int, SortedDictionary<int, string>> Cells = new SortedDictionary<int, SortedDictionary<int, string>>(); }

		public void Navigate(string url)
		{
			m_Url = string.IsNullOrEmpty(url) ? "about:blank" : url;
			m_Query.Clear(); m_Messages.Clear(); m_Values.Clear(); m_Inputs.Clear(); m_CellTables.Clear(); m_Resets.Clear(); m_Checked.Clear();
			int q = m_Url.IndexOf('?');
			if (q >= 0)
				foreach (string p in m_Url.Substring(q + 1).Split('&'))
				{
					int e = p.IndexOf('=');
					if (e > 0) m_Query[Uri.UnescapeDataString(p.Substring(0, e))] = Uri.UnescapeDataString(p.Substring(e + 1).Replace('+', ' '));
				}
			string ctx;
			if (m_Query.TryGetValue("context", out ctx))       // "name:value,..." (in braces or not): each value by its name
				foreach (string[] kv in ctx.Trim('{', '}').Split(',').Select(x => x.Split(':')).Where(x => x.Length == 2))
					m_Query[kv[0].Trim()] = kv[1].Trim();
			m_Html = Load(m_Url);
			Render();
			if (DocumentCompleted != null) DocumentCompleted(this, EventArgs.Empty);
		}

		static string Load(string url)
		{
			try
			{
				if (url.StartsWith("about:")) return "";
				Uri u = new Uri(url);
				if (u.IsFile) return File.ReadAllText(u.LocalPath, Encoding.UTF8);
				using (var wc = new WebClient { Encoding = Encoding.UTF8 }) return wc.DownloadString(u);
			}
			catch (Exception e) { return "<p>" + WebUtility.HtmlEncode("לא ניתן לטעון את הדף " + url + ": " + e.Message) + "</p>"; }
		}

		/// <summary>Data from the program (its text as a JavaScript string literal holds it): shown in the element whose id
		/// is cmd or "cmd:id"; its values fill the page's "{name}"s. Cell updates change the table of cmd:id; a list posted
		/// with an element's data-reset command drops those ids' tables of the element.</summary>
		public void PostMessage(string cmd, string id, string jsData)
		{
			string data;
			try { data = JsonConvert.DeserializeObject<string>("\"" + (jsData ?? "") + "\""); }
			catch (JsonException) { data = jsData ?? ""; }
			JToken t = Json(data);
			string reset;
			if (m_Resets.TryGetValue(cmd, out reset) && t is JArray)
				m_CellTables.RemoveAll(x => t.Any(i => x.Key == reset + ":" + Text(i)));
			if (t is JObject && t["cells"] is JArray)
			{
				CellTable tab = m_CellTables.FirstOrDefault(x => x.Key == cmd + ":" + id);
				if (tab == null) m_CellTables.Add(tab = new CellTable { Key = cmd + ":" + id });
				if (t["rows"] is JValue) tab.Rows = (int)t["rows"];
				foreach (JObject c in t["cells"].OfType<JObject>())
				{
					SortedDictionary<int, string> row;
					if (!tab.Cells.TryGetValue((int)c["row"], out row)) tab.Cells[(int)c["row"]] = row = new SortedDictionary<int, string>();
					row[(int)c["col"]] = c["value"] == null ? "" : Text(c["value"]);
				}
				Render();
				return;
			}
			m_Messages[cmd] = data;
			if (!string.IsNullOrEmpty(id)) m_Messages[cmd + ":" + id] = data;
			if (t is JObject)
				foreach (var p in (JObject)t)
					foreach (JProperty v in p.Value is JObject ? ((JObject)p.Value).Properties().Concat(new[] { new JProperty(p.Key, p.Value) }) : new[] { new JProperty(p.Key, p.Value) })
						if (v.Value is JValue) m_Values[v.Name] = Convert.ToString(((JValue)v.Value).Value, System.Globalization.CultureInfo.InvariantCulture);
			Render();
		}

		static JToken Json(string s)
		{
			if (string.IsNullOrWhiteSpace(s) || s.TrimStart().StartsWith("<")) return null;
			try { return JToken.Parse(s); } catch (JsonException) { return null; }
		}

		/// <summary>What a click on a link does: an "aie:" link goes to the program, another navigates.</summary>
		public void FollowLink(string href)
		{
			href = Fill(href);
			if (href.StartsWith(Scheme, StringComparison.OrdinalIgnoreCase))
			{
				if (HTMLNotify != null) HTMLNotify(this, href.Substring(Scheme.Length));
			}
			else
				Navigate(m_Url.StartsWith("about:") ? href : new Uri(new Uri(m_Url), href).ToString());
		}

		/// <summary>Types text into the page's input field of that name.</summary>
		public void SetInput(string name, string value) { m_Inputs[name] = value; Show(); }

		/// <summary>Ticks (or clears) the check box of the first shown line that has one and holds text.</summary>
		public void SetChecked(string text, bool on)
		{
			Box b = m_Lines.Where(l => l.OfType<string>().Any(r => r.Contains(text))).SelectMany(l => l.OfType<Box>()).First();
			if (on) m_Checked.Add(b.Key); else m_Checked.Remove(b.Key);
			Show();
		}

		/// <summary>An input's text; a check box group's ticked values (each filled) joined by commas; else a posted value
		/// or the page query's.</summary>
		string Value(string name)
		{
			string v;
			if (m_Inputs.TryGetValue(name, out v)) return v;
			if (m_Boxes.Any(b => b.Name == name)) return string.Join(",", m_Boxes.Where(b => b.Name == name && m_Checked.Contains(b.Key)).Select(b => Fill(b.Value)));
			return m_Values.TryGetValue(name, out v) || m_Query.TryGetValue(name, out v) ? v : null;
		}

		string Fill(string s) { return Regex.Replace(s ?? "", @"\{([\w.]+)\}", m => Value(m.Groups[1].Value) ?? m.Value); }

		#region rendering
		void Render()
		{
			m_Lines.Clear();
			m_Lines.Add(new List<object>());
			m_Boxes.Clear(); m_Tables.Clear(); m_Open.Clear();
			RenderHtml(m_Html, 0);
			m_Lines.RemoveAll(l => l.Count == 0 || l.All(r => r is string && string.IsNullOrWhiteSpace((string)r)));
			Show();
		}

		void Break() { if (m_Lines[m_Lines.Count - 1].Count > 0) m_Lines.Add(new List<object>()); }
		void Add(object run)
		{
			m_Lines[m_Lines.Count - 1].Add(run);
			List<List<string>> t = m_Open.LastOrDefault();
			if (t != null && t.Count > 0 && t[t.Count - 1].Count > 0 && (run is string || run is Link))
				t[t.Count - 1][t[t.Count - 1].Count - 1] += run is Link ? ((Link)run).Text : (string)run;
		}

		/// <summary>Shows rows as a table: a line each, its cells parted by " | ".</summary>
		void AddTable(List<List<string>> rows)
		{
			m_Tables.Add(rows);
			foreach (List<string> r in rows) { m_Lines[m_Lines.Count - 1].Add(string.Join(" | ", r)); Break(); }
		}

		void RenderHtml(string html, int depth)
		{
			if (depth > 4) return;
			MatchCollection toks = s_Tokens.Matches(html ?? "");
			for (int i = 0; i < toks.Count; i++)
			{
				Match m = toks[i];
				if (m.Groups[5].Success) { string t = Regex.Replace(WebUtility.HtmlDecode(m.Value), @"\s+", " "); if (t.Trim() != "") Add(Fill(t)); continue; }
				if (!m.Groups[3].Success) continue;
				string tag = m.Groups[3].Value.ToLowerInvariant();
				bool close = m.Groups[2].Value == "/";
				if (s_Blocks.Contains(tag)) Break();
				if (close && tag == "table" && m_Open.Count > 0) m_Open.RemoveAt(m_Open.Count - 1);
				if (close) continue;
				Dictionary<string, string> a = s_Attr.Matches(m.Groups[4].Value).Cast<Match>()
					.GroupBy(x => x.Groups[1].Value.ToLowerInvariant()).ToDictionary(g => g.Key, g => WebUtility.HtmlDecode(g.First().Groups[2].Value.Trim('"', '\'')));
				string v;
				List<List<string>> table = m_Open.LastOrDefault();
				if (tag == "table") { m_Tables.Add(table = new List<List<string>>()); m_Open.Add(table); }
				else if (tag == "tr" && table != null) table.Add(new List<string>());
				if (tag == "td" || tag == "th")
				{
					if (m_Lines[m_Lines.Count - 1].Count > 0) m_Lines[m_Lines.Count - 1].Add(" | ");
					if (table != null && table.Count > 0) table[table.Count - 1].Add("");
				}
				else if (tag == "input" && a.TryGetValue("type", out v) && v == "checkbox" && a.ContainsKey("name"))
				{
					var b = new Box { Name = a["name"], Value = a.ContainsKey("value") ? a["value"] : "on" };
					m_Boxes.Add(b);
					Add(b);
				}
				else if (tag == "input" && a.TryGetValue("name", out v))
				{
					if (!m_Inputs.ContainsKey(v)) m_Inputs[v] = a.ContainsKey("value") ? Fill(a["value"]) : "";
					Add(new Input { Name = v });
				}
				else if (tag == "iframe" && a.TryGetValue("src", out v))
				{
					Break();
					RenderHtml(Load(Fill(v)), depth + 1);
					Break();
				}
				else if (tag == "a" && a.TryGetValue("href", out v))
				{
					int end = Closing(toks, i, tag);
					string text = string.Concat(toks.Cast<Match>().Skip(i + 1).Take(end - i - 1).Where(x => x.Groups[5].Success).Select(x => WebUtility.HtmlDecode(x.Value))).Trim();
					Add(new Link { Text = Fill(text == "" ? v : text), Href = v });
					i = end;
				}
				string content, each, reset;
				if (!a.TryGetValue("id", out v) || m.Value.EndsWith("/>")) continue;
				if (a.TryGetValue("data-reset", out reset)) m_Resets[reset] = v;
				List<CellTable> tabs = m_CellTables.Where(x => x.Key == v || x.Key.StartsWith(v + ":")).ToList();
				if (tabs.Count > 0)
				{
					i = Closing(toks, i, tag);
					Break();
					foreach (CellTable x in tabs)
					{
						string title;
						if (a.ContainsKey("data-title") && m_Messages.TryGetValue(a["data-title"] + x.Key.Substring(x.Key.IndexOf(':')), out title)) { Add(title); Break(); }
						AddTable(x.Cells.Where(r => r.Key <= x.Rows).Select(r => Enumerable.Range(0, r.Value.Keys.Max() + 1).Select(c => r.Value.ContainsKey(c) ? r.Value[c] : "").ToList()).ToList());
					}
					Break();
				}
				else if (a.TryGetValue("data-each", out each))
				{
					int end = Closing(toks, i, tag);
					string inner = end > i ? html.Substring(m.Index + m.Length, toks[end].Index - m.Index - m.Length) : "";
					JToken j = m_Messages.TryGetValue(v, out content) ? Json(content) : null;
					JToken list = j is JObject ? ((JObject)j).GetValue(each, StringComparison.OrdinalIgnoreCase) : j;
					i = end;
					if (list is JArray)
						foreach (JObject item in list.OfType<JObject>())
							RenderHtml(Regex.Replace(inner, @"\{([\w.]+)\}", f => item[f.Groups[1].Value] is JValue ? WebUtility.HtmlEncode(Text(item[f.Groups[1].Value])) : f.Value), depth + 1);
				}
				else if (m_Messages.TryGetValue(v, out content))
				{
					i = Closing(toks, i, tag);
					Break();
					JToken j = Json(content);
					if (j == null) RenderHtml(content, depth + 1); else RenderJson(j);
					Break();
				}
			}
		}

		/// <summary>The index of the tag closing the one at i (the last token when it is not closed).</summary>
		static int Closing(MatchCollection toks, int i, string tag)
		{
			int n = 0;
			for (int k = i + 1; k < toks.Count; k++)
			{
				if (!string.Equals(toks[k].Groups[3].Value, tag, StringComparison.OrdinalIgnoreCase)) continue;
				if (toks[k].Groups[2].Value != "/") n++;
				else if (n-- == 0) return k;
			}
			return toks.Count - 1;
		}

		static string Text(JToken t) { return t is JValue ? Convert.ToString(((JValue)t).Value, System.Globalization.CultureInfo.InvariantCulture) : t.ToString(Formatting.None); }

		/// <summary>Data as plain lines: a table ({fields, records}) as rows, an object as "name: value" lines, a list
		/// one item a line.</summary>
		void RenderJson(JToken t)
		{
			var o = t as JObject;
			JToken f = o == null ? null : o.GetValue("fields", StringComparison.OrdinalIgnoreCase);
			JToken r = o == null ? null : o.GetValue("records", StringComparison.OrdinalIgnoreCase);
			if (f is JArray && r is JArray)
			{
				foreach (var p in o.Properties().Where(p => p.Value is JValue && Text(p.Value) != "")) { Add(p.Name + ": " + Text(p.Value)); Break(); }
				AddTable(new[] { f }.Concat(r).Where(x => x.Any()).Select(x => x is JArray ? x.Select(Text).ToList() : new List<string> { Text(x) }).ToList());
			}
			else if (o != null)
				foreach (var p in o)
				{
					if (p.Value is JValue) { Add(p.Key + ": " + Text(p.Value)); Break(); }
					else { Add(p.Key + ":"); Break(); RenderJson(p.Value); }
				}
			else if (t is JArray)
				foreach (JToken e in t)
				{
					Add(e is JArray ? string.Join(" | ", e.Select(Text)) : e is JObject ? string.Join("; ", ((JObject)e).Properties().Select(p => p.Name + ": " + Text(p.Value))) : Text(e));
					Break();
				}
			else { Add(Text(t)); Break(); }
		}

		/// <summary>Shows the lines. When the page keeps its shape (its lines and the kind of each run), the controls shown
		/// stay and take the new texts, as a page's script changes the page in place; else they are made anew.</summary>
		void Show()
		{
			string shape = string.Join("\n", m_Lines.Select(l => string.Concat(l.Select(r => r is Link ? "a;" : r is Input ? "i:" + ((Input)r).Name + ";" : r is Box ? "b:" + ((Box)r).Key + ";" : "t;"))));
			if (shape == m_Shape)
			{
				m_View.SuspendLayout();
				List<object> runs = m_Lines.SelectMany(l => l).ToList();
				for (int i = 0; i < runs.Count; i++)
				{
					string text = runs[i] is Link ? ((Link)runs[i]).Text : runs[i] is Input ? m_Inputs[((Input)runs[i]).Name] : runs[i] as string;
					if (runs[i] is Link) m_View.Controls[i].Tag = runs[i];
					if (runs[i] is Box) ((CheckBox)m_View.Controls[i]).Checked = m_Checked.Contains(((Box)runs[i]).Key);
					else if (m_View.Controls[i].Text != text) m_View.Controls[i].Text = text;
				}
				m_View.ResumeLayout();
				return;
			}
			m_Shape = shape;
			m_View.SuspendLayout();
			foreach (Control c in m_View.Controls.Cast<Control>().ToList()) c.Dispose();
			m_View.Controls.Clear();
			foreach (List<object> line in m_Lines)
			{
				Control last = null;
				foreach (object run in line)
				{
					if (run is Link)
					{
						var l = new LinkLabel { Text = ((Link)run).Text, Tag = run, AutoSize = true, Margin = new Padding(2) };
						l.LinkClicked += (s, e) => FollowLink(((Link)l.Tag).Href);
						last = l;
					}
					else if (run is Input)
					{
						string name = ((Input)run).Name;
						var tb = new TextBox { Text = m_Inputs[name], Width = 90, Name = name };
						tb.TextChanged += (s, e) => m_Inputs[name] = tb.Text;
						last = tb;
					}
					else if (run is Box)
					{
						string key = ((Box)run).Key;
						var cb = new CheckBox { Checked = m_Checked.Contains(key), AutoSize = true, Margin = new Padding(2) };
						cb.CheckedChanged += (s, e) => { if (cb.Checked) m_Checked.Add(key); else m_Checked.Remove(key); };
						last = cb;
					}
					else last = new Label { Text = (string)run, AutoSize = true, Margin = new Padding(0, 3, 0, 3) };
					m_View.Controls.Add(last);
				}
				if (last != null) m_View.SetFlowBreak(last, true);
			}
			m_View.ResumeLayout();
		}
		#endregion
	}
}

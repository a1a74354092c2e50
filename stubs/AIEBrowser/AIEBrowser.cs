// Stand-in for the AIEBrowser control (namespace Solvelin.AIEBrowser), the embedded browser the program's HTML pages
// show in. A plain renderer with no script: it loads a page (file:, http: or about:blank), shows its text, links, input
// fields and inline frames in reading order, shows the data the program posts (PostMessage) inside the page element whose
// id is the message's command (or "command:id"), fills "{name}" in text and links from the page's query, the posted data
// and the input fields, and hands a followed link of the "aie:" scheme back to the program as the page's notification
// (HTMLNotify, with the text after "aie:"). Other links navigate.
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

		string m_Html = "", m_Url = "about:blank";
		readonly Dictionary<string, string> m_Query = new Dictionary<string, string>();
		readonly Dictionary<string, string> m_Messages = new Dictionary<string, string>();
		readonly Dictionary<string, string> m_Values = new Dictionary<string, string>();
		readonly Dictionary<string, string> m_Inputs = new Dictionary<string, string>();
		readonly List<List<object>> m_Lines = new List<List<object>>();
		readonly FlowLayoutPanel m_View = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, RightToLeft = RightToLeft.Yes };

		public AIEBrowser() { Controls.Add(m_View); }

		/// <summary>The page tells the program something: a followed "aie:" link, the text after the scheme.</summary>
		public event HTMLNotifyHandler HTMLNotify;
		/// <summary>The page is loaded and shown.</summary>
		public event EventHandler DocumentCompleted;

		public string Url { get { return m_Url; } }
		public string DocumentText { get { return m_Html; } }
		/// <summary>The text shown, one line per line of the page.</summary>
		public string ShownText { get { return string.Join("\n", m_Lines.Select(l => string.Concat(l.Select(r => r is Link ? ((Link)r).Text : r is Input ? "[" + ((Input)r).Name + "]" : (string)r)))); } }
		/// <summary>The links shown: their text and their target as it stands now.</summary>
		public List<KeyValuePair<string, string>> Links { get { return m_Lines.SelectMany(l => l.OfType<Link>()).Select(k => new KeyValuePair<string, string>(k.Text, Fill(k.Href))).ToList(); } }

		class Link { public string Text, Href; }
		class Input { public string Name; }

		public void Navigate(string url)
		{
			m_Url = string.IsNullOrEmpty(url) ? "about:blank" : url;
			m_Query.Clear(); m_Messages.Clear(); m_Values.Clear(); m_Inputs.Clear();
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
		/// is cmd or "cmd:id"; its values fill the page's "{name}"s.</summary>
		public void PostMessage(string cmd, string id, string jsData)
		{
			string data;
			try { data = JsonConvert.DeserializeObject<string>("\"" + (jsData ?? "") + "\""); }
			catch (JsonException) { data = jsData ?? ""; }
			m_Messages[cmd] = data;
			if (!string.IsNullOrEmpty(id)) m_Messages[cmd + ":" + id] = data;
			JToken t = Json(data);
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
		public void SetInput(string name, string value) { m_Inputs[name] = value; }

		string Value(string name)
		{
			string v;
			return m_Inputs.TryGetValue(name, out v) || m_Values.TryGetValue(name, out v) || m_Query.TryGetValue(name, out v) ? v : null;
		}

		string Fill(string s) { return Regex.Replace(s ?? "", @"\{([\w.]+)\}", m => Value(m.Groups[1].Value) ?? m.Value); }

		#region rendering
		void Render()
		{
			m_Lines.Clear();
			m_Lines.Add(new List<object>());
			RenderHtml(m_Html, 0);
			m_Lines.RemoveAll(l => l.Count == 0 || l.All(r => r is string && string.IsNullOrWhiteSpace((string)r)));
			Show();
		}

		void Break() { if (m_Lines[m_Lines.Count - 1].Count > 0) m_Lines.Add(new List<object>()); }
		void Add(object run) { m_Lines[m_Lines.Count - 1].Add(run); }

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
				if (close) continue;
				Dictionary<string, string> a = s_Attr.Matches(m.Groups[4].Value).Cast<Match>()
					.GroupBy(x => x.Groups[1].Value.ToLowerInvariant()).ToDictionary(g => g.Key, g => WebUtility.HtmlDecode(g.First().Groups[2].Value.Trim('"', '\'')));
				string v;
				if ((tag == "td" || tag == "th") && m_Lines[m_Lines.Count - 1].Count > 0) Add(" | ");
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
				string content;
				if (a.TryGetValue("id", out v) && m_Messages.TryGetValue(v, out content) && !m.Value.EndsWith("/>"))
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
				Add(string.Join(" | ", f.Select(Text))); Break();
				foreach (JToken row in r) { Add(row is JArray ? string.Join(" | ", row.Select(Text)) : Text(row)); Break(); }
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

		void Show()
		{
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
						var k = (Link)run;
						var l = new LinkLabel { Text = k.Text, AutoSize = true, Margin = new Padding(2) };
						l.LinkClicked += (s, e) => FollowLink(k.Href);
						last = l;
					}
					else if (run is Input)
					{
						string name = ((Input)run).Name;
						var tb = new TextBox { Text = m_Inputs[name], Width = 90, Name = name };
						tb.TextChanged += (s, e) => m_Inputs[name] = tb.Text;
						last = tb;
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

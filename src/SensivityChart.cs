/*
 * Shows the portfolio sensitivity chart page from a local HTML file in a browser control, driven
 * by the account rather than by an item. GetUri builds a file URL whose query string passes the
 * symbol, core HTTP address, session, skin stylesheet, context and control type name to the page.
 * A skin change navigates again, so the page picks up the new stylesheet.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;

using Aoc.Core;

using AceBase;
using Solvelin.Ace.UI.DBBridge;

namespace Solvelin.Ace.UI
{
    
    [AceBridge(AceBridgeType.Never)]
    [NeededTool("Solvelin.Ace.UI.AccountChooser")]
    [MziControl("רגישות תיק", "רגישות תיק", "__Analize.png", MziControlUsage.Both, "גרף רגישות תיק")]
    [TypeConverter(typeof(MziControlTypeConverter))]
    public class SensivityChart : WebBrowserControl
    {
        private string m_HtmlPage;
         public SensivityChart() :base()
         {
             m_HtmlPage = ApplicationOptions.SensivityChart;
             m_SupportAccount = true; 
             m_SupportItems = false;
             DoItemNavigate(new Item(string.Empty));
         }

         protected override void OnSkinChanged()
         {
             base.OnSkinChanged();
             DoItemNavigate(new Item(string.Empty));
         }

         protected override Uri GetUri(Item it)
         {
             // Returns null, so nothing is loaded, when no item is given or the core has no HTTP
             // URL; an empty URL still loads but leaves out the ip parameter.
             if (it == null) return null;
             string sTarget = string.Empty;
             string file = Aoc.AceFile.Instance.GetFile(null, "web\\html", m_HtmlPage);
             string ip = CoreClient.GetCoreHttpUrl();
             if (ip == null) return null;
             string sSession = CoreClient.SessionId;
             UriBuilder ub = new UriBuilder() { Path = file, Host = "", Scheme = "file://" };
             sTarget = ub.ToString() + "?seccode=" + it.FullSymbol;
             if (!String.IsNullOrEmpty(ip)) sTarget += "&ip=" + ip;
             if (!String.IsNullOrEmpty(sSession)) sTarget += "&session=" + sSession;
             string sSkin = AceSkinManager.Instance.CurrentSkin.GetCssFname(PrivateColorRef);
             if (!string.IsNullOrEmpty(sSkin)) sTarget += "&skin=" + sSkin;
             if (Context != null && !string.IsNullOrEmpty(Context.Symbol)) sTarget += "&context={" + Context.ToString() + "}";
             sTarget += "&control=" + GetType().Name;
             return new Uri(sTarget);
         }

    }
}

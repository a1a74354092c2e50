/*
 * Hosts an HTML page that shows the CoreClient.Hodek result for the active item. When the
 * cluster's items change, it fetches that result, sends it as a "hodek" message tagged with the
 * item's symbol, and then syncs. When the HTML becomes ready while messages are still queued, it
 * sends a placeholder message. AocDayResponse data is serialized with fastJSON and wrapped in a
 * HodekResult object; any other message data goes to the base serializer.
 */
using Aoc.Core;
using System.Windows.Forms;
using AceBase = Solvelin.Ace.UI.AcePageBase;
using Mjm=Mzi.JsonModel;
using fastJSON;
using System.Web;
using Mzi;

namespace Solvelin.Ace.UI
{
    [MziControl("חודק"
            , "חודק"
            , "__hodek.png"
            , MziControlUsage.Public
            , "מידע לנייר בודד")]
    [System.ComponentModel.TypeConverter(typeof(MziControlTypeConverter))]
    [NeededTool("Solvelin.Ace.UI.ItemChooser")]
    [AceBridge(AceBridgeType.ExternalOnly)]
    public class HodekControl : HtmlCtrlBase
    {
        public HodekControl() : base(ApplicationOptions.HodekPage) 
        {
            SupportSetCodeJS = false;
            // The control starts out on an item with an empty symbol; OnClusterItemsChanged later
            // replaces it with the active item.
            DoItemNavigate(new Item(""));
        }

        protected override void OnHtmlReady()
        {
            base.OnHtmlReady();
            if (m_PendingMessages.Count > 0)
            {
                Send("dummy", "", null);
            }
        }

        public override void OnClusterItemsChanged()
        {
            Item item = GetActiveItem();
            var hodekResult = CoreClient.Hodek(item);
            Send("hodek", item.Symbol, hodekResult);
            Sync();
        }

        protected override string StringifyMessageData(JSMessage msg)
        {
            AocDayResponse hodekResult = msg.Data as AocDayResponse;
            if (hodekResult == null)
            {
                return base.StringifyMessageData(msg);
            }
            if (msg.Data is AocDayResponse)
            {
                string data = fastJSON.JSON.Instance.ToJSON(msg.Data, jsonParams);
                // For example, serialized data {"a":1} becomes { "HodekResult": {"a":1} }, and
                // JavaScriptStringEncode then escapes its quotes so the text can sit inside a
                // JavaScript string literal.
                string result = string.Format("{{ \"HodekResult\": {0} }}", data);
                string respStr = HttpUtility.JavaScriptStringEncode(result);
                return respStr;
            }
            return base.StringifyMessageData(msg);
        }
    }
}

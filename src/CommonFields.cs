/*
 * Holds shared Field handles that the UI looks up by name from CoreClient.Instance, so other
 * controls can read them as static members instead of querying the core each time. The static
 * constructor creates the margin list but, in design-time mode, returns before Initialize, which
 * leaves every single field null.
 */
using Aoc.Core;
using Aoc.CoreClient;

namespace Solvelin.Ace.UI
{
    public static class CommonFields
    {
         public static  Field
             m_TheoreticalPriceField,
             m_UnderlyingAssetField,
             m_MultiplierField,
             m_ExpirationField,
             m_LastKnownTradeField,
             m_StrikePriceField,
             m_IsCallField;

         public static System.Collections.Generic.List<Field>
            m_MarginFields;
         public static Field m_Bid1;
         public static Field m_Ask1;
         public static Field m_EnglishName;

         static CommonFields()
        {
            // The list is created before the design-time check so m_MarginFields is never null,
            // even when no lookups ran.
            m_MarginFields = new System.Collections.Generic.List<Field>();
            if (System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Designtime)
                return;
            Initialize();
        }
         public static void Initialize()
         {
             m_UnderlyingAssetField =  CoreClient.Instance.GetField("internal_symbol");
             m_MultiplierField = CoreClient.Instance.GetField("internal_underlyine_mult");
             m_ExpirationField = CoreClient.Instance.GetField("internal_expiration_date_bursa");
             m_StrikePriceField = CoreClient.Instance.GetField("exercise_price_nominal");
             m_LastKnownTradeField = CoreClient.Instance.GetField("last_known");
             m_IsCallField = CoreClient.Instance.GetField("IsCall");
             m_TheoreticalPriceField = CoreClient.Instance.GetField("bs_price");
             m_Bid1 = CoreClient.Instance.GetField("Bid");
             m_Ask1 = CoreClient.Instance.GetField("Ask");
             m_EnglishName = CoreClient.Instance.GetField("official_symbol_eng");
             // Looks up Margin1 through Margin44, 44 entries in all; the list is not cleared
             // first, so each extra call to Initialize appends another 44.
             for (int i = 1; i < 45; i++)
                 m_MarginFields.Add(CoreClient.Instance.GetField("Margin" + i.ToString()));
         }
    }

}

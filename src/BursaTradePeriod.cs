/*
 * Sorts a symbol into an exchange group and uses that group to give the trading-day window, the
 * weekend days and a new-day time. It also picks numeric display formats for prices. The group
 * comes only from the numeric type code that CoreClient returns for the symbol's "sec_type_code"
 * field. Every time-related method runs that lookup first, so each call makes a fresh data
 * request. The fixed session times are times of day on date 1/1/1, which StartTradeTime and
 * EndTradeTime move onto today's date, while IsIntl works from the symbol text alone.
 */
using System;
using Aoc.Core;
using Aoc.CoreClient;
using System.Text.RegularExpressions;

namespace Solvelin.Ace.UI
{
    public static class BursaTradePeriod
    {
        /// <summary>
        /// Israel is an alias with the same value as ISR, so the two always compare equal and a
        /// switch cannot list both as cases.
        /// </summary>
        public enum ItemExchangeType
        {
            ISR,
            Israel = ISR,
            US,
            Unknown
        }

        #region BursaTradePeriod
        /// <summary>
        /// Session bounds are times of day stored on date 1/1/1, and only their hour, minute and
        /// second are read by StartTradeTime and EndTradeTime. The Israel window runs from 08:30 to
        /// 17:35.
        /// </summary>
        private static DateTime m_IsraelExchangeStartTime = new DateTime(1, 1, 1, 8, 30, 0);
        private static DateTime m_IsraelExchangeEndTime = new DateTime(1, 01, 01, 17, 35, 0);

        private static DateTime m_IntlExchangeStartTime = new DateTime(1, 01, 01, 16, 30, 0);
        /// <summary>
        /// The international window ends at 23:59:59.999 on the same day, the last millisecond
        /// before midnight, so start and end stay on one date.
        /// </summary>
        private static DateTime m_IntlExchangeEndTime = new DateTime(1, 01, 01, 0, 0, 0).AddDays(1).AddMilliseconds(-1);

        /// <summary>
        /// The Unknown window covers the whole day, from 00:00:00 to 23:59:59.999.
        /// </summary>
        private static DateTime m_UnknownExchangeStartTime = new DateTime(1, 01, 01, 0, 0, 0);
        private static DateTime m_UnknownExchangeEndTime = new DateTime(1, 01, 01, 0, 0, 0).AddDays(1).AddMilliseconds(-1);
        #endregion


        /// <summary>
        /// A null or empty symbol returns Unknown without any data lookup; any other symbol is
        /// wrapped in an Item and resolved by the Item overload.
        /// </summary>
        public static ItemExchangeType GetExchangeType(string symbol)
        {
            if (string.IsNullOrEmpty(symbol))
            {
                return ItemExchangeType.Unknown;
            }
            return GetExchangeType(new Item(symbol));
        }

        /// <summary>
        /// The result depends only on the type code fetched for the symbol, not on the symbol text,
        /// so the same symbol can change group if its data changes.
        /// </summary>
        public static ItemExchangeType GetExchangeType(Item item)
        {
            if (item == null || string.IsNullOrEmpty(item.Symbol))
            {
                return ItemExchangeType.Unknown;
            }

            int tyepCode = GetItemTypeCode(item.Symbol);
            // Codes listed below map to ISR, Unknown (the currencies) or US. Code 0, from missing
            // data, and every unlisted code fall through to Unknown.
            switch (tyepCode)
            {
                case 15:
                case 35:
                case 41:
                case 42:
                case 43:
                case 44:
                case 45:
                case 46:
                case 47:
                case 56:
                case 57:
                    return ItemExchangeType.ISR;

                case 20:
                case 23:
                case 24:
                case 26:
                    return ItemExchangeType.Unknown;

                case 49:
                case 50:
                case 51:
                case 53:
                    return ItemExchangeType.US;
            }
            return ItemExchangeType.Unknown;
        }

        /// <summary>
        /// Numeric int or double values are converted by Convert.ToInt32, which rounds a double to
        /// the nearest integer with ties to even, so 41.0 gives 41 and 15.5 gives 16. String values
        /// are parsed, and any other type, null or an unparsable string gives 0, which
        /// GetExchangeType maps to Unknown.
        /// </summary>
        private static int GetItemTypeCode(string symbol)
        {
            object objValue = CoreClient.Instance.GetData(symbol, "sec_type_code", null);
            if (objValue != null)
            {
                if (objValue is double || objValue is int)
                {
                    return Convert.ToInt32(objValue);
                }
            }
            // This test sits outside the null check, but "is" is false for null, so a null value
            // reaches the final return of 0.
            if (objValue is string)
            {
                int typeCode;
                if (!int.TryParse((string)objValue, out typeCode))
                {
                    return 0;
                }
                return typeCode;
            }
            return 0;
        }

        /// <summary>
        /// Uses only the symbol text and never the type code, so the result can differ from
        /// GetExchangeType. For example, "AAPL" gives true, "70012345" (8 digits starting 700)
        /// gives true, "7001234" (7 digits) gives false and "1234" gives false.
        /// </summary>
        public static bool IsIntl(string symbol)
        {
            if (string.IsNullOrEmpty(symbol))
            {
                return false;
            }
            if (!Regex.Match(symbol, @"^\d+$").Success)
            {
                return true;// 非纯数字, 可能是外国股票
            }
            return symbol.Length >= 8 && (symbol.StartsWith("700") || symbol.StartsWith("701") || symbol.StartsWith("702") || symbol.StartsWith("703"));
        }

        /// <summary>
        /// A null item gives false; otherwise the symbol rule applies.
        /// </summary>
        public static bool IsIntl(Item item)
        {
            if (item == null)
            {
                return false;
            }
            return IsIntl(item.Symbol);
        }


        /// <summary>
        /// Copies only the hour, minute and second onto today's local date, so an ISR symbol gives
        /// today at 08:30:00.
        /// </summary>
        public static DateTime StartTradeTime(string symbol)
        {
            DateTime exchangeStartTime = ExchangeStartTime(symbol);
            DateTime today = DateTime.Today;
            return today.AddHours(exchangeStartTime.Hour).AddMinutes(exchangeStartTime.Minute).AddSeconds(exchangeStartTime.Second);
        }

        public static DateTime EndTradeTime(string symbol)
        {
            DateTime exchangeEndTime = ExchangeEndTime(symbol);
            DateTime today = DateTime.Today;

            // Milliseconds are dropped here, so the US and Unknown end of 23:59:59.999 becomes
            // today at 23:59:59.000.
            return today.AddHours(exchangeEndTime.Hour).AddMinutes(exchangeEndTime.Minute).AddSeconds(exchangeEndTime.Second);
        }

        /// <summary>
        /// The new trading day starts at 08:00 for US, 01:00 for ISR and 00:00:01 for everything
        /// else, all on today's date.
        /// </summary>
        public static DateTime NewTradeDayTime(string symbol)
        {
            ItemExchangeType exchgType = GetExchangeType(symbol);
            if (exchgType == ItemExchangeType.US)
            {
                return DateTime.Today.AddHours(8);
            }
            else if (exchgType == ItemExchangeType.ISR)
            {
                return DateTime.Today.AddHours(1);
            }
            else
            {
                return DateTime.Today.AddSeconds(1);
            }
        }


        /// <summary>
        /// These properties return the stored values unchanged, still dated 1/1/1, so callers who
        /// need today's date use StartTradeTime or EndTradeTime.
        /// </summary>
        public static DateTime IsraelExchangeStartTime
        {
            get
            {
                return BursaTradePeriod.m_IsraelExchangeStartTime;
            }
        }

        public static DateTime IsraelExchangeEndTime
        {
            get
            {
                return BursaTradePeriod.m_IsraelExchangeEndTime;
            }
        }

        public static DateTime IntlExchangeStartTime
        {
            get
            {
                return BursaTradePeriod.m_IntlExchangeStartTime;
            }
        }

        public static DateTime IntlExchangeEndTime
        {
            get
            {
                return BursaTradePeriod.m_IntlExchangeEndTime;
            }
        }

        public static DateTime UnknownExchangeStartTime
        {
            get
            {
                return BursaTradePeriod.m_UnknownExchangeStartTime;
            }
        }

        public static DateTime UnknownExchangeEndTime
        {
            get
            {
                return BursaTradePeriod.m_UnknownExchangeEndTime;
            }
        }

        /// <summary>
        /// Any result other than US or ISR, including null or empty symbols and unlisted type
        /// codes, gets the whole-day start of 00:00.
        /// </summary>
        public static DateTime ExchangeStartTime(string symbol)
        {
            ItemExchangeType exchgType = GetExchangeType(symbol);
            if (exchgType == ItemExchangeType.US)
            {
                return BursaTradePeriod.IntlExchangeStartTime;
            }
            else if (exchgType == ItemExchangeType.ISR)
            {
                return BursaTradePeriod.IsraelExchangeStartTime;
            }
            return BursaTradePeriod.UnknownExchangeStartTime;
        }

        /// <summary>
        /// A null item becomes a null symbol, which resolves to Unknown without a data lookup.
        /// </summary>
        public static DateTime ExchangeStartTime(Item item)
        {
            string symbol = null;
            if (item != null)
            {
                symbol = item.Symbol;
            }
            return ExchangeStartTime(symbol);
        }

        public static DateTime ExchangeEndTime(string symbol)
        {
            ItemExchangeType exchgType = GetExchangeType(symbol);
            if (exchgType == ItemExchangeType.US)
            {
                return BursaTradePeriod.IntlExchangeEndTime;
            }
            else if (exchgType == ItemExchangeType.ISR)
            {
                return BursaTradePeriod.IsraelExchangeEndTime;
            }
            return BursaTradePeriod.UnknownExchangeEndTime;
        }

        public static DateTime ExchangeEndTime(Item item)
        {
            string symbol = null;
            if (item != null)
            {
                symbol = item.Symbol;
            }
            return ExchangeEndTime(symbol);
        }

        /// <summary>
        /// Only the day of week of dt is checked, and its time and calendar date are ignored. ISR
        /// treats Friday and Saturday as off days, and every other group, Unknown included, treats
        /// Saturday and Sunday as off days. So a Sunday is a trading day for ISR but an off day for
        /// US.
        /// </summary>
        public static bool IsHolidayDate(string symbol, DateTime dt)
        {
            ItemExchangeType exchgType = GetExchangeType(symbol);
            if (exchgType == ItemExchangeType.ISR)
            {
                return dt.DayOfWeek == DayOfWeek.Saturday || dt.DayOfWeek == DayOfWeek.Friday;
            }
            return dt.DayOfWeek == DayOfWeek.Saturday || dt.DayOfWeek == DayOfWeek.Sunday;
        }



        /// <summary>
        /// The order of checks matters: Volume, Amount, Success and Bias return before any item
        /// lookup, and a null item gives "f2". ShareAmount is decided by item type alone, before
        /// any price is fetched.
        /// </summary>
        public static string GetRecommendRateFormat(Item item, HistSqlDataKind dataKind, double rate = double.NaN)
        {
            if (item == null || dataKind == HistSqlDataKind.Volume || dataKind == HistSqlDataKind.Amount)
            {
                return "f2";
            }
            if (dataKind == HistSqlDataKind.Success)
            {
                return "0.00";
            }
            if (dataKind == HistSqlDataKind.Bias)
            {
                return "0.00";
            }
            // An item that is already an ItemInfo is used as it is; otherwise its info is fetched
            // from CoreClient. Missing info or an empty symbol gives "f2".
            ItemInfo itemInfo = item as ItemInfo;
            if (itemInfo == null)
            {
                itemInfo = CoreClient.Instance.GetItemInfo(item.Symbol);
            }
            if (itemInfo == null || string.IsNullOrEmpty(itemInfo.Symbol))
            {
                return "f2";
            }
            ItemType itemType = itemInfo.ItemType;
            if (dataKind == HistSqlDataKind.ShareAmount)
            {
                if (itemType == ItemType.Index || itemType == ItemType.Bond)
                {
                    return "f0";
                }
                // M is not a placeholder in .NET custom numeric formats, so it is appended as
                // literal text, and 1234567 formats as "1,234,567M".
                return "#,###M";
            }
            // The price is fetched from the "last" field only when the caller passed no rate,
            // since the default is NaN. If the fetch fails, rate stays NaN.
            if (double.IsNaN(rate))
            {
                rate = GetDoubleField(item.Symbol, "last");
            }
            // Symbols in the IsAocMadad range are handled in the Goods branch whatever their
            // stored type.
            if (IsAocMadad(item))
            {
                itemType = ItemType.Goods;
            }
            // This bit test folds any type that shares a bit with Stock or ETF into Stock, so ETFs
            // get "f2".
            if ((itemType & (ItemType.Stock | ItemType.ETF)) != 0)
            {
                itemType = ItemType.Stock;
            }
            // With a NaN rate every comparison is false, so Future and CFD give "f0", Forex gives
            // "f2", Goods and Fund give "f4" and the default gives "f2". For Forex, a rate of 3.65
            // gives "f4" and 110 gives "f2".
            switch (itemType)
            {
                case ItemType.Future:
                case ItemType.CFD:
                    if (rate <= 1000)
                    {
                        return "f1";
                    }
                    else
                    {
                        return "f0";
                    }
                case ItemType.Stock:
                    return "f2";
                case ItemType.Index:
                case ItemType.Bond:
                    return "f0";
                case ItemType.Forex:
                    if (rate <= 50)
                    {
                        return "f4";
                    }
                    else
                    {
                        return "f2";
                    }
                case ItemType.Goods:
                case ItemType.Fund:
                    if (rate > 100)
                    {
                        return "f2";
                    }
                    else
                    {
                        return "f4";
                    }
                // For example, 1500 gives "#,###" and shows as "1,500", 7.5 gives "0.000" and
                // shows as "7.500", and any rate from 10 to 1000 gives "f2".
                default:
                    if (rate > 1000)
                    {
                        return "#,###";
                    }
                    else if (rate < 10)
                    {
                        return "0.000";
                    }
                    else
                    {
                        return "f2";
                    }
            }
        }

        /// <summary>
        /// The item is ignored. The % specifier multiplies by 100, so 0.1234 shows as "12.34%" and
        /// 0.05 as "5.0%".
        /// </summary>
        public static string GetRecommendPercentFormat(Item item)
        {
            return "0.0#%";
        }

        private static double GetDoubleField(string item, string field)
        {
            object result = CoreClient.Instance.GetData(item, field);
            try
            {
                if (result != null)
                {
                    return Convert.ToDouble(result);
                }
            }
            catch
            {
            }
            return double.NaN;
        }

        /// <summary>
        /// True only when the symbol parses as an int in the range from 9997000 up to, but not
        /// including, 9999000. So "9998500" gives true, while "9999000" and non-numeric symbols
        /// give false.
        /// </summary>
        public static bool IsAocMadad(Item item)
        {
            if (item == null || string.IsNullOrEmpty(item.Symbol))
            {
                return false;
            }
            int iSymbol;
            if (!int.TryParse(item.Symbol, out iSymbol))
            {
                return false;
            }
            return iSymbol >= 9997000 && iSymbol < 9999000;
        }
    }
}

/*
 * Keeps a fixed set of shared formatters and applies them in two ways: FormatValue picks one by
 * the value's runtime type, and the Dictionary property maps each FormatType to one, building the
 * map once under a lock and handing each caller its own copy.
 */
using System;
using System.Collections.Generic;

using Aoc.Core;

namespace Solvelin.Ace.UI
{
    public static class SAFormatters
    {
        #region Number formatters
        /// <summary>
        /// The strings use the .NET three-section layout positive;negative;zero, where a lone "#"
        /// zero section renders zero as an empty string. Example under that syntax: 1234.567 gives
        /// "1,234.57", -0.5 gives "-0.5" and 0 gives "".
        /// </summary>
        private static Formatter m_ValFmt = new Formatter("#,0.##;-#,0.##;#");
        private static Formatter m_Val1DigitFmt = new Formatter("#,0.#;-#,0.#;#");
        private static Formatter m_Val2DigitsFmt = new Formatter("#,0.##;-#,0.##;#");
        private static Formatter m_Val2DigitsNFmt = new Formatter("#,0.00;-#,0.00;#");
        /// <summary>
        /// A % in a .NET custom format multiplies by 100, so 0.123 gives "+12%" here and "+12.3%"
        /// with the one-digit variant.
        /// </summary>
        private static Formatter m_PercFmt = new Formatter("+0%;-0%;#");
        private static Formatter m_Perc1DigitFmt = new Formatter("+0.#%;-0.#%;#");
        private static Formatter m_Perc2DigitsFmt = new Formatter("+0.##%;-0.##%;#");
        private static Formatter m_Perc2DigitsNFmt = new Formatter("+0.00%;-0.00%;#");
        private static Formatter m_ValSignFmt = new Formatter("#,0.##;-#,0.##;#");
        private static Formatter m_Val1DigitSignFmt = new Formatter("#,0.##;-#,0.##;#");
        private static Formatter m_StringFmt = new Formatter("");
        private static Formatter m_DateFmt = new Formatter("dd-MM-yy");


        /// <summary>
        /// These defaults are the same instances as the two-digit formatters, so two FormatType
        /// keys map to one object.
        /// </summary>
        private static Formatter m_DefaultValFmt = m_Val2DigitsFmt;
        private static Formatter m_DefaultPercFmt = m_Perc2DigitsFmt;
        private static Formatter m_DefaultRelFmt = m_Val2DigitsFmt;
        #endregion


        /// <summary>
        /// Types are tested in a fixed order: int, DateTime, double, string. Ints use m_ValFmt
        /// while doubles use the default value formatter, and any other type falls back to
        /// ToString. Null gives an empty string.
        /// </summary>
        public static string FormatValue(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            if (value is Int32)
            {
                return m_ValFmt.ToString(value, typeof(int), 80);
            }
            if (value is DateTime)
            {
                return m_DateFmt.ToString(value, typeof(DateTime), 80);
            }
            if (value is double)
            {
                return m_DefaultValFmt.ToString(value, typeof(double), 80);
            }
            if (value is string)
            {
                return m_StringFmt.ToString(value, typeof(string), 80);
            }
            return value.ToString();
        }

        private static object m_DictionaryLock = new object();

        /// <summary>
        /// Built on first access to the Dictionary property and never rebuilt.
        /// </summary>
        private static Dictionary<FormatType, Formatter> m_Dictionary;

        public static Dictionary<FormatType, Formatter> Dictionary
        {
            get
            {
                // The whole getter runs under the lock. Each call returns a new dictionary, so a
                // caller can change its copy without touching the shared map, though the Formatter
                // objects inside are shared.
                lock (m_DictionaryLock)
                {
                    if (m_Dictionary == null)
                    {
                        if (m_Dictionary == null)
                        {
                            m_Dictionary = new Dictionary<FormatType, Formatter>();
                            m_Dictionary.Add(FormatType.FMT_VAL, m_ValFmt);
                            m_Dictionary.Add(FormatType.FMT_VAL1DIGIT, m_Val1DigitFmt);
                            m_Dictionary.Add(FormatType.FMT_VAL2DIGITS, m_Val2DigitsFmt);
                            m_Dictionary.Add(FormatType.FMT_VAL2DIGITS_N, m_Val2DigitsNFmt);
                            m_Dictionary.Add(FormatType.FMT_PERC, m_PercFmt);
                            m_Dictionary.Add(FormatType.FMT_PERC1DIGIT, m_Perc1DigitFmt);
                            m_Dictionary.Add(FormatType.FMT_PERC2DIGITS, m_Perc2DigitsFmt);
                            m_Dictionary.Add(FormatType.FMT_PERC2DIGITS_N, m_Perc2DigitsNFmt);
                            m_Dictionary.Add(FormatType.FMT_VAL_SIGN, m_ValSignFmt);
                            m_Dictionary.Add(FormatType.FMT_VAL1DIGIT_SIGN, m_Val1DigitSignFmt);
                            m_Dictionary.Add(FormatType.FMT_STR, m_StringFmt);
                            m_Dictionary.Add(FormatType.FMT_DATE, m_DateFmt);
                            m_Dictionary.Add(FormatType.FMT_DEF_VAL, m_DefaultValFmt);
                            m_Dictionary.Add(FormatType.FMT_DEF_PERC, m_DefaultPercFmt);
                            m_Dictionary.Add(FormatType.FMT_DEF_REL, m_DefaultRelFmt);
                        }
                        return new Dictionary<FormatType, Formatter>(m_Dictionary);
                    }
                    return new Dictionary<FormatType, Formatter>(m_Dictionary);
                }
            }
        }
    }
}

namespace BrabeLia.Scope.Common
{
    using System;
    using System.Globalization;

    /// <summary>
    /// SI 接頭辞を使う工学表記と数値との変換です。
    /// </summary>
    public static class EnginearingNotation
    {
        /// <summary>
        /// 10^-12 から 10^12 までの接頭辞。接頭辞なしは 4 番目です。
        /// </summary>
        private static readonly String[] prefixes = { "p", "n", "u", "m", "", "k", "M", "G", "T" };

        /// <summary>
        /// 値を仮数部 [1, 1000) と接頭辞の文字列に変換します。
        /// </summary>
        /// <param name="value">値。</param>
        /// <param name="digits">小数点以下の桁数。</param>
        /// <returns>工学表記の文字列。</returns>
        public static String ToString(Double value, Int32 digits)
        {
            Int32 index = 4;
            Double mantissa = value;
            if (value != 0)
            {
                // Outside p to T the end prefix is kept and the mantissa leaves [1, 1000).
                index = Math.Clamp((Int32)Math.Floor(Math.Log10(Math.Abs(value)) / 3) + 4, 0, prefixes.Length - 1);
                mantissa = value / Math.Pow(1000, index - 4);
                // 999.9996 with 3 digits would print as 1000.000, so it moves to the next prefix.
                if (Math.Abs(Math.Round(mantissa, digits)) >= 1000 && index < prefixes.Length - 1)
                {
                    index++;
                    mantissa /= 1000;
                }
            }
            return mantissa.ToString("F" + digits, CultureInfo.InvariantCulture) + prefixes[index];
        }

        /// <summary>
        /// 工学表記または通常の数値の文字列を値に変換します。
        /// </summary>
        /// <param name="s">文字列。</param>
        /// <param name="value">変換した値。</param>
        /// <returns>変換できた場合は true。</returns>
        public static Boolean TryParse(String s, out Double value)
        {
            value = 0;
            if (String.IsNullOrEmpty(s))
            {
                return false;
            }
            Int32 index = Array.IndexOf(prefixes, s.Substring(s.Length - 1));
            String number = index < 0 ? s : s.Substring(0, s.Length - 1);
            if (!Double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return false;
            }
            if (index >= 0)
            {
                value *= Math.Pow(1000, index - 4);
            }
            return true;
        }
    }
}

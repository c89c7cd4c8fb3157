/*
 * Multiplies a bound double by a factor given as a string parameter and divides by it on the way
 * back, so a round trip gives the source value up to rounding.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace BrabeLia.Scope.ScopeApp.Common.Converters
{
    /// <summary>
    /// 一定倍率を掛け算して値を返すコンバータ
    /// </summary>
    [ValueConversion(typeof(double), typeof(double))]
    public class ScaleConverter : IValueConverter
    {
        #region IValueConverter メンバ

        /// <summary>
        /// ソースを変換する
        /// </summary>
        /// <param name="value">ソース</param>
        /// <param name="targetType">ターゲットの型</param>
        /// <param name="parameter">パラメータ</param>
        /// <param name="culture">カルチャ</param>
        /// <returns>変換値</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var source = (double)value;
            double param = 1.0;
            if (parameter is string)
            {
                // Parsing uses the current culture, not the culture argument, and a parameter that
                // fails to parse makes the factor 0, so the result is 0.
                double.TryParse((string)parameter, out param);
            }
            return source * param;
        }

        /// <summary>
        /// ターゲットを変換して返す
        /// </summary>
        /// <param name="value">ターゲット値</param>
        /// <param name="targetType">ソースの型</param>
        /// <param name="parameter">パラメータ</param>
        /// <param name="culture">カルチャ</param>
        /// <returns>変換値</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var target = (double)value;
            double param = 1.0;
            if (parameter is string)
            {
                double.TryParse((string)parameter, out param);
            }
            // Example: factor 0.001 turns 2500 into 2.5, and 2.5 / 0.001 gives 2500 back. A factor
            // of 0 gives infinity or NaN here.
            return target / param;
        }

        #endregion
    }
}

using System;
using System.Globalization;
using System.Windows.Data;

namespace BrabeLia.Scope.ScopeApp.Common.Converters
{
    /// <summary>
    /// 空文字列を null に変換するコンバータ
    /// </summary>
    [ValueConversion(typeof(string), typeof(string))]
    public class EmptyToNullConverter : IValueConverter
    {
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
            // The cast throws for a non-null value that is not a string. Both null and empty reach
            // the target as null.
            var str = (string)value;
            return string.IsNullOrEmpty(str) ? null : str;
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
            // Null or empty from the target becomes an empty string, so the source never receives
            // null.
            var str = (string)value;
            return string.IsNullOrEmpty(str) ? string.Empty : str;
        }
    }
}

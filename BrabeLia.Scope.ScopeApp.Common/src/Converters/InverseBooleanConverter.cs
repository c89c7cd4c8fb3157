using System;
using System.Windows.Data;

namespace BrabeLia.Scope.ScopeApp.Common.Converters
{
    /// <summary>
    /// 真偽値を反転するコンバータ
    /// </summary>
    [ValueConversion(typeof(bool), typeof(bool))]
    public class InverseBooleanConverter : IValueConverter
    {
        /// <summary>
        /// ソースを変換する
        /// </summary>
        /// <param name="value">ソース</param>
        /// <param name="targetType">ターゲットの型</param>
        /// <param name="parameter">パラメータ</param>
        /// <param name="culture">カルチャ</param>
        /// <returns>変換値</returns>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only an exact bool target passes; a bool? target also throws.
            if (targetType != typeof(bool))
                throw new InvalidOperationException("The target must be a boolean");

            // The unboxing throws on null or on a non-bool value.
            return !(bool)value;
        }

        /// <summary>
        /// ターゲットを変換して返す
        /// </summary>
        /// <param name="value">ターゲット値</param>
        /// <param name="targetType">ソースの型</param>
        /// <param name="parameter">パラメータ</param>
        /// <param name="culture">カルチャ</param>
        /// <returns>変換値</returns>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Here targetType is the source type, so the bound source property must be bool too.
            if (targetType != typeof(bool))
                throw new InvalidOperationException("The target must be a boolean");

            return !(bool)value;
        }
    }
}

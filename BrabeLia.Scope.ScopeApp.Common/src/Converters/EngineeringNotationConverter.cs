/*
 * Converts a double to text with EnginearingNotation, taking the digit count from a string
 * parameter, and parses text back.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace BrabeLia.Scope.ScopeApp.Common.Converters
{
    [ValueConversion(typeof(double), typeof(string))]
    public class EngineeringNotationConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double val = (double)value;

            int digits = 3;
            if (parameter is string)
            {
                // A parameter that does not parse sets digits to 0, not 3.
                int.TryParse((string)parameter, out digits);
            }

            return BrabeLia.Scope.Common.EnginearingNotation.ToString(val, digits);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string s = value as string;
            double d;
            // UnsetValue on a failed parse tells the binding to leave the source unchanged.
            return BrabeLia.Scope.Common.EnginearingNotation.TryParse(s, out d) ? d : System.Windows.DependencyProperty.UnsetValue;
        }

    }
}

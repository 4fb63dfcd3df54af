/*
 * Swaps a bound issue-type string between the Violation and Nuissance names in both directions;
 * null, empty or non-string input comes back as null or empty.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using System.Resources;
using HazMat.Model;

namespace HazMat.Forms.Converters
{
    public class IssueTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            if (!string.IsNullOrEmpty(text))
            {
                // Any other non-empty text becomes Violation, so ConvertBack round-trips only the
                // two enum names.
                text = text == IssueType.Violation.ToString() ? IssueType.Nuissance.ToString() : IssueType.Violation.ToString();
            }
            return text;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(value, targetType, parameter, culture);
        }
    }
}

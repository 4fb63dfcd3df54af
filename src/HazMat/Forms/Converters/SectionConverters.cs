/*
 * Maps a bound RegulationCategory to its icon path and to an image opacity, and dims locked
 * categories to half. Any other value, null included, gives no icon and full opacity. ConvertBack
 * hands the value back unchanged.
 */
using System;
using System.Globalization;
using App.Forms;
using OSHASafety;
using Xamarin.Forms;

namespace HazMat.Forms.Converters
{
    class SectionIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The pattern test also fails on null, so an unbound item yields a null image source
            // instead of throwing.
            if (!(value is RegulationCategory category))
                return null;

            return category.IconPath;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }

    class ImageOpacityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is RegulationCategory category))
                return 1.0;

            // For example, a category with Locked true gives 0.5, and an unlocked one gives 1.0.
            return category.Locked ? 0.5 : 1.0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}

/*
 * Picks the text brush for a bound letter group. An empty group gets the theme's disabled brush
 * and any other group gets a new white brush, so empty letters read as inactive. Values that are
 * not a PeopleInGroup give null, and converting back throws.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Windows.Media;
using System.Linq;
namespace QuickTransferV2
{
    public class GroupToForegroundBrushValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
           object parameter, System.Globalization.CultureInfo culture)
        {
            PeopleInGroup group = value as PeopleInGroup;
            Object returnValue = null;
            if (group != null)
            {
                if (group.Count() == 0)
                {
                    returnValue = Application.Current.Resources["PhoneDisabledBrush"] as SolidColorBrush;
                }
                else
                {
                    returnValue = new SolidColorBrush(Colors.White);
                }
            }

            return returnValue;
        }

        public object ConvertBack(object value, Type targetType,
           object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

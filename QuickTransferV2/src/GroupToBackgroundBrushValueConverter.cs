/*
 * Picks a theme brush for a bound letter group. An empty group gets the phone chrome brush and a
 * group with people gets the accent brush, so empty letters look inactive. Any value that is not a
 * PeopleInGroup yields null, and converting back throws.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Windows.Media;
using System.Linq;
namespace QuickTransferV2
{
    public class GroupToBackgroundBrushValueConverter : IValueConverter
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
                    returnValue = Application.Current.Resources["PhoneChromeBrush"] as SolidColorBrush;
                }
                else
                {
                    returnValue = Application.Current.Resources["PhoneAccentBrush"] as SolidColorBrush;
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

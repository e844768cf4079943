/*
 * Turns a DateTime binding value into localized "time ago" text. It measures the gap between the
 * item time and the current local time, then picks the largest whole unit that is nonzero: years,
 * days, hours, minutes or seconds. Gaps under one second, and requests for a target type other
 * than string, show the one-second text. The conversion works in one direction only.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Data;
using System.Globalization;

namespace QuickTransferV2
{
    public class MessageToTimeLapseStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) 
        {
            if (targetType == typeof(string))
            {
                // The value is cast to DateTime, so any other boxed type makes the cast throw.
                TimeSpan curTimeSpan = new TimeSpan(DateTime.Now.ToLocalTime().Ticks);
                TimeSpan itemTimeSpan = new TimeSpan(((DateTime)value).Ticks);
                // Duration makes the gap absolute, so a time in the future gives the same text as
                // one equally far in the past.
                TimeSpan gapTimeSpan = curTimeSpan.Subtract(itemTimeSpan).Duration();

                // Whole years come from integer division: 800 days gives 2. Exactly 365 days is
                // not over 365, so it shows as 365 days.
                if (gapTimeSpan.Days > 365)
                {
                    return String.Format(LanguagePackage.Language.TIME_TIP_YEAR, gapTimeSpan.Days/365);
                }
                else if (gapTimeSpan.Days > 0)
                {
                    return String.Format(LanguagePackage.Language.TIME_TIP_DAY, gapTimeSpan.Days);
                }
                else if (gapTimeSpan.Hours > 0)
                {
                    return String.Format(LanguagePackage.Language.TIME_TIP_HOUR, gapTimeSpan.Hours);
                }
                else if (gapTimeSpan.Minutes > 0)
                {
                    return String.Format(LanguagePackage.Language.TIME_TIP_MINUTE, gapTimeSpan.Minutes);
                }
                else if (gapTimeSpan.Seconds > 0)
                {
                    return String.Format(LanguagePackage.Language.TIME_TIP_SECOND, gapTimeSpan.Seconds);
                }
            }

            // Reached for non-string targets and for gaps under one second, including zero, so the
            // text never shows zero seconds.
            return String.Format(LanguagePackage.Language.TIME_TIP_SECOND, 1);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("LeftInputCharsConverter:ConvertBack");
        }
    }
}

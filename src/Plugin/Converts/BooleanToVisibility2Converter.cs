/*
 * Turns a LoginResultEnum into Visibility for one state picked by the converter parameter: Default
 * shows Wait, OK shows OK, Failed shows NG and Run shows Run, and every other value collapses.
 */
using Plugin.Model;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Plugin.Converts
{
    public class BooleanToVisibility2Converter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter must be non-null, and its text is compared exactly and
            // case-sensitively; an unknown string falls through to Binding.DoNothing, so the
            // target keeps its current value.
            if (parameter.ToString() == "Default")
            {
                // The value is unboxed straight to the enum, so the binding source must be a
                // LoginResultEnum; for example, Run with parameter OK gives Collapsed.
                LoginResultEnum re = (LoginResultEnum)value;
                if (re == LoginResultEnum.Wait)
                    return (Visibility.Visible);
                else
                {
                    return (Visibility.Collapsed);
                }
            }
            else if (parameter.ToString() == "OK")
            {
                LoginResultEnum re = (LoginResultEnum)value;
                if (re == LoginResultEnum.OK)
                    return (Visibility.Visible);
                else
                {
                    return (Visibility.Collapsed);
                }
            }
            else if (parameter.ToString() == "Failed")
            {
                LoginResultEnum re = (LoginResultEnum)value;
                if (re == LoginResultEnum.NG)
                    return (Visibility.Visible);
                else
                {
                    return (Visibility.Collapsed);
                }
            }
            else if (parameter.ToString() == "Run")
            {
                LoginResultEnum re = (LoginResultEnum)value;
                if (re == LoginResultEnum.Run)
                    return (Visibility.Visible);
                else
                {
                    return (Visibility.Collapsed);
                }
            }
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The conversion is one-way only: converting back throws.
            throw new NotImplementedException();
        }
    }
}

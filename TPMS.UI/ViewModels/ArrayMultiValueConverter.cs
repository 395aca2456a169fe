/*
 * Combines the values of a WPF multi-binding into one array, so that a single target, such as a
 * command parameter, can receive them all.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace TPMS.UI.ViewModels
{
    public class ArrayMultiValueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType,
            object parameter, CultureInfo culture)
        {
            // Clone returns a new array, so the result does not share the array object that the
            // binding passed in.
            return values.Clone();
        }

        public object[] ConvertBack(object value, Type[] targetTypes,
            object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

}

/*
 * Negates a bool in both directions, so a WPF binding shows the opposite of its source and writes
 * the opposite back.
 */
using System.Windows.Data;
using System;
using System.Windows;
using System.Windows.Controls;
namespace SymeMex
{
    [ValueConversion(typeof(bool), typeof(bool))]
    public class InvertBoolConverter : IValueConverter
    {
        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The cast unboxes directly, so a null or non-bool value throws instead of being
            // converted.
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return !(bool)value;
        }
        #endregion
    }
}

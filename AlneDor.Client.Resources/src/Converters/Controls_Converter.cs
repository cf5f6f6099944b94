/*
 * Two value converters that invert visibility for WPF bindings: Visible maps to a hidden state,
 * and anything else maps to Visible, including null or values that are not a Visibility.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace AlneDor.Client.Resources.Converters
{
    /// <summary>
    /// Uses Hidden, so the element keeps its layout space while invisible.
    /// </summary>
    public class VisibilityContraryConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter,CultureInfo culture)
        {
            if (value is Visibility && (Visibility)value == Visibility.Visible)
            {
                return Visibility.Hidden;
            }
            else
                return Visibility.Visible;
        }

        /// <summary>
        /// Applies the same mapping as Convert, so a two-way binding inverts in both directions.
        /// </summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Visibility && (Visibility)value == Visibility.Visible)
            {
                return Visibility.Hidden;
            }
            else
                return Visibility.Visible;
        }
    }

    /// <summary>
    /// Uses Collapsed instead, so the element also gives up its layout space.
    /// </summary>
    public class VisibilityContraryConverterEx : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Visibility && (Visibility)value == Visibility.Visible)
            {
                return Visibility.Collapsed;
            }
            else
                return Visibility.Visible;
        }

        /// <summary>
        /// Mirrors Convert, so Hidden and Collapsed both map back to Visible.
        /// </summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Visibility && (Visibility)value == Visibility.Visible)
            {
                return Visibility.Collapsed;
            }
            else
                return Visibility.Visible;
        }
    }
}

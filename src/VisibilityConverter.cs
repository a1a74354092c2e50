/*
 * Converts a number to a WPF Visibility: zero or no number collapses the element, and any other
 * number shows it. Converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Solvelin.Ace.UI
{
	[System.Windows.Data.ValueConversion(typeof(Nullable<bool>), typeof(Visibility))]
	public class VisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// empty strings and null values map to Visibility.Collapsed
			Nullable<decimal> val = value as Nullable<decimal>;

			if ((val == null) || (val == 0))
			{
				return Visibility.Collapsed;
			}
			else
			{
				return Visibility.Visible;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}

/*
 * Negates a boolean in both directions, so a two-way binding round-trips: true shows as false and
 * is written back as true.
 */
using System;

namespace solbeBex.Client.Presentation.jBinding.BaseConverters
{
	/// <summary>
    /// Конвертер, который меняет значение типа bool на противоположное
    /// </summary>    
    public class jInvertBooleanConverter : jChainConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {            
            // The value must be a boxed bool; null or any other type throws when it is unboxed.
            return !(bool)value;
        }

        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}

/*
 * Maps a jConvertMode to a new converter instance on each call, so bindings share no converter
 * state. A mode that is not listed returns null, and callers must handle that.
 */
using System.Windows.Data;

namespace solbeBex.Client.Presentation.jBinding.BaseConverters
{
    internal static class ConverterUtility
    {
        public static IValueConverter CreateConverterFromConvertingType(jConvertMode mode)
        {
            switch (mode)
            {
                case jConvertMode.Currency:
                    return new jCurrencyConverter();
                case jConvertMode.BinaryToImage:
                    return new jImageSourceConverter();
                case jConvertMode.ToShortDate:
                    return new jDateTimeToDateConverter();
                case jConvertMode.SecondsToTimeSpanString:
                    return new jSecondsToTimeSpanString();
                case jConvertMode.InvertBoolean:
                    return new jInvertBooleanConverter();
                case jConvertMode.ToFirstNSymbols:
                    return new jStringToFirstNSymbolsConverter();
                case jConvertMode.ToShortDateAndTime:
                    // Uses the converter fixed to the dd.MM.yyyy HH:mm format.
                    return new jFormatDateTimeConverter();
            }
            return null;
        }
    }
}

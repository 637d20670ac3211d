/*
 * Formats decimals as currency for display and parses currency text back into a decimal, both with
 * the binding's culture; any other value passes through unchanged.
 */
using System.Globalization;
using System.Windows;

namespace solbeBex.Client.Presentation.jBinding.BaseConverters {
    public class jCurrencyConverter : jChainConverter {

        public override object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            if (value is decimal) {
                return ((decimal)value).ToString("c", culture);
            }
            return value;
        }

        public override object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            decimal result;
            // NumberStyles.Any accepts currency symbols, group separators and signs, so text
            // produced by Convert parses back; if parsing fails, the string is returned as it was
            // given.
            if (value is string && decimal.TryParse((string)value, NumberStyles.Any, culture, out result)) {
                return result;
            }

            return value;
        }

        public override System.Type ThisType {
            get { return typeof(decimal); }
        }
    }
}

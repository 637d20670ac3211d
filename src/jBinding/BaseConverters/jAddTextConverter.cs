/*
 * A chain converter that adds AddText before or after the string form of a value; it converts one
 * way only.
 */
using System;
using System.Globalization;
using System.Windows;

namespace solbeBex.Client.Presentation.jBinding.BaseConverters {
    public class jAddTextConverter : jChainConverter
    {

        public AddTextMode Mode { get; set; }

        public string AddText { get; set; }

        public bool EmptyOnNull { get; set; }

        public override object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // A null value gives AddText alone, or an empty string when EmptyOnNull is set.
            if (value == null) {
                if (!EmptyOnNull) {
                    return AddText;
                }

                return string.Empty;
            }
            string val = value.ToString();

            // A Mode other than Prefix or Suffix returns the string unchanged; for example, Suffix
            // with AddText " kg" turns 5 into "5 kg".
            switch (Mode) {
                case AddTextMode.Prefix:
                    val = AddText + val;
                    break;
                case AddTextMode.Suffix:
                    val = val + AddText;
                    break;
            }
            return val;
        }

        public override object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}

/*
 * Shows a number of seconds as time text through the ToHHMMSS extension, and turns a TimeSpan back
 * into seconds.
 */
using System;
using solbeBex.Utility.Extensions;

// ReSharper disable CheckNamespace
namespace solbeBex.Client.Presentation.jBinding.BaseConverters
// ReSharper restore CheckNamespace
{
    public class jSecondsToTimeSpanString : jChainConverter
	{
        public override object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
		    // Only a boxed double is converted, so 90.0 becomes TimeSpan.FromSeconds(90), one
		    // minute thirty seconds, while an int 90 or a string is returned unchanged.
		    if (value is double)
		    {
                var d = (double)value;
                return TimeSpan.FromSeconds(d).ToHHMMSS();
		    }
            return value;
		}

        public override object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
            // Only a TimeSpan is turned back, into its TotalSeconds as a double; any other value,
            // such as text, passes through unparsed.
            if (value is TimeSpan)
            {
                return ((TimeSpan)value).TotalSeconds;
            }
            return value;
        }
	}
}

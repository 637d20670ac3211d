using System;
using System.Windows.Data;

namespace solbeBex.Client.Presentation.jBinding.BaseConverters
{
	/// <summary>
	/// Common base so converters can be chained; subclasses must implement both directions, even if
	/// only by throwing.
	/// </summary>
	public abstract class jChainConverter : IValueConverter
	{
		#region IValueConverter Members

		public abstract object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture);
		

		public abstract object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture);
		

		#endregion
	}
}

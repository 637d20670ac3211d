/*
 * Redeclares both conversion methods of the base jChainConverter as abstract, so each concrete
 * subclass here must implement Convert and ConvertBack.
 */
using System;

namespace solbeBex.Client.Presentation.jBinding.BaseConverters
{
	public abstract class jChainConverter : solbeBex.Client.Presentation.jBinding.jChainConverter
	{
		#region IValueConverter Members

		public abstract override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture);
		

		public abstract override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture);
		

		#endregion
	}
}

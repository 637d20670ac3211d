using System;

namespace solbeBex.Client.Presentation.jBinding.BaseConverters
{
	/// <summary>
	/// Оставляет первые N символов строки; N передаётся через ConverterParameter
	/// </summary>
	public class jStringToFirstNSymbolsConverter : jChainConverter
	{
		/// <summary>
		/// A string longer than N is cut to its first N characters; a shorter string, a non-string
		/// value or a missing parameter pass through unchanged.
		/// </summary>
		public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var str = value as string;
			if (str == null || parameter == null)
				return value;
			var n = System.Convert.ToInt32(parameter, culture);
			return str.Length > n ? str.Substring(0, n) : str;
		}

		/// <summary>
		/// One-way only; ConvertBack throws.
		/// </summary>
		public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}

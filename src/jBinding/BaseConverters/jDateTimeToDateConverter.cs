using System;

namespace solbeBex.Client.Presentation.jBinding.BaseConverters
{
	/// <summary>
	/// Форматирует DateTime в дату, согласно переданному формату.
	/// если формат не передан, то формат даты принимается "dd.MM.yyyy"
	/// </summary>
	public class jDateTimeToDateConverter : jChainConverter
	{
		public jDateTimeToDateConverter()
		{
			Format = "dd.MM.yyyy";
		}

		private string _format;

		/// <summary>
		/// Строка со всеми возможными форматами даты смотреть в http://msdn.microsoft.com/ru-ru/library/8kb3ddd4.aspx
		/// и главное в http://msdn.microsoft.com/ru-ru/library/az4se3k1.aspx
		/// </summary>
		public string Format
		{
			get
			{
				return _format;
			}
			set
			{
				_format = value;
			}
		}

		/// <summary>
		/// Null passes through unchanged. A non-DateTime value throws InvalidCastException. With
		/// the default format, 5 March 2012 becomes "05.03.2012"; the current thread culture
		/// supplies the separators' behaviour only for culture-sensitive specifiers.
		/// </summary>
		public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value != null)
				return ((DateTime)value).ToString(Format);
			return value;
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

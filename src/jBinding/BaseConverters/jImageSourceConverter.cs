using System;
using solbeBex.Utility.Extensions;

namespace solbeBex.Client.Presentation.jBinding.BaseConverters
{
	/// <summary>
	/// Превращает массив байт (содержимое файла картинки) в ImageSource
	/// </summary>
	public class jImageSourceConverter : jChainConverter
	{
		/// <summary>
		/// Only a byte[] is converted; any other value, null included, passes through unchanged.
		/// </summary>
		public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var bytes = value as byte[];
			if (bytes != null)
				return bytes.ConvertToImageSource();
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

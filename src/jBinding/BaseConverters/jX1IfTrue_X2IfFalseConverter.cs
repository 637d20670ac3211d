using System;

// ReSharper disable CheckNamespace
namespace solbeBex.Client.Presentation.jBinding.BaseConverters
// ReSharper restore CheckNamespace
{
	/// <summary>
	/// Maps a bool to X1 or X2 and back.
	/// </summary>
	public class jX1IfTrue_X2IfFalseConverter:jChainConverter
	{
		public object X1 { get; set; }
		public object X2 { get; set; }

		public override object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// The cast throws if value is not a bool, including null.
			if ((bool)value) return X1;
			return X2;
		}

		public override object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Compares by value, so an equal but distinct boxed number or string still matches;
			// a value equal to neither yields null.
			if (Equals(value, X1)) return true;
			if (Equals(value, X2)) return false;
			return null;
		}
	}
}

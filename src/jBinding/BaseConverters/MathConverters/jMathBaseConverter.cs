using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using solbeBex.Utility.Extensions;

namespace solbeBex.Client.Presentation.jBinding.BaseConverters.MathConverters
{
    /// <summary>
    /// Базовый класс для конвертеров с математическими операциями
    /// </summary>
	public abstract class jMathBaseConverter : jChainConverter
	{
        public override Type ThisType
        {
            get
            {
                return typeof(double);
            }
        }

		/// <summary>
		/// Значение мат. опреации
		/// </summary>
		public double Operand { get; set; }

		/// <summary>
		/// Операция преобразования
		/// </summary>
		/// <param name="value">Велична, с которой работает операция</param>
		/// <param name="operand">Операнд</param>
		/// <returns>Преобразованное значение</returns>
		public abstract double Process(double value, double operand);

        /// <summary>
        /// Обратная операция преобразования
        /// </summary>
        /// <param name="value">Велична, с которой работает операция</param>
        /// <param name="operand">Операнд</param>
        /// <returns>Преобразованное значение</returns>
        public abstract double ProcessBack(double value, double operand);

        #region Implementation of IValueConverter

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null passes through in both directions without calling Process.
            if (value == null)
                return null;
            return DoOperation(value);
        }

        private object DoOperation(object value)
        {
            Type valueType = value.GetType();
            double input;
            // The value is parsed from its ToString() using the current culture, and the result is
            // converted back to the input's own type. For example, an int 10 with Operand 3 in
            // jMinusConverter gives 7.0, which is then converted to int.
            if (double.TryParse(value.ToString(), out input))
            {
                double result = Process(input, Operand);
                return result.CastOrConvert(valueType);
            }
            // Anything that does not parse as a double is returned unchanged.
            return value;
        }

        private object DoBackOperation(object value)
        {
            Type valueType = value.GetType();
            double input;
            if (double.TryParse(value.ToString(), out input))
            {
                double result = ProcessBack(input, Operand);
                return result.CastOrConvert(valueType);
            }
            return value;
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;
            return DoBackOperation(value);
        }
        #endregion
	}
}

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace solbeBex.Client.Presentation.jBinding
{
    /// <summary>
    /// Represents a converter which can inherited from other converters
    /// </summary>
    [ContentProperty("Converter")]
    public abstract class jChainConverter : IValueConverter
    {
        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        public abstract Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture);

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        public abstract Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture);

        /// <summary>
        /// Gets the type this converter works with, or null to use the requested type
        /// </summary>
        public virtual Type ThisType
        {
            get { return null; }
        }

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Convert runs innermost first. The inner converter is asked for its own ThisType when
            // it sets one, as in ConvertBack, and this converter then produces targetType. For
            // example, if Inner has ThisType decimal, Convert(v, string) becomes
            // this.Convert(Inner.Convert(v, decimal), string).
            if (Converter != null)
            {
                var chainConverter = Converter as jChainConverter;
                var innerType = chainConverter != null ? chainConverter.ThisType : null;
                return Convert(Converter.Convert(value, innerType ?? targetType, parameter, culture), targetType, parameter, culture);
            }
            return Convert(value, targetType, parameter, culture);
        }

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ConvertBack runs in reverse. This converter converts back to the inner converter's
            // ThisType, or to targetType when that is null or the inner converter is not a chain
            // converter. The inner converter then converts back to targetType.
            if (Converter == null)
            {
                return ConvertBack(value, targetType, parameter, culture);
            }
            Type innerType = null;
            var chainConverter = Converter as jChainConverter;
            if (chainConverter != null)
                innerType = chainConverter.ThisType;
            var converted = ConvertBack(value, innerType ?? targetType, parameter, culture);
            return Converter.ConvertBack(converted, targetType, parameter, culture);
        }

        /// <summary>
        /// This is the inner converter. Inner converters can themselves wrap others, which gives
        /// chains of any depth.
        /// </summary>
        IValueConverter _converter;
        /// <summary>
        /// Gets or sets a converter that will be executed first
        /// </summary>
        public IValueConverter Converter
        {
            get { return this._converter; }
            set { this._converter = value; }
        }
    }
}

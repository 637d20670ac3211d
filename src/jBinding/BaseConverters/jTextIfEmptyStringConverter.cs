using System;

namespace solbeBex.Client.Presentation.jBinding.BaseConverters
{
    /// <summary>Конвертер, который показывает определенный текст, в случае, если данные пустые
    /// * Если пришло null, то будет возвращен текст
    /// * Если пришла пустая строка, то будет возвращен текст
    /// * Если пришла не пустая строка, то будет возвращена эта строка
    /// </summary>
    public class jTextIfEmptyStringConverter : jChainConverter
    {
        public string Text { get; set; }
    
        /// <summary>
        /// Null and values whose ToString is empty become Text, which may itself be null; any other
        /// value is returned unchanged, not as a string.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return Text;
            }
            if (string.IsNullOrEmpty(value.ToString()))
            {
                return Text;
            }
            return value;
        }

        /// <summary>
        /// Display only; two-way binding throws.
        /// </summary>
        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

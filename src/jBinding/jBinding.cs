/*
 * A WPF Binding whose ConvertingMode property chooses the converter by mode.
 */
using System;
using solbeBex.Client.Presentation.jBinding.BaseConverters;
using solbeBex.Client.Presentation.jBinding.BaseValidationRules;

namespace solbeBex.Client.Presentation.jBinding
{
	public class jBinding : System.Windows.Data.Binding
    {
        public jBinding(string path) : base(path)
        {
        }

        public jBinding()
        {
        }

		public jConvertMode ConvertingMode
        {
            get
            {
                // Reports Currency only for a jCurrencyConverter; any other converter, or none,
                // reads as AsIs, so a mode set through the setter may not read back as set.
                if (this.Converter is jCurrencyConverter) return jConvertMode.Currency; 
                return jConvertMode.AsIs;
            }
            set
            {
				Converter = ConverterUtility.CreateConverterFromConvertingType(value);
            }
        }
    }
}

/*
 * Adds an optional value converter to a binding and works out the types the converter is asked to
 * produce in each direction. Convert passes a data value to the converter with the element
 * property's type as the target, and ConvertBack passes an element value back with the data
 * property's type, both using ConverterParameter and Culture. Bind takes Culture from the
 * element's Language before the base binding runs. ConvertingMode replaces Converter with one
 * built for the chosen mode and can also change the trigger mode.
 */
#region

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using solbeBex.Client.Presentation.jBinding.BaseConverters;
using solbeBex.Utility.Extensions;

#endregion

namespace solbeBex.Client.Presentation.jBinding
{
    /// <summary>
    /// As a markup content property, a converter written as the content of the binding element in
    /// XAML is assigned to Converter.
    /// </summary>
    [ContentProperty("Converter")]
    public abstract class jConvertableBinding : JBindingBase
    {
        protected jConvertableBinding(string elementPropertyPath, string dataContextPropertyPath)
            : base(elementPropertyPath, dataContextPropertyPath)
        {
        }

        /// <summary>
        /// When this is null, Convert and ConvertBack return their value unchanged.
        /// </summary>
        public IValueConverter Converter { get; set; }


        /// <summary>
        /// Registered with a null default, so no parameter is passed to the converter unless one is
        /// set.
        /// </summary>
        public static readonly DependencyProperty ConverterParameterProperty =
            DependencyProperty.Register("ConverterParameter", typeof (Object), typeof (jConvertableBinding), new PropertyMetadata(null));

        public Object ConverterParameter
        {
            get { return GetValue(ConverterParameterProperty); }
            set { SetValue(ConverterParameterProperty, value); }
        }

        /// <summary>
        /// Source-to-target direction: the converter is asked for TargetType, the resolved type of
        /// the element property.
        /// </summary>
        protected Object Convert(Object value)
        {
            if (Converter != null)
                return Converter.Convert(value, TargetType, ConverterParameter, Culture);
            return value;
        }

        /// <summary>
        /// Target-to-source direction: the converter is asked for SourceType, the resolved type of
        /// the data property.
        /// </summary>
        protected Object ConvertBack(Object value)
        {
            if (Converter != null)
                return Converter.ConvertBack(value, SourceType, ConverterParameter, Culture);
            return value;
        }

        /// <summary>
        /// This is the declared type of the Path property on the current data context; a dotted
        /// path such as "Order.Quantity" is followed as GetProperty follows it, and the type of its
        /// last property is given. It falls back to Object when there is no context or no such
        /// property, so the later cast becomes a no-op.
        /// </summary>
        protected Type SourceType
        {
            get
            {
                if (CurrentDataContext != null)
                {
                    var delimiterPos = Path.LastIndexOf('.');
                    // For Path "Order.Quantity", delimiterPos is 5, owner is the value of "Order",
                    // and "Quantity" is looked up on that value's runtime type. With no dot,
                    // delimiterPos is -1, Substring(0) is the whole path and the owner is the
                    // context itself.
                    var owner = delimiterPos == -1 ? CurrentDataContext : CurrentDataContext.GetPropertyOrNull(Path.Substring(0, delimiterPos));
                    var property = owner == null ? null : owner.GetType().GetProperty(Path.Substring(delimiterPos + 1));
                    if (property != null)
                        return property.PropertyType;
                }
                return typeof (Object);
            }
        }

        public String ElementPropertyType { get; set; }

        /// <summary>
        /// Resolution order: a missing ElementPropertyPath throws; an explicit ElementPropertyType
        /// name is resolved with Type.GetType, which yields null for an unknown name; otherwise the
        /// property is found by reflection on the element's runtime type; otherwise Object.
        /// </summary>
        protected Type TargetType
        {
            get
            {
                if (String.IsNullOrEmpty(ElementPropertyPath))
                    throw new NotImplementedException("Can not find default property for " + UIElement.GetType().FullName);

                if (!String.IsNullOrEmpty(ElementPropertyType))
                    return Type.GetType(ElementPropertyType);

                if (uiElement != null)
                {
                    var property = uiElement.GetType().GetProperty(ElementPropertyPath);
                    if (property != null)
                        return property.PropertyType;
                }
                return typeof (Object);
            }
        }

        private CultureInfo _culture;

        /// <summary>
        /// Each call replaces any Culture set earlier with one built from the element's Language
        /// tag; without an element the current Culture stays.
        /// </summary>
        public override void Bind()
        {
            if (uiElement != null)
            {
                _culture = new CultureInfo(uiElement.Language.IetfLanguageTag);
            }
            base.Bind();
        }

        public CultureInfo Culture
        {
            get { return _culture; }
            set { _culture = value; }
        }

        /// <summary>
        /// Reads Currency only when the converter is a jCurrencyConverter; any other converter, or
        /// none, reads as AsIs.
        /// </summary>
        public jConvertMode ConvertingMode { 
            get 
            {
                return Converter is jCurrencyConverter
                           ? jConvertMode.Currency
                           : jConvertMode.AsIs;
            }
            set
            {
                Converter = ConverterUtility.CreateConverterFromConvertingType(value);

                // Only the OnKeyUpAndLostFocus trigger is switched, to OnFocusChanged, and only
                // for Currency; other trigger modes are kept.
                if (value == jConvertMode.Currency && Mode == jBindingTriggerMode.OnKeyUpAndLostFocus)
                {
                    this.Mode = jBindingTriggerMode.OnFocusChanged;
                }
            }
        }
    }
}

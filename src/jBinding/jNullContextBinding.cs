/*
 * A validation binding that never writes to or reads from a data context, since its value-setting,
 * data-context and property-change overrides are empty. ToData only runs the group update and
 * reports errors. It therefore serves to validate an element's own value, as jAskForStringBox does
 * when it attaches its rule and converter to one.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Threading;
using solbeBex.Client.Presentation.jBinding.BaseConverters;

namespace solbeBex.Client.Presentation.jBinding
{
    /// <summary>
    /// ContentProperty lets XAML child elements of this binding be added to ValidationRules.
    /// </summary>
    [ContentProperty("ValidationRules")]
    public class jNullContextBinding : jValidationBinding
    {
        public jNullContextBinding(string elementPropertyPath)
            : this(elementPropertyPath, string.Empty)
        {
        }

        public jNullContextBinding()
            : this(string.Empty, string.Empty)
        {
        }

        public jNullContextBinding(string elementPropertyPath, string dataContextPropertyPath)
            : base(elementPropertyPath, dataContextPropertyPath)
        {
            // All three error notifications start off for this binding.
            NotifyOnIDataErrorException = false;
            NotifyOnSetterException = false;
            NotifyOnSetterValidationException = false;
        }

        internal override void ToData()
        {
            ProcessGroupUpdate();

            //Только обработаем ошибки
            ProcessErrors();
        }

        protected override void SetValueToData(object convertedValue)
        {
            
        }

        protected override void CurrentDataContextChanged(object oldDataContext)
        {
            
        }

        protected override void dataContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            
        }

        internal override void FromData()
        {
            
        }
	}
}

/*
 * Implements a one-way binding from a data-context property to an element property. FromData reads
 * the property value through GetValueForTarget, which runs the converter, and passes it to
 * SetValueToTarget. SetValueToTarget casts it to the element property's type, writes it, raises
 * FromDataProcessed and then refreshes other bindings of the same group that ask to follow data
 * updates. ToData is empty, so element changes never reach the data context here.
 */
#region

using System;
using System.Linq;
using System.Windows;
using solbeBex.Utility.Extensions;
using System.Windows.Controls;
using System.Windows.Markup;
using solbeBex.Client.Presentation.jBinding.BaseValidationRules;
using solbeBex.Client.Utility;
using solbeBex.Client.Presentation.Common;

#endregion

namespace solbeBex.Client.Presentation.jBinding
{
    [ContentProperty("Converter")]
    public class jReadOnlyBinding : jConvertableBinding
    {
        /// <summary>
        /// Both paths default to empty strings.
        /// </summary>
        public jReadOnlyBinding()
            : this(String.Empty, String.Empty)
        {
        }

        public jReadOnlyBinding(String elementPropertyPath)
            : this(elementPropertyPath, String.Empty)
        {
        }

        public jReadOnlyBinding(String elementPropertyPath, String dataContextPropertyPath)
            : base(elementPropertyPath, dataContextPropertyPath)
        {
        }

        /// <summary>
        /// A SomethingInvalidException while reading, such as from an element with no DataContext,
        /// ends the update and leaves the target unchanged.
        /// </summary>
        internal override void FromData()
        {
            Object val;
            try
            {
                val = this.GetValueForTarget();
            }
            catch (SomethingInvalidException)
            {
                return;
            }
            this.SetValueToTarget(val);
        }

        public virtual void SetValueToTarget(Object dataValue)
        {
            if (uiElement != null)
            {
                try
                {
                    // A null headed for a TextBox's Text becomes an empty string before
                    // conversion.
                    if (UIElement is TextBox && ElementPropertyPath == "Text" && dataValue == null)
                        dataValue = String.Empty;
                    dataValue = dataValue.CastOrConvert(TargetType);
                }
                catch (SomethingInvalidException)
                {
                    // A failed cast is reported as a jValidationException of type Error.
                    throw new jValidationException(jValidationResultType.Error, "Неверное значение");
                }

                // Covers TextBlock too, and nulls that come out of the cast.
                if (UIElement is TextBlock || UIElement is TextBox)
                {
                    if (ElementPropertyPath == "Text" && dataValue == null)
                        dataValue = "";
                }

                // A NotImplementedException from setting the property is swallowed, so the event
                // and group refresh below still run.
                try
                {
                    uiElement.SetProperty(ElementPropertyPath, dataValue);
                }
                catch (NotImplementedException)
                {
                }

                try
                {
                    // Any exception from FromDataProcessed handlers or the group refresh is
                    // wrapped in a plain Exception with the original as its inner exception.
                    SetTargetValueChanged(dataValue);
                }
                catch (Exception err)
                {
                    throw new Exception("Exception occured during FromDataProcessed call. See innerException", err);
                }
            }
        }

        /// <summary>
        /// Decides which group events refresh this binding: group data reads, group data writes, or
        /// both.
        /// </summary>
        public GroupUpdateMode UpdateGroupMode { get; set; }

        /// <summary>
        /// True only while a group refresh is running UpdateTarget on this binding; it stops that
        /// refresh from starting another group pass.
        /// </summary>
        private bool _refreshedByGroup;

        /// <summary>
        /// After this binding's target is refreshed, every other binding in the same group that is
        /// marked UpdateTargetWhenGroupFromData or Both refreshes too. Skipping this binding itself
        /// prevents it from updating itself again, and a refresh made by a group update starts no
        /// group update of its own, so each marked binding refreshes once per change.
        /// </summary>
        protected void SetTargetValueChanged(Object dataValue)
        {
            InvokeTargetValueChanged(dataValue);
            // The matching bindings are copied with ToArray before the loop runs.
            if (this.BaseControl != null && !_refreshedByGroup)
                foreach (jReadOnlyBinding binding in this.BaseControl.GetjBindingByParentIsThisAndBindingGroup(this.BindingGroup)
                    .Where(b => b is jReadOnlyBinding && (((jReadOnlyBinding)b).UpdateGroupMode == GroupUpdateMode.UpdateTargetWhenGroupFromData ||
                                                         ((jReadOnlyBinding)b).UpdateGroupMode == GroupUpdateMode.Both))
                    .ToArray())
                {
                    if (binding != this)
                    {
                        binding._refreshedByGroup = true;
                        try
                        {
                            binding.UpdateTarget();
                        }
                        finally
                        {
                            // Reset in finally, so an exception from UpdateTarget does not leave
                            // the binding marked.
                            binding._refreshedByGroup = false;
                        }
                    }
                }
        }

        public event EventHandler<GenericEventArgs<Object>> FromDataProcessed;

        public void InvokeTargetValueChanged(Object val)
        {
            var handler = FromDataProcessed;
            if (handler != null)
                handler(this, new GenericEventArgs<Object>(val));
        }

        /// <summary>
        /// A null DataContext throws SomethingInvalidException, which FromData catches; a missing
        /// property or a missing element gives null without running the converter.
        /// </summary>
        public virtual Object GetValueForTarget()
        {
            if (uiElement != null)
            {
                if (uiElement.DataContext == null)
                    throw new SomethingInvalidException();

                if (uiElement.DataContext.HasProperty(this.Path))
                    return Convert(uiElement.DataContext.GetProperty(this.Path));
            }
            return null;
        }

        /// <summary>
        /// Empty, so values never flow from the element to the data context.
        /// </summary>
        internal override void ToData()
        {
        }
    }
}

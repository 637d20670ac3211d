/*
 * Read-only binding whose value comes from ProvideValue handlers that fill
 * GenericEventArgs.Parameter, and the result then goes through Convert.
 */
using System;

namespace solbeBex.Client.Presentation.jBinding
{
    public class jDelegateValueBinding : jReadOnlyBinding
    {
        public override object GetValueForTarget()
        {
            return Convert(InvokeProvideValue());
        }

        public event EventHandler<GenericEventArgs<object>> ProvideValue;

        /// <summary>
        /// With no subscribers it returns null. With several, all share the same args, so the last
        /// one to set Parameter wins.
        /// </summary>
        public object InvokeProvideValue()
        {
            if (ProvideValue != null)
            {
                var args = new GenericEventArgs<object>();
                ProvideValue(this, args);
                return args.Parameter;
            }
            return null;
        }
    }
}

/*
 * Event arguments that carry one untyped parameter for handlers to read or set.
 */
using System;

namespace solbeBex.Client.Presentation.jBinding.BaseValidationRules
{
    public class RuleParameterEventArgs : EventArgs
    {
        public object Parameter { get; set; }
    }
}

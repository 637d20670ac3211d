/*
 * Hands validation to ValueBy handlers, passing them the value and the data context. With no
 * handler attached, Validate throws NotImplementedException instead of letting the value pass.
 */
using System;

namespace solbeBex.Client.Presentation.jBinding.BaseValidationRules
{
	public class jDelegateValidationRule : jValidationRuleBase
	{
		public event EventHandler<GenericEventArgs2<object, object>> ValidateBy;

		public void InvokeValidateBy(object value, object dataContext)
		{
			if (ValidateBy != null)
				ValidateBy(this, new GenericEventArgs2<object, object>(value, dataContext));
			else
				throw new NotImplementedException("You have to handle ValidateBy event");
		}

		public override void Validate(object value, object dataContext)
		{
			InvokeValidateBy(value, dataContext);
		}
	}
}

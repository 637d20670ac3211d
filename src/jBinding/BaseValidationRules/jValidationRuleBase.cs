/*
 * A base for validation rules that keeps a result type, error text and validation order, by
 * default Error, a two-placeholder message and AfterConvert. Validate signals failure by throwing
 * jValidationException. An optional parameter is fetched on each read from subscribers of
 * UseParameter.
 */
using System;

namespace solbeBex.Client.Presentation.jBinding.BaseValidationRules
{
	public abstract class jValidationRuleBase : jValidationRule
	{
		protected jValidationRuleBase()
		{
			InvalidResultType = jValidationResultType.Error;
			ErrorText = "{0}: Нельзя указать значение {1}.";
			ValidationOrder = ValidationRuleOrder.AfterConvert;
		}

		public jValidationResultType InvalidResultType { get; set; }

		public string ErrorText { get; set; }

		public ValidationRuleOrder ValidationOrder { get; set; }

		protected virtual string FormatError(string errorText, object value, jValidationResultType invalidResultType)
		{
			// Placeholder {0} receives the result type and {1} the value. With Error and 5, the
			// default text gets Error first and 5 second.
			return string.Format(errorText, invalidResultType, value);
		}

		protected virtual string FormatError(string errorText, object value)
		{
			return FormatError(errorText, value, InvalidResultType);
		}

		protected virtual string FormatError(object value)
		{
			return FormatError(ErrorText, value, InvalidResultType);
		}


		protected void ThrowInvalid()
		{
			// The raw ErrorText is passed through without FormatError, so any placeholders stay
			// unfilled.
			throw new jValidationException(InvalidResultType, ErrorText);
		}

		#region RuleParameter

		public event EventHandler<RuleParameterEventArgs> UseParameter;

		private RuleParameterEventArgs InvokeUseParameter()
		{
			if (UseParameter != null)
			{
				var args = new RuleParameterEventArgs();
				UseParameter(this, args);
				return args;
			}
			return null;
		}

		protected bool HasParameter
		{
			get
			{
				return UseParameter != null;
			}
		}

		protected object Parameter
		{
			get
			{
				// Each read raises UseParameter again with fresh arguments, and the result is
				// whatever the handlers left in them. With no subscriber the read throws, so check
				// HasParameter first.
				var args = InvokeUseParameter();
				if (args == null)
				{
					throw new InvalidOperationException("Can not access Parameter because noone could provide it. Use HasParameter property to see if Parameter is acessable");
				}
				return args.Parameter;
			}
		}

		#endregion

		public abstract void Validate(object value, object dataContext);
	}
}

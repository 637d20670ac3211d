/*
 * Rejects a value unless it names an existing file; a non-string becomes null, for which
 * File.Exists returns false, so it is rejected too.
 */
using System.IO;
using solbeBex.Client.Presentation.jBinding;

namespace solbeBex.Client.Presentation.jBinding.BaseValidationRules
{
	public class jFileExistsRule : jValidationRuleBase
	{

		public jFileExistsRule()
		{
			ErrorText = "Файл с таким именем не существует";
		}

		public override void Validate(object value, object dataContext)
		{
			var strVal = value as string;

			if (!File.Exists(strVal))
			{
				ThrowInvalid();
			}
			
		}


	}
}

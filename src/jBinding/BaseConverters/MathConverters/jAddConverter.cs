/*
 * Two arithmetic converters built on jMathBaseConverter: Process applies multiply or add to a
 * value with an operand, and ProcessBack undoes it, so 5 with operand 2 becomes 10 and comes back
 * as 5.
 */
namespace solbeBex.Client.Presentation.jBinding.BaseConverters.MathConverters
{
	#region jMultiplyConverter

	public class jMultiplyConverter : jMathBaseConverter
	{
		public override double Process(double value, double operand)
		{
			return value * operand;
		}

		/// <summary>
		/// With operand 0, double division gives Infinity or NaN instead of throwing.
		/// </summary>
		public override double ProcessBack(double value, double operand)
		{
			return value / operand;
		}
	}

	#endregion

	#region jAddConverter

	public class jAddConverter : jMathBaseConverter
	{
		public override double Process(double value, double operand)
		{
			return value + operand;
		}

		public override double ProcessBack(double value, double operand)
		{
			return value - operand;
		}
	}

	#endregion
}

namespace solbeBex.Client.Presentation.jBinding.BaseConverters.MathConverters
{
	/// <summary>
	/// Конвертер, который забирает у входного параметра указанный операнд
	/// </summary>
	public class jMinusConverter: jMathBaseConverter
	{
        #region Overrides of jMathBaseConverter

		/// <summary>
		/// Back conversion adds the operand back, so 10 becomes 7 and 7 becomes 10 again.
		/// </summary>
		public override double Process(double value, double operand)
		{
			return value - operand;
		}
        public override double ProcessBack(double value, double operand)
        {
            return value + operand;
        }
        #endregion
	}
}

namespace solbeBex.Client.Presentation.jBinding.BaseConverters.MathConverters
{
    /// <summary>
    /// Конвертер, который делит входной параметр на указанный опернад
    /// </summary>
    public class jDevideConverter : jMathBaseConverter
	{
        #region Overrides of jMathBaseConverter

        /// <summary>
        /// An Operand of 0 yields Infinity or NaN, since this is double division; back conversion
        /// multiplies, so 10/4=2.5 and 2.5*4=10.
        /// </summary>
        public override double Process(double value, double operand)
		{
			return value / operand;
		}
        public override double ProcessBack(double value, double operand)
        {
            return value * operand;
        }
        #endregion
	}
}

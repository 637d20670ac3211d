/*
 * Returns the largest value as an int. A null or empty array, or any value that is not a boxed
 * int, throws inside the try and yields null.
 */
using System;
using System.Linq;

namespace solbeBex.Client.Presentation.jBinding.BaseConverters.BaseMultiConverter
{
	/// <summary>Определяет максимальное значение.
	/// </summary>
	public class MaxMultiConverter : IMultiConverter
	{
		public object Convert(object[] values)
		{
			
			try
			{
				return values.Cast<int>().Max(i => i);
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}

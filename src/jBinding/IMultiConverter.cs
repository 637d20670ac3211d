/*
 * Combines an array of input values into one converted result.
 */
namespace solbeBex.Client.Presentation.jBinding
{
	public interface IMultiConverter
	{
		object Convert(object[] values);
	}
}

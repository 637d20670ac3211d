/*
 * Lets an object check for errors on one named property when asked.
 */
namespace solbeBex.Client.Presentation.jBinding
{
	public interface IDataError
	{
		void CheckError(string property);
	}
}

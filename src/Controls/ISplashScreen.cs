/*
 * Describes a splash screen with a settable busy flag and header content.
 */
namespace solbeBex.Client.Presentation.Controls
{
	public interface ISplashScreen
	{
		bool IsBusy { get; set; }

		object HeaderContent { get; set; }
	}
}

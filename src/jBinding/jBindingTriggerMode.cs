/*
 * Lists when a binding pushes its value: on key-up and focus loss, on focus change, or only on an
 * explicit update call.
 */
namespace solbeBex.Client.Presentation.jBinding
{
	public enum jBindingTriggerMode
	{
		OnKeyUpAndLostFocus,
		OnFocusChanged,
		OnUpdateCall
	}
}

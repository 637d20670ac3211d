/*
 * Declares an equality test supplied by the caller that decides whether two objects count as the
 * same.
 */
namespace solbeBex.Client.Presentation.BaseControl.Selection
{
	public delegate bool IsObjectsEqualsDelegate(object obj1, object obj2);
}

/*
 * Helpers that walk the WPF element tree upward. IsImplicitParent asks whether a given element
 * lies above this one, and FindAncestor returns the nearest ancestor of type T or a subclass, or
 * null. Both follow the logical Parent chain first and turn to the visual parent only when that
 * fails and templated lookup is on.
 */
using System.Windows;
using System.Windows.Media;

namespace solbeBex.Client.Utility
{
    public static class UIHelper
    {
		public static bool IsImplicitParent(this FrameworkElement element, UIElement parent, bool includeTemplatedParent = true)
		{
			return IsImplicitParent(element, parent, false, includeTemplatedParent);
		}

		private static bool IsImplicitParent(this FrameworkElement element, UIElement parent, bool includeThis,
												bool includeTemplatedParent)
		{
			// A null parent throws InvalidOperationException; the Russian message says the
			// argument cannot be null.
			if (parent == null)
				throw new System.InvalidOperationException("Агрумент parent не может быть Null");

			if (includeThis && element == parent)
				return true;

			bool res = false;

			// The casts expect every parent on the way to be a FrameworkElement; any other type
			// throws InvalidCastException.
			if (element.Parent != null)
				res = IsImplicitParent((FrameworkElement)element.Parent, parent, true, includeTemplatedParent);

			if (!res)
			{
				if (includeTemplatedParent)
				{
					DependencyObject parentDpo = VisualTreeHelper.GetParent(element);

					if (parentDpo != null)
						res = IsImplicitParent((FrameworkElement)parentDpo, parent, true, includeTemplatedParent);
				}
			}

			return res;
		}

		public static T FindAncestor<T>(this FrameworkElement element)
			where T : DependencyObject
		{
			// Uses the visual-parent fallback by default.
			return FindAncestorUpstairs<T>(element, false, true);
		}

		public static T FindAncestor<T>(this FrameworkElement element, bool useTemplatedParent)
			where T : DependencyObject
		{
			return FindAncestorUpstairs<T>(element, false, useTemplatedParent);
		}

		private static T FindAncestorUpstairs<T>(this DependencyObject element, bool includeThis, bool useTemplatedParent)
			where T : DependencyObject
		{
			if (element == null)
				return null;

			// The starting element is skipped because includeThis is false, while every recursive
			// call passes true. Example: FindAncestor<UserControl> from a TextBox inside a Grid
			// skips the TextBox, then checks the Grid and then the UserControl.
			if (includeThis)
				if (element.GetType() == typeof(T) || element.GetType().IsSubclassOf(typeof(T)))
					return (T)element;

			if (element is FrameworkElement && ((FrameworkElement)element).Parent != null)
			{
				var res = FindAncestorUpstairs<T>(((FrameworkElement)element).Parent, true, useTemplatedParent);

				if (res != null) return res;
			}

			// Once the visual fallback starts, recursive calls keep it on regardless of the
			// caller's choice.
			if (!useTemplatedParent)
				return null;

			var parent = VisualTreeHelper.GetParent(element);

			return FindAncestorUpstairs<T>(parent, true, true);
		}
    }
}

/*
 * Provides an attached bool that, when it turns true on a FrameworkElement, scrolls that element
 * into view. It then resets itself to false at once, so every later true is a new change;
 * BindsTwoWayByDefault carries the false back to a bound source.
 */
using System.Windows;

namespace Solrato.Platform20.Common.Resources.AttachedProperties
{
  public static class BringIntoViewProperty
	{
		public static readonly DependencyProperty BringIntoViewNowProperty =
			DependencyProperty.RegisterAttached(
				"BringIntoViewNow",
				typeof(bool),
				typeof(BringIntoViewProperty),
				new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnBringIntoViewNowChanged));

		public static bool GetBringIntoViewNow(DependencyObject element)
		{
			return (bool)element.GetValue(BringIntoViewNowProperty);
		}

		public static void SetBringIntoViewNow(DependencyObject obj, bool value)
		{
			obj.SetValue(BringIntoViewNowProperty, value);
		}

		private static void OnBringIntoViewNowChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Only a change to true acts, so the reset to false below re-enters this handler and
			// stops here.
			if (!(bool)e.NewValue) return;
			if (!(sender is FrameworkElement frameworkElement)) return;

			SetBringIntoViewNow(frameworkElement, false);
			frameworkElement.BringIntoView();
		}
	}
}

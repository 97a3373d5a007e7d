using System.Windows;

namespace Solrato.Platform20.Common.Resources.AttachedProperties
{
	/// <summary>
	/// This property allows attaching the IsHighlighted property to item in DataGrid (check usage).
	/// In difference to IsSelected, reactions on IsHighlighted will not change the underlaying viewmodel.
	/// </summary>
	public static class HighlightProperty
	{
		/// <summary>
		/// A flag for styles only; setting it touches no selection and no bound data.
		/// </summary>
		public static readonly DependencyProperty IsHighlightedProperty =
			DependencyProperty.RegisterAttached("IsHighlighted", typeof (bool), typeof (HighlightProperty),
				new UIPropertyMetadata(false));

		public static bool GetIsHighlighted(DependencyObject obj)
		{
			return (bool) obj.GetValue(IsHighlightedProperty);
		}

		public static void SetIsHighlighted(DependencyObject obj, bool value)
		{
			obj.SetValue(IsHighlightedProperty, value);
		}
	}
}

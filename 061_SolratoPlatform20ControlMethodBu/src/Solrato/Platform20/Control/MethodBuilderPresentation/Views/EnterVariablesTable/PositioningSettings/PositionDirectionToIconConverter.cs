/*
 * Turns a PositioningDirection into an icon resource looked up on the current application, for
 * display only. There are four corner directions, each with its own icon key. ConvertBack is not
 * supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.Views.EnterVariablesTable.PositioningSettings
{
	public class PositionDirectionToIconConverter : IValueConverter
	{
		#region IValueConverter members
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Unboxing a null or non-enum value throws here. A missing resource key yields null
			// rather than an exception.
			switch ((PositioningDirection)value)
			{
				case PositioningDirection.BottomLeft:
					return Application.Current.TryFindResource("PositioningFromBottomLeftIconLg");
				case PositioningDirection.BottomRight:
					return Application.Current.TryFindResource("PositioningFromBottomRightIconLg");
				case PositioningDirection.TopLeft:
					return Application.Current.TryFindResource("PositioningFromTopLeftIconLg");
				case PositioningDirection.TopRight:
					return Application.Current.TryFindResource("PositioningFromTopRightIconLg");
				// Any unrecognised direction reuses the bottom-left icon, the same one as the
				// BottomLeft case.
				default:
					return Application.Current.TryFindResource("PositioningFromBottomLeftIconLg");
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
		#endregion
	}
}

/*
 * Turns a MethodRunInjectionControlType into a brush resource looked up on the current
 * application, for display only. None and unrecognised values both get the white brush resource.
 * ConvertBack is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.Views.EnterVariablesTable
{
	public class ControlTypeToColorConverter : IValueConverter
	{
		#region IValueConverter members
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Unboxing a null or non-enum value throws here. TryFindResource returns null when the
			// key is missing.
			switch ((MethodRunInjectionControlType)value)
			{
				case MethodRunInjectionControlType.BlankControl:
					return Application.Current.TryFindResource("ControlTypeBlank");
				case MethodRunInjectionControlType.NegativeControl:
					return Application.Current.TryFindResource("ControlTypeNegative");
				case MethodRunInjectionControlType.PositiveControl:
					return Application.Current.TryFindResource("ControlTypePositive");
				case MethodRunInjectionControlType.None:
					return Application.Current.TryFindResource("WhiteBrush");
				default:
					return Application.Current.TryFindResource("WhiteBrush");
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
		#endregion
	}
}

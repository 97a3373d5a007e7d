/*
 * Maps an ActionType value to an icon resource found in the application's resources, for use in
 * WPF bindings. Default and any unlisted value both fall back to the cloud icon, and a resource
 * key that is not found yields null. ConvertBack throws, so bindings can only convert one way.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Solrato.Platform20.Common.AssayManagement.ViewModels;

namespace Solrato.Platform20.Common.AssayManagement.Views
{
    public class ActionTypeToIconConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // Unboxing requires value to be a boxed ActionType, so null or a value of another type
            // throws here instead of falling back to the default icon.
            switch ((ActionType)value)
            {
                case ActionType.Export:
                    return Application.Current.TryFindResource("CircleArrowRightIconSm");
                case ActionType.Preview:
                    return Application.Current.TryFindResource("PreviewIconSm");
                case ActionType.ViewVersions:
                    return Application.Current.TryFindResource("HistoryIconLg");
                case ActionType.Remove:
                    return Application.Current.TryFindResource("RemoveCircleSm");
                case ActionType.Default:
                    return Application.Current.TryFindResource("CloudIconSm");
                default:
                    return Application.Current.TryFindResource("CloudIconSm");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}

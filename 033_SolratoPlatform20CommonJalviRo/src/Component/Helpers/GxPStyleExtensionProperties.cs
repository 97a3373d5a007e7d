/*
 * Declares the attached boolean properties IsLockable and IsLocked, each false by default. Each
 * has the static Get and Set pair that XAML and code use on any DependencyObject. No change
 * callback is registered, so this code only stores the values and others must read them.
 */
using System.Windows;

namespace Solrato.Platform20.Common.JalviRo.Component.Helpers
{
    public static class GxPStyleExtensionProperties
    {

        public static readonly DependencyProperty IsLockableProperty =
            DependencyProperty.RegisterAttached("IsLockable", typeof(bool), typeof(GxPStyleExtensionProperties),
                                                new UIPropertyMetadata(false));

        public static bool GetIsLockable(DependencyObject obj)
        {
            // The default metadata is false, so the value unboxes to a bool even when it has never
            // been set.
            return ((bool)(obj.GetValue(IsLockableProperty)));
        }

        public static void SetIsLockable(DependencyObject obj, bool value)
        {
            obj.SetValue(IsLockableProperty, value);
        }

        public static readonly DependencyProperty IsLockedProperty =
            DependencyProperty.RegisterAttached("IsLocked", typeof(bool), typeof(GxPStyleExtensionProperties),
                                                new UIPropertyMetadata(false));

        public static bool GetIsLocked(DependencyObject obj)
        {
            return ((bool)(obj.GetValue(IsLockedProperty)));
        }

        public static void SetIsLocked(DependencyObject obj, bool value)
        {
            obj.SetValue(IsLockedProperty, value);
        }
    }
}

using System.Windows;

namespace Solrato.Platform20.Common.Resources.AttachedProperties
{
    /// <summary>
    /// This property allows attaching the IsLocked property to component.
    /// IsLocked means that any change on an enabled control should
    /// be displayed in a custom style.
    /// This property is mainly used for visually highlight non-permanent changes.
    /// </summary>
    public static class GxPStyleExtensionProperties
    {
        /// <summary>
        /// Marks a control whose changes may be shown in the locked style; the shown code holds
        /// both flags and does nothing else with them.
        /// </summary>
        public static readonly DependencyProperty IsLockableProperty = DependencyProperty.RegisterAttached(
            "IsLockable", typeof(bool), typeof(GxPStyleExtensionProperties), new UIPropertyMetadata(false));

        /// <summary>
        /// Independent of IsLockable; styles read both flags, and nothing here forces the two to
        /// agree.
        /// </summary>
        public static readonly DependencyProperty IsLockedProperty = DependencyProperty.RegisterAttached(
            "IsLocked", typeof(bool), typeof(GxPStyleExtensionProperties), new UIPropertyMetadata(false));

        public static bool GetIsLockable(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsLockableProperty);
        }

        public static void SetIsLockable(DependencyObject obj, bool value)
        {
            obj.SetValue(IsLockableProperty, value);
        }

        public static bool GetIsLocked(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsLockedProperty);
        }

        public static void SetIsLocked(DependencyObject obj, bool value)
        {
            obj.SetValue(IsLockedProperty, value);
        }
    }
}

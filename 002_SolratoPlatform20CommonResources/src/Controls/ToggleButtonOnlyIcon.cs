/*
 * WPF toggle button that shows only a geometry icon. The icon and its size are stored as
 * dependency properties, and the default style key is overridden so a style keyed on this type is
 * applied.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Solrato.Platform20.Common.Resources.Controls
{
    public class ToggleButtonOnlyIcon : ToggleButton
    {
        public static readonly DependencyProperty IconProperty;
        public static readonly DependencyProperty IconSizeProperty;

        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        static ToggleButtonOnlyIcon()
        {
            IconProperty = DependencyProperty.Register("Icon", typeof(Geometry), typeof(ToggleButtonOnlyIcon));
            // Defaults to 18, against 16 in ToggleButtonIconAndText.
            IconSizeProperty = DependencyProperty.Register("IconSize", typeof(int), typeof(ToggleButtonOnlyIcon), new UIPropertyMetadata(18));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(ToggleButtonOnlyIcon), new FrameworkPropertyMetadata(typeof(ToggleButtonOnlyIcon)));
        }

        public Geometry Icon
        {
            // Returns null when the value is unset or not a Geometry.
            get { return this.GetValue(IconProperty) as Geometry; }
            set { this.SetValue(IconProperty, value); }
        }

        public int IconSize
        {
            get { return (int)this.GetValue(IconSizeProperty); }
            set { this.SetValue(IconSizeProperty, value); }
        }
    }
}

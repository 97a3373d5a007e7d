/*
 * A Button exposing only an icon geometry and its size as dependency properties for a style or
 * template to bind. The static constructor registers both properties once and points
 * DefaultStyleKey at this type.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Solrato.Platform20.Common.Resources.Controls
{
    public class ButtonOnlyIcon : Button
    {
        public static readonly DependencyProperty IconProperty;
        public static readonly DependencyProperty IconSizeProperty;

        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        static ButtonOnlyIcon()
        {
            IconProperty = DependencyProperty.Register("Icon", typeof(Geometry),
                                                               typeof(ButtonOnlyIcon));

            // Defaults to 18. The getter's int cast relies on the stored value staying an int.
            IconSizeProperty = DependencyProperty.Register("IconSize", typeof(int),
                                                               typeof(ButtonOnlyIcon),
                                                               new UIPropertyMetadata(18));

            // Makes the theme style keyed by this type apply instead of the plain Button style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonOnlyIcon), new FrameworkPropertyMetadata(typeof(ButtonOnlyIcon)));
        }

        public Geometry Icon
        {
            get { return GetValue(IconProperty) as Geometry; }
            set { SetValue(IconProperty, value); }
        }

        public int IconSize
        {
            get { return (int)GetValue(IconSizeProperty); }
            set { SetValue(IconSizeProperty, value); }
        }
    }
}

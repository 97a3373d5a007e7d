/*
 * A Button carrying an icon geometry, a text and presentation flags as dependency properties, so a
 * style or template can bind to them. The static constructor registers every property once per
 * type and points DefaultStyleKey at this type. The wrappers only read and write those properties,
 * and nothing in this class acts on them.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Solrato.Platform20.Common.Resources.Controls
{
    public class ButtonIconAndText : Button
    {
        public static readonly DependencyProperty SourceProperty;
        public static readonly DependencyProperty TextProperty;
        public static readonly DependencyProperty IconSizeProperty;
        public static readonly DependencyProperty OnlyIconProperty;
        public static readonly DependencyProperty IsPrimaryButtonProperty;
        public static readonly DependencyProperty IsPriorityButtonProperty;

        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        static ButtonIconAndText()
        {
            // Registered under the name "Icon", which matches the Icon wrapper, so XAML and
            // bindings use that name rather than the field's.
            SourceProperty = DependencyProperty.Register("Icon", typeof(Geometry),
                                                               typeof(ButtonIconAndText));

            // Has no default, so Text is null until it is set.
            TextProperty = DependencyProperty.Register("Text", typeof(string),
                                                               typeof(ButtonIconAndText));

            // Defaults to 13. The int cast in IconSize relies on the stored value staying an int.
            IconSizeProperty = DependencyProperty.Register("IconSize", typeof(int),
                                                               typeof(ButtonIconAndText),
                                                               new UIPropertyMetadata(13));

            // OnlyIcon, IsPrimaryButton and IsPriorityButton all default to false.
            OnlyIconProperty = DependencyProperty.Register("OnlyIcon", typeof(bool),
                                                               typeof(ButtonIconAndText),
                                                               new UIPropertyMetadata(false));

            IsPrimaryButtonProperty = DependencyProperty.Register("IsPrimaryButton", typeof(bool),
                                                               typeof(ButtonIconAndText),
                                                               new UIPropertyMetadata(false));

            IsPriorityButtonProperty = DependencyProperty.Register("IsPriorityButton", typeof(bool),
                                                               typeof(ButtonIconAndText),
                                                               new UIPropertyMetadata(false));

            // Makes the theme style keyed by this type apply instead of the plain Button style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonIconAndText), new FrameworkPropertyMetadata(typeof(ButtonIconAndText)));
        }

        public Geometry Icon
        {
            // Returns null when no value is set or the stored value is not a Geometry.
            get { return GetValue(SourceProperty) as Geometry; }
            set { SetValue(SourceProperty, value); }
        }

        public string Text
        {
            get { return GetValue(TextProperty) as string; }
            set { SetValue(TextProperty, value); }
        }

        public int IconSize
        {
            get { return (int)GetValue(IconSizeProperty); }
            set { SetValue(IconSizeProperty, value); }
        }

        public bool OnlyIcon
        {
            get { return (bool)GetValue(OnlyIconProperty); }
            set { SetValue(OnlyIconProperty, value); }
        }

        public bool IsPrimaryButton
        {
            get { return (bool)GetValue(IsPrimaryButtonProperty); }
            set { SetValue(IsPrimaryButtonProperty, value); }
        }

        public bool IsPriorityButton
        {
            get { return (bool)GetValue(IsPriorityButtonProperty); }
            set { SetValue(IsPriorityButtonProperty, value); }
        }
    }
}

/*
 * A radio button carrying an icon geometry, a caption, an icon-only flag, an integer icon size and
 * a primary-button flag as dependency properties for styles and bindings. Only the static
 * constructor does any work, and every CLR property just forwards to GetValue or SetValue on its
 * field.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
namespace Solrato.Platform20.Common.Resources.Controls {
    public class RadioButtonIconAndText : RadioButton {
        public static readonly DependencyProperty SourceProperty;
        public static readonly DependencyProperty TextProperty;
        public static readonly DependencyProperty OnlyIconProperty;
        public static readonly DependencyProperty IconSizeProperty;
        public static readonly DependencyProperty IsPrimaryButtonProperty;
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        static RadioButtonIconAndText() {
            // The field is named SourceProperty, but the registered name is "Icon", which is the
            // name that XAML, bindings and the Icon wrapper use; the default is null.
            SourceProperty = DependencyProperty.Register("Icon", typeof(Geometry), typeof(RadioButtonIconAndText));
            // No metadata is passed, so Text is null until set.
            TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(RadioButtonIconAndText));
            OnlyIconProperty = DependencyProperty.Register("OnlyIcon", typeof(bool), typeof(RadioButtonIconAndText), new UIPropertyMetadata(false));
            // The property is typed as int with a default of 13, so SetValue with a double or any
            // other non-int value throws instead of converting.
            IconSizeProperty = DependencyProperty.Register("IconSize", typeof(int), typeof(RadioButtonIconAndText), new UIPropertyMetadata(13));
            IsPrimaryButtonProperty = DependencyProperty.Register("IsPrimaryButton", typeof(bool), typeof(RadioButtonIconAndText), new UIPropertyMetadata(false));
            // Redirects the implicit style lookup to a style keyed by this type instead of the
            // RadioButton one.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RadioButtonIconAndText), new FrameworkPropertyMetadata(typeof(RadioButtonIconAndText)));
        }
        public Geometry Icon {
            get {
                return GetValue(SourceProperty) as Geometry;
            }
            set {
                SetValue(SourceProperty, value);
            }
        }
        public string Text {
            get {
                return GetValue(TextProperty) as string;
            }
            set {
                SetValue(TextProperty, value);
            }
        }
        public bool OnlyIcon {
            get {
                return (bool)GetValue(OnlyIconProperty);
            }
            set {
                SetValue(OnlyIconProperty, value);
            }
        }
        public int IconSize {
            get {
                return (int)GetValue(IconSizeProperty);
            }
            set {
                SetValue(IconSizeProperty, value);
            }
        }
        public bool IsPrimaryButton {
            get {
                return (bool)GetValue(IsPrimaryButtonProperty);
            }
            set {
                SetValue(IsPrimaryButtonProperty, value);
            }
        }
    }
}

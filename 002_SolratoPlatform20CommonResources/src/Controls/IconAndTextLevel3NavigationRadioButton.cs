/*
 * A radio button that carries an icon geometry, a caption, an icon-only flag and a warning
 * indicator with its tooltip, all as dependency properties that styles, templates and bindings can
 * set and read. The class has no behaviour of its own. The static constructor registers the
 * properties once for the type, and each CLR wrapper only forwards to GetValue or SetValue.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
namespace Solrato.Platform20.Common.Resources.Controls {
    public class IconAndTextLevel3NavigationRadioButton : RadioButton {
        public static readonly DependencyProperty IconProperty;
        public static readonly DependencyProperty TextProperty;
        public static readonly DependencyProperty OnlyIconProperty;
        public static readonly DependencyProperty IsWarningIconVisibleProperty;
        public static readonly DependencyProperty WarningIconToolTipProperty;
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        static IconAndTextLevel3NavigationRadioButton() {
            // Registered with empty metadata, so Icon is null until set, and the getter's direct
            // cast of null to Geometry returns null.
            IconProperty = DependencyProperty.Register("Icon", typeof(Geometry), typeof(IconAndTextLevel3NavigationRadioButton), new FrameworkPropertyMetadata());
            // The default is string.Empty, so a fresh instance's Text reads as an empty string
            // rather than null.
            TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(IconAndTextLevel3NavigationRadioButton), new FrameworkPropertyMetadata(string.Empty));
            OnlyIconProperty = DependencyProperty.Register("OnlyIcon", typeof(bool), typeof(IconAndTextLevel3NavigationRadioButton), new UIPropertyMetadata(false));
            IsWarningIconVisibleProperty = DependencyProperty.Register("IsWarningIconVisible", typeof(bool), typeof(IconAndTextLevel3NavigationRadioButton), new UIPropertyMetadata(false));
            // No metadata is passed, so the tooltip text defaults to null.
            WarningIconToolTipProperty = DependencyProperty.Register("WarningIconToolTip", typeof(string), typeof(IconAndTextLevel3NavigationRadioButton));
            // Points the default style lookup at this type instead of RadioButton, so a style
            // keyed by this type must exist in the theme resources or the control gets no
            // template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(IconAndTextLevel3NavigationRadioButton), new FrameworkPropertyMetadata(typeof(IconAndTextLevel3NavigationRadioButton)));
        }
        public Geometry Icon {
            get {
                return (Geometry)GetValue(IconProperty);
            }
            set {
                SetValue(IconProperty, value);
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
        public bool IsWarningIconVisible {
            get {
                return (bool)GetValue(IsWarningIconVisibleProperty);
            }
            set {
                SetValue(IsWarningIconVisibleProperty, value);
            }
        }
        public string WarningIconToolTip {
            get {
                return GetValue(WarningIconToolTipProperty) as string;
            }
            set {
                SetValue(WarningIconToolTipProperty, value);
            }
        }
    }
}

/*
 * A radio button whose only extra state is an icon geometry, exposed as a dependency property for
 * styles and bindings.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
namespace Solrato.Platform20.Common.Resources.Controls {
    public class RadioButtonOnlyIcon : RadioButton {
        public static readonly DependencyProperty SourceProperty;
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        static RadioButtonOnlyIcon() {
            // Registered as "Icon" under the field name SourceProperty with no metadata, so the
            // icon is null until set.
            SourceProperty = DependencyProperty.Register("Icon", typeof(Geometry), typeof(RadioButtonOnlyIcon));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(RadioButtonOnlyIcon), new FrameworkPropertyMetadata(typeof(RadioButtonOnlyIcon)));
        }
        public Geometry Icon {
            get {
                return GetValue(SourceProperty) as Geometry;
            }
            set {
                SetValue(SourceProperty, value);
            }
        }
    }
}

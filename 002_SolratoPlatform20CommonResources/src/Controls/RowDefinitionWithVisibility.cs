/*
 * A grid row definition that can be hidden. While IsVisible is false, coercion forces Height to 0
 * and MinHeight to 0.0, and when IsVisible turns true again the values the caller set come back.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
namespace Solrato.Platform20.Common.Resources.Controls {
    public class RowDefinitionWithVisibility : RowDefinition {
        public static readonly DependencyProperty IsVisibleProperty;
        public bool IsVisible {
            get {
                return (bool)GetValue(IsVisibleProperty);
            }
            set {
                SetValue(IsVisibleProperty, value);
            }
        }
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "This is how dependency properties are declared")]
        static RowDefinitionWithVisibility() {
            // IsVisible defaults to true, so rows are shown unless it is cleared.
            IsVisibleProperty = DependencyProperty.Register("IsVisible", typeof(bool), typeof(RowDefinitionWithVisibility), new PropertyMetadata(true, OnVisibleChanged));
            RowDefinition.HeightProperty.OverrideMetadata(typeof(RowDefinitionWithVisibility), new FrameworkPropertyMetadata(new GridLength(1.0, GridUnitType.Star), null, CoerceHeight));
            RowDefinition.MinHeightProperty.OverrideMetadata(typeof(RowDefinitionWithVisibility), new FrameworkPropertyMetadata(0.0, null, CoerceMinHeight));
        }
        private static void OnVisibleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
            // Coercion runs only when a value is set or re-coerced, so without these calls
            // toggling IsVisible would leave the row's size unchanged.
            obj.CoerceValue(HeightProperty);
            obj.CoerceValue(MinHeightProperty);
        }
        private static object CoerceHeight(DependencyObject obj, object nValue) {
            // Only the effective value changes: a row set to Auto while hidden reports 0 and
            // returns to Auto once IsVisible is true.
            if (!((RowDefinitionWithVisibility)obj).IsVisible) return new GridLength(0);
            return nValue;
        }
        private static object CoerceMinHeight(DependencyObject obj, object nValue) {
            if (!((RowDefinitionWithVisibility)obj).IsVisible) return 0.0;
            return nValue;
        }
    }
}

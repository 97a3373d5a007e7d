/*
 * A grid column that can be hidden through IsVisible, which coerces its Width to zero while
 * leaving the assigned Width in place as the base value. Toggling IsVisible re-runs the coercion,
 * so showing the column again restores that Width.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace Solrato.Platform20.Common.Resources.Controls
{
    public class ColumnDefinitionWithVisibility : ColumnDefinition
    {
        public static readonly DependencyProperty IsVisibleProperty;
        public bool IsVisible
        {
            get { return (bool)GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }

        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        static ColumnDefinitionWithVisibility()
        {
            IsVisibleProperty = DependencyProperty.Register("IsVisible", typeof(bool),
                                typeof(ColumnDefinitionWithVisibility),
                                new PropertyMetadata(true, OnVisibleChanged));

            // Replaces the default Width with 1* for this type and routes every Width through
            // CoerceWidth.
            WidthProperty.OverrideMetadata(typeof(ColumnDefinitionWithVisibility),
                                           new FrameworkPropertyMetadata(new GridLength(1, GridUnitType.Star), null, CoerceWidth)
            );
        }

        private static void OnVisibleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Re-evaluates Width against the new visibility without touching the value that was
            // set.
            obj.CoerceValue(WidthProperty);
        }

        private static object CoerceWidth(DependencyObject obj, object nValue)
        {
            if (!((ColumnDefinitionWithVisibility)obj).IsVisible)
            {
                // A zero pixel width hides the column whatever Width was set.
                return new GridLength(0);
            }

            return nValue;
        }
    }
}

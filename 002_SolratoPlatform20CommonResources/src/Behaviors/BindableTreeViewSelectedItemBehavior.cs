/*
 * Exposes a TreeView's selected item as a bindable dependency property. Selection changes in the
 * view are copied into SelectedItem. A value written into SelectedItem goes back to the view only
 * when it is a TreeViewItem, by setting that item's IsSelected.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace Solrato.Platform20.Common.Resources.Behaviors
{
    public class BindableTreeViewSelectedItemBehavior : Behavior<TreeView>
    {
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem",
            typeof(object), typeof(BindableTreeViewSelectedItemBehavior), new UIPropertyMetadata(null,
                OnSelectedItemChanged));

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            if (AssociatedObject != null)
                AssociatedObject.SelectedItemChanged += OnSelectedItemOnViewChanged;
        }

        protected override void OnDetaching()
        {
            if (AssociatedObject != null)
                AssociatedObject.SelectedItemChanged -= OnSelectedItemOnViewChanged;

            base.OnDetaching();
        }

        private void OnSelectedItemOnViewChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            SelectedItem = e.NewValue;
        }

        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Values that are not TreeViewItem containers are ignored here. Binding SelectedItem
            // to a plain data object therefore never changes which node the view shows as
            // selected.
            if (e.NewValue is TreeViewItem item)
                item.SetValue(TreeViewItem.IsSelectedProperty, true);
        }
    }
}

/*
 * Hosts an editable text region inside a CustomTextControlBorder and switches it between read-only
 * and editable through the BorderDataContext found in DataContext. IsEditEnabled is two-way bound
 * to the object given as ContentControlDataContext, and its value decides whether a double-click
 * handler is attached. A double-click makes the text editable, losing focus makes it read-only
 * again and notifies the border, and gaining focus asks the border to add its adorner. The editing
 * handlers act only when DataContext is a BorderDataContext, which need not be the binding source.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Mimera.GALSATIX.Chart
{
    public class CustomTextControlContentControl : ContentControl
    {
        /// <summary>
        /// Defaults to false, so double-click editing stays off until the bound source or a setter
        /// turns it on; OnIsEditEnabledChanged runs on every change of the value.
        /// </summary>
        public static readonly DependencyProperty IsEditEnabledProperty =
            DependencyProperty.Register("IsEditEnabled", typeof(bool), typeof(CustomTextControlContentControl),
                new PropertyMetadata(false, OnIsEditEnabledChanged));

        private readonly CustomTextControlBorder border;

        private object contentControlDataContext;

        public CustomTextControlContentControl(CustomTextControlBorder border)
        {
            this.border = border;
            // A new dictionary is loaded from Generic.xaml for each instance; the cast leaves
            // Style null if the keyed entry is not a Style.
            var resourceStyle = new ResourceDictionary
            { Source = new Uri("/Chart;component/Themes/Generic.xaml", UriKind.RelativeOrAbsolute) };
            Style = resourceStyle["CustomTextControlStyle"] as Style;
            VerticalContentAlignment = VerticalAlignment.Stretch;
            HorizontalContentAlignment = HorizontalAlignment.Stretch;
            VerticalAlignment = VerticalAlignment.Stretch;
            HorizontalAlignment = HorizontalAlignment.Stretch;
            LostFocus += CustomContentControlLostFocus;
            GotFocus += CustomTextControlContentControlGotFocus;
            Loaded += CustomTextControlContentControlLoaded;
        }

        public object ContentControlDataContext
        {
            get { return contentControlDataContext; }
            set
            {
                // The binding is rebuilt only when a different object is assigned, so assigning
                // the same reference keeps the existing binding; the field is updated either way.
                if (contentControlDataContext != value)
                {
                    var isEditEnabledBinding = new Binding
                    {
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Source = value,
                        Path = new PropertyPath("IsEditEnabled"),
                        Mode = BindingMode.TwoWay
                    };
                    SetBinding(IsEditEnabledProperty, isEditEnabledBinding);
                }
                contentControlDataContext = value;
            }
        }

        /// <summary>
        /// Changes made through the binding bypass this setter, so the double-click handler is also
        /// attached or detached by the property change callback and again on Loaded.
        /// </summary>
        internal bool IsEditEnabled
        {
            get { return (bool)GetValue(IsEditEnabledProperty); }
            set
            {
                SetEditable(value);
                SetValue(IsEditEnabledProperty, value);
            }
        }

        private void CustomTextControlContentControlGotFocus(object sender, RoutedEventArgs e)
        {
            border.AddAdorner(true);
        }

        private void CustomTextControlContentControlLoaded(object sender, RoutedEventArgs e)
        {
            // Reapplies the handler state once the control is loaded, covering a value that was
            // set earlier.
            SetEditable(IsEditEnabled);
        }

        private void SetEditable(bool value)
        {
            if (value)
            {
                // The handler is removed first so repeated true calls leave a single copy attached.
                MouseDoubleClick -= CustomContentControlMouseDoubleClick;
                MouseDoubleClick += CustomContentControlMouseDoubleClick;
            }
            else
            {
                MouseDoubleClick -= CustomContentControlMouseDoubleClick;
            }
        }

        private static void OnIsEditEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((CustomTextControlContentControl)d).SetEditable((bool)e.NewValue);
        }

        private void CustomContentControlLostFocus(object sender, RoutedEventArgs e)
        {
            var borderDataContext = DataContext as BorderDataContext;
            if (borderDataContext != null)
            {
                // Leaving the control always returns the text to read-only before the border
                // handles the focus loss.
                borderDataContext.IsReadOnly = true;
                border.LostFocus(e);
            }
        }

        private void CustomContentControlMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var borderDataContext = DataContext as BorderDataContext;
            if (borderDataContext != null)
            {
                // Reached only while IsEditEnabled is true, since that is the only time this
                // handler is attached.
                border.RemoveTextBlockStyle();
                borderDataContext.IsReadOnly = false;
            }
        }
    }
}

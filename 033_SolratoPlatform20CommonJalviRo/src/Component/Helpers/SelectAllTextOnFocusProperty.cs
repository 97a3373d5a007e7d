/*
 * An attached property which, when set true on a TextBox, makes it select all its text on focus. A
 * first click into an unfocused box only focuses it, so the selection is not lost to caret
 * placement. Setting it false detaches the keyboard focus and mouse press handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Solrato.Platform20.Common.JalviRo.Component.Helpers
{
    public class SelectAllTextOnFocusProperty : DependencyObject
    {
        public static readonly DependencyProperty ActiveProperty =
            DependencyProperty.RegisterAttached(
            "Active",
            typeof(bool),
            typeof(SelectAllTextOnFocusProperty),
            new PropertyMetadata(false, ActivePropertyChanged));

        private static void ActivePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textBox = (TextBox) d;
            if (null == textBox) 
                return;

            // A null or non-bool new value counts as false.
            if ((e.NewValue as bool?).GetValueOrDefault(false))
            {
                textBox.GotKeyboardFocus += OnKeyboardFocusSelectText;
                textBox.PreviewMouseLeftButtonDown += OnMouseLeftButtonDown;
                textBox.GotFocus += TextBoxOnGotFocus;
            }
            else
            {
                textBox.GotKeyboardFocus -= OnKeyboardFocusSelectText;
                textBox.PreviewMouseLeftButtonDown -= OnMouseLeftButtonDown;
            }
        }

        /// <summary>
        /// Selection is posted to the dispatcher, so it runs after the current focus handling has
        /// finished.
        /// </summary>
        private static void TextBoxOnGotFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            var textBox = routedEventArgs.OriginalSource as TextBox;
            if (null == textBox)
                return;
            textBox.Dispatcher.BeginInvoke(textBox.SelectAll);
        }

        /// <summary>
        /// Runs on the preview event, before the TextBox handles the press itself. It only acts
        /// when the click lands on the TextBoxView text area of a box that does not yet have focus.
        /// Marking the event handled stops the press from placing the caret and clearing the
        /// selection made on focus.
        /// </summary>
        private static void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var parentDependencyObject = GetParentFromVisualTree(e.OriginalSource);
            if (parentDependencyObject == null)
                return;

            var textBox = (TextBox) parentDependencyObject;
            if (textBox.IsKeyboardFocusWithin || e.OriginalSource.GetType().Name != "TextBoxView")
                return;

            textBox.Focus();
            e.Handled = true;
        }

        /// <summary>
        /// Walks up the visual tree from the clicked element to the nearest TextBox, itself
        /// included. It returns null when the source is not a UIElement or no TextBox is found.
        /// </summary>
        private static DependencyObject GetParentFromVisualTree(object source)
        {
            DependencyObject parent = source as UIElement;
            while (parent != null && !(parent is TextBox))
                parent = VisualTreeHelper.GetParent(parent);

            return parent;
        }

        private static void OnKeyboardFocusSelectText(object sender, KeyboardFocusChangedEventArgs e)
        {
            var textBox = e.OriginalSource as TextBox;
            if (textBox == null) return;
            // A box that is not loaded yet gets its selection deferred through the dispatcher
            // instead of immediately.
            if (!textBox.IsLoaded)
            {
                textBox.Dispatcher.BeginInvoke(textBox.SelectAll);
                return;
            }
            textBox.SelectAll();
        }

        [AttachedPropertyBrowsableForType(typeof(TextBox))]
        [AttachedPropertyBrowsableForChildren(IncludeDescendants = false)]
        public static bool GetActive(DependencyObject @object)
        {
            if (@object == null)
                throw new ArgumentNullException("object");

            return (bool)@object.GetValue(ActiveProperty);
        }

        public static void SetActive(DependencyObject @object, bool value)
        {
            if (@object == null)
                throw new ArgumentNullException("object");

            @object.SetValue(ActiveProperty, value);
        }
    }
}

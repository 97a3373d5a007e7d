/*
 * TextBox that mirrors its selection both ways with two bindable int dependency properties, and
 * can mark LostFocus handled. Selection changes made in the UI are written into the bindable
 * properties with _changeFromUi set. Their change callbacks then skip writing back and clear the
 * flag instead. Changes arriving from bindings set SelectionStart or SelectionLength, and a new
 * start also scrolls to its line. KeepFocus defaults to true, in which case LostFocus is marked
 * handled.
 */
using System.Windows;

namespace Solrato.Platform20.Common.Resources.Controls
{
    public class TextBoxWithSelectionBinding : System.Windows.Controls.TextBox
    {
        /// <summary>
        /// No default is given, so it starts at 0, and the callback runs only when the value
        /// differs.
        /// </summary>
        public static readonly DependencyProperty BindableSelectionStartProperty =
            DependencyProperty.Register("BindableSelectionStart", typeof(int), typeof(TextBoxWithSelectionBinding),
                new PropertyMetadata(OnBindableSelectionStartChanged));

        public static readonly DependencyProperty BindableSelectionLengthProperty =
            DependencyProperty.Register("BindableSelectionLength", typeof(int), typeof(TextBoxWithSelectionBinding),
                new PropertyMetadata(OnBindableSelectionLengthChanged));

        public static readonly DependencyProperty KeepFocusProperty =
            DependencyProperty.Register(nameof(KeepFocus), typeof(bool), typeof(TextBoxWithSelectionBinding), new PropertyMetadata(true));

        /// <summary>
        /// Set just before the UI writes a bindable property. The property callback reads it to
        /// skip the write-back, then resets it. If start and length both change in one event, it is
        /// set again before the second write.
        /// </summary>
        private bool _changeFromUi;

        public TextBoxWithSelectionBinding()
        {
            SelectionChanged += OnSelectionChanged;
            LostFocus += OnLostFocus;
        }

        public int BindableSelectionStart
        {
            get { return (int)GetValue(BindableSelectionStartProperty); }
            set { SetValue(BindableSelectionStartProperty, value); }
        }

        public int BindableSelectionLength
        {
            get { return (int)GetValue(BindableSelectionLengthProperty); }
            set { SetValue(BindableSelectionLengthProperty, value); }
        }

        public bool KeepFocus
        {
            get { return (bool)GetValue(KeepFocusProperty); }
            set { SetValue(KeepFocusProperty, value); }
        }

        private static void OnBindableSelectionStartChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            if (dependencyObject is TextBoxWithSelectionBinding textBoxWithSelectionBinding &&
                !textBoxWithSelectionBinding._changeFromUi)
            {
                int start = (int)args.NewValue;
                textBoxWithSelectionBinding.SelectionStart = start;
                int line = textBoxWithSelectionBinding.GetLineIndexFromCharacterIndex(start);
                if (line > 0 && line <= textBoxWithSelectionBinding.LineCount)
                {
                    textBoxWithSelectionBinding.ScrollToLine(line);
                }
            }
            else if (dependencyObject is TextBoxWithSelectionBinding textBoxWithSelectionBindingToReset)
            {
                textBoxWithSelectionBindingToReset._changeFromUi = false;
            }
        }

        private static void OnBindableSelectionLengthChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            if (dependencyObject is TextBoxWithSelectionBinding textBoxWithSelectionBinding &&
               !textBoxWithSelectionBinding._changeFromUi)
            {
                int length = (int)args.NewValue;
                textBoxWithSelectionBinding.SelectionLength = length;
            }
            else if (dependencyObject is TextBoxWithSelectionBinding textBoxWithSelectionBindingToReset)
            {
                textBoxWithSelectionBindingToReset._changeFromUi = false;
            }
        }

        private void OnSelectionChanged(object sender, RoutedEventArgs e)
        {
            // The flag is set only when a write will really change the value. An equal value
            // raises no callback, so the flag would otherwise stay set and swallow the next change
            // from a binding.
            if (BindableSelectionStart != SelectionStart)
            {
                _changeFromUi = true;
                BindableSelectionStart = SelectionStart;
            }

            if (BindableSelectionLength != SelectionLength)
            {
                _changeFromUi = true;
                BindableSelectionLength = SelectionLength;
            }
        }

        /// <summary>
        /// Marking the routed LostFocus event handled stops it reaching handlers further along its
        /// route that ignore handled events. With KeepFocus false it is left unhandled.
        /// </summary>
        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            if (!KeepFocus)
            {
                return;
            }

            e.Handled = true;
        }
    }
}

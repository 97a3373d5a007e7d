/*
 * Text box that starts in Arial, size 14, red, and on Loaded copies font and foreground from a
 * BorderDataContext, then focuses itself and places the caret at the end.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    public class TextBoxControl : TextBox
    {
        public TextBoxControl()
        {
            FontFamily = new FontFamily("Arial");
            FontSize = 14;
            Foreground = System.Windows.Media.Brushes.Red;
            BorderBrush = null;
            AcceptsReturn = true;
            MinHeight = 20;
            MinWidth = 5;
            MaxLines = 500;
            SetBindings();
            Loaded += TextBoxHeaderLoaded;
        }

        private void SetBindings()
        {
            // A newly constructed control has no parent to inherit a DataContext from, so this
            // call keeps the defaults and the Loaded handler repeats it.
            var dataContext = DataContext as BorderDataContext;

            if (dataContext == null)
            {
                return;
            }
            FontFamily = dataContext.FontFamily;
            FontSize = dataContext.FontSize;
            Foreground = dataContext.Foreground;
        }

        private void TextBoxHeaderLoaded(object sender, RoutedEventArgs e)
        {
            SetBindings();
            SelectEntireText();
        }

        internal void SelectEntireText()
        {
            Focus();
            CaretIndex = Text.Length;
            var dataContext = DataContext as BorderDataContext;
            if (dataContext == null)
            {
                return;
            }
            // IsClickEdit skips select-all for one load only; it is cleared afterwards, so the
            // next load selects the whole text again.
            if (!dataContext.IsClickEdit)
            {
                SelectAll();
            }
            dataContext.IsClickEdit = false;
        }
    }
}

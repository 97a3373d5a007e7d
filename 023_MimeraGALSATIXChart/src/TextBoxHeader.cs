using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Custom text block control
    /// </summary>
    public class TextBoxHeader : TextBox
    {
        #region Member variables

        /// <summary>
        /// Indicates whether Text is selected or not
        /// </summary>
        private readonly bool isSelected;
        #endregion

        #region Constructor

        /// <summary>
        /// Required for XAML
        /// </summary>
        public TextBoxHeader()
        {
            //Stop the TextBox from becoming selected after clickEdit.
            this.isSelected = false;

            // These fixed font settings are local values on the TextBox and take precedence over
            // style setters.
            this.FontFamily = new FontFamily("Gungsuh");
            this.FontSize = 11;
            this.FontStyle = FontStyles.Italic;
            this.Foreground = Brushes.Black;
            this.BorderBrush = null;
            // Multi-line entry is allowed, up to 500 lines, so Enter inserts a line break instead
            // of ending the edit.
            this.AcceptsReturn = true;
            this.Background = Brushes.Transparent;
            this.MinHeight = 20;
            this.MinWidth = 5;
            this.Focuscount = 0;
            this.MaxLines = 500;

            // Selecting the text on Loaded focuses the box as soon as it appears, so typing
            // replaces the existing text.
            this.Loaded += TextBoxHeaderLoaded;
        }

        /// <summary>
        /// Text Box header Loaded event
        /// </summary>
        /// <param name="sender">Object sender.</param>
        /// <param name="e">Rounter event args.</param>
        private void TextBoxHeaderLoaded(object sender, RoutedEventArgs e)
        {
            this.SelectEntireText();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether the Text is selected or not (always returns false).
        /// </summary>
        internal bool IsSelected => this.isSelected;

        /// <summary>
        /// Member variable of focus count for the Text box.
        /// </summary>
        internal int Focuscount;

        #endregion

        #region PrivateMethods

        /// <summary>
        /// Focus and select the highlighter comment.
        /// </summary>
        internal void SelectEntireText()
        {
            // Moves the caret to the end before selecting all, so after any later deselection the
            // caret is at the end of the text.
            this.Focus();
            this.CaretIndex = this.Text.Length;
            this.SelectAll();
        }

        #endregion

        #region Overrides
        /// <summary>
        /// function that gets called when the sizebox gets focus.
        /// </summary>
        /// <param name="e"> focus change events arguments</param>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            // A black 1-pixel border marks the box while it has keyboard focus.
            base.OnGotFocus(e);
            this.BorderBrush = Brushes.Black;
            this.BorderThickness = new Thickness(1);
        }

        /// <summary>
        /// function that gets called when the sizebox looses focus.
        /// </summary>
        /// <param name="e"> focus change events arguments</param>
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            // Losing focus also switches the shared context back to read-only.
            base.OnLostFocus(e);
            if (this.DataContext is BorderDataContext context)
            {
                context.IsReadOnly = true;
            }
        }

        #endregion
    }
}

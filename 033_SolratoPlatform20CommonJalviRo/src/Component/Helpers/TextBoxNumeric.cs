namespace Solrato.Platform20.Common.JalviRo.Component.Helpers
{
    using System;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Text box decimal validation implementation
    /// </summary>
    /// <seealso cref="System.Windows.Controls.TextBox" />
    internal class TextBoxNumeric : TextBox
    {
        /// <summary>
        /// Is decimal value allowance dependency property
        /// </summary>
        public static readonly DependencyProperty IsDecimalAllowedProperty = DependencyProperty.Register("IsDecimalAllowed", typeof(bool), typeof(TextBoxNumeric), new UIPropertyMetadata(true));

        /// <summary>
        /// Is negative numbers value allowance dependency property
        /// </summary>
        public static readonly DependencyProperty IsNegativeNumbersAllowedProperty = DependencyProperty.Register("IsNegativeNumbersAllowed", typeof(bool), typeof(TextBoxNumeric), new UIPropertyMetadata(true));

        /// <summary>
        /// Digits after the decimal point dependency property (one by default).
        /// </summary>
        public static readonly DependencyProperty DigitsAfterDecimalProperty = DependencyProperty.Register("DigitsAfterDecimal", typeof(int), typeof(TextBoxNumeric), new UIPropertyMetadata(1));


        /// <summary>
        /// Gets or sets the is decimal allowed.
        /// </summary>
        /// <value>
        /// The is decimal allowed.
        /// </value>
        public bool IsDecimalAllowed
        {
            get
            {
                return (bool)GetValue(IsDecimalAllowedProperty);
            }

            set
            {
                SetValue(IsDecimalAllowedProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the is negative numbers allowed.
        /// </summary>
        /// <value>
        /// The is negative numbers allowed.
        /// </value>
        public bool IsNegativeNumbersAllowed
        {
            get
            {
                return (bool)GetValue(IsNegativeNumbersAllowedProperty);
            }

            set
            {
                SetValue(IsNegativeNumbersAllowedProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the digits after the decimal point.
        /// </summary>
        /// <value>
        /// The digits after the decimal point.
        /// </value>
        public int DigitsAfterDecimal
        {
            get
            {
                return (int)GetValue(DigitsAfterDecimalProperty);
            }

            set
            {
                SetValue(DigitsAfterDecimalProperty, value);
            }
        }

        /// <summary>
        /// Checks that a string represents a valid number.
        /// </summary>
        /// <param name="strNumber">The string that is verified to represent a valid number.</param>
        /// <returns>True if strNumber represents a valid number; otherwise false.</returns>
        private static bool IsNumber(string strNumber)
        {
            // The pattern is unanchored, so this is true when any character of the string is a
            // digit, not only when the whole string is a number.
            var r = new Regex("[0-9]");

            return r.IsMatch(strNumber);
        }

        /// <summary>
        /// Checks that a string contains a number decimal separator.
        /// </summary>
        /// <param name="strNumber">The string that is verified to contain the decimal separator.</param>
        /// <returns>True if number decimal separator is present; otherwise false.</returns>
        private static bool IsDecimalSeparatorPresent(string strNumber)
        {
            // The current culture's separator is placed inside a character class, so a match on
            // any one of its characters counts as present.
            var r = new Regex("[" + System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator + "]");

            return r.IsMatch(strNumber);
        }

        /// <summary>
        /// Checks that a string contains the minus sign.
        /// </summary>
        /// <param name="strNumber">The string that is verified for containing a minus sign.</param>
        /// <returns>True if minus sign is present; otherwise false.</returns>
        private static bool IsMinusSignPresent(string strNumber)
        {
            var r = new Regex("-");

            return r.IsMatch(strNumber);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextBoxNumeric"/> class.
        /// </summary>
        public TextBoxNumeric()
        {
            // Pasted text does not go through the per-keystroke checks in OnPreviewTextInput, so
            // it is validated by its own handler.
            DataObject.AddPastingHandler(this, TextBoxPaste);
        }

        /// <summary>
        /// Reaction to text paste
        /// </summary>
        /// <param name="sender">
        /// Paste event sender
        /// </param>
        /// <param name="args">
        /// Paste event arguments
        /// </param>
        private void TextBoxPaste(object sender, DataObjectPastingEventArgs args)
        {
            if (!(sender is TextBox))
            {
                return;
            }

            // Null when the pasted data holds no string. Concatenating null then leaves only the
            // existing Text to be parsed.
            var pastedText = args.DataObject.GetData(typeof(string)) as string;

            // The paste is judged as if it were appended to the end of the existing text, whatever
            // the caret position or selection. The Float style accepts a leading sign, a decimal
            // point, an exponent and surrounding white space; the sign, the decimal point and the
            // exponent are dropped when the allowance properties do not permit them.
            var styles = System.Globalization.NumberStyles.Float;
            if (!IsNegativeNumbersAllowed)
            {
                styles &= ~System.Globalization.NumberStyles.AllowLeadingSign;
            }

            if (!IsDecimalAllowed)
            {
                styles &= ~(System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent);
            }

            if (!double.TryParse(Text + pastedText, styles,
                System.Globalization.CultureInfo.CurrentCulture, out var result))
            {
                args.CancelCommand();
            }
        }

        /// <summary>
        /// Invoked whenever an unhandled <see cref="E:System.Windows.Input.Keyboard.KeyDown" /> attached event reaches an element in its route that is derived from this
        /// class. Implement this method to add class handling for this event.
        /// </summary>
        /// <param name="e">The <see cref="T:System.Windows.Input.KeyboardEventArgs" /> that contains the event data.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Return is marked handled so that handlers further along the route treat Enter as
            // consumed.
            if (e.Key == Key.Return)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Invoked before text input reaches the text box. Input that does not form part of a valid number is rejected.
        /// </summary>
        /// <param name="e">The <see cref="T:System.Windows.Input.TextCompositionEventArgs" /> that contains the event data.</param>
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            var inputAllowed = false;

            // This is only the newly typed text, usually a single character, not the resulting
            // content of the box.
            var strNewText = e.Text;

            // A digit is accepted regardless of IsDecimalAllowed, IsNegativeNumbersAllowed or
            // DigitsAfterDecimal.
            if (IsNumber(strNewText))
            {
                inputAllowed = true;
            }
            else if (IsDecimalSeparatorPresent(strNewText))
            {
                // Already contains one decimal separator or decimal separator is not permited
                if (IsDecimalAllowed && !IsDecimalSeparatorPresent(Text))
                {
                    inputAllowed = true;
                }
            }
            else if (IsMinusSignPresent(strNewText))
            {
                // Already contains one minues or negative numbers are not permited
                if (IsNegativeNumbersAllowed && !(IsMinusSignPresent(Text) && !IsMinusSignPresent(SelectedText)))
                {
                    inputAllowed = true;
                }
            }

            if (!inputAllowed)
            {
                // Marking the event handled keeps the character out of the box. The base method is
                // still called below.
                e.Handled = true;
            }

            base.OnPreviewTextInput(e);
        }

        /// <summary>
        /// Invoked whenever an unhandled <see cref="E:System.Windows.UIElement.LostFocus" /> event reaches this element. Implement this method to add class
        /// handling for this event.
        /// </summary>
        /// <param name="e">The <see cref="T:System.Windows.RoutedEventArgs" /> that contains the event data. This event data reports details about the lost focus
        ///  event.</param>
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            // A trailing separator left from editing is removed when focus leaves. For example,
            // "12." becomes "12" when the separator is ".". TrimEnd removes every trailing repeat,
            // so "12.." also becomes "12".
            if (Text.EndsWith(
                System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator,
                StringComparison.CurrentCultureIgnoreCase))
            {
                Text = Text.TrimEnd(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator
                    .ToCharArray());
            }

            base.OnLostFocus(e);
        }
    }
}

/*
 * A text box that limits typed and pasted text to numbers according to four dependency-property
 * settings. TextBoxNumericValidator checks typed text and pasted text against a snapshot of the
 * current text, caret and selection plus the current settings, and rejected input is dropped.
 * Whole-text validation runs when the box loses focus and on the first text input after Enter.
 * When that check fails, Text is replaced with the validator's corrected string.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace Solrato.Platform20.Common.Resources.Controls {
  public class TextBoxNumeric : TextBox {
    public static readonly DependencyProperty IsDecimalAllowedProperty;
    public static readonly DependencyProperty IsNegativeNumbersAllowedProperty;
    public static readonly DependencyProperty IsExponentAllowedProperty;
    public static readonly DependencyProperty MaxNumberOfDigitsAfterDecimalProperty;

    /// <summary>
    /// Set by OnKeyDown on Enter and consumed by the next OnPreviewTextInput, which then runs
    /// whole-text validation.
    /// </summary>
    private bool _isEnterKeyPressed;

    public TextBoxNumeric() {
      // Hooks pasting for each instance, so clipboard text goes through the same validator as
      // typed text.
      DataObject.AddPastingHandler(this, TextBoxPaste);
    }

    [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
    static TextBoxNumeric() {
      IsDecimalAllowedProperty = DependencyProperty.Register("IsDecimalAllowed", typeof(bool), typeof(TextBoxNumeric), new UIPropertyMetadata(true));
      IsNegativeNumbersAllowedProperty = DependencyProperty.Register("IsNegativeNumbersAllowed", typeof(bool), typeof(TextBoxNumeric), new UIPropertyMetadata(false));
      IsExponentAllowedProperty = DependencyProperty.Register("IsExponentAllowed", typeof(bool), typeof(TextBoxNumeric), new UIPropertyMetadata(false));
      MaxNumberOfDigitsAfterDecimalProperty = DependencyProperty.Register("MaxNumberOfDigitsAfterDecimal", typeof(int), typeof(TextBoxNumeric), new UIPropertyMetadata(Int32.MaxValue));
      DefaultStyleKeyProperty.OverrideMetadata(typeof(TextBoxNumeric), new FrameworkPropertyMetadata(typeof(TextBoxNumeric)));
    }

    public bool IsDecimalAllowed {
      get {
        return (bool)GetValue(IsDecimalAllowedProperty);
      }
      set {
        SetValue(IsDecimalAllowedProperty, value);
      }
    }

    public bool IsNegativeNumbersAllowed {
      get {
        return (bool)GetValue(IsNegativeNumbersAllowedProperty);
      }
      set {
        SetValue(IsNegativeNumbersAllowedProperty, value);
      }
    }

    public bool IsExponentAllowed {
      get {
        return (bool)GetValue(IsExponentAllowedProperty);
      }
      set {
        SetValue(IsExponentAllowedProperty, value);
      }
    }

    public int MaxNumberOfDigitsAfterDecimal {
      get {
        // Reports -1 whenever decimals are disallowed, whatever value is stored, and that -1 is
        // what GetTextBoxNumericSettings passes to the validator.
        if (IsDecimalAllowed) {
          return (int)GetValue(MaxNumberOfDigitsAfterDecimalProperty);
        }
        return -1;
      }

      set {
        SetValue(MaxNumberOfDigitsAfterDecimalProperty, value);
      }
    }

    protected override void OnPreviewKeyDown(KeyEventArgs e) {
      if (e.Key == Key.Space) {
        // Space is marked handled during preview, so later key handlers skip it.
        e.Handled = true;
      }
    }

    protected override void OnKeyDown(KeyEventArgs e) {
      if (e.Key == Key.Return) {
        _isEnterKeyPressed = true;
      }
    }

    protected override void OnPreviewTextInput(System.Windows.Input.TextCompositionEventArgs e) {
      if (e == null) {
        throw new ArgumentNullException("e");
      }

      var textBoxNumeric = e.OriginalSource as TextBoxNumeric;

      if (textBoxNumeric == null) {
        // Input routed from any other source returns before the base handler runs.
        return;
      }

      string inputText = e.Text;

      TextBoxPropertyValues textBoxPropertyValues = GetTextBoxPropertyValues(textBoxNumeric);

      TextBoxNumericSettings textBoxNumericSettings = GetTextBoxNumericSettings();

      if (!TextBoxNumericValidator.ValidateInputText(inputText, textBoxPropertyValues, textBoxNumericSettings)) {
        // Marking the event handled stops the text from being inserted; base.OnPreviewTextInput
        // below is still called.
        e.Handled = true;
      }

      if (_isEnterKeyPressed) {
        _isEnterKeyPressed = false;
        // The flag is cleared before validating, so only one text input per Enter press triggers
        // the whole-text check.
        ValidateCompleteInput();
      }

      base.OnPreviewTextInput(e);
    }

    protected override void OnLostFocus(RoutedEventArgs e) {
      base.OnLostFocus(e);
      ValidateCompleteInput();
    }

    private void TextBoxPaste(object sender, DataObjectPastingEventArgs args) {
      var textBoxNumeric = sender as TextBoxNumeric;

      if (textBoxNumeric == null) {
        return;
      }

      string input = args.DataObject.GetData(typeof(string)) as string;

      // Non-text clipboard data yields null here, and the paste is not cancelled.
      if (input == null) {
        return;
      }

      var textBoxPropertyValues = GetTextBoxPropertyValues(textBoxNumeric);

      TextBoxNumericSettings textBoxNumericSettings = GetTextBoxNumericSettings();

      if (!TextBoxNumericValidator.ValidateInputText(input, textBoxPropertyValues, textBoxNumericSettings)) {
        // Cancelling the command stops the entire paste, not just the invalid part.
        args.CancelCommand();
      }
    }

    private TextBoxPropertyValues GetTextBoxPropertyValues(TextBoxNumeric textBoxNumeric) {
      return new TextBoxPropertyValues(
        textBoxNumeric.Text,
        textBoxNumeric.CaretIndex,
        textBoxNumeric.SelectionStart,
        textBoxNumeric.SelectionLength);
    }

    private TextBoxNumericSettings GetTextBoxNumericSettings() {
      return new TextBoxNumericSettings(
        IsNegativeNumbersAllowed,
        IsDecimalAllowed,
        MaxNumberOfDigitsAfterDecimal,
        IsExponentAllowed);
    }

    private void ValidateCompleteInput() {
      TextBoxNumericSettings textBoxNumericSettings = GetTextBoxNumericSettings();

      string validatedInput;
      // Text is replaced only when the validator reports failure, using the corrected string it
      // returns through the out parameter.
      if (!TextBoxNumericValidator.ValidateCompleteInput(Text, textBoxNumericSettings, out validatedInput)) {
        Text = validatedInput;
      }
    }
  }
}

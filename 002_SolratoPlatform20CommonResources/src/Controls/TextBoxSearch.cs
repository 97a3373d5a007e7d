/*
 * WPF TextBox for search entry that turns Escape into its reset command and Return into its search
 * command. It exposes those commands, a label and an active flag as dependency properties. Gaining
 * keyboard focus sets IsSearchActive to true. Setting it to false from anywhere clears keyboard
 * focus through the change callback. The default style key is overridden so that a theme style
 * keyed on this type is applied.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;

namespace Solrato.Platform20.Common.Resources.Controls
{
    public class TextBoxSearch : System.Windows.Controls.TextBox
    {
        private static readonly DependencyProperty SearchCommandProperty;
        private static readonly DependencyProperty ResetSearchCommandProperty;
        private static readonly DependencyProperty LabelTextProperty;
        private static readonly DependencyProperty IsSearchActiveProperty;

        public ICommand SearchCommand
        {
            get { return (ICommand)this.GetValue(SearchCommandProperty); }
            set { this.SetValue(SearchCommandProperty, value); }
        }

        public ICommand ResetSearchCommand
        {
            get { return (ICommand)this.GetValue(ResetSearchCommandProperty); }
            set { this.SetValue(ResetSearchCommandProperty, value); }
        }

        public string LabelText
        {
            get { return (string)this.GetValue(LabelTextProperty); }
            set { this.SetValue(LabelTextProperty, value); }
        }

        /// <summary>
        /// Only the change to false acts; becoming active needs nothing here.
        /// </summary>
        private static void OnIsSearchActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue == false)
            {
                Keyboard.ClearFocus();
            }
        }

        public bool IsSearchActive
        {
            get { return (bool)this.GetValue(IsSearchActiveProperty); }
            set { this.SetValue(IsSearchActiveProperty, value); }
        }

        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        static TextBoxSearch()
        {
            SearchCommandProperty = DependencyProperty.Register("SearchCommand", typeof(ICommand), typeof(TextBoxSearch));
            ResetSearchCommandProperty = DependencyProperty.Register("ResetSearchCommand", typeof(ICommand), typeof(TextBoxSearch));
            LabelTextProperty = DependencyProperty.Register("LabelText", typeof(string), typeof(TextBoxSearch));

            // Defaults to false, so the first keyboard focus raises a real change.
            IsSearchActiveProperty = DependencyProperty.Register("IsSearchActive", typeof(bool), typeof(TextBoxSearch), new FrameworkPropertyMetadata(false, OnIsSearchActiveChanged));

            // Makes WPF look up a style keyed on TextBoxSearch instead of the TextBox style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(TextBoxSearch), new FrameworkPropertyMetadata(typeof(TextBoxSearch)));
        }

        /// <summary>
        /// Escape and Return are handled here and never passed to the base TextBox. Both commands
        /// are invoked without a null check, so each needs a value before its key is pressed.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            if (e.Key == Key.Escape)
            {
                ResetSearchCommand.Execute(null);
                Keyboard.ClearFocus();
            }
            else if (e.Key == Key.Return || e.Key == Key.Return)
            {
                SearchCommand.Execute(null);
            }
            else
            {
                base.OnKeyDown(e);
            }
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            // The base handler runs first, then the control is marked active, which a binding on
            // IsSearchActive can observe.
            base.OnGotKeyboardFocus(e);
            IsSearchActive = true;
        }

        /// <summary>
        /// Static, so it clears whatever element holds keyboard focus and is not tied to one
        /// instance.
        /// </summary>
        public static void ResetButtonClicked()
        {
            Keyboard.ClearFocus();
        }
    }
}

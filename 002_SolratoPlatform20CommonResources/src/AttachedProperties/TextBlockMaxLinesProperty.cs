using System;
using System.Windows;
using System.Windows.Controls;

using Solrato.Platform20.Common.UiServicesInfrastructure;

namespace Solrato.Platform20.Common.Resources.AttachedProperties
{
    /// <summary>
    /// This class provides the attached DependencyProperty used to restrict the maximum number of lines displayed by a <see cref="TextBlock"/>.
    /// </summary>
    /// <remarks>
    /// This property only works on <see cref="TextBlock"/> objects with a single <see cref="Inline"/> of type <see cref="Run"/> and the LineHeight explicitly set.
    /// If the line height is not set explicitly, the LineSpacing of the displayed font will be used.
    /// </remarks>
    [PermissionSetAwareType]
    public sealed class TextBlockMaxLinesProperty
    {
        /// <summary>
        /// The DependencyProperty that controls the <see cref="TextBlock"/> text content.
        /// </summary>
        public static readonly DependencyProperty MaxLinesProperty =
            DependencyProperty.RegisterAttached("MaxLines", typeof(int), typeof(TextBlockMaxLinesProperty),
                                                new PropertyMetadata(0, OnMaxLinesPropertyChangedCallback));

        /// <summary>
        /// Sets the maximum number of lines to display on an element.
        /// </summary>
        /// <param name="element">The element being attached to.</param>
        /// <param name="value">The maximum number of lines.</param>
        public static void SetMaxLines(DependencyObject element, int value)
        {
            element.SetValue(MaxLinesProperty, value);
        }

        /// <summary>
        /// Gets the maximum number of lines to display on an element.
        /// </summary>
        /// <param name="element">The element being attached to.</param>
        /// <returns>The maximum number of lines.</returns>
        public static int GetMaxLines(DependencyObject element)
        {
            return (int)element.GetValue(MaxLinesProperty);
        }

        /// <summary>
        /// Update the MaxHeight property when the MaxLines property is changed.
        /// </summary>
        /// <param name="d">The DependencyObject changed.</param>
        /// <param name="e">Property change information.</param>
        private static void OnMaxLinesPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Other element types keep the value without any effect.
            var textBlock = d as TextBlock;
            if (textBlock != null)
            {
                // Runs only when MaxLines changes, so the default 0 never caps a block. Later
                // LineHeight or font changes leave MaxHeight stale. Example: LineHeight 16 with
                // MaxLines 3 gives MaxHeight 48.
                textBlock.MaxHeight = GetLineHeight(textBlock) * GetMaxLines(textBlock);
            }
        }

        /// <summary>
        /// Get the height of the supplied text block, returning the LineHeight property
        /// if it has been explicity set. If it not then return the LineSpacing of the font instead
        /// </summary>
        /// <param name="textBlock">The TextBlock to evaluate.</param>
        /// <returns>The current height of a single line in the text block.</returns>
        private static double GetLineHeight(TextBlock textBlock)
        {
            double lineHeight = textBlock.LineHeight;
            // LineHeight stays NaN until it is set explicitly, and that is the case the font
            // metrics cover.
            if (Double.IsNaN(lineHeight))
            {
                // Rounded up so the cap never undercuts the font's line spacing. FontSize 12 with
                // LineSpacing 1.2 gives 14.4, rounded to 15.
                return Math.Ceiling(textBlock.FontSize * textBlock.FontFamily.LineSpacing);
            }
            return lineHeight;
        }
    }
}

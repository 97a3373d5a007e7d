/*
 * Immutable snapshot of a text box's text, caret and selection. ValidateInputText uses it to cut
 * out the selected span and insert typed characters at the caret.
 */
namespace Solrato.Platform20.Common.Resources.Controls
{
    internal class TextBoxPropertyValues
    {
        public string Text { get; }

        public int CaretIndex { get; }

        public int SelectionStart { get; }

        public int SelectionLength { get; }

        public TextBoxPropertyValues(string text, int caretIndex, int selectionStart, int selectionLength)
        {
            Text = text;
            CaretIndex = caretIndex;
            SelectionStart = selectionStart;
            SelectionLength = selectionLength;
        }
    }
}

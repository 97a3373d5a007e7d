/*
 * Immutable completion result: the line text to show and how many characters at its end are
 * selected, zero by default.
 */
namespace Solrato.InstrumentTerminal.AutoComplete
{
    class AssistText
    {
        public string Text { get; }

        public int SelectionLength { get; }

        public bool IsEmpty => Text.Length == 0;

        public AssistText(string text, int selectionLength)
        {
            Text = text;
            SelectionLength = selectionLength;
        }

        public AssistText(string text)
           : this(text, 0)
        {
        }
    }
}

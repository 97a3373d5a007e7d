/*
 * Holds the fixed, non-null caption of a channel column header in the run table.
 */
using System;

namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels.Table
{
    public class HeaderCellViewModel
    {
        public HeaderCellViewModel(string text)
        {
            Text = text ?? throw new ArgumentNullException(nameof(text));
        }

        public string Text { get; }
    }
}

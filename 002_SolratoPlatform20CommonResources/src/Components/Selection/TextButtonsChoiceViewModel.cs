using System.Collections.Generic;

namespace Solrato.Platform20.Common.Resources.Components.Selection
{
    /// <summary>
    /// Base class for the view model for the free-flowing button choice control.
    /// </summary>
    public abstract class TextButtonsChoiceViewModel
    {
        /// <summary>
        /// The available button choices.
        /// </summary>
        public abstract IEnumerable<TextButtonViewModel> AvailableOptions { get; }
    }
}

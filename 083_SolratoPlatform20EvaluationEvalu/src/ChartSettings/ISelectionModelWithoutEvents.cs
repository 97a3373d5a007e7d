using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings
{
    /// <summary>
    /// Selection operations that change state immediately without raising events.
    /// </summary>
    public interface ISelectionModelWithoutEvents
    {
        /// <summary>True if there are any selected items, otherwise false.</summary>
        bool IsAnythingSelected { get; }

        /// <summary>Deselects all items immediately.</summary>
        void DeselectAll();

        /// <summary>Sets selection to exactly the given items in new selection, modifying old selection immediately.</summary>
        void SetSelected(IEnumerable<object> newSelection);

        /// <summary>Determines if the item is currently selected or not.</summary>
        /// <param name="item">The item that we should ask for if it's selected.</param>
        /// <returns>Returns true if the item is currently selected.</returns>
        bool IsSelected(object item);
    }
}

/*
 * Tells whether a handler's current selection holds any item, stopping at the first one.
 */
using System.Linq;

namespace Solrato.Platform20.Common.Selection
{
    public static class SelectionHandlerExtensions
    {
        public static bool IsAnyItemSelected<T>(this ISelectionHandler<T> selectionHandler) => selectionHandler.CurrentSelection.Any();
    }
}

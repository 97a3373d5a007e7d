/*
 * Selection state contract: replace or clear the selection, query items, and get an event whenever
 * the selection changes.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings
{
    public interface ISelectionModel
    {
        event EventHandler SelectionChanged;

        bool IsAnythingSelected { get; }

        void DeselectAll();

        void SetSelected(IEnumerable<object> newSelection);

        bool IsSelected(object item);
    }
}

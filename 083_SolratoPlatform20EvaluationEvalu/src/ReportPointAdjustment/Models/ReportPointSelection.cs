/*
 * Holds the current list of selected items for a chart and raises SelectionChanged only when that
 * list actually changes. SetSelected replaces the list as a whole, DeselectAll empties it, and
 * Selected hands callers a copy, so no outside code can alter the stored list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.Models
{
    public class ReportPointSelection : ISelectionModel
    {
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Builds a new list on each read, so changes made by a caller never reach _selected.
        /// </summary>
        internal List<object> Selected => new List<object>(_selected);

        public bool IsAnythingSelected => _selected.Any();
        private List<object> _selected = new List<object>();

        public void DeselectAll()
        {
            // Returning early when already empty keeps the event from firing when nothing changed.
            if (!_selected.Any())
                return;

            _selected.Clear();
            OnSelectionChanged();
        }

        public void SetSelected(IEnumerable<object> newSelection)
        {
            var newSelectionList = newSelection.ToList();
            // Order matters: the same items in a different order count as a change and raise the
            // event. The input is read only once, by ToList.
            if (newSelectionList.SequenceEqual(_selected))
                return;

            _selected = newSelectionList;
            OnSelectionChanged();
        }

        public bool IsSelected(object item)
        {
            return _selected.Contains(item);
        }

        protected virtual void OnSelectionChanged()
        {
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

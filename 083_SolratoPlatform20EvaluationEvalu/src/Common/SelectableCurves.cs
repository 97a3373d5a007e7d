/*
 * Tracks a set of curves and a selected subset of them, and notifies listeners when either
 * changes. Each setter builds a new HashSet and compares it with the current one element by
 * element, in enumeration order, using ReferenceEqualsComparer; on a match nothing is stored and
 * no event fires. When values change, SelectionChanged (if raised) fires before ValuesChanged.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Common
{
    public class SelectableCurves : ISelectedCurvesProvider
    {
        private HashSet<ICurveModel> _values = new();
        private HashSet<ICurveModel> _selected = new();

        private static readonly IEqualityComparer<ICurveModel> ReferenceEqualsComparer = new ReferenceEqualityComparer<ICurveModel>();

        public event EventHandler? ValuesChanged;
        public List<ICurveModel> Values => _values.ToList();

        public event EventHandler<CurveSetChangedEventArgs>? SelectionChanged;
        public List<ICurveModel> Selected => _selected.ToList();

        protected void OnSelectionChanged(CurveSetChangedEventArgs args) => SelectionChanged?.Invoke(this, args);

        public void SetValues(IEnumerable<ICurveModel> values)
        {
            // Unchanged values end the call here, so there is no selection update and no
            // ValuesChanged.
            if (SetValuesInternal(values))
                return;

            UpdateSelectedWithNewCurveObjects();

            ValuesChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Re-points the selection at the objects in the new values that share a CurveKey with a
        /// previously selected curve, and drops keys that are gone. Example: selected {old A} with
        /// new values {new A, B} gives selected {new A} and one SelectionChanged carrying both
        /// sets.
        /// </summary>
        private void UpdateSelectedWithNewCurveObjects()
        {
            var oldSelectedKeys = _selected.Select(c => c.CurveKey).ToHashSet();
            var newSelectedCurves = _values.Where(c => oldSelectedKeys.Contains(c.CurveKey)).ToHashSet();
            if (newSelectedCurves.SequenceEqual(_selected, ReferenceEqualsComparer)) //SequenceEqual is O(n), which is fine because we dont expect that more than a handful curves will be loaded at once
                return;

            var oldSelected = _selected.ToHashSet();
            _selected = newSelectedCurves;
            SelectionChanged?.Invoke(this, new CurveSetChangedEventArgs(newSelectedCurves, oldSelected));
        }
        public void SetValuesAndSelection(IEnumerable<ICurveModel> values, IEnumerable<ICurveModel> selected)
        {
            // If the values are unchanged, the requested selection is ignored too.
            if (SetValuesInternal(values))
                return;

            SetSelected(selected);

            ValuesChanged?.Invoke(this, EventArgs.Empty);
        }

        public void SetValuesAndClearSelection(IEnumerable<ICurveModel> values)
        {
            if (SetValuesInternal(values))
                return;

            SetSelected(Enumerable.Empty<ICurveModel>());

            ValuesChanged?.Invoke(this, EventArgs.Empty);
        }

        private bool SetValuesInternal(IEnumerable<ICurveModel> values)
        {
            // Items equal under ICurveModel's own equality collapse to one entry.
            var newValues = new HashSet<ICurveModel>(values);
            if (newValues.SequenceEqual(_values, ReferenceEqualsComparer)) //SequenceEqual is O(n), which is fine because we dont expect that more than a handful curves will be loaded at once
                return true;

            _values = newValues;
            return false;
        }

        public void SetSelected(IEnumerable<ICurveModel> valuesToSelect)
        {
            // Copied before SetSelectedFromModel replaces _selected, so the event can carry the
            // prior contents.
            var oldValue = new HashSet<ICurveModel>(_selected);
            if (SetSelectedFromModel(valuesToSelect))
                return;

            SelectionChanged?.Invoke(this, new CurveSetChangedEventArgs(new HashSet<ICurveModel>(_selected), oldValue));
        }

        public void UpdateSelection()
        {
            // Both sets in the event hold the same curves, so this raises SelectionChanged without
            // changing anything.
            var oldValue = new HashSet<ICurveModel>(_selected);
            SelectionChanged?.Invoke(this, new CurveSetChangedEventArgs(new HashSet<ICurveModel>(_selected), oldValue));
        }
    
        public bool SetSelectedFromModel(IEnumerable<ICurveModel> valuesToSelect)
        {
            // Keeps the passed objects, not the matching ones from _values, and drops any whose
            // CurveKey is absent from the values. Returns true when nothing changed.
            var valueObject = new HashSet<ICurveModel>(valuesToSelect
                .Where(c => Values.Any(v => Equals(v.CurveKey, c.CurveKey))));
            if (valueObject.SequenceEqual(_selected, ReferenceEqualsComparer))
                return true;

            _selected = valueObject;
            return false;
        }

        public void DeselectAllCurves()
        {
            // Raises no event when the selection is already empty.
            SetSelected(new List<ICurveModel>());
        }
    }
}

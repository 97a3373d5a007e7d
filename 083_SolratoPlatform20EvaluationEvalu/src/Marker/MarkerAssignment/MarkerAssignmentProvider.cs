/*
 * Indexes marker assignment models twice: by curve key then marker Guid, and by marker Guid then
 * curve key, so a lookup in either direction is a dictionary hit. Add writes the curve index first
 * and the marker index second. Removals prune the curve index first and touch the marker index
 * only when that succeeded. A removal that empties an inner dictionary also removes its outer key,
 * so an outer key exists only while at least one assignment uses it. DeepClone rebuilds both
 * indexes over fresh model copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerAssignment
{
    internal sealed class MarkerAssignmentProvider
    {
        #region Constructors

        public MarkerAssignmentProvider()
        {
            _curveKeyDictionary = new Dictionary<IKey, Dictionary<Guid, MarkerAssignmentModel>>();
            _markerKeyDictionary = new Dictionary<Guid, Dictionary<IKey, MarkerAssignmentModel>>();
        }

        /// <summary>
        /// Used by DeepClone to install indexes it has already built, without copying them again.
        /// </summary>
        private MarkerAssignmentProvider(Dictionary<IKey, Dictionary<Guid, MarkerAssignmentModel>> curveKeyDictionary, Dictionary<Guid, Dictionary<IKey, MarkerAssignmentModel>> markerKeyDictionary)
        {
            _curveKeyDictionary = curveKeyDictionary;
            _markerKeyDictionary = markerKeyDictionary;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Flattens the curve index, so each stored assignment is yielded once, in dictionary
        /// enumeration order.
        /// </summary>
        public IEnumerable<MarkerAssignmentModel> MarkerAssignments => _curveKeyDictionary.Values.SelectMany(d => d.Values);

        #endregion

        #region Public Methods

        public bool Add(IKey curveKey, Guid markerKey, MarkerAssignmentModel markerAssignmentModel)
        {
            // Because of &&, a pair already in the curve index returns false without touching the
            // marker index. Example: adding (C1, M1) twice returns true, then false, and each
            // index still holds one entry.
            return AddToCurveKeyDictionary(curveKey, markerKey, markerAssignmentModel) && AddToMarkerKeyDictionary(curveKey, markerKey, markerAssignmentModel);
        }

        /// <summary>
        /// Returns the stored model, or null when the pair is absent, in which case neither index
        /// changes.
        /// </summary>
        public MarkerAssignmentModel Remove(IKey curveKey, Guid markerKey)
        {
            var removedAssignment = RemoveFromCurveKeyDictionary(curveKey, markerKey);

            if (removedAssignment == null) { return null; }
            
            RemoveFromMarkerKeyDictionary(curveKey, markerKey);
            return removedAssignment;
        }

        /// <summary>
        /// Looks the pair up by the model's own CurveKey and MarkerKey, so whatever model is stored
        /// under those keys is removed; returns whether anything was.
        /// </summary>
        public bool Remove(MarkerAssignmentModel markerAssignmentModel)
        {
            if (!RemoveFromCurveKeyDictionary(markerAssignmentModel)) { return false; }

            RemoveFromMarkerKeyDictionary(markerAssignmentModel.CurveKey, markerAssignmentModel.MarkerKey);

            return true;
        }

        public void Clear()
        {
            _curveKeyDictionary.Clear();
            _markerKeyDictionary.Clear();
        }

        /// <summary>
        /// Returns the inner dictionary's live Values collection, not a snapshot; an unknown curve
        /// yields an empty sequence.
        /// </summary>
        public IEnumerable<MarkerAssignmentModel> GetMarkerAssignmentsOfCurve(IKey curveKey)
        {
            if (!_curveKeyDictionary.TryGetValue(curveKey, out var markerAssignments)) { return Enumerable.Empty<MarkerAssignmentModel>(); }

            var r = markerAssignments.Values;
            return r;
        }

        public MarkerAssignmentModel GetMarkerAssignment(IKey curveKey, Guid markerKey)
        {
            if (!_curveKeyDictionary.TryGetValue(curveKey, out var markerAssignments) || !markerAssignments.TryGetValue(markerKey, out var markerAssignment)) { return null; }

            return markerAssignment;
        }

        /// <summary>
        /// Relies on the pruning in RemoveFromMarkerKeyDictionary: a marker key stays in the index
        /// only while some curve holds it.
        /// </summary>
        public bool HasAnyCurveThisMarker(Guid markerKey)
        {
            return _markerKeyDictionary.ContainsKey(markerKey);
        }

        /// <summary>
        /// True when the curve has at least one marker other than the two excluded Guids. Example:
        /// markers {A, B} with excludes A and B give false; adding C makes it true. An unknown
        /// curve gives false.
        /// </summary>
        public bool HasCurveAnyMarker(IKey curveKey, Guid localExcludeKey, Guid globalExcludeKey)
        {
            if (!_curveKeyDictionary.TryGetValue(curveKey, out var markerAssignments)) { return false; }

            return markerAssignments.Keys.Any(k => !k.Equals(localExcludeKey)
                                                   && !k.Equals(globalExcludeKey));
        }

        public MarkerAssignmentProvider DeepClone()
        {
            // Clones each model; the outer curve keys are reused, while each clone gets a new
            // StringKey built from its entity's string.
            var curveKeyDictionary = _curveKeyDictionary.ToDictionary(p => p.Key, p => p.Value.ToDictionary(q => q.Key, q => (MarkerAssignmentModel)q.Value.Clone()));

            // Builds the marker index from the cloned models instead of copying the original, so
            // both indexes of the copy point at the same clone instances; GroupBy yields no empty
            // groups, which keeps the pruning rule.
            var markerKeyDictionary = curveKeyDictionary.Values.SelectMany(cv => cv.Values)
                                                        .GroupBy(v => v.MarkerKey)
                                                        .ToDictionary(g => g.Key, g => g.ToDictionary(m => m.CurveKey, m => m));

            return new MarkerAssignmentProvider(curveKeyDictionary, markerKeyDictionary);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Creates the inner dictionary on a curve key's first use; returns false, changing
        /// nothing, when the marker is already assigned to that curve.
        /// </summary>
        private bool AddToCurveKeyDictionary(IKey curveKey, Guid markerKey, MarkerAssignmentModel markerAssignmentModel)
        {
            if (!_curveKeyDictionary.TryGetValue(curveKey, out var markerAssignments))
            {
                markerAssignments = new Dictionary<Guid, MarkerAssignmentModel>();
                _curveKeyDictionary.Add(curveKey, markerAssignments);
                markerAssignments.Add(markerKey, markerAssignmentModel);
                return true;
            }

            if (markerAssignments.ContainsKey(markerKey)) { return false; }

            markerAssignments.Add(markerKey, markerAssignmentModel);
            return true;
        }

        /// <summary>
        /// Same steps as AddToCurveKeyDictionary, applied to the marker index with the curve key as
        /// the inner key.
        /// </summary>
        private bool AddToMarkerKeyDictionary(IKey curveKey, Guid markerKey, MarkerAssignmentModel markerAssignmentModel)
        {
            if (!_markerKeyDictionary.TryGetValue(markerKey, out var markerAssignments))
            {
                markerAssignments = new Dictionary<IKey, MarkerAssignmentModel>();
                _markerKeyDictionary.Add(markerKey, markerAssignments);
                markerAssignments.Add(curveKey, markerAssignmentModel);
                return true;
            }

            if (markerAssignments.ContainsKey(curveKey)) { return false; }

            markerAssignments.Add(curveKey, markerAssignmentModel);
            return true;
        }

        private MarkerAssignmentModel RemoveFromCurveKeyDictionary(IKey curveKey, Guid markerKey)
        {
            if (!_curveKeyDictionary.TryGetValue(curveKey, out var markerAssignments)) { return null; }
            if (!markerAssignments.ContainsKey(markerKey)) { return null; }

            var removedAssignment = markerAssignments[markerKey];
            markerAssignments.Remove(markerKey);

            // Dropping the emptied inner dictionary makes HasCurveAnyMarker and
            // GetMarkerAssignmentsOfCurve treat the curve as unknown.
            if (!markerAssignments.Any()) { _curveKeyDictionary.Remove(curveKey); }

            return removedAssignment;
        }

        /// <summary>
        /// Same pruning as the key-based overload, but reports success as a bool instead of
        /// returning the model.
        /// </summary>
        private bool RemoveFromCurveKeyDictionary(MarkerAssignmentModel markerAssignmentModel)
        {
            var curveKey = markerAssignmentModel.CurveKey;
            var markerKey = markerAssignmentModel.MarkerKey;

            if (!_curveKeyDictionary.TryGetValue(curveKey, out var markerAssignments) || !markerAssignments.Remove(markerKey)) { return false; }
            
            if (!markerAssignments.Any()) { _curveKeyDictionary.Remove(curveKey); }

            return true;
        }

        /// <summary>
        /// Removing a pair that isn't there leaves the marker index unchanged.
        /// </summary>
        private void RemoveFromMarkerKeyDictionary(IKey curveKey, Guid markerKey)
        {
            if (!_markerKeyDictionary.TryGetValue(markerKey, out var markerAssignments) || !markerAssignments.Remove(curveKey)) { return; }

            if (!markerAssignments.Any()) { _markerKeyDictionary.Remove(markerKey); }
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Keyed on IKey, so lookups depend on how the IKey implementation defines Equals and
        /// GetHashCode.
        /// </summary>
        private readonly Dictionary<IKey, Dictionary<Guid, MarkerAssignmentModel>> _curveKeyDictionary;
        private readonly Dictionary<Guid, Dictionary<IKey, MarkerAssignmentModel>> _markerKeyDictionary;

        #endregion
    }
}

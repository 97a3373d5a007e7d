/*
 * Answers marker and exclusion queries for curves by delegating to a MarkerProvider built on the
 * same MarkerModel, and lets callers override the excluded flag per curve key. Each override is a
 * stack of booleans in a concurrent map. SetExcludedOverride creates the stack with one value,
 * PushExcludedOverride and PopExcludedOverride nest further values on it, and
 * ClearExcludedOverride drops it whole. Excluded and Included read the top of that stack, and fall
 * back to the wrapped provider when a key has none.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    /// <summary>
    /// Marker provider for kinetics and affinity evaluations.
    /// Extends the original marker provider to support excluded-override in order to implement
    /// sensorgram specific accepted/rejected. There is only one set of markers for a run but
    /// accepted/rejected is done per sensorgram and only for kinetics and affinity evaluations.
    /// These are provided as excluded-override per sensorgram (excluded overrides markers).
    /// </summary>
    public sealed class KinMarkerProvider : IKinMarkerProvider, IMarkerProvider
    {
        /// <summary>
        /// The wrapped provider is built from this same instance, so clearing its curve
        /// relationships changes what that provider reports.
        /// </summary>
        private readonly MarkerModel _markerModel;
        private readonly IMarkerProvider _originalMarkerProvider;
        /// <summary>
        /// A key that is present means an override is active, and the top of its stack is the
        /// current excluded value.
        /// </summary>
        private readonly ConcurrentDictionary<IKey, Stack<bool>> _excludedOverrideMap;
        /// <summary>
        /// Guards only calls into the shared marker provider and model. The override map is
        /// concurrent and needs no lock, and each stack inside it is locked on itself when used.
        /// </summary>
        private readonly object _lock = new object();

        public KinMarkerProvider(MarkerModel markerModel)
        {
            _markerModel = markerModel;
            _originalMarkerProvider = new MarkerProvider(markerModel);
            _excludedOverrideMap = new ConcurrentDictionary<IKey, Stack<bool>>();
        }

        public bool Included(IKey curveKey)
        {
            // Derived from Excluded, so an active override flips inclusion as well.
            return !Excluded(curveKey);
        }

        public bool Excluded(IKey curveKey)
        {
            if (_excludedOverrideMap.TryGetValue(curveKey, out Stack<bool> overrideStack))
            {
                lock (overrideStack)
                {
                    if (overrideStack.Count > 0)
                    {
                        return overrideStack.Peek();
                    }
                }
            }

            // Reached when the key has no entry or its stack is empty, so the run-wide marker
            // state decides.
            return OriginalExcluded(curveKey);
        }

        public bool IsCurveGloballyExcluded(IKey curveKey)
        {
            lock (_lock)
            {
                return _originalMarkerProvider.IsCurveGloballyExcluded(curveKey);
            }
        }

        public bool HasCurveAnyMarker(IKey curveKey)
        {
            lock (_lock)
            {
                return _originalMarkerProvider.HasCurveAnyMarker(curveKey);
            }
        }

        public List<string> AssignedCurveMarkerNames(IKey curveKey)
        {
            lock (_lock)
            {
                return _originalMarkerProvider.AssignedCurveMarkerNames(curveKey);
            }
        }

        public List<string> AssignedExclusionNames(IKey curveKey)
        {
            lock (_lock)
            {
                return _originalMarkerProvider.AssignedExclusionNames(curveKey);
            }
        }

        public bool HasCurveThisMarker(IKey curveKey, System.Guid thisMarkerKey)
        {
            lock (_lock)
            {
                return _originalMarkerProvider.HasCurveThisMarker(curveKey, thisMarkerKey);
            }
        }

        /// <summary>
        /// Ignores every override and returns the wrapped provider's value under the shared lock.
        /// </summary>
        public bool OriginalExcluded(IKey curveKey)
        {
            lock (_lock)
            {
                return _originalMarkerProvider.Excluded(curveKey);
            }
        }

        /// <summary>
        /// Starts a fresh stack for the key. A second call throws unless ClearExcludedOverride has
        /// run or the stack was popped empty, so nested changes must use PushExcludedOverride.
        /// </summary>
        public void SetExcludedOverride(IKey curveKey, bool excludedOverride)
        {
            var overrideStack = new Stack<bool>();
            overrideStack.Push(excludedOverride);
            if (!_excludedOverrideMap.TryAdd(curveKey, overrideStack))
            {
                throw new System.InvalidOperationException($"The key '{curveKey.AsString()}' already exists.");
            }
        }

        public void ClearExcludedOverride(IKey curveKey)
        {
            // Removes the whole stack at once, however many values were pushed.
            if (!_excludedOverrideMap.TryRemove(curveKey, out _))
            {
                throw new System.InvalidOperationException($"The key '{curveKey.AsString()}' does not exist.");
            }
        }

        public void PushExcludedOverride(IKey curveKey, bool excludedOverride)
        {
            // The indexer throws KeyNotFoundException when no override exists, so
            // SetExcludedOverride must come first.
            var overrideStack = _excludedOverrideMap[curveKey];
            lock (overrideStack)
            {
                overrideStack.Push(excludedOverride);
            }
        }

        public bool PopExcludedOverride(IKey curveKey)
        {
            var overrideStack = _excludedOverrideMap[curveKey];
            lock (overrideStack)
            {
                var result = overrideStack.Pop();
                // Popping the last value removes the key, so Excluded falls back. For example,
                // after Set(k, true) and Push(k, false), the first Pop returns false and Excluded
                // is true again; the second Pop returns true and removes k.
                if (!overrideStack.Any() && !_excludedOverrideMap.TryRemove(curveKey, out _))
                {
                    throw new System.InvalidOperationException($"The key '{curveKey.AsString()}' does not exist.");
                }

                return result;
            }
        }

        public void ClearCurveRelationships()
        {
            lock (_lock)
            {
                // Takes the shared lock because the wrapped provider reads the same model.
                _markerModel.CurveRelationships.Clear();
            }
        }
    }
}

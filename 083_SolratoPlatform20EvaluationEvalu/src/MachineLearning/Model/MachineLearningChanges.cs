/*
 * Keeps, for each object, the set of change types recorded against it, merging repeated additions
 * for the same key into one set. AddChange creates a key's set the first time the key is seen and
 * adds the new types to it while holding a lock. Concat returns a new instance built from a deep
 * copy of this map plus every entry of the other map, so neither input is modified.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model
{
    public sealed class MachineLearningChanges : IMachineLearningChanges
    {
        private readonly Dictionary<object, HashSet<MachineLearningChangeType>> _map;

        public IReadOnlyDictionary<object, HashSet<MachineLearningChangeType>> Map => _map;

        private readonly object _lock = new object();

        public MachineLearningChanges() : this(new Dictionary<object, HashSet<MachineLearningChangeType>>()) { }

        private MachineLearningChanges(Dictionary<object, HashSet<MachineLearningChangeType>> map)
        {
            _map = map;
        }

        public void AddChange(object obj, params MachineLearningChangeType[] changeTypes)
        {
            lock (_lock)
            {
                var success = _map.TryGetValue(obj, out HashSet<MachineLearningChangeType> set);

                if (!success)
                {
                    set = new HashSet<MachineLearningChangeType>();
                    _map.Add(obj, set);
                }

                // UnionWith drops duplicates: adding {A} and then {A, B} leaves {A, B}. Calling
                // with no change types still leaves the key in the map, with an empty set.
                set.UnionWith(changeTypes);
            }
        }

        public IMachineLearningChanges Concat(IMachineLearningChanges changes)
        {
            var clone = Clone();

            foreach (var pair in changes.Map)
            {
                clone.AddChange(pair.Key, pair.Value.ToArray());
            }

            return clone;
        }

        private IMachineLearningChanges Clone()
        {
            // Each set is copied with ToHashSet, so AddChange on the clone cannot alter the sets
            // held by this instance.
            return new MachineLearningChanges(_map.ToDictionary(p => p.Key, p => p.Value.ToHashSet()));
        }
    }
}

/*
 * Looks up immobilization run names by run id; a missing id or an unknown id gives an empty string
 * rather than an error.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public class ImmobilizationRunNames
    {
        private readonly IReadOnlyDictionary<Guid, string> _immobilizationRunNames;

        public ImmobilizationRunNames(IReadOnlyDictionary<Guid, string> immobilizationRunNames)
        {
            _immobilizationRunNames = immobilizationRunNames;
        }

        /// <summary>
        /// Starts with an empty map, so every lookup returns an empty string.
        /// </summary>
        public ImmobilizationRunNames() : this(new Dictionary<Guid, string>())
        {
        }

        /// <summary>
        /// For example, a null run id or an id absent from the map both return string.Empty.
        /// </summary>
        public string GetRunName(Guid? runId)
        {
            if(!runId.HasValue)
            {
                return string.Empty;
            }

            if(!_immobilizationRunNames.TryGetValue(runId.Value, out var immobilizationRunName))
            {
                return string.Empty;
            }

            return immobilizationRunName;
        }
    }
}

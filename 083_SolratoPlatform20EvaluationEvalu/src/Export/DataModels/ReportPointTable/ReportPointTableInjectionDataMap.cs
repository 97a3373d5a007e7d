/*
 * Stores one ReportPointTableInjectionData per InjectionTypeAndIndexModel key in a private
 * dictionary. Add fills it, and GetInjectionData and GetStartIndex read back either the whole
 * entry or only its start index.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Export.DataModels.ReportPointTable
{
    internal class ReportPointTableInjectionDataMap
    {
        private readonly Dictionary<InjectionTypeAndIndexModel, ReportPointTableInjectionData> _map =
            new Dictionary<InjectionTypeAndIndexModel, ReportPointTableInjectionData>();

        public void Add(InjectionTypeAndIndexModel key, ReportPointTableInjectionData value)
        {
            // Dictionary.Add throws ArgumentException if the key is already present, so each key
            // can be registered only once.
            _map.Add(key, value);
        }

        public ReportPointTableInjectionData GetInjectionData(InjectionTypeAndIndexModel key)
        {
            // The indexer throws KeyNotFoundException for a key that was never added;
            // GetStartIndex below does the same.
            return _map[key];
        }

        public int GetStartIndex(InjectionTypeAndIndexModel key)
        {
            return _map[key].StartIndex;
        }
    }
}

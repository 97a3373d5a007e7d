/*
 * Maps item ids from a template to the ids of the matching evaluation items, in one direction
 * only.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Item
{
    public class EvaluationItemIdTemplateMapper
    {
        private readonly Dictionary<Guid, Guid> _templateToEvaluationMap = new Dictionary<Guid, Guid>();

        public bool HasItemIdForEvaluation(Guid itemIdForTemplate)
        {
            return _templateToEvaluationMap.ContainsKey(itemIdForTemplate);
        }

        public Guid MapToItemIdForEvaluation(Guid itemIdForTemplate)
        {
            // Throws KeyNotFoundException for an unknown id, so check HasItemIdForEvaluation
            // first.
            return _templateToEvaluationMap[itemIdForTemplate];
        }

        public void Add(Guid itemIdForTemplate, Guid itemIdForEvaluation)
        {
            // Adding a template id that is already mapped makes Add throw ArgumentException.
            _templateToEvaluationMap.Add(itemIdForTemplate, itemIdForEvaluation);
        }
    }
}

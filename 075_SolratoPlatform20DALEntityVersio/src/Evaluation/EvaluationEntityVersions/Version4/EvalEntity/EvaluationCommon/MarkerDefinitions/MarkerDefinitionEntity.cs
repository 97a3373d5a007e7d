/*
 * Describes one marker: Guid key, name, description and a definition type; MarkerAssignmentEntity
 * refers to markers by a Guid of the same type.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.MarkerDefinitions
{
    public class MarkerDefinitionEntity
    {
        public Guid Key { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public MarkerDefinitionEntityType MarkerDefinitionType { get; set; }
    }
}

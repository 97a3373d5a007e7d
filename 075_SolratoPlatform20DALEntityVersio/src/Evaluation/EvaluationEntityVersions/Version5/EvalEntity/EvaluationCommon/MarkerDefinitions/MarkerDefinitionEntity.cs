/*
 * Defines one marker: a Guid key, a display name, a description, and its definition type.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.MarkerDefinitions
{
    public class MarkerDefinitionEntity
    {
        public Guid Key { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public MarkerDefinitionEntityType MarkerDefinitionType { get; set; }
    }
}

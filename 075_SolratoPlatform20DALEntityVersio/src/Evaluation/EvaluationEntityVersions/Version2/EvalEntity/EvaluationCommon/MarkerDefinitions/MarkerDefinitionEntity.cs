using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.MarkerDefinitions
{
    /// <summary>
    /// Marker definition, the same members as in version 3; its Key links it to MarkerAssignmentEntity.MarkerKey.
    /// </summary>
    public class MarkerDefinitionEntity
    {
        public Guid Key { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public MarkerDefinitionEntityType MarkerDefinitionType { get; set; }
    }
}

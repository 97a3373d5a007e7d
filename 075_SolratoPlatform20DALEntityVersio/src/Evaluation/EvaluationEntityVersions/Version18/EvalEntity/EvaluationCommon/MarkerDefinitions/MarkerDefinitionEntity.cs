/*
 * Marker definition: a Guid key, a name, a description and a definition type.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.MarkerDefinitions
{
    public class MarkerDefinitionEntity
    {
        public Guid Key { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public MarkerDefinitionEntityType MarkerDefinitionType { get; set; }

        /// <summary>
        /// MemberwiseClone makes a shallow copy, so setting a property on the copy leaves the
        /// original's properties unchanged.
        /// </summary>
        public MarkerDefinitionEntity Clone()
        {
            return (MarkerDefinitionEntity)MemberwiseClone();
        }
    }
}

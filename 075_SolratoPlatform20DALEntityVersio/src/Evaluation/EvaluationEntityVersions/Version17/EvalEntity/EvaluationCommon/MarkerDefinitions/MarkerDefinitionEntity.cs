/*
 * Marker definition with a Guid key, a name, a description and a type.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.MarkerDefinitions {
    public class MarkerDefinitionEntity {
        public Guid Key { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public MarkerDefinitionEntityType MarkerDefinitionType { get; set; }

        /// <summary>
        /// MemberwiseClone makes a shallow copy, so reference-typed members such as the strings are
        /// shared with the original.
        /// </summary>
        public MarkerDefinitionEntity Clone() {
            return (MarkerDefinitionEntity) MemberwiseClone();
        }
    }
}
